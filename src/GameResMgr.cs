/*
 * Loads game assets from Unity's Resources folder, using paths built by AssetPathUtil. Init loads
 * the three shaders and fires LoadResChange before and after, then calls its callback;
 * GameResHelper starts it with no callback. XML configs are parsed into an XmlDocument, and
 * prefabs go through one private Instantiate that clones and renames them. Textures and audio
 * clips are returned as the loaded assets themselves.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// 资源管理：从 Resources 按 AssetPathUtil 的目录取配置表、界面、角色、道具、特效、贴图、音效和 shader。
/// 不使用 AssetBundle(CommonValue.UseAssetBundle 为 false)，所以资源都随包在 Resources 里。
/// 预设类资源每次返回一个新的实例。
/// </summary>
public class GameResMgr : Singleton<GameResMgr>
{
    public Shader NormalShader { get; private set; }     //正常显示
    public Shader StealthShader { get; private set; }    //隐身(半透明)
    public Shader DeadShader { get; private set; }       //死亡

    /// <summary>
    /// 准备资源：加载 shader，过程中通过 "LoadResChange" 发出提示文字，完成后回调
    /// </summary>
    public void Init(Action onInited)
    {
        FireLoadResChange("正在加载资源...");

        // Resources.Load returns null when nothing is at the path, so any of these shader
        // properties can be null.
        NormalShader = Resources.Load<Shader>(AssetPathUtil.GetShaderPath("NormalShader"));
        StealthShader = Resources.Load<Shader>(AssetPathUtil.GetShaderPath("StealthShader"));
        DeadShader = Resources.Load<Shader>(AssetPathUtil.GetShaderPath("DeadShader"));

        FireLoadResChange("资源加载完成");

        if (onInited != null)
            onInited();
    }

    void FireLoadResChange(string tips)
    {
        StringResultEventArgs args = new StringResultEventArgs();
        args.Result = tips;
        // The tip text travels in StringResultEventArgs.Result, with this manager as the sender.
        Singleton<EventManager>.Instance.FireEvent(EventName.LoadResChange, this, args);
    }

    /// <summary>
    /// 读取 config/ 下的 xml 配置，没有这个文件时返回 null
    /// </summary>
    public XmlDocument GetXmlByName(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>(AssetPathUtil.GetGameXmlPath(name));
        if (asset == null)
            return null;
        XmlDocument doc = new XmlDocument();
        // With no resolver, no external DTD or entity is fetched while the XML loads.
        doc.XmlResolver = null;
        //从字节流读取，文件开头的 UTF-8 BOM 不影响解析
        using (MemoryStream stream = new MemoryStream(asset.bytes))
        {
            doc.Load(stream);
        }
        return doc;
    }

    public GameObject GetUIPrefabByName(string name)
    {
        return Instantiate(AssetPathUtil.GetGameUIPath(name));
    }

    public GameObject GetPrefabByName(string name)
    {
        return Instantiate(AssetPathUtil.GetPrefabPath(name));
    }

    public GameObject GetRolePrefabByName(string name)
    {
        return Instantiate(AssetPathUtil.GetGameRolePath(name));
    }

    public GameObject GetNpcPrefabByName(string name)
    {
        return Instantiate(AssetPathUtil.GetGameNpcPath(name));
    }

    public GameObject GetPropPrefabByName(string name)
    {
        return Instantiate(AssetPathUtil.GetGamePropPath(name));
    }

    public GameObject GetFxByName(string name)
    {
        return Instantiate(AssetPathUtil.GetFxPath(name));
    }

    /// <summary>
    /// 贴图 Textures/folder/name
    /// </summary>
    public Texture GetTextureByName(string name, string folder)
    {
        // Unlike the prefab getters, this returns the loaded asset itself, with no clone and no
        // error log when it is missing.
        return Resources.Load<Texture>(AssetPathUtil.GetTexturePath(folder + "/" + name));
    }

    public AudioClip GetAudioClipByName(string name)
    {
        return Resources.Load<AudioClip>(AssetPathUtil.GetAudioClipPath(name));
    }

    /// <summary>
    /// 预设的新实例；找不到预设时返回 null
    /// </summary>
    GameObject Instantiate(string path)
    {
        // When the prefab is missing, this logs an error and returns null, so every prefab getter
        // can return null.
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("找不到资源：" + path);
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate<GameObject>(prefab);
        //与 Unity 一样，实例名为预设名加 "(Clone)"，这里去掉，调用方按预设名找对象
        go.name = prefab.name;
        return go;
    }
}
