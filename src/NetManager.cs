/*
 * Sends POST forms to API paths and GET requests for images through UniRx's ObservableWWW, and
 * hands the reply text or texture to the given callback. Each subscription is tied to the facade
 * with AddTo. A failed request shows a network message and logs the error instead of calling back.
 */
using UnityEngine;
using System;
using System.Net;
using UnityEngine.Events;
using UniRx;

/// <summary>
/// 管理网络通信(GET/POST)
/// </summary>
public class NetManager : BaseManager
{
    //线上IP
    private static readonly string IP = System.Environment.GetEnvironmentVariable("NURSING_API_URL") ?? "https://nursing-service.example/xh/p/api/";

    //对于下载图片加载loding转圈的回调函数
    private static System.Action ub;
    private static System.Action uc;

    public NetManager(GameFacade gameFacade) : base(gameFacade)
    {
    }

    public override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// 网络填充 和主要访问功能 各种访问api的接口
    /// </summary>
    /// <param name="url"></param>
    /// <param name="wWWForm"></param>
    /// <param name="callback"></param>
    public void NetworkAccess(string url, WWWForm wWWForm, UnityAction<string> callback = null)
    {
        // url is a relative path appended to IP, which is read once from the NURSING_API_URL
        // environment variable with a built-in fallback.
        ObservableWWW.PostWWW(IP + url, wWWForm)
            .Subscribe(res =>
            {
                // With no callback the request is still sent, but the reply is dropped.
                if (callback != null
                && res.isDone
                )
                {
                    callback(res.text);
                }

            }, e => {
                facade.ShowMessage("当前网络不可用,请检查网络稍后再试");
                Debug.LogError(e);
            },
            () => {
            }).AddTo(facade);
    }

    /// <summary>
    /// Unlike NetworkAccess, this uses url as given, without the IP prefix.
    /// </summary>
    public void NetWorkAccessTexture(string url, UnityAction<Texture> callbacktexTure)
    {
        ObservableWWW.GetWWW(url)
            .Subscribe(res =>
            {
                callbacktexTure(res.texture);
            }, e =>
            {
                facade.ShowMessage("当前网络不可用,请检查网络稍后再试");
                Debug.LogError(e);
            },() => {
            }).AddTo(facade);
    }
}
