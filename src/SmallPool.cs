/*
 * Keeps a reusable list of instances of poolObj and treats any instance that is inactive in the
 * hierarchy as free. Awake fills the list with 20 inactive copies under poolParentPos. GetObject
 * hands out a free or new instance, and RecycleObject deactivates an instance and adds it if it is
 * not yet tracked. Callers must activate what GetObject returns, because an instance left inactive
 * is returned again on the next call.
 */
using System.Collections.Generic;
using UnityEngine;
public class SmallPool : MonoBehaviour
{
    private int poolAmount = 20;
    //池子对象
    public GameObject poolObj;
    private List<GameObject> poolObjList;
    //对象池对象
    public Transform poolParentPos;
    //对象池容量是否可增长
    private bool willGrow = true;
    void Awake()
    {
        poolObjList = new List<GameObject>();
        //遍历创建对象
        for (int i = 0; i < poolAmount; i++)
        {
            GameObject newobj = Instantiate(poolObj);
            newobj.SetActive(false);
            newobj.transform.SetParent(poolParentPos);//设置父物体，也可选择归零
            poolObjList.Add(newobj);
        }
    }

    /// <summary>
    /// Scans in list order. A destroyed slot is refilled with a fresh inactive copy and returned;
    /// otherwise the first inactive instance is returned. With none free it appends a new copy that
    /// has the same active state as poolObj.
    /// </summary>
    public GameObject GetObject()
    {
        //遍历对象池数组，查看可用的游戏对象
        for (int i = 0; i < poolObjList.Count; i++)
        {
            //如果为null,创建一个新的游戏对象，并直接返回，不用再激活了
            if (poolObjList[i] == null)
            {
                GameObject newobj = Instantiate(poolObj);
                newobj.SetActive(false);
                poolObjList[i] = newobj;
                return poolObjList[i];
            }
            //如果不为null
            //查看是否可用，是否是隐藏的,如果使用了,则返回
            if (!poolObjList[i].activeInHierarchy)
            {
                return poolObjList[i];
            }
        }
        //如果池子满了且可增长，新增游戏对象，并加入对象池数组
        if (willGrow)
        {
            //新增游戏对象
            GameObject newobj = Instantiate(poolObj);
            //放入数组
            poolObjList.Add(newobj);
            //返回
            return newobj;
        }
        //遍历结束，因为池子满了就不会增长，就返回空
        return null;
    }

    public void RecycleObject(GameObject recyObj)
    {
        recyObj.SetActive(false);
        // Objects not created by this pool are adopted here, and the Contains check keeps an
        // object from being listed twice.
        if (!poolObjList.Contains(recyObj))
        {
            poolObjList.Add(recyObj);
        }
    }
}
