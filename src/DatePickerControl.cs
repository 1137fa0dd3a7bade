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
