/*
 * Drives the order tab against the seeded backend. OrderTab signs in and waits for the first page
 * of all orders. Tab switches status toggles and waits for the panel to be on top again; Rows
 * collects a list's active rows; Open finds a row by package name and taps it by position. Number
 * rebuilds order numbers from a day offset, a time and an id, so expectations move with the
 * current date. Some tests also post to the backend directly or read the app's log for server
 * replies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The order tab: user 1's seeded orders are only read; user 3's are cancelled and reviewed.</summary>
    public class OrderCentreTests
    {
        const string Bg = "OrderPanel/Img_Bg/";
        const string Info = "OrderInfoPanel/Img_Bg/";
        const string Accepted = Info + "Accepted/";
        /// <summary>
        /// Starts with a slash and gets a panel name in front, as in "HomePanel" + Tabs.
        /// </summary>
        const string Tabs = "/Img_Bg/Btn_List/Btn_List/";
        const string Search = Bg + "SearchScroll View/Scroll View/Viewport/Content";

        /// <summary>Logged in, on the order tab with its first page of all orders.</summary>
        static Phone OrderTab(string number = "13800000001", string password = "123456")
        {
            var phone = new Phone();
            phone.LogIn(number, password);
            // The log-in toast is awaited before HomePanel, so a failed log-in stops here.
            phone.Toast("登录成功");
            phone.Shows("HomePanel");
            phone.Do("tap HomePanel" + Tabs + "Btn_Order");
            phone.Shows("OrderPanel");
            // The first page counts as loaded once the all-orders list has any active row.
            phone.Until(() => Rows(phone, List("AllOrder")).Count > 0, 10, "the first page");
            return phone;
        }

        /// <summary>
        /// For example List("AllOrder") gives
        /// "OrderPanel/Img_Bg/AllOrderScrollView/Viewport/Content".
        /// </summary>
        static string List(string tab) => Bg + tab + "ScrollView/Viewport/Content";

        /// <summary>
        /// Only active children count, so hidden rows are ignored.
        /// </summary>
        static List<Transform> Rows(Phone phone, string content) =>
            phone.Find(content).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();

        static string Field(Transform row, string name) => row.Find(name).GetComponent<Text>().text;

        /// <summary>Switches to a status tab, unless on it, and waits for its reply (the spinner covers the tab until then).</summary>
        static List<Transform> Tab(Phone phone, string tab)
        {
            string toggle = Bg + "OrderChoice_ToggleGroup/Toggle_" + tab;
            // Taps only when the toggle is off; Shows then waits until OrderPanel is on top again,
            // after the spinner of the reply is gone.
            if (!phone.Find(toggle).GetComponent<Toggle>().isOn) phone.Do("tap " + toggle);
            phone.Shows("OrderPanel");
            return Rows(phone, List(tab));
        }

        /// <summary>Opens the details of the row with this package name in a status tab.</summary>
        static void Open(Phone phone, string tab, string package)
        {
            // FindIndex is zero-based and the row paths are numbered from one, so index + 1 names
            // the row: the third row is OrderItem#3.
            int index = Tab(phone, tab).FindIndex(r => Field(r, "ordername") == package);
            Assert.True(index >= 0, package + " listed");
            phone.Do("tap " + List(tab) + "/OrderItem#" + (index + 1));
            phone.Shows("OrderInfoPanel");
        }

        /// <summary>An order number as the server makes it: creation time then the id in four digits.</summary>
        static string Number(int daysAgo, string time, int oid) =>
            DateTime.Today.AddDays(-daysAgo).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + time + oid.ToString("D4");

        [Fact]
        public void Each_status_lists_its_orders_and_the_next_page_comes_past_the_end()
        {
            using var phone = OrderTab();
            // The first page holds five orders; dragging the list by 600 past its end fetches
            // more.
            Assert.Equal(5, Rows(phone, List("AllOrder")).Count);
            phone.Do("drag " + Bg + "AllOrderScrollView 0 600");
            phone.Until(() => Rows(phone, List("AllOrder")).Count > 5, 10, "the second page");

            // Each status tab is paired with its allowed state labels, split on the space.
            foreach (var (tab, states) in new[] { ("ToBeNursingOrder", "待护理 护理中"), ("ToBeConfirmedOrder", "待确认"), ("CompletedOrder", "已完成") })
            {
                var rows = Tab(phone, tab);
                Assert.NotEmpty(rows);
                Assert.All(rows, r => Assert.Contains(Field(r, "orderState"), states.Split(' ')));
                // Only rows of the to-be-confirmed tab show the confirm button.
                Assert.All(rows, r => Assert.Equal(tab == "ToBeConfirmedOrder", r.Find("orderconfirm").gameObject.activeSelf));
            }
            // Back on 全部, the rows taken by the other tabs come back in the reply's order; the cancelled order is not listed.
            Assert.Equal(new[] { "居家环境适老化评估", "上门助浴服务", "术后康复训练指导", "失能老人日间照护", "中医推拿理疗" },
                Tab(phone, "AllOrder").Select(r => Field(r, "ordername")));

            // Removing "Panel" gives the button names Btn_Dialogue and Btn_UserInfo; each round
            // trip must bring OrderPanel back.
            foreach (var tab in new[] { "DialoguePanel", "UserInfoPanel" })
            {
                phone.Do("tap OrderPanel" + Tabs + "Btn_" + tab.Replace("Panel", ""));
                phone.Shows(tab);
                phone.Do("tap " + tab + Tabs + "Btn_Order");
                phone.Shows("OrderPanel");
            }
        }

        [Fact]
        public void Search_by_number_lists_only_that_order_and_an_unknown_number_none()
        {
            using var phone = OrderTab();
            // Searches the order number made two days ago at 090000 with id 4, i.e. that date's
            // yyyyMMdd, then 090000, then 0004.
            phone.Do("type " + Bg + "Search tool/searchbox " + Number(2, "090000", 4));
            phone.Until(() => Rows(phone, Search).Count == 1, 10, "one result");
            Assert.Equal("术后康复训练指导", Field(Rows(phone, Search)[0], "ordername"));
            // The search button after the typed query, and a new query over the results, each list only their own rows.
            phone.Do("tap " + Bg + "Search tool/searchbox/Tips");
            phone.Shows("OrderPanel");
            Assert.Single(Rows(phone, Search));
            phone.Do("type " + Bg + "Search tool/searchbox 上门");
            phone.Shows("OrderPanel");
            Assert.Equal(new[] { "上门助浴服务" }, Rows(phone, Search).Select(r => Field(r, "ordername")));

            phone.Do("tap " + Bg + "SearchScroll View/SearchTitle/Back");
            // The closed results panel sits at x 1125, so the wait ends once it has moved back
            // there.
            phone.Until(() => phone.Find(Bg + "SearchScroll View").transform.localPosition.x == 1125, 2, "results closed");
            phone.Do("type " + Bg + "Search tool/searchbox 999999999");
            // An unknown number brings a toast and leaves the results list empty.
            phone.Toast("没有相关消息");
            Assert.Empty(Rows(phone, Search));
        }

        [Fact]
        public void An_order_opens_its_details_with_its_carer()
        {
            using var phone = OrderTab();
            Open(phone, "CompletedOrder", "上门助浴服务");
            phone.Do("tap " + Info + "Title/Bg/Return");
            phone.Shows("OrderPanel");
            Open(phone, "ToBeNursingOrder", "术后康复训练指导");
            // An accepted order shows the Accepted part of the details and hides the Acceptance
            // part.
            Assert.False(phone.Find(Info + "Acceptance").activeSelf);
            Assert.True(phone.Find(Accepted + "Confirmation box").activeSelf);
            string at = Accepted + "orderstation/";
            Assert.Equal(Number(2, "090000", 4), phone.Text(at + "Orderinfo/ordernum/Text"));
            // The patient's name, sex and age are joined by newlines in one text.
            Assert.Equal("刘桂英\n女\n75", phone.Text(at + "Orderinfo/patientinfo/Text"));
            Assert.Equal("13800000001", phone.Text(at + "Orderinfo/patientphone/Text"));
            Assert.Equal("每天  09:00", phone.Text(at + "nuringTime/nuringtime"));
            Assert.Equal("护理员正在前往中", phone.Text(at + "mapBg/nuringforwd"));
            // The carer's name arrives after the details page shows, hence the wait.
            phone.Until(() => phone.Text(at + "Mapinfo/nursingtname/Text") == "陈美华", 10, "the carer's name");

            // Confirming waits for the server's clock to pass the end of the service: yesterday for this one.
            phone.Do("tap " + Info + "Title/Bg/Return");
            phone.Shows("OrderPanel");
            Open(phone, "ToBeNursingOrder", "失能老人日间照护");
            var confirm = phone.Find(Accepted + "Confirmation box/ConfirmedOrderbtn").GetComponent<Button>();
            // This order's service ended yesterday, so the confirm button becomes interactable.
            phone.Until(() => confirm.interactable, 10, "confirm enabled");
        }

        [Fact]
        public void The_carers_position_shows_on_the_map_with_distance_and_time_and_follows_the_server()
        {
            using var phone = OrderTab();
            Open(phone, "ToBeNursingOrder", "术后康复训练指导");
            // Reads the facade's map component directly to inspect its markers.
            var map = Host.Player.Facade.onlineMaps;
            // Two markers once the carer's position is known; markers[1] is the carer's, as the
            // next assertion shows.
            phone.Until(() => map.gameObject.activeSelf && map.markers.Length == 2, 10, "two markers");
            Assert.Equal((31.121874, 121.205933), (map.markers[1].latitude, map.markers[1].longitude));
            phone.Until(() => phone.Text(Accepted + "orderstation/Mapinfo/nursingdic/Text").Contains("公里"), 10, "the distance");

            phone.Do("tap " + Accepted + "orderstation/mapBg");
            phone.Shows("MapInfoPanel");
            Assert.False(phone.Find("mapMask").activeSelf);
            using (var http = new HttpClient())
            {
                // Posts a new position for attendant 2, with its token, as "latitude,longitude".
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["aid"] = "2", ["token"] = "tok-a2-9c41b3", ["jwd"] = "31.2250,121.4700" });
                Assert.Contains("success", http.PostAsync(Backend.Url + "attendant/jwd_update", form).Result.Content.ReadAsStringAsync().Result);
            }
            // The app picks up the new position by polling, so this waits up to 25 seconds.
            phone.Until(() => map.markers[1].latitude == 31.225, 25, "the marker moved");
            Assert.Equal(14, map.zoom);
            // The distance and arrival time use rich-text tags; after the move they read 871.44
            // metres and two minutes.
            Assert.Equal("还有<color=#FF6C60><size=70>871.44米</size></color>到达", phone.Text("MapInfoPanel/info/DicText"));
            Assert.Equal("预计还需<size=70>0</size>小时<color=#FF6C60><size=70>2</size></color>分钟", phone.Text("MapInfoPanel/info/Arrival time"));

            phone.Do("tap MapInfoPanel/Title/Bg/Return");
            phone.Shows("OrderInfoPanel");
            // The details page shows the same distance after returning from the map.
            Assert.Contains("871.44米", phone.Text(Accepted + "orderstation/Mapinfo/nursingdic/Text"));
        }

        [Fact]
        public void Cancelling_asks_first_then_refunds_and_cancels()
        {
            using var phone = OrderTab("13800000003", "888888");
            Open(phone, "ToBeNursingOrder", "陪同散步与活动");
            const string cancel = "tap " + Info + "Acceptance/Confirmation box/Cancellation of order";
            phone.Do(cancel);
            phone.Shows("ConfirmPanel");
            Assert.Equal("是否取消订单", phone.Text("ConfirmPanel/Img_Bg/TipsMessage"));
            // Tapping the panel itself rather than a button dismisses the question without
            // cancelling.
            phone.Do("tap ConfirmPanel");
            phone.Shows("OrderInfoPanel");
            // Waits a second so a cancel request, had one gone out, would show in the log.
            phone.Wait(1);
            Assert.DoesNotContain("退款", phone.Log);

            phone.Do(cancel);
            phone.Do("tap ConfirmPanel/Img_Bg/confirmBtn");
            phone.Toast("退款成功");
            // The server's cancel reply is read from the app's log.
            Assert.Contains("\"msg\":\"订单已取消\"", phone.Log);
            phone.Do("tap " + Info + "Title/Bg/Return");
            // The cancelled order leaves both the all-orders list and the to-be-nursing tab, and a
            // search no longer finds it.
            Assert.DoesNotContain(Tab(phone, "AllOrder"), r => Field(r, "ordername") == "陪同散步与活动");
            Assert.Empty(Tab(phone, "ToBeNursingOrder"));
            phone.Do("type " + Bg + "Search tool/searchbox 陪同散步");
            phone.Toast("没有相关消息");
        }

        [Fact]
        public void A_finished_order_is_confirmed_with_stars_and_text_and_the_review_shows_on_the_package_page()
        {
            using var phone = OrderTab("13800000003", "888888");
            // The second account has exactly one order to confirm, so its row has no index suffix.
            Assert.Single(Tab(phone, "ToBeConfirmedOrder"));
            phone.Do("tap " + List("ToBeConfirmedOrder") + "/OrderItem/orderconfirm");
            phone.Shows("OrderEvaluationPanel");
            const string form = "OrderEvaluationPanel/Img_Bg/Scroll View/Viewport/Content/";
            phone.Until(() => phone.Text("OrderEvaluationPanel/Img_Bg/headImg/name") == "周丽", 10, "the carer's name");
            // Submitting without stars is refused with a toast asking for a rating.
            phone.Do("tap OrderEvaluationPanel/Img_Bg/Btnbg/SubmissionBtn");
            phone.Toast("请进行评分");

            phone.Do("tap " + form + "impressionToggle/togglrgroup/Toggle1");
            phone.Do("type " + form + "EvaluateInputField 护理员陪伴很耐心，家属也安心了");
            // Drags each star slider right by dx; 500 fills a slider, while 400 stops the overall
            // rating at 4.
            foreach (var (slider, dx) in new[] { ("Service attitude", 500), ("Professional level", 500), ("Overall evaluation", 400) })
                phone.Do("drag " + form + "Relative evaluation/" + slider + "/Slider " + dx + " 0");
            Assert.Equal(4, phone.Find(form + "Relative evaluation/Overall evaluation/Slider").GetComponent<Slider>().value);
            phone.Do("tap OrderEvaluationPanel/Img_Bg/Btnbg/SubmissionBtn");
            phone.Toast("提交成功");
            phone.Shows("OrderPanel");

            // The review is then looked up on the package's page, reached through the station
            // search.
            phone.Do("tap OrderPanel" + Tabs + "Btn_Homepage");
            phone.Do("type HomePanel/Img_Bg/Search tool/searchbox 青浦");
            phone.Until(() => phone.Find("HomePanel/Img_Bg/SearchScroll View/Scroll View/Viewport/Content/NursingStationItem") != null && phone.Top == "HomePanel", 10, "the station found");
            phone.Do("tap HomePanel/Img_Bg/SearchScroll View/Scroll View/Viewport/Content/NursingStationItem/Mask/NursingStationImg");
            phone.Until(() => phone.Top == "NursingShopInfoPanel" && phone.Find("NursingShopInfoPanel/Img_Bg/Btnbg/OnNursingShop").GetComponent<Button>().interactable, 10, "the station loaded");
            phone.Do("tap NursingShopInfoPanel/Img_Bg/Btnbg/OnNursingShop");
            phone.Shows("ServiceTypePanel");
            phone.Do("tap ServiceTypePanel/selectType/Viewport/Content/Home care");
            const string package = "ServiceTypePanel/NuringTypeScroll View/Viewport/Content/Home nuring Itemlist/NuringGoodsItem";
            phone.Until(() => phone.Find(package) != null && phone.Top == "ServiceTypePanel", 10, "the package");
            phone.Do("tap " + package);
            phone.Shows("NursingInfoPanel");
            const string review = "NursingInfoPanel/Img_Bg/NursingInfoScroll View/Viewport/Content/Service evaluation/Evaluation/";
            // The review text only counts once it is active and matches the text submitted above.
            phone.Until(() => phone.Find(review + "Text").activeInHierarchy && phone.Text(review + "Text") == "护理员陪伴很耐心，家属也安心了", 10, "the review");
            Assert.Equal("王秀英", phone.Text(review + "Name"));
        }

        [Fact]
        public void The_chat_button_on_the_details_opens_the_conversation_with_the_carer()
        {
            using var phone = OrderTab();
            Open(phone, "ToBeNursingOrder", "术后康复训练指导");
            phone.Until(() => phone.Text(Accepted + "orderstation/Mapinfo/nursingtname/Text") == "陈美华", 10, "the carer known");
            phone.Do("tap " + Accepted + "Confirmation box/chatbg/chat");
            phone.Shows("DialoguePanel");
            const string chat = "DialoguePanel/Img_Bg/ChatMessageGroup";
            Assert.Equal(1, phone.Find(chat).GetComponent<CanvasGroup>().alpha);
            Assert.Equal("陈美华", phone.Text(chat + "/Titlebg/Title/Name"));
            // The conversation is opened for the order carer's accid.
            Assert.Equal("carer_2", phone.Find(chat).GetComponent<ShowChatPanel>().TargetYunXinID);
        }
    }
}
