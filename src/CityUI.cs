using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Vertical scroll picker showing three city slots of the province chosen in ProvinceUI; t2 is the
/// centre slot and is pushed to CountryUI as its cityNum on every drag.
/// </summary>
public class CityUI : MonoBehaviour, IDragHandler {

    public Text text1;
    public Text text2;
    public Text text3;

    //城市名对应数组索引，t2为中间位置的城市，作为主要参考标准。
    private int t1;
    public int t2;
    private int t3;
    public static CityUI instance;

    // Index into ProvinceList/CityList, set by ProvinceUI. It starts at 1 so the first draw never
    // reads the "--" entry at index 0.
    public int provinceNum = 1;

    /// <summary>
    /// One array per province, in the order of ProvinceUI.ProvinceList. For provinces with district
    /// data in CountryUI, entry n (after the leading "--") names the prefecture whose districts are
    /// CountryUI's n-th array for that province, so the order and count must match its Add calls;
    /// "" marks CountryUI's blank padding arrays. The municipalities, Taiwan, Hong Kong and Macau,
    /// which CountryUI leaves blank, list their own districts. Every array starts with "--", ends
    /// with "" and has at least three entries for the three-slot window.
    /// </summary>
    private string[][] CityList = new string[][] {
        /* 0 -- */ new string[] { "--", "", "" },
        /* 1 北京 */ new string[] { "--", "东城区", "西城区", "朝阳区", "丰台区", "石景山区", "海淀区", "门头沟区", "房山区", "通州区", "顺义区", "昌平区", "大兴区", "怀柔区", "平谷区", "密云县", "延庆县", "" },
        /* 2 天津 */ new string[] { "--", "和平区", "河东区", "河西区", "南开区", "河北区", "红桥区", "东丽区", "西青区", "津南区", "北辰区", "武清区", "宝坻区", "滨海新区", "宁河县", "静海县", "蓟县", "" },
        /* 3 河北 */ new string[] { "--", "石家庄市", "唐山市", "秦皇岛市", "邯郸市", "邢台市", "保定市", "张家口市", "承德市", "沧州市", "廊坊市", "衡水市", "" },
        /* 4 山西 */ new string[] { "--", "太原市", "大同市", "阳泉市", "长治市", "晋城市", "朔州市", "晋中市", "运城市", "忻州市", "临汾市", "吕梁市", "" },
        /* 5 内蒙古 */ new string[] { "--", "呼和浩特市", "包头市", "乌海市", "赤峰市", "通辽市", "鄂尔多斯市", "呼伦贝尔市", "巴彦淖尔市", "乌兰察布市", "兴安盟", "锡林郭勒盟", "阿拉善盟", "" },
        /* 6 辽宁 */ new string[] { "--", "沈阳市", "大连市", "鞍山市", "抚顺市", "本溪市", "丹东市", "锦州市", "营口市", "阜新市", "辽阳市", "盘锦市", "铁岭市", "朝阳市", "葫芦岛市", "" },
        /* 7 吉林 */ new string[] { "--", "长春市", "吉林市", "四平市", "辽源市", "通化市", "白山市", "松原市", "白城市", "延边朝鲜族自治州", "" },
        /* 8 黑龙江 */ new string[] { "--", "哈尔滨市", "齐齐哈尔市", "鸡西市", "鹤岗市", "双鸭山市", "大庆市", "伊春市", "佳木斯市", "七台河市", "牡丹江市", "黑河市", "绥化市", "大兴安岭地区", "" },
        /* 9 上海 */ new string[] { "--", "黄浦区", "徐汇区", "长宁区", "静安区", "普陀区", "闸北区", "虹口区", "杨浦区", "闵行区", "宝山区", "嘉定区", "浦东新区", "金山区", "松江区", "青浦区", "奉贤区", "崇明县", "" },
        /* 10 江苏 */ new string[] { "--", "南京市", "无锡市", "徐州市", "常州市", "苏州市", "南通市", "连云港市", "淮安市", "盐城市", "扬州市", "镇江市", "泰州市", "宿迁市", "" },
        /* 11 浙江 */ new string[] { "--", "杭州市", "宁波市", "温州市", "嘉兴市", "湖州市", "绍兴市", "金华市", "衢州市", "舟山市", "台州市", "丽水市", "" },
        /* 12 安徽 */ new string[] { "--", "合肥市", "芜湖市", "蚌埠市", "淮南市", "马鞍山市", "淮北市", "铜陵市", "安庆市", "黄山市", "滁州市", "阜阳市", "宿州市", "六安市", "亳州市", "池州市", "宣城市", "" },
        /* 13 福建 */ new string[] { "--", "福州市", "厦门市", "莆田市", "三明市", "泉州市", "漳州市", "南平市", "龙岩市", "宁德市", "" },
        /* 14 江西 */ new string[] { "--", "南昌市", "景德镇市", "萍乡市", "九江市", "新余市", "鹰潭市", "赣州市", "吉安市", "宜春市", "抚州市", "上饶市", "" },
        /* 15 山东 */ new string[] { "--", "济南市", "青岛市", "淄博市", "枣庄市", "东营市", "烟台市", "潍坊市", "济宁市", "泰安市", "威海市", "日照市", "莱芜市", "临沂市", "德州市", "聊城市", "滨州市", "菏泽市", "" },
        /* 16 河南 */ new string[] { "--", "郑州市", "开封市", "洛阳市", "平顶山市", "安阳市", "鹤壁市", "新乡市", "焦作市", "濮阳市", "许昌市", "漯河市", "三门峡市", "南阳市", "商丘市", "信阳市", "周口市", "驻马店市", "", "" },
        /* 17 湖北 */ new string[] { "--", "武汉市", "黄石市", "十堰市", "宜昌市", "襄阳市", "鄂州市", "荆门市", "孝感市", "荆州市", "黄冈市", "咸宁市", "随州市", "恩施土家族苗族自治州", "", "", "", "", "" },
        /* 18 湖南 */ new string[] { "--", "长沙市", "株洲市", "湘潭市", "衡阳市", "邵阳市", "岳阳市", "常德市", "张家界市", "益阳市", "郴州市", "永州市", "怀化市", "娄底市", "湘西土家族苗族自治州", "" },
        /* 19 广东 */ new string[] { "--", "广州市", "韶关市", "深圳市", "珠海市", "汕头市", "佛山市", "江门市", "湛江市", "茂名市", "肇庆市", "惠州市", "梅州市", "汕尾市", "河源市", "阳江市", "清远市", "", "", "潮州市", "揭阳市", "云浮市", "" },
        /* 20 广西 */ new string[] { "--", "南宁市", "柳州市", "桂林市", "梧州市", "北海市", "防城港市", "钦州市", "贵港市", "玉林市", "百色市", "贺州市", "河池市", "来宾市", "崇左市", "" },
        /* 21 海南 */ new string[] { "--", "海口市", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" },
        /* 22 重庆 */ new string[] { "--", "万州区", "涪陵区", "渝中区", "大渡口区", "江北区", "沙坪坝区", "九龙坡区", "南岸区", "北碚区", "綦江区", "大足区", "渝北区", "巴南区", "黔江区", "长寿区", "江津区", "合川区", "永川区", "南川区", "潼南县", "铜梁县", "荣昌县", "璧山县", "梁平县", "城口县", "丰都县", "垫江县", "武隆县", "忠县", "开县", "云阳县", "奉节县", "巫山县", "巫溪县", "石柱土家族自治县", "秀山土家族苗族自治县", "酉阳土家族苗族自治县", "彭水苗族土家族自治县", "" },
        /* 23 四川 */ new string[] { "--", "成都市", "自贡市", "攀枝花市", "泸州市", "德阳市", "绵阳市", "广元市", "遂宁市", "内江市", "乐山市", "南充市", "眉山市", "宜宾市", "广安市", "达州市", "雅安市", "巴中市", "资阳市", "阿坝藏族羌族自治州", "甘孜藏族自治州", "凉山彝族自治州", "" },
        /* 24 贵州 */ new string[] { "--", "贵阳市", "六盘水市", "遵义市", "安顺市", "铜仁地区", "黔西南布依族苗族自治州", "毕节地区", "黔东南苗族侗族自治州", "黔南布依族苗族自治州", "" },
        /* 25 云南 */ new string[] { "--", "昆明市", "曲靖市", "玉溪市", "保山市", "昭通市", "丽江市", "普洱市", "临沧市", "楚雄彝族自治州", "红河哈尼族彝族自治州", "文山壮族苗族自治州", "西双版纳傣族自治州", "大理白族自治州", "德宏傣族景颇族自治州", "怒江傈僳族自治州", "迪庆藏族自治州", "" },
        /* 26 西藏 */ new string[] { "--", "拉萨市", "昌都地区", "山南地区", "日喀则地区", "那曲地区", "阿里地区", "林芝地区", "" },
        /* 27 陕西 */ new string[] { "--", "西安市", "铜川市", "宝鸡市", "咸阳市", "渭南市", "延安市", "汉中市", "榆林市", "安康市", "商洛市", "" },
        /* 28 甘肃 */ new string[] { "--", "兰州市", "嘉峪关市", "金昌市", "白银市", "天水市", "武威市", "张掖市", "平凉市", "酒泉市", "庆阳市", "定西市", "陇南市", "临夏回族自治州", "甘南藏族自治州", "" },
        /* 29 青海 */ new string[] { "--", "西宁市", "海东地区", "海北藏族自治州", "黄南藏族自治州", "海南藏族自治州", "果洛藏族自治州", "玉树藏族自治州", "海西蒙古族藏族自治州", "" },
        /* 30 宁夏 */ new string[] { "--", "银川市", "石嘴山市", "吴忠市", "固原市", "中卫市", "" },
        /* 31 新疆 */ new string[] { "--", "乌鲁木齐市", "克拉玛依市", "吐鲁番地区", "哈密地区", "昌吉回族自治州", "博尔塔拉蒙古自治州", "巴音郭楞蒙古自治州", "阿克苏地区", "克孜勒苏柯尔克孜自治州", "喀什地区", "和田地区", "伊犁哈萨克自治州", "塔城地区", "阿勒泰地区", "", "", "", "", "", "" },
        /* 32 台湾 */ new string[] { "--", "台北市", "新北市", "台中市", "台南市", "高雄市", "基隆市", "新竹市", "嘉义市", "桃园县", "新竹县", "苗栗县", "彰化县", "南投县", "云林县", "嘉义县", "屏东县", "宜兰县", "花莲县", "台东县", "澎湖县", "" },
        /* 33 香港 */ new string[] { "--", "中西区", "湾仔区", "东区", "南区", "油尖旺区", "深水埗区", "九龙城区", "黄大仙区", "观塘区", "荃湾区", "屯门区", "元朗区", "北区", "大埔区", "西贡区", "沙田区", "葵青区", "离岛区", "" },
        /* 34 澳门 */ new string[] { "--", "花地玛堂区", "花王堂区", "望德堂区", "大堂区", "风顺堂区", "嘉模堂区", "路氹填海区", "圣方济各堂区", "" },
        /* 35 */ new string[] { "--", "", "" },
    };

    //上下滑动数据中
    Color mohu = new Color32(1, 1, 1, 125);
    Color highlight = new Color32(255, 111, 99, 255);

    //屏幕滑动数据获取
    Vector2 first = Vector2.zero;
    Vector2 second = Vector2.zero;


    /// <summary>
    /// Indices start at 0,1,2 so the centre shows the first real city rather than the "--"
    /// placeholder.
    /// </summary>
    void Awake() {
        t1 = 0;
        t2 = 1;
        t3 = 2;
        instance = this;
    }
    void Start () {
        text1.color = mohu;
        text2.color = highlight;
        text3.color = mohu;
        // Shows whatever provinceNum holds now; ProvinceUI.Start may run before or after this.
        ShowCityName();

        // Every 0.05 s the press point catches up with the drag point, so one long swipe steps
        // repeatedly instead of once.
        InvokeRepeating("CatchUpDragStart", 0f, 0.05f);
    }
    void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            first = Event.current.mousePosition;
        }
        if (Event.current.type == EventType.MouseDrag)
        {
            second = Event.current.mousePosition;
        }
    }

    //上下滑动
    public void OnDrag(PointerEventData eventData)
    {
        // Finger moved up at least 5 pixels since the last reset: scroll forward; downward scrolls
        // back.
        if (first.y - second.y >= 5)
        {
            ChangeCityAdd();
        }

        if (second.y - first.y >= 5)
        {
            ChangeCitySub();
        }
        ShowCityName();
        CountryUI.instance.cityNum = t2;//country信息，显示滑动到某个城市，相应的对应该市底下的区县。
        CountryUI.instance.ChangeProvinceAndCityToCountyName(provinceNum, t2);
    }

    void CatchUpDragStart()
    {
        first = second;//防止滑动一下就自动跑掉了。
    }

    /// <summary>
    /// Called by ProvinceUI after it sets provinceNum: restarts the window at the first city of the
    /// new province. ProvinceUI then shows that city's districts with cityNum 1, matching t2.
    /// </summary>
    public void ShowChangeProvinceCityName()
    {
        t1 = 0;
        t2 = 1;
        t3 = 2;
        ShowCityName();
        CountryUI.instance.cityNum = t2;
    }

    private void ChangeCityAdd()
    {
        // Shift the window forward one entry; if t3 runs past the end, the window is clamped to
        // the last three entries instead of wrapping.
        t1 = t2;//滑动中信息的变化
        t2 = t3;
        t3++;
        while (t3 > CityList[provinceNum].Length - 1)
        {
            t1 = CityList[provinceNum].Length - 3;
            t2 = CityList[provinceNum].Length - 2;
            t3 = CityList[provinceNum].Length - 1;
        }
    }
    private void ChangeCitySub()
    {
        // Shift the window back one entry; if t1 drops below 0, the window is clamped to the first
        // three entries.
        t3 = t2;//滑动中信息的变化
        t2 = t1;
        t1 = t1 - 1;
        while (t1 < 0)
        {
            t1 = 0;
            t2 = 1;
            t3 = 2;
        }
    }

    private void ShowCityName()
    {
        text1.text = CityList[provinceNum][t1];
        text2.text = CityList[provinceNum][t2];
        text3.text = CityList[provinceNum][t3];
    }
}
