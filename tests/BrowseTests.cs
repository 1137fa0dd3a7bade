/*
 * Browsing tests against seeded backend data: each starts from LoggedIn and checks station and
 * package names, texts, star fills and row counts on the home panel and the panels it opens.
 * Active and Rows count only the active direct children of a list container. Rows also waits until
 * every picture in those rows has arrived and the named panel is on top, so a count is read only
 * after it has settled. Paged lists are driven with PullPastEnd followed by Rows with the expected
 * total. Slide-in panels are checked as closed through OffScreen's x of 1125, and as open through
 * an x of 0.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Home and browsing: banners, stations, "更多", search, categories, station page, service types, package page.</summary>
    public class BrowseTests
    {
        /// <summary>
        /// Path prefixes for the home panel, its main scroll content and its search panel.
        /// </summary>
        const string Home = "HomePanel/Img_Bg/", Main = Home + "MainScroll View/Viewport/Content/", Search = Home + "SearchScroll View/";
        /// <summary>
        /// Shop prefixes point into the station page, Info prefixes into the package page, and
        /// Types into the service-type list.
        /// </summary>
        const string Shop = "NursingShopInfoPanel/Img_Bg/", ShopContent = Shop + "NursingShopScroll View/Viewport/Content/";
        const string Info = "NursingInfoPanel/Img_Bg/", InfoContent = Info + "NursingInfoScroll View/Viewport/Content/";
        const string Reviews = Info + "evaluationScroll View/", Types = "ServiceTypePanel/NuringTypeScroll View/Viewport/Content/";

        /// <summary>
        /// Lists whose active children LoggedIn counts: three banners and four featured stations.
        /// </summary>
        const string Banners = Main + "PropagandaArea/PropagandaScrollview/Viewport/Content", Featured = Main + "Selectivecare/Scroll View/Viewport/Content";

        /// <summary>Logged in, with the home panel's three banners, four featured stations and all their pictures in.</summary>
        static Phone LoggedIn()
        {
            // The returned Phone is not disposed here; each caller owns it with using.
            var phone = new Phone();
            phone.LogIn();
            phone.Until(() => phone.Top == "HomePanel" && Active(phone, Banners).Count == 3 && Active(phone, Featured).Count == 4
                && phone.Find(Main).GetComponentsInChildren<RawImage>(false).All(i => i.texture != null), 15, "the home panel's pictures");
            return phone;
        }

        /// <summary>
        /// Enumerating a Transform yields only its direct children; activeSelf ignores parents, so
        /// a child counts while its own flag is on.
        /// </summary>
        static List<Transform> Active(Phone phone, string path) =>
            phone.Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();

        /// <summary>The rows of a list once there are this many, all their pictures have come and the spinner is gone from the panel.</summary>
        static List<Transform> Rows(Phone phone, string list, int count, string panel = "HomePanel")
        {
            // Also requires the panel on top, so rows read while another panel covers it do not
            // count.
            phone.Until(() => Active(phone, list) is var rows && rows.Count == count
                && rows.All(r => r.gameObject.GetComponentsInChildren<RawImage>(false).All(i => i.texture != null)) && phone.Top == panel,
                10, count + " rows in " + list + " (now " + Active(phone, list).Count + ")");
            // The rows are read again after the wait, so the returned list is the settled one.
            return Active(phone, list);
        }

        /// <summary>
        /// Reads the UnityEngine.UI Text at a path under the row; a missing path fails the test.
        /// </summary>
        static string Text(Transform row, string path) => row.Find(path).GetComponent<Text>().text;

        /// <summary>A finger pulls the list past its end, once the app's pause between pages has run out
        /// (GameFacade.CountDown(0.2f) ticks in whole seconds: one second).</summary>
        static void PullPastEnd(Phone phone, string scroll)
        {
            // 1.2 s covers the one-second pause with room to spare; an earlier drag would not ask
            // for a page.
            phone.Wait(1.2f);
            phone.Do("drag " + scroll + " 0 3000");
        }

        /// <summary>
        /// 1125 is the x of a closed slide-in panel; the search test shows 0 as its x when fully
        /// open.
        /// </summary>
        static void OffScreen(Phone phone, string path) =>
            phone.Until(() => phone.Find(path).transform.localPosition.x == 1125, 5, path + " off screen");

        [Fact]
        public void Home_shows_the_banners_the_recommended_and_the_featured_stations()
        {
            using var phone = LoggedIn();
            // The first active child of the recommended area is skipped; the rest are the station
            // slots, checked in order.
            var slots = Active(phone, Main + "RecommendNursing").Skip(1).ToList();
            Assert.Equal(new[] { "松江康乐护理站", "闵行仁爱护理站", "徐汇安心居家护理中心" }, slots.Select(s => Text(s, "NursingStationname")));
            Assert.Equal("上海市松江区中山中路120号", Text(slots[0], "NursingStationcoordinate/Text"));
            Assert.Equal("128·好评", Text(slots[0], "NursingStationText"));
            // Star fill compared to three decimal places.
            Assert.Equal(0.92f, slots[0].Find("Stars/fill").GetComponent<Image>().fillAmount, 3);
            var featured = Active(phone, Featured);
            Assert.Equal(new[] { "松江康乐护理站", "闵行仁爱护理站", "浦东颐和护理站", "静安福寿护理站" }, featured.Select(s => Text(s, "name")));
            Assert.Equal("64·超赞服务", Text(featured[2], "Score"));
            // A banner picture the server does not serve is asked for once and takes its spinner away.
            phone.Find(Banners).GetComponentInChildren<LoadTexture>().SetTexture(Backend.Url + "none.png");
            phone.Until(() => phone.Top == "HomePanel", 5, "the spinner gone");
        }

        [Fact]
        public void More_lists_the_packages_a_page_at_a_time_until_the_server_has_no_more()
        {
            using var phone = LoggedIn();
            const string list = Home + "More/MoreScroll View";
            phone.Do("tap " + Main + "RecommendNursing/Title/More");
            Assert.Equal("基础生活照料套餐", Text(Rows(phone, list + "/Viewport/Content", 5)[0], "Text"));
            // Pages come five at a time: 5, then 10 and 15, then 16 when the last page brings one
            // row. One more pull gives the no-more toast and keeps 16.
            foreach (var count in new[] { 10, 15, 16 })
            {
                PullPastEnd(phone, list);
                Rows(phone, list + "/Viewport/Content", count);
            }
            PullPastEnd(phone, list);
            phone.Toast("没有消息了");
            Assert.Equal("安宁疗护陪伴", Text(Rows(phone, list + "/Viewport/Content", 16)[15], "Text"));
            phone.Do("tap " + Home + "More/MoreTitle/Back");
            OffScreen(phone, Home + "More");
            // Closing the panel empties its list.
            Assert.Empty(Active(phone, list + "/Viewport/Content"));

            // Left through the order tab instead of back, then opened again: the first page once.
            phone.Do("tap " + Main + "RecommendNursing/Title/More");
            Rows(phone, list + "/Viewport/Content", 5);
            phone.Do("tap " + Home + "Btn_List/Btn_List/Btn_Order");
            phone.Shows("OrderPanel");
            phone.Do("tap OrderPanel/Img_Bg/Btn_List/Btn_List/Btn_Homepage");
            phone.Shows("HomePanel");
            phone.Do("tap " + Main + "RecommendNursing/Title/More");
            // Waits a second so that a duplicated first page would have time to appear before the
            // count of 5 is taken.
            phone.Wait(1);
            Assert.Equal("基础生活照料套餐", Text(Rows(phone, list + "/Viewport/Content", 5)[0], "Text"));
        }

        [Fact]
        public void Search_lists_only_matching_stations_once_pages_at_the_end_and_ignores_an_empty_word()
        {
            using var phone = LoggedIn();
            const string box = Home + "Search tool/searchbox", rows = Search + "Scroll View/Viewport/Content";
            // Typing alone runs the search, since one row appears without a tap.
            phone.Do("type " + box + " 松江");
            Rows(phone, rows, 1);
            // Searching the same word again still leaves a single row.
            phone.Do("tap " + box + "/Tips");
            phone.Wait(1);
            Assert.Equal("松江康乐护理站", Text(Rows(phone, rows, 1).Single(), "NursingStationname"));
            phone.Do("tap " + Search + "SearchTitle/Back");
            OffScreen(phone, Search);

            phone.Do("type " + box + " 上海");
            // This word matches more than a page: five rows first, then a pull brings the sixth.
            Rows(phone, rows, 5);
            PullPastEnd(phone, Search + "Scroll View");
            Assert.Equal("青浦夕阳红护理站", Text(Rows(phone, rows, 6)[5], "NursingStationname"));
            phone.Do("tap " + Search + "SearchTitle/Back");
            OffScreen(phone, Search);

            phone.Do("type " + box + " 无此护理站");
            phone.Toast("没有相关消息");
            // The toast stops no other slide: the search panel came all the way in.
            Assert.Equal(0, phone.Find(Search).transform.localPosition.x);
            // No rows are shown for a word with no match.
            Assert.Empty(Rows(phone, rows, 0));
            phone.Do("tap " + Search + "SearchTitle/Back");
            OffScreen(phone, Search);

            // An empty word: neither typing it nor tapping the search button moves the panel off
            // 1125.
            phone.Do("type " + box + " ");
            phone.Do("tap " + box + "/Tips");
            Assert.Equal(1125, phone.Find(Search).transform.localPosition.x);
        }

        [Fact]
        public void Each_category_lists_its_packages_with_station_address_price_and_stars()
        {
            using var phone = LoggedIn();
            const string panel = Home + "productSearch/", rows = panel + "productSearchScroll View/Viewport/Content/Itemlist";
            // Each tuple gives a category button, the panel title, its package count, and the
            // first package's name and price; every first package here belongs to the same
            // station.
            foreach (var (button, title, count, name, price) in new[] {
                ("Homenursing", "居家护理", 5, "基础生活照料套餐", "¥ 200"), ("Nursing training", "看护训练", 3, "陪同散步与活动", "¥ 120"),
                ("Home bath", "上门洗浴", 2, "上门助浴服务", "¥ 180"), ("Chinese Medicine", "中医理疗", 3, "中医推拿理疗", "¥ 220") })
            {
                phone.Do("tap " + Main + "product type/" + button);
                var first = Rows(phone, rows, count)[0];
                Assert.Equal(title, phone.Text(panel + "productSearchScroll View/Viewport/Content/title"));
                Assert.Equal(new[] { name, "松江康乐护理站", "上海市松江区中山中路120号", price },
                    new[] { "ProductNuringItem/ProductName", "ProductNuringItem/nursingName", "ProductNuringItem/NursingStationcoordinate/Text", "Price" }.Select(p => Text(first, p)));
                Assert.Equal(0.92f, first.Find("ProductNuringItem/Stars/fill").GetComponent<Image>().fillAmount, 3);
                phone.Do("tap " + panel + "productSearchTitle/Back");
                OffScreen(phone, Home + "productSearch");
                // Closing empties the list before the next category opens.
                Assert.Empty(Active(phone, rows));
            }
        }

        /// <summary>Opens the station page and waits for its introduction pictures.</summary>
        static void OpenStation(Phone phone, string tap, string name, int pictures)
        {
            // The reply comes before the next frame, as on a busy phone: the page's Start must still come first.
            Assert.Null(Host.Player.Tap(tap));
            // A real sleep, so the reply can arrive before the first frame.
            System.Threading.Thread.Sleep(300);
            // The first two active children of the page content are skipped; the rest are
            // introduction pictures, and the wait counts those whose texture has arrived.
            phone.Until(() => phone.Text(ShopContent + "desBg/name") == name && phone.Top == "NursingShopInfoPanel"
                && Active(phone, ShopContent).Skip(2).Count(r => r.GetComponent<RawImage>().texture != null) == pictures, 10, name + " page");
        }

        [Fact]
        public void A_recommended_featured_or_searched_station_opens_its_page()
        {
            using var phone = LoggedIn();
            // Two carousel pictures against three introduction pictures: the carousel is still built.
            OpenStation(phone, Main + "RecommendNursing/Slot3/Mask/NursingStationImg", "徐汇安心居家护理中心", 3);
            Assert.Equal(0.95f, phone.Find(ShopContent + "desBg/Stars/fill").GetComponent<Image>().fillAmount, 3);
            Assert.Equal(new[] { "服务880人员", "230条评论·", "慢病管理与家属照护培训见长，提供糖尿病、高血压居家护理。" },
                new[] { "Service number", "Comment number", "des" }.Select(p => phone.Text(ShopContent + "desBg/" + p)));
            const string carousel = ShopContent + "PropagandaArea/PropagandaScrollview/Viewport/Content";
            // The carousel has only two loaded pictures, against three introduction pictures.
            Assert.Equal(2, Active(phone, carousel).Count(s => s.GetComponent<RawImage>().texture != null));
            // 2250 is twice 1125, in line with the carousel's two pictures.
            Assert.Equal(2250, phone.Find(carousel).GetComponent<RectTransform>().sizeDelta.x);
            phone.Do("tap " + Shop + "Title/back");
            phone.Shows("HomePanel");

            // Waits for the featured strip to scroll at least 1125 to the left before its third
            // item is tapped.
            phone.Until(() => phone.Find(Featured).transform.localPosition.x <= -1125, 10, "the featured strip moved on");
            OpenStation(phone, Main + "Selectivecare/Scroll View/Viewport/Content/SelectiveNursingItem#3", "浦东颐和护理站", 1);
            Assert.Equal("服务浦东新区各街道，开展'互联网+护理服务'，提供导尿管护理、伤口换药等上门服务。", phone.Text(ShopContent + "desBg/des"));
            phone.Do("tap " + Shop + "Title/back");
            phone.Shows("HomePanel");

            phone.Do("type " + Home + "Search tool/searchbox 静安");
            Rows(phone, Search + "Scroll View/Viewport/Content", 1);
            OpenStation(phone, Search + "Scroll View/Viewport/Content/NursingStationItem/Mask/NursingStationImg", "静安福寿护理站", 1);
            Assert.Equal("80条评论·", phone.Text(ShopContent + "desBg/Comment number"));
        }

        [Fact]
        public void Service_types_list_the_stations_packages_by_type()
        {
            using var phone = LoggedIn();
            // This station has two introduction pictures.
            OpenStation(phone, Main + "RecommendNursing/Slot1/Mask/NursingStationImg", "松江康乐护理站", 2);
            phone.Do("tap " + Shop + "Btnbg/OnNursingShop");
            phone.Shows("ServiceTypePanel");
            // Before any toggle is tapped, the recommended list is filled.
            Assert.Equal("基础生活照料套餐", Text(Rows(phone, Types + "Recommend Itemlist", 1, "ServiceTypePanel")[0], "Text"));
            foreach (var (toggle, list, name) in new[] {
                ("Home care", "Home nuring", "失能老人日间照护"), ("Activity nursing", "Activity nursing", "陪同散步与活动"),
                ("Rehabilitation guidance", "Rehabilitation guidance", "术后康复训练指导"), ("Home bath", "Home bath", "上门助浴服务"),
                ("physiotherapy", "physiotherapy", "中医推拿理疗"), ("Value added service", "Value added service", "居家环境适老化评估") })
            {
                // After each toggle, the type list shows exactly two active children, that type's
                // title and its item list; note that the toggle "Home care" fills the list named
                // "Home nuring".
                phone.Do("tap ServiceTypePanel/selectType/Viewport/Content/" + toggle);
                Assert.Equal(name, Text(Rows(phone, Types + list + " Itemlist", 1, "ServiceTypePanel")[0], "Text"));
                Assert.Equal(new[] { list + " title", list + " Itemlist" }, Active(phone, Types).Select(t => t.name));
            }
            phone.Do("tap ServiceTypePanel/TitleBg/Return");
            phone.Shows("NursingShopInfoPanel");
        }

        [Fact]
        public void A_package_shows_its_own_pictures_price_phone_and_newest_review_and_pages_all_reviews()
        {
            using var phone = LoggedIn();
            phone.Do("tap " + Main + "product type/Homenursing");
            Rows(phone, Home + "productSearch/productSearchScroll View/Viewport/Content/Itemlist", 5);
            phone.Do("tap " + Home + "productSearch/productSearchScroll View/Viewport/Content/Itemlist/ProductNursingItem");
            // Waits until the review preview has a name, which shows the package reply has been
            // applied.
            phone.Until(() => phone.Text(InfoContent + "Service evaluation/Evaluation/Name") != "", 10, "the review preview");
            Rows(phone, InfoContent + "PropagandaArea/PropagandaScrollview/Viewport/Content", 2, "NursingInfoPanel");
            Assert.Equal(new[] { "基础生活照料套餐", "160/天", "021-57810001", "张建国", "护理员非常耐心，助浴过程很细致，老人很满意。" },
                new[] { "nursingName/Text", "nursingName/Price", "Contact number/phone/num", "Service evaluation/Evaluation/Name", "Service evaluation/Evaluation/Text" }
                    .Select(p => phone.Text(InfoContent + p)));

            phone.Do("tap " + InfoContent + "Contact number/handImg");
            // Tapping the phone icon logs an OpenURL with the tel scheme and the shown number.
            Assert.Contains("OpenURL tel://021-57810001", phone.Log);

            phone.Do("tap " + InfoContent + "Service evaluation/TitleText/More");
            // The full review list pages from 5 rows to 7; a further pull gives the no-more toast.
            var first = Rows(phone, Reviews + "Scroll View/Viewport/Content", 5, "NursingInfoPanel")[0];
            Assert.Equal(new[] { "张建国", "护理员：李秀兰" }, new[] { "name", "Attendant" }.Select(p => Text(first, p)));
            PullPastEnd(phone, Reviews + "Scroll View");
            Assert.Equal("散步陪同很贴心，会主动和老人聊天。", Text(Rows(phone, Reviews + "Scroll View/Viewport/Content", 7, "NursingInfoPanel")[6], "EvaluationText"));
            PullPastEnd(phone, Reviews + "Scroll View");
            phone.Toast("没有更多评价了");
            phone.Do("tap " + Reviews + "SearchTitle/Back");
            OffScreen(phone, Reviews);

            phone.Do("tap " + Info + "Title/Return");
            phone.Shows("HomePanel");
            // The second package opens its own page, with one carousel picture and its own name.
            phone.Do("tap " + Home + "productSearch/productSearchScroll View/Viewport/Content/Itemlist/ProductNursingItem#2");
            Rows(phone, InfoContent + "PropagandaArea/PropagandaScrollview/Viewport/Content", 1, "NursingInfoPanel");
            Assert.Equal("失能老人日间照护", phone.Text(InfoContent + "nursingName/Text"));
        }
    }
}
