/*
 * Fills a recommended nursing station card from one JSON object: name, address, evaluation count,
 * a star bar from the score, and a cover image downloaded through LoadTexture.
 * GetNursingStationInfo also builds a reduced JSON string, which the image button passes to the
 * station detail panel when clicked. Awake looks up every child widget by path, so it has to run
 * before GetNursingStationInfo.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 推荐护理站Item
/// </summary>
public class NursingStation : MonoBehaviour
{
    internal RawImage NursingStationImg;              //护理站图片
    internal Button NursingStationBtn;      //护理站详情页面按钮
    internal Text NursingStationnameText;             //护理站名称
    internal Text NursingStationCoordinateText;       //护理站坐标位置
    internal Text NursingStationevaluationText;       //护理站评价

    internal Image StarsFill;                         //评分

    LoadTexture loadTexture;
    private GameFacade facade;

    private string nid;                                //护理站id
    private string jsonStr;
    private string nname;                              //护理站名称
    private string address;                            //护理站坐标位置
    private string score = "0";                        //护理站评分
    private string order_evaluationnum;                //护理站评价
    private string commentnum;                         //护理站评论
    private string introduce;                          //护理站简介
    private string re_ordernum;                        //护理站复购量

    private void Awake()
    {
        facade = GameFacade.Instance;
        // The button and LoadTexture are both taken from the image object under Mask, so tapping
        // the picture is what opens the details.
        NursingStationImg = transform.Find("Mask/NursingStationImg").GetComponent<RawImage>();
        NursingStationBtn = NursingStationImg.GetComponent<Button>();
        NursingStationnameText = transform.Find("NursingStationname").GetComponent<Text>();
        NursingStationCoordinateText = transform.Find("NursingStationcoordinate/Text").GetComponent<Text>();
        NursingStationevaluationText = transform.Find("NursingStationText").GetComponent<Text>();
        StarsFill = transform.Find("Stars/fill").GetComponent<Image>();
        loadTexture = NursingStationImg.GetComponent<LoadTexture>();
        NursingStationBtn.onClick.AddListener(delegate
        {
            if (jsonStr != string.Empty)
            {

                facade.uIManager.PushPanel(UIPanelType.NursingShopInfoPanel, jsonStr);
            }
        });
    }

    /// <summary>
    /// 装配护理站推荐详情
    /// </summary>
    public void GetNursingStationInfo(JsonData js)
    {
        // nid is read without a null check, while each field below is overwritten only when
        // present. A field missing from this JSON keeps the value left by an earlier call on the
        // same card.
        nid = js["nid"].ToString();
        if (js["nname"] != null)
        {
            nname = js["nname"].ToString();
        }

        if (js["nursing_address"] != null)
        {
            this.address = (js["nursing_address"] != null) ? js["nursing_address"].ToString() : string.Empty;
        }

        // score starts as "0", so with no score the star bar stays empty. The value is read on a 0
        // to 10 scale further down, so "8.5" gives a fillAmount of 0.85.
        if (js["score"] != null)
        {
            this.score = js["score"].ToString();
        }

        // The evaluation count is shown with ·好评 appended, so "12" displays as "12·好评".
        if (js["order_evaluationnum"] != null)
        {
            this.order_evaluationnum = js["order_evaluationnum"].ToString();
        }
        if (js["commentnum"] != null)
        {
            this.commentnum = js["commentnum"].ToString();
        }

        if (js["introduce"] != null)
        {
            this.introduce = (js["introduce"] != null) ? js["introduce"].ToString() : string.Empty;
        }

        if (js["re_ordernum"] != null)
        {
            this.re_ordernum = js["re_ordernum"].ToString();
        }

        //护理站名称
        NursingStationnameText.text = nname;
        //护理站坐标
        NursingStationCoordinateText.text = address;
        //护理站评价
        NursingStationevaluationText.text = order_evaluationnum + "·好评";
        //评分
        StarsFill.fillAmount = float.Parse(score) / 10;
        //护理站图片Url
        if (js["cover"] != null)
        {
            // SetTexture first fades the image to transparent and only starts a download while the
            // image object is active. With no cover key the previous picture stays.
            loadTexture.SetTexture(js["cover"].ToString());

        }
        // This JSON for the detail panel carries only nid, nname, score, introduce, commentnum and
        // re_ordernum; address and evaluation count are left out.
        jsonStr = JsonMapper.ToJson(new { nid, nname, score, introduce, commentnum, re_ordernum });
    }
}
