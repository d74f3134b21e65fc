/*
 * Keeps every live effect node in one list, adding nodes through its Add methods and ticking them
 * from Update. Dead nodes are disposed and dropped during the tick, and Clear disposes all of them
 * at once. CreateFlySoul works apart from the list: it takes the kill effect from the pool and
 * sets up its PlayerFlySoul path.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxManager : Singleton<FxManager>
{
    private List<FxNode> _EffectList;
    public FxManager()
    {
        _EffectList = new List<FxNode>();
    }

    public FxNode Add(Transform parent, string effect, FxType type, float time = 0)
    {
        FxNode node = new FxNode();
        node.Set(parent, effect, type, 0, time);
        _EffectList.Add(node);
        return node;
    }

    public FxNode Add(Vector3 pos, string effect, FxType type, float time = 0)
    {
        FxNode node = new FxNode();
        node.Set(pos, effect, type, 0, time);
        _EffectList.Add(node);
        return node;
    }

    public FxNode AddDeleyShowEffect(Transform parent, string effect, FxType type, float deleyTime, float time = 0)
    {
        FxNode node = new FxNode();
        node.Set(parent, effect, type, deleyTime, time);
        _EffectList.Add(node);
        return node;
    }

    public void Update()
    {
        int i = 0;
        // The index advances only past live nodes, because a removal shifts the next node into
        // slot i. With A, a dead B and C, the loop updates A, removes B, then updates C at index
        // 1.
        while (i < _EffectList.Count)
        {
            if (!_EffectList[i].IsDead)
            {
                _EffectList[i].Update();
                ++i;
            }
            else
            {
                _EffectList[i].Dispose();
                _EffectList.RemoveAt(i);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < _EffectList.Count; ++i)
        {
            _EffectList[i].Dispose();
        }
        _EffectList.Clear();
    }

    public GameObject CreateFlySoul(Player deadPlayer, Player killer)
    {
        GameObject objExpression = Singleton<GameResPool>.Instance.GetFxRes("fx_jisha");
        if (objExpression != null)
        {
            PlayerFlySoul flySoul = objExpression.GetComponent<PlayerFlySoul>();
            // PlayerFlySoul is added on first use of a pooled object. Without a killer, the target
            // fields keep their previous values, which are Vector3.zero and null on a new
            // component.
            if (flySoul == null)
            {
                flySoul = objExpression.AddComponent<PlayerFlySoul>();
            }
            if (flySoul != null)
            {
                flySoul.m_kStartPos = deadPlayer.position;
                if (killer != null)
                {
                    flySoul.m_kTarPos = killer.position;
                    flySoul.m_tarFighter = killer;
                }
                flySoul.transform.position = flySoul.m_kStartPos;
                flySoul.Init();
            }
        }
        return objExpression;
    }
}
