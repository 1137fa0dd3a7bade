/*
 * Runs a three-slot day picker that lets the user move only between today and the next two days.
 * Awake fills t1, t2 and t3 with consecutive days of the month. Each step, whether by click or by
 * vertical drag, shifts them by one and wraps them at the month's end, using monthnum and yearnum.
 * MonthUI also writes monthnum. Every step calls back into DatePickerControl.instance, so that
 * instance must exist before any step, and ShowDayNum then redraws the labels. OnGUI records press
 * and drag positions for OnDrag to compare.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Day picker limited to today and the next two days; t1, t2 and t3 are day-of-month values in
/// monthnum, or in the next month where they are before today's day.
/// </summary>
public class DayUI : MonoBehaviour, IDragHandler
{
    public Text text1;
    public Text text2;
    public Text text3;
    private Button text1Btn;
    private Button text2Btn;
    private Button text3Btn;

    //所有日期数据初始化
    public int t1;
    public int t2;
    public int t3;
    public static DayUI instance;
    public int yearnum;
    public int monthnum;

    //上下滑动数据中
    Color mohu = new Color32(1, 1, 1, 125);
    Color highlight = new Color32(255, 111, 99, 255);

    //屏幕滑动数据获取
    Vector2 first = Vector2.zero;
    Vector2 second = Vector2.zero;

    void Awake()
    {
        text1Btn = text1.GetComponent<Button>();
        text2Btn = text2.GetComponent<Button>();
        text3Btn = text3.GetComponent<Button>();

        // t2 and t3 wrap past the month's end; for example on the 30th of a 30-day month they are
        // 1 and 2.
        t1 = DateTime.Now.Day;
        t2 = DateTime.Now.AddDays(1).Day;
        t3 = DateTime.Now.AddDays(2).Day;
        // Set in Awake so other scripts can reach this picker from their Start or drag handlers,
        // since Unity runs Awake on loaded objects before any Start.
        instance = this;
    }

    void Start()
    {
        text1.color = highlight;
        text2.color = mohu;
        text3.color = mohu;
        monthnum = DateTime.Now.Month;
        // Clicking the top slot steps back one day, but only while the top slot is later than
        // today (Ahead(t1) > 0).
        text1Btn.onClick.AddListener(delegate ()
        {
            if (Ahead(t1) > 0)
            {
                ChangeDaySub();
                ShowDayNum();
            }
        });
        // Clicking the middle slot steps forward only while the top slot is today or tomorrow, so
        // the top slot never goes past two days ahead.
        text2Btn.onClick.AddListener(delegate ()
        {
            if (Ahead(t1) < 2)
            {
                ChangeDayAdd();
                ShowDayNum();
            }
        });
        yearnum = DateTime.Now.Year;
        // monthnum and yearnum must be set before this call, because InitDayNum uses them to get
        // the month's length.
        InitDayNum();
        // Moves the drag start point every 0.05 seconds; see CatchUpDragStart.
        InvokeRepeating("CatchUpDragStart", 0f, 0.05f);
    }

    /// <summary>
    /// mousePosition is in GUI coordinates, where y grows downward, so in OnDrag a positive first.y
    /// - second.y means the pointer moved up.
    /// </summary>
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

    /// <summary>
    /// Wraps at the end of a 31-day month. For example, stepping forward from 29, 30, 31 first
    /// gives 30, 31, 32, which becomes 30, 31, 1. The loop body runs at most once because it sets
    /// t3 to 1.
    /// </summary>
    private void ThirtyOneDayAdd()
    {
        while (t3 >= 32)
        {
            t1 = 30;
            t2 = 31;
            t3 = 1;
        }
    }
    /// <summary>
    /// Same wrap for a 30-day month: 28, 29, 30 steps to 29, 30, 31, which becomes 29, 30, 1.
    /// </summary>
    private void ThirtyDayAdd()
    {
        while (t3 >= 31)
        {
            t1 = 29;
            t2 = 30;
            t3 = 1;
        }
    }

    /// <summary>
    /// Backward wrap for a 31-day month: 1, 2, 3 steps to 0, 1, 2, which becomes 31, 1, 2.
    /// </summary>
    private void ThirtyOneDaySub()
    {
        while (t1 <= 0)
        {
            t1 = 31;
            t2 = 1;
            t3 = 2;
        }

    }
    /// <summary>
    /// Backward wrap for a 30-day month, so 0, 1, 2 becomes 30, 1, 2.
    /// </summary>
    private void ThirtyDaySub()
    {
        while (t1 <= 0)
        {
            t1 = 30;
            t2 = 1;
            t3 = 2;
        }

    }
    //滑动加减判断月份天数
    public void ChangeDayAdd()
    {
        // Shifts the window one day later, then chooses the wrap by monthnum's length. For
        // February the leap-year test is: divisible by 4 but not by 100, or divisible by 400.
        t1 = t2;
        t2 = t3;
        t3 = t3 + 1;

        switch (monthnum)
        {
            case 1:
                ThirtyOneDayAdd();
                break;
            case 2:
                if ((yearnum % 4 == 0 && yearnum % 100 != 0) || yearnum % 400 == 0)
                {
                    // In a leap year, 27, 28, 29 steps to 28, 29, 30, which becomes 28, 29, 1.
                    while (t3 >= 30)
                    {
                        t1 = 28;
                        t2 = 29;
                        t3 = 1;
                    }
                }
                else
                {
                    // In other years, 26, 27, 28 steps to 27, 28, 29, which becomes 27, 28, 1.
                    while (t3 >= 29)
                    {
                        t1 = 27;
                        t2 = 28;
                        t3 = 1;
                    }
                }
                break;
            case 3:
                ThirtyOneDayAdd();
                break;
            case 4:
                ThirtyDayAdd();
                break;
            case 5:
                ThirtyOneDayAdd();
                break;
            case 6:
                ThirtyDayAdd();
                break;
            case 7:
                ThirtyOneDayAdd();
                break;
            case 8:
                ThirtyOneDayAdd();
                break;
            case 9:
                ThirtyDayAdd();
                break;
            case 10:
                ThirtyOneDayAdd();
                break;
            case 11:
                ThirtyDayAdd();
                break;
            case 12:
                ThirtyOneDayAdd();
                break;
            // A monthnum outside 1 to 12 leaves the shifted values unwrapped.
            default:
                break;
        }
        // Passes the new top slot on to the date fields.
        DatePickerControl.instance.AfterDayAdd();
    }

    private void ChangeDaySub()
    {
        // Shifts the window one day earlier. A top slot of 0 is then replaced by the last day of
        // monthnum, so in March 1, 2, 3 becomes 0, 1, 2 and then 31, 1, 2.
        t3 = t2;
        t2 = t1;
        t1 = t1 - 1;
        switch (monthnum)
        {
            case 1:
                ThirtyOneDaySub();
                break;
            case 2:
                if ((yearnum % 4 == 0 && yearnum % 100 != 0) || yearnum % 400 == 0)
                {
                    while (t1 <= 0)
                    {
                        t1 = 29;
                        t2 = 1;
                        t3 = 2;
                    }
                }
                else
                {
                    while (t1 <= 0)
                    {
                        t1 = 28;
                        t2 = 1;
                        t3 = 2;
                    }
                }
                break;
            case 3:
                ThirtyOneDaySub();
                break;
            case 4:
                ThirtyDaySub();
                break;
            case 5:
                ThirtyOneDaySub();
                break;
            case 6:
                ThirtyDaySub();
                break;
            case 7:
                ThirtyOneDaySub();
                break;
            case 8:
                ThirtyOneDaySub();
                break;
            case 9:
                ThirtyDaySub();
                break;
            case 10:
                ThirtyOneDaySub();
                break;
            case 11:
                ThirtyDaySub();
                break;
            case 12:
                ThirtyOneDaySub();
                break;
            default:
                break;

        }
        DatePickerControl.instance.AfterDaySub();
    }
    //滑动日期判断
    public void OnDrag(PointerEventData eventData)
    {
        // Only one of these two checks can hold for the same first and second. A drag of at least
        // 7 units up steps forward, and one of at least 7 units down steps back, within the same
        // bounds as the clicks.
        if (first.y - second.y >= 7f)
        {
            if (Ahead(t1) < 2)
            {
                ChangeDayAdd();
            }
        }
        if (second.y - first.y >= 7f)
        {
            if (Ahead(t1) > 0)
            {
                ChangeDaySub();
            }
        }
        // Labels are redrawn on every drag event, even when no step was taken.
        ShowDayNum();
    }
    void CatchUpDragStart()
    {
        // Without this reset, once a drag had passed 7 units, every later drag event would take
        // another step.
        first = second;//防止滑动自动丢失。
    }

    // Days from today to day t of the window; a day before today's lies in the next month.
    int Ahead(int t)
    {
        // For example, on the 30th of a 30-day month, Ahead(30) is 0 and Ahead(2) is 2 + 30 - 30 =
        // 2.
        return (t < DateTime.Now.Day ? t + DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) : t) - DateTime.Now.Day;
    }

    // The month of day t of the window: a day before today's lies in the next month.
    int MonthOf(int t)
    {
        // For example, with monthnum 12 and today the 30th, MonthOf(1) gives 12 % 12 + 1 = 1.
        return t < DateTime.Now.Day ? monthnum % 12 + 1 : monthnum;
    }

    /// <summary>
    /// Builds the first labels from today's place in the month. On the month's last day the second
    /// and third slots show days 1 and 2 of the next month. With one day left, only the third slot
    /// does. The expression monthnum % 12 + 1 turns 12 into 1.
    /// </summary>
    void InitDayNum()
    {
        int maxDay;
        int nowDay;
        maxDay = DateTime.DaysInMonth(yearnum, monthnum);
        nowDay = DateTime.Now.Day;
        if (maxDay == DateTime.Now.Day)
        {
            text1.text = monthnum + "月" + t1 + "日";
            text2.text = (monthnum % 12 + 1) + "月" + 1 + "日";
            text3.text = (monthnum % 12 + 1) + "月" + 2 + "日";
        }
        else if (maxDay > nowDay)
        {
            if (maxDay - nowDay > 2)
            {
                text1.text = monthnum + "月" + t1 + "日";
                text2.text = monthnum + "月" + (t1 + 1) + "日";
                text3.text = monthnum + "月" + (t1 + 2) + "日";
            }
            else if (maxDay - nowDay == 2)
            {
                text1.text = monthnum + "月" + t1 + "日";
                text2.text = monthnum + "月" + (t1 + 1) + "日";
                text3.text = monthnum + "月" + (t1 + 2) + "日";
            }
            else if (maxDay - nowDay == 1)
            {
                text1.text = monthnum + "月" + t1 + "日";
                text2.text = monthnum + "月" + (t1 + 1) + "日";
                text3.text = (monthnum % 12 + 1)+ "月" + 1+ "日";
            }
        }
    }
    public void ShowDayNum()
    {
        // A slot more than two days ahead of today gets an empty label. For example, if the slots
        // were set to 1, 2, 3 on the 15th of a 30-day month, Ahead(1) is 16 and that slot is
        // blank.
        if (Ahead(t1) <= 2)
        {
            text1.text = MonthOf(t1) + "月" + t1.ToString() + "日";
        }
        else
        {
            text1.text = "";
        }

        if (Ahead(t2) <= 2)
        {
            text2.text = MonthOf(t2) + "月" + t2.ToString() + "日";
        }
        else
        {
            text2.text = "";
        }

        if (Ahead(t3) <= 2)
        {
            text3.text = MonthOf(t3) + "月" + t3.ToString() + "日";
        }
        else
        {
            text3.text = "";
        }
       
    }
}

/*
1.2月份有28天(29天)
2.大月(1、3、5、7、8、10、12月)每月都有31天
3.小月(4、6、9、11月)每月有30天
闰年:非整百年能被4整除的为闰年,如2004年就是闰年,整百年能被400整除的是闰年,如2000年是闰年.
 */
