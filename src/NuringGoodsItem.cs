/*
 * Shows one goods entry as a clickable tile. SetInitInfo fills in the name, keeps the whole entry
 * as JSON and asks the server for a cover image, which LoadTexture on the same object then
 * downloads and fades in. A click opens the nursing detail panel with that stored JSON.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 护理商品
/// </summary>
public class NuringGoodsItem:MonoBehaviour
{
    internal LoadTexture loadTexture;                 //图片加载
    internal RawImage headImg;                           //图片
    internal Text  headName;                               //名字
    internal Button openNursinginfobtn;                //护理详情按钮

    const string coverUrl = "user/goods_cover";
    private GameFacade facade;
    private string gid;
    string gname;
    private string jsondata;

    /// <summary>
    /// Button, RawImage and LoadTexture all sit on this GameObject, while the name label is the
    /// first Text found in its children.
    /// </summary>
    void Awake()
    {
        facade = GameFacade.Instance;

        headImg = GetComponent<RawImage>();
        loadTexture = GetComponent<LoadTexture>();
        openNursinginfobtn = GetComponent<Button>();
        headName = GetComponentInChildren<Text>();

        // The click sends jsondata as it is at click time, so the detail panel gets the item from
        // the most recent SetInitInfo call.
        openNursinginfobtn.onClick.AddListener(delegate
        {
            facade.uIManager.PushPanel(UIPanelType.NursingInfoPanel, jsondata);
        });
    }

    /// <summary>
    /// 装配商品内容
    /// </summary>
    public void SetInitInfo(JsonData res)
    {
        gid = res["gid"].ToString();
        gname = res["gname"].ToString();
        headName.text = gname;
        jsondata = res.ToJson();
        //获取商品封面
        WWWForm updateform = new WWWForm();
        updateform.AddField("gid", gid);
        updateform.AddField("type", "user");
        updateform.AddField("typeid", facade.playManager.typeID);
        facade.OnNetworkAccess(coverUrl, updateform, delegate (string str)
        {
            // The reply is parsed only if its raw text contains "success", and only the first
            // entry's img is used. With an empty data array the tile keeps whatever texture it
            // already had.
            if (str.Contains("success"))
            {
                JsonData item = JsonMapper.ToObject(str);
                if (item["data"].Count != 0)
                {
                    loadTexture.SetTexture(item["data"][0]["img"].ToString());
                }
            }
        });
    }
}
