/*
 * Checks the profile tab's header and sub-pages against the seeded backend, with each test
 * starting a fresh app through Profile and opening pages with Open. Several tests use two starts
 * in a row: the second either logs in again or is given the first start's data folder, so that the
 * app logs in on its own and shows what was saved. The feedback test also posts to the server
 * directly to learn how it names pictures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Host;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ProfileTests
    {
        const string Me = "UserInfoPanel/Img_Bg/";
        const string Header = Me + "Headinformation/";

        /// <summary>Logged in, on the profile tab, its replies in.</summary>
        static Phone Profile(string number, string password, string dataPath = null)
        {
            var phone = new Phone(dataPath);
            // With a data folder passed in, the app logs in by itself, and the success toast is
            // still awaited.
            if (dataPath == null) phone.LogIn(number, password);
            phone.Toast("登录成功");
            phone.Do("tap HomePanel/Img_Bg/Btn_List/Btn_List/Btn_UserInfo");
            phone.Shows("UserInfoPanel");
            return phone;
        }

        /// <summary>A sub-page slid in by its option, with its reply in (the spinner gone).</summary>
        static void Open(Phone phone, string option, string page)
        {
            // A null option is for a page that slides in without a tap, as it does for a user
            // whose details are missing.
            if (option != null) phone.Do("tap " + Me + "PersonalOptionsList/" + option);
            phone.Until(() => phone.Find(page).transform.localPosition.x == 0, 5, page + " slid in");
            phone.Shows("UserInfoPanel");
        }

        static string Input(Phone phone, string path) => phone.Find(path).GetComponent<InputField>().text;
        static Texture Avatar(Phone phone) => phone.Find(Header + "HeadportraitTexture/RawImage").GetComponent<RawImage>().texture;

        [Fact]
        public void The_header_shows_name_phone_and_avatar_from_the_server()
        {
            using var phone = Profile("13800000002", "654321");
            Assert.Equal("李娜", phone.Text(Header + "UserNameText"));
            Assert.Equal("13800000002", phone.Text(Header + "UserUphoneText"));
            phone.Until(() => Avatar(phone) != null, 10, "the avatar");
            Assert.Equal(8, Avatar(phone).width);   // the server's placeholder picture
        }

        [Fact]
        public void Personal_information_of_a_new_user_is_asked_for_and_saved_with_an_avatar_from_the_gallery()
        {
            const string page = Me + "PersonalInformationPanel/";
            string data;
            // A user with details but no avatar saves them as they are, without picking one.
            using (var phone = Profile("13800000001", "123456"))
            {
                Open(phone, "btn_PersonalInformation", page);
                phone.Until(() => Input(phone, page + "Name/nameInputField") == "张伟", 10, "the details");
                phone.Do("tap " + page + "saveBtn");
                phone.Toast("保存成功");
            }
            using (var phone = Profile("13800000003", "888888"))
            {
                // For this user with empty details the page opens without any tap.
                Open(phone, null, page);
                Assert.Equal("", Input(phone, page + "Name/nameInputField"));
                Assert.Equal("", Input(phone, page + "Address/addressInputField"));
                phone.Do("tap " + page + "Title/Bg/Return");
                // Leaving the empty page is refused with this toast.
                phone.Toast("请完善个人信息");
                phone.Do("type " + page + "Name/nameInputField 王芳");
                phone.Do("tap " + page + "saveBtn");
                // A name alone is still refused, because the address is required as well.
                phone.Toast("请完善个人信息");
                phone.Do("type " + page + "Address/addressInputField 上海市徐汇区漕溪北路1号");
                // Saved first without a picture, then with one from the gallery.
                phone.Do("tap " + page + "saveBtn");
                phone.Toast("保存成功");
                // The picture picked from the gallery is the file at NativeGallery.Picture, which
                // is compared byte for byte after the next start.
                phone.Do("tap " + page + "Head portrait");
                phone.Do("tap " + page + "saveBtn");
                phone.Toast("保存成功");
                Assert.Equal("王芳", phone.Text(Header + "UserNameText"));
                // Going through the home tab and back checks that the header keeps the saved name.
                phone.Do("tap " + Me + "Btn_List/Btn_List/Btn_Homepage");
                phone.Shows("HomePanel");
                phone.Do("tap HomePanel/Img_Bg/Btn_List/Btn_List/Btn_UserInfo");
                phone.Shows("UserInfoPanel");
                Assert.Equal("王芳", phone.Text(Header + "UserNameText"));
                // The data folder is kept so the next start can log in from it.
                data = phone.DataPath;
            }
            // The next start logs in by itself and fills the header from the server.
            using var again = Profile(null, null, data);
            again.Until(() => Avatar(again) != null, 10, "the avatar");
            Assert.Equal(File.ReadAllBytes(NativeGallery.Picture), ((Texture2D)Avatar(again)).EncodeToPNG());
            Assert.Equal("王芳", again.Text(Header + "UserNameText"));
            // The field is filled at start-up, so it can be read without opening the page.
            Assert.Equal("上海市徐汇区漕溪北路1号", Input(again, page + "Address/addressInputField"));
        }

        [Fact]
        public void The_emergency_contact_is_saved_and_shown_when_the_page_opens_again()
        {
            const string page = Me + "EmergencycontactPanel/";
            using (var phone = Profile("13800000001", "123456"))
            {
                Open(phone, "btn_EmergencyContact", page);
                phone.Do("type " + page + "name/nameInput 张建华");
                phone.Do("type " + page + "Phone/phoneInput 13912345678");
                phone.Do("tap " + page + "save");
                phone.Toast("保存成功");
            }
            // This second start logs in again instead of reusing the data folder, so the contact
            // must come back from the server.
            using var again = Profile("13800000001", "123456");
            Open(again, "btn_EmergencyContact", page);
            Assert.Equal("张建华", Input(again, page + "name/nameInput"));
            Assert.Equal("13912345678", Input(again, page + "Phone/phoneInput"));
        }

        [Fact]
        public void Service_records_of_the_day_chosen_in_the_calendar_show_their_plan_names()
        {
            const string page = Me + "QueryServiceRecordsPanel/", days = "DatePanel/ContentBG/DateListBG/DateListPos/";
            using var phone = Profile("13800000001", "123456");
            Open(phone, "btn_QueryServiceRecords", page);
            var rows = phone.Find(page + "QueryServiceRecordsScrollView/Viewport/Content").transform;
            // Choose opens the calendar, taps the cell labelled with the day number and confirms.
            // First throws if no cell carries that label.
            void Choose(int day)
            {
                phone.Do("tap " + page + "Title/Bg/DataTimeBtn");
                phone.Shows("DatePanel");
                var cell = phone.Find(days).transform.Cast<Transform>().First(c => c.Find("Text").GetComponent<Text>().text == day.ToString());
                phone.Do("tap " + days + cell.name);
                phone.Do("tap DatePanel/ContentBG/Btn_Sure");
            }
            int today = DateTime.Today.Day;
            Choose(today);
            phone.Shows("UserInfoPanel");
            var shown = rows.Cast<Transform>().Where(r => r.gameObject.activeSelf)
                .Select(r => r.Find("ordername").GetComponent<Text>().text + " " + r.Find("ordermoney").GetComponent<Text>().text + " " + r.Find("Surplus").GetComponent<Text>().text);
            string date = DateTime.Today.ToString("yyyy-MM-dd");
            // The money column shows the record's date and the last column shows the visits left.
            Assert.Equal(new[] { "基础护理 " + date + " 剩余:8次", "康复训练 " + date + " 剩余:3次" }, shown);
            // When today is the 2nd, for example, day 1 is yesterday and has records, so 28 is
            // chosen instead.
            Choose(today > 2 ? 1 : 28);   // the seed has records today and yesterday only
            phone.Toast("没有服务记录");
            Assert.DoesNotContain(rows.Cast<Transform>(), r => r.gameObject.activeSelf);
        }

        [Fact]
        public void Feedback_with_a_type_a_phone_and_pictures_is_sent_and_the_counter_follows_the_text()
        {
            const string form = Me + "feedbackPanel/feedbackScroll View/Viewport/Content/";
            using var phone = Profile("13800000001", "123456");
            Open(phone, "btn_Feedback", Me + "feedbackPanel/");
            phone.Do("tap " + form + "Type");
            phone.Do("tap " + form + "Type/Dropdown List/Item 1: 服务投诉");
            Assert.Equal("服务投诉", phone.Text(form + "Type/Label"));
            phone.Do("type " + form + "InputFieldReason 护理员迟到了半小时");
            // The counter counts characters: 护理员迟到了半小时 has nine, giving 已输入9/80字.
            Assert.Equal("已输入9/80字", phone.Text(form + "InputFieldReason/countText"));
            phone.Do("type " + form + "InputFieldPhone 13900000009");
            foreach (var slot in new[] { "Photo0", "Photo1", "Photo2", "Photo3" }) phone.Do("tap " + form + "Upload pictures/Upload/" + slot);
            phone.Do("tap " + form + "SubmissionBg/SubmissionBtn");
            phone.Toast("提交成功");
            Assert.Equal("已输入0/80字", phone.Text(form + "InputFieldReason/countText"));
            // After sending, the text, its counter and the picture slots are all cleared.
            Assert.Null(phone.Find(form + "Upload pictures/Upload/Photo0").GetComponent<RawImage>().texture);
            phone.Do("type " + form + "InputFieldReason 护理员很耐心");
            phone.Do("tap " + form + "Upload pictures/Upload/Photo0");
            phone.Do("tap " + form + "SubmissionBg/SubmissionBtn");
            phone.Toast("提交成功");
            // The server names a feedback's pictures feedback<id>-<upload>: one more feedback, sent
            // here with a picture, gives the id and the upload that follow the app's second one.
            using var http = new HttpClient();
            // The picture is sent as a PNG data URL in pic1, built from the same gallery file.
            var next = JsonMapper.ToObject(http.PostAsync(Backend.Url + "user/appsuggest_add", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["type"] = "user", ["typeid"] = Player.Facade.playManager.typeID, ["uid"] = Player.Facade.playManager.userInfo.Uid, ["suggest"] = "-",
                ["pic1"] = "data:image/png;base64," + Convert.ToBase64String(File.ReadAllBytes(NativeGallery.Picture)),
            })).Result.Content.ReadAsStringAsync().Result)["data"];
            // Group 1 captures the folder and group 2 the upload number of this reply's picture.
            var pic = Regex.Match(next["pics"][0].ToString(), @"^(.*/)feedback\d+-(\d+)\.png$");
            // The app's second feedback is taken to have the id just before this one.
            int id = (int)next["id"] - 1, upload = int.Parse(pic.Groups[2].Value);
            // If the reply gives id 12 and upload 40, for example, this looks for feedback11-39
            // through feedback11-36, and exactly one of them must exist: the single picture of the
            // app's second feedback.
            Assert.Equal(1, Enumerable.Range(1, 4).Count(i => http.GetAsync($"{pic.Groups[1].Value}feedback{id}-{upload - i}.png").Result.IsSuccessStatusCode));
        }
    }
}
