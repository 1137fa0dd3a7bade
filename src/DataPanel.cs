/*
 * Lets the user pick a day from a month calendar and hands it back through Facade.DateTime. Awake
 * builds a fixed pool of day cells once and wires the back, confirm and month-arrow buttons.
 * OnEnter resets the selection and shows the current month. Each month change refills the same
 * cells through SetDataList, whose day buttons store the clicked date in selectTime. The confirm
 * button copies selectTime out and pops the panel. The lifecycle overrides show and hide the panel
 * through CanvasGroup alpha and raycast blocking.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class DataPanel : BasePanel {

    //管理组
    private CanvasGroup group;

    public GameObject dateItem;
    /// <summary>
    /// Pool of 38 cells, refilled for each month. 38 covers the largest grid: six leading blanks
    /// plus 31 days.
    /// </summary>
    private List<GameObject> dateItemList = new List<GameObject>();
    private Transform listPos;

    /// <summary>
    /// Holds the clicked day as yyyy-MM-dd, or stays empty until a day is clicked. The confirm
    /// button copies it even when it is empty.
    /// </summary>
    private string selectTime = string.Empty;

    private Text titleDateTime;
    private Button btn_Left;
    private Button btn_Right;


    private int currentYear;
    private int currentMonth;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        listPos = transform.Find("ContentBG/DateListBG/DateListPos");

        transform.Find("TitleBG/Btn_Back").GetComponent<Button>().onClick.AddListener(() =>
        {
            _uIManager.PopPanel();
        });
        transform.Find("ContentBG/Btn_Sure").GetComponent<Button>().onClick.AddListener(() =>
        {
            Facade.DateTime =     this.selectTime; 
            _uIManager.PopPanel();
        });

        titleDateTime = transform.Find("ContentBG/DateListBG/Txt_Data").GetComponent<Text>();
        btn_Left = transform.Find("ContentBG/DateListBG/Btn_Left").GetComponent<Button>();
        btn_Left.onClick.AddListener(OnLeftClick);
        btn_Right = transform.Find("ContentBG/DateListBG/Btn_Right").GetComponent<Button>();
        btn_Right.onClick.AddListener(OnRightClick);

        InitdateList();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        group.alpha = 1;
        group.blocksRaycasts = true;

        // Each entry clears the earlier pick and returns to the current month, so reopening never
        // shows a stale selection.
        selectTime = string.Empty;

        this.currentYear = GetNowYear();
        this.currentMonth = GetNowMonth();

        SetDataList(currentYear, currentMonth);

        SetTitleDateTime(currentYear, currentMonth);
    }

    public override void OnPause()
    {
        base.OnPause();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        base.OnResume();
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    private void OnLeftClick()
    {
        currentMonth--;
        // Stepping back from month 1 wraps to month 12 of the previous year; OnRightClick mirrors
        // this from 12 to 1.
        if (currentMonth <= 0)
        {
            currentMonth = 12;
            currentYear--;
        }
        SetTitleDateTime(currentYear, currentMonth);
        SetDataList(currentYear, currentMonth);
    }
    private void OnRightClick()
    {
        currentMonth++;
        if (currentMonth > 12)
        {
            currentMonth = 1;
            currentYear++;
        }
        SetTitleDateTime(currentYear, currentMonth);
        SetDataList(currentYear, currentMonth);
    }
    /// <summary>
    /// 设置日期列表标题
    /// </summary>
    /// <param name="year"></param>
    /// <param name="month"></param>
    private void SetTitleDateTime(int year, int month)
    {
        titleDateTime.text = year + "  /  " + month;
    }

    /// <summary>
    /// 初始化日期列表
    /// </summary>
    private void InitdateList()
    {
        for (int i = 0; i < 38; i++)
        {
            GameObject go = GameObject.Instantiate(dateItem, listPos);
            go.name = i.ToString();
            dateItemList.Add(go);
        }
    }
    /// <summary>
    /// 设置日期
    /// </summary>
    /// <param name="day"></param>
    private void SetDateTime(int year, int month, int day)
    {
        // The day comes from a shown cell and never exceeds the month's length, so the constructor
        // gets a valid date.
        DateTime t = new DateTime(year, month, day);
        selectTime = t.ToString("yyyy-MM-dd");
    }

    private static Dictionary<string, int> ko;

    /// <summary>
    /// 设置日期刷新
    /// </summary>
    /// <param name="year"></param>
    /// <param name="month"></param>
    private void SetDataList(int year, int month)
    {
        //当月总天数
        int daysInMonth = GetDaysInMonthByYearMonth(year, month);
        //当月第一天是周几
        int week = GetDayOfWeekByYearMonthDay(year, month);

        // Cells used this month are the leading blanks plus the days. A 31-day month starting on
        // Sunday (week 7) gives 37: cells 0 to 5 stay blank and cells 6 to 36 show 1 to 31.
        int maxNum = daysInMonth + week - 1;

        //隐藏所有日期文本
        for (int i = 0; i <dateItemList.Count; i++)
        {
            // Every cell is cleared and its Button disabled first. Cells past maxNum, left over
            // from a longer previous month, therefore go blank and unclickable.
            dateItemList[i].transform.Find("Text").GetComponent<Text>().text = string.Empty;
            dateItemList[i].GetComponent<Button>().enabled = false;
        }

        //遍历日期文本，设置当月日期
        for (int i = 0; i < maxNum; i++)
        {
            Text text = dateItemList[i].transform.Find("Text").GetComponent<Text>();
            if (i < week - 1)
            {
                text.text = string.Empty;
            }
            else
            {
                // Cell i shows day i - week + 2, so with week 3 (Wednesday) cell 2 shows 1.
                string dateId = (i - week + 2).ToString();
                text.text = dateId;

                //添加点击事件
                Button btn = dateItemList[i].GetComponent<Button>();
                btn.enabled = true;
                // Removing old listeners stops each refresh from stacking another handler on the
                // reused button. dateId is declared inside the loop, so each closure keeps its own
                // day.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() =>
                {
                    SetDateTime(year,month,int.Parse(dateId));

                });
            }
        }

    }

    #region 日期计算

    /// <summary>
    /// 获取当前月份
    /// </summary>
    private int GetNowMonth()
    {
        return System.DateTime.Now.Month;
    }
    /// <summary>
    /// 获取当前年份
    /// </summary>
    private int GetNowYear()
    {
        return System.DateTime.Now.Year;
    }
    /// <summary>
    /// 获取某年某月的天数
    /// </summary>
    /// <param name="year"></param>
    /// <param name="month"></param>
    /// <returns></returns>
    private int GetDaysInMonthByYearMonth(int year, int month)
    {
        return System.DateTime.DaysInMonth(year, month);//返回当前月份的天数

    }

    /// <summary>
    /// 获取某年的某月的第一天是星期几
    /// </summary>
    /// <param name="year"></param>
    /// <param name="month"></param>
    /// <returns></returns>
    private int GetDayOfWeekByYearMonthDay(int year, int month)
    {
        int week = 0;
        //获取某年的某月的第一天是星期几
        string weekDay = new System.DateTime(year, month, 1).DayOfWeek.ToString();
        // Maps the DayOfWeek name to a Monday-first scale from 1 to 7. The enum always yields one
        // of these seven names, so week never stays 0.
        switch (weekDay)
        {
            case "Monday":
                week = 1;
                break;
            case "Tuesday":
                week = 2;
                break;
            case "Wednesday":
                week = 3;
                break;
            case "Thursday":
                week = 4;
                break;
            case "Friday":
                week = 5;
                break;
            case "Saturday":
                week = 6;
                break;
            case "Sunday":
                week = 7;
                break;
        }
        return week;
    }
    #endregion
}
