/*
 * Runs a paged image carousel on a ScrollRect once NursingShopInfoPanel fires
 * PropagandaImgCallback. The init step sizes the content from its child count and records one
 * normalized scroll stop per page. Update then advances a page on a timer by tweening the content.
 * After a drag it eases the view onto the nearest stop. A drag pauses the timer, and its end
 * resets the page the timer continues from.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


//轮播图
public class NursingShopInfoView : MonoBehaviour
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
    /// Seconds until the next automatic step: 1 before the first step, then reset to 5. It only
    /// counts down while no drag is in progress.
    /// </summary>
    private float currTime = 1;//轮播图轮播时间
    private int currIndex = 0;//轮播图的顺序

    private bool IsInit = false;//是否初始化
    // Use this for initialization
    void Start()
    {
        NursingShopInfoPanel.PropagandaImgCallback += InitPropagandaView;
    }

    void OnDestroy()
    {
        NursingShopInfoPanel.PropagandaImgCallback -= InitPropagandaView;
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
            // One normalized target per page, evenly spaced when surplus is (pages - 1) view
            // widths. Four pages give 0, 1/3, 2/3 and 1.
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
                // The post-increment targets the stop at currIndex and then advances, wrapping to
                // 0 after the last stop. The content's x goes to minus that stop times the content
                // width, so stops 0, 0.5 and 1 on width W give 0, -W/2 and -W.
                targethorizontal = posList[currIndex++];
                rect.content.transform.DOLocalMoveX(targethorizontal * -rect.content.sizeDelta.x, 0.5f);
                if (currIndex >= posList.Count) currIndex = 0;
                currTime = 5;
                startTime = 0;
            }
        }
        if (!isDrag && !stopMove)
        {
            startTime += Time.deltaTime;
            // With smooting at 6, t reaches 1 after about a sixth of a second; the Lerp then lands
            // exactly on the target and the snap ends.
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
        // The drag distance is added again, scaled by sensitivity, and the result is clamped to
        // 0..1. Starting at 0 and ending at 0.2 with sensitivity 1 gives 0.4. The nearest stop
        // among 0, 1/3, 2/3 and 1 is then 1/3, index 1.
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

        // The next timed step targets this page's stop, so rotation carries on from the page the
        // user left.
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
        // Out-of-range indexes are ignored; a valid index jumps there at once, without the snap
        // easing.
        if (index < 0|| index >= posList.Count)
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
