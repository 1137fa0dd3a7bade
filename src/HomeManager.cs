/*
 * Builds the form for each home-page request (nursing station list, fuzzy station search, paged
 * loading and product search) and hands it to facade.OnNetworkAccess. That call delivers the raw
 * reply string to the caller's callback. Every form carries type "user" and the current typeID
 * from playManager. Only the station search asks for the loading spinner.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;

public class HomeManager : BaseManager
{
    /// <summary>
    /// A new form replaces this at the start of each request, so fields from one call never carry
    /// into the next.
    /// </summary>
    private WWWForm wWWForm;

    public HomeManager(GameFacade facade) : base(facade) { }
    /// <summary>
    /// These start as empty strings rather than null, and nothing in this class reads or writes
    /// them.
    /// </summary>
    internal string nid=string.Empty; internal string gid= string.Empty; internal string oid= string.Empty; internal string money= string.Empty;
    internal string gname= string.Empty;

    #region 首页接口--Howe接口
    /// <summary>
    /// 首页---护理站列表接口
    /// </summary>
    public void QueryNursingStation(string nursingTypeURL, UnityAction<string> nursingCallback)
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("type", "user");
        // Read when the request is built, so it reflects the typeID at call time.
        wWWForm.AddField("typeid", facade.playManager.typeID);
        facade.OnNetworkAccess(nursingTypeURL, wWWForm, nursingCallback, false);
    }

    /// <summary>
    /// 首页--护理站模糊查询
    /// </summary>
    /// <param name="search"></param>
    /// <param name="searchnursingCallback"></param>
    /// <param name="limit"></param>
    public void QuerySearchNursingStation(string url, string search, UnityAction<string> searchnursingCallback, int limit = 0)
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("like", search);
        // Sent as a number field, so the default of 0 sends "0".
        wWWForm.AddField("limit", limit);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", facade.playManager.typeID);
        // Passing true shows the spinner. Because a callback is supplied, OnNetworkAccess adds no
        // hide step, so searchnursingCallback must hide it. A null callback gets one that hides
        // it.
        facade.OnNetworkAccess(url, wWWForm, searchnursingCallback, true);

    }

    /// <summary>
    /// 首页--ScrollViewLoading功能
    /// </summary>
    /// <param name="jsoncallback"></param>
    /// <param name="limit"></param>
    public void LoadingMoreNursingStation(string url, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("limit", limit);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", facade.playManager.typeID);
        facade.OnNetworkAccess(url, wWWForm, jsoncallback, false);
    }

    /// <summary>
    /// 首页--产品搜索功能
    /// </summary>
    /// <param name="url"></param>
    /// <param name="tname"></param>
    /// <param name="jsoncallback"></param>
    /// <param name="limit"></param>
    public void productSearch(string url, string tname, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("tname", tname);
        wWWForm.AddField("limit", limit);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", facade.playManager.typeID);
        facade.OnNetworkAccess(url, wWWForm, jsoncallback, false);

    }
    #endregion



}
