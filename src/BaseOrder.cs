/*
 * Base type for orders: keeps the GameFacade it is built with and gives empty virtual init, update
 * and teardown hooks that subclasses override.
 */
using UnityEngine;

/// <summary>
/// 命令基类
/// </summary>
public class BaseOrder
{
    protected GameFacade facade;
    public BaseOrder(GameFacade facade)
    {
        this.facade = facade;
    }
    
    public virtual void OnInit() { }
    
    public virtual void Update() { }
    
    public virtual void OnDestroy() { }
}
