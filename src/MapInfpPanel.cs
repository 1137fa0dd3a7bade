/*
 * Shows a slide-in panel with the remaining distance and estimated arrival time, which MapManager
 * pushes through its static MapInfoCallback event. The panel stays subscribed from Awake until
 * OnDestroy, so the texts can change while it is off screen. The four lifecycle overrides slide
 * the panel between x=0 (shown) and x=1125 (hidden). They switch the shared Facade.mapMask the
 * opposite way and let the CanvasGroup take taps only while shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapInfpPanel : BasePanel {

    internal Button backBtn;//返回按钮
    internal Text DicText;
    internal Text Arrivaltime;
    CanvasGroup group;
    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        DicText = transform.Find("info/DicText").GetComponent<Text>();
        Arrivaltime = transform.Find("info/Arrival time").GetComponent<Text>();
        backBtn = transform.Find("Title/Bg/Return").GetComponent<Button>();//返回按钮
        // The back button starts the slide-out itself before PopPanel, so the panel starts moving
        // out right away.
        backBtn.onClick.AddListener(() =>
        {
            transform.DOLocalMoveX(1125, 0.2f);
            _uIManager.PopPanel();
        });
        // The handler is added on every Awake and removed in OnDestroy, so a destroyed panel does
        // not stay subscribed to the static event.
        MapManager.MapInfoCallback += GetMapInfo;
    }
    void OnDestroy()
    {
        MapManager.MapInfoCallback -= GetMapInfo;
    }
    void GetMapInfo(string dic,int hour,int Minute)
    {
        DicText.text = "还有<color=#FF6C60><size=70>"+dic + "</size></color>到达";
        // Only positive numbers get the red highlight. For example, hour=0 and Minute=15 gives an
        // unhighlighted "0" hours and a red "15" minutes. When neither is positive, the time is
        // replaced by the arrival message.
        if (hour > 0 && Minute > 0)
            Arrivaltime.text = "预计还需<color=#FF6C60><size=70>"+ hour + "</size></color>小时<color=#FF6C60><size=70>" +Minute + "</size></color>分钟";
        else if(hour <= 0 && Minute > 0)
            Arrivaltime.text = "预计还需<size=70>" + hour + "</size>小时<color=#FF6C60><size=70>" + Minute + "</size></color>分钟";
        else if (hour > 0 && Minute <= 0)
            Arrivaltime.text = "预计还需<color=#FF6C60><size=70>" + hour + "</size></color>小时" + Minute + "分钟";
        else if(hour <= 0 && Minute <= 0)
            Arrivaltime.text = "马上到达目的地";
    }
    public override void OnEnter()
    {
        base.OnEnter();
        Facade.mapMask.SetActive(false);
        transform.DOLocalMoveX(0, 0.2f);
        group.blocksRaycasts = true;
    }

    public override void OnPause()
    {
        base.OnPause();
        Facade.mapMask.SetActive(true);
        transform.DOLocalMoveX(1125, 0.2f);
        group.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        base.OnResume();
        Facade.mapMask.SetActive(false);
        transform.DOLocalMoveX(0, 0.2f);
        group.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        Facade.mapMask.SetActive(true);
        transform.DOLocalMoveX(1125, 0.2f);
        group.blocksRaycasts = false;
    }
}
