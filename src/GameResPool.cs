/*
 * Keeps inactive GameObjects in lists keyed by resource name so they can be reused instead of
 * loaded again. Each Get method takes the first pooled instance for the name, asks GameResMgr for
 * a new one when that list is empty or missing, and activates the result. ReturnUnitRes
 * deactivates an instance and parents it under SceneUtils' pool root, which exists only after
 * SceneUtils.InitScene has run. The four getters share one dictionary, so a name used by both an
 * NPC and an effect draws from the same list. ClearAllRes destroys everything still pooled.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameResPool : Singleton<GameResPool> {
    /// <summary>
    /// Maps a resource name to its idle, deactivated instances. Taking reads index 0 and returning
    /// appends, so instances are reused first in, first out.
    /// </summary>
    private Dictionary<string, List<GameObject>> _dictResPool;
    private Dictionary<string, List<GameObject>> ExplodePool;

    public GameResPool() {
        _dictResPool = new Dictionary<string, List<GameObject>>();
        ExplodePool = new Dictionary<string, List<GameObject>>();
    }

    public GameObject GetNPCUnitRes(string resName) {
        // A null or empty name returns null without touching the pool or GameResMgr.
        if (string.IsNullOrEmpty(resName)) {
            return null;
        }
        GameObject obj = null;
        if (this._dictResPool.ContainsKey(resName)) {
            List<GameObject> list = this._dictResPool[resName];
            // A key can remain with an empty list after all its instances were taken; that case
            // falls through to loading a new one.
            if ((list != null) && (list.Count > 0)) {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null) {
            // On a pool miss a new instance is loaded, and the result can still be null.
            obj = Singleton<GameResMgr>.Instance.GetNpcPrefabByName(resName);
        }
        // Pooled instances were deactivated on return, so they are switched back on before being
        // handed out.
        if ((obj != null) && !obj.activeSelf) {
            obj.SetActive(true);
        }
        return obj;
    }

    /// <summary>
    /// Same steps as GetNPCUnitRes, but a miss loads from the role prefabs.
    /// </summary>
    public GameObject GetPlayerUnitRes(string resName) {
        GameObject obj = null;
        if (this._dictResPool.ContainsKey(resName)) {
            List<GameObject> list = this._dictResPool[resName];
            if ((list != null) && (list.Count > 0)) {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null) {
            obj = Singleton<GameResMgr>.Instance.GetRolePrefabByName(resName);
        }
        if ((obj != null) && !obj.activeSelf) {
            obj.SetActive(true);
        }
        return obj;
    }

    /// <summary>
    /// Same steps as GetNPCUnitRes, but a miss loads from the prop prefabs.
    /// </summary>
    public GameObject GetPropUnitRes(string resName) {
        GameObject obj = null;
        if (this._dictResPool.ContainsKey(resName)) {
            List<GameObject> list = this._dictResPool[resName];
            if ((list != null) && (list.Count > 0)) {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null) {
            obj = Singleton<GameResMgr>.Instance.GetPropPrefabByName(resName);
        }
        if ((obj != null) && !obj.activeSelf) {
            obj.SetActive(true);
        }
        return obj;
    }

    /// <summary>
    /// Same steps as GetNPCUnitRes, but a miss loads an effect.
    /// </summary>
    public GameObject GetFxRes(string resName) {
        GameObject obj = null;
        if (this._dictResPool.ContainsKey(resName)) {
            List<GameObject> list = this._dictResPool[resName];
            if ((list != null) && (list.Count > 0)) {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null) {
            obj = Singleton<GameResMgr>.Instance.GetFxByName(resName);
        }
        if ((obj != null) && !obj.activeSelf) {
            obj.SetActive(true);
        }
        return obj;
    }

    public void ReturnUnitRes(UnitBase unit) {
        if (unit == null) {
            return;
        }
        // The unit's model goes back under the unit's own m_resName, so a later getter call with
        // that name can reuse it.
        this.ReturnUnitRes(unit.m_resName, unit.ResModel);
    }

    public void ReturnUnitRes(string resName, GameObject displayObject) {
        // An object with no name cannot be pooled, so it is destroyed at once.
        if (string.IsNullOrEmpty(resName) || (displayObject == null)) {
            if (displayObject != null) {
                Object.DestroyImmediate(displayObject);
            }
            return;
        }
        if (this._dictResPool.ContainsKey(resName)) {
            List<GameObject> list = this._dictResPool[resName];
            // Each name keeps at most 100 idle instances. With 100 already pooled, the 101st
            // returned object is destroyed.
            if (list.Count >= 100) {
                Object.DestroyImmediate(displayObject);
                return;
            }
            displayObject.SetActive(false);
            list.Add(displayObject);
            // The pool root sits at (-100,-100,-100), so parked objects are both inactive and away
            // from the scene.
            displayObject.transform.SetParent(Singleton<SceneUtils>.Instance.ResPoolRootTransform);
        } else {
            // The first return of a name creates its list.
            List<GameObject> list2 = new List<GameObject>();
            this._dictResPool.Add(resName, list2);
            displayObject.SetActive(false);
            list2.Add(displayObject);
            displayObject.transform.SetParent(Singleton<SceneUtils>.Instance.ResPoolRootTransform);
        }
    }

    /// <summary>
    /// Destroys every idle instance and removes all names. Instances currently handed out are not
    /// affected.
    /// </summary>
    public void ClearAllRes() {
        if ((this._dictResPool != null) && (this._dictResPool.Count > 0)) {
            foreach (string str in this._dictResPool.Keys) {
                List<GameObject> list = this._dictResPool[str];
                if (list != null) {
                    for (int i = 0; i < list.Count; i++) {
                        if (list[i] != null) {
                            Object.DestroyImmediate(list[i]);
                            list[i] = null;
                        }
                    }
                }
            }
            this._dictResPool.Clear();
        }
    }

    /// <summary>
    /// Returns how many idle instances are pooled for the name. It returns 0 if the name was never
    /// returned, and also after its instances were all taken.
    /// </summary>
    public int GetResCount(string name) {
        if ((this._dictResPool != null) && (this._dictResPool.Count > 0)) {
            foreach (string str in this._dictResPool.Keys) {
                if (str == name) {
                    List<GameObject> list = this._dictResPool[str];
                    if (list != null) {
                        return list.Count;
                    }
                }
            }
        }
        return 0;
    }
}
