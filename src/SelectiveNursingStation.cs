/*
 * Fills a featured nursing station card from one JSON object: name, address, star bar, evaluation
 * count and a cover image loaded through LoadTexture. It builds the same reduced JSON as the
 * recommended station card, and the root button pushes that JSON to the station detail panel.
 * Awake resolves the child widgets by path, so it has to run before GetNursingStationInfo.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 精选护理站Item
/// </summary>
public class SelectiveNursingStation : MonoBehaviour
{
    internal Button SelectiveNursingBtn;       //详情按钮
    internal Text NursingNameText;                //护理站名称
    internal Text addressText;                    //护理站地址
    internal Image StarsFill;                     //评分
    internal Text ScoreText;                      //评价

    private string nid;                                //护理站id
    LoadTexture loadTexture;
    private GameFacade facade;
    private string jsonStr;
    private string address;                            //护理站坐标位置
    private string score = "0";                        //护理站评分
    private string order_evaluationnum;                //护理站评价
    private string commentnum;                         //护理站评论
    private string introduce;                          //护理站简介
    private string re_ordernum;                        //护理站复购量
    void Awake()
    {
        facade = GameFacade.Instance;
        SelectiveNursingBtn = GetComponent<Button>();
        NursingNameText = transform.Find("name").GetComponent<Text>();
        addressText = transform.Find("Location/Text").GetComponent<Text>();
        StarsFill = transform.Find("Stars/fill").GetComponent<Image>();
        ScoreText = transform.Find("Score").GetComponent<Text>();
        // LoadTexture sits on the image under Mask, while clicks are taken by the Button on this
        // root object.
        loadTexture = transform.Find("Mask/SelectiveNursingImg").GetComponent<LoadTexture>();
        SelectiveNursingBtn.onClick.AddListener(delegate
        {
            if (jsonStr!=string.Empty)
            { 
                facade.uIManager.PushPanel(UIPanelType.NursingShopInfoPanel, jsonStr);
            }
            
        });
    }

    /// <summary>
    /// 装配护理站精选详情
    /// </summary>
    public void GetNursingStationInfo(JsonData js)
    {
        this.nid = js["nid"].ToString();
        // The name is read without a null check into a local rather than a field, and it is used
        // only for the label and the JSON below.
        string _nname = js["nname"].ToString();

        // Each field below is overwritten only when present, so a key missing here leaves the
        // value from an earlier call on this card.
        if (js["nursing_address"] != null)
        {
            this.address = js["nursing_address"].ToString();
        }

        // score defaults to "0" and is read on a 0 to 10 scale, so "9" fills the stars to 0.9.
        if (js["score"] != null)
        {
            this.score = js["score"].ToString();
        }

        // The evaluation count is shown with ·超赞服务 appended.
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
        NursingNameText.text = _nname;
        //护理站坐标
        addressText.text = this.address;
        //评分
        StarsFill.fillAmount = float.Parse(this.score) / 10;
        //护理站评价
        ScoreText.text = this.order_evaluationnum + "·超赞服务";
        if (js["cover"] != null)
        {
            //护理站图片Url
            loadTexture.SetTexture(js["cover"].ToString());

        }
        // This has the same fields as NursingStation's jsonStr. Address and evaluation count are
        // not passed on.
        jsonStr = JsonMapper.ToJson(new { nid = this.nid, nname = _nname, score = this.score, introduce = this.introduce, commentnum = this.commentnum, re_ordernum = this.re_ordernum });

    }
}
