/*
 * Shows a three-slot wheel over ProvinceList, with centre index t2 as the chosen entry, starting
 * at indices 0, 1, 2. A vertical drag of at least 5 units shifts the indices by one, clamped so
 * all three stay inside the array. OnDrag then passes t2 to CityUI and CountryUI and asks them to
 * redraw. Start also hands t2to both, so their instances must be set before this Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProvinceUI : MonoBehaviour,IDragHandler {

    public Text text1;
    public Text text2;
    public Text text3;

    //所有省名对应数组索引，t2为中间位置的省，作为主要参考标准。
    private int t1;
    public int t2;
    private int t3;
    public static ProvinceUI instance;
    /// <summary>
    /// The clamping keeps t2 between 1 and Length - 2, so the first and last entries only ever
    /// appear in the outer slots.
    /// </summary>
    public string[] ProvinceList = new string[] { "--", "北京", "天津", "河北", "山西","内蒙古", "辽宁", "吉林", "黑龙江", "上海", "江苏", "浙江", "安徽", "福建", "江西", "山东", "河南", "湖北", "湖南", "广东","广西", "海南", "重庆", "四川", "贵州", "云南", "西藏", "陕西", "甘肃", "青海", "宁夏", "新疆", "台湾", "香港","澳门", "", };


    //上下滑动数据中
    Color mohu = new Color32(1, 1, 1, 125);
    Color highlight = new Color32(255, 111, 99, 255);

    //屏幕滑动数据获取
    Vector2 first = Vector2.zero;
    Vector2 second = Vector2.zero;


    void Awake() {
        t1 = 0;
        t2 = 1;
        t3 = 2;
        instance = this;
   
    }
    void Start () {
        CityUI.instance.provinceNum = t2;//city初始化
        CountryUI.instance.provinceNum = t2;//country初始化
        text1.color = mohu;
        text2.color = highlight;
        text3.color = mohu;
        ShowProvinceName();
  
        // Moves the drag start point every 0.05 seconds, as in the date wheels.
        InvokeRepeating("CatchUpDragStart",0f,0.05f);
    }
    void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            first = Event.current.mousePosition;
        }
        if (Event.current.type == EventType.MouseDrag )
        {
            second = Event.current.mousePosition;
        }
    }
    
    //上下滑动
    public void OnDrag(PointerEventData eventData)
    {
        // Opposite directions can't both pass the 5-unit threshold for the same first and second.
        if (first.y - second.y >= 5)
        {
            ChangeProvinceAdd();
        }

        if (second.y - first.y >= 5)
        {
            ChangeProvinceSub();
        }
        ShowProvinceName();
        CityUI.instance.provinceNum = t2;//city信息，显示滑动到一个省，相应的对应该省下面的城市。
        CityUI.instance.ShowChangeProvinceCityName();
        CountryUI.instance.provinceNum = t2;//country信息，显示滑动到某个省对应某个城市，相应的对应该省、市底下的文件（或者没有文件）。
        CountryUI.instance.ChangeProvinceAndCityToCountyName(t2,1);
        
     
      
    }
 
    void CatchUpDragStart()
    {
        first = second;//防止滑动一下就自动跑掉了。
    }

    /// <summary>
    /// With 36 entries, a step from 33, 34, 35 gives a t3 of 36, which is clamped back to 33, 34,
    /// 35, so the wheel stays at the end.
    /// </summary>
    private void ChangeProvinceAdd()
    {
         
        t1 = t2;//滑动中信息的变化
        t2 = t3;
        t3++;
        while (t3>ProvinceList.Length-1)
        {
            t1 = ProvinceList.Length - 3;
            t2 = ProvinceList.Length - 2;
            t3 = ProvinceList.Length - 1;
        }
    }
    /// <summary>
    /// At the start, 0, 1, 2 steps to -1, 0, 1, which is clamped back to 0, 1, 2.
    /// </summary>
    private void ChangeProvinceSub()
    {
       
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
    
    private void ShowProvinceName()
    {
        text1.text = ProvinceList[t1];
        text2.text = ProvinceList[t2];
        text3.text = ProvinceList[t3];
    }


}
