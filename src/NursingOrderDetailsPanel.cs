/*
 * Drives an order form for a nursing service: the user picks a service address from a server-held
 * list, a service day and hour, optional condition tags and a free-text description, then submits
 * the order. Awake looks up all UI references by path and wires every listener once. The address
 * list and the add/edit form are sub-panels slid along local x between 0 (shown) and 1125, while
 * the date and region pickers are switched with SetActive. Saving a new or edited address re-runs
 * QuerySpareAddress, which empties the pooled list and refills it from the server reply. A
 * successful order stores the returned id on Facade.homeManager and pushes the payment panel, and
 * OnEnter resets the form each time the panel is shown.
 */
using DG.Tweening;
using LitJson;
using Newtonsoft.Json;//Json.net 库
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NursingOrderDetailsPanel : BasePanel
{
    /// <summary>
    /// Hides and shows the whole panel in the lifecycle overrides through alpha and raycast
    /// blocking, without deactivating the object.
    /// </summary>
    private CanvasGroup group;

    /// <summary>
    /// Set from outside before the edit form is saved; EditSpareAddress sends it as "uiid" to pick
    /// the record to update.
    /// </summary>
    internal string EditAdressUiid;

    /// <summary>
    /// Chooses which request saveBtn sends. AddAddressBtn sets Add, and nothing in this class sets
    /// Edit, so Edit must be set from outside together with EditAdressUiid.
    /// </summary>
    internal AddressType addressType;

    internal ScrollRect OrderDetailsscroll;
    /// <summary>
    /// This class only resets these three texts; payBtn requires them to be non-empty and AddOrder
    /// sends them as uname, phone and address.
    /// </summary>
    internal Text Patientaddress;
    internal Text Patientname;
    internal Text Patientphone;

    /// <summary>
    /// Patient fields for the order. AddOrder sends the name and age as they are, and maps the
    /// gender text "男" or "女" to sex 1 or 2.
    /// </summary>
    internal Text OrderPnameText;
    internal Text OrderPageText;
    internal Text OrderPsexText;

    internal Button SelectaddressBtn;
    internal Button backSelectaddressBtn;
    internal Transform AddressmanagerPanel;

    internal Text dataTimeText;
    internal Text hourTimeText;

    internal Button opendatapanel;

    internal GameObject DateOptionPanel;

    internal InputField DescriptionField;

    internal Text TextLength;

    /// <summary>
    /// Labels of the condition toggles that are on, in the order they were turned on. AddOrder
    /// joins them with commas, and the list is cleared by ReturnInitState and after an order is
    /// created.
    /// </summary>
    List<string> ConditionList = new List<string>();

    internal Transform TogglesParent;

    internal Button payBtn;

    internal Button backBtn;

    /// <summary>
    /// Rebuilt from ConditionList on every AddOrder call, so an earlier order leaves nothing
    /// behind.
    /// </summary>
    string illness=string.Empty;

    /// <summary>
    /// Relative endpoints passed to Facade.OnNetworkAccess together with a WWWForm.
    /// </summary>
    const string creatOrderUrl = "order/order_add";
    const string userSpareaddressUrl = "user/userinfo_sel";

    /// <summary>
    /// Path prefix of the scroll content that holds the order fields.
    /// </summary>
    const string head = "Img_Bg/OrderDetailsScroll View/Viewport/Content/";
    internal Button AddAddressBtn;
    internal Transform ContactsParent;
    /// <summary>
    /// Supplies the address list rows; rows are taken in QuerySpareAddress and handed back in
    /// RefreshSpareAddress.
    /// </summary>
    internal SmallPool ContactsPool;

    /// <summary>
    /// Shared by QuerySpareAddress and EditSpareAddress: the edit request adds its fields onto the
    /// form last built by QuerySpareAddress, so the address list must have been opened at least
    /// once before an edit is saved.
    /// </summary>
    WWWForm wWWForm;

    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        ContactsPool = GetComponent<SmallPool>();
        OrderDetailsscroll = transform.Find("Img_Bg/OrderDetailsScroll View").GetComponent<ScrollRect>();
        Patientaddress = transform.Find(head + "nameaddress/AddressTitle").GetComponent<Text>();
        Patientname = transform.Find(head + "nameaddress/nameTitle").GetComponent<Text>();
        Patientphone = transform.Find(head + "nameaddress/phoneTitle").GetComponent<Text>();

        OrderPnameText= transform.Find(head + "nameaddress/Patientname/name").GetComponent<Text>();
        OrderPageText = transform.Find(head + "nameaddress/PatientAge/Age").GetComponent<Text>();
        OrderPsexText = transform.Find(head + "nameaddress/PatientGender/Gender").GetComponent<Text>();



        SelectaddressBtn = transform.Find("Img_Bg/OrderDetailsScroll View/Viewport/Content/nameaddress").GetComponent<Button>();
        AddressmanagerPanel = transform.Find("Img_Bg/Addressmanager");
        backSelectaddressBtn = AddressmanagerPanel.Find("Title/Bg/Return").GetComponent<Button>();
        AddAddressBtn = AddressmanagerPanel.Find("Btnbg/Purchase service").GetComponent<Button>();
       
        ContactsParent = AddressmanagerPanel.Find("Scroll View/Viewport/Content");
        // The address list is fetched fresh on every open rather than cached.
        SelectaddressBtn.onClick.AddListener(delegate ()
        {
            QuerySpareAddress();
        });
        backSelectaddressBtn.onClick.AddListener(delegate ()
        {
            // The rows are recycled before the list slides away, so the next open starts from an
            // empty list.
            RefreshSpareAddress();
            // 1125 is the local x that every hide in this file uses, and 0 is the shown position.
            AddressmanagerPanel.DOLocalMoveX(1125, 0.2f);
        });


        backBtn = transform.Find("Img_Bg/Title/Bg/Return").GetComponent<Button>();
        payBtn = transform.Find("Img_Bg/Btnbg/payBtn").GetComponent<Button>();
        dataTimeText = transform.Find("Img_Bg/OrderDetailsScroll View/Viewport/Content/service time/dataTime").GetComponent<Text>();
        hourTimeText = transform.Find("Img_Bg/OrderDetailsScroll View/Viewport/Content/service time/dataTime/hourTime").GetComponent<Text>();
        opendatapanel = transform.Find("Img_Bg/OrderDetailsScroll View/Viewport/Content/service time").GetComponent<Button>();
        DateOptionPanel = transform.Find("Img_Bg/DateOption").gameObject;

        opendatapanel.onClick.AddListener(delegate ()
        {
            DateOptionPanel.SetActive(true);
        });
        // The picker's confirm hands the picked day (DayUI's top slot) and the typed hour to the form.
        DateOptionPanel.transform.Find("SureBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SetServiceTimeDay(DayUI.instance.text1.text);
            SetServiceHour(DatePickerControl.instance.time.hour.text);
            DateOptionPanel.SetActive(false);
        });

        backBtn.onClick.AddListener(delegate ()
        {
            _uIManager.PopPanel();
        });

        payBtn.onClick.AddListener(delegate ()
        {
           // All eight display texts must be non-empty before an order is sent; the description
           // and condition tags are optional.
           if(!string.IsNullOrEmpty(hourTimeText.text) && !string.IsNullOrEmpty(dataTimeText.text)
                && !string.IsNullOrEmpty(Patientaddress.text)&&!string.IsNullOrEmpty(Patientname.text)&&!string.IsNullOrEmpty(Patientphone.text)&&
                !string.IsNullOrEmpty(OrderPnameText.text)&& !string.IsNullOrEmpty(OrderPageText.text)&& !string.IsNullOrEmpty(OrderPsexText.text))
            {
                AddOrder();
            }
            else
            {
                Facade.ShowMessage("请完善信息");
            }
        });


        DescriptionField = transform.Find("Img_Bg/OrderDetailsScroll View/Viewport/Content/Description Des").GetComponent<InputField>();
        TextLength = DescriptionField.transform.Find("TextLength").GetComponent<Text>();

        // Shows the typed length against 140 on every change; for example, five characters display
        // as 已输入5/140字.
        DescriptionField.onValueChanged.AddListener(delegate (string str) {
            TextLength.text = "已输入" + str.Length + "/140字";

        });

        TogglesParent = transform.Find("Img_Bg/OrderDetailsScroll View/Viewport/Content/Shortcut selection_ToggleGroup");

        // Listeners are added once here; ReturnInitState only resets the toggles and never adds
        // more.
        ChooseillnessToggle();

        addAddressPanel = transform.Find("Img_Bg/AddAddress");

        OpenaddressOptionBtn = addAddressPanel.Find("Address/phonetitle").GetComponent<Button>();
        Contactsname = addAddressPanel.Find("Name/nameInputField").GetComponent<InputField>();
        ContactsPhone = addAddressPanel.Find("Phone/phoneInputField").GetComponent<InputField>();
        Contactsprovince = addAddressPanel.Find("Address/provinceText").GetComponent<Text>();
        Contactscity = addAddressPanel.Find("Address/cityText").GetComponent<Text>();
        ContactsareaText = addAddressPanel.Find("Address/areaText").GetComponent<Text>();
        addressInput = addAddressPanel.Find("Address/addressInput").GetComponent<InputField>();

        PnameInputField = addAddressPanel.Find("Patientname/nameInputField").GetComponent<InputField>();
        PGenderInputField = addAddressPanel.Find("PatientGender/GenderInputField").GetComponent<InputField>();
        PAgeInputField = addAddressPanel.Find("PatientAge/AgeInputField").GetComponent<InputField>();

        saveBtn = addAddressPanel.Find("saveBtn").GetComponent<Button>();

        backAddaddressBtn = addAddressPanel.Find("Title/Bg/Return").GetComponent<Button>();

     
        // With any other addressType value the click sends nothing.
        saveBtn.onClick.AddListener(delegate ()
        {
            switch (addressType)
            {
                case AddressType.Add:
                    SaveNewAddSpare();
                    break;
                case AddressType.Edit:
                    EditSpareAddress();
                    break;
                default:
                    break;
            }
        });


     


        addressOption = transform.Find("Img_Bg/AddressOption").gameObject;
      

        provinceText = addressOption.transform.Find("ChooseCity/Province/Text2").GetComponent<Text>();
        cityText = addressOption.transform.Find("ChooseCity/City/Text2").GetComponent<Text>();
        areaText = addressOption.transform.Find("ChooseCity/Country/Text2").GetComponent<Text>();

        sureAddressBtn = addressOption.transform.Find("ChooseCity/SureBtn").GetComponent<Button>();

        sureAddressBtn.onClick.AddListener(delegate ()
        {  
            // The region parts are kept in separate texts; the save requests join them, with no
            // separator, in front of the street text.
            Contactsprovince.text = provinceText.text;
            Contactscity.text     = cityText.text;
            ContactsareaText.text = areaText.text;
            addressOption.SetActive(false);
        });

       
        OpenaddressOptionBtn.onClick.AddListener(delegate ()
        {
            addressOption.SetActive(true);
        });

        AddAddressBtn.onClick.AddListener(delegate ()
        {
            // Switches to Add mode and blanks all nine form fields before sliding the form in, so
            // values left from an edit are not shown or resent.
            addressType = AddressType.Add;
            Contactsname.text = string.Empty;
            ContactsPhone.text = string.Empty;
            Contactsprovince.text = string.Empty;
            Contactscity.text = string.Empty;
            ContactsareaText.text = string.Empty;
            addressInput.text = string.Empty;
            PnameInputField.text = string.Empty;
            PGenderInputField.text = string.Empty;
            PAgeInputField.text = string.Empty;
            addAddressPanel.DOLocalMoveX(0, 0.2f);
        });

        backAddaddressBtn.onClick.AddListener(delegate ()
        {
            addAddressPanel.DOLocalMoveX(1125, 0.2f);
        });
    }


   

    /// <summary>
    /// Copies the text as given; AddOrder later joins the day and the hour with two spaces to build
    /// service_time.
    /// </summary>
    public void SetServiceTimeDay(string data)
    {
        dataTimeText.text = data;
    }


    /// <summary>
    /// Also called by the picker confirm with the typed hour, unchanged.
    /// </summary>
    public void SetServiceHour(string hour)
    {
        hourTimeText.text = hour;
    }


    const string userAddressAddUrl = "user/userinfo_add";
    const string editAddressUrl = "user/userinfo_update";
    internal Transform addAddressPanel;
    internal InputField Contactsname;
    internal InputField ContactsPhone;
    
    internal Text Contactsprovince;
    internal Text Contactscity;
    internal Text ContactsareaText;
    internal InputField addressInput;

    internal InputField PnameInputField;
    internal InputField PGenderInputField;
    internal InputField PAgeInputField;

    internal Button saveBtn;

    internal Button OpenaddressOptionBtn;

    internal Button backAddaddressBtn;

    void QuerySpareAddress()
    {
        // The old rows are cleared and the panel slides in before the reply arrives, so the list
        // stays empty if the request fails.
        RefreshSpareAddress();
        AddressmanagerPanel.DOLocalMoveX(0, 0.2f);
        // A new form is built on every call and kept in the field, because EditSpareAddress adds
        // its fields onto this same form.
        wWWForm = new WWWForm();
        wWWForm.AddField("uid", _facade.playManager.userInfo.Uid);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", _facade.playManager.typeID);
        Facade.OnNetworkAccess(userSpareaddressUrl, wWWForm, delegate (string str) {
            Debug.Log(str);
            JsonData json = JsonMapper.ToObject(str);
            // On an error status the method returns without adding rows.
            if (json["status"].ToString() == "error")
            {
                return;
            }

            for (int i = 0; i < json["data"].Count; i++)
            {
                // Each entry in data gets one pooled row, which is given seven string fields from
                // the entry and a reference to this panel.
                GameObject TempContactsItem = ContactsPool.GetObject();
                TempContactsItem.SetActive(true);
                TempContactsItem.transform.SetParent(ContactsParent, false);
                SelectAddress tempSelectAddress = TempContactsItem.GetComponent<SelectAddress>();
                tempSelectAddress.GetInitInfo(json["data"][i]["uiid"].ToString(),
                                              json["data"][i]["name"].ToString(),
                                              json["data"][i]["phone"].ToString(),
                                              json["data"][i]["address"].ToString(),
                                              json["data"][i]["pname"].ToString(),
                                              json["data"][i]["page"].ToString(),
                                              json["data"][i]["psex"].ToString(),
                                              this);

                // This call sits inside the loop, so it runs once per returned row.
                Facade.HideLoading();
            }
        }, false);
    }
   


    /// <summary>
    /// Hands the rows under ContactsParent back to ContactsPool; it is called before each refill
    /// and when leaving the list.
    /// </summary>
    internal void RefreshSpareAddress()
    {
        for (int i = 0; i < ContactsParent.childCount; i++)
        {
            ContactsPool.RecycleObject(ContactsParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Each toggle's label is its second child (index 1), and that label text is the key in
    /// ConditionList. Two toggles with the same label therefore share one entry: the Contains check
    /// blocks a second add, and turning either one off removes it. For example, turning on "A" and
    /// then "B" gives ["A","B"].
    /// </summary>
    void ChooseillnessToggle()
    {
        for (int i = 0; i < TogglesParent.childCount; i++)
        {

            Toggle temptoggle = TogglesParent.GetChild(i).GetComponent<Toggle>();

            temptoggle.onValueChanged.AddListener(delegate (bool isOn) {
                Text tempText = temptoggle.transform.GetChild(1).GetComponent<Text>();
                if (isOn)
                {
                    if (!ConditionList.Contains(temptoggle.transform.GetChild(1).GetComponent<Text>().text))
                    {
                        ConditionList.Add(tempText.text);
                        // Label colour follows the toggle: white when added, black when removed.
                        tempText.color = Color.white;
                        Debug.Log("添加病情+"+tempText.text);
                    }
                   
                }
                else
                {
                    if (ConditionList.Contains(temptoggle.transform.GetChild(1).GetComponent<Text>().text))
                    {
                        ConditionList.Remove(tempText.text);
                        tempText.color = Color.black;
                        Debug.Log("移除病情+" + tempText.text);
                    }
                }
            });

        }
    }
  

    private void SaveNewAddSpare()
    {
        // Only the six input fields are checked; the province, city and area texts may be empty.
        if (string.IsNullOrEmpty(Contactsname.text) || string.IsNullOrEmpty(ContactsPhone.text) || 
            string.IsNullOrEmpty(addressInput.text)||
            string.IsNullOrEmpty(PnameInputField.text)  ||string.IsNullOrEmpty(PGenderInputField.text)||
            string.IsNullOrEmpty(PAgeInputField.text) )
        {
            Facade.ShowMessage("请完善基本信息");
            return;
        }
        // A local form is used here, separate from the shared field that EditSpareAddress relies
        // on.
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("uid", _facade.playManager.userInfo.Uid);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", _facade.playManager.typeID);
        wWWForm.AddField("name", Contactsname.text);
        wWWForm.AddField("phone", ContactsPhone.text);
        // Example: the parts P, C, A and street S are sent as the single string "PCAS".
        wWWForm.AddField("address", Contactsprovince.text + Contactscity.text + ContactsareaText.text + addressInput.text);
        wWWForm.AddField("pname", PnameInputField.text);
       
        wWWForm.AddField("page", PAgeInputField.text);

        // Gender must be exactly "男" (sent as 1) or "女" (sent as 2); any other text shows a
        // message and sends nothing.
        if(string.Equals(PGenderInputField.text, "男"))
        {
            wWWForm.AddField("psex", 1);
        }else if (string.Equals(PGenderInputField.text, "女"))
        {
            wWWForm.AddField("psex", 2);
        }
        else
        {
            Facade.ShowMessage("请填写正确信息");
            return;
        }
        
        
        // The reply is only logged. The list is then re-queried, which also rebuilds the shared
        // form, and the add form slides away.
        Facade.OnNetworkAccess(userAddressAddUrl, wWWForm, delegate (string str)
        {
            Debug.Log(str);
          
            QuerySpareAddress();
            addAddressPanel.DOLocalMoveX(1125, 0.2f);

        },true);
    }

    /// <summary>
    /// Saves changes to the address picked for editing; as when adding, gender is sent as 1 or 2.
    /// </summary>
    internal void EditSpareAddress()
    {
        if (string.IsNullOrEmpty(Contactsname.text) || string.IsNullOrEmpty(ContactsPhone.text) ||
           string.IsNullOrEmpty(addressInput.text)||
           string.IsNullOrEmpty(PnameInputField.text) || string.IsNullOrEmpty(PGenderInputField.text) ||
           string.IsNullOrEmpty(PAgeInputField.text))
        {
            Facade.ShowMessage("请完善基本信息");
            return;
        }
        // Gender must be exactly "男" (sent as 1) or "女" (sent as 2), checked before the shared
        // form is added to.
        if (!string.Equals(PGenderInputField.text, "男") && !string.Equals(PGenderInputField.text, "女"))
        {
            Facade.ShowMessage("请填写正确信息");
            return;
        }

        // The target record is picked by EditAdressUiid; the other fields mirror SaveNewAddSpare.
        wWWForm.AddField("uiid", EditAdressUiid);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", _facade.playManager.typeID);
        wWWForm.AddField("name", Contactsname.text);
        wWWForm.AddField("phone", ContactsPhone.text);
        wWWForm.AddField("address", Contactsprovince.text + Contactscity.text + ContactsareaText.text + addressInput.text);
        wWWForm.AddField("pname", PnameInputField.text);
        wWWForm.AddField("page", PAgeInputField.text);
        wWWForm.AddField("psex", string.Equals(PGenderInputField.text, "男") ? 1 : 2);

        Facade.OnNetworkAccess(editAddressUrl, wWWForm, delegate (string str)
        {
            Debug.Log(str);
           
            // As with adding, the list is reloaded and the form closed whatever the reply holds.
            QuerySpareAddress();
            addAddressPanel.DOLocalMoveX(1125, 0.2f);

        },true);


    }

    /// <summary>
    /// Region picker. Its three Text2 labels are copied into the address form on confirm.
    /// </summary>
    internal GameObject addressOption;

    internal Text provinceText;
    internal Text cityText;
    internal Text areaText;

    internal Button sureAddressBtn;

    /// <summary>
    /// Builds the order from the displayed texts, the selected condition tags, and the nid and gid
    /// held on Facade.homeManager. The reply goes to CreatOrder.
    /// </summary>
    void AddOrder()
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("order_uid", Facade.playManager.userInfo.Uid);
        wWWForm.AddField("uname", Patientname.text);
        wWWForm.AddField("address", Patientaddress.text);
        wWWForm.AddField("order_nid", Facade.homeManager.nid);
        wWWForm.AddField("gid", Facade.homeManager.gid);
        wWWForm.AddField("phone", Patientphone.text);
        wWWForm.AddField("describe", DescriptionField.text);

        illness = string.Empty;
        // Joins with commas and no trailing separator: ["A","B","C"] gives "A,B,C", and an empty
        // list sends an empty string.
        for (int i = 0; i < ConditionList.Count; i++)
        {
            if (i == ConditionList.Count-1)
            {
                illness += ConditionList[i];
            }
            else
            {
                illness += ConditionList[i] + ",";
            }
           
        }

        Debug.Log(illness);


        wWWForm.AddField("pname", OrderPnameText.text);
        wWWForm.AddField("age", OrderPageText.text);
        if(string.Equals(OrderPsexText.text, "男"))
        {
            wWWForm.AddField("sex", 1);
        }else if (string.Equals(OrderPsexText.text, "女"))
        {
            wWWForm.AddField("sex", 2);
        }
        wWWForm.AddField("illness", illness);
        wWWForm.AddField("residuedegree", "1");
        // Example: day D and hour H are sent as "D  H".
        wWWForm.AddField("service_time", dataTimeText.text + "  " + hourTimeText.text);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", _facade.playManager.typeID);
        Facade.OnNetworkAccess(creatOrderUrl, wWWForm, CreatOrder,true);
    }

    void CreatOrder(string call)
    {
        JsonData jsondataType = JsonMapper.ToObject(call);
        Debug.Log(call);
        // An error reply, or one without an order id, created no order: the form stays.
        if (!Facade.ISReturnValue(call) || !jsondataType.ContainsKey("data") || jsondataType["data"] == null)
        {
            Facade.ShowMessage("创建订单失败");
            return;
        }
       
        // The order id is stored on Facade.homeManager before PayPanel is pushed.
        Facade.homeManager.oid = jsondataType["data"].ToString();
        Facade.uIManager.PushPanel(UIPanelType.PayPanel);
        Facade.ShowMessage("创建订单");
        ConditionList.Clear();
    }


    /// <summary>
    /// Restores the blank form: the address shows a placeholder, the other texts are emptied, and
    /// all condition toggles are turned off.
    /// </summary>
    void ReturnInitState()
    {
        Patientaddress.text   = "请选择服务地址";
        Patientname.text      = string.Empty;
        Patientphone.text     = string.Empty;

        OrderPnameText.text   = string.Empty;
        OrderPageText.text    = string.Empty;
        OrderPsexText.text    = string.Empty;


        dataTimeText.text     = string.Empty;
        hourTimeText.text     = string.Empty;
        dataTimeText.text     = string.Empty;
        hourTimeText.text     = string.Empty;
        DescriptionField.text = string.Empty;

        // The list is cleared first, so turning the toggles off below finds nothing to remove.
        // Their listeners then leave the colour alone, and the grey set right after is what shows.
        ConditionList.Clear();
        for (int i = 0; i < TogglesParent.childCount; i++)
        {

            Toggle temptoggle = TogglesParent.GetChild(i).GetComponent<Toggle>();
            Text tempText     = temptoggle.transform.GetChild(1).GetComponent<Text>();
            temptoggle.isOn   = false;
            tempText.color    = new Color(78.0f / 255, 78.0f / 255, 78.0f / 255);


        }
    }

    /// <summary>
    /// Each entry scrolls to the top and resets the form. OnResume does not reset, so a form left
    /// for another panel is kept when returning.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        OrderDetailsscroll.content.localPosition = Vector3.zero;
        ReturnInitState();
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnPause()
    {
        base.OnPause();
        // The panel stays active while hidden, so listeners and pending network callbacks still
        // run.
        group.alpha = 0;
        group.blocksRaycasts = false;
    }
    public override void OnResume()
    {
        base.OnResume();
        group.alpha = 1;
        group.blocksRaycasts = true;
    }
    public override void OnExit()
    {
        base.OnExit();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }
}
