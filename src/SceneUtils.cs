/*
 * Builds one persistent hierarchy of root transforms under "SceneParent" and sorts units into
 * those roots by type. GameResPool parks pooled objects under the pool root. InitScene must run
 * before AddUnit or any pooling, since the roots are null until then. ClearSceneData only
 * deactivates the hierarchy, and a later InitScene reactivates it instead of building a new one.
 */
using UnityEngine;

public class SceneUtils : Singleton<SceneUtils>
{
    /** 场景父物体 */

    private GameObject sceneParen;
    /// <summary>
    /// 静态物体节点
    /// </summary>
    public Transform FixedNpcRootTransform
    {
        get;
        private set;
    }
    /// <summary>
    /// Npc物体节点
    /// </summary>
    public Transform NpcRootTransform
    {
        get;
        private set;
    }
    /// <summary>
    /// 玩家物体节点
    /// </summary>
    public Transform PlayerRootTransform
    {
        get;
        private set;
    }
    /// <summary>
    /// 其他物体节点
    /// </summary>
    public Transform OtherRootTransform
    {
        get;
        private set;
    }
    /// <summary>
    /// 资源池节点
    /// </summary>
    public Transform ResPoolRootTransform
    {
        get;
        private set;
    }
    /// <summary>
    /// 添加unit单位
    /// </summary>
    /// <param name="unit"></param>
    public void AddUnit(UnitBase unit)
    {
        Transform parent;

        // Player and Hero share one root. Any other type not listed goes to OtherRoot.
        switch (unit.Type)
        {
            case UnitType.Npc:
                parent = this.NpcRootTransform;
                break;
            case UnitType.FixedNpc:
                parent = this.FixedNpcRootTransform;
                break;
            case UnitType.Player:
            case UnitType.Hero:
                parent = this.PlayerRootTransform;
                break;
            default:
                parent = this.OtherRootTransform;
                break;
        }
        unit.SetParent(parent);
    }
    public void InitScene()
    {
        this.InitRootTransform();
    }
    /// <summary>
    /// 初始化unit节点
    /// </summary>
    private void InitRootTransform()
    {
        //如果父物体为null
        if (sceneParen == null)
        {
            // The roots are built only once, and later calls reuse them.
            sceneParen = new GameObject("SceneParent");
            Transform parent = sceneParen.transform;
            //npc静态
            this.FixedNpcRootTransform = CreateUnitRoot("FixedNpcRoot", parent);
            //npc动态
            this.NpcRootTransform = CreateUnitRoot("NpcRoot", parent);
            //玩家
            this.PlayerRootTransform = CreateUnitRoot("PlayerRoot", parent);
            //三方
            this.OtherRootTransform = CreateUnitRoot("OtherRoot", parent);
            //资源池
            this.ResPoolRootTransform = CreateUnitRoot("ResPoolRoot", parent);
            // The pool root is placed away from the playable area, out of sight.
            this.ResPoolRootTransform.transform.position = new Vector3(-100, -100, -100);

            // The hierarchy survives scene loads, so pooled objects and parented units carry over
            // to the next scene.
            GameObject.DontDestroyOnLoad(sceneParen);
        }
        else
        {
            sceneParen.SetActive(true);
        }
    }
    /// <summary>
    /// 创建单位父节点
    /// </summary>
    /// <param name="rootName"></param>
    /// <param name="rootParent"></param>
    /// <returns></returns>
    private Transform CreateUnitRoot(string rootName, Transform rootParent)
    {
        GameObject gameObject = new GameObject(rootName);
        gameObject.transform.parent = rootParent;
        return gameObject.transform;
    }

    public void ClearSceneData()
    {
        if (sceneParen != null)
        {
            // Deactivating the parent hides every unit and pooled object without destroying them.
            // They stay in GameResPool's lists.
            sceneParen.SetActive(false);
        }
    }
}
