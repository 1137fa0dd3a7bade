/*
 * Shows one nursing service product: its name, station name, optional address, price and a star
 * bar. The cover comes from the same user/goods_cover request that the goods tile uses and is
 * loaded by LoadTexture. The whole entry is kept as JSON and handed to the nursing detail panel
 * when the root button is clicked.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 护理服务产品
/// </summary>
public class ProductNursingItem : MonoBehaviour
{
    internal LoadTexture loadTexture;                 //图片加载
    internal RawImage headImg;                           //图片
    internal Text Gname;                               //名字
    internal Text Nname;                             //护理站名字
    internal Text nursing_address;                //护理站地址
    internal Text MoneyText;                               //金额
    internal Image StarsFill;                              //星星数
    internal Button openNursinginfobtn;                //护理详情按钮

    const string coverUrl = "user/goods_cover";
    private GameFacade facade;
    private string gid;
    string gname;
    private string jsondata;

    void Awake()
    {
        facade = GameFacade.Instance;

        // The image, LoadTexture and the name, station, address and star widgets all live under
        // the ProductNuringItem child. The button is on the root, and the price label sits beside
        // that child.
        headImg = transform.Find("ProductNuringItem").GetComponent<RawImage>();
        loadTexture = transform.Find("ProductNuringItem").GetComponent<LoadTexture>();
        openNursinginfobtn = GetComponent<Button>();
        Gname = transform.Find("ProductNuringItem/ProductName").GetComponent<Text>();
        Nname = transform.Find("ProductNuringItem/nursingName").GetComponent<Text>();
        nursing_address = transform.Find("ProductNuringItem/NursingStationcoordinate/Text").GetComponent<Text>();
        StarsFill = transform.Find("ProductNuringItem/Stars/fill").GetComponent<Image>();
        MoneyText = transform.Find("Price").GetComponent<Text>();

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

        Gname.text = gname;
        Nname.text = res["nname"].ToString();

        // The address is the only field checked for presence. If it is absent, the label keeps its
        // earlier text, while nname, money and score are read directly.
        if (res.ContainsKey("nursing_address") && res["nursing_address"] != null)
            nursing_address.text = res["nursing_address"].ToString();

        MoneyText.text = "¥ " + res["money"].ToString();

        // The score is taken as out of 10, so "7" fills the stars to 0.7.
        string score = res["score"].ToString();
        StarsFill.fillAmount = float.Parse(score) / 10;
        jsondata = res.ToJson();

        //获取商品封面
        WWWForm updateform = new WWWForm();
        updateform.AddField("gid", gid);
        updateform.AddField("type", "user");
        updateform.AddField("typeid", facade.playManager.typeID);
        // The cover loads only if the reply text contains "success" and its data array is
        // non-empty, and the first entry's img is used.
        facade.OnNetworkAccess(coverUrl, updateform, delegate (string str)
        {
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
