/*
 * Fills in and sizes one notice list item. OnEnable caches the notice text, the time text, the
 * text's RectTransform and its ContentSizeFitter. SetContent writes both texts and also passes the
 * notice text to GameFacade.Instance.ShowMessage. Update resizes the item every frame from the
 * text's preferred width.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{

    private RectTransform textImgBg;
    private RectTransform textPos;
    private Text contentText;
    private Text CreatTime;
    private ContentSizeFitter sizeFitter;


    private float chatItemTextMaxWidth = 900;
    private float oneLineHeight=30;

    private void OnEnable()
    {
        if (textImgBg == null)
        {
            textImgBg = GetComponent<RectTransform>();
        }
        if (textPos == null)
        {
            textPos = transform.Find("NoticeText").GetComponent<RectTransform>();
        }
        if (contentText == null)
        {
            contentText = textPos.GetComponent<Text>();
        }
        if (CreatTime == null)
        {
            CreatTime = transform.Find("Time").GetComponent<Text>();
        }
        if (sizeFitter == null)
        {
            sizeFitter = textPos.GetComponent<ContentSizeFitter>();
        }
    }

    public void SetContent(string content, string creatTime)
    {

        contentText.text = content;
        CreatTime.text = creatTime;
        GameFacade.Instance.ShowMessage(content);
    }

    void Update()
    {
        // Wide text keeps its width and grows in height, and the item grows by 30 for each extra
        // line. Narrower text takes its preferred width while the item stays 980×130.
        if (contentText.preferredWidth >= chatItemTextMaxWidth)
        {
            sizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;            
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            SetItemSize();
        }
        else
        {
             sizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
            textImgBg.sizeDelta = new Vector2(980, 130);
        }
    }

    void SetItemSize()
    {
        // A 60-high text gives (60-30)/30 = 1 extra line, so the item becomes 150 + 30 = 180 high
        // with its width unchanged.
        float height =textPos.sizeDelta.y;
        int line = (int)((height-oneLineHeight) / oneLineHeight);
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 150 + (line * oneLineHeight));
    }
}
