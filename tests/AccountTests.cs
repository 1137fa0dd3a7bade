/*
 * Drives the app's account flows end to end through a Phone driver: each test builds a Phone,
 * sends it text commands such as "tap path" and "type path text", and checks toasts, the panel on
 * top and widget texts. Texted codes are read from the app's play manager through SentCode, so a
 * test can type the right code or a code that surely differs from it. Tests that change a seeded
 * password put it back through ResetBack in a fresh Phone, so later tests can still log in with
 * the seeded passwords. Restart tests hand one Phone's DataPath to a second Phone, and one test
 * starts a second app process with its own data folder and the same backend URL.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Code prefixes paths on the code-entry panel; Tabs is the tab bar path under each main
        /// panel, such as HomePanel or UserInfoPanel.
        /// </summary>
        const string Code = "PhoneCodePanel/Img_Bg/";
        const string Tabs = "Img_Bg/Btn_List/Btn_List/";

        /// <summary>
        /// Goes from the lead screen of a new Phone to the code-entry panel for the given number;
        /// it must be called before anything else is tapped on that Phone.
        /// </summary>
        static void ToCodeScreen(Phone phone, string number)
        {
            phone.Do("tap LeadPanel/Scroll View/Viewport/Content/three/Btn_skip");
            phone.Do("type " + Phone.Bg + "Phone/InputField_PhoneNumber " + number);
            phone.Do("tap " + Phone.Bg + "Phone/Btn_GetPhoneCode");
            phone.Toast("验证码发送成功");
            phone.Shows("PhoneCodePanel");
        }

        /// <summary>The code the server made, as its reply reached the app.</summary>
        static string SentCode(Phone phone) => Host.Player.Facade.playManager.VerificationCode;

        [Fact]
        public void Log_in_with_the_texted_code()
        {
            using var phone = new Phone();
            ToCodeScreen(phone, "13800000002");
            Assert.Equal("13800000002", phone.Text(Code + "Txt_PhoneNumber"));
            string code = SentCode(phone);
            // Builds a code that cannot match the real one: "0000" unless the real code is "0000",
            // in which case "1111". For example, a real code of 4821 gives 0000.
            phone.Do("type " + Code + "InputField_PhoneCode " + (code == "0000" ? "1111" : "0000"));
            phone.Toast("验证失败");
            phone.Shows("PhoneCodePanel");
            // Typing the code is enough to submit it, because no button is tapped before the
            // success toast; the earlier failure leaves the same panel open and still accepting
            // input.
            phone.Do("type " + Code + "InputField_PhoneCode " + code);
            phone.Toast("登录成功");
            phone.Shows("HomePanel");
            Assert.Equal("13800000002", phone.Text("UserInfoPanel/Img_Bg/Headinformation/UserUphoneText"));
        }

        [Fact]
        public void A_texted_code_for_an_unknown_number_does_not_log_in()
        {
            using var phone = new Phone();
            // This number is not among the seeded users, so the server still sends a code but
            // refuses the log-in made with it.
            ToCodeScreen(phone, "13800000009");
            phone.Do("type " + Code + "InputField_PhoneCode " + SentCode(phone));
            phone.Toast("登录失败");
            phone.Do("tap " + Code + "Btn_Back");
            phone.Shows("PhoneLoginPanel");
        }

        [Fact]
        public void The_code_can_be_sent_again_once_the_countdown_ends()
        {
            using var phone = new Phone();
            ToCodeScreen(phone, "13800000001");
            string first = SentCode(phone);
            // The countdown label doubles as the resend button, and its Button.interactable tells
            // whether resending is allowed.
            var resend = phone.Find(Code + "Txt_Time").GetComponent<Button>();
            Assert.False(resend.interactable);
            // Up to 65 is allowed for the countdown; the third argument only names the wait in a
            // timeout message.
            phone.Until(() => resend.interactable, 65, "the countdown's end");
            phone.Do("tap " + Code + "Txt_Time");
            phone.Toast("验证码发送成功");
            // A resend starts a fresh countdown, so the button is disabled again at once.
            Assert.False(resend.interactable);
            // The resend's reply opens the code screen over itself: back shows it again, and its countdown runs on.
            phone.Do("tap " + Code + "Btn_Back");
            phone.Shows("PhoneCodePanel");
            phone.Until(() => resend.interactable, 65, "the countdown's end after back");
            // SentCode now holds the resent code, and that code is the one that logs in.
            phone.Do("type " + Code + "InputField_PhoneCode " + SentCode(phone));
            phone.Shows("HomePanel");
            // The log still holds a reply whose "obj" field is the first code, which shows the
            // first send's reply was recorded as well.
            Assert.Contains("\"obj\":\"" + first + "\"", phone.Log);
        }

        [Fact]
        public void Log_in_with_a_password_refuses_a_wrong_or_empty_one()
        {
            using var phone = new Phone();
            // A wrong password, so the toast being tapped below is the refusal.
            phone.LogIn("13800000001", "999999");
            // A finger on the toast while it still slides down sends it back, and the next toast shows.
            var bar = phone.Find("MessagePanel/img_Bg");
            // Waits until Blocked finds nothing over the bar, so a tap reaches it, and its local y
            // is above 1143.
            phone.Until(() => Host.Player.Blocked(bar) == null && bar.transform.localPosition.y > 1143, 5, "the toast sliding down");
            phone.Do("tap MessagePanel/img_Bg");
            phone.Toast("账号/密码错误");
            // The text after the path is empty, so the password field is cleared and the
            // empty-input check runs.
            phone.Do("type " + Phone.Bg + "Password/InputField_Password ");
            phone.Do("tap " + Phone.Bg + "Password/Btn_Login");
            phone.Toast("请输入手机号与密码");
            // LogIn with no arguments uses the Phone's default account.
            phone.LogIn();
            phone.Toast("登录成功");
            phone.Shows("HomePanel");
            Assert.Equal("张伟", phone.Text("UserInfoPanel/Img_Bg/Headinformation/UserNameText"));
        }

        [Fact]
        public void A_new_start_logs_in_by_itself_from_the_saved_user()
        {
            string data;
            // The first Phone logs in and is disposed; only its data path is kept for the restart.
            using (var first = new Phone()) { first.LogIn(); first.Shows("HomePanel"); data = first.DataPath; }
            // Reads every file under the data path's parent folder and keeps those that hold the
            // saved user record for this number.
            var saved = Directory.GetFiles(Path.GetDirectoryName(data), "*", SearchOption.AllDirectories).Select(File.ReadAllText).Where(f => f.Contains("\"UserPhone\":\"13800000001\"")).ToList();
            Assert.NotEmpty(saved);
            // No saved user file may contain 123456, the password this file types for the same
            // number in the two-phone test.
            Assert.DoesNotContain(saved, f => f.Contains("123456"));
            // A second Phone on the same data path stands for a restart; it must reach home and
            // show the log-in toast with no input.
            using var second = new Phone(data);
            second.Shows("HomePanel");
            second.Toast("登录成功");
        }

        /// <summary>
        /// Runs the reset flow from the forgot-password panel: number, texted code, new password
        /// typed twice, done; it ends on the phone log-in panel. Right after the code panel opens,
        /// it asserts that resend is disabled, which the forgotten-password test relies on.
        /// </summary>
        static void ResetPassword(Phone phone, string number, string password)
        {
            const string forget = "ForgetPasswordPanel/Img_Bg/", code = "ForgetCodePanel/Img_Bg/", again = "ForgetAgainPanel/Img_Bg/";
            phone.Shows("ForgetPasswordPanel");
            phone.Do("type " + forget + "InputField_ForgetPhoneNumber " + number);
            phone.Do("tap " + forget + "Btn_GetForgetCode");
            phone.Toast("验证码发送成功");
            phone.Shows("ForgetCodePanel");
            Assert.False(phone.Find(code + "Txt_Time").GetComponent<Button>().interactable);
            phone.Do("type " + code + "InputField_ForgetCode " + SentCode(phone));
            phone.Toast("验证成功");
            phone.Shows("ForgetAgainPanel");
            phone.Do("type " + again + "InputField_Password " + password);
            phone.Do("type " + again + "InputField_PasswordAgain " + password);
            phone.Do("tap " + again + "Btn_Done");
            phone.Toast("修改成功");
            phone.Shows("PhoneLoginPanel");
        }

        [Fact]
        public void Forgotten_password_is_reset_by_a_texted_code()
        {
            using var phone = new Phone();
            // Reaches the forgot-password panel through the password log-in screen.
            phone.Do("tap LeadPanel/Scroll View/Viewport/Content/three/Btn_skip");
            phone.Do("tap " + Phone.Bg + "Phone/Btn_ChangePasswordLogin");
            phone.Do("tap " + Phone.Bg + "Password/Btn_ForgetPassword");
            // A second entry after the first countdown ended starts with resend disabled again.
            phone.Do("type ForgetPasswordPanel/Img_Bg/InputField_ForgetPhoneNumber 13800000003");
            phone.Do("tap ForgetPasswordPanel/Img_Bg/Btn_GetForgetCode");
            phone.Toast("验证码发送成功");
            phone.Shows("ForgetCodePanel");
            // The first countdown is waited out before going back, so the next entry starts after
            // a finished countdown.
            phone.Until(() => phone.Find("ForgetCodePanel/Img_Bg/Txt_Time").GetComponent<Button>().interactable, 65, "the countdown's end");
            phone.Do("tap ForgetCodePanel/Img_Bg/Btn_Back");
            // ResetPassword's resend check on this second entry is what tests the comment above.
            ResetPassword(phone, "13800000003", "246810");
            // The seeded password is refused after the reset.
            phone.LogIn("13800000003", "888888");
            phone.Toast("账号/密码错误");
            phone.LogIn("13800000003", "246810");
            phone.Toast("登录成功");
            // Restores the seeded password for the tests that follow.
            ResetBack("13800000003", "246810", "888888");
        }

        [Fact]
        public void Password_changed_while_logged_in_needs_a_new_log_in()
        {
            // The using block disposes this Phone before ResetBack opens its own.
            using (var phone = new Phone())
            {
                phone.LogIn("13800000002", "654321");
                phone.Toast("登录成功");
                phone.Do("tap HomePanel/" + Tabs + "Btn_UserInfo");
                phone.Shows("UserInfoPanel");
                phone.Do("tap UserInfoPanel/Img_Bg/PersonalOptionsList/btn_ChangePassword");
                ResetPassword(phone, "13800000002", "135790");
                phone.LogIn("13800000002", "135790");
                phone.Toast("登录成功");
            }
            // Put back only after the first Phone is gone.
            ResetBack("13800000002", "135790", "654321");
        }

        /// <summary>Puts a seeded password back through the app, for the tests that follow.</summary>
        static void ResetBack(string number, string now, string seeded)
        {
            // A fresh Phone walks the same route to the forgot-password panel as the test above,
            // then resets to the seeded password.
            using var phone = new Phone();
            phone.Do("tap LeadPanel/Scroll View/Viewport/Content/three/Btn_skip");
            phone.Do("tap " + Phone.Bg + "Phone/Btn_ChangePasswordLogin");
            phone.Do("tap " + Phone.Bg + "Password/Btn_ForgetPassword");
            ResetPassword(phone, number, seeded);
        }

        [Fact]
        public void Log_out_returns_to_log_in_and_the_next_start_does_not_log_in()
        {
            string data;
            using (var phone = new Phone())
            {
                phone.LogIn();
                phone.Toast("登录成功");
                phone.Do("tap HomePanel/" + Tabs + "Btn_UserInfo");
                phone.Shows("UserInfoPanel");
                phone.Wait(1);
                phone.Do("tap UserInfoPanel/Img_Bg/PersonalOptionsList/Sign out");
                phone.Shows("PhoneLoginPanel");
                // The data path is taken before disposal so the restart can reuse it.
                data = phone.DataPath;
            }
            // After signing out, a restart stays on log-in; the check is repeated after two
            // seconds so that a late automatic log-in would also fail the test.
            using var again = new Phone(data);
            again.Shows("PhoneLoginPanel");
            again.Wait(2);
            again.Shows("PhoneLoginPanel");
        }

        [Fact]
        public void Logging_in_on_a_second_phone_sends_the_first_back_to_log_in()
        {
            using var phone = new Phone();
            phone.LogIn();
            phone.Toast("登录成功");
            phone.Shows("HomePanel");

            // Starts the Host.Player assembly under dotnet as a second app that reads commands
            // from standard input and writes to standard output.
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Player).Assembly.Location + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
            // A new temporary data folder, so the second app shares no saved user with the first.
            start.Environment["APP_DATA_PATH"] = Path.Combine(Directory.CreateTempSubdirectory("phone").FullName, "data");
            // Same relay path and backend as this process, so both apps reach the same server.
            start.Environment["IM_RELAY_PATH"] = Environment.GetEnvironmentVariable("IM_RELAY_PATH");
            start.Environment["NURSING_API_URL"] = Backend.Url;
            using var second = Process.Start(start);
            // Scripted password log-in with the same number the first phone used; "quit" ends the
            // process so its output can be read to the end.
            foreach (var command in new[] { "wait 1", "tap LeadPanel/Scroll View/Viewport/Content/three/Btn_skip",
                "tap " + Phone.Bg + "Phone/Btn_ChangePasswordLogin", "type " + Phone.Bg + "Password/InputField_PhoneNumber 13800000001",
                "type " + Phone.Bg + "Password/InputField_Password 123456", "tap " + Phone.Bg + "Password/Btn_Login", "wait 3", "quit" })
                second.StandardInput.WriteLine(command);

            // The first phone gets the confirm panel within 30 once the second log-in lands.
            phone.Shows("ConfirmPanel", 30);
            Assert.Equal("您的账号已在别处登录，请注意是否本人操作", phone.Text("ConfirmPanel/Img_Bg/TipsMessage"));
            phone.Do("tap ConfirmPanel/Img_Bg/confirmBtn");
            phone.Shows("PhoneLoginPanel");
            // ReadToEnd returns only when the second process closes its output, after its "quit".
            Assert.Contains("登录成功----u13800000001", second.StandardOutput.ReadToEnd());
            second.WaitForExit();
        }

        [Fact]
        public void The_tab_buttons_switch_between_home_dialogue_and_profile()
        {
            using var phone = new Phone();
            phone.LogIn();
            phone.Toast("登录成功");
            // Each step starts on the previous step's destination; the six steps cover every
            // ordered move between the three panels.
            foreach (var (from, button, to) in new[] {
                ("HomePanel", "Btn_Dialogue", "DialoguePanel"), ("DialoguePanel", "Btn_UserInfo", "UserInfoPanel"),
                ("UserInfoPanel", "Btn_Dialogue", "DialoguePanel"), ("DialoguePanel", "Btn_Homepage", "HomePanel"),
                ("HomePanel", "Btn_UserInfo", "UserInfoPanel"), ("UserInfoPanel", "Btn_Homepage", "HomePanel") })
            {
                phone.Do("tap " + from + "/" + Tabs + button);
                phone.Shows(to);
            }
        }
    }
}
