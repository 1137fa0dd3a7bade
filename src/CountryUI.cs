/*
 * Shows three consecutive entries of a nested table of string arrays in three UI Text labels, and
 * moves that three-entry window up or down as the pointer is dragged vertically. Awake builds
 * every list and adds them to allList, where provinceNum picks a list and cityNum picks an array
 * inside it, so the table exists before Start first fills the labels. OnGUI records the press
 * point and the latest drag position, a call repeated every 0.05 s copies the latest position into
 * the reference point, and OnDrag compares the two to step the window through ChangeCountryAdd or
 * ChangeCountrySub before redrawing. ChangeProvinceAndCityToCountyName, a public method, jumps to
 * the start of another array. The outer indices 1, 2, 9, 22, 32, 33 and 34 hold lists that stay
 * empty, and both display methods blank the labels for them instead of reading.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour that also implements IDragHandler, so the EventSystem calls OnDrag on it while a
/// pointer drag that started on this object goes on. That requires an EventSystem in the scene and
/// a raycast target on this object, such as a Graphic with raycasting enabled.
/// </summary>
public class CountryUI : MonoBehaviour, IDragHandler
{
    /// <summary>
    /// The top, centre and bottom labels of the window. They receive the entries at t1, t2 and t3
    /// in that order. All three must be assigned before Start, which sets their colours and text
    /// straight away.
    /// </summary>
    public Text text1;
    public Text text2;
    public Text text3;
    /// <summary>
    /// Indices into the current string array for the top, centre and bottom labels. Awake starts
    /// them at 0, 1 and 2, and every method that moves them keeps them consecutive (t2 = t1 + 1, t3
    /// = t2 + 1), so the labels always show three neighbouring entries of one array.
    /// </summary>
    private int t1;
    private int t2;
    private int t3;

    /// <summary>
    /// Assigned to this component in Awake. If a scene holds more than one CountryUI, the field
    /// keeps whichever one ran Awake last.
    /// </summary>
    public static CountryUI instance;

    /// <summary>
    /// Outer index into allList, read by ShowCountryName, ChangeCountryAdd and ChangeCountrySub. No
    /// method in this class writes it. The values 1, 2, 9, 22, 32, 33 and 34 select empty lists and
    /// are blanked in ShowCountryName. Any other value must lie from 0 to 34, the 35 positions that
    /// AddCountryToCityToProvince fills.
    /// </summary>
    public int provinceNum;
    /// <summary>
    /// Index of the string array inside allList[provinceNum]. It must be below that list's count:
    /// for example, provinceNum 4 holds 12 arrays, so cityNum runs from 0 to 11. For every filled
    /// list, cityNum 0 picks the shared placeholder array of "--" and two empty strings.
    /// </summary>
    public int cityNum;

    /// <summary>
    /// Color32 channels run from 0 to 255 and become Color values by division by 255, so the RGB of
    /// 1 gives a near-black tint of about 0.004 per channel.
    /// </summary>
    private Color mohu = new Color32(1, 1, 1, 125);
    /// <summary>
    /// Fully opaque, with alpha 255. As a Color, the channels 255, 111 and 99 become about 1.0,
    /// 0.435 and 0.388.
    /// </summary>
    private Color highlight = new Color32(255, 111, 99, 255);

    /// <summary>
    /// Reference pointer position. OnGUI sets it on a mouse press, and CatchUpDragStart overwrites
    /// it with second every 0.05 s. OnDrag measures movement as the vertical gap between this field
    /// and second.
    /// </summary>
    Vector2 first = Vector2.zero;
    /// <summary>
    /// Latest position from a mouse-drag event in OnGUI. Both fields start at zero, so before any
    /// drag CatchUpDragStart only copies zero into first.
    /// </summary>
    Vector2 second = Vector2.zero;

    /// <summary>
    /// A three-level table read as allList[provinceNum][cityNum][t]: one list per outer index, one
    /// string array per inner index, and three neighbouring entries of that array in the labels.
    /// AddCountryToCityToProvince builds it once, and the order of its Add calls fixes which
    /// provinceNum reaches which list.
    /// </summary>
    private List<List<string[]>> allList = new List<List<string[]>>();

    //加载省和直辖市及港澳台

    private List<string[]> Firstfull = new List<string[]>();

    //加载正篇

    private List<string[]> BeiJing = new List<string[]>();
    /// <summary>
    /// This list, BeiJing above it, and ShangHai, ChongQing, TaiWan, XiangGang and AoMen get no Add
    /// calls, so they stay empty. Their positions in allList are 1, 2, 9, 22, 32, 33 and 34. Those
    /// are exactly the indices that ShowCountryName and ChangeProvinceAndCityToCountyName blank out
    /// instead of reading.
    /// </summary>
    private List<string[]> TianJin = new List<string[]>();
    /// <summary>
    /// allList index 3. It holds 12 arrays, so cityNum runs from 0 to 11.
    /// </summary>
    private List<string[]> HeBei = new List<string[]>();
    /// <summary>
    /// allList index 4. It holds 12 arrays, from countryArray0 and countryArray13 to
    /// countryArray23.
    /// </summary>
    private List<string[]> ShanXiSheng = new List<string[]>();
    /// <summary>
    /// allList index 5. It holds 13 arrays, so cityNum runs from 0 to 12.
    /// </summary>
    private List<string[]> NeiMengGu = new List<string[]>();
    /// <summary>
    /// allList index 6. It holds 15 arrays, so cityNum runs from 0 to 14.
    /// </summary>
    private List<string[]> LiaoNing = new List<string[]>();
    /// <summary>
    /// allList index 7. It holds 10 arrays: countryArray0 and then countryArray50 to
    /// countryArray58.
    /// </summary>
    private List<string[]> JL = new List<string[]>();
    /// <summary>
    /// allList index 8. It holds 14 arrays, so cityNum runs from 0 to 13.
    /// </summary>
    private List<string[]> HeiLongJiang = new List<string[]>();
    private List<string[]> ShangHai = new List<string[]>();
    /// <summary>
    /// allList index 10. It holds 14 arrays, so cityNum runs from 0 to 13.
    /// </summary>
    private List<string[]> JiangSu = new List<string[]>();
    /// <summary>
    /// allList index 11. It holds 12 arrays, so cityNum runs from 0 to 11.
    /// </summary>
    private List<string[]> ZheJiang = new List<string[]>();
    /// <summary>
    /// allList index 12. It holds 17 arrays, so cityNum runs from 0 to 16.
    /// </summary>
    private List<string[]> AnHui = new List<string[]>();
    /// <summary>
    /// allList index 13. It holds 10 arrays, so cityNum runs from 0 to 9.
    /// </summary>
    private List<string[]> FuJian = new List<string[]>();
    /// <summary>
    /// allList index 14. It holds 12 arrays, so cityNum runs from 0 to 11.
    /// </summary>
    private List<string[]> JiangXi = new List<string[]>();
    /// <summary>
    /// allList index 15. It holds 18 arrays, so cityNum runs from 0 to 17.
    /// </summary>
    private List<string[]> ShanDong = new List<string[]>();
    /// <summary>
    /// allList index 16. It holds 19 arrays, and the last one, at cityNum 18, has only empty
    /// strings, so it shows three blank labels.
    /// </summary>
    private List<string[]> HeNan = new List<string[]>();
    /// <summary>
    /// allList index 17. It holds 18 arrays, and cityNum 14 to 17 point at arrays of four empty
    /// strings.
    /// </summary>
    private List<string[]> HuBei = new List<string[]>();
    /// <summary>
    /// allList index 18. It holds 15 arrays, so cityNum runs from 0 to 14.
    /// </summary>
    private List<string[]> HuNan = new List<string[]>();
    /// <summary>
    /// allList index 19. It holds 22 arrays, and cityNum 17 and 18 point at arrays of four empty
    /// strings.
    /// </summary>
    private List<string[]> GuangDong = new List<string[]>();
    /// <summary>
    /// allList index 20. It holds 15 arrays, so cityNum runs from 0 to 14.
    /// </summary>
    private List<string[]> GuangXi = new List<string[]>();
    /// <summary>
    /// allList index 21. It holds 20 entries: the placeholder, one array of names, and then the
    /// same three-empty-string array 18 times, at cityNum 2 to 19.
    /// </summary>
    private List<string[]> HaiNanSheng = new List<string[]>();
    private List<string[]> ChongQing = new List<string[]>();
    /// <summary>
    /// allList index 23. It holds 22 arrays, so cityNum runs from 0 to 21.
    /// </summary>
    private List<string[]> SiChuan = new List<string[]>();
    /// <summary>
    /// allList index 24. It holds 10 arrays, so cityNum runs from 0 to 9.
    /// </summary>
    private List<string[]> GuiZhou = new List<string[]>();
    /// <summary>
    /// allList index 25. It holds 17 arrays, so cityNum runs from 0 to 16.
    /// </summary>
    private List<string[]> YunNan = new List<string[]>();
    /// <summary>
    /// allList index 26. It holds 8 arrays, so cityNum runs from 0 to 7.
    /// </summary>
    private List<string[]> XiZang = new List<string[]>();
    /// <summary>
    /// allList index 27. It holds 11 arrays, so cityNum runs from 0 to 10.
    /// </summary>
    private List<string[]> ShanXi = new List<string[]>();
    /// <summary>
    /// allList index 28. It holds 15 arrays, and the one at cityNum 2 holds three "--" entries.
    /// </summary>
    private List<string[]> GanSu = new List<string[]>();
    /// <summary>
    /// allList index 29. It holds 9 arrays, so cityNum runs from 0 to 8.
    /// </summary>
    private List<string[]> QingHai = new List<string[]>();
    /// <summary>
    /// allList index 30. It holds 6 arrays, so cityNum runs from 0 to 5.
    /// </summary>
    private List<string[]> NingXia = new List<string[]>();
    /// <summary>
    /// allList index 31. It holds 20 arrays, and cityNum 15 to 19 point at arrays of four empty
    /// strings.
    /// </summary>
    private List<string[]> XinJiang = new List<string[]>();
    private List<string[]> TaiWan = new List<string[]>();
    private List<string[]> XiangGang = new List<string[]>();
    private List<string[]> AoMen = new List<string[]>();

    /// <summary>
    /// Unity runs Awake on the objects loaded with a scene before it runs any Start. The table and
    /// the window indices are therefore ready when Start first draws, and other scripts can read
    /// instance from their own Start.
    /// </summary>
    void Awake()
    {
        // Set first, so instance is available even though the table is built after it in this
        // method.
        instance = this;
        t1 = 0;
        t2 = 1;
        // Window at the start of an array: "--" in the top label and the first name in the centre,
        // for the arrays that open with "--".
        t3 = 2;

        // Must run before Start, because the ShowCountryName call in Start indexes allList. An
        // empty allList would make that read go out of range.
        AddCountryToCityToProvince();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The centre label uses the colour in the field named highlight, and the two side labels use
        // mohu, whose alpha of 125 out of 255 draws them partly see-through.
        text1.color = mohu;
        text2.color = highlight;
        text3.color = mohu;

        // Uses provinceNum and cityNum as they stand when Start runs, together with the window 0,
        // 1, 2 set in Awake.
        ShowCountryName();

        // The method name is passed as a string, so renaming CatchUpDragStart without changing this literal
        // stops the repeat with no compile error. The 0.05 s period sets how often the drag
        // reference point is refreshed and so how fast a long drag scrolls.
        InvokeRepeating("CatchUpDragStart", 0, 0.05f);
    }

    /// <summary>
    /// Builds every array as a local, adds each one to its list in the order that fixes its
    /// cityNum, and finally adds the 35 lists to allList in the order that fixes provinceNum. It
    /// runs once, from Awake, and a second call would append a second copy of every entry.
    /// </summary>
    void AddCountryToCityToProvince()
    {
        // countryArray0 is the three-entry array placed first in Firstfull and in every filled
        // list, so cityNum 0 shows "--" in the top label and blanks below it. All those lists
        // share this one array object, so changing one of its entries would change every list that
        // holds it.
        string[] countryArray0 = new string[3] { "--", "", "" };
        // Firstfull, at allList index 0, holds only this array, so provinceNum 0 works only with
        // cityNum 0.
        Firstfull.Add(countryArray0);

        // The size in brackets must equal the number of initializers, or the code does not
        // compile, so adding or removing a name means changing the size too. These arrays begin
        // with "--" and most end with an empty string, so the window shows "--" above the first
        // name and a blank under the last.
        string[] countryArray1 = new string[25] { "--", "长安区", "桥东区", "桥西区", "新华区", "井陉矿区", "裕华区", "井陉县", "正定县", "栾城县", "行唐县", "灵寿县", "高邑县", "深泽县", "赞皇县", "无极县", "平山县", "元氏县", "赵县", "辛集市", "藁城市", "晋州市", "新乐市", "鹿泉市", "" };
        string[] countryArray2 = new string[16] { "--", "路南区", "路北区", "古冶区", "开平区", "丰南区", "丰润区", "曹妃甸区", "滦县", "滦南县", "乐亭县", "迁西县", "玉田县", "遵化市", "迁安市", "" };
        string[] countryArray3 = new string[9] { "--", "海港区", "山海关区", "北戴河区", "青龙满族自治县", "昌黎县", "抚宁县", "卢龙县", "" };
        string[] countryArray4 = new string[21] { "--", "邯山区", "丛台区", "复兴区", "峰峰矿区", "邯郸县", "临漳县", "成安县", "大名县", "涉县", "磁县", "肥乡县", "永年县", "邱县", "鸡泽县", "广平县", "馆陶县", "魏县", "曲周县", "武安市", "" };
        string[] countryArray6 = new string[21] { "--", "桥东区", "桥西区", "邢台县", "临城县", "内丘县", "柏乡县", "隆尧县", "任县", "南和县", "宁晋县", "巨鹿县", "新河县", "广宗县", "平乡县", "威县", "清河县", "临西县", "南宫市", "沙河市", "" };
        string[] countryArray7 = new string[26] { "--", "新市区", "北市区", "南市区", "满城县", "清苑县", "涞水县", "阜平县", "徐水县", "定兴县", "唐县", "高阳县", "容城县", "涞源县", "望都县", "安新县", "易县", "曲阳县", "蠡县", "顺平县", "博野县", "涿州市", "定州市", "安国市", "高碑店市", "" };
        string[] countryArray8 = new string[19] { "--", "桥东区", "桥西区", "宣化区", "下花园区", "宣化县", "张北县", "康保县", "沽源县", "尚义县", "蔚县", "阳原县", "怀安县", "万全县", "怀来县", "涿鹿县", "赤城县", "崇礼县", "" };
        string[] countryArray9 = new string[13] { "--", "双桥区", "双滦区", "鹰手营子矿区", "承德县", "兴隆县", "平泉县", "滦平县", "隆化县", "丰宁满族自治县", "宽城满族自治县", "围场满族蒙古族自治县", "" };
        string[] countryArray10 = new string[18] { "--", "新华区", "运河区", "沧县", "青县", "东光县", "海兴县", "盐山县", "肃宁县", "南皮县", "吴桥县", "献县", "孟村回族自治县", "泊头市", "任丘市", "黄骅市", "河间市", "" };
        string[] countryArray11 = new string[12] { "--", "安次区", "广阳区", "固安县", "永清县", "香河县", "大城县", "文安县", "大厂回族自治", "霸州市", "三河市", "" };
        string[] countryArray12 = new string[13] { "--", "桃城区", "枣强县", "武邑县", "武强县", "饶阳县", "安平县", "故城县", "景县", "阜城县", "冀州市", "深州市", "" };

        // The order of these Add calls sets cityNum: countryArray0 is 0, countryArray1 is 1 and
        // countryArray12 is 11. Moving one line shifts every later index.
        HeBei.Add(countryArray0);
        HeBei.Add(countryArray1);
        HeBei.Add(countryArray2);
        HeBei.Add(countryArray3);
        HeBei.Add(countryArray4);
        HeBei.Add(countryArray6);
        HeBei.Add(countryArray7);
        HeBei.Add(countryArray8);
        HeBei.Add(countryArray9);
        HeBei.Add(countryArray10);
        HeBei.Add(countryArray11);
        HeBei.Add(countryArray12);

        string[] countryArray13 = new string[12] { "--", "小店区", "迎泽区", "杏花岭区", "尖草坪区", "万柏林区", "晋源区", "清徐县", "阳曲县", "娄烦县", "古交市", "" };
        string[] countryArray14 = new string[13] { "--", "城区", "矿区", "南郊区", "新荣区", "阳高县", "天镇县", "广灵县", "灵丘县", "浑源县", "左云县", "大同县", "" };
        string[] countryArray15 = new string[7] { "--", "城区", "矿区", "郊区", "平定县", "盂县", "" };
        string[] countryArray16 = new string[15] { "--", "城区", "郊区", "长治县", "襄垣县", "屯留县", "平顺县", "黎城县", "壶关县", "长子县", "武乡县", "沁县", "沁源县", "潞城市", "" };

        string[] countryArray17 = new string[8] { "--", "城区", "沁水县", "阳城县", "陵川县", "泽州县", "高平市", "" };
        string[] countryArray18 = new string[8] { "--", "朔城区", "平鲁区", "山阴县", "应县", "右玉县", "怀仁县", "" };
        string[] countryArray19 = new string[13] { "--", "榆次区", "榆社县", "左权县", "和顺县", "昔阳县", "寿阳县", "太谷县", "祁县", "平遥县", "灵石县", "介休市", "" };
        string[] countryArray20 = new string[15] { "--", "盐湖区", "临猗县", "万荣县", "闻喜县", "稷山县", "新绛县", "绛县", "垣曲县", "夏县", "平陆县", "芮城县", "永济市", "河津市", "" };
        string[] countryArray21 = new string[16] { "--", "忻府区", "定襄县", "五台县", "代县", "繁峙县", "宁武县", "静乐县", "神池县", "五寨县", "岢岚县", "河曲县", "保德县", "偏关县", "原平市", "" };
        string[] countryArray22 = new string[19] { "--", "尧都区", "曲沃县", "翼城县", "襄汾县", "洪洞县", "古县", "安泽县", "浮山县", "吉县", "乡宁县", "大宁县", "隰县", "永和县", "蒲县", "汾西县", "侯马市", "霍州市", "" };
        string[] countryArray23 = new string[15] { "--", "离石区", "文水县", "交城县", "兴县", "临县", "柳林县", "石楼县", "岚县", "方山县", "中阳县", "交口县", "孝义市", "汾阳市", "" };



        // The same pattern continues: countryArray13 becomes cityNum 1 and countryArray23 becomes
        // cityNum 11 of this list.
        ShanXiSheng.Add(countryArray0);
        ShanXiSheng.Add(countryArray13);
        ShanXiSheng.Add(countryArray14);
        ShanXiSheng.Add(countryArray15);
        ShanXiSheng.Add(countryArray16);
        ShanXiSheng.Add(countryArray17);
        ShanXiSheng.Add(countryArray18);
        ShanXiSheng.Add(countryArray19);
        ShanXiSheng.Add(countryArray20);
        ShanXiSheng.Add(countryArray21);
        ShanXiSheng.Add(countryArray22);
        ShanXiSheng.Add(countryArray23);



        string[] countryArray24 = new string[11] { "--", "新城区", "回民区", "玉泉区", "赛罕区", "土默特左旗", "托克托县", "和林格尔县", "清水河县", "武川县", "" };
        string[] countryArray25 = new string[11] { "--", "东河区", "昆都仑区", "青山区", "石拐区", "白云鄂博矿区", "九原区", "土默特右旗", "固阳县", "达尔罕茂明安联合旗", "" };
        string[] countryArray26 = new string[5] { "--", "海勃湾区", "海南区", "乌达区", "" };
        string[] countryArray27 = new string[14] { "--", "红山区", "元宝山区", "松山区", "阿鲁科尔沁旗", "巴林左旗", "巴林右旗", "林西县", "克什克腾旗", "翁牛特旗", "喀喇沁旗", "宁城县", "敖汉旗", "" };
        string[] countryArray28 = new string[10] { "--", "科尔沁区", "科尔沁左翼中旗", "科尔沁左翼后旗", "开鲁县", "库伦旗", "奈曼旗", "扎鲁特旗", "霍林郭勒市", "" };
        string[] countryArray29 = new string[10] { "--", "东胜区", "达拉特旗", "准格尔旗", "鄂托克前旗", "鄂托克旗", "杭锦旗", "乌审旗", "伊金霍洛旗", "" };
        string[] countryArray30 = new string[15] { "--", "海拉尔区", "阿荣旗", "莫力达瓦达斡尔族自治旗", "鄂伦春自治旗", "鄂温克族自治旗", "陈巴尔虎旗", "新巴尔虎左旗", "新巴尔虎右旗", "满洲里市", "牙克石市", "扎兰屯市", "额尔古纳市", "根河市", "" };
        string[] countryArray31 = new string[9] { "--", "临河区", "五原县", "磴口县", "乌拉特前旗", "乌拉特中旗", "乌拉特后旗", "杭锦后旗", "" };
        string[] countryArray32 = new string[13] { "--", "集宁区", "卓资县", "化德县", "商都县", "兴和县", "凉城县", "察哈尔右翼前旗", "察哈尔右翼中旗", "察哈尔右翼后旗", "四子王旗", "丰镇市", "" };
        string[] countryArray33 = new string[8] { "--", "乌兰浩特市", "阿尔山市", "科尔沁右翼前旗", "科尔沁右翼中旗", "扎赉特旗", "突泉县", "" };
        string[] countryArray34 = new string[14] { "--", "二连浩特市", "锡林浩特市", "阿巴嘎旗", "苏尼特左旗", "苏尼特右旗", "东乌珠穆沁旗", "西乌珠穆沁旗", "太仆寺旗", "镶黄旗", "正镶白旗", "正蓝旗", "多伦县", "" };
        string[] countryArray35 = new string[5] { "--", "阿拉善左旗", "阿拉善右旗", "额济纳旗", "" };

        // countryArray24 to countryArray35 become cityNum 1 to 12 here.
        NeiMengGu.Add(countryArray0);
        NeiMengGu.Add(countryArray24);
        NeiMengGu.Add(countryArray25);
        NeiMengGu.Add(countryArray26);
        NeiMengGu.Add(countryArray27);
        NeiMengGu.Add(countryArray28);
        NeiMengGu.Add(countryArray29);
        NeiMengGu.Add(countryArray30);
        NeiMengGu.Add(countryArray31);
        NeiMengGu.Add(countryArray32);
        NeiMengGu.Add(countryArray33);
        NeiMengGu.Add(countryArray34);
        NeiMengGu.Add(countryArray35);

        string[] countryArray36 = new string[15] { "--", "和平区", "沈河区", "大东区", "皇姑区", "铁西区", "苏家屯区", "东陵区", "沈北新区", "于洪区", "辽中县", "康平县", "法库县", "新民市", "" };
        string[] countryArray37 = new string[12] { "--", "中山区", "西岗区", "沙河口区", "甘井子区", "旅顺口区", "金州区", "长海县", "瓦房店市", "普兰店市", "庄河市", "" };
        string[] countryArray38 = new string[9] { "--", "铁东区", "铁西区", "立山区", "千山区", "台安县", "岫岩满族自治县", "海城市", "" };
        string[] countryArray39 = new string[9] { "--", "新抚区", "东洲区", "望花区", "顺城区", "抚顺县", "新宾满族自治县", "青原满族自治县", "" };
        string[] countryArray40 = new string[8] { "--", "平山区", "溪湖区", "明山区", "南芬区", "本溪满族自治县", "桓仁满族自治县", "" };
        string[] countryArray41 = new string[8] { "--", "元宝区", "振兴区", "振安区", "宽甸满族自治县", "东港市", "凤城市", "" };
        string[] countryArray42 = new string[9] { "--", "古塔区", "凌河区", "太和区", "黑山县", "义县", "凌海市", "北镇市", "" };
        string[] countryArray43 = new string[8] { "--", "站前区", "西市区", "鲅鱼圈区", "老边区", "盖州市", "大石桥市", "" };
        string[] countryArray44 = new string[9] { "--", "海州区", "新邱区", "太平区", "清河门区", "细河区", "阜新蒙古族自治县", "彰武县", "" };
        string[] countryArray45 = new string[9] { "--", "白塔区", "文圣区", "宏伟区", "弓长岭区", "太子河区", "辽阳县", "灯塔市", "" };
        string[] countryArray46 = new string[6] { "--", "双台子区", "兴隆台区", "大洼县", "盘山县", "" };
        string[] countryArray47 = new string[9] { "--", "银州区", "清河区", "铁岭县", "西丰县", "昌图县", "调兵山市", "开原市", "" };
        string[] countryArray48 = new string[9] { "--", "双塔区", "龙城区", "朝阳县", "建平县", "喀喇沁左翼蒙古族自治县", "北票市", "凌源市", "" };
        string[] countryArray49 = new string[8] { "--", "连山区", "龙港区", "南票区", "绥中县", "建昌县", "兴城市", "" };

        // countryArray36 to countryArray49 become cityNum 1 to 14 here.
        LiaoNing.Add(countryArray0);
        LiaoNing.Add(countryArray36);
        LiaoNing.Add(countryArray37);
        LiaoNing.Add(countryArray38);
        LiaoNing.Add(countryArray39);
        LiaoNing.Add(countryArray40);
        LiaoNing.Add(countryArray41);
        LiaoNing.Add(countryArray42);
        LiaoNing.Add(countryArray43);
        LiaoNing.Add(countryArray44);
        LiaoNing.Add(countryArray45);
        LiaoNing.Add(countryArray46);
        LiaoNing.Add(countryArray47);
        LiaoNing.Add(countryArray48);
        LiaoNing.Add(countryArray49);

        string[] countryArray50 = new string[12] { "--", "南关区", "宽城区", "朝阳区", "二道区", "绿园区", "双阳区", "农安县", "九台市", "榆树市", "德惠市", "" };
        string[] countryArray51 = new string[11] { "--", "昌邑区", "龙潭区", "船营区", "丰满区", "永吉县", "蛟河市", "桦甸市", "舒兰市", "磐石市", "" };
        string[] countryArray52 = new string[8] { "--", "铁西区", "铁东区", "梨树县", "伊通满族自治县", "公主岭市", "双辽市", "" };
        string[] countryArray53 = new string[6] { "--", "龙山区", "西安区", "东丰县", "东辽县", "" };
        string[] countryArray54 = new string[9] { "--", "东昌区", "二道江区", "通化县", "辉南县", "柳河县", "梅河口市", "集安市", "" };
        string[] countryArray55 = new string[8] { "--", "八道江区", "江源区", "抚松县", "靖宇县", "长白朝鲜自治县", "临江市", "" };
        string[] countryArray56 = new string[7] { "--", "宁江区", "前郭尔罗斯蒙古族自治县", "长岭县", "乾安县", "扶余县", "" };
        string[] countryArray57 = new string[7] { "--", "洮北区", "镇赉县", "通榆县", "洮南市", "大安市", "" };
        string[] countryArray58 = new string[10] { "--", "延吉市", "图们市", "敦化市", "珲春市", "龙井市", "和龙市", "汪清县", "安图县", "" };

        // cityNum 1 to 9 of JL map to countryArray50 to countryArray58.
        JL.Add(countryArray0);
        JL.Add(countryArray50);
        JL.Add(countryArray51);
        JL.Add(countryArray52);
        JL.Add(countryArray53);
        JL.Add(countryArray54);
        JL.Add(countryArray55);
        JL.Add(countryArray56);
        JL.Add(countryArray57);
        JL.Add(countryArray58);


        string[] countryArray59 = new string[20] { "--", "道里区", "南岗区", "道外区", "平房区", "松北区", "香坊区", "呼兰区", "阿城区", "依兰县", "方正县", "宾县", "巴彦县", "木兰县", "通河县", "延寿县", "双城市", "尚志市", "五常市", "" };
        string[] countryArray60 = new string[18] { "--", "龙沙区", "建华区", "铁锋区", "昂昂溪区", "富拉尔基区", "碾子山区", "梅里斯达斡尔族区", "龙江县", "依安县", "泰来县", "甘南县", "富裕县", "克山县", "克东县", "拜泉县", "讷河市", "" };
        string[] countryArray61 = new string[11] { "--", "鸡冠区", "恒山区", "滴道区", "梨树区", "城子河区", "麻山区", "鸡东县", "虎林市", "密山市", "" };
        string[] countryArray62 = new string[10] { "--", "向阳区", "工农区", "南山区", "兴安区", "东山区", "兴山区", "萝北县", "绥滨县", "" };
        string[] countryArray63 = new string[10] { "--", "尖山区", "岭东区", "四方台区", "宝山区", "集贤县", "友谊县", "宝清县", "饶河县", "" };
        string[] countryArray64 = new string[10] { "--", "萨尔图区", "龙凤区", "让胡路区", "红岗区", "大同区", "肇州县", "肇源县", "林甸县", "杜尔伯特蒙古族自治县" };
        string[] countryArray65 = new string[19] { "--", "伊春区", "南岔区", "友好区", "西林区", "翠峦区", "新青区", "美溪区", "金山屯区", "五营区", "乌马河区", "汤旺河区", "带岭区", "乌伊岭区", "红星区", "上甘岭区", "嘉荫县", "铁力市", "" };
        string[] countryArray66 = new string[12] { "--", "向阳区", "前进区", "东风区", "郊区", "桦南县", "桦川县", "汤原县", "抚远县", "同江市", "富锦市", "" };
        string[] countryArray67 = new string[6] { "--", "新兴区", "桃山区", "茄子河区", "勃利县", "" };
        string[] countryArray68 = new string[12] { "--", "东安区", "阳明区", "爱民区", "西安区", "东宁县", "林口县", "绥芬河市", "海林市", "宁安市", "穆棱市", "" };
        string[] countryArray69 = new string[8] { "--", "爱辉区", "嫩江县", "逊克县", "孙吴县", "北安市", "五大连池市", "" };
        string[] countryArray70 = new string[12] { "--", "北林区", "望奎县", "兰西县", "青冈县", "庆安县", "明水县", "绥棱县", "安达市", "肇东市", "海伦市", "" };
        string[] countryArray71 = new string[5] { "--", "呼玛县", "塔河县", "漠河县", "" };

        // countryArray59 to countryArray71 become cityNum 1 to 13 here.
        HeiLongJiang.Add(countryArray0);
        HeiLongJiang.Add(countryArray59);
        HeiLongJiang.Add(countryArray60);
        HeiLongJiang.Add(countryArray61);
        HeiLongJiang.Add(countryArray62);
        HeiLongJiang.Add(countryArray63);
        HeiLongJiang.Add(countryArray64);
        HeiLongJiang.Add(countryArray65);
        HeiLongJiang.Add(countryArray66);
        HeiLongJiang.Add(countryArray67);
        HeiLongJiang.Add(countryArray68);
        HeiLongJiang.Add(countryArray69);
        HeiLongJiang.Add(countryArray70);
        HeiLongJiang.Add(countryArray71);

        string[] countryArray72 = new string[15] { "--", "玄武区", "白下区", "秦淮区", "建邺区", "鼓楼区", "下关区", "浦口区", "栖霞区", "雨花台区", "江宁区", "六合区", "溧水县", "高淳县", "" };
        string[] countryArray73 = new string[10] { "--", "崇安区", "南长区", "北塘区", "锡山区", "惠山区", "滨湖区", "江阴市", "宜兴市", "" };
        string[] countryArray74 = new string[13] { "--", "鼓楼区", "云龙区", "九里区", "贾汪区", "泉山区", "丰县", "沛县", "铜山县", "睢宁县", "新沂市", "邳州市", "" };
        string[] countryArray75 = new string[9] { "--", "天宁区", "钟楼区", "戚墅堰区", "新北区", "武进区", "溧阳市", "金坛市", "" };
        string[] countryArray76 = new string[11] { "--", "姑苏区", "虎丘区", "吴中区", "相城区", "吴江区", "常熟市", "张家港市", "昆山市", "太仓市", "" };
        string[] countryArray77 = new string[10] { "--", "崇川区", "港闸区", "海安县", "如东县", "启东市", "如皋市", "通州市", "海门市", "" };
        string[] countryArray78 = new string[9] { "--", "连云区", "新浦区", "海州区", "赣榆县", "东海县", "灌云县", "灌南县", "" };
        string[] countryArray79 = new string[10] { "--", "清河区", "淮安区", "淮阴区", "清浦区", "涟水县", "洪泽县", "盱眙县", "金湖县", "" };
        string[] countryArray80 = new string[11] { "--", "亭湖区", "盐都区", "响水县", "滨海县", "阜宁县", "射阳县", "建湖县", "东台市", "大丰市", "" };
        string[] countryArray81 = new string[9] { "--", "广陵区", "邗江区", "维扬区", "宝应县", "仪征市", "高邮市", "江都市", "" };
        string[] countryArray82 = new string[8] { "--", "京口区", "润州区", "丹徒区", "丹阳市", "扬中市", "句容市", "" };
        string[] countryArray83 = new string[8] { "--", "海陵区", "高港区", "兴化市", "靖江市", "泰兴市", "姜堰市", "" };
        string[] countryArray84 = new string[7] { "--", "宿城区", "宿豫区", "沭阳县", "泗阳县", "泗洪县", "" };

        // countryArray72 to countryArray84 become cityNum 1 to 13 here.
        JiangSu.Add(countryArray0);
        JiangSu.Add(countryArray72);
        JiangSu.Add(countryArray73);
        JiangSu.Add(countryArray74);
        JiangSu.Add(countryArray75);
        JiangSu.Add(countryArray76);
        JiangSu.Add(countryArray77);
        JiangSu.Add(countryArray78);
        JiangSu.Add(countryArray79);
        JiangSu.Add(countryArray80);
        JiangSu.Add(countryArray81);
        JiangSu.Add(countryArray82);
        JiangSu.Add(countryArray83);
        JiangSu.Add(countryArray84);

        string[] countryArray85 = new string[15] { "--", "上城区", "下城区", "江干区", "拱墅区", "西湖区", "滨江区", "萧山区", "余杭区", "桐庐县", "淳安县", "建德市", "富阳市", "临安市", "" };
        string[] countryArray86 = new string[13] { "--", "海曙区", "江东区", "江北区", "北仑区", "镇海区", "鄞州区", "象山县", "宁海县", "余姚市", "慈溪市", "奉化市", "" };
        string[] countryArray87 = new string[13] { "--", "鹿城区", "龙湾区", "瓯海区", "洞头县", "永嘉县", "平阳县", "苍南县", "文成县", "泰顺县", "瑞安市", "乐清市", "" };
        string[] countryArray88 = new string[9] { "--", "南湖区", "秀洲区", "嘉善县", "海盐县", "海宁市", "平湖市", "桐乡市", "" };
        string[] countryArray89 = new string[7] { "--", "吴兴区", "南浔区", "德清县", "长兴县", "安吉县", "" };
        string[] countryArray90 = new string[8] { "--", "越城区", "绍兴县", "新昌县", "诸暨市", "上虞市", "嵊州市", "" };
        string[] countryArray91 = new string[11] { "--", "婺城区", "金东区", "武义县", "浦江县", "磐安县", "兰溪市", "义乌市", "东阳市", "永康市", "" };
        string[] countryArray92 = new string[8] { "--", "柯城区", "衢江区", "常山县", "开化县", "龙游县", "江山市", "" };
        string[] countryArray93 = new string[6] { "--", "定海区", "普陀区", "岱山县", "嵊泗县", "" };
        string[] countryArray94 = new string[11] { "--", "椒江区", "黄岩区", "路桥区", "玉环县", "三门县", "天台县", "仙居县", "温岭市", "临海市", "" };
        string[] countryArray95 = new string[11] { "--", "莲都区", "青田县", "缙云县", "遂昌县", "松阳县", "云和县", "庆元县", "景宁畲族自治县", "龙泉市", "" };
        ZheJiang.Add(countryArray0);
        ZheJiang.Add(countryArray85);
        ZheJiang.Add(countryArray86);
        ZheJiang.Add(countryArray87);
        ZheJiang.Add(countryArray88);
        ZheJiang.Add(countryArray89);
        ZheJiang.Add(countryArray90);
        ZheJiang.Add(countryArray91);
        ZheJiang.Add(countryArray92);
        ZheJiang.Add(countryArray93);
        ZheJiang.Add(countryArray94);
        ZheJiang.Add(countryArray95);

        string[] countryArray96 = new string[11] { "--", "瑶海区", "庐阳区", "蜀山区", "包河区", "长丰县", "肥东县", "肥西县", "庐江县", "巢湖市", "" };
        string[] countryArray97 = new string[10] { "--", "镜湖区", "弋江区", "鸠江区", "三山区", "芜湖县", "繁昌县", "南陵县", "无为县", "" };
        string[] countryArray98 = new string[9] { "--", "龙子湖区", "蚌山区", "禹会区", "淮上区", "怀远县", "五河县", "固镇县", "" };
        string[] countryArray99 = new string[8] { "--", "大通区", "田家庵区", "谢家集区", "八公山区", "潘集区", "凤台县", "" };
        string[] countryArray100 = new string[8] { "--", "花山区", "雨山区", "博望区", "当涂县", "含山县", "和县", "" };
        string[] countryArray101 = new string[6] { "--", "杜集区", "相山区", "烈山区", "濉溪县", "" };
        string[] countryArray102 = new string[6] { "--", "铜官山区", "狮子山区", "郊区", "铜陵县", "" };
        string[] countryArray103 = new string[13] { "--", "迎江区", "大观区", "宜秀区", "怀宁县", "枞阳县", "潜山县", "太湖县", "宿松县", "望江县", "岳西县", "桐城市", "" };
        string[] countryArray104 = new string[9] { "--", "屯溪区", "黄山区", "徽州区", "歙县", "休宁县", "黟县", "祁门县", "" };
        string[] countryArray105 = new string[10] { "--", "琅琊区", "南谯区", "来安县", "全椒县", "定远县", "凤阳县", "天长市", "明光市", "" };
        string[] countryArray106 = new string[10] { "--", "颍州区", "颍东区", "颍泉区", "临泉县", "太和县", "阜南县", "颍上县", "界首市", "" };
        string[] countryArray107 = new string[7] { "--", "埇桥区", "砀山县", "萧县", "灵璧县", "泗县", "" };
        string[] countryArray108 = new string[9] { "--", "金安区", "裕安区", "寿县", "霍邱县", "舒城县", "金寨县", "霍山县", "" };
        string[] countryArray109 = new string[6] { "--", "谯城区", "涡阳区", "蒙城县", "利辛县", "" };
        string[] countryArray110 = new string[6] { "--", "贵池区", "东至县", "石台县", "青阳县", "" };
        string[] countryArray111 = new string[9] { "--", "宣州区", "郎溪县", "广德县", "泾县", "绩溪县", "旌德县", "宁国市", "" };


        // countryArray96 to countryArray111 become cityNum 1 to 16 here.
        AnHui.Add(countryArray0);
        AnHui.Add(countryArray96);
        AnHui.Add(countryArray97);
        AnHui.Add(countryArray98);
        AnHui.Add(countryArray99);
        AnHui.Add(countryArray100);
        AnHui.Add(countryArray101);
        AnHui.Add(countryArray102);
        AnHui.Add(countryArray103);
        AnHui.Add(countryArray104);
        AnHui.Add(countryArray105);
        AnHui.Add(countryArray106);
        AnHui.Add(countryArray107);
        AnHui.Add(countryArray108);
        AnHui.Add(countryArray109);
        AnHui.Add(countryArray110);
        AnHui.Add(countryArray111);

        string[] countryArray112 = new string[15] { "--", "鼓楼区", "台江区", "仓山区", "马尾区", "晋安区", "闽侯县", "连江县", "罗源县", "闽清县", "永泰县", "平潭县", "福清市", "长乐市", "" };
        string[] countryArray113 = new string[8] { "--", "思明区", "海沧区", "湖里区", "集美区", "同安区", "翔安区", "" };
        string[] countryArray114 = new string[7] { "--", "城厢区", "涵江区", "荔城区", "秀屿区", "仙游县", "" };
        string[] countryArray115 = new string[14] { "--", "梅列区", "三元区", "明溪县", "清流县", "宁化县", "大田县", "尤溪县", "沙县", "将乐县", "泰安县", "建宁县", "永安市", "" };
        string[] countryArray116 = new string[14] { "--", "鲤城区", "丰泽区", "洛江区", "泉港区", "惠安县", "安溪县", "永春县", "德化县", "金门县", "石狮市", "晋江市", "南安市", "" };
        string[] countryArray117 = new string[13] { "--", "芗城区", "龙文区", "云霄县", "漳浦县", "诏安县", "长泰县", "东山县", "南靖县", "平和县", "华安县", "龙海市", "" };
        string[] countryArray118 = new string[12] { "--", "延平区", "顺昌县", "浦城县", "光泽县", "松溪县", "政和县", "邵武市", "武夷山市", "建瓯市", "建阳市", "" };
        string[] countryArray119 = new string[9] { "--", "新罗区", "长汀县", "永定县", "上杭县", "武平县", "连城县", "漳平市", "" };
        string[] countryArray120 = new string[11] { "--", "蕉城区", "霞浦县", "古田县", "屏南县", "寿宁县", "周宁县", "柘荣县", "福安市", "福鼎市", "" };

        // countryArray112 to countryArray120 become cityNum 1 to 9 here.
        FuJian.Add(countryArray0);
        FuJian.Add(countryArray112);
        FuJian.Add(countryArray113);
        FuJian.Add(countryArray114);
        FuJian.Add(countryArray115);
        FuJian.Add(countryArray116);
        FuJian.Add(countryArray117);
        FuJian.Add(countryArray118);
        FuJian.Add(countryArray119);
        FuJian.Add(countryArray120);


        string[] countryArray121 = new string[11] { "--", "东湖区", "西湖区", "青云谱区", "湾里区", "青山湖区", "南昌县", "新建县", "安义县", "进贤县", "" };
        string[] countryArray122 = new string[6] { "--", "昌江区", "珠山区", "浮梁县", "乐平市", "" };
        string[] countryArray123 = new string[7] { "--", "安源区", "湘东区", "莲花县", "上栗县", "芦溪县", "" };
        string[] countryArray124 = new string[14] { "--", "庐山区", "浔阳区", "九江县", "武宁县", "修水县", "永修县", "德安县", "星子县", "都昌县", "湖口县", "彭泽县", "瑞昌市", "" };
        string[] countryArray125 = new string[4] { "--", "渝水区", "分宜县", "" };
        string[] countryArray126 = new string[5] { "--", "月湖区", "余江县", "贵溪市", "" };
        string[] countryArray127 = new string[20] { "--", "章贡区", "赣县", "信丰县", "大余县", "上犹县", "崇义县", "安远县", "龙南县", "定南县", "全南县", "宁都县", "于都县", "兴国县", "会昌县", "寻乌县", "石城县", "瑞金市", "南康市", "" };
        string[] countryArray128 = new string[15] { "--", "吉州区", "青原区", "吉安县", "吉水县", "峡江县", "新干线", "永丰县", "泰和县", "遂川县", "万安县", "安福县", "永新县", "井冈山市", "" };
        string[] countryArray129 = new string[12] { "--", "袁州区", "奉新县", "万载县", "上高县", "宜丰县", "靖安县", "铜鼓县", "丰城市", "樟树市", "高安市", "" };
        string[] countryArray130 = new string[13] { "--", "临川区", "南城县", "黎川县", "南丰县", "崇仁县", "乐安县", "宜黄县", "金溪县", "资溪县", "东乡县", "广昌县", "" };
        string[] countryArray131 = new string[13] { "--", "信州区", "上饶县", "广丰县", "玉山县", "铅山县", "横峰县", "弋阳县", "鄱阳县", "万年县", "婺源县", "德兴市", "" };

        JiangXi.Add(countryArray0);
        JiangXi.Add(countryArray121);
        JiangXi.Add(countryArray122);
        JiangXi.Add(countryArray123);
        JiangXi.Add(countryArray124);
        JiangXi.Add(countryArray125);
        JiangXi.Add(countryArray126);
        JiangXi.Add(countryArray127);
        JiangXi.Add(countryArray128);
        JiangXi.Add(countryArray129);
        JiangXi.Add(countryArray130);
        JiangXi.Add(countryArray131);

        string[] countryArray132 = new string[12] { "--", "历下区", "市中区", "槐荫区", "天桥区", "历城区", "长清区", "平阴县", "济阳县", "商河县", "章丘市", "" };
        string[] countryArray133 = new string[14] { "--", "市南区", "市北区", "四方区", "黄岛区", "崂山区", "李沧区", "城阳区", "胶州市", "即墨市", "平度市", "胶南市", "莱西市", "" };
        string[] countryArray134 = new string[10] { "--", "淄川区", "张店区", "博山区", "临淄区", "周村区", "桓台县", "高青县", "沂源县", "" };
        string[] countryArray135 = new string[8] { "--", "市中区", "薛城区", "峄城区", "台儿庄区", "山亭区", "滕州市", "" };
        string[] countryArray136 = new string[7] { "--", "东营区", "河口区", "垦利县", "利津县", "广饶县", "" };
        string[] countryArray137 = new string[14] { "--", "芝罘区", "福山区", "牟平区", "莱山区", "长岛县", "龙口市", "莱阳市", "莱州市", "蓬莱市", "招远市", "栖霞市", "海阳市", "" };
        string[] countryArray138 = new string[14] { "--", "潍城区", "寒亭区", "坊子区", "奎文区", "临朐县", "昌乐县", "青州市", "诸城市", "寿光市", "安丘市", "高密市", "昌邑市", "" };
        string[] countryArray139 = new string[14] { "--", "市中区", "任城区", "微山县", "鱼台县", "金乡县", "嘉祥县", "汶上县", "泗水县", "梁山县", "曲阜市", "衮州市", "邹城市", "" };
        string[] countryArray140 = new string[8] { "--", "泰山区", "岱岳区", "宁阳县", "东平县", "新泰市", "肥城市", "" };
        string[] countryArray141 = new string[6] { "--", "环翠区", "文登市", "荣成市", "乳山市", "" };
        string[] countryArray142 = new string[6] { "--", "东港区", "岚山区", "五莲县", "莒县", "" };
        string[] countryArray143 = new string[4] { "--", "莱城区", "钢城区", "" };
        string[] countryArray144 = new string[14] { "--", "兰山区", "罗庄区", "河东区", "沂南县", "郯城县", "沂水县", "苍山县", "费县", "平邑县", "莒南县", "蒙阴县", "临沭县", "" };
        string[] countryArray145 = new string[13] { "--", "德城区", "陵县", "宁津县", "庆云县", "临邑县", "齐河县", "平原县", "夏津县", "武城县", "乐陵市", "禹城市", "" };
        string[] countryArray146 = new string[10] { "--", "东昌府区", "阳谷县", "莘县", "茌平县", "东阿县", "冠县", "高唐县", "临清市", "" };
        string[] countryArray147 = new string[9] { "--", "滨城区", "惠民县", "阳信县", "无棣县", "沾化县", "博兴县", "邹平县", "" };
        string[] countryArray148 = new string[11] { "--", "牡丹区", "曹县", "单县", "成武县", "巨野县", "郓城县", "鄄城县", "定陶县", "东明县", "" };

        // countryArray132 to countryArray148 become cityNum 1 to 17 here.
        ShanDong.Add(countryArray0);
        ShanDong.Add(countryArray132);
        ShanDong.Add(countryArray133);
        ShanDong.Add(countryArray134);
        ShanDong.Add(countryArray135);
        ShanDong.Add(countryArray136);
        ShanDong.Add(countryArray137);
        ShanDong.Add(countryArray138);
        ShanDong.Add(countryArray139);
        ShanDong.Add(countryArray140);
        ShanDong.Add(countryArray141);
        ShanDong.Add(countryArray142);
        ShanDong.Add(countryArray143);
        ShanDong.Add(countryArray144);
        ShanDong.Add(countryArray145);
        ShanDong.Add(countryArray146);
        ShanDong.Add(countryArray147);
        ShanDong.Add(countryArray148);

        string[] countryArray149 = new string[13] { "--", "中原区", "二七区", "管城回族区", "金水区", "上街区", "惠济区", "巩义市", "荥阳市", "新密市", "新郑市", "登封市", "" };
        string[] countryArray150 = new string[12] { "--", "龙亭区", "顺河回族区", "鼓楼区", "禹王台区", "金明区", "杞县", "通许县", "尉氏县", "开封县", "兰考县", "" };
        string[] countryArray151 = new string[17] { "--", "老城区", "西工区", "瀍河回族区", "涧西区", "吉利区", "洛龙区", "孟津县", "新安县", "栾川县", "嵩县", "汝阳县", "宜阳县", "洛宁县", "伊川县", "偃师县", "" };
        string[] countryArray152 = new string[12] { "--", "新华区", "卫东区", "石龙区", "湛河区", "宝丰县", "叶县", "鲁山县", "郏县", "舞钢市", "汝州市", "" };
        string[] countryArray153 = new string[11] { "--", "文峰区", "北关区", "殷都区", "龙安区", "安阳县", "汤阴县", "滑县", "内黄县", "林州市", "" };
        string[] countryArray154 = new string[7] { "--", "鹤山区", "山城区", "淇滨区", "浚县", "淇县", "" };
        string[] countryArray155 = new string[14] { "--", "红旗区", "卫滨区", "凤泉区", "牧野区", "新乡县", "获嘉县", "原阳县", "延津县", "封丘县", "长垣县", "卫辉市", "辉县市", "" };
        string[] countryArray156 = new string[12] { "--", "解放区", "中站区", "马村区", "山阳区", "修武县", "博爱县", "武陟县", "温县", "沁阳市", "孟州市", "" };
        string[] countryArray157 = new string[8] { "--", "华龙区", "清丰县", "南乐县", "范县", "台前县", "濮阳县", "" };
        string[] countryArray158 = new string[8] { "--", "魏都区", "许昌县", "鄢陵县", "襄城县", "禹州市", "长葛市", "" };
        string[] countryArray159 = new string[7] { "--", "源汇区", "郾城区", "召陵区", "舞阳县", "临颍县", "" };
        string[] countryArray160 = new string[8] { "--", "湖滨区", "渑池县", "陕县", "卢氏县", "义马市", "灵宝市", "" };
        string[] countryArray161 = new string[15] { "--", "宛城区", "卧龙区", "南召县", "方城县", "西峡县", "镇平县", "内乡县", "淅川县", "社旗县", "唐河县", "新野县", "桐柏县", "邓州市", "" };
        string[] countryArray162 = new string[11] { "--", "梁园区", "睢阳区", "民权县", "睢县", "宁陵县", "柘城县", "虞城县", "夏邑县", "永城市", "" };
        string[] countryArray163 = new string[12] { "--", "浉河区", "平桥区", "罗山县", "光山县", "新县", "商城县", "固始县", "潢川县", "淮滨县", "息县", "" };
        string[] countryArray164 = new string[12] { "--", "川汇区", "扶沟县", "西华县", "商水县", "沈丘县", "郸城县", "淮阳县", "太康县", "鹿邑县", "项城市", "" };
        string[] countryArray165 = new string[12] { "--", "驿城区", "西平县", "上蔡县", "平舆县", "正阳县", "确山县", "泌阳县", "汝南县", "遂平县", "新蔡县", "" };
        // Holds four empty strings and no "--". The window can move across indices 0 to 3, but
        // every label stays blank.
        string[] countryArray166 = new string[4] { "", "", "", "" };

        HeNan.Add(countryArray0);
        HeNan.Add(countryArray149);
        HeNan.Add(countryArray150);
        HeNan.Add(countryArray151);
        HeNan.Add(countryArray152);
        HeNan.Add(countryArray153);
        HeNan.Add(countryArray154);
        HeNan.Add(countryArray155);
        HeNan.Add(countryArray156);
        HeNan.Add(countryArray157);
        HeNan.Add(countryArray158);
        HeNan.Add(countryArray159);
        HeNan.Add(countryArray160);
        HeNan.Add(countryArray161);
        HeNan.Add(countryArray162);
        HeNan.Add(countryArray163);
        HeNan.Add(countryArray164);
        HeNan.Add(countryArray165);
        // Added last, so it becomes cityNum 18 of this list.
        HeNan.Add(countryArray166);


        string[] countryArray167 = new string[15] { "--", "江岸区", "江汉区", "硚口区", "汉阳区", "武昌区", "青山区", "洪山区", "东西湖区", "汉南区", "蔡甸区", "江夏区", "黄陂区", "新洲区", "" };
        string[] countryArray168 = new string[8] { "--", "黄石港区", "西寨山区", "下陆区", "铁山区", "阳新县", "大冶市", "" };
        string[] countryArray169 = new string[10] { "--", "茅箭区", "张湾区", "郧县", "郧西县", "竹山县", "竹溪县", "房县", "丹江口市", "" };
        string[] countryArray170 = new string[15] { "--", "西陵区", "伍家岗区", "点军区", "猇亭区", "夷陵区", "远安县", "兴山县", "秭归县", "长阳土家族", "五峰土家族", "宜都市", "当阳市", "枝江市", "" };
        string[] countryArray171 = new string[11] { "--", "襄城区", "樊城区", "襄州区", "南漳县", "谷城县", "保康县", "老河口市", "枣阳市", "宜城市", "" };
        string[] countryArray172 = new string[5] { "--", "梁子湖区", "华容区", "鄂城区", "" };
        string[] countryArray173 = new string[7] { "--", "东宝区", "掇刀区", "京山县", "沙洋县", "钟祥市", "" };
        string[] countryArray174 = new string[9] { "--", "孝南区", "孝昌县", "大悟县", "云梦县", "应城市", "安陆市", "汉川市", "" };
        string[] countryArray175 = new string[10] { "--", "沙市区", "荆州区", "公安县", "监利县", "江陵县", "石首市", "洪湖市", "松滋市", "" };
        string[] countryArray176 = new string[12] { "--", "黄州区", "团风县", "红安县", "罗田县", "英山县", "浠水县", "蕲春县", "黄梅县", "麻城市", "武穴市", "" };
        string[] countryArray177 = new string[8] { "--", "咸安区", "嘉鱼县", "通城县", "崇阳县", "通山县", "赤壁市", "" };
        string[] countryArray178 = new string[5] { "--", "曾都区", "随县", "广水市", "" };
        string[] countryArray179 = new string[10] { "--", "恩施市", "利川市", "建始县", "巴东县", "宣恩县", "咸丰县", "来凤县", "鹤峰县", "" };
        // Four arrays of empty strings. The names are not in numeric order, and only the order of
        // the Add calls below decides their positions, 14 to 17.
        string[] countryArray189 = new string[4] { "", "", "", "" };
        string[] countryArray181 = new string[4] { "", "", "", "" };
        string[] countryArray182 = new string[4] { "", "", "", "" };
        string[] countryArray183 = new string[4] { "", "", "", "" };

        HuBei.Add(countryArray0);
        HuBei.Add(countryArray167);
        HuBei.Add(countryArray168);
        HuBei.Add(countryArray169);
        HuBei.Add(countryArray170);
        HuBei.Add(countryArray171);
        HuBei.Add(countryArray172);
        HuBei.Add(countryArray173);
        HuBei.Add(countryArray174);
        HuBei.Add(countryArray175);
        HuBei.Add(countryArray176);
        HuBei.Add(countryArray177);
        HuBei.Add(countryArray178);
        HuBei.Add(countryArray179);
        // countryArray189 is this list's blank array. HuNan uses the separately declared
        // countryArray189_1, which holds names.
        HuBei.Add(countryArray189);
        HuBei.Add(countryArray181);
        HuBei.Add(countryArray182);
        HuBei.Add(countryArray183);


        string[] countryArray184 = new string[11] { "--", "芙蓉区", "天心区", "岳麓区", "开福区", "雨花区", "长沙县", "望城县", "宁乡县", "浏阳县", "" };
        string[] countryArray185 = new string[11] { "--", "荷塘区", "芦淞区", "石峰区", "天元区", "株洲县", "攸县", "茶陵县", "炎陵县", "醴陵市", "" };
        string[] countryArray186 = new string[7] { "--", "雨湖区", "岳塘区", "湘潭县", "湘乡市", "韶山市", "" };
        string[] countryArray187 = new string[14] { "--", "珠晖区", "雁峰区", "石鼓区", "蒸湘区", "南岳区", "衡阳县", "衡南县", "衡山县", "衡东县", "祁东县", "耒阳市", "常宁市", "" };
        string[] countryArray188 = new string[14] { "--", "双清区", "大祥区", "北塔区", "邵东县", "新邵县", "邵阳县", "隆回县", "洞口县", "绥宁县", "新宁县", "城步苗族自治县", "武冈市", "" };
        // A name with a suffix is needed because a C# method cannot declare two locals with the
        // same name, and countryArray189 already exists in this method.
        string[] countryArray189_1 = new string[11] { "--", "岳阳楼区", "云溪区", "君山区", "岳阳县", "华容县", "湘阴县", "平江县", "汨罗市", "临湘市", "" };
        string[] countryArray190 = new string[11] { "--", "武陵区", "鼎城区", "安乡县", "汉寿县", "澧县", "临澧县", "桃源县", "石门县", "津市市", "" };
        string[] countryArray191 = new string[6] { "--", "永定区", "武陵源区", "慈利县", "桑植县", "" };
        string[] countryArray192 = new string[8] { "--", "资阳区", "赫山区", "南县", "桃江县", "安化县", "沅江市", "" };
        string[] countryArray193 = new string[13] { "--", "北湖区", "苏仙区", "桂阳县", "宜章县", "永兴县", "嘉禾县", "临武县", "汝城县", "桂东县", "安仁县", "资兴市", "" };
        string[] countryArray194 = new string[13] { "--", "零陵区", "冷水滩区", "祁阳县", "东安县", "双牌县", "道县", "江永县", "宁远县", "蓝山县", "新田县", "江华瑶族自治县", "" };
        string[] countryArray195 = new string[14] { "--", "鹤城区", "中方县", "沅陵县", "辰溪县", "溆浦县", "会同县", "麻阳苗族自治县", "新晃侗族自治县", "芷江侗族自治县", "靖州苗族侗族自治县", "通道侗族自治县", "洪江市", "" };
        string[] countryArray196 = new string[7] { "--", "娄星区", "双峰县", "新化县", "冷水江市", "涟源市", "" };
        string[] countryArray197 = new string[10] { "--", "吉首市", "泸溪县", "凤凰县", "花垣县", "保靖县", "古丈县", "永顺县", "龙山县", "" };

        HuNan.Add(countryArray0);
        HuNan.Add(countryArray184);
        HuNan.Add(countryArray185);
        HuNan.Add(countryArray186);
        HuNan.Add(countryArray187);
        HuNan.Add(countryArray188);
        HuNan.Add(countryArray189_1);
        HuNan.Add(countryArray190);
        HuNan.Add(countryArray191);
        HuNan.Add(countryArray192);
        HuNan.Add(countryArray193);
        HuNan.Add(countryArray194);
        HuNan.Add(countryArray195);
        HuNan.Add(countryArray196);
        HuNan.Add(countryArray197);

        string[] countryArray198 = new string[14] { "--", "荔湾区", "越秀区", "海珠区", "天河区", "白云区", "黄浦区", "番禺区", "花都区", "南沙区", "萝岗区", "增城市", "从化市", "" };
        string[] countryArray199 = new string[12] { "--", "武江区", "浈江区", "曲江区", "始兴县", "仁化县", "翁源县", "乳源瑶族自治县", "新丰县", "乐昌市", "南雄市", "" };
        // Locals with the _1 suffix are separate variables from the earlier countryArray1 to
        // countryArray19. Their position in a list comes only from the Add calls.
        string[] countryArray1_1 = new string[8] { "--", "罗湖区", "福田区", "南山区", "宝安区", "龙岗区", "盐田区", "" };
        string[] countryArray2_1 = new string[5] { "--", "香洲区", "斗门区", "金湾区", "" };
        string[] countryArray3_1 = new string[9] { "--", "龙湖区", "金平区", "濠江区", "潮阳区", "潮南区", "澄海区", "南澳县", "" };
        string[] countryArray4_1 = new string[7] { "--", "禅城区", "南海区", "顺德区", "三水区", "高明区", "" };
        string[] countryArray5_1 = new string[9] { "--", "蓬江区", "江海区", "新会区", "台山市", "开平市", "鹤山市", "恩平市", "" };
        string[] countryArray6_1 = new string[11] { "--", "赤坎区", "霞山区", "坡头区", "麻章区", "遂溪县", "徐闻县", "廉江市", "雷州市", "吴川市", "" };
        string[] countryArray7_1 = new string[8] { "--", "茂南区", "茂港区", "电白县", "高州市", "化州市", "信宜市", "" };
        string[] countryArray8_1 = new string[10] { "--", "端州区", "鼎湖区", "广宁县", "怀集县", "封开县", "德庆县", "高要市", "四会市", "" };
        string[] countryArray9_1 = new string[7] { "--", "惠城区", "惠阳区", "博罗县", "惠东县", "龙门县", "" };
        string[] countryArray10_1 = new string[10] { "--", "梅江区", "梅县", "大埔县", "丰顺县", "五华县", "平原县", "蕉岭县", "兴宁市", "" };
        string[] countryArray11_1 = new string[6] { "--", "城区", "海丰县", "陆河县", "陆丰市", "" };
        string[] countryArray12_1 = new string[8] { "--", "源城区", "紫金县", "龙川县", "连平县", "和平县", "东源县", "" };
        string[] countryArray13_1 = new string[6] { "--", "江城区", "阳西县", "阳东县", "阳春市", "" };
        string[] countryArray14_1 = new string[10] { "--", "清城区", "佛冈县", "阳山县", "连山壮族瑶族自治县", "连南瑶族自治县", "清新县", "英德市", "连州市", "" };
        // Two arrays of four empty strings, which become cityNum 17 and 18 of GuangDong and show
        // blank labels.
        string[] countryArray15_1 = new string[4] { "", "", "", "" };
        string[] countryArray16_1 = new string[4] { "", "", "", "" };

        string[] countryArray17_1 = new string[5] { "--", "湘桥区", "潮安县", "饶平县", "" };
        string[] countryArray18_1 = new string[7] { "--", "榕城区", "揭东县", "揭西县", "惠来县", "普宁市", "" };
        string[] countryArray19_1 = new string[7] { "--", "云城区", "新兴县", "郁南县", "云安县", "罗定市", "" };

        // GuangDong gets 22 entries, cityNum 0 to 21, with countryArray17_1 to countryArray19_1
        // after the two blank arrays.
        GuangDong.Add(countryArray0);
        GuangDong.Add(countryArray198);
        GuangDong.Add(countryArray199);
        GuangDong.Add(countryArray1_1);
        GuangDong.Add(countryArray2_1);
        GuangDong.Add(countryArray3_1);
        GuangDong.Add(countryArray4_1);
        GuangDong.Add(countryArray5_1);
        GuangDong.Add(countryArray6_1);
        GuangDong.Add(countryArray7_1);
        GuangDong.Add(countryArray8_1);
        GuangDong.Add(countryArray9_1);
        GuangDong.Add(countryArray10_1);
        GuangDong.Add(countryArray11_1);
        GuangDong.Add(countryArray12_1);
        GuangDong.Add(countryArray13_1);
        GuangDong.Add(countryArray14_1);
        GuangDong.Add(countryArray15_1);
        GuangDong.Add(countryArray16_1);
        GuangDong.Add(countryArray17_1);
        GuangDong.Add(countryArray18_1);
        GuangDong.Add(countryArray19_1);


        string[] countryArray20_1 = new string[14] { "--", "兴宁区", "青秀区", "江南区", "西乡塘区", "良庆区", "邕宁区", "武鸣县", "隆安县", "马山县", "上林县", "宾阳县", "横县", "" };
        string[] countryArray21_1 = new string[12] { "--", "城中区", "鱼峰区", "柳南区", "柳北区", "柳江县", "柳城县", "鹿寨县", "融安县", "融水苗族自治县", "三江侗族自治县", "" };
        string[] countryArray22_1 = new string[19] { "--", "秀峰区", "叠彩区", "象山区", "七星区", "雁山区", "阳朔县", "临桂县", "灵川县", "全州县", "兴安县", "永福县", "灌阳县", "龙胜各族自治县", "资源县", "平乐县", "荔浦县", "恭城瑶族自治县", "" };
        string[] countryArray23_1 = new string[9] { "--", "万秀区", "蝶山区", "长洲区", "苍梧县", "藤县", "蒙山县", "岑溪县", "" };
        string[] countryArray24_1 = new string[6] { "--", "海城区", "银海区", "铁山港区", "合浦县", "" };
        string[] countryArray25_1 = new string[6] { "--", "港口区", "防城区", "上思县", "东兴县", "" };
        string[] countryArray26_1 = new string[6] { "--", "钦南区", "钦北区", "灵山县", "浦北县", "" };
        string[] countryArray27_1 = new string[7] { "--", "港北区", "港南区", "覃塘区", "平南县", "桂平市", "" };
        string[] countryArray28_1 = new string[8] { "--", "玉州区", "容县", "陆川县", "博白县", "兴业县", "北流市", "" };
        string[] countryArray29_1 = new string[14] { "--", "右江区", "田阳县", "田东县", "平果县", "德保县", "靖西县", "那坡县", "凌云县", "乐业县", "田林县", "西林县", "隆林各族自治县", "" };
        string[] countryArray30_1 = new string[6] { "--", "八步区", "昭平县", "钟山县", "富川瑶族自治县", "" };
        string[] countryArray31_1 = new string[13] { "--", "金城江区", "南丹县", "天峨县", "凤山县", "东兰县", "罗城仫佬族自治县", "环江毛南族自治县", "巴马瑶族自治县", "都安瑶族自治县", "大化瑶族自治县", "宜州市", "" };
        string[] countryArray32_1 = new string[8] { "--", "兴宾区", "忻城县", "象州县", "武宣县", "金秀瑶族自治县", "合山市", "" };
        string[] countryArray33_1 = new string[9] { "--", "江洲区", "扶绥县", "宁明县", "龙州县", "大新县", "天等县", "凭祥市", "" };

        GuangXi.Add(countryArray0);
        GuangXi.Add(countryArray20_1);
        GuangXi.Add(countryArray21_1);
        GuangXi.Add(countryArray22_1);
        GuangXi.Add(countryArray23_1);
        GuangXi.Add(countryArray24_1);
        GuangXi.Add(countryArray25_1);
        GuangXi.Add(countryArray26_1);
        GuangXi.Add(countryArray27_1);
        GuangXi.Add(countryArray28_1);
        GuangXi.Add(countryArray29_1);
        GuangXi.Add(countryArray30_1);
        GuangXi.Add(countryArray31_1);
        GuangXi.Add(countryArray32_1);
        GuangXi.Add(countryArray33_1);

        string[] countryArray34_1 = new string[6] { "--", "秀英区", "龙华区", "琼山区", "美兰区", "" };
        // A single three-entry array of empty strings, added 18 times below. All those positions
        // share one object.
        string[] countryArray53_1 = new string[3] { "", "", "" };

        HaiNanSheng.Add(countryArray0);
        HaiNanSheng.Add(countryArray34_1);
        // These 18 Add calls fill cityNum 2 to 19, so any index in that range shows three blank
        // labels instead of going out of range.
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);
        HaiNanSheng.Add(countryArray53_1);

        string[] countryArray54_1 = new string[21] { "--", "锦江区", "青羊区", "金牛区", "武侯区", "成华区", "龙泉驿区", "青白江区", "新都区", "温江区", "金堂县", "双流县", "郫县", "大邑县", "蒲江县", "新津县", "都江堰市", "彭州市", "邛崃市", "崇州市", "" };
        string[] countryArray55_1 = new string[8] { "--", "自流井区", "贡井区", "大安区", "沿滩区", "荣县", "富顺县", "" };
        string[] countryArray56_1 = new string[7] { "--", "东区", "西区", "仁和区", "米易县", "盐边县", "" };
        string[] countryArray57_1 = new string[9] { "--", "江阳区", "纳溪区", "龙马潭区", "泸县", "合江县", "叙永县", "古蔺县", "" };
        string[] countryArray58_1 = new string[8] { "--", "旌阳区", "中江县", "罗江县", "广汉市", "什邡市", "绵竹市", "" };
        string[] countryArray59_1 = new string[11] { "--", "涪城区", "游仙区", "三台县", "盐亭县", "安县", "梓潼县", "北川羌族自治县", "平武县", "江油市", "" };
        string[] countryArray60_1 = new string[9] { "--", "市中区", "元坝区", "朝天区", "旺苍县", "青川县", "剑阁县", "苍溪县", "" };
        string[] countryArray61_1 = new string[7] { "--", "船山区", "安居区", "蓬溪县", "射洪县", "大英县", "" };
        string[] countryArray62_1 = new string[7] { "--", "市中区", "东兴区", "威远县", "资中县", "隆昌县", "" };
        string[] countryArray63_1 = new string[13] { "--", "市中区", "沙湾区", "五通桥区", "金口河区", "犍为县", "井研县", "夹江县", "沐川县", "峨边彝族自治县", "马边彝族自治县", "峨眉山市", "" };
        string[] countryArray64_1 = new string[11] { "--", "顺庆区", "高坪区", "嘉陵区", "南部县", "营山县", "蓬安县", "仪陇县", "西充县", "阆中市", "" };
        string[] countryArray65_1 = new string[8] { "--", "东坡区", "仁寿县", "彭山县", "洪雅县", "丹棱县", "青神县", "" };
        string[] countryArray66_1 = new string[12] { "--", "翠屏区", "宜宾县", "南溪县", "江安县", "长宁县", "高县", "珙县", "筠连县", "兴文县", "屏山县", "" };
        string[] countryArray67_1 = new string[7] { "--", "广安区", "岳池县", "武胜县", "邻水县", "华蓥市", "" };
        string[] countryArray68_1 = new string[9] { "--", "通川区", "达县", "宣汉县", "开江县", "大竹县", "渠县", "万源市", "" };
        string[] countryArray69_1 = new string[9] { "--", "雨城区", "名山县", "荥经县", "汉源县", "石棉县", "天全县", "芦山县", "" };
        string[] countryArray70_1 = new string[6] { "--", "巴州区", "通江县", "南江县", "平昌县", "" };
        string[] countryArray71_1 = new string[6] { "--", "雁江区", "安岳县", "乐至县", "简阳市", "" };
        string[] countryArray72_1 = new string[15] { "--", "汶川县", "理县", "茂县", "松潘县", "九寨沟县", "金川县", "小金县", "黑水县", "马尔康县", "壤塘县", "阿坝县", "若尔盖县", "红原县", "" };
        string[] countryArray73_1 = new string[20] { "--", "康定县", "泸定县", "丹巴县", "九龙县", "雅江县", "道孚县", "炉霍县", "甘孜县", "新龙县", "德格县", "白玉县", "石渠县", "色达县", "理塘县", "巴塘县", "乡城县", "稻城县", "得荣县", "" };
        string[] countryArray74_1 = new string[19] { "--", "西昌市", "木里藏族自治县", "盐源县", "德昌县", "会理县", "会东县", "宁南县", "普格县", "布拖县", "金阳县", "昭觉县", "喜德县", "冕宁县", "越西县", "甘洛县", "美姑县", "雷波县", "" };

        // countryArray54_1 to countryArray74_1 become cityNum 1 to 21 here.
        SiChuan.Add(countryArray0);
        SiChuan.Add(countryArray54_1);
        SiChuan.Add(countryArray55_1);
        SiChuan.Add(countryArray56_1);
        SiChuan.Add(countryArray57_1);
        SiChuan.Add(countryArray58_1);
        SiChuan.Add(countryArray59_1);
        SiChuan.Add(countryArray60_1);
        SiChuan.Add(countryArray61_1);
        SiChuan.Add(countryArray62_1);
        SiChuan.Add(countryArray63_1);
        SiChuan.Add(countryArray64_1);
        SiChuan.Add(countryArray65_1);
        SiChuan.Add(countryArray66_1);
        SiChuan.Add(countryArray67_1);
        SiChuan.Add(countryArray68_1);
        SiChuan.Add(countryArray69_1);
        SiChuan.Add(countryArray70_1);
        SiChuan.Add(countryArray71_1);
        SiChuan.Add(countryArray72_1);
        SiChuan.Add(countryArray73_1);
        SiChuan.Add(countryArray74_1);

        string[] countryArray75_1 = new string[12] { "--", "南明区", "云岩区", "花溪区", "乌当区", "白云区", "小河区", "开阳县", "息烽县", "修文县", "清镇市", "" };
        string[] countryArray76_1 = new string[6] { "--", "钟山区", "六枝特区", "水城县", "盘县", "" };
        string[] countryArray77_1 = new string[16] { "--", "红花岗区", "汇川区", "遵义县", "桐梓县", "绥阳县", "正安县", "道真仡佬族苗族自治县", "务川仡佬族苗族自治县", "凤冈县", "湄潭县", "余庆县", "习水县", "赤水市", "仁怀市", "" };
        string[] countryArray78_1 = new string[8] { "--", "西秀区", "平坝县", "普定县", "镇宁布依族苗族自治县", "关岭布依族苗族自治县", "紫云苗族布依族自治县", "" };
        string[] countryArray79_1 = new string[12] { "--", "铜仁市", "江口县", "玉屏侗族自治县", "石阡县", "思南县", "印江土家族苗族自治县", "德江县", "沿河土家族自治县", "松桃苗族自治县", "万山特区", "" };
        string[] countryArray80_1 = new string[10] { "--", "兴义市", "兴仁县", "普安县", "晴隆县", "贞丰县", "望谟县", "册亨县", "安龙县", "" };
        string[] countryArray81_1 = new string[10] { "--", "毕节市", "大方县", "黔西县", "金沙县", "织金县", "纳雍县", "威宁彝族回族苗族自治县", "赫章县", "" };
        string[] countryArray82_1 = new string[18] { "--", "凯里市", "黄平县", "施秉县", "三穗县", "镇远县", "岑巩县", "天柱县", "锦屏县", "剑河县", "台江县", "黎平县", "榕江县", "从江县", "雷山县", "麻江县", "丹寨县", "" };
        string[] countryArray83_1 = new string[14] { "--", "都匀市", "福泉市", "荔波县", "贵定县", "瓮安县", "独山县", "平塘县", "罗甸县", "长顺县", "龙里县", "惠水县", "三都水族自治县", "" };

        GuiZhou.Add(countryArray0);
        GuiZhou.Add(countryArray75_1);
        GuiZhou.Add(countryArray76_1);
        GuiZhou.Add(countryArray77_1);
        GuiZhou.Add(countryArray78_1);
        GuiZhou.Add(countryArray79_1);
        GuiZhou.Add(countryArray80_1);
        GuiZhou.Add(countryArray81_1);
        GuiZhou.Add(countryArray82_1);
        GuiZhou.Add(countryArray83_1);

        string[] countryArray84_1 = new string[16] { "--", "五华区", "盘龙区", "官渡区", "西山区", "东川区", "呈贡县", "晋宁县", "富民县", "宜良县", "石林黎族自治县", "嵩明县", "禄劝黎族苗族自治县", "寻甸回族黎族自治县", "安宁市", "" };
        string[] countryArray85_1 = new string[11] { "--", "麒麟区", "马龙县", "陆良县", "师宗县", "罗平县", "富源县", "会泽县", "沾益县", "宣威市", "" };
        string[] countryArray86_1 = new string[11] { "--", "红塔区", "江川县", "澄江县", "通海县", "华宁县", "易门县", "峨山彝族自治县", "新平彝族傣族自治县", "元江哈尼族彝族傣族自治县", "" };
        string[] countryArray87_1 = new string[7] { "--", "隆阳区", "施甸县", "腾冲县", "龙陵县", "昌宁县", "" };
        string[] countryArray88_1 = new string[13] { "--", "昭阳区", "鲁甸县", "巧家县", "盐津县", "大关县", "永善县", "绥江县", "镇雄县", "彝良县", "威信县", "水富县", "" };
        string[] countryArray89_1 = new string[7] { "--", "古城区", "玉龙纳西族自治县", "永胜县", "华坪县", "宁蒗彝族自治县", "" };
        string[] countryArray90_1 = new string[12] { "--", "思茅区", "宁洱哈尼族彝族自治县", "墨江哈尼族自治县", "景东彝族自治县", "景谷傣族彝族自治县", "镇沅彝族哈尼族自治县", "江城哈尼族彝族自治县", "孟连傣族拉祜族佤族自治县", "澜沧拉祜族自治县", "西盟佤族自治县", "" };
        string[] countryArray91_1 = new string[10] { "--", "临翔区", "凤庆县", "云县", "永德县", "镇康县", "双江拉祜族佤族布朗族傣族自治县", "耿马傣族佤族自治县", "沧源佤族自治县", "" };
        string[] countryArray92_1 = new string[12] { "--", "楚雄市", "双柏县", "牟定县", "南华县", "姚安县", "大姚县", "永仁县", "元谋县", "武定县", "禄丰县", "" };
        string[] countryArray93_1 = new string[15] { "--", "个旧市", "开远市", "蒙自县", "屏边苗族自治县", "建水县", "石屏县", "弥勒县", "泸西县", "元阳县", "红河县", "金平苗族瑶族傣族自治县", "绿春县", "河口瑶族自治县", "" };
        string[] countryArray94_1 = new string[10] { "--", "文山县", "砚山县", "西畴县", "麻栗坡县", "马关县", "丘北县", "广南县", "富宁县", "" };
        string[] countryArray95_1 = new string[5] { "--", "景洪市", "勐海县", "勐腊县", "" };
        string[] countryArray96_1 = new string[14] { "--", "大理市", "漾濞彝族自治县", "祥云县", "宾川县", "弥渡县", "南涧彝族自治县", "巍山彝族回族自治县", "永平县", "云龙县", "洱源县", "剑川县", "鹤庆县", "" };
        string[] countryArray97_1 = new string[7] { "--", "瑞丽市", "潞西市", "梁河县", "盈江县", "陇川县", "" };
        string[] countryArray98_1 = new string[6] { "--", "泸水县", "福贡县", "贡山独龙族怒族自治县", "兰坪白族普米族自治县", "" };
        string[] countryArray99_1 = new string[5] { "--", "香格里拉县", "德钦县", "维西傈僳族自治县", "" };

        YunNan.Add(countryArray0);
        YunNan.Add(countryArray84_1);
        YunNan.Add(countryArray85_1);
        YunNan.Add(countryArray86_1);
        YunNan.Add(countryArray87_1);
        YunNan.Add(countryArray88_1);
        YunNan.Add(countryArray89_1);
        YunNan.Add(countryArray90_1);
        YunNan.Add(countryArray91_1);
        YunNan.Add(countryArray92_1);
        YunNan.Add(countryArray93_1);
        YunNan.Add(countryArray94_1);
        YunNan.Add(countryArray95_1);
        YunNan.Add(countryArray96_1);
        YunNan.Add(countryArray97_1);
        YunNan.Add(countryArray98_1);
        YunNan.Add(countryArray99_1);

        string[] countryArray100_1 = new string[10] { "--", "城关区", "林周县", "当雄县", "尼木县", "曲水县", "堆龙德庆县", "达孜县", "墨竹工卡县", "" };
        string[] countryArray101_1 = new string[13] { "--", "昌都县", "江达县", "贡觉县", "类乌齐县", "丁青县", "察雅县", "八宿县", "左贡县", "芒康县", "洛隆县", "边坝县", "" };
        string[] countryArray102_1 = new string[14] { "--", "乃东县", "扎囊县", "贡嘎县", "桑日县", "琼结县", "曲松县", "措美县", "洛扎县", "加查县", "隆子县", "错那县", "浪卡子县", "" };
        string[] countryArray103_1 = new string[20] { "--", "日喀则市", "南木林县", "江孜县", "定日县", "萨迦县", "拉孜县", "昂仁县", "谢通门县", "白朗县", "仁布县", "康马县", "定结县", "仲巴县", "亚东县", "吉隆县", "聂拉木县", "萨嘎县", "岗巴县", "" };
        string[] countryArray104_1 = new string[12] { "--", "那曲县", "嘉黎县", "比如县", "聂荣县", "安多县", "申扎县", "索县", "班戈县", "巴青县", "尼玛县", "" };
        string[] countryArray105_1 = new string[9] { "--", "普兰县", "札达县", "噶尔县", "日土县", "革吉县", "改则县", "措勤县", "" };
        string[] countryArray106_1 = new string[9] { "--", "林芝县", "工布江达县", "米林县", "墨脱县", "波密县", "察隅县", "朗县", "" };

        XiZang.Add(countryArray0);
        XiZang.Add(countryArray100_1);
        XiZang.Add(countryArray101_1);
        XiZang.Add(countryArray102_1);
        XiZang.Add(countryArray103_1);
        XiZang.Add(countryArray104_1);
        XiZang.Add(countryArray105_1);
        XiZang.Add(countryArray106_1);


        string[] countryArray107_1 = new string[15] { "--", "新城区", "碑林区", "莲湖区", "灞桥区", "未央区", "雁塔区", "阎良区", "临潼区", "长安区", "蓝田县", "周至县", "户县", "高陵县", "" };
        string[] countryArray108_1 = new string[6] { "--", "王益区", "印台区", "耀州区", "宜君县", "" };
        string[] countryArray109_1 = new string[14] { "--", "渭滨区", "金台区", "陈仓区", "凤翔县", "岐山县", "扶风县", "眉县", "陇县", "千阳县", "麟游县", "凤县", "太白县", "" };
        string[] countryArray110_1 = new string[16] { "--", "秦都区", "杨凌区", "渭城区", "三原县", "泾阳县", "乾县", "礼泉县", "永寿县", "彬县", "长武县", "旬邑县", "淳化县", "武功县", "兴平市", "" };
        string[] countryArray111_1 = new string[13] { "--", "临渭区", "华县", "潼关县", "大荔县", "合阳县", "澄城县", "蒲城县", "白水县", "富平县", "韩城市", "华阴市", "" };
        string[] countryArray112_1 = new string[15] { "--", "宝塔区", "延长线", "延川县", "子长县", "安塞县", "志丹县", "吴起县", "甘泉县", "富县", "洛川县", "宜川县", "黄龙县", "黄陵县", "" };
        string[] countryArray113_1 = new string[13] { "--", "汉台区", "南郑县", "城固县", "洋县", "西乡县", "勉县", "宁强县", "略阳县", "镇巴县", "留坝县", "佛坪县", "" };
        string[] countryArray114_1 = new string[14] { "--", "榆阳区", "神木县", "府谷县", "横山县", "靖边县", "定边县", "绥德县", "米脂县", "佳县", "吴堡县", "清涧县", "子洲县", "" };
        string[] countryArray115_1 = new string[12] { "--", "汉滨区", "汉阴县", "石泉县", "宁陕县", "紫阳县", "岚皋县", "平利县", "镇坪县", "旬阳县", "白河县", "" };
        string[] countryArray116_1 = new string[9] { "--", "商州区", "洛南县", "丹凤县", "商南县", "山阳县", "镇安县", "柞水县", "" };

        ShanXi.Add(countryArray0);
        ShanXi.Add(countryArray107_1);
        ShanXi.Add(countryArray108_1);
        ShanXi.Add(countryArray109_1);
        ShanXi.Add(countryArray110_1);
        ShanXi.Add(countryArray111_1);
        ShanXi.Add(countryArray112_1);
        ShanXi.Add(countryArray113_1);
        ShanXi.Add(countryArray114_1);
        ShanXi.Add(countryArray115_1);
        ShanXi.Add(countryArray116_1);
        string[] countryArray117_1 = new string[10] { "--", "城关区", "七里河区", "西固区", "安宁区", "红古区", "永登县", "皋兰县", "榆中县", "" };
        // Three "--" entries. An array of length 3 allows only the window 0, 1, 2, so at this
        // position a drag changes nothing and all three labels show "--".
        string[] countryArray118_1 = new string[3] { "--", "--", "--" };
        string[] countryArray119_1 = new string[4] { "--", "金川区", "永昌县", "" };
        string[] countryArray120_1 = new string[7] { "--", "白银区", "平川区", "靖远县", "会宁县", "景泰县", "" };
        string[] countryArray121_1 = new string[9] { "--", "秦州区", "麦积区", "清水县", "秦安县", "甘谷县", "武山县", "张家川回族自治县", "" };
        string[] countryArray122_1 = new string[6] { "--", "凉州区", "民勤县", "古浪县", "天祝藏族自治县", "" };
        string[] countryArray123_1 = new string[8] { "--", "甘州区", "肃南裕固族自治县", "民乐县", "临泽县", "高台县", "山丹县", "" };
        string[] countryArray124_1 = new string[9] { "--", "崆峒区", "泾川县", "灵台县", "崇信县", "华亭县", "庄浪县", "静宁县", "" };
        string[] countryArray125_1 = new string[9] { "--", "肃州区", "金塔县", "瓜州县", "肃北蒙古族自治县", "阿克塞哈萨克族自治县", "玉门市", "敦煌市", "" };
        string[] countryArray126_1 = new string[9] { "--", "西峰区", "庆城县", "环线", "华池县", "合水县", "正宁县", "宁县", "镇原县" };
        string[] countryArray127_1 = new string[9] { "--", "安定区", "通渭县", "陇西县", "渭源县", "临洮县", "漳县", "岷县", "" };
        string[] countryArray128_1 = new string[11] { "--", "武都区", "成县", "文县", "宕昌县", "康县", "西和县", "礼县", "徽县", "两当县", "" };
        string[] countryArray129_1 = new string[10] { "--", "临夏市", "临夏县", "康乐县", "永靖县", "广河县", "和政县", "东乡族自治县", "积石山保安族东乡族撒拉族自治县", "" };
        string[] countryArray130_1 = new string[10] { "--", "合作市", "临潭县", "卓尼县", "舟曲县", "迭部县", "玛曲县", "碌曲县", "夏河县", "" };

        // countryArray117_1 to countryArray130_1 become cityNum 1 to 14 of GanSu.
        GanSu.Add(countryArray0);
        GanSu.Add(countryArray117_1);
        GanSu.Add(countryArray118_1);
        GanSu.Add(countryArray119_1);
        GanSu.Add(countryArray120_1);
        GanSu.Add(countryArray121_1);
        GanSu.Add(countryArray122_1);
        GanSu.Add(countryArray123_1);
        GanSu.Add(countryArray124_1);
        GanSu.Add(countryArray125_1);
        GanSu.Add(countryArray126_1);
        GanSu.Add(countryArray127_1);
        GanSu.Add(countryArray128_1);
        GanSu.Add(countryArray129_1);
        GanSu.Add(countryArray130_1);

        string[] countryArray131_1 = new string[9] { "--", "城东区", "城中区", "城西区", "城北区", "大通回族土族自治县", "湟中县", "湟源县", "" };
        string[] countryArray132_1 = new string[8] { "--", "平安县", "民和回族土族自治县", "乐都县", "互助土族自治县", "化隆回族自治县", "循化撒拉族自治县", "" };
        string[] countryArray133_1 = new string[6] { "--", "门源回族自治县", "祁连县", "海晏县", "刚察县", "" };
        string[] countryArray134_1 = new string[6] { "--", "同仁县", "尖扎县", "泽库县", "河南蒙古族自治县", "" };
        string[] countryArray135_1 = new string[7] { "--", "共和县", "同德县", "贵德县", "兴海县", "贵南县", "" };
        string[] countryArray136_1 = new string[8] { "--", "玛沁县", "班玛县", "甘德县", "达日县", "久治县", "玛多县", "" };
        string[] countryArray137_1 = new string[8] { "--", "玉树县", "杂多县", "称多县", "治多县", "囊谦县", "曲麻莱县", "" };
        string[] countryArray138_1 = new string[7] { "--", "格尔木市", "德令哈市", "乌兰县", "都兰县", "天峻县", "" };

        QingHai.Add(countryArray0);
        QingHai.Add(countryArray131_1);
        QingHai.Add(countryArray132_1);
        QingHai.Add(countryArray133_1);
        QingHai.Add(countryArray134_1);
        QingHai.Add(countryArray135_1);
        QingHai.Add(countryArray136_1);
        QingHai.Add(countryArray137_1);
        QingHai.Add(countryArray138_1);

        string[] countryArray139_1 = new string[8] { "--", "兴庆区", "西夏区", "金凤区", "永宁县", "贺兰县", "灵武市", "" };
        string[] countryArray140_1 = new string[5] { "--", "大武口区", "惠农区", "平罗县", "" };
        string[] countryArray141_1 = new string[7] { "--", "利通区", "红寺堡区", "盐池县", "同心县", "青铜峡市", "" };
        string[] countryArray142_1 = new string[7] { "--", "原州区", "西吉县", "隆德县", "泾源县", "彭阳县", "" };
        string[] countryArray143_1 = new string[5] { "--", "沙坡头区", "中宁县", "海原县", "" };

        NingXia.Add(countryArray0);
        NingXia.Add(countryArray139_1);
        NingXia.Add(countryArray140_1);
        NingXia.Add(countryArray141_1);
        NingXia.Add(countryArray142_1);
        NingXia.Add(countryArray143_1);

        string[] countryArray144_1 = new string[10] { "--", "天山区", "沙依巴克区", "新市区", "水磨沟区", "头屯河区", "达坂城区", "米东区", "乌鲁木齐县", "" };
        string[] countryArray145_1 = new string[6] { "--", "独山子区", "克拉玛依区", "白碱滩区", "乌尔禾区", "" };
        string[] countryArray146_1 = new string[5] { "--", "吐鲁番市", "鄯善县", "托克逊县", "" };
        string[] countryArray147_1 = new string[5] { "--", "哈密市", "巴里坤哈萨克自治县", "伊吾县", "" };
        string[] countryArray148_1 = new string[9] { "--", "昌吉市", "阜康市", "呼图壁县", "玛纳斯县", "奇台县", "吉木萨尔县", "木垒哈萨克自治县", "" };
        string[] countryArray149_1 = new string[5] { "--", "博乐市", "精河县", "温泉县", "" };
        string[] countryArray150_1 = new string[11] { "--", "库尔勒市", "轮台县", "尉犁县", "若羌县", "且末县", "焉耆回族自治县", "和静县", "和硕县", "博湖县", "" };
        string[] countryArray151_1 = new string[11] { "--", "阿克苏市", "温宿县", "库车县", "沙雅县", "新和县", "拜城县", "乌什县", "阿瓦提县", "柯坪县", "" };
        string[] countryArray152_1 = new string[6] { "--", "阿图什市", "阿克陶县", "阿合奇县", "乌恰县", "" };
        string[] countryArray153_1 = new string[14] { "--", "喀什市", "疏附县", "疏勒县", "英吉沙县", "泽普县", "莎车县", "叶城县", "麦盖提县", "岳普湖县", "伽师县", "巴楚县", "塔什库尔干塔吉克自治县", "" };
        string[] countryArray154_1 = new string[10] { "--", "和田市", "和田县", "墨玉县", "皮山县", "洛浦县", "策勒县", "于田县", "民丰县", "" };
        string[] countryArray155_1 = new string[12] { "--", "伊宁市", "奎屯市", "伊宁县", "察布查尔锡伯自治县", "霍城县", "巩留县", "新源县", "昭苏县", "特克斯县", "尼勒克县", "" };
        string[] countryArray156_1 = new string[9] { "--", "塔城市", "乌苏市", "额敏县", "沙湾县", "托里县", "裕民县", "和布克赛尔蒙古自治县", "" };
        string[] countryArray157_1 = new string[9] { "--", "阿勒泰市", "布尔津县", "富蕴县", "福海县", "哈巴河县", "青河县", "吉木乃县", "" };
        // Five blank four-entry arrays that become cityNum 15 to 19 of XinJiang.
        string[] countryArray158_1 = new string[4] { "", "", "", "" };
        string[] countryArray159_1 = new string[4] { "", "", "", "" };
        string[] countryArray160_1 = new string[4] { "", "", "", "" };
        string[] countryArray161_1 = new string[4] { "", "", "", "" };
        string[] countryArray162_1 = new string[4] { "", "", "", "" };

        XinJiang.Add(countryArray0);
        XinJiang.Add(countryArray144_1);
        XinJiang.Add(countryArray145_1);
        XinJiang.Add(countryArray146_1);
        XinJiang.Add(countryArray147_1);
        XinJiang.Add(countryArray148_1);
        XinJiang.Add(countryArray149_1);
        XinJiang.Add(countryArray150_1);
        XinJiang.Add(countryArray151_1);
        XinJiang.Add(countryArray152_1);
        XinJiang.Add(countryArray153_1);
        XinJiang.Add(countryArray154_1);
        XinJiang.Add(countryArray155_1);
        XinJiang.Add(countryArray156_1);
        XinJiang.Add(countryArray157_1);
        XinJiang.Add(countryArray158_1);
        XinJiang.Add(countryArray159_1);
        XinJiang.Add(countryArray160_1);
        XinJiang.Add(countryArray161_1);
        XinJiang.Add(countryArray162_1);

        // Each list's position in allList is its provinceNum: Firstfull is 0, HeBei is 3 and AoMen
        // is 34. Inserting or reordering these calls shifts every later index, and the fixed set
        // 1, 2, 9, 22, 32, 33, 34 in the two display methods would then no longer match the empty
        // lists.
        allList.Add(Firstfull);
        // BeiJing and TianJin, both empty, take indices 1 and 2.
        allList.Add(BeiJing);
        allList.Add(TianJin);
        allList.Add(HeBei);
        allList.Add(ShanXiSheng);
        allList.Add(NeiMengGu);
        allList.Add(LiaoNing);
        allList.Add(JL);
        allList.Add(HeiLongJiang);
        // ShangHai, left empty, takes index 9.
        allList.Add(ShangHai);
        allList.Add(JiangSu);
        allList.Add(ZheJiang);
        allList.Add(AnHui);
        allList.Add(FuJian);
        allList.Add(JiangXi);
        allList.Add(ShanDong);
        allList.Add(HeNan);
        allList.Add(HuBei);
        allList.Add(HuNan);
        allList.Add(GuangDong);
        allList.Add(GuangXi);
        allList.Add(HaiNanSheng);
        // ChongQing, left empty, takes index 22.
        allList.Add(ChongQing);
        allList.Add(SiChuan);
        allList.Add(GuiZhou);
        allList.Add(YunNan);
        allList.Add(XiZang);
        allList.Add(ShanXi);
        allList.Add(GanSu);
        allList.Add(QingHai);
        allList.Add(NingXia);
        allList.Add(XinJiang);
        // TaiWan, XiangGang and AoMen, all empty, take the last three indices, 32 to 34.
        allList.Add(TaiWan);
        allList.Add(XiangGang);
        allList.Add(AoMen);
    }

    //滑动
    private void CatchUpDragStart()
    {
        // Moves the reference point to the latest drag position, so OnDrag measures only the
        // movement since the last tick. Without it, first would stay at the press point and, once
        // a drag passed 5 units, every OnDrag call would step the window again. OnDrag may still
        // run more than once between two ticks with the same gap, and each such call steps again.
        first = second;
    }

    /// <summary>
    /// OnGUI can run several times per frame, once for each GUI event. Only the mouse-press and
    /// mouse-drag types are used here. These events arrive wherever the pointer is on screen, not
    /// only over this object.
    /// </summary>
    private void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            // A new press resets the reference to the press point, so the first step of a drag is
            // measured from where the pointer went down.
            first = Event.current.mousePosition;
        }
        if (Event.current.type == EventType.MouseDrag)
        {
            // Only the latest drag position is kept. CatchUpDragStart later copies it into first.
            second = Event.current.mousePosition;
        }
    }

    /// <summary>
    /// Writes the current window into the three labels without moving it. Both OnDrag and Start
    /// call it, and it reads provinceNum and cityNum from the fields.
    /// </summary>
    private void ShowCountryName()
    {
        // These seven indices are the positions of the lists that never receive an array. Indexing
        // an empty List throws ArgumentOutOfRangeException, so the labels are cleared instead.
        // This set must be kept in step with the Add order at the end of
        // AddCountryToCityToProvince.
        if (provinceNum == 1 || provinceNum == 2 || provinceNum == 9 || provinceNum == 22 || provinceNum == 32 || provinceNum == 33 || provinceNum == 34)
        {
            text1.text = "";
            text2.text = "";
            text3.text = "";
        }
        else
        {
            // The three labels read a window of three consecutive entries, t1, t2 and t3, from the
            // array chosen by provinceNum and cityNum. Every array reached here needs at least
            // three entries, or the read at t3 = 2 goes out of range.
            text1.text = allList[provinceNum][cityNum][t1];
            text2.text = allList[provinceNum][cityNum][t2];
            text3.text = allList[provinceNum][cityNum][t3];
        }
    }

    /// <summary>
    /// Called by the EventSystem while the pointer drags over this object. The movement amount
    /// comes from the first and second fields fed by OnGUI and CatchUpDragStart, not from eventData.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        // OnGUI reports mouse positions with y growing downward. A pointer that has moved at least
        // 5 units up since the last CatchUpDragStart tick therefore advances the list, and one that has moved
        // 5 or more down steps it back. Any smaller movement changes nothing, which damps jitter.
        if (first.y - second.y >= 5)
        {
            // The gap is positive when the pointer has moved up. With first.y = 200 and second.y =
            // 192 the gap is 8, which is at least 5, so the window moves one entry toward the end.
            ChangeCountryAdd();
        }
        // The two tests cannot both pass, since one gap of 5 or more makes the other one -5 or
        // less. At most one step happens per call.
        if (second.y - first.y >= 5)
        {
            ChangeCountrySub();
        }
        // Runs on every OnDrag, even when neither step fired, so the labels are rewritten each
        // time.
        ShowCountryName();
    }

    private void ChangeCountryAdd()
    {
        // Moves the window one entry toward the end: each label takes the index of the label below
        // it. For example, (0, 1, 2) becomes (1, 2, 3). Like ShowCountryName, this reads
        // allList[provinceNum][cityNum], but without a check for the empty lists, so it relies on
        // provinceNum selecting a filled list.
        t1 = t2;
        t2 = t3;
        t3++;
        // Clamps the window at the end of the array. With Length 7 and the window (4, 5, 6), the
        // shift gives (5, 6, 7). Since 7 > 6, the window returns to (4, 5, 6). The body sets t3 to
        // exactly Length - 1, so the loop runs at most once.
        while (t3 > allList[provinceNum][cityNum].Length - 1)
        {
            // Every array in the table has at least three entries, so Length - 3 is never
            // negative.
            t1 = allList[provinceNum][cityNum].Length - 3;
            t2 = allList[provinceNum][cityNum].Length - 2;
            t3 = allList[provinceNum][cityNum].Length - 1;
        }
    }

    private void ChangeCountrySub()
    {
        // Moves the window one entry toward the start: each label takes the index of the label
        // above it. For example, (3, 4, 5) becomes (2, 3, 4).
        t3 = t2;
        t2 = t1;
        t1--;
        // Clamps the window at the start. From (0, 1, 2), the shift gives (-1, 0, 1), and the
        // window resets to (0, 1, 2). The body makes t1 zero, so the loop runs at most once.
        // Unlike ChangeCountryAdd, no array length is read here.
        while (t1 < 0)
        {
            t1 = 0;
            t2 = 1;
            t3 = 2;
        }
    }

    /// <summary>
    /// 即时更改国家名
    /// </summary>
    public void ChangeProvinceAndCityToCountyName(int provinceNumber, int cityNumber)
    {
        // The same seven empty-list indices as in ShowCountryName. In this branch the window
        // indices are left as they were.
        if (provinceNumber == 1 || provinceNumber == 2 || provinceNumber == 9 || provinceNumber == 22 || provinceNumber == 32 || provinceNumber == 33 || provinceNumber == 34)
        {
            text1.text = "";
            text2.text = "";
            text3.text = "";
        }
        else
        {
            // Resets the window to the start of the newly chosen array. The arguments are used
            // only in this call. provinceNum and cityNum, which OnDrag, ChangeCountryAdd,
            // ChangeCountrySub and ShowCountryName read, keep whatever values they had.
            t1 = 0;
            t2 = 1;
            t3 = 2;
            // cityNumber must be below the count of the chosen list. For example, provinceNumber
            // 30 allows cityNumber 0 to 5. A larger value throws before any label changes.
            text1.text = allList[provinceNumber][cityNumber][t1];
            text2.text = allList[provinceNumber][cityNumber][t2];
            text3.text = allList[provinceNumber][cityNumber][t3];
        }
    }
}
