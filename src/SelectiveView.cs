/*
 * Turns a ScrollRect into a paged, self-rotating strip after HomePanel raises
 * SelectiveBuildCallback. The init step stretches the content to fit its children and stores one
 * normalized stop per child. Every 3 seconds, Update tweens the content to the next stop and wraps
 * after the last one. A drag pauses that timer. Releasing the drag picks the nearest stop and
 * eases the view onto it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class SelectiveView : MonoBehaviour
    , IBeginDragHandler
    , IEndDragHandler
{
    private ScrollRect rect;//滚动的区域


    private List<float> posList = new List<float>();

    //判断当前拖拽的值
    private float targethorizontal = 0;
    

    private bool isDrag = false;
   

    private int currentPageIndex = -1;// THE CURRENT PAGE INDEX.
  

    //自动匀速移动
    private bool stopMove = true;
    public RectTransform content;//滚动的框
    public float sensitivity;//灵敏度,不能为1
    public float smooting = 6;//着陆速度
    private float startTime = 0;//滑动开始计时
    private float startDragHorizontal = 0;//开始拖拽的位置

    /// <summary>
    /// Starts at 1 so the first step comes after one second; later steps wait 3 seconds. The
    /// countdown pauses during a drag.
    /// </summary>
    private float currTime = 1;//轮播图轮播时间
    private int currIndex = 0;//轮播图的顺序

    private bool IsInit = false;//是否初始化
    // Use this for initialization
    void Start()
    {
        HomePanel.SelectiveBuildCallback += InitPropagandaView;
    }

    void OnDestroy()
    {
        HomePanel.SelectiveBuildCallback -= InitPropagandaView;
    }

    //开始制作
    private void InitPropagandaView()
    {
        rect = transform.GetComponent<ScrollRect>();
        RectTransform view = GetComponent<RectTransform>();

        //滑动的区域
        float width = content.transform.childCount * view.rect.width;
        content.sizeDelta = new Vector2(width - 1125, view.rect.height);

        //设置目标点
        float surplus = content.rect.width - view.rect.width;
        for (int i = 0; i < rect.content.transform.childCount; i++)
        {
            // Normalized scroll position of page i. When surplus is (pages - 1) view widths, three
            // pages give 0, 0.5 and 1.
            posList.Add(view.rect.width * i / surplus);
        }

        IsInit = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsInit && currTime > 0 && !isDrag)
        {
            currTime -= Time.deltaTime;
            if (currTime <= 0)
            {
                // Reads the stop at currIndex, then moves the index on, wrapping to 0 past the
                // end. The stop times minus the content width gives the local x, so stop 0.5 on
                // width W tweens x to -W/2.
                targethorizontal = posList[currIndex++];
                rect.content.transform.DOLocalMoveX(targethorizontal * -rect.content.sizeDelta.x, 0.5f);
                if (currIndex >= posList.Count) currIndex = 0;
                currTime = 3;
                startTime = 0;
            }
        }
        if (!isDrag && !stopMove)
        {
            startTime += Time.deltaTime;
            // t grows by smooting per second, so at 6 it passes 1 in roughly 0.17 seconds; the
            // Lerp is then exact and easing stops.
            float t = startTime * smooting;
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, t);
            if (t >= 1)
                stopMove = true;
        }
    }

    //拖拽开始
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (!IsInit) return;
        isDrag = true;
        startDragHorizontal = rect.horizontalNormalizedPosition;
    }

    //拖拽结束
    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (!IsInit) return;
        float posX = rect.horizontalNormalizedPosition;
        // Extends the drag by its own length times sensitivity and clamps to 0..1. Going from 0.5
        // to 0.6 with sensitivity 2 gives 0.8. With stops 0, 0.5 and 1, the nearest is 1, index 2.
        posX += ((posX - startDragHorizontal) * sensitivity);
        posX = posX < 1 ? posX : 1;
        posX = posX > 0 ? posX : 0;
        
        int index = 0;

        float offset = Mathf.Abs(posList[index] - posX);
        //求出当前坐标与之前记录的最近的坐标的坐标差,这个坐标差就是现在所求的左边和滚动区域左下角坐标的绝对位置
        for (int i = 1; i < posList.Count; i++)
        {
            float temp = Mathf.Abs(posList[i] - posX);
            if (temp < offset)
            {
                index = i;
                offset = temp;
            }
        }
        //设置当前坐标，index就是子物体的个数
        SetPageIndex(index);

        // The timer's next step aims at the stop just snapped to and rotates on from there.
        currIndex = index;

        targethorizontal = posList[index];
        isDrag = false;
        startTime = 0;

        stopMove = false;
        
    }

    /// <summary>
    /// 跳转到指定页面
    /// </summary>
    /// <param name="index"></param>
    public void PageTo(int index)
    {
        // Invalid indexes do nothing; valid ones set the scroll position directly, with no easing.
        if (index < 0 || index >= posList.Count)
        {
            return;
        }

        rect.horizontalNormalizedPosition = posList[index];

        SetPageIndex(index);

    }

    //这个就是一个获得坐标
    void SetPageIndex(int index)
    {
        if (currentPageIndex != index)
        {
            currentPageIndex = index;
        }
    }

   
}
