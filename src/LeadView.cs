/*
 * Turns a horizontal ScrollRect into full-screen pages that snap into place. Start lays out one
 * canvas-sized cell per child and builds one normalized scroll position per page. A drag records
 * where it began; when it ends, the nearest page position becomes the target, and Update eases
 * toward it until the easing finishes. PageTo jumps straight to a page without easing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeadView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect rect;
    private float targethorizontal;
    private bool isDrag;
    public RectTransform content;
    public float sensitivity;
    public float smooting = 6;
    private float startTime;
    private int currentPageIndex = -1;
    public GridLayoutGroup layoutGroup;

    private float startDragHorizontal;
    private List<float> posList = new List<float>();
    private LeadPanel leadPanel;

    private bool stopMove = true;
    private RectTransform canvasRect;

    private void Awake()
    {
        leadPanel = transform.parent.GetComponent<LeadPanel>();
        canvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();
    }

    /// <summary>
    /// Waits for the end of the first frame so the canvas and viewport rects have their laid-out
    /// sizes before the cells and the content are sized from them.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        layoutGroup.cellSize = new Vector2(canvasRect.rect.width, canvasRect.rect.height);
        rect = transform.GetComponent<ScrollRect>();
        RectTransform viewRect = this.GetComponent<RectTransform>();
        //对组件进行宽高设置
        content.sizeDelta = new Vector2(content.transform.childCount * viewRect.rect.width, viewRect.rect.height);
        //计算位置列表
        float horizontalLength = content.rect.width - viewRect.rect.width;
        for (int i = 0; i < rect.content.transform.childCount; i++)
        {
            // Page i sits at viewWidth*i divided by the scrollable length. With three pages 1000
            // wide, the content is 3000, the scrollable length is 2000, and the positions are 0,
            // 0.5 and 1.
            posList.Add(viewRect.rect.width * i / horizontalLength);

        }
        //刚开始显示第一个页面
        PageTo(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDrag && stopMove == false)
        {
            startTime += Time.deltaTime;
            // t grows as elapsed time times smooting. At the default of 6 the lerp lands exactly
            // on the target after about a sixth of a second, when t reaches 1 and movement stops.
            float t = startTime * smooting;
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, t);
            if (t >= 1)
            {
                stopMove = true;
            }
        }
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        startDragHorizontal = rect.horizontalNormalizedPosition;
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        float _currentHorizontal = rect.horizontalNormalizedPosition;
        // Adds the drag distance again, scaled by sensitivity, then clamps the result to 0..1.
        // Starting at 0.5 and ending at 0.6 with sensitivity 2 gives 0.8, which is nearest to page
        // position 1.
        _currentHorizontal += (_currentHorizontal - startDragHorizontal) * sensitivity;
        _currentHorizontal = _currentHorizontal < 1 ? _currentHorizontal : 1;
        _currentHorizontal = _currentHorizontal > 0 ? _currentHorizontal : 0;
        int index = 0;
        float offset = Mathf.Abs(posList[index] - _currentHorizontal);
        for (int i = 1; i < posList.Count; i++)
        {
            float distance = Mathf.Abs(posList[i] - _currentHorizontal);
            // Strict less-than keeps the lower page on a tie. posList must not be empty here, so
            // this relies on Start having run.
            if (distance < offset)
            {
                index = i;
                offset = distance;
            }
        }
        SetPageIndex(index);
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
