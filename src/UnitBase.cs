/*
 * Base for units shown in the scene. The constructor creates an empty container GameObject, and
 * LoadModel parents a pooled model under it through AddResModelToContainer. Prop, for example,
 * runs InitBase to set m_bornPosition and then LoadModel. position falls back to m_bornPosition
 * once the container is gone. Dispose returns the model to the pool before destroying the
 * container.
 */
using System;
using UnityEngine;

/// <summary>
/// 服务端实体基类，游戏逻辑运行在服务端
/// </summary>
public class UnitBase : IDisposable
{
    protected Transform _modelContainerTF;
    protected Transform _resModelTF;
    protected GameObject _modelContainer;
    protected GameObject _resModel;
    protected UnitType _type;

    public UnitBase(UnitType type)
    {
        _type = type;

        _modelContainer = new GameObject();
        _modelContainerTF = _modelContainer.transform;
        m_bornPosition = Vector3.zero;
        var mc = _modelContainer.AddComponent<DestroyCS>();
        // The container's DestroyCS component is given onDestroy, which drops the container
        // references.
        mc.onDestroy = this.onDestroy;
    }

    public string m_resName { get; protected set; }

    public Vector3 m_bornPosition { get; protected set; }

    public bool m_blIsAlive { get; protected set; }

    public UnitType Type { get { return _type; } }

    public GameObject ResModel { get { return _resModel; } }

    public Transform modelContainerTF { get { return _modelContainerTF; } }

    /// <summary>
    /// 默认会走表现层服务而不是绘制层服务，这样会产生一些消耗
    /// </summary>
    public virtual Vector3 position
    {
        get
        {
            // Returns m_bornPosition once onDestroy or Dispose has dropped the container.
            if (_modelContainerTF == null)
            {
                return this.m_bornPosition;
            }

            return _modelContainerTF.position;
        }
        set
        {
            if (_modelContainerTF != null)
                _modelContainerTF.position = value;
            // The setter always records the value, so a unit without a container still reports the
            // last position it was given.
            this.m_bornPosition = value;
        }
    }

    public virtual Quaternion rotation
    {
        get
        {
            if (ResModelTransform == null)
                return Quaternion.identity;

            return ResModelTransform.rotation;
        }
        set
        {
            if (ResModelTransform == null)
                return;
            ResModelTransform.rotation = value;
        }
    }

    public Vector3 forward
    {
        get
        {
            // With no model loaded, forward is Vector3.one.
            if (ResModelTransform == null)
                return Vector3.one;
            return ResModelTransform.forward;
        }
    }

    public Transform ResModelTransform
    {
        get
        {
            // The model's transform is cached on first use; ReturnResToPool clears the cache.
            if (_resModelTF == null && _resModel != null)
                _resModelTF = _resModel.transform;

            return _resModelTF;
        }
    }

    public virtual void SetParent(Transform parent)
    {
        // Assigning transform.parent keeps the world position, so the born position is applied
        // again afterwards.
        modelContainerTF.parent = parent;
        position = m_bornPosition;
    }

    protected virtual void InitBase()
    {
    }

    public virtual void InitData<T>(T arg) { }

    protected virtual void LoadModel()
    {
        AddResModelToContainer();
    }

    public virtual void Update()
    {
    }

    public virtual void onDestroy()
    {
        //像这样的对象（绑定在_modelContainer上的对象）被销毁，说明被游戏逻辑的不稳定因素销毁了，所以需要重置成null，下次再使用接着申请
        //退出游戏大厅进入时也会触发这个回调
        if (_modelContainer != null)
        {
            _modelContainer = null;
            _modelContainerTF = null;
        }
    }

    public virtual void Dispose()
    {
        // The model goes back to the pool first, while _resModel is still set when ReturnUnitRes
        // receives this unit.
        ReturnResToPool();

        // Skipped when onDestroy or an earlier Dispose has already dropped the container.
        if (_modelContainerTF != null)
        {
            _modelContainerTF.parent = null;
            GameObject.DestroyImmediate(_modelContainer);

            _modelContainer = null;
            _modelContainerTF = null;
        }
    }

    protected virtual void ReturnResToPool()
    {
        if (_resModel != null)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes(this);
            _resModel = null;
            _resModelTF = null;
        }
    }


    protected void AddResModelToContainer(float scale = 1f, float rotAngle = 0f)
    {
        if (_resModel == null)
            return;
        _resModel.transform.parent = _modelContainerTF;
        _resModel.transform.localPosition = Vector3.zero;
        _resModel.transform.localScale = Vector3.one * scale;
        // rotAngle is in degrees about the Y axis. The unit is marked alive only when there is a
        // model to attach.
        _resModel.transform.localEulerAngles = Vector3.up * rotAngle;

        this.m_blIsAlive = true;
    }

    protected void SetLayer(Transform rootTF, int layer)
    {
        if (rootTF == null) return;
        rootTF.gameObject.layer = layer;
        // Recurses depth-first, so every descendant gets the layer.
        for (var i = 0; i < rootTF.childCount; i++)
            SetLayer(rootTF.GetChild(i), layer);
    }
}
