/*
 * Fills in and sizes one evaluation list item. OnEnable caches the Text, RawImage, RectTransform
 * and ContentSizeFitter components found at fixed child paths. SetContent writes the review text,
 * time, name, attendant line and avatar into them. Update then resizes the item every frame from
 * the text's preferred width.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvaluationPrefabs : MonoBehaviour
{

    private RectTransform textImgBg;
    private RectTransform textPos;
    private Text contentText;
    private Text CreatTime;
    private ContentSizeFitter sizeFitter;
    internal  Text nameText;
    private RawImage headImg;
    internal Text AttendantText;


    private float chatItemTextMaxWidth = 900;
    private float oneLineHeight = 30;

    /// <summary>
    /// Each lookup runs only while its field is still null, so re-enabling the item reuses the
    /// cached references. SetContent needs this to have run first, because until then every field
    /// is null.
    /// </summary>
    private void OnEnable()
    {
        if (nameText == null)
        {
            nameText = transform.Find("name").GetComponent<Text>();
        }
        if (headImg == null)
        {
            headImg = transform.Find("headBg/RawImage").GetComponent<RawImage>();
        }
        if (AttendantText == null)
        {
            AttendantText = transform.Find("Attendant").GetComponent<Text>();
        }
        if (textImgBg == null)
        {
            textImgBg = GetComponent<RectTransform>();
        }
        if (textPos == null)
        {
            textPos = transform.Find("EvaluationText").GetComponent<RectTransform>();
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

    public void SetContent(string content, string creatTime, string name, string attendant, Texture texture)
    {
        contentText.text = content;
        CreatTime.text = creatTime;
        nameText.text = name;
        AttendantText.text = "护理员："+attendant;
        headImg.texture = texture;
    }

    void Update()
    {
        // Text that is at least 900 wide is wrapping, so the item grows with it. Shorter text
        // keeps a fixed 900×100 item.
        float preferredWidth = contentText.preferredWidth;
        if (preferredWidth >= chatItemTextMaxWidth)
        {
            sizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            SetItemSize();
        }
        else
        {
            sizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            textImgBg.sizeDelta = new Vector2(900, 100);
        }
    }

    /// <summary>
    /// Converts the fitted text height into 30-unit lines beyond the first. A 90-high text gives
    /// (90-30)/30 = 2 extra lines, so the item becomes 100 + 60 = 160 high and keeps its width.
    /// </summary>
    void SetItemSize()
    {
        float height = textPos.sizeDelta.y;
        int line = (int)((height - oneLineHeight) / oneLineHeight);
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 100 + (line * oneLineHeight));
    }
}
