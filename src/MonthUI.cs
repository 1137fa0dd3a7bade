/*
 * Shows a three-slot month wheel whose centre slot t2 is the picked month. Awake centres it on the
 * current month, with its neighbours wrapped into the range 1 to 12. A vertical drag of at least 7
 * units steps the wheel. OnDrag then copies t2 into DayUI.instance.monthnum and lets MonthToDay
 * reset DayUI's slots when they don't fit the new month, then redraws DayUI.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MonthUI : MonoBehaviour, IDragHandler
{
    public Text text1;
    public Text text2;
    public Text text3;

    //所有日期数据初始化
    private int t1;
    public int t2;
    private int t3;
    public static MonthUI instance;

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
        // This gives the previous month with wrap-around: for January it is 11 % 12 + 1 = 12.
        t1 = (DateTime.Now.Month + 10) % 12 + 1;
        t2 = DateTime.Now.Month;
        t3 = DateTime.Now.Month % 12 + 1;
        instance = this;

    }
    void Start()
    {
        text1.color = mohu;
        text2.color = black;
        text3.color = mohu;
        ShowMonthNum();
        // As in DayUI, this moves the drag start point every 0.05 seconds.
        InvokeRepeating("CatchUpDragStart", 0f, 0.05f);
    }
    //上下滑动数据判断
    public void OnDrag(PointerEventData eventData)
    {
        if (first.y - second.y >= 7f)
        {
            ChangeMonthAdd();
        }
        if (second.y - first.y >= 7f)
        {
            ChangeMonthSub();
        }
        ShowMonthNum();
        DayUI.instance.monthnum = t2;//日期滑动中月改变，日期随之改变
        MonthToDay();
        // ShowDayNum reads monthnum through MonthOf, so it needs the value copied above.
        DayUI.instance.ShowDayNum();
    }
    public void CatchUpDragStart()
    {
        first = second;
    }

    /// <summary>
    /// Checks DayUI's slots against the new month's length, taking the leap year from
    /// YearUI.instance.t2. For example, in a 31-day month the slots 29, 30, 1 are reset, because 30
    /// is followed by 1.
    /// </summary>
    private void MonthToDay()//年月相应的日期改变
    {
        if (t2 == 2)
        {
            if ((YearUI.instance.t2 % 4 == 0 && YearUI.instance.t2 % 100 != 0) || YearUI.instance.t2 % 400 == 0)
            {
                if (DayUI.instance.t1 >= 30 || DayUI.instance.t2 >= 30 || DayUI.instance.t3 >= 30)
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
        else if (t2 == 4 || t2 == 6 || t2 == 9 || t2 == 11)
        {
            if (DayUI.instance.t1 >= 31 || DayUI.instance.t2 >= 31 || DayUI.instance.t3 >= 31)
            {
                SetDay();
            }
            else if ((DayUI.instance.t1 <= 29 && DayUI.instance.t2 == 1) || (DayUI.instance.t2 <= 29 && DayUI.instance.t3 == 1))
            {
                SetDay();
            }
        }
        else
        {
            if ((DayUI.instance.t1 <= 30 && DayUI.instance.t2 == 1) || (DayUI.instance.t2 <= 30 && DayUI.instance.t3 == 1))
            {
                SetDay();
            }
        }

    }

    /// <summary>
    /// Writes DayUI's slots directly rather than through ChangeDayAdd, so DatePickerControl is not
    /// called from here.
    /// </summary>
    private void SetDay()
    {
        DayUI.instance.t1 = 1;
        DayUI.instance.t2 = 2;
        DayUI.instance.t3 = 3;
    }
    /// <summary>
    /// Steps the wheel one month later. From 10, 11, 12 the step gives 11, 12, 13, and the t3 of 13
    /// becomes 11, 12, 1.
    /// </summary>
    private void ChangeMonthAdd()
    {
        t1 = t2;
        t2 = t3;
        t3++;
        while (t3 >= 13)
        {
            t1 = 11;
            t2 = 12;
            t3 = 1;
        }
    }
    /// <summary>
    /// Steps one month earlier. From 1, 2, 3 the step gives 0, 1, 2, which becomes 12, 1, 2.
    /// </summary>
    void ChangeMonthSub()
    {
        t3 = t2;
        t2 = t1;
        t1--;
        while (t1 <= 0)
        {
            t1 = 12;
            t2 = 1;
            t3 = 2;
        }
    }
    void ShowMonthNum()
    {
        text1.text = t1.ToString() + "月";
        text2.text = t2.ToString() + "月";
        text3.text = t3.ToString() + "月";
    }
}
