/*
 * Drives the nursing-package ordering flow as one seeded user and checks both the screens and the
 * server's copy of the order. OrderForm logs in and reaches the order form. Fill picks a saved
 * address and today's 10:00 slot, and Submitted also submits, so each test starts from the stage
 * it needs. Every screen is reached through hierarchy paths built from the constants. ServerOrder
 * asks the backend directly for the order whose id the app keeps in its managers. Fill and
 * OpenBook expect exactly two saved addresses, so the address test deletes the row it adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Host;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Booking a package as the seeded user 13800000004, whose addresses and orders no other test touches.</summary>
    public class OrderingTests
    {
        /// <summary>
        /// Content, Book, Add, Region and Date all hang off this root, while the pay panel has its
        /// own root.
        /// </summary>
        const string Form = "NursingOrderDetailsPanel/Img_Bg/";
        const string Content = Form + "OrderDetailsScroll View/Viewport/Content/";
        /// <summary>
        /// This path has no trailing slash, unlike its neighbours, because Row appends
        /// "/AddressItem#n" to it.
        /// </summary>
        const string Book = Form + "Addressmanager/Scroll View/Viewport/Content";
        const string Add = Form + "AddAddress/";
        const string Region = Form + "AddressOption/ChooseCity/";
        const string Date = Form + "DateOption/";
        const string Pay = "PayPanel/Img_Bg/";
        const string PayType = Pay + "payScroll View/Viewport/Content/PayType/";

        /// <summary>Log-in, the 居家护理 category, its first package (基础生活照料套餐, 200 × 0.8), its order button.</summary>
        static Phone OrderForm()
        {
            var phone = new Phone();
            phone.LogIn("13800000004", "135790");
            phone.Toast("登录成功");
            phone.Shows("HomePanel");
            phone.Do("tap HomePanel/Img_Bg/MainScroll View/Viewport/Content/product type/Homenursing");
            string row = "HomePanel/Img_Bg/productSearch/productSearchScroll View/Viewport/Content/Itemlist/ProductNursingItem";
            // The package list fills from a server reply, so the wait needs the row to exist and
            // Player.Blocked to return null for it; tapping earlier would make Do fail the test.
            phone.Until(() => phone.Find(row) is { } r && Player.Blocked(r) == null, 10, "the category's packages");
            phone.Do("tap " + row);
            phone.Shows("NursingInfoPanel");
            // The info panel's 160/天 is the 200 × 0.8 of the summary; waiting for it means the
            // detail reply is in before Purchase service is tapped.
            phone.Until(() => phone.Text("NursingInfoPanel/Img_Bg/NursingInfoScroll View/Viewport/Content/nursingName/Price") == "160/天");
            phone.Do("tap NursingInfoPanel/Img_Bg/Btnbg/Purchase service");
            phone.Shows("NursingOrderDetailsPanel");
            return phone;
        }

        /// <summary>The address book's rows as "name phone address".</summary>
        static List<string> Rows(Phone phone) => phone.Find(Book).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<SelectAddress>()).Select(r => r.contactsName.text + " " + r.contactsPhone.text + " " + r.contactsAddress.text).ToList();

        /// <summary>
        /// The zero-based index among active rows plus one gives the item name, so the second
        /// listed address becomes AddressItem#2, and an address not listed gives #0. The leading
        /// space makes the match fall on the address column only.
        /// </summary>
        static string Row(Phone phone, string address) => Book + "/AddressItem#" + (Rows(phone).FindIndex(r => r.EndsWith(" " + address)) + 1);

        /// <summary>A slide of the address book or its form has ended.</summary>
        static void SlidTo(Phone phone, string page, float x) =>
            phone.Until(() => phone.Find(Form + page).transform.localPosition.x == x, 5, page + " at x = " + x);

        /// <summary>
        /// The wait is for an exact count, so one row too many or too few times out after 10
        /// seconds.
        /// </summary>
        static void OpenBook(Phone phone, int rows)
        {
            phone.Do("tap " + Content + "nameaddress");
            phone.Until(() => Rows(phone).Count == rows, 10, rows + " addresses");
        }

        /// <summary>
        /// The first day slot stays empty until the picker has filled its days, and tapping one
        /// before that would act on blank slots.
        /// </summary>
        static void OpenDays(Phone phone)
        {
            phone.Do("tap " + Content + "service time");
            phone.Until(() => phone.Text(Date + "Day/Text1") != "", 5, "the days offered");
        }

        /// <summary>The first saved address, today at 10:00.</summary>
        static void Fill(Phone phone)
        {
            // This expects exactly the two seeded rows, so a test that leaves an extra address
            // behind makes every later Fill time out.
            OpenBook(phone, 2);
            phone.Do("tap " + Row(phone, "上海徐汇区漕溪北路300号"));
            // Picking a row slides the book out to x = 1125; waiting for the slide to end keeps
            // the next tap from landing mid-slide.
            SlidTo(phone, "Addressmanager", 1125);
            OpenDays(phone);
            phone.Do("type " + Date + "Hour/hourInput 10:00");
            phone.Do("tap " + Date + "SureBtn");
        }

        /// <summary>The order the app just created, as the server holds it.</summary>
        static JsonData ServerOrder()
        {
            // The order is found by the oid and typeid held in the running app's managers, so this
            // works only after the app has created an order in this start.
            using var client = new HttpClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["oid"] = Player.Facade.homeManager.oid, ["type"] = "user", ["typeid"] = Player.Facade.playManager.typeID,
            });
            // The calls block on .Result and return only the reply's "data" member.
            return JsonMapper.ToObject(client.PostAsync(Backend.Url + "order/order_find", form).Result.Content.ReadAsStringAsync().Result)["data"];
        }

        /// <summary>Filled in and submitted: the pay panel is up.</summary>
        static Phone Submitted()
        {
            var phone = OrderForm();
            Fill(phone);
            phone.Do("tap " + Form + "Btnbg/payBtn");
            phone.Toast("创建订单");
            phone.Shows("PayPanel");
            return phone;
        }

        [Fact]
        public void Address_book_lists_adds_edits_deletes_and_picks_an_address()
        {
            using var phone = OrderForm();
            OpenBook(phone, 2);
            Assert.Equal(new[] { "陈静 13800000004 上海徐汇区漕溪北路300号", "陈静 13800000004 上海徐汇区龙华西路15号" }, Rows(phone));

            phone.Do("tap " + Form + "Addressmanager/Btnbg/Purchase service");
            SlidTo(phone, "AddAddress", 0);
            phone.Do("type " + Add + "Name/nameInputField 王强");
            phone.Do("type " + Add + "Phone/phoneInputField 13900000009");
            phone.Do("tap " + Add + "Address/phonetitle");
            // Accepting the picker untouched takes its default province and city, which is why the
            // saved row reads 北京东城区 followed by the typed street.
            phone.Do("tap " + Region + "SureBtn");
            phone.Do("type " + Add + "Address/addressInput 解放路1号");
            phone.Do("type " + Add + "Patientname/nameInputField 王大爷");
            phone.Do("type " + Add + "PatientGender/GenderInputField 男");
            phone.Do("tap " + Add + "saveBtn");
            // The first save has no age and is refused with this toast; the second save, with the
            // age typed in, goes through.
            phone.Toast("请完善基本信息");
            phone.Do("type " + Add + "PatientAge/AgeInputField 82");
            phone.Do("tap " + Add + "saveBtn");
            phone.Until(() => Rows(phone).Contains("王强 13900000009 北京东城区解放路1号"), 10, "the new address listed");

            phone.Do("tap " + Row(phone, "北京东城区解放路1号") + "/edit");
            // The edit form comes up filled in, including the age that the rows never show.
            Assert.Equal("82", phone.Find(Add + "PatientAge/AgeInputField").GetComponent<UnityEngine.UI.InputField>().text);
            phone.Do("type " + Add + "PatientGender/GenderInputField 男性");
            phone.Do("tap " + Add + "saveBtn");
            phone.Toast("请填写正确信息");   // as when adding: 男 or 女
            phone.Do("type " + Add + "PatientGender/GenderInputField 男");
            phone.Do("type " + Add + "Address/addressInput 解放路2号");
            phone.Do("tap " + Add + "saveBtn");
            phone.Until(() => Rows(phone).Contains("王强 13900000009 北京东城区解放路2号"), 10, "the edited address listed");

            phone.Do("tap " + Row(phone, "北京东城区解放路2号") + "/delete");
            // Deleting brings the list back to the two seeded rows.
            phone.Until(() => Rows(phone).Count == 2, 10, "the address deleted");
            phone.Do("tap " + Form + "Addressmanager/Title/Bg/Return");
            OpenBook(phone, 2);
            // The rows went back to the pool at each refresh, and the pool holds each row once.
            var pool = (List<GameObject>)typeof(SmallPool).GetField("poolObjList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(phone.Find("NursingOrderDetailsPanel").GetComponent<SmallPool>());
            // A row returned twice would appear twice in the list and make its count exceed the
            // distinct count.
            Assert.Equal(pool.Count, pool.Distinct().Count());

            phone.Do("tap " + Row(phone, "上海徐汇区龙华西路15号"));
            string[] shown = { "AddressTitle", "nameTitle", "phoneTitle", "Patientname/name", "PatientAge/Age", "PatientGender/Gender" };
            // Picking a row fills six fields of the form, including the patient's name, age and
            // gender that Rows does not show.
            Assert.Equal(new[] { "上海徐汇区龙华西路15号", "陈静", "13800000004", "周秀珍", "77", "女" }, shown.Select(p => phone.Text(Content + "nameaddress/" + p)));
        }

        [Fact]
        public void The_region_picker_follows_the_province_and_city_into_the_form()
        {
            using var phone = OrderForm();
            OpenBook(phone, 2);
            phone.Do("tap " + Form + "Addressmanager/Btnbg/Purchase service");
            phone.Do("tap " + Add + "Address/phonetitle");
            // The city column fills after the picker opens, so reading it earlier would give empty
            // texts.
            phone.Until(() => phone.Text(Region + "City/Text2") != "", 5, "the cities");
            string[] columns = { "Province", "City", "Country" };
            // Each column's middle slot, Text2, holds the current pick.
            Func<string[]> picked = () => columns.Select(c => phone.Text(Region + c + "/Text2")).ToArray();
            // The default pick has an empty third column.
            Assert.Equal(new[] { "北京", "东城区", "" }, picked());
            phone.Do("drag " + Region + "Province 0 50");   // five steps on
            Assert.Equal(new[] { "辽宁", "沈阳市", "和平区" }, picked());
            phone.Do("drag " + Region + "City 0 25");
            Assert.Equal(new[] { "辽宁", "丹东市", "元宝区" }, picked());
            phone.Do("tap " + Region + "SureBtn");
            // Once confirmed, the three picked names appear in the add form's own text fields.
            Assert.Equal(new[] { "辽宁", "丹东市", "元宝区" }, new[] { "provinceText", "cityText", "areaText" }.Select(t => phone.Text(Add + "Address/" + t)));
            Assert.False(phone.Find(Form + "AddressOption").activeSelf);
        }

        [Fact]
        public void The_picked_day_and_hour_show_in_the_order_form()
        {
            using var phone = OrderForm();
            OpenDays(phone);
            // MonthUI shows this month between its neighbours; DayUI offers today and the next two days, a day past
            // the month's end under the next month's number.
            var today = DateTime.Today;
            // In January, for example, AddMonths(-1) gives December, so the labels read 12月, 1月
            // and 2月.
            Assert.Equal(new[] { -1, 0, 1 }.Select(i => today.AddMonths(i).Month + "月"), new[] { "Text1", "Text2", "Text3" }.Select(t => phone.Text(Date + "Month/" + t)));
            // On the 31st of January, for example, the three slots read 1月31日, 2月1日 and 2月2日.
            var offered = Enumerable.Range(0, 3).Select(i => today.AddDays(i)).Select(d => d.Month + "月" + d.Day + "日");
            Assert.Equal(offered, new[] { "Text1", "Text2", "Text3" }.Select(t => phone.Text(Date + "Day/" + t)));
            phone.Do("tap " + Date + "Day/Text1");   // not before today
            Assert.Equal(offered.First(), phone.Text(Date + "Day/Text1"));
            // Stepping on (Text2) stops with today + 2 on top, stepping back (Text1) with today; each slot carries its
            // own month, the picked date its own month and year, and a slot past today + 2 is blank.
            var days = offered.Concat(new[] { "", "" }).ToArray();
            // The third forward tap and the last backward tap each check that stepping stops at
            // its end instead of moving on.
            foreach (var (tap, top) in new[] { ("Text2", 1), ("Text2", 2), ("Text2", 2), ("Text1", 1), ("Text1", 0), ("Text1", 0) })
            {
                phone.Do("tap " + Date + "Day/" + tap);
                Assert.Equal(days.Skip(top).Take(3), new[] { "Text1", "Text2", "Text3" }.Select(t => phone.Text(Date + "Day/" + t)));
                var picked = today.AddDays(top);
                // The fields are compared without padding, so March reads "3", not "03".
                Assert.Equal(new[] { picked.Year, picked.Month, picked.Day }.Select(n => n.ToString()),
                    new[] { "year", "month", "day" }.Select(f => phone.Find(Date + "Picked/" + f).GetComponent<UnityEngine.UI.InputField>().text));
            }
            phone.Do("type " + Date + "Hour/hourInput 15:30");
            phone.Do("tap " + Date + "SureBtn");
            Assert.False(phone.Find(Form + "DateOption").activeSelf);
            Assert.Equal(offered.First(), phone.Text(Content + "service time/dataTime"));
            Assert.Equal("15:30", phone.Text(Content + "service time/dataTime/hourTime"));
        }

        [Fact]
        public void Submitting_creates_the_order_on_the_server_and_opens_the_pay_panel()
        {
            using var phone = OrderForm();
            phone.Do("tap " + Form + "Btnbg/payBtn");
            // An empty form is refused before any request is sent.
            phone.Toast("请完善信息");
            Fill(phone);
            phone.Do("type " + Content + "Description Des 请带轮椅");
            // These two toggles should reach the server as the comma-joined illness text checked
            // below.
            phone.Do("tap " + Content + "Shortcut selection_ToggleGroup/Toggle1");
            phone.Do("tap " + Content + "Shortcut selection_ToggleGroup/Toggle3");
            phone.Do("tap " + Form + "Btnbg/payBtn");
            phone.Toast("创建订单");
            phone.Shows("PayPanel");
            // The pattern allows any run of spaces between the package name and its price.
            Assert.Matches("^基础生活照料套餐 +¥160$", phone.Text(Pay + "payScroll View/Viewport/Content/CountDown/serviceType"));
            Assert.Equal("确认支付：¥160", phone.Text(Pay + "Btnbg/payBtn/Text"));
            var order = ServerOrder();
            // order_money is the discounted 160, pname is the picked address's patient rather than
            // its contact, and is_pay is still 0.
            Assert.Equal(new[] { "160", "陈志明", "上海徐汇区漕溪北路300号", "高血压,行动不便", "请带轮椅", "0" },
                new[] { "order_money", "pname", "address", "illness", "describe", "is_pay" }.Select(k => order[k].ToString()));
            // Only the hour part is checked; it follows two spaces after a date part that this
            // assertion leaves open.
            Assert.EndsWith("  10:00", order["service_time"].ToString());
        }

        [Fact]
        public void An_order_the_server_refuses_leaves_the_form_up_and_says_so()
        {
            using var phone = OrderForm();
            Fill(phone);
            // The password set again on another phone ends this phone's session: the server refuses the order.
            using var client = new HttpClient();
            Func<string, Dictionary<string, string>, JsonData> post = (url, form) =>
                JsonMapper.ToObject(client.PostAsync(Backend.Url + url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result)["data"];
            var reset = new Dictionary<string, string> { ["uphone"] = "13800000004", ["templateid"] = "9714490", ["type"] = "user", ["unewpwd"] = "135790" };
            // The SMS-code reply supplies the typeid that pwdupdate needs. The new password equals
            // the old one, so later log-ins as this user still work.
            reset["typeid"] = post("user/user_sendSmsCode", reset)["typeid"].ToString();
            post("user/user_pwdupdate", reset);
            phone.Do("tap " + Form + "Btnbg/payBtn");
            phone.Toast("创建订单失败");
            // After the refusal the order form stays on top.
            Assert.Equal("NursingOrderDetailsPanel", phone.Top);
        }

        [Fact]
        public void Paying_asks_for_a_method_comes_back_unpaid_and_going_back_cancels_the_order()
        {
            using var phone = Submitted();
            phone.Do("tap " + Pay + "Btnbg/payBtn");
            // Paying with no method chosen is stopped by this toast.
            phone.Toast("请选择支付方式");
            phone.Do("tap " + PayType + "wechat/Toggle");
            Environment.SetEnvironmentVariable("NURSING_PAY_URL", "http://127.0.0.1:1/");   // the payment server out of reach
            phone.Do("tap " + Pay + "Btnbg/payBtn");
            phone.Toast("支付失败");
            // Putting the pay URL back lets the next attempt reach the backend, whose WeChat
            // answer the app reports as a cancel.
            Environment.SetEnvironmentVariable("NURSING_PAY_URL", Backend.Url);
            phone.Do("tap " + Pay + "Btnbg/payBtn");
            phone.Toast("支付取消");
            // The log holds the native payment call with the arguments built from the server's
            // reply.
            Assert.Contains(".weichatPay(wx0000000000000000, 1900000000, wx", phone.Log);
            phone.Do("tap " + PayType + "ali/Toggle");
            phone.Do("tap " + Pay + "Btnbg/payBtn");
            phone.Toast("支付失败");
            Assert.Contains(".aliPay(app_id=2021000000000000&biz_content=", phone.Log);
            // Neither attempt marked the order as paid on the server.
            Assert.Equal("0", ServerOrder()["is_pay"].ToString());
            phone.Do("tap " + Pay + "Title/Bg/Return");
            phone.Toast("订单未支付");
            phone.Shows("NursingOrderDetailsPanel");
            // Leaving the pay panel cancels the unpaid order on the server.
            Assert.Equal("1", ServerOrder()["is_cancel"].ToString());
        }

        [Fact]
        public void A_paid_order_shows_the_result_and_its_details()
        {
            // The flag is static and outlives this test, so the finally block resets it for the
            // tests that follow; they do not run in parallel.
            AndroidJavaObject.AnswerPaid = true;
            try
            {
                using var phone = Submitted();
                phone.Do("tap " + PayType + "ali/Toggle");
                phone.Do("tap " + Pay + "Btnbg/payBtn");
                phone.Toast("支付成功");
                // The countdown has stopped: it cannot cancel the paid order.
                string left = phone.Text(Pay + "payScroll View/Viewport/Content/CountDown/Timeseconds/Text");
                phone.Wait(1.5f);
                // The text is unchanged after 1.5 seconds, which shows the countdown has stopped.
                Assert.Equal(left, phone.Text(Pay + "payScroll View/Viewport/Content/CountDown/Timeseconds/Text"));
                // The result panel's button must be free of anything over it before the tap, or Do
                // fails.
                phone.Until(() => Player.Blocked(phone.Find(Pay + "PayResultPanel/orderinfoBtn")) == null, 5, "the result panel");
                phone.Do("tap " + Pay + "PayResultPanel/orderinfoBtn");
                phone.Shows("OrderInfoPanel");
                Assert.Equal("13800000004", phone.Text("OrderInfoPanel/Img_Bg/Acceptance/orderstation/Orderinfo/patientphone/Text"));
            }
            finally { AndroidJavaObject.AnswerPaid = false; }
        }
    }
}
