/*
 * Runs a horizontally paged banner on a ScrollRect. Once a panel's static PropagandaImgCallback
 * fires, InitPropagandaView sizes the content and records one normalized scroll position per child
 * page. Update then flips to the next page on a timer with a DOTween move. After a drag, OnEndDrag
 * picks the page nearest the release point and Update eases toward it. Dragging pauses the timer,
 * and both drag handlers do nothing before initialization.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 宣传图片Item
/// </summary>
public class PropagandaView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect rect;
    private float targethorizontal = 0; //目标位置
    private bool isDrag = false;
    private List<float> posList = new List<float>();
    public RectTransform content;              // ScrollView的content
    public float sensitivity;                  //拖拽生效距离                     
    private int currentPageIndex = -1;
    private bool stopMove = true;
    private float startTime;                   //宣传图片滚动
    public float smooting = 6f;                //滚动时间

    private float startDragHorizontal;          //拖拽

    private float currTime = 1;                 //自动滚动间
    private int currIndex;
    bool IsInit;
    void Start()
    {
        // Because it subscribes to static events from both panels, either panel can trigger
        // initialization. OnDestroy removes both handlers so a destroyed banner is no longer
        // called.
        HomePanel.PropagandaImgCallback += InitPropagandaView;
        NursingInfoPanel.PropagandaImgCallback += InitPropagandaView;
    }

    void OnDestroy()
    {
        HomePanel.PropagandaImgCallback -= InitPropagandaView;
        NursingInfoPanel.PropagandaImgCallback -= InitPropagandaView;
    }

    /// <summary>
    /// 宣传视图初始化
    /// </summary>
    void InitPropagandaView()
    {
        rect = transform.GetComponent<ScrollRect>();
        RectTransform uiRect = GetComponent<RectTransform>();

        float sizeX = content.transform.childCount * uiRect.rect.width;
        content.sizeDelta = new Vector2(sizeX - 1125, uiRect.rect.height);

        //缩放比利
        float cScale = content.rect.width - uiRect.rect.width;
        for (int i = 0; i < rect.content.transform.childCount; i++)
        {
            // Entry i is page i's left edge (the width times i) divided by the scrollable range
            // cScale, which gives the horizontalNormalizedPosition that shows page i.
            posList.Add((uiRect.rect.width * i) / cScale);
        }
        IsInit = true;
    }

    // Update is called once per frame
    void Update()
    {
        // currTime starts at 1, so the first automatic flip comes one second after initialization
        // and later ones every 3 seconds. After the last page it wraps back to page 0.
        if(IsInit && currTime > 0 && !isDrag)
        {
            currTime -= Time.deltaTime;
            if (currTime <= 0)
            {
                targethorizontal = posList[currIndex++];
                //移动
                rect.content.transform.DOLocalMoveX(targethorizontal * -rect.content.sizeDelta.x, 0.5f);
                if (currIndex >= posList.Count)
                    currIndex = 0;
                currTime = 3;
                startTime = 0;
            }
        }
      
        if (!isDrag && !stopMove)
        {
            startTime += Time.deltaTime;
            float t = startTime * smooting;
            // After a drag, t grows by smooting per second. With smooting at 6 it reaches 1 after
            // about 0.17 s, at which point the lerp lands on the target and easing stops.
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, t);
            if (t >= 1)
                stopMove = true;
        }
    }

    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsInit)
            return;
        isDrag = true;
        startDragHorizontal = rect.horizontalNormalizedPosition;
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsInit)
            return;
        float posX = rect.horizontalNormalizedPosition;
        // The drag distance is amplified by sensitivity and clamped to 0..1. For example, a drag
        // starting at 0.2 and released at 0.3 with sensitivity 2 gives 0.5, and the nearest entry
        // in posList then wins.
        posX += ((posX - startDragHorizontal) * sensitivity);
        posX = posX < 1 ? posX : 1;
        posX = posX > 0 ? posX : 0;
        int index = 0;
        float offset = Mathf.Abs(posList[index] - posX);
        for (int i = 1; i < posList.Count; i++)
        {

            float temp = Mathf.Abs(posList[i] - posX);
            if (temp < offset)
            {
                index = i;
                offset = temp;

            }
        }
        SetPageIndex(index);
        // Resetting currIndex makes the next timed step target this same page before it advances.
        currIndex = index;
        targethorizontal = posList[index];

        isDrag = false;
        startTime = 0;
        stopMove = false;
    }

    public void PageTo(int index)
    {
        if (index >= 0 && index < posList.Count)
        {
            rect.horizontalNormalizedPosition = posList[index];
            SetPageIndex(index);
        }
    }

    private void SetPageIndex(int index)
    {
        if (currentPageIndex != index)
        {
            currentPageIndex = index;
        }
    }
}
