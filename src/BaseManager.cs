/*
 * Base type for managers: holds the shared GameFacade and gives empty virtual init, per-frame
 * update and teardown hooks that subclasses override.
 */
using UnityEngine;

/// <summary>
/// 管理者基类
/// </summary>
public class BaseManager
{
    protected GameFacade facade;
    public BaseManager(GameFacade facade)
    {
        this.facade = facade;
    }
    
    public virtual void OnInit() {}
    
    public virtual void Update() { }
    
    public virtual void OnDestroy() { }
}
