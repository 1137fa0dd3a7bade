/*
 * Requests the logged-in user's order list or a fuzzy order search. Both replies go through
 * QueryAllOrderCallback, which passes the raw JSON on to JsonCallback only when
 * facade.ISReturnValue finds no error status. JsonCallback is shared by the two queries and is
 * replaced only when a non-null callback is given, so a later call without one reuses the last
 * callback.
 */
using UnityEngine;
using UnityEngine.Events;
using LitJson;

public class OrderManager : BaseOrder
{
    #region 字段信息
    private const string AllOrderUrl = "user/user_order";
    private const string SearchOrderUrl = "user/order_likesel";
    WWWForm wWWForm;
    #endregion

    #region 成员信息

    internal OrderInfo orderInfo;
    internal OrderType orderType;
    /// <summary>
    /// AllOrderCallback回调
    /// </summary>
    internal UnityAction<string> JsonCallback;

    #endregion

    #region 构造
    public OrderManager(GameFacade facade) : base(facade)
    {

    }
    #endregion

    #region 网络请求
    public void QueryAllOrder(OrderType ordertype, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        if (jsoncallback != null)
        {
            JsonCallback = jsoncallback;
        }
        wWWForm = new WWWForm();
        orderType = ordertype;
        // userInfo must be non-null here, or reading Uid throws a NullReferenceException.
        wWWForm.AddField("order_uid", facade.playManager.userInfo.Uid);
        wWWForm.AddField("limit", limit);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", facade.playManager.typeID);
        // ToString on an enum returns the member's name, so the server receives that name as
        // orderquery.
        wWWForm.AddField("orderquery", orderType.ToString());
        // The spinner is shown by default here. Since a callback is supplied, OnNetworkAccess does
        // not hide it and nothing in this class does, so hiding it falls to JsonCallback.
        facade.OnNetworkAccess(OrderManager.AllOrderUrl, wWWForm, QueryAllOrderCallback);
    }

    /// <summary>
    /// 模糊查询订单列表
    /// </summary>
    /// <param name="like"></param>
    /// <param name="jsoncallback"></param>
    /// <param name="limit"></param>
    public void QuerySearchOrder(string like, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        if (jsoncallback != null)
        {
            JsonCallback = jsoncallback;
        }
        wWWForm = new WWWForm();
        wWWForm.AddField("order_uid", facade.playManager.userInfo.Uid);
        wWWForm.AddField("like", like);
        wWWForm.AddField("limit", limit);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", facade.playManager.typeID);
        facade.OnNetworkAccess(OrderManager.SearchOrderUrl, wWWForm, QueryAllOrderCallback);

    }

    private void QueryAllOrderCallback(string callback)
    {
        Debug.Log(callback);
        var js = JsonMapper.ToObject(callback);
        // Replies whose status contains "error" stop here after ISReturnValue logs their msg, and
        // JsonCallback is not called for them.
        if (facade.ISReturnValue(callback))
        {
            if (JsonCallback != null)
            {
                JsonCallback(callback);
            }
        }
    } 
    #endregion
}
