/*
 * A lazily created singleton that stays loaded across scenes and shows character portraits, role
 * effects, bombs and bomb effects in front of its own camera. It exposes that camera's render
 * texture so other code can display the scene. The first read of Instance fetches the "CharShow"
 * prefab from GameResMgr and runs Init, which finds the camera and three anchor transforms and
 * creates the caches; every Show and Hide call depends on that setup. Each Show method looks up a
 * config by ID and activates the cached object whose name matches the config's resource name while
 * deactivating the rest. It loads and caches a new object only on a miss. Hide methods deactivate
 * cached objects without destroying them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 立绘展示
/// </summary>
public class CharShow : MonoBehaviour
{
	private static CharShow m_Instance;
	public static CharShow Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// DontDestroyOnLoad keeps this object and all its cached children alive through
				// scene loads.
				GameObject newCharShow = Singleton<GameResMgr>.Instance.GetPrefabByName("CharShow");
				GameObject.DontDestroyOnLoad(newCharShow);
				m_Instance = newCharShow.GetComponent<CharShow>();
				// The prefab may lack the component, so it is added on demand. Init must run
				// before any Show call because it creates the cache lists.
				if (m_Instance == null) { m_Instance = newCharShow.AddComponent<CharShow>(); }
				
				m_Instance.Init(newCharShow);
			}
			return m_Instance;
		}
		private set { m_Instance = value; }
	}

	public RenderTexture CameraTargetTexture { get; private set; }
	private Transform root;
	private Transform bombFxRoot;
	private Transform roleFxRoot;
	private List<GameObject> showChars;
	private List<GameObject> showRoleFxs;
	private List<GameObject> showBombs;
	private List<GameObject> showBombFxs;

	private void Init(GameObject newCharShow)
	{
		// The prefab must have children named "Camera", "root", "bombFxRoot" and "roleFxRoot". If
		// any is missing, Find returns null and the following member access throws.
		m_Instance.CameraTargetTexture = newCharShow.transform.Find("Camera").GetComponent<Camera>().targetTexture;

		m_Instance.root = newCharShow.transform.Find("root").transform;
		m_Instance.bombFxRoot = newCharShow.transform.Find("bombFxRoot").transform;
		m_Instance.roleFxRoot = newCharShow.transform.Find("roleFxRoot").transform;
		
		// Lists are created only when null, so a repeated Init keeps objects already cached.
		if (m_Instance.showChars == null) { m_Instance.showChars = new List<GameObject>(); }
		if (m_Instance.showRoleFxs == null) { m_Instance.showRoleFxs = new List<GameObject>(); }
		if (m_Instance.showBombs == null) { m_Instance.showBombs = new List<GameObject>(); }
		if (m_Instance.showBombFxs == null) { m_Instance.showBombFxs = new List<GameObject>(); }
	}

	public GameObject Show(int roleID)
	{
		RoleConfig roleConfig = RoleConfig.Get(roleID);
		if (roleConfig == null) { return null; }
		
		bool hasShow = false;
		GameObject result = null;
		// Cached objects are keyed by their GameObject name, which is set when each is first
		// loaded. For example, showing role A then role B leaves A inactive and B active, and
		// showing A again reactivates A without loading it.
		for (int i = 0; i < showChars.Count; i++)
		{
			if (roleConfig.ShowChar == showChars[i].name)
			{
				showChars[i].SetActive(true);
				hasShow = true;
				result = showChars[i];
			}
			else
			{
				showChars[i].SetActive(false);
			}
		}

		if (!hasShow)
		{
			GameObject newChar = Singleton<GameResMgr>.Instance.GetRolePrefabByName(roleConfig.ShowChar);
			newChar.name = roleConfig.ShowChar;
			if (newChar != null)
			{
				newChar.transform.SetParent(root);
				newChar.SetActive(true);
			}
			showChars.Add(newChar);
			result = newChar;
		}
		
		if (result != null)
		{
			// The transform is reset on cache hits too, so the portrait always sits at root's
			// origin with unit scale and no rotation.
			result.transform.localPosition = Vector3.zero;
			result.transform.localRotation = Quaternion.identity;
			result.transform.localScale = Vector3.one;
		}

		return result;
	}

	public void Hide()
	{
		// Only portraits are hidden; role effects, bombs and bomb effects keep their state.
		for (int i = 0; i < showChars.Count; i++)
		{
			showChars[i].SetActive(false);
		}

	}

	public void ShowRoleFx(int roleFxID)
	{
		RoleFxConfig roleFxConfig = RoleFxConfig.Get(roleFxID);
		if (roleFxConfig == null) { return; }

		bool hasShow = false;
		for (int i = 0; i < showRoleFxs.Count; i++)
		{
			if (roleFxConfig.Res == showRoleFxs[i].name)
			{
				showRoleFxs[i].SetActive(true);
				hasShow = true;
			}
			else
			{
				showRoleFxs[i].SetActive(false);
			}
		}

		if (!hasShow)
		{
			GameObject newRoleFx = Singleton<GameResMgr>.Instance.GetFxByName(roleFxConfig.Res);
			newRoleFx.name = roleFxConfig.Res;
			if (newRoleFx != null)
			{
				newRoleFx.transform.SetParent(roleFxRoot);
				// Placement from UIOffset is applied only when the object is first loaded; cache
				// hits keep whatever transform they already have.
				newRoleFx.transform.localPosition = roleFxConfig.UIOffset;
				newRoleFx.transform.localRotation = Quaternion.identity;
				newRoleFx.transform.localScale = Vector3.one;
				LayerUtil.SetLayer(newRoleFx.transform, LayerMask.NameToLayer("Char"));
				newRoleFx.SetActive(true);
			}
			showRoleFxs.Add(newRoleFx);
		}
	}
	public void HideRoleFx()
	{
		// Destroyed entries are pruned as they are found. The i-- makes sure the element that
		// shifts into slot i is checked next and not skipped.
		for (int i = 0; i < showRoleFxs.Count; i++)
		{
			if (showRoleFxs[i] != null)
			{
				showRoleFxs[i].SetActive(false);
			}
			else
			{
				showRoleFxs.RemoveAt(i);
				i--;
			}
		}
	}

	public void ShowBomb(int bombID)
	{
		BombConfig bombConfig = BombConfig.Get(bombID);
		if (bombConfig == null) { return; }

		bool hasShow = false;
		for (int i = 0; i < showBombs.Count; i++)
		{
			if (bombConfig.Res == showBombs[i].name)
			{
				showBombs[i].SetActive(true);
				hasShow = true;
			}
			else
			{
				showBombs[i].SetActive(false);
			}
		}

		if (!hasShow)
		{
			GameObject newBomb = Singleton<GameResMgr>.Instance.GetPropPrefabByName(bombConfig.Res);
			newBomb.name = bombConfig.Res;
			if (newBomb != null)
			{
				// Bombs share the portrait anchor rather than bombFxRoot. The scale is uniform: a
				// UIScale of 2 gives (2, 2, 2).
				newBomb.transform.SetParent(root);
				newBomb.transform.localPosition = bombConfig.UIOffset;
				newBomb.transform.localEulerAngles = bombConfig.UIAngle;
				newBomb.transform.localScale = Vector3.one * bombConfig.UIScale;
				LayerUtil.SetLayer(newBomb.transform, LayerMask.NameToLayer("Char"));
				newBomb.SetActive(true);
			}
			showBombs.Add(newBomb);
		}
	}

	public void HideBomb()
	{
		for (int i = 0; i < showBombs.Count; i++)
		{
			showBombs[i].SetActive(false);
		}
	}

	public void ShowBombFx(int bombID)
	{
		// The bomb ID selects a BombFxConfig, and cached effects are matched against its Show
		// field.
		BombFxConfig bombFxConfig = BombFxConfig.Get(bombID);
		if (bombFxConfig == null) { return; }

		bool hasShow = false;
		for (int i = 0; i < showBombFxs.Count; i++)
		{
			if (bombFxConfig.Show == showBombFxs[i].name)
			{
				showBombFxs[i].SetActive(true);
				hasShow = true;
			}
			else
			{
				showBombFxs[i].SetActive(false);
			}
		}

		if (!hasShow)
		{
			GameObject newBombFx = Singleton<GameResMgr>.Instance.GetFxByName(bombFxConfig.Show);
			newBombFx.name = bombFxConfig.Show;
			if (newBombFx != null)
			{
				newBombFx.transform.SetParent(bombFxRoot);
				newBombFx.transform.localPosition = Vector3.zero;
				newBombFx.transform.localRotation = Quaternion.identity;
				newBombFx.transform.localScale = Vector3.one;
				LayerUtil.SetLayer(newBombFx.transform, LayerMask.NameToLayer("Char"));
				newBombFx.SetActive(true);
			}
			showBombFxs.Add(newBombFx);
		}
	}

	public void HideBombFx()
	{
		for (int i = 0; i < showBombFxs.Count; i++)
		{
			showBombFxs[i].SetActive(false);
		}
	}

}
