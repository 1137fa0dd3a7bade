/*
 * Second step of password reset: the user types a new password twice, each field with a show or
 * hide toggle. The request is sent only when both entries match, using the phone number cached
 * earlier. Success opens the phone login panel and failure shows a message. The panel slides in
 * from the side and accepts input only once the slide has finished.
 */
using DG.Tweening;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ForgetAgainPanel : BasePanel {
	internal CanvasGroup group;
	internal Button btn_Back;
	internal InputField InputField_Password;
	internal Toggle Toggle_Password;
	internal InputField InputField_PasswordAgain;
	internal Toggle Toggle_PasswordAgain;
	internal Button Btn_Done;
	internal Image Passwordeyes;
	internal Image PasswordAgaineyes;
	private const string head = "Img_Bg/";
	private void Awake() {
		this.group = base.GetComponent<CanvasGroup>();
		this.btn_Back = this.transform.Find("Img_Bg/Btn_Back").GetComponent<Button>();
		this.InputField_Password = this.transform.Find("Img_Bg/InputField_Password").GetComponent<InputField>();
		this.Toggle_Password = this.transform.Find("Img_Bg/Toggle_Password").GetComponent<Toggle>();
		this.InputField_PasswordAgain = this.transform.Find("Img_Bg/InputField_PasswordAgain").GetComponent<InputField>();
		this.Toggle_PasswordAgain = this.transform.Find("Img_Bg/Toggle_PasswordAgain").GetComponent<Toggle>();
		this.Btn_Done = this.transform.Find("Img_Bg/Btn_Done").GetComponent<Button>();
		this.Passwordeyes = this.Toggle_Password.transform.Find("Background").GetComponent<Image>();
		this.PasswordAgaineyes = this.Toggle_PasswordAgain.transform.Find("Background").GetComponent<Image>();
		// When the toggle is on, the field masks its text and the eye image is hidden.
		// ForceLabelUpdate redraws text already typed under the new content type.
		this.Toggle_Password.onValueChanged.AddListener(delegate(bool a) {
			this.Passwordeyes.enabled = !this.Toggle_Password.isOn;
			this.InputField_Password.contentType = ((!this.Toggle_Password.isOn) ? InputField.ContentType.Standard : InputField.ContentType.Password);
			this.InputField_Password.ForceLabelUpdate();
		} );
		this.Toggle_PasswordAgain.onValueChanged.AddListener(delegate(bool a) {
			this.PasswordAgaineyes.enabled = !this.Toggle_PasswordAgain.isOn;
			this.InputField_PasswordAgain.contentType = ((!this.Toggle_PasswordAgain.isOn) ? InputField.ContentType.Standard : InputField.ContentType.Password);
			this.InputField_PasswordAgain.ForceLabelUpdate();
		} );
		this.btn_Back.onClick.AddListener(delegate {
			this._uIManager.PopPanel();
		} );
		this.Btn_Done.onClick.AddListener(this.OnClickChangePasswordBtn);
	}

	private void OnClickChangePasswordBtn() {
		// Uses an ordinal string comparison, so two empty fields count as a match and are still
		// sent.
		if (string.Equals(this.InputField_Password.text, this.InputField_PasswordAgain.text)) {
			Debug.Log("两次密码输入一致");
			WWWForm form = new WWWForm();
			form.AddField("uphone", this._facade.playManager.CachePhoneNumber);
			// Both fields hold the same text at this point, so sending the second one sends the
			// password that was confirmed.
			form.AddField("unewpwd", this.InputField_PasswordAgain.text);
			this._facade.ChangeUserPassword(form, this.ModificationResult);
		} else {
			Debug.Log("请输入一致密码");
			this._facade.ShowMessage("请输入一致密码");
		}
	}

	private void ModificationResult(bool isModified) {
		if (isModified) {
			Debug.Log("修改密码成功");
			this._facade.ShowMessage("修改成功");
			this._uIManager.PushPanel(UIPanelType.PhoneLoginPanel);
		} else {
			Debug.Log("修改密码失败");
			this._facade.ShowMessage("修改失败");
		}
	}

	public override void OnEnter() {
		base.OnEnter();
		// Clears both fields on every entry so a password typed earlier does not stay, then puts
		// focus on the first field.
		this.InputField_Password.text = string.Empty;
		this.InputField_PasswordAgain.text = string.Empty;
		this.InputField_Password.Select();
		// Slides the panel in to x 0, and it starts taking clicks only when the slide is complete.
		this.transform.DOLocalMoveX(0f, 0.2f, false).OnComplete(delegate {
			this.group.blocksRaycasts = true;
		});
	}

	public override void OnPause() {
		base.OnPause();
		// Moves the panel off to x 1125 and blocks raycasts only once the move is complete, so it
		// still takes clicks while it slides away.
		this.transform.DOLocalMoveX(1125f, 0.3f, false).OnComplete(delegate {
			this.group.blocksRaycasts = false;
		});
	}

	public override void OnResume() {
		base.OnResume();
		this.transform.DOLocalMoveX(0f, 0.3f, false).OnComplete(delegate {
			this.group.blocksRaycasts = true;
		});
	}

	public override void OnExit() {
		base.OnExit();
		this.transform.DOLocalMoveX(1125f, 0.3f, false).OnComplete(delegate {
			this.group.blocksRaycasts = false;
		});
	}
}
