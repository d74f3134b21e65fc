/*
 * Wraps one pooled effect object with a show delay and an end time. Both are kept as absolute
 * Time.realtimeSinceStartup deadlines, so the time scale does not change them. The object sits
 * either under a parent at its local origin or at a world position. The owner calls Update each
 * frame and Dispose once IsDead is set.
 */
using UnityEngine;

public class FxNode : System.IDisposable
{
    //效果类型
    public FxType EffectType;
    //当前展示状态
    public GameObject ObjEffect;
    //播放完毕
    public bool IsDead;

    //基础效果时间展示
    float m_WaitTime;
    //效果的出现延迟时间
    private float m_DeleyShowTime;
    //特效名称
    private string m_EffectName;
    //效果的父
    private Transform m_EffectParent;
    //是否有父物体
    private bool m_HasParent;
    //效果的位
    private Vector3 m_Pos;

    //是否加载了展示用的对象
    private bool m_LoadDisplayObject;

    public FxNode()
    {
    }

    public virtual void Set(Transform parent, string effect, FxType type, float deleyTime = 0, float time = 0)
    {
        EffectType = type;
        // Deadlines are the current real time plus the offsets. Called at 10 s with time 2 and
        // deleyTime 0.5, the object appears at 10.5 and a Time node turns dead at 12. With
        // deleyTime of 0 or less, the object is created right away.
        m_WaitTime = Time.realtimeSinceStartup + time;
        m_DeleyShowTime = Time.realtimeSinceStartup + deleyTime;
        m_EffectName = effect;
        m_EffectParent = parent;
        m_HasParent = true;
        m_LoadDisplayObject = false;
        if (deleyTime <= 0)
            CreateEffectDisplayObject();
    }

    public virtual void Set(Vector3 pos, string effect, FxType type, float deleyTime = 0, float time = 0)
    {
        EffectType = type;
        m_WaitTime = Time.realtimeSinceStartup + time;
        m_DeleyShowTime = Time.realtimeSinceStartup + deleyTime;
        m_EffectName = effect;
        m_Pos = pos;
        m_HasParent = false;
        m_LoadDisplayObject = false;
        if (deleyTime <= 0)
            CreateEffectDisplayObject();
    }

    /// <summary>
    /// 加载展示用的物体
    /// </summary>
    private void CreateEffectDisplayObject()
    {
        // The flag is set before the pool lookup, so a missing resource is not requested again on
        // later frames.
        m_LoadDisplayObject = true;
        //得到展示用的物体
        ObjEffect = Singleton<GameResPool>.Instance.GetFxRes(m_EffectName);
        if (ObjEffect != null)
        {
            if (m_HasParent)
            {
                ObjEffect.transform.parent = m_EffectParent;
                ObjEffect.transform.localPosition = Vector3.zero;
                ObjEffect.transform.localEulerAngles = Vector3.zero;
                ObjEffect.transform.localScale = Vector3.one;
                return;
            }

            ObjEffect.transform.position = m_Pos;
        }
    }


    public virtual void Dispose()
    {
        // Returns the object to the pool under its effect name, then zeroes the timers.
        if (ObjEffect != null)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes(m_EffectName, ObjEffect);
            ObjEffect = null;
        }
        IsDead = false;
        m_WaitTime = 0;
        m_DeleyShowTime = 0;
        m_LoadDisplayObject = false;
        m_EffectParent = null;
    }

    public virtual void Update()
    {
        // Until the show deadline passes nothing else is checked, so a Time node cannot end before
        // it has appeared.
        if (!m_LoadDisplayObject)
        {
            if (Time.realtimeSinceStartup >= m_DeleyShowTime)
                CreateEffectDisplayObject();
            else
                return;
        }

        // Only FxType.Time nodes (and the timed kinds that share its value) end on their own; UI
        // and Sustain nodes stay alive until they are marked dead or cleared.
        if (EffectType == FxType.Time)
        {
            if (Time.realtimeSinceStartup >= m_WaitTime)
            {
                if (!IsDead)
                    IsDead = true;
            }
        }
    }
}
