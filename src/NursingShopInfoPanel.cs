/*
 * Shows one nursing station's details. SetJsonData takes the station's summary JSON, fills the
 * name, stars, counts and introduction straight from it, and requests further details by nid,
 * which it also stores in Facade.homeManager.nid for the order form. The reply, handled in
 * GetNursingShopInfo, loads fixed carousel slots and pooled station photos and makes the
 * service-type button usable. OnEnter disables that button so it waits for the details. The panel
 * slides between local x 0 and 1125, and raycasts switch only when the slide completes.
 */
using DG.Tweening;
using LitJson;
using Newtonsoft.Json;//Json.net 库
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class NursingShopInfoPanel : BasePanel
{
    internal ScrollRect NursingShopScroll;
    internal CanvasGroup group;
    internal Button serviceTypeBtn;

    internal Button backBtn;

    internal Text InfonameText,ServiceNumberText, CommentNumberText;
    internal Image StarsFillImg;

    internal  Text DesText;

    internal Transform PropagandaImgParent;
    /// <summary>
    /// The fixed carousel images, collected once in Awake from the children of PropagandaImgParent.
    /// </summary>
    private List<RawImage> PropagandaPhotos = new List<RawImage>();

    internal Transform NursingStationPhotosParent;
    /// <summary>
    /// The pooled photos share the scroll content with the fixed layout, so only children carrying
    /// LoadTexture are treated as pool items.
    /// </summary>
    private SmallPool NursingStationPhotosPool;

    JsonData InitNursingInfojs;
    JsonData NursingPropagandaImgjs;
   
    const string head = "Img_Bg/";
    const string NursingShopInfoURL = "user/nursing_detail";//护理站详情

    /// <summary>
    /// Raised when the last carousel slot is set. It must be assigned
    /// before data arrives, because it is invoked without a null check.
    /// </summary>
    public static Action PropagandaImgCallback;
    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        NursingShopScroll = transform.Find(head + "NursingShopScroll View").GetComponent<ScrollRect>();

        backBtn = transform.Find(head + "Title/back").GetComponent<Button>();
        backBtn.onClick.AddListener(delegate()
        {
            Facade.uIManager.PopPanel();
        });

        serviceTypeBtn = transform.Find(head + "Btnbg/OnNursingShop").GetComponent<Button>();



        InfonameText = transform.Find(head + "NursingShopScroll View/Viewport/Content/desBg/name").GetComponent<Text>();
        ServiceNumberText = transform.Find(head + "NursingShopScroll View/Viewport/Content/desBg/Service number").GetComponent<Text>();
        CommentNumberText = transform.Find(head + "NursingShopScroll View/Viewport/Content/desBg/Comment number").GetComponent<Text>();
        StarsFillImg = transform.Find(head + "NursingShopScroll View/Viewport/Content/desBg/Stars/fill").GetComponent<Image>();
        DesText = transform.Find(head + "NursingShopScroll View/Viewport/Content/desBg/des").GetComponent<Text>();
        PropagandaImgParent = transform.Find(head + "NursingShopScroll View/Viewport/Content/PropagandaArea/PropagandaScrollview/Viewport/Content");

        NursingStationPhotosParent = NursingShopScroll.transform.Find("Viewport/Content");
        NursingStationPhotosPool = NursingShopScroll.GetComponent<SmallPool>();


        for (int i = 0; i < PropagandaImgParent.childCount; i++)
        {
            PropagandaPhotos.Add(PropagandaImgParent.GetChild(i).GetComponent<RawImage>());
        }

        serviceTypeBtn.onClick.AddListener(delegate ()
        {
            Facade.uIManager.PushPanel(UIPanelType.ServiceTypePanel);
        });
        

    }


    public override void SetJsonData(string jsondata)
    {
        // A zero-duration fade hides the previous station's carousel images at once, before new
        // ones load.
        for (int i = 0; i < PropagandaPhotos.Count; i++)
        {
            PropagandaPhotos[i].DOFade(0, 0);
        }
        
        // Children without LoadTexture are the fixed description layout and are left in place.
        for (int i = 0; i < NursingStationPhotosParent.childCount; i++)
        {
            if (NursingStationPhotosParent.GetChild(i).GetComponent<LoadTexture>() != null)
            {
                NursingStationPhotosPool.RecycleObject(NursingStationPhotosParent.GetChild(i).gameObject);
            }
        }
        ServiceNumberText.text = string.Empty;
        CommentNumberText.text = string.Empty;
        DesText.text = string.Empty;




        // Clears old values, then both fills the summary fields and starts the detail request from
        // the same JSON, which must contain nid, nname, score, re_ordernum and commentnum.
        InitNursingInfojs = JsonMapper.ToObject(jsondata);

        WWWForm wWW = new WWWForm();
        Facade.homeManager.nid = InitNursingInfojs["nid"].ToString();
        wWW.AddField("nid", InitNursingInfojs["nid"].ToString());
        wWW.AddField("type", "user");
        wWW.AddField("typeid", Facade.playManager.typeID);
        Facade.OnNetworkAccess(NursingShopInfoURL, wWW, GetNursingShopInfo,true);
       
        InfonameText.text = InitNursingInfojs["nname"].ToString();
        // The score is scaled by 10 into the 0–1 fill range; for example, "8" fills 0.8 of the
        // stars.
        StarsFillImg.fillAmount = float.Parse( InitNursingInfojs["score"].ToString())/10;
        ServiceNumberText.text = "服务"+InitNursingInfojs["re_ordernum"]+"人员";
        CommentNumberText.text = InitNursingInfojs["commentnum"] + "条评论·";
        // The introduction is optional; when it is absent, the text stays empty from the reset
        // above.
        if (InitNursingInfojs["introduce"] != null)
        {
            DesText.text = InitNursingInfojs["introduce"].ToString();
        }
        // Loading is hidden right after the request is sent, before its reply arrives.
        Facade.HideLoading();

    }

    void GetNursingShopInfo(string callback)
    {
        NursingPropagandaImgjs = JsonMapper.ToObject(callback);
       

        int carouselCount = NursingPropagandaImgjs["data"]["carousel"].Count;
        int introduceImgCount = NursingPropagandaImgjs["data"]["introduceimg"].Count;

        JsonData jsonintroduceimg = NursingPropagandaImgjs["data"]["introduceimg"];
        // The button is enabled once a reply has arrived, undoing the disable in OnEnter.
        serviceTypeBtn.interactable = true;
                
        //护理宣传照片赋值
        for (int i = 0; i < carouselCount; i++)
        {
            // One carousel slot is used per entry, so the response must not hold more entries than
            // PropagandaImgParent has children.
            PropagandaImgParent.GetChild(i).GetComponent<LoadTexture>().SetTexture(NursingPropagandaImgjs["data"]["carousel"][i]["img"].ToString());
            // The callback fires once, after the last carousel slot is set.
            if (i == carouselCount-1)
            {
                PropagandaImgCallback();
            }
        }
        //护理站照片赋值

            for (int i = 0; i < introduceImgCount; i++)
            {
                // Each introduction image takes a pooled object placed under the scroll content,
                // after any already there.
                GameObject tempNursingStation = NursingStationPhotosPool.GetObject();
                tempNursingStation.SetActive(true);
                LoadTexture temploadTexture = tempNursingStation.GetComponent<LoadTexture>();
                tempNursingStation.transform.SetParent(NursingStationPhotosParent);
                temploadTexture.SetTexture(jsonintroduceimg[i]["img"].ToString());
            }
    }



   



    /// <summary>
    /// The button stays disabled until GetNursingShopInfo runs; input is blocked until the slide-in
    /// finishes.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        serviceTypeBtn.interactable = false;
        NursingShopScroll.content.localPosition = Vector3.zero;
        transform.DOLocalMoveX(0, 0.3f).OnComplete(delegate
        {
            group.blocksRaycasts = true;
        });
    }

    public override void OnPause()
    {
        base.OnPause();
        // Pause and exit only slide the panel away and stop raycasts; the alpha is left unchanged.
        transform.DOLocalMoveX(1125, 0.3f).OnComplete(delegate {
            group.blocksRaycasts = false;
        });
    }
    public override void OnResume()
    {
        base.OnResume();
        transform.DOLocalMoveX(0, 0.3f).OnComplete(delegate {
            group.blocksRaycasts = true;
        });
    }
    public override void OnExit()
    {
        base.OnExit();
        transform.DOLocalMoveX(1125, 0.3f).OnComplete(delegate {
            group.blocksRaycasts = false;
        });
    }
}
