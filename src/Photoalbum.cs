/*
 * Lets a button load a photo into its own RawImage. A click stores the photo returned by
 * ToolsConfig.Tools.TakeLeafletPhoto, shows it and hides the child Image. InitState clears the
 * photo and shows that Image again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Photoalbum : MonoBehaviour
{
    internal RawImage rawImage;
    internal Button PhotoBtn;
    internal Texture UploadTexture;
    private void Awake()
    {
        PhotoBtn = GetComponent<Button>();
        rawImage = GetComponent<RawImage>();
        PhotoBtn.onClick.AddListener(() => {
            UploadTexture = ToolsConfig.Tools.TakeLeafletPhoto(-1);
            rawImage.texture = UploadTexture;
            rawImage.GetComponentInChildren<Image>().enabled=false;
        });
    }

    internal void InitState()
    {
        rawImage.texture = UploadTexture = null;
        rawImage.GetComponentInChildren<Image>().enabled = true;
    }

}
