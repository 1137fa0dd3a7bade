using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
/// <summary>
/// 图片加载具体实现方法
/// </summary>
public class LoadTexture : MonoBehaviour
{
    internal RawImage rawImage;                           //显示图片

    private string Textureurl;                                //图片地址
    private GameFacade facade;
    void Awake()
    {
        rawImage = GetComponent<RawImage>();
        facade = GameFacade.Instance;
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    public void SetTexture(string url)
    {
        // Inactive objects cannot start coroutines, so a request made while inactive is dropped
        // and its URL is not kept.
        if (this.gameObject.activeSelf)
        {
            // The fade runs with zero duration, hiding the old picture at once. The callback fades
            // the new one in over 0.2 s.
            rawImage.DOFade(0, 0);
            Textureurl = url;
            StartLoad();
        }
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    void StartLoad()
    {
        // The loading panel shown here is hidden in callback once a texture arrives, or in DownloadTexture
        // when none can be had.
        if (!string.IsNullOrEmpty(Textureurl)&&this.gameObject.activeSelf)
        {
            facade.ShowLoadingPanel();
            StartCoroutine(DownloadTexture(Textureurl, callback));
        }
    }

    /// <summary>
    /// 获取到图片
    /// </summary>
    void callback(Texture2D actionResult)
    {
        Textureurl = string.Empty;
        facade.HideLoading();
        rawImage.texture = actionResult;
        rawImage.DOFade(1, 0.2f);


    }
    
    /// <summary>
    /// 协程异步加载图片
    /// </summary>
    /// <param name="url">图片路径</param>
    /// <param name="actionResult">回传结果</param>
    public IEnumerator DownloadTexture(string url, System.Action<Texture2D> actionResult)
    {
        UnityWebRequest uwr = new UnityWebRequest(url);
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        // DownloadHandlerTexture(true) keeps the texture readable on the CPU side.
        yield return uwr.SendWebRequest();

        Texture2D texture = null;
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
        else { uwr.Dispose(); facade.HideLoading(); }
    }
}
