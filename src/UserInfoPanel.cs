/*
 * Runs the user's personal page: header, avatar, feedback form, profile editing, emergency contact
 * and service-record lookup, each backed by a form POST through Facade.OnNetworkAccess. Awake
 * finds every widget by hierarchy path and wires the buttons. Sub-pages slide in by tweening local
 * X to 0 and slide out by tweening it to 1125. Each request method builds a new form with "type",
 * "typeid" and "uid" and handles the JSON reply in a callback. Service records work in steps:
 * Start loads the plan list into AllServiceName, DatePanel supplies a date through
 * Facade.DateTime, Update sends it, and ShowServiceRecords matches the logged plan ids against
 * that list.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using ToolsConfig;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using User;


public class UserInfoPanel:BasePanel
{
    /// <summary>
    /// Hides and shows the panel by alpha and raycast blocking in the lifecycle overrides, so the
    /// GameObject stays active.
    /// </summary>
    internal CanvasGroup group;
    internal Button Btn_Homepage, Btn_Order, Btn_Dialogue;//页面切换按钮
    #region 接收个人信息数据
    internal Text UserNameText, UserUphoneText; //用户名称与用户电话
    #endregion
    
    #region 用户头像
    /// <summary>
    /// Path prefix for the children found under the panel root in Awake.
    /// </summary>
    const string head = "Img_Bg/";
    /// <summary>
    /// Static hook that GetUserHeadImage calls with the downloaded avatar, if any listener is set.
    /// </summary>
    public  static Action<Texture> headImgCallback;//把头像上传到主界面
    /// <summary>
    /// File name given to Tools.PathForFile; the avatar PNG is written there after a download and
    /// again before a profile save.
    /// </summary>
    const string headSavepath = "headImg";
    /// <summary>
    /// The same endpoint as GetUserDataURL, used here only to read the avatar link.
    /// </summary>
    const string userheadImageURL = "user/userdata_find";
    internal RawImage HeadportraitTexture;//用户头像

    #endregion

    #region 意见反馈
    internal Button btn_Feedback;
    #endregion

    #region 个人信息
    internal Button btn_PersonalInformation;//个人信息按钮
    #endregion

    #region 身份认证
    internal Button btn_IdentityAuthentication;
    #endregion

    #region 紧急联系人
    internal Button btn_EmergencyContact;

    #endregion

    #region 查询服务记录
    internal Button btn_QueryServiceRecords;

    #endregion

    #region 修改密码
    internal Button btn_ChangePassword;
    #endregion

    #region 退出登录
    internal Button btn_SignOut;
    #endregion

    #region 意见反馈界面
    internal Transform feedbackPanel;
    internal Button feedbackBack_Btn;
    internal Dropdown feedbType;//反馈分类
    internal InputField InputFieldReason;
    internal Text countText;//计数
    /// <summary>
    /// Kept in step with the dropdown by its listener and sent as "astype"; it stays 0 until the
    /// selection changes.
    /// </summary>
    internal int feedbTypeIndex = 0;
    internal InputField InputFieldPhone;//预留电话输入框
    internal Transform Uploadpictures;//反馈问题
    internal Button SubmissionBtn;//提交
    /// <summary>
    /// Filled from the Uploadpictures children on each submit and cleared only after a successful
    /// submit; Uploadfeedback reads indexes 0 to 3.
    /// </summary>
    internal List<Photoalbum> photos = new List<Photoalbum>();

    #region 方法
    internal const string feedbackURL = "user/appsuggest_add";
    #endregion
    #endregion

    #region 个人信息界面
    internal Transform PersonalInformationPanel;
    internal Button PersonalInformationBackBtn, PersonalInformationheadBtn;//返回,头像
    internal RawImage PersonalInformationheadImg;//头像
    internal InputField nameInputField;//用户名输入框
    internal Text PhoneText;
    internal InputField addressInputField;//地址输入框
    internal Button saveBtn;//保存按钮

    #region 方法
    const string SaveUserDataURL = "user/userdata_update";
    const string GetUserDataURL = "user/userdata_find";
    #endregion
    #endregion

    #region 紧急联系人界面
    internal Transform EmergencycontactPanel;
    internal Button EmergencycontactBackBtn, EmergencycontactSaveBtn;//返回 保存
    internal InputField NameInput, PhoneInput;

    #region  方法
    const string ReadEmergencycontactURL = "user/urgency_find";
    const string SaveEmergencycontactURL = "user/urgency_add";

    #endregion
    #endregion

    #region 查询服务记录

    internal Transform QueryServiceRecordsPanel;
    internal Button QueryServiceBack_Btn,DataTimeBtn;//返回、时间按钮
    internal SmallPool QueryServiceRecordsPool;//查询服务记录池子
    internal Transform ServiceRecordsParent;
    /// <summary>
    /// The "data" array from plan_sel, loaded once in Start; each entry is read for "npid" and
    /// "nplan".
    /// </summary>
    internal JsonData AllServiceName;
    /// <summary>
    /// The date last picked in DatePanel, printed on every record row built from that date's reply.
    /// </summary>
    internal string serviceRecordDate;
    #endregion


    #region wwwForm

    /// <summary>
    /// Shared by the request methods, and each one replaces it with a new form before adding
    /// fields.
    /// </summary>
    private WWWForm wWWForm;
    /// <summary>
    /// Last parsed replies of the service-record and emergency-contact requests.
    /// </summary>
    private JsonData ServiceRecordjson, Emergencycontactjson;
    #endregion

    /// <summary>
    /// Plan id to logged value from the last service-record reply; ShowServiceRecords replaces it
    /// on each reply.
    /// </summary>
    private Dictionary<string, string> serviceLogs = new Dictionary<string, string>();

    /// <summary>
    /// Every lookup depends on the exact hierarchy path: a renamed child makes Find return null,
    /// and the chained GetComponent then throws.
    /// </summary>
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        Btn_Homepage = transform.Find(head + "Btn_List/Btn_List/Btn_Homepage").GetComponent<Button>();
        Btn_Order = transform.Find(head + "Btn_List/Btn_List/Btn_Order").GetComponent<Button>();
        Btn_Dialogue = transform.Find(head + "Btn_List/Btn_List/Btn_Dialogue").GetComponent<Button>();

        #region 意见反馈
        feedbackPanel = transform.Find(head + "feedbackPanel");
        feedbackBack_Btn = feedbackPanel.Find("Title/Bg/Return").GetComponent<Button>();
        //反馈分类
        feedbType = feedbackPanel.Find("feedbackScroll View/Viewport/Content/Type").GetComponent<Dropdown>();
        feedbType.onValueChanged.AddListener((index) =>
        {
            feedbTypeIndex = index;
        });
        InputFieldReason = feedbackPanel.Find("feedbackScroll View/Viewport/Content/InputFieldReason").GetComponent<InputField>();
        countText = feedbackPanel.Find("feedbackScroll View/Viewport/Content/InputFieldReason/countText").GetComponent<Text>();
        InputFieldReason.onValueChanged.AddListener((str) =>
        {
            // The label shows the typed length against 80, for example "已输入12/80字" after 12
            // characters; the field itself is not cut here.
            countText.text = "已输入" + str.Length + "/80字";
        });
        InputFieldPhone = feedbackPanel.Find("feedbackScroll View/Viewport/Content/InputFieldPhone").GetComponent<InputField>();
        Uploadpictures = feedbackPanel.Find("feedbackScroll View/Viewport/Content/Upload pictures/Upload");
        SubmissionBtn = feedbackPanel.Find("feedbackScroll View/Viewport/Content/SubmissionBg/SubmissionBtn").GetComponent<Button>();
        SubmissionBtn.onClick.AddListener(Uploadfeedback);
        #endregion
        #region 个人信息
        PersonalInformationPanel = transform.Find(head + "PersonalInformationPanel");

        PersonalInformationBackBtn = PersonalInformationPanel.Find("Title/Bg/Return").GetComponent<Button>();
        //用户名
        nameInputField = PersonalInformationPanel.Find("Name/nameInputField").GetComponent<InputField>();

        //地址输入框
        addressInputField = PersonalInformationPanel.Find("Address/addressInputField").GetComponent<InputField>();
        PhoneText = PersonalInformationPanel.Find("Phone/phone").GetComponent<Text>();

        //保存按钮
        PersonalInformationheadBtn = PersonalInformationPanel.Find("Head portrait").GetComponent<Button>();
        saveBtn = PersonalInformationPanel.Find("saveBtn").GetComponent<Button>();
        PersonalInformationheadImg = PersonalInformationPanel.Find("Head portrait").transform.Find("headmask/head").GetComponent<RawImage>();
        PersonalInformationheadBtn.onClick.AddListener(() =>
        {
            // The chosen picture only changes the preview; the server and the header get it when
            // the profile is saved.
            PersonalInformationheadImg.texture = Tools.TakeLeafletPhoto(-1);
        });
        saveBtn.onClick.AddListener(() =>
        {
            UploadPersonalInformation();
        });
        #endregion

        #region 紧急联系人

        EmergencycontactPanel = transform.Find(head + "EmergencycontactPanel");
        EmergencycontactBackBtn = EmergencycontactPanel.Find("Title/Bg/Return").GetComponent<Button>();
        EmergencycontactSaveBtn = EmergencycontactPanel.Find("save").GetComponent<Button>();
        EmergencycontactSaveBtn.onClick.AddListener(() =>
        {
            SaveEmergencycontact();
        });
        NameInput = EmergencycontactPanel.Find("name/nameInput").GetComponent<InputField>();

        PhoneInput = EmergencycontactPanel.Find("Phone/phoneInput").GetComponent<InputField>();
        #endregion

        #region 查询服务记录

        QueryServiceRecordsPanel = transform.Find(head + "QueryServiceRecordsPanel");
        DataTimeBtn = QueryServiceRecordsPanel.Find("Title/Bg/DataTimeBtn").GetComponent<Button>();
        QueryServiceBack_Btn = QueryServiceRecordsPanel.Find("Title/Bg/Return").GetComponent<Button>();
        QueryServiceRecordsPool = QueryServiceRecordsPanel.GetComponent<SmallPool>();
        ServiceRecordsParent = QueryServiceRecordsPanel.Find("QueryServiceRecordsScrollView/Viewport/Content");
        #endregion

        HeadportraitTexture = transform.Find("Img_Bg/Headinformation/HeadportraitTexture/RawImage").GetComponent<RawImage>();
        UserNameText = transform.Find("Img_Bg/Headinformation/UserNameText").GetComponent<Text>();
        UserUphoneText = transform.Find("Img_Bg/Headinformation/UserUphoneText").GetComponent<Text>();
        btn_Feedback = transform.Find("Img_Bg/PersonalOptionsList/btn_Feedback").GetComponent<Button>();
        btn_PersonalInformation = transform.Find("Img_Bg/PersonalOptionsList/btn_PersonalInformation").GetComponent<Button>();
        btn_IdentityAuthentication = transform.Find("Img_Bg/PersonalOptionsList/btn_IdentityAuthentication").GetComponent<Button>();
        btn_EmergencyContact = transform.Find("Img_Bg/PersonalOptionsList/btn_EmergencyContact").GetComponent<Button>();
        btn_QueryServiceRecords = transform.Find("Img_Bg/PersonalOptionsList/btn_QueryServiceRecords").GetComponent<Button>();
        btn_ChangePassword = transform.Find("Img_Bg/PersonalOptionsList/btn_ChangePassword").GetComponent<Button>();
        btn_SignOut = transform.Find("Img_Bg/PersonalOptionsList/Sign out").GetComponent<Button>();

        // 0 brings a sub-page on screen and 1125 moves it back out, both over 0.2 seconds.
        btn_Feedback.onClick.AddListener(() => { feedbackPanel.DOLocalMoveX(0, 0.2f); });
        feedbackBack_Btn.onClick.AddListener(() => { feedbackPanel.DOLocalMoveX(1125, 0.2f); });
        btn_PersonalInformation.onClick.AddListener(() =>
        {
            PersonalInformationPanel.DOLocalMoveX(0, 0.2f);
        });
        PersonalInformationBackBtn.onClick.AddListener(() =>
        {
            // Leaving needs the same non-empty name and address that UploadPersonalInformation
            // needs, so an incomplete profile keeps the user on this page.
            if (string.IsNullOrEmpty(nameInputField.text)||string.IsNullOrEmpty(addressInputField.text))
            {
                Facade.ShowMessage("请完善个人信息");
                return;
            }
            PersonalInformationPanel.DOLocalMoveX(1125, 0.2f);

        });
        btn_EmergencyContact.onClick.AddListener(() =>
        {
            // The request starts as the page slides in, and the two fields fill in only when the
            // reply arrives.
            ReadEmergencycontact();
            EmergencycontactPanel.DOLocalMoveX(0, 0.2f);
        });
        EmergencycontactBackBtn.onClick.AddListener(() =>
        {
            EmergencycontactPanel.DOLocalMoveX(1125, 0.2f);
        });

        Btn_Dialogue.onClick.AddListener(() => { Facade.uIManager.PushPanel(UIPanelType.DialoguePanel); });
        Btn_Order.onClick.AddListener(() => { Facade.uIManager.PushPanel(UIPanelType.OrderPanel); });
        Btn_Homepage.onClick.AddListener(() => { Facade.uIManager.PushPanel(UIPanelType.HomePanel); });
        btn_ChangePassword.onClick.AddListener(() => { Facade.uIManager.PushPanel(UIPanelType.ForgetPasswordPanel); });
        btn_QueryServiceRecords.onClick.AddListener(() =>
        {
            QueryServiceRecordsPanel.DOLocalMoveX(0, 0.2f);

        });
        QueryServiceBack_Btn.onClick.AddListener(() =>
        {
            // Rows go back to the pool before the page closes.
            ClearServiceRecords();
            QueryServiceRecordsPanel.DOLocalMoveX(1125, 0.2f);
        });


        // The picked date comes back through Facade.DateTime, which Update polls.
        DataTimeBtn.onClick.AddListener(()=> { _uIManager.PushPanel(UIPanelType.DatePanel); });

        btn_SignOut.onClick.AddListener(() => {
            // Sign-out goes through Facade.QuitYunXin with the change-account logout type.
            Facade.QuitYunXin(NIM.NIMLogoutType.kNIMLogoutChangeAccout);
        });
    }

    private void Start()
    {
        // ShowServiceRecords walks AllServiceName, so this reply has to arrive before any date's
        // records can be listed.
        _facade.ShowBar();
        GetAllServiceName();
    }

    /// <summary>
    /// The header name and phone come at once from the cached userInfo; the avatar follows when the
    /// reply reaches GetUserHeadImage.
    /// </summary>
    void InitUserInfo()
    {
            Debug.Log("网络加载头像");
            wWWForm = new WWWForm();
            wWWForm.AddField("type", "user");
            wWWForm.AddField("typeid", Facade.playManager.typeID);
            wWWForm.AddField("uid", Facade.playManager.userInfo.Uid);
            Facade.OnNetworkAccess(userheadImageURL,wWWForm,GetUserHeadImage);
            UserNameText.text = Facade.playManager.userInfo.RealName;
            UserUphoneText.text = Facade.playManager.userInfo.UserPhone;
            PhoneText.text = Facade.playManager.userInfo.UserPhone;


    }

    /// <summary>
    /// Runs only when "status" is "success" and a head_portrait link exists. The texture then goes
    /// to the header, the static hook, the profile preview and the local PNG file.
    /// </summary>
    void GetUserHeadImage(string reply)
    {
        Facade.HideLoading();
        JsonData data = JsonMapper.ToObject(reply);
        if (data["status"].ToString() == "success" && data["data"]["head_portrait"] != null)
        {
            Facade.NetWorkAccessTexture(data["data"]["head_portrait"].ToString(), (texture) =>
            {
                HeadportraitTexture.texture = texture;

                if (headImgCallback != null)
                {
                    headImgCallback(HeadportraitTexture.texture);
                }
                PersonalInformationheadImg.texture = texture;
                byte[] headImgdata = ImageConversion.EncodeToPNG(Tools.TextureToTexture2D(HeadportraitTexture.texture));
                Tools.SaveNativeFile(headImgdata, Tools.PathForFile(headSavepath));
            });
        }
    }

    /// <summary>
    /// Clearing Facade.DateTime after reading it means each pick sends one request.
    /// serviceRecordDate is set before that reply arrives, so the rows built from it carry the
    /// picked date.
    /// </summary>
    private void Update()
    {
        if (!string.IsNullOrEmpty(Facade.DateTime))
        {
            SendDataTime(Facade.DateTime);
            serviceRecordDate = Facade.DateTime;
            Facade.DateTime = string.Empty;
        }
    }

    /// <summary>
    /// A null reality_uname counts as an unfilled profile: the fields and the preview are blanked
    /// and the page slides open. The back-button check then keeps it open until both fields are
    /// filled.
    /// </summary>
    void GetPersonalInformation()
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", Facade.playManager.typeID);
        wWWForm.AddField("uid", Facade.playManager.userInfo.Uid);
        Facade.OnNetworkAccess(GetUserDataURL,wWWForm, (str) =>
        {
            Facade.HideLoading();
            Debug.Log(str);
            JsonData data = JsonMapper.ToObject(str);
            if (Facade.ISReturnValue(str))
            {
                
                if (data["data"]["reality_uname"] == null)
                {
                    nameInputField.text = string.Empty;
                    addressInputField.text = string.Empty;
                    PersonalInformationPanel.DOLocalMoveX(0, 0.2f);
                    PersonalInformationheadImg.texture = null;
                    return;
                }

                nameInputField.text = data["data"]["reality_uname"].ToString();
                addressInputField.text = data["data"]["address"].ToString();
                if (data["data"]["head_portrait"] != null)
                {
                    Facade.NetWorkAccessTexture(data["data"]["head_portrait"].ToString(), (texture) =>
                    {

                        // Only the header avatar is updated here; the profile preview keeps
                        // whatever it already shows.
                        HeadportraitTexture.texture = texture;
                    });
                }
            }
            else Debug.LogError(str);
        });
    }

    /// <summary>
    /// The avatar is sent as Base64 PNG text in the form field, next to the name and the address.
    /// </summary>
    void UploadPersonalInformation()
    {
        if (string.IsNullOrEmpty(nameInputField.text)|| string.IsNullOrEmpty(addressInputField.text))
        {
            Facade.ShowMessage("请完善个人信息");
            return;
        }
        wWWForm = new WWWForm();
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", Facade.playManager.typeID);
        wWWForm.AddField("uid", Facade.playManager.userInfo.Uid);
        wWWForm.AddField("reality_uname", nameInputField.text);

        
        // The local avatar cache is written before the server accepts the save, so it can differ
        // from the server if the save fails. Without a picture no "head_portrait" is sent.
        if (PersonalInformationheadImg.texture != null)
        {
            byte[] headImgdata = ImageConversion.EncodeToPNG(Tools.TextureToTexture2D(PersonalInformationheadImg.texture));
            Tools.SaveNativeFile(headImgdata, Tools.PathForFile(headSavepath));
            wWWForm.AddField("head_portrait", Tools.TextureToBase64(Tools.TextureToTexture2D(PersonalInformationheadImg.texture)));
        }
        

        wWWForm.AddField("address", addressInputField.text);
        Facade.OnNetworkAccess(SaveUserDataURL, wWWForm,
            (str) =>
            {
               Debug.Log(str);
                JsonData data = JsonMapper.ToObject(str);
                // Success is a substring test, so any status text containing "success" counts.
                if (data["status"].ToString().Contains("success"))
                {
                    HeadportraitTexture.texture = PersonalInformationheadImg.texture;
                    // The chained assignment updates the cached RealName and the header label from
                    // one value.
                    UserNameText.text = Facade.playManager.userInfo.RealName = nameInputField.text;
                    Facade.ShowMessage("保存成功");
                }
                else
                {
                    Facade.ShowMessage("保存失败");
                }
            }
            ,true);

    }

    /// <summary>
    /// The reason is required and the phone is optional. Pictures come from the Photoalbum children
    /// of Uploadpictures. With four slots, photos[0] to photos[3] map to pic1 to pic4, and an empty
    /// slot sends no field.
    /// </summary>
    void Uploadfeedback()
    {
        if (String.IsNullOrEmpty(InputFieldReason.text))
        {
            Facade.ShowMessage("请填写完必选项");
            return;
        }
        else
        {
            for(int i = 0; i < Uploadpictures.childCount; i++)
            {
                photos.Add(Uploadpictures.GetChild(i).GetComponent<Photoalbum>());
            }

        }
        wWWForm = new WWWForm();
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", Facade.playManager.typeID);
        wWWForm.AddField("uid", Facade.playManager.userInfo.Uid);
        wWWForm.AddField("suggest", InputFieldReason.text);
        wWWForm.AddField("astype", feedbTypeIndex);
        if (!string.IsNullOrEmpty(InputFieldPhone.text))
        {
            wWWForm.AddField("phone", InputFieldPhone.text);
        }
        
        if (photos[0].UploadTexture!=null)
        {
            wWWForm.AddField("pic1", Tools.TextureToBase64(Tools.TextureToTexture2D(photos[0].UploadTexture)));
        }
        if (photos[1].UploadTexture != null)
        {
            wWWForm.AddField("pic2", Tools.TextureToBase64(Tools.TextureToTexture2D(photos[1].UploadTexture)));
        }
        if (photos[2].UploadTexture != null)
        {
            wWWForm.AddField("pic3", Tools.TextureToBase64(Tools.TextureToTexture2D(photos[2].UploadTexture)));
        }
        if (photos[3].UploadTexture != null)
        {
            wWWForm.AddField("pic4", Tools.TextureToBase64(Tools.TextureToTexture2D(photos[3].UploadTexture)));
        }

        
        Facade.OnNetworkAccess(feedbackURL, wWWForm, (str) =>
        {
        
            JsonData data = JsonMapper.ToObject(str);
            // A "msg" key in the reply is shown as is and nothing is reset. Without it the submit
            // counts as a success, and the text, phone, picture slots and list are all cleared.
            if (data["msg"] != null)
            {
                Facade.ShowMessage(data["msg"].ToString());

            }
                
            else
            {
                Facade.ShowMessage("提交成功");
                InputFieldReason.text = string.Empty;
                InputFieldPhone.text = string.Empty;
                for (int i = 0; i < Uploadpictures.childCount; i++)
                {
                    // Resets every picture slot under Uploadpictures, not only the ones that were
                    // filled.
                    Uploadpictures.GetChild(i).GetComponent<Photoalbum>().InitState();
                }
                photos.Clear();
            }
                
        },true);
    }

    /// <summary>
    /// A missing urgency_name or urgency_phone in the reply leaves that field empty instead of
    /// keeping the old text.
    /// </summary>
    void ReadEmergencycontact()
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", Facade.playManager.typeID);
        wWWForm.AddField("uid", Facade.playManager.userInfo.Uid);
        Facade.OnNetworkAccess(ReadEmergencycontactURL, wWWForm, (str) =>
        {
            Facade.HideLoading();
            Emergencycontactjson = JsonMapper.ToObject(str);
            if (Facade.ISReturnValue(str))
            {
                NameInput.text = Emergencycontactjson["data"]["urgency_name"] != null ? Emergencycontactjson["data"]["urgency_name"].ToString() : string.Empty;
                PhoneInput.text = Emergencycontactjson["data"]["urgency_phone"] != null ? Emergencycontactjson["data"]["urgency_phone"].ToString() : string.Empty;
            }
            else Debug.LogError(Emergencycontactjson["status"].ToString());
        });
    }

    /// <summary>
    /// Sends whatever is in the two fields, including empty text; no check runs before the request.
    /// </summary>
    void SaveEmergencycontact()
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", Facade.playManager.typeID);
        wWWForm.AddField("urgency_name", NameInput.text);
        wWWForm.AddField("urgency_phone", PhoneInput.text);
        wWWForm.AddField("uid", Facade.playManager.userInfo.Uid);
        Facade.OnNetworkAccess(SaveEmergencycontactURL, wWWForm, (str) =>
        {
            Debug.Log(str);
            // The raw reply is tested for the word "success" without being parsed as JSON.
            if (str.Contains("success"))
            {
                Facade.ShowMessage("保存成功");
            }
            else
            {
                Facade.ShowMessage("保存失败，稍后再试");
            }
        });
    }


    /// <summary>
    /// The reply goes to ShowServiceRecords, which clears the old rows before building new ones.
    /// </summary>
    void SendDataTime(string datatime)
    {
        wWWForm = new WWWForm();
        wWWForm.AddField("date", datatime);
        wWWForm.AddField("uid", Facade.playManager.userInfo.Uid);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", Facade.playManager.typeID); 
        Facade.OnNetworkAccess(ServiceRecordUrl, wWWForm, ShowServiceRecords,true);
    }

    /// <summary>
    /// The reply lands in AllServiceName. This method uses a local form, so it doesn't replace the
    /// shared wWWForm.
    /// </summary>
    const string ServiceRecordUrl = "user/service_logsel";
    void GetAllServiceName()
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", Facade.playManager.typeID);
        Facade.OnNetworkAccess("nursingplan/plan_sel", wWWForm,
            (str) =>
            {
                Debug.Log(str);
                AllServiceName = JsonMapper.ToObject(str)["data"];
            },true);
    }

    /// <summary>
    /// Only the first entry of "data" is read. Its service_log is a JSON string that is parsed
    /// again into a dictionary. Each key is compared with every plan's "npid", and each match gets
    /// one pooled row. For example, service_log {"3":"2"} and a plan with npid 3 and nplan "Bath"
    /// make one row: "Bath", the picked date, "2".
    /// </summary>
    void ShowServiceRecords(string js)
    {
        ClearServiceRecords();
        ServiceRecordjson = JsonMapper.ToObject(js);
            if (ServiceRecordjson["data"].Count > 0)
            {
                if (ServiceRecordjson["data"][0]["service_log"] != null)
                {
                    string serviceRecord = ServiceRecordjson["data"][0]["service_log"].ToString();
                    serviceLogs = JsonMapper.ToObject<Dictionary<string, string>>(serviceRecord);
                    if (serviceLogs.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> pair in serviceLogs)
                        {
                            for (int i = 0; i < AllServiceName.Count; i++)
                            {
                                JsonData data = AllServiceName[i];
                               
                                    // Duplicate npid values in the plan list would each produce a
                                    // row for the same log entry.
                                    if (pair.Key == data["npid"].ToString())
                                    {
                                        GameObject go = QueryServiceRecordsPool.GetObject();
                                        go.SetActive(true);
                                        go.GetComponent<ServiceRecords>().SetServiceInfo(data["nplan"].ToString(), serviceRecordDate, serviceLogs[data["npid"].ToString()]);
                                        go.transform.SetParent(ServiceRecordsParent,false);
                                        Facade.HideLoading();
                                    }
                                
                            }
                        }
                    }
                }
                else Facade.ShowMessage("没有服务记录");

            }
            else
            {
                Facade.ShowMessage("没有服务记录");
                Debug.Log("没有服务记录");
            }
        }

    /// <summary>
    /// Every row is handed back to the pool, so the next reply or the next opening of the page
    /// starts from an empty list.
    /// </summary>
    void ClearServiceRecords()
    {
        // RecycleObject only deactivates a row and leaves it under this parent, so counting by
        // index reaches every row.
        for(int i = 0; i < ServiceRecordsParent.childCount; i++)
        {
            QueryServiceRecordsPool.RecycleObject(ServiceRecordsParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Header and profile are requested again on every entry, so edits made elsewhere show up.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        InitUserInfo();
        GetPersonalInformation();
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    /// <summary>
    /// The panel is hidden by alpha and raycasts rather than by deactivation.
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();
        group.alpha = 0;
        group.blocksRaycasts = false;

    }

    /// <summary>
    /// Shows the panel again without sending new requests; only OnEnter reloads data.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        group.alpha = 1;
        group.blocksRaycasts = true;

    }

    /// <summary>
    /// Leaves the GameObject active, the same as OnPause does.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        group.alpha = 0;
        group.blocksRaycasts = false;

    }


}
