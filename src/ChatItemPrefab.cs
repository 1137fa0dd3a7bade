/*
 * Lays out one text message bubble in a chat list and resizes it every frame from the text's
 * preferred width. Short text stays on one line and its background grows by fixed margins. Text
 * reaching 650 units wraps, and the background and the whole row grow by one 45-unit step per
 * extra line. Awake stores the original sizes and OnDisable restores them, so the object can be
 * reused from a pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatItemPrefab : MonoBehaviour
{
    public ChatItemType type;
    private Vector2 textPosBgVec2;
    private Vector2 textImgBgVec2;
    private Vector2 itemVec2;
    private RectTransform textImgBg;
    private RectTransform textPos;
    private Text txt_Content;
    private Text txt_Time;

    private RawImage headRawImg;

    //内容区字体最大长度
    private float chatItemTextMaxWidth = 650;
    //只有一行时文字背景延长值
    private float oneLineTextBgWidth = 40;
    //只有一行时背景高度
    private float oneLineTextHeight = 45;
    //只有一行时子物体的高度
    private float oneLineItemHeight = 200;

    private ContentSizeFitter sizeFitter;
    void Awake()
    {
        // type is read in Awake, so it must be set on the prefab; only Right items have an avatar
        // to update.
        if (type == ChatItemType.Right)
        {
            headRawImg = transform.Find("headimg/Image").GetComponent<RawImage>();
            UserInfoPanel.headImgCallback += SetheadImg;
        }
        textImgBg = transform.Find("Img_Head/Text_BG").GetComponent<RectTransform>();
        textPos = transform.Find("Img_Head/Text_BG/Text").GetComponent<RectTransform>();
        // These starting sizes are the values OnDisable restores when the item is recycled.
        textPosBgVec2 = textPos.sizeDelta;
        textImgBgVec2 = textImgBg.sizeDelta;
        itemVec2 = GetComponent<RectTransform>().sizeDelta;
        txt_Content = textPos.GetComponent<Text>();
        sizeFitter= textPos.GetComponent<ContentSizeFitter>();
        txt_Time = transform.Find("Img_Head/Txt_Time").GetComponent<Text>();
    }

    /// <summary>
    /// 为头像设置图片
    /// </summary>
    /// <param name="headimg"></param>
    private void SetheadImg(Texture headimg)
    {
        headRawImg.texture = headimg;
    }

    public void SetContent(string content, string time)
    {
        // Only the text is set here; the sizes follow in Update on later frames.
        txt_Content.text = content;
        txt_Time.text = time;

    }
    private void Update()
    {
        // The branch is chosen from the unwrapped width. At 650 units or more the text wraps at
        // its current width and grows in height; below that it sizes to its own width on one line.
        if(txt_Content.preferredWidth >= chatItemTextMaxWidth)
        {
            sizeFitter.horizontalFit= ContentSizeFitter.FitMode.Unconstrained;
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            SetItemSize();
        }
        else
        {
            sizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            sizeFitter.verticalFit= ContentSizeFitter.FitMode.Unconstrained;
            // The bubble is the text size plus 40 by 45, so text of 300 by 40 gives a background
            // of 340 by 85.
            float BgWidthLength = textPos.sizeDelta.x+ oneLineTextBgWidth;
            float BgHeightLength = textPos.sizeDelta.y + oneLineTextHeight;
            textImgBg.sizeDelta = new Vector2(BgWidthLength, BgHeightLength);

        }
        
    }

    /// <summary>
    /// 计算当前item的最终高度
    /// </summary>
    private void SetItemSize()
    {
        // The width is kept, so a wrapped bubble stays as wide as its background already is.
        float BgWidthLength = textImgBg.sizeDelta.x;
        float BgHeightLength = textPos.sizeDelta.y + oneLineTextHeight;
        textImgBg.sizeDelta = new Vector2(BgWidthLength, BgHeightLength);
        // lines is the text height in 45-unit lines, e.g. text 135 tall gives a background 180 tall,
        // lines = 3, and a row height of 200 + 2*45 = 290.
        int lines = (int)((BgHeightLength - oneLineTextHeight) / oneLineTextHeight);
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, oneLineItemHeight + (lines-1)*oneLineTextHeight);
    }

    void OnDisable()
    {
        //当物体在对象池被回收时，初始化
        txt_Content.text = string.Empty;
        textPos.sizeDelta = textPosBgVec2;
        textImgBg.sizeDelta = textImgBgVec2;
        GetComponent<RectTransform>().sizeDelta = itemVec2;
        // Both fit modes are reset so the next Update chooses them again from the new text.
        sizeFitter.horizontalFit= ContentSizeFitter.FitMode.Unconstrained;
        sizeFitter.verticalFit= ContentSizeFitter.FitMode.Unconstrained;
    }

    void OnDestroy()
    {
        // This also runs for Left items, where it has no effect.
        UserInfoPanel.headImgCallback -= SetheadImg;
    }
}
