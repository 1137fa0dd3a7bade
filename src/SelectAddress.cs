/*
 * Drives one row of a saved address list on a nursing order screen. GetInitInfo fills the row and
 * links it to a NursingOrderDetailsPanel. Clicking the row copies its contact and recipient fields
 * into that panel's order fields and moves the address manager to local x 1125 with DOTween. The
 * edit button fills the panel's address form from this row and moves that form to local x 0. The
 * delete button posts this row's uiid to the server and returns the row to the panel's contacts
 * pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectAddress : MonoBehaviour
{
    /// <summary>
    /// 姓名
    /// </summary>
    internal Text contactsName;
    /// <summary>
    /// 地址
    /// </summary>
    internal Text contactsAddress;
    /// <summary>
    /// 手机号
    /// </summary>
    internal Text contactsPhone;
    /// <summary>
    /// 受助人姓名
    /// </summary>
    internal string pname;
    /// <summary>
    /// 年龄
    /// </summary>
    internal string page;
    /// <summary>
    /// 性别
    /// </summary>
    internal string psex;
    /// <summary>
    /// 编辑按钮
    /// </summary>
    internal Button editBtn;
    /// <summary>
    /// 删除按钮
    /// </summary>
    internal Button deleteBtn;
    /// <summary>
    /// 确认按钮
    /// </summary>
    internal Button confirmAddress;

    private GameFacade facade;

    string uiid;

    const string deleteUrl = "user/userinfo_delete";

    private NursingOrderDetailsPanel detailsPanel;

    void Awake()
    {
        facade = GameFacade.Instance;
        confirmAddress = GetComponent<Button>();
        // The row's own Button is the confirm action. The listener can be added before the child
        // lookups below because it only runs on a later click.
        confirmAddress.onClick.AddListener(() =>
        {
            // Unity's null check also treats a destroyed panel as missing, so clicks on a row
            // never given a panel do nothing.
            if (detailsPanel)
            {
                detailsPanel.Patientaddress.text = contactsAddress.text;
                detailsPanel.Patientname.text = contactsName.text;
                detailsPanel.Patientphone.text = contactsPhone.text;
                detailsPanel.OrderPnameText.text = pname;
                detailsPanel.OrderPageText.text = page;
                detailsPanel.OrderPsexText.text = psex;
                detailsPanel.RefreshSpareAddress();
                detailsPanel.AddressmanagerPanel.DOLocalMoveX(1125, 0.2f);
            }
        });
        contactsName = transform.Find("name").GetComponent<Text>();
        contactsPhone = transform.Find("phone").GetComponent<Text>();
        contactsAddress = transform.Find("address").GetComponent<Text>();
        editBtn = transform.Find("edit").GetComponent<Button>();
        deleteBtn = transform.Find("delete").GetComponent<Button>();
        deleteBtn.onClick.AddListener(DeleteAddress);
        editBtn.onClick.AddListener(EditAddress);
    }

    /// <summary>
    /// psex "1" becomes 男 and "2" becomes 女. Any other value is kept as it is, not the psex this
    /// pooled row had before.
    /// </summary>
    public void GetInitInfo(string uiid,string name, string phone, string address,string pname,string page,string psex, NursingOrderDetailsPanel nursingOrderDetails)
    {
        // uiid identifies this address in the delete request and in the panel's edit state.
        this.uiid = uiid;
        detailsPanel = nursingOrderDetails;
        contactsName.text = name;
        contactsPhone.text = phone;
        contactsAddress.text = address;
        this.pname = pname;
        this.page = page;
        if (string.Equals(psex,"1"))
        {
            this.psex = "男";
        }
        else if (string.Equals(psex, "2"))
        {
            this.psex = "女";
        }
        else
        {
            this.psex = psex;
        }
    }

    void DeleteAddress()
    {
        // The form carries the user id, the fixed type "user", the type id from playManager and
        // this row's uiid.
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("uid", facade.playManager.userInfo.Uid);
        wWWForm.AddField("type", "user");
        wWWForm.AddField("typeid", facade.playManager.typeID);
        wWWForm.AddField("uiid", uiid);
        facade.OnNetworkAccess(deleteUrl, wWWForm, str =>{
            Debug.Log(str);
            // The row is recycled only inside the response callback, and the loading indicator is
            // hidden after that.
            detailsPanel.ContactsPool.RecycleObject(gameObject);
            facade.HideLoading();
        }, true);
    }

    void EditAddress()
    {
        detailsPanel.EditAdressUiid = uiid;
        detailsPanel.addressType = AddressType.Edit;
        detailsPanel.Contactsname.text = contactsName.text;
        detailsPanel.ContactsPhone.text = contactsPhone.text;
        detailsPanel.PnameInputField.text = pname;
        detailsPanel.PAgeInputField.text = page;
        // psex holds the display text set by GetInitInfo, so the gender field receives 男 or 女
        // rather than 1 or 2.
        detailsPanel.PGenderInputField.text = psex;
        detailsPanel.addAddressPanel.DOLocalMoveX(0, 0.2f);
    }
}
