/*
 * Exposes to Lua a static lookup of UI prefabs by name through GameResMgr.
 */
using UnityEngine;
using SLua;


/// <summary>
/// 给Lua调用的接口都写在这里
/// </summary>
[CustomLuaClass]
public class MyLuaAPI{
	
    public static GameObject GetUIPrefabByName(string name)
    {
        return Singleton<GameResMgr>.Instance.GetUIPrefabByName(name);
    }

}
