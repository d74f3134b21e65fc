/*
 * Owns every FxNodeOL it creates, keeps them in one list and drives them each frame. Add places an
 * effect under a parent transform or at a world position, and AddDeleyShowEffect postpones loading
 * the effect object. Update ticks live nodes and disposes and removes nodes marked dead, which is
 * how timed and buff effects are released. CreateFlySoul separately takes a pooled effect object,
 * makes sure it has a PlayerFlySoul component and points it from the dead player toward the
 * killer.
 */
using System.Collections.Generic;
using UnityEngine;
    public class FxManagerOL : Singleton<FxManagerOL>
    {
        List<FxNodeOL> _EffectList;

        public FxManagerOL()
        {
            _EffectList = new List<FxNodeOL>();
        }
        public FxNodeOL Add(Transform parent, string effect, FxType type, float time = 0)
        {
            FxNodeOL node = new FxNodeOL();
            // A delay of 0 makes the node load its object at once; time is the lifetime, used only
            // by FxType.Time nodes.
            node.Set(parent, effect, type, 0, time);
            _EffectList.Add(node);
            return node;
        }

        public FxNodeOL Add(Vector3 pos, string effect, FxType type, float time = 0)
        {
            FxNodeOL node = new FxNodeOL();
            node.Set(pos, effect, type, 0, time);
            _EffectList.Add(node);
            return node;
        }

        public FxNodeOL AddDeleyShowEffect(Transform parent, string effect, FxType type, float deleyTime, float time = 0)
        {
            FxNodeOL node = new FxNodeOL();
            node.Set(parent, effect, type, deleyTime, time);
            _EffectList.Add(node);
            return node;
        }

        public void Update()
        {
            // The index only advances past live nodes; after RemoveAt, the next node occupies the
            // same slot.
            for (int i = 0; i < _EffectList.Count; )
            {
                if (!_EffectList[i].IsDead) { _EffectList[i].Update(); i++; }
                else { _EffectList[i].Dispose(); _EffectList.RemoveAt(i); }
            }
        }

        public void Clear()
        {
            // Disposes nodes regardless of IsDead, returning their objects to the pool.
            for (int i = 0; i < _EffectList.Count; i++)
            {
                _EffectList[i].Dispose();
            }
            _EffectList.Clear();
        }

        public GameObject CreateFlySoul(PlayerOL deadPlayer, PlayerOL killer)
        {
            GameObject flySoulRes = Singleton<GameResPool>.Instance.GetFxRes("fx_jisha");
            if (flySoulRes != null)
            {
                PlayerFlySoul flySoulScript = flySoulRes.GetComponent<PlayerFlySoul>();
                // A pooled object may lack the component, so it is added when missing.
                if (flySoulScript == null) flySoulScript = flySoulRes.AddComponent<PlayerFlySoul>();
                if (flySoulScript != null)
                {

                    flySoulScript.m_kStartPos = deadPlayer.position;
                    // With no killer, only the start position is set.
                    if (killer != null)
                    {
                        flySoulScript.m_kTarPos = killer.position;
                        flySoulScript.m_tarFighter = killer;
                    }
                    flySoulScript.transform.position = flySoulScript.m_kStartPos;
                    flySoulScript.Init();
                }
            }

            return flySoulRes;
        }
    }
