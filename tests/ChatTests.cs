/*
 * Drives the app end to end through the Phone harness. Each test starts a phone signed in as
 * 13800000001 on the dialogue tab's chat list, sends tap, type and drag commands to scene paths,
 * and waits on the UI or the log for the expected state. Saved conversations are seeded by writing
 * the user's .dat file before the start. Restart starts again on the same data folder, so tests
 * can check what persists. The carer is a second host process fed commands on standard input; its
 * printed output serves as failure text and, through ShowUser, as the record of what the carer
 * received.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ChatTests
    {
        /// <summary>
        /// Path prefixes that get a row or control name appended; List ends in a slash, so List +
        /// accid names that conversation's row on the chat list.
        /// </summary>
        const string Tabs = "Img_Bg/Btn_List/Btn_List/";
        const string List = "DialoguePanel/Img_Bg/Chatlist/Viewport/Content/";
        const string Chat = "DialoguePanel/Img_Bg/ChatMessageGroup/";
        const string Input = Chat + "Inputbackground/inputfieldbg/UserInputField";
        /// <summary>
        /// Return already carries the "tap " verb, so it is passed to Do unchanged.
        /// </summary>
        const string Return = "tap " + Chat + "Titlebg/Title/Return";
        /// <summary>
        /// A JSON fragment spliced inside RecentContactID, mapping two accids to display names; the
        /// tests expect these names on the rows.
        /// </summary>
        const string Carers = "\"carer_1\":\"李秀兰\",\"carer_2\":\"陈美华\"";

        /// <summary>User 13800000001 with these saved conversations, on the dialogue tab's chat list; with a data folder, its next start.</summary>
        static Phone ChatList(string contacts = null, string data = null)
        {
            var phone = new Phone(data);
            // The contacts file is written before the app reads it, and its name follows the same
            // u + number form as the IM log-in line awaited below.
            if (contacts != null) File.WriteAllText(Path.Combine(phone.DataPath, "u13800000001.dat"), "{\"RecentContactID\":{" + contacts + "}}");
            // A restart on an existing data folder skips LogIn and still expects the app to reach
            // HomePanel by itself.
            if (data == null) phone.LogIn();
            phone.Shows("HomePanel");
            phone.Do("tap HomePanel/" + Tabs + "Btn_Dialogue");
            // The home panel's late pictures may still bring the spinner up over the tab.
            phone.Until(() => Player.Blocked(phone.Find("DialoguePanel/Img_Bg/ChatType/Btn_ChatMessage")) == null, 10, "the chat tab uncovered");
            phone.Do("tap DialoguePanel/Img_Bg/ChatType/Btn_ChatMessage");
            // Sending and receiving only make sense once the IM side has logged in as this
            // account, so callers get the phone only after this log line.
            phone.Until(() => phone.Log.Contains("登录成功----u13800000001"), 10, "IM log-in");
            return phone;
        }

        /// <summary>Quits the app and starts it again on the same phone.</summary>
        static Phone Restart(Phone phone)
        {
            phone.Dispose();
            // The new phone takes the disposed one's DataPath, so whatever the app saved there is
            // what the next start loads.
            return ChatList(data: phone.DataPath);
        }

        /// <summary>
        /// A missing row gives null, and ?. turns that into false rather than an exception.
        /// </summary>
        static bool Listed(Phone phone, string accid) => phone.Find(List + accid)?.activeSelf == true;
        static string Latest(Phone phone, string accid) => phone.Text(List + accid + "/LatelyMsg");

        /// <summary>Opens the conversation and sends these texts.</summary>
        static void Open(Phone phone, string accid, params string[] say)
        {
            // A tap on a row that something still covers would land on the cover, so the wait
            // needs the row both active and unblocked.
            phone.Until(() => Listed(phone, accid) && Player.Blocked(phone.Find(List + accid)) == null, 10, "row " + accid);
            phone.Do("tap " + List + accid);
            // The conversation view is shown and hidden through its CanvasGroup alpha; 1 right
            // after the tap means it opened.
            Assert.Equal(1, phone.Find(Chat).GetComponent<CanvasGroup>().alpha);
            // Each text is a separate type command; an empty string types nothing, which the
            // empty-send test relies on.
            foreach (var text in say) phone.Do("type " + Input + " " + text);
        }

        /// <summary>The conversation's bubbles, top down: template name and text, or "picture".</summary>
        static string[] Bubbles(Phone phone) => phone.Find(Chat + "Viewport/Content").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.name.Replace("(Clone)", "") + ":" + (t.Find("Img_Head/Text_BG/Text")?.GetComponent<Text>().text ?? "picture")).ToArray();

        /// <summary>The clear button, then its dialog's question; asked runs while the dialog shows.</summary>
        static void Clear(Phone phone, string tips, Action asked = null)
        {
            phone.Do("tap DialoguePanel/Img_Bg/Btn_Eliminate");
            phone.Shows("ConfirmPanel");
            Assert.Equal(tips, phone.Text("ConfirmPanel/Img_Bg/TipsMessage"));
            // Runs before confirming, so a test can check that nothing changed while the question
            // is still open.
            asked?.Invoke();
            phone.Do("tap ConfirmPanel/Img_Bg/confirmBtn");
        }

        /// <summary>The carer's side: a second host process logged in as carer_1 on the phone's relay folder (settings inherited), on its chat list.</summary>
        sealed class Carer : IDisposable
        {
            readonly Process host;
            /// <summary>
            /// Filled from the process's output callback on another thread, hence the lock here and
            /// in Output.
            /// </summary>
            readonly StringBuilder output = new StringBuilder();

            public Carer(string knows = null)
            {
                // Each carer gets a fresh temporary data folder, so its saved contacts hold only
                // what knows supplies.
                string data = Directory.CreateDirectory(Path.Combine(Directory.CreateTempSubdirectory("carer").FullName, "data")).FullName;
                // Seeding the user under a name puts the user's row on the carer's list, which the
                // later taps on List + "u13800000001" need.
                if (knows != null) File.WriteAllText(Path.Combine(data, "carer_1.dat"), "{\"RecentContactID\":{" + knows + "}}");
                // Runs the same assembly that contains Player as a separate dotnet process, with
                // stdin taking commands and stdout captured.
                var start = new ProcessStartInfo("dotnet", "\"" + typeof(Player).Assembly.Location + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
                // Points the second host at its own data folder instead of the phone's.
                start.Environment["APP_DATA_PATH"] = data;
                host = Process.Start(start);
                // The handler is attached before BeginOutputReadLine so no early line is lost.
                host.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                host.BeginOutputReadLine();
                // Scripts the way in: skip the lead screens, switch to password log-in, sign in as
                // the carer's number, wait for log-in, then open the dialogue tab's chat list.
                Do("wait 1", "tap LeadPanel/Scroll View/Viewport/Content/three/Btn_skip", "tap " + Phone.Bg + "Phone/Btn_ChangePasswordLogin",
                    "type " + Phone.Bg + "Password/InputField_PhoneNumber 13900000001", "type " + Phone.Bg + "Password/InputField_Password 111111",
                    "tap " + Phone.Bg + "Password/Btn_Login", "wait 5", "tap HomePanel/" + Tabs + "Btn_Dialogue", "tap DialoguePanel/Img_Bg/ChatType/Btn_ChatMessage");
            }

            public string Output { get { lock (output) return output.ToString(); } }
            /// <summary>
            /// Only writes lines to stdin and returns; callers wait on the phone side or in
            /// ShowUser for the effects.
            /// </summary>
            public void Do(params string[] commands) { foreach (var c in commands) host.StandardInput.WriteLine(c); }

            /// <summary>Opens the user's conversation, shows it, quits: what the host printed.</summary>
            public string ShowUser()
            {
                // show prints the conversation's content tree to stdout, and quit ends the host so
                // the output is complete.
                Do("tap " + List + "u13800000001", "wait 2", "show " + Chat + "Viewport/Content", "quit");
                // Times out after 60 seconds, using everything printed so far as the failure
                // message.
                Assert.True(host.WaitForExit(60000), Output);
                // The untimed WaitForExit after the timed one also waits for the redirected output
                // to be fully read, so Output holds the last lines.
                host.WaitForExit();
                return Output;
            }

            public void Dispose()
            {
                // Kills the process only if it is still running, as when a test fails before
                // ShowUser's quit.
                if (!host.HasExited) host.Kill();
                host.Dispose();
            }
        }

        [Fact]
        public void After_log_in_the_saved_conversations_come_back_with_their_latest_message()
        {
            const string text = "明天上午九点我在小区门口等您，谢谢";
            using var phone = ChatList(Carers);
            Open(phone, "carer_1", text);
            using var again = Restart(phone);
            // The text has 17 characters, so the row shows its first 15 followed by "...".
            again.Until(() => Listed(again, "carer_1") && Latest(again, "carer_1") == text.Substring(0, 15) + "...");
            Assert.Equal("李秀兰", again.Text(List + "carer_1/usernameText"));
            Assert.Equal("陈美华", again.Text(List + "carer_2/usernameText"));
            // carer_2 has no messages, so its latest-message line stays empty.
            Assert.Equal("", Latest(again, "carer_2"));
        }

        [Fact]
        public void A_message_from_the_carer_adds_her_row_and_shows_on_the_left()
        {
            using var phone = ChatList();
            // The second row of the to-be-nursing tab, and the Accepted part of its details page.
            const string order = "OrderPanel/Img_Bg/ToBeNursingOrderScrollView/Viewport/Content/OrderItem#2", accepted = "OrderInfoPanel/Img_Bg/Accepted/";
            phone.Do("tap DialoguePanel/" + Tabs + "Btn_Order");
            phone.Shows("OrderPanel");
            phone.Do("tap OrderPanel/Img_Bg/OrderChoice_ToggleGroup/Toggle_ToBeNursingOrder");
            // Also waits for OrderPanel to be on top, so no spinner or other panel covers the row
            // when it is tapped.
            phone.Until(() => phone.Find(order)?.activeSelf == true && phone.Top == "OrderPanel", 10, "the orders");
            phone.Do("tap " + order);
            phone.Until(() => phone.Text(accepted + "orderstation/Mapinfo/nursingtname/Text") == "李秀兰", 10, "the carer known");
            // The chat button opens the conversation with this order's carer, carer_1; going back
            // afterwards leaves the phone on the chat list when the carer writes.
            phone.Do("tap " + accepted + "Confirmation box/chatbg/chat");
            phone.Do("type " + Input + " 请问明天几点到");
            phone.Do(Return);
            using var carer = new Carer("\"u13800000001\":\"张伟\"");
            carer.Do("tap " + List + "u13800000001", "type " + Input + " 您好，我是护理员");
            // Player.WaitFor allows 60 seconds, since the carer process must start and log in
            // first; its output explains a timeout.
            Assert.True(Player.WaitFor(() => Listed(phone, "carer_1") && Latest(phone, "carer_1") == "您好，我是护理员", 60), carer.Output);
            // The dot marks an unread row; opening the conversation clears it, as checked below.
            Assert.True(phone.Find(List + "carer_1/HeadportraitRawimg/Dot").activeSelf);
            Assert.Equal("李秀兰", phone.Text(List + "carer_1/usernameText"));
            Open(phone, "carer_1");
            // The user's own earlier message sits on the right, the carer's reply on the left, in
            // sending order.
            phone.Until(() => Bubbles(phone).SequenceEqual(new[] { "ChatItemRight:请问明天几点到", "ChatItemLeft:您好，我是护理员" }));
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), phone.Text(Chat + "Viewport/Content/ChatItemLeft/Img_Head/Txt_Time"));
            Assert.False(phone.Find(List + "carer_1/HeadportraitRawimg/Dot").activeSelf);
            carer.Do("type " + Input + " 我十点到");
            Assert.True(Player.WaitFor(() => Bubbles(phone).Last() == "ChatItemLeft:我十点到", 30), carer.Output);
            phone.Until(() => Latest(phone, "carer_1") == "我十点到");
            // On another tab, a new message is expected to appear as a toast instead.
            phone.Do("tap DialoguePanel/" + Tabs + "Btn_Homepage");
            carer.Do("type " + Input + " 好的");
            phone.Toast("好的", 30);
        }

        [Fact]
        public void After_signing_out_the_next_account_lists_only_its_own_conversations()
        {
            using var phone = ChatList(Carers);
            phone.Until(() => Listed(phone, "carer_1") && Listed(phone, "carer_2"));
            phone.Do("tap DialoguePanel/" + Tabs + "Btn_UserInfo");
            phone.Shows("UserInfoPanel");
            phone.Do("tap UserInfoPanel/Img_Bg/PersonalOptionsList/Sign out");
            // A second account signs in on the same phone and data folder.
            phone.LogIn("13800000003", "888888");
            phone.Until(() => phone.Log.Contains("登录成功----u13800000003"), 10, "IM log-in");
            using var carer = new Carer("\"u13800000003\":\"王芳\"");
            carer.Do("tap " + List + "u13800000003", "type " + Input + " 您好，我是护理员");
            Assert.True(Player.WaitFor(() => Listed(phone, "carer_1"), 60), carer.Output);
            Assert.False(Listed(phone, "carer_2"));
            // The new account's file holds only carer_1, with the accid as its value since no name
            // was known, and none of the first account's contacts.
            Assert.Equal("{\"RecentContactID\":{\"carer_1\":\"carer_1\"}}", File.ReadAllText(Path.Combine(phone.DataPath, "u13800000003.dat")));
        }

        [Fact]
        public void A_conversation_shows_its_last_ten_messages_and_earlier_ones_when_pulled_past_the_top()
        {
            using var phone = ChatList(Carers);
            var texts = Enumerable.Range(1, 12).Select(i => "第" + i + "条").ToArray();
            Open(phone, "carer_2", texts);
            phone.Do(Return);
            Open(phone, "carer_2");
            var all = texts.Select(t => "ChatItemRight:" + t).ToArray();
            // Reopening shows only the last ten of twelve, so the first two are skipped: 第3条 to
            // 第12条.
            phone.Until(() => Bubbles(phone).SequenceEqual(all.Skip(2)));
            // Two drags of -3000 in y past the top load the earlier messages until all twelve
            // show.
            phone.Do("drag " + Chat + " 0 -3000");
            phone.Do("drag " + Chat + " 0 -3000");
            phone.Until(() => Bubbles(phone).SequenceEqual(all));
        }

        [Fact]
        public void A_sent_text_shows_on_the_right_reaches_the_carer_and_stays_but_an_empty_one_is_not_sent()
        {
            using var phone = ChatList(Carers);
            Open(phone, "carer_1", "");
            // Sending with the input empty must add no bubble; the single bubble asserted below
            // proves it.
            phone.Do("tap " + Chat + "Btn_Send");
            phone.Do("type " + Input + " 请问明天几点到");
            Assert.Equal(new[] { "ChatItemRight:请问明天几点到" }, Bubbles(phone));
            using (var carer = new Carer())
            {
                string seen = carer.ShowUser();
                // Exactly one left bubble on the carer's side means neither empty send reached the
                // carer.
                Assert.Single(Regex.Matches(seen, @"ChatItemLeft\(Clone\)"));
                Assert.Contains("Text: \"请问明天几点到\"", seen);
            }
            using var again = Restart(phone);
            Open(again, "carer_1");
            again.Until(() => Bubbles(again).SequenceEqual(new[] { "ChatItemRight:请问明天几点到" }));
        }

        [Fact]
        public void A_picture_from_the_gallery_is_sent_to_the_carer_and_opens_full_screen()
        {
            using var phone = ChatList(Carers);
            Open(phone, "carer_1");
            phone.Do("tap " + Chat + "picture_btn");
            Assert.Equal(new[] { "ChatImgItemRight:picture" }, Bubbles(phone));
            // Kept to check that the full-screen view shows this same texture.
            var picture = phone.Find(Chat + "Viewport/Content/ChatImgItemRight/Img_Head/ImgMask/RawImage").GetComponent<RawImage>().texture;

            var full = phone.Find("DialoguePanel/Img_Bg/ShowImg").transform;
            phone.Do("tap " + Chat + "Viewport/Content/ChatImgItemRight/Img_Head/ImgMask");
            // The full-screen viewer opens by scaling to one and closes by scaling to zero with
            // its texture cleared.
            phone.Until(() => full.localScale == Vector3.one, 5, "full screen");
            Assert.Same(picture, full.GetComponentInChildren<RawImage>().texture);
            phone.Do("tap DialoguePanel/Img_Bg/ShowImg");
            phone.Until(() => full.localScale == Vector3.zero && full.GetComponentInChildren<RawImage>().texture == null, 5, "closed");

            using var carer = new Carer();
            string seen = carer.ShowUser();
            // The carer's printout must show a picture with the sent texture's width and height.
            Assert.Matches(@"ChatImgItemLeft\(Clone\)\s+Img_Head\s+ImgMask: button\s+RawImage: picture " + picture.width + "x" + picture.height, seen);
        }

        [Fact]
        public void Deleting_the_open_conversation_after_confirming_leaves_the_other()
        {
            using var phone = ChatList(Carers);
            Open(phone, "carer_2", "乙");
            phone.Do(Return);
            Open(phone, "carer_1", "甲");
            // The question names the open conversation's carer, and the row must still be listed
            // while the dialog is up.
            Clear(phone, "您将清空与“李秀兰”的所有消息是否继续", () => Assert.True(Listed(phone, "carer_1")));
            phone.Until(() => !Listed(phone, "carer_1"));
            Assert.True(Listed(phone, "carer_2"));
            Open(phone, "carer_2");
            phone.Until(() => Bubbles(phone).SequenceEqual(new[] { "ChatItemRight:乙" }));
            using var again = Restart(phone);
            again.Until(() => Listed(again, "carer_2") && Latest(again, "carer_2") == "乙");
            Assert.False(Listed(again, "carer_1"));
        }

        [Fact]
        public void Deleting_all_conversations_empties_the_list_for_good()
        {
            using var phone = ChatList(Carers);
            Open(phone, "carer_1", "甲");
            phone.Do(Return);
            // With no conversation open, the question covers the whole list.
            Clear(phone, "您将清空列表中所有消息是否继续");
            phone.Until(() => !Listed(phone, "carer_1") && !Listed(phone, "carer_2"));
            using var again = Restart(phone);
            Assert.Empty(again.Find(List).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf));
        }

        [Fact]
        public void Server_notices_show_clear_and_a_new_one_comes_with_the_poll()
        {
            // Built directly instead of through ChatList, because notices show on the dialogue tab
            // without opening the chat list or awaiting IM log-in.
            using var phone = new Phone();
            phone.LogIn();
            phone.Shows("HomePanel");
            phone.Do("tap HomePanel/" + Tabs + "Btn_Dialogue");
            const string rows = "DialoguePanel/Img_Bg/PromptMessageGroup/Viewport/Content";
            string[] Notices() => phone.Find(rows).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("NoticeText").GetComponent<Text>().text).ToArray();
            phone.Until(() => Notices().Length == 3);
            Assert.Equal(new[] { "节假日期间护理站照常提供上门服务。", "您的订单已由护理员李秀兰接单，请保持电话畅通。", "欢迎使用居家护理服务，首次购买服务可享免费评估。" }, Notices());

            // With the notices group showing, the clear button asks about all prompt messages.
            Clear(phone, "您将清空所有提示消息是否继续");
            Assert.Empty(Notices());
            // After a restart the cleared notices must not return; the wait below accepts only the
            // new one.
            using var again = Restart(phone);

            using var client = new HttpClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["uid"] = "1", ["content"] = "护理员明天将提前半小时到达。" });
            // Adds a notice straight through the backend's admin endpoint for uid 1.
            Assert.True(client.PostAsync(Backend.Url + "admin/notice_add", form).Result.IsSuccessStatusCode);
            // The app polls for notices, so this allows up to 40 seconds.
            again.Until(() => Notices().SequenceEqual(new[] { "护理员明天将提前半小时到达。" }), 40, "the polled notice");
        }
    }
}
