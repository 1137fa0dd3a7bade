/*
 * Holds a three-slot year wheel centred on the current year, with its two neighbours, and draws
 * the labels in Start. Other scripts read the centre year t2 through the static instance. OnGUI
 * and CatchUpDragStart track drag positions as in the other wheels. ChangeYearAdd and
 * ChangeYearSub shift the years with no bound, and YearToDay resets DayUI's slots when a February
 * window doesn't fit the centre year.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class YearUI : MonoBehaviour
{
    public Text text1;
    public Text text2;
    public Text text3;

    //所有日期数据初始化
    public int t1;
    public int t2;
    public int t3;
    public static YearUI instance;

    //上下滑动数据中
    Color mohu = new Color32(1, 1, 1, 125);
    Color black = new Color32(1, 1, 1, 255);

    //屏幕滑动数据获取
    Vector2 first = Vector2.zero;
    Vector2 second = Vector2.zero;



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
    void Awake()
    {

        // The three slots start as last year, this year and next year.
        t1 = DateTime.Now.Year - 1;
        t2 = DateTime.Now.Year;
        t3 = DateTime.Now.Year + 1;
        instance = this;
    }
    void Start()
    {
        text1.color = mohu;
        text2.color = black;
        text3.color = mohu;
        ShowYearNum();
        // Moves the drag start point every 0.05 seconds.
        InvokeRepeating("CatchUpDragStart", 0f, 0.05f);
    }
    void CatchUpDragStart()
    {
        first = second;
    }

    /// <summary>
    /// Only acts when MonthUI's centre month is February. It uses the same leap-year test as DayUI.
    /// </summary>
    private void YearToDay()//闰年2月29号的判断
    {
        if (MonthUI.instance.t2 == 2)
        {
            if ((t2 % 4 == 0 && t2 % 100 != 0) || t2 % 400 == 0)
            {
                if (DayUI.instance.t1 >= 30 || DayUI.instance.t2 >= 30 || DayUI.instance.t3 >= 30)
                {
                    SetDay();
                }
                else if ((DayUI.instance.t1 == 28 && DayUI.instance.t2 == 1) || (DayUI.instance.t2 == 28 && DayUI.instance.t3 == 1))
                {
                    SetDay();
                }
            }
            else
            {
                if (DayUI.instance.t1 >= 29 || DayUI.instance.t2 >= 29 || DayUI.instance.t3 >= 29)
                {
                    SetDay();
                }
            }
        }
    }
    /// <summary>
    /// Sets DayUI's slots directly, without calling DatePickerControl or redrawing the labels.
    /// </summary>
    private void SetDay()
    {
        DayUI.instance.t1 = 1;
        DayUI.instance.t2 = 2;
        DayUI.instance.t3 = 3;
    }
    private void ChangeYearAdd()
    {
        // No upper or lower bound applies, so the years can step indefinitely.
        t1 = t2;
        t2 = t3;
        t3++;
    }
    void ChangeYearSub()
    {
        t3 = t2;
        t2 = t1;
        t1--;
    }
    void ShowYearNum()
    {
        text1.text = t1.ToString() + "年";
        text2.text = t2.ToString() + "年";
        text3.text = t3.ToString() + "年";
    }
}
