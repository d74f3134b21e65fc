/*
 * Wraps one pooled effect object with optional delayed loading and optional timed expiry. Set
 * records a show time and an end time against realtime since startup, and loads the object at once
 * when the delay is not positive. Update loads the object once the show time passes and, for
 * FxType.Time, marks the node dead once the end time passes. Dispose returns the object to the
 * resource pool and resets the timers.
 */
using System;
using UnityEngine;
    public class FxNodeOL : IDisposable
    {
        public FxType EffectType;
        public GameObject ObjEffect;
        public bool IsDead = false;
        private float m_WaitTime = 0f;
        private float m_DeleyShowTime = 0f;
        private string m_EffectName;

        private Transform m_EffectParent;
        private bool m_HasParent = false;
        private Vector3 m_Pos;
        private bool m_LoadDisplayObject = false;
        public FxNodeOL()
        {

        }
        public virtual void Set(Transform parent, string effect, FxType type, float deleyTime = 0, float time = 0)
        {
            this.EffectType = type;
            // Both times are absolute and measured from Set, so the delay eats into the lifetime.
            // For example, Set at 10 s with time 2 and delay 0.5 shows at 10.5 and expires at 12.
            m_WaitTime = Time.realtimeSinceStartup + time;
            m_DeleyShowTime = Time.realtimeSinceStartup + deleyTime;
            m_EffectName = effect;
            m_EffectParent = parent;
            m_HasParent = true;
            m_LoadDisplayObject = false;
            if(deleyTime <= 0)
            {
                CreateEffectDisplayObject();
            }          
        }
        public virtual void Set(Vector3 pos, string effect, FxType type, float deleyTime = 0, float time = 0)
        {
            this.EffectType = type;
            m_WaitTime = Time.realtimeSinceStartup + time;
            m_DeleyShowTime = Time.realtimeSinceStartup + deleyTime;
            m_EffectName = effect;
            m_Pos = pos;
            m_HasParent = false;
            m_LoadDisplayObject = false;  
            if(deleyTime <= 0)
            {
                CreateEffectDisplayObject();
            }      
        }

        void CreateEffectDisplayObject()
        {
            // Flagged before the pool lookup, so a failed lookup is not retried and ObjEffect
            // stays null.
            m_LoadDisplayObject = true;
            ObjEffect = Singleton<GameResPool>.Instance.GetFxRes(m_EffectName);
            if(ObjEffect != null)
            {
                if (m_HasParent)
                {
                    // Parented effects are placed at the parent's origin with no rotation and unit
                    // scale.
                    ObjEffect.transform.parent = m_EffectParent;
                    ObjEffect.transform.localPosition = Vector3.zero;
                    ObjEffect.transform.localEulerAngles = Vector3.zero;
                    ObjEffect.transform.localScale = Vector3.one;
                }
                else
                {
                    ObjEffect.transform.position = m_Pos;
                }
            }   
        }

        public virtual void Dispose()
        {
            if(ObjEffect!=null)
            {
                Singleton<GameResPool>.Instance.ReturnUnitRes(m_EffectName, ObjEffect);
                ObjEffect = null;
            }
            IsDead = false;
            m_WaitTime = 0f;
            m_DeleyShowTime = 0f;
            m_LoadDisplayObject = false;
            m_EffectParent = null;
        }

        public virtual void Update()
        {
            // Nothing else runs until the show time passes, so a delayed effect cannot expire
            // before it has loaded.
            if(!m_LoadDisplayObject)
            {
                if (Singleton<SceneInterfaceOL>.Instance.CheckTimeout(m_DeleyShowTime)) CreateEffectDisplayObject();
                else return;
            }
            if (EffectType == FxType.Time)
            {
                if (!IsDead)
                {
                    // Non-Time effects never mark themselves dead here; they stay until IsDead is
                    // set from outside, as BuffOL does.
                    if (Singleton<SceneInterfaceOL>.Instance.CheckTimeout(m_WaitTime)) IsDead = true;
                }
            }
        }


    }
