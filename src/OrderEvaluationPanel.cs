/*
 * Collects a user's rating of an order and posts it as a form. Toggles add or remove impression
 * tags, three sliders give scores and an input field takes free text. Submit joins these into one
 * request. Each entry resets every input and asks the server for the name shown in PnameText. The
 * panel slides in and out with DOTween and only accepts clicks once a slide has finished.
 */
using DG.Tweening;
using DG.Tweening.Core.Enums;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrderEvaluationPanel : BasePanel
{
    /// <summary>
    /// Its blocksRaycasts is switched only when a slide tween completes, so the panel takes no
    /// input while it is moving.
    /// </summary>
    internal CanvasGroup group;
    internal Transform TogglesParent;
    internal InputField evaluationInput;
    internal Button SubmissionBtn;
    internal Button backBtn;
    internal Slider ServiceattitudeSlider;
    internal Slider ProfessionallevelSlider;
    internal Slider OverallevaluationSlider;
    internal Text PnameText;
    private const string NursingInfoUrl = "user/order_attendinfo";
    private const string UploadEvaluationURL = "user/order_evaluation";
    /// <summary>
    /// Common prefix of the scroll content; the toggles, input field and sliders are all found
    /// beneath it.
    /// </summary>
    private const string head = "Img_Bg/Scroll View/Viewport/Content/";
    private string evaluationType;
    /// <summary>
    /// Holds the tag texts of the toggles that are on. They are joined with commas on submit and
    /// cleared on each entry.
    /// </summary>
    private List<string> ImpressionList = new List<string>();
    #region Mono
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();

        TogglesParent = transform.Find(head + "impressionToggle/togglrgroup");
        evaluationInput = transform.Find(head + "EvaluateInputField").GetComponent<InputField>();
        ServiceattitudeSlider = transform.Find(head + "Relative evaluation" +"/Service attitude/Slider").GetComponent<Slider>();
        ProfessionallevelSlider = transform.Find(head + "Relative evaluation" + "/Professional level/Slider").GetComponent<Slider>();
        OverallevaluationSlider = transform.Find(head + "Relative evaluation" + "/Overall evaluation/Slider").GetComponent<Slider>();
        // Reads TogglesParent, so it has to stay after the Find that sets it.
        Evaluationimpression();

        SubmissionBtn = transform.Find("Img_Bg/Btnbg/SubmissionBtn").GetComponent<Button>();
        SubmissionBtn.onClick.AddListener(UploadEvaluation);
        backBtn = transform.Find("Img_Bg/Title/Bg/Return").GetComponent<Button>();
        backBtn.onClick.AddListener(()=> { Facade.uIManager.PopPanel(); });
        PnameText = transform.Find("Img_Bg/headImg/name").GetComponent<Text>();
    }
    #endregion
    /// <summary>
    /// Each toggle's second child Text is the tag sent to the server, so ImpressionList holds tag
    /// text, never indexes, and toggle order does not matter.
    /// </summary>
    private void Evaluationimpression()
    {
        for (int i = 0; i < TogglesParent.childCount; i++)
        {
            var temptoggle = TogglesParent.GetChild(i).GetComponent<Toggle>();
            // temptoggle is declared inside the loop, so each lambda captures its own toggle
            // rather than the last one.
            temptoggle.onValueChanged.AddListener(isOn=> 
            {
                var tempText = temptoggle.transform.GetChild(1).GetComponent<Text>();
                if (isOn)
                {
                    // The Contains check stops a tag being added twice if the event fires with
                    // isOn true again.
                    if (!ImpressionList.Contains(temptoggle.transform.GetChild(1).GetComponent<Text>().text))
                    {      
                        ImpressionList.Add(tempText.text);
                        tempText.color = Color.white;
                        Debug.Log("添加印象+" + tempText.text);
                    }
                }
                else
                {
                    if (ImpressionList.Contains(temptoggle.transform.GetChild(1).GetComponent<Text>().text))
                    {           
                        ImpressionList.Remove(tempText.text);
                        // The same grey that InitResume applies on reset, marking the tag as
                        // unselected.
                        tempText.color = new Color(78f/255, 78f / 255, 78f / 255);
                        Debug.Log("移除印象+" + tempText.text);
                    }
                }
            });
        }
    }
    /// <summary>
    /// Builds the form from the order id, free text, user type and id, joined tags and averaged
    /// score, then posts it.
    /// </summary>
    private void UploadEvaluation()
    {
        WWWForm form = new WWWForm();
        form.AddField("oid", orderInfo.Oid);
        form.AddField("evaluatopn", evaluationInput.text);
        form.AddField("type", "user");
        form.AddField("typeid", Facade.playManager.typeID);
        // Cleared first so tags from an earlier submit are not appended again. Tags A and B give
        // "A,B", because the last item gets no trailing comma.
        evaluationType = string.Empty;
        for (int i = 0; i < ImpressionList.Count; i++)
        {
            if (i == ImpressionList.Count - 1)
            {
                evaluationType += ImpressionList[i];
            }
            else
            {
                evaluationType += ImpressionList[i] + ",";
            }
        }
     
        form.AddField("evaluation_type", evaluationType);
        // A total of zero counts as no rating given: the message shows and nothing is posted,
        // although the form is already built.
        if (ServiceattitudeSlider.value + ProfessionallevelSlider.value + OverallevaluationSlider.value == 0)
        {
            Facade.ShowMessage("请进行评分");
            return;
        }
        // Averages the three sliders as text and keeps only the first three characters when there
        // is a decimal point. For example 5, 4 and 5 average 4.666…, sent as "4.6", while 2, 2 and
        // 2 send "2".
        string score = ((ServiceattitudeSlider.value + ProfessionallevelSlider.value + OverallevaluationSlider.value) / 3f).ToString();
        if (score.Contains("."))
        {
            score = score.Substring(0, 3);
        }
        form.AddField("score", score);

        Facade.OnNetworkAccess(UploadEvaluationURL, form, (str) =>
        {
            Debug.Log(str);
            // Only a reply containing "success" shows the done message and moves to the order
            // panel; other replies are only logged.
            if (str.Contains("success"))
            {
                Facade.ShowMessage("提交成功");
                Facade.uIManager.PushPanel(UIPanelType.OrderPanel);
            }
        });
    }
    /// <summary>
    /// Runs on each entry: requests the name for the current order, then returns sliders, text,
    /// tags and toggles to their empty state.
    /// </summary>
    private void InitResume()
    {
        WWWForm form = new WWWForm();
        form.AddField("type", "user");
        form.AddField("typeid", Facade.playManager.typeID);
        form.AddField("oid", orderInfo.Oid);
        Facade.OnNetworkAccess(NursingInfoUrl, form, (str) =>
        {
            Debug.Log(str);
            JsonData tempdata = JsonMapper.ToObject(str);
            if (str.Contains("success"))
            {
                PnameText.text = tempdata["data"]["aname"].ToString();

            }
        },false);
        ServiceattitudeSlider.value = 0;
        ProfessionallevelSlider.value = 0;
        OverallevaluationSlider.value = 0;
        evaluationInput.text = string.Empty;
        PnameText.text = string.Empty;
        // Cleared before the toggles are switched off. Setting isOn to false fires each toggle's
        // listener, which then finds nothing to remove, so the grey colour is set directly below.
        ImpressionList.Clear();
        for (int i = 0; i < TogglesParent.childCount; i++)
        {
            var temptoggle = TogglesParent.GetChild(i).GetComponent<Toggle>();
            var tempText = temptoggle.transform.GetChild(1).GetComponent<Text>();
            temptoggle.isOn = false;
            tempText.color = new Color(78f / 255, 78f / 255, 78f / 255);
        }
    }
    #region PanelState
    public override void OnEnter()
    {
        base.OnEnter();
        InitResume();
        // Slides to x 0 over 0.3 s; raycasts come on only when the tween completes.
        transform.DOLocalMoveX(0, 0.3f)
            .OnComplete(()=>
            {
                group.blocksRaycasts = true;
            });
    }

    public override void OnPause()
    {
        base.OnPause();
        // Slides to x 1125 and stops taking input once it arrives; OnExit does the same.
        transform.DOLocalMoveX(1125f, 0.3f)
            .OnComplete(() => 
            {
                group.blocksRaycasts = false;
            });
    }

    public override void OnResume()
    {
        base.OnResume();
        transform.DOLocalMoveX(0, 0.3f)
            .OnComplete(() =>
            {
                group.blocksRaycasts = true;
            });
    }

    public override void OnExit()
    {
        base.OnExit();
        transform.DOLocalMoveX(1125f, 0.3f)
            .OnComplete(() =>
            {
                group.blocksRaycasts = false;
            });

    }
    #endregion
}
