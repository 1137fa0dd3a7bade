/*
 * Shows one image message in a chat. It takes a texture, either downloaded from a URL or passed
 * in, fits it into a 500-unit box and sets a time label. A click on the image hands its texture to
 * the DialoguePanel that either setter supplied. Items whose type is Right also follow avatar
 * changes through the static UserInfoPanel.headImgCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using NativeGalleryNamespace;
public class ChatImgItem : MonoBehaviour
{
    public ChatItemType type;

    //信息的图片
    private RawImage img;
    //用户的头像
    private RawImage headRawImg;
    private Text txt_Time;
    private Button ImgBtn;

    private DialoguePanel dialoguePanel;
    void Awake()
    {
        // type is read in Awake, so it must already be set on the prefab. Only Right items look up
        // an avatar image and subscribe to avatar updates.
        if (type == ChatItemType.Right)
        {
            headRawImg = transform.Find("Img_Head/ImgHead").GetComponent<RawImage>();
            UserInfoPanel.headImgCallback += SetheadImg;
        }
        img = transform.Find("Img_Head/ImgMask/RawImage").GetComponent<RawImage>();
        txt_Time = transform.Find("Img_Head/Txt_Time").GetComponent<Text>();

        ImgBtn = transform.Find("Img_Head/ImgMask").GetComponent<Button>();
        ImgBtn.onClick.AddListener(()=> {
            // Clicks are ignored while no texture is shown, for example during a download or after
            // a failed one.
            if (img.texture != null)
            {
                dialoguePanel.ShowImgTexture(img.texture);
            }
        });
    }

    /// <summary>
    /// 为头像设置图片
    /// </summary>
    /// <param name="headimg"></param>
    private void SetheadImg(Texture headimg)
    {
        headRawImg.texture = headimg;
    }

    public void SetUrlAndTime(string url, string time, DialoguePanel dialogue)
    {
        dialoguePanel = dialogue;
        // Clearing the texture first keeps a reused item from showing, or opening on click, its
        // previous image until the download finishes.
        img.texture = null;
        txt_Time.text = time;
        // The coroutine runs on this component, so it stops if the object is deactivated or
        // destroyed before the download ends.
        StartCoroutine(LoadImg(url,tex=> {
            InitTexture(tex);
        }));
    }

    /// <summary>
    /// 根据已存在图片进行赋值
    /// </summary>
    /// <param name="loadTexture"></param>
    /// <param name="time"></param>
    public void SetTextureAndTime(Texture2D loadTexture, string time, DialoguePanel dialogue)
    {
        dialoguePanel = dialogue;
        InitTexture(loadTexture);
        txt_Time.text = time;
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    /// <returns></returns>
    public IEnumerator LoadImg(string url, System.Action<Texture2D> actionResult)
    {
        UnityEngine.Networking.UnityWebRequest uwr = new UnityEngine.Networking.UnityWebRequest(url);
        // Passing true makes the downloaded texture readable from script.
        UnityEngine.Networking.DownloadHandlerTexture downloadTexture = new UnityEngine.Networking.DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;  //在发送请求处理过程中自动创建一个纹理
        yield return uwr.SendWebRequest();      //发送请求
        Texture2D texture = null;
        // On a network or HTTP error the callback is not called, so the texture cleared by
        // SetUrlAndTime stays null.
        if (!(uwr.isNetworkError || uwr.isHttpError))
        {
            texture = downloadTexture.texture;
            if (actionResult != null)
            {
                actionResult(texture);
                uwr.Abort();
                uwr.Dispose();
            }
        }
        else
        {
            uwr.Dispose();
        }
    }
    private void InitTexture(Texture texture)
    {
        if (texture == null)
        {
            return;
        }
        if(texture.width< texture.height)
        {
            float aspectRatio = 500 / (float)texture.height;
            float width = aspectRatio * texture.width;
            img.texture = texture;
            img.rectTransform.sizeDelta = new Vector2(width, 500);
        }else if(texture.width> texture.height)
        {
            float aspectRatio = 500 / (float)texture.width;
            float height = aspectRatio * texture.height;
            img.texture = texture;
            img.rectTransform.sizeDelta = new Vector2(500, height);
        }
        else
        {
            img.texture = texture;
        }
    }

    void OnDestroy()
    {
        // This runs for every item; removing a handler that was never added, as for non-Right
        // items, does nothing.
        UserInfoPanel.headImgCallback -= SetheadImg;
    }
}
