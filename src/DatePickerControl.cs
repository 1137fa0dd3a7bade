using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Serializable so the fields appear and are saved in the Unity Inspector.
/// </summary>
[System.Serializable]
public class date
{
    public InputField day, month, year;
    public bool fontSizeCustom;
    /// <summary>
    /// Font sizes default to 1.
    /// </summary>
    public int fontSizeDay = 1;
    public int fontSizeMonth = 1;
    public int fontSizeYear = 1;
}
[System.Serializable]
public class time
{
    public InputField hour, minute, second;
    public bool fontSizeCustom;
    public int fontSizeHour = 1;
    public int fontSizeMinute = 1;
    public int fontSizeSecond = 1;
}

/// <summary>
/// Holds the date and time fields of the date option; each step of the day picker (DayUI) writes
/// the picked date (YearUI and MonthUI centre slots, DayUI top slot) into the date fields.
/// </summary>
public class DatePickerControl : MonoBehaviour
{
    public static DatePickerControl instance;
    public date date = new date();
    public time time = new time();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// After a step forward.
    /// </summary>
    public void AfterDayAdd()
    {
        ShowDate();
    }

    /// <summary>
    /// After a step back.
    /// </summary>
    public void AfterDaySub()
    {
        ShowDate();
    }

    private void ShowDate()
    {
        // A day before today's lies in the next month, and after December in the next year.
        bool next = DayUI.instance.t1 < DateTime.Now.Day;
        date.year.text = (YearUI.instance.t2 + (next && MonthUI.instance.t2 == 12 ? 1 : 0)).ToString();
        date.month.text = (next ? MonthUI.instance.t2 % 12 + 1 : MonthUI.instance.t2).ToString();
        date.day.text = DayUI.instance.t1.ToString();
    }
}
