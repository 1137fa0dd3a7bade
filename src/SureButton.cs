/*
 * Writes the centre year, the centre month and DayUI's t2 slot to the log and to the ShowData
 * text, which Awake finds by name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SureButton : MonoBehaviour
{
    Text showdata;
    void Awake () {
        showdata = GameObject.Find("ShowData").GetComponent<Text>();
    }
    public void ClickSure()
    {

        Debug.Log("年-月-日:" + YearUI.instance.t2 + "-" + MonthUI.instance.t2 + "-" + DayUI.instance.t2);
        showdata.text = "年-月-日:" + YearUI.instance.t2.ToString() + "-" + MonthUI.instance.t2.ToString() + "-" + DayUI.instance.t2.ToString();
    }
}
