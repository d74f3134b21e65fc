/*
 * Base for list items that wrap a GameObject. SetObj stores the object and its transform.
 * Subclasses override SetObj, Refresh, Update and Destroy, which do nothing here.
 */
using UnityEngine;

public class ItemBase
{

    #region 属性

    protected internal GameObject itemObj;
    protected internal Transform itemTF;
    /// <summary>
    /// Left null by this class. RankItem creates it in Bind.
    /// </summary>
    protected OPLogicBase opLogicBase;

    #endregion

    #region 构造函数

    public ItemBase()
    { 

    }

    #endregion
    
    #region 方法

    public virtual void SetObj(GameObject obj)
    {
        this.itemObj = obj;
        // obj must be non-null, because reading its transform on null throws.
        this.itemTF = obj.transform;      
    }

    /// <summary>
    /// 刷新内容
    /// </summary>
    public virtual void Refresh()
    { 
        
    }

    /// <summary>
    /// 内容更新
    /// </summary>
    public virtual void Update()
    { 
        
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public virtual void Destroy()
    { 
        
    }

    #endregion
}
