/*
 * Sets the CanvasScaler's width-or-height match once, at start. It compares the screen's aspect
 * ratio with a 1125×2436 reference: screens narrower than the reference match width, and all
 * others match height.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasAdjustor : MonoBehaviour {
    void Start()
    {
        AdjustorCanvas();
    }

    void AdjustorCanvas()
    {
        float m_DefaultWidth = 1125;
        float m_DefaultHeight = 2436;
        float width = 0;
        float height = 0;
        float m_MatchWidthOrHeight = 0;

        CanvasScaler m_CanvasScaler = transform.GetComponent<CanvasScaler>();
        width = Screen.width;
        height = Screen.height;
        Debug.Log("屏幕宽度：" + width + "\n屏幕高度：" + height);

        float m_OriginalRatio = m_DefaultWidth / m_DefaultHeight;
        float m_CurrentRatio = width / height;
        Debug.Log("默认比例：" + m_OriginalRatio + "\n设备比例：" + m_CurrentRatio);

        // Only a narrower screen gives a nonzero factor. For example, 720×1600 gives 0.45, below
        // 0.462, so the factor is about 1.03 and width is matched; 1080×1920 gives 0.5625, keeps 0
        // and matches height.
        if (m_CurrentRatio < m_OriginalRatio)
        {
            m_MatchWidthOrHeight = m_OriginalRatio / m_CurrentRatio;
        }

        if (m_MatchWidthOrHeight == 0)
        {
            m_CanvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            m_CanvasScaler.matchWidthOrHeight = 0;
        }

    }
}
