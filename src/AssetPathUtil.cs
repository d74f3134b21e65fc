/// <summary>
/// 记录AssetBundle相关资源的路径
/// </summary>
public class AssetPathUtil
{
    // 一级路径
	//================================================================================
	
	public static string UIPREFAB_PATH		= "UI/";
	/// <summary>
	/// Every prefix ends in a slash so the getters can append a name directly. They are mutable
	/// statics, not constants, so reassigning one changes every path built from it afterwards.
	/// </summary>
	public static string CONFIG_PATH		= "config/";
	public static string NPC_PATH			= "npc/";
	public static string PROP_PATH			= "prop/";
	public static string ROLE_PATH			= "role/";
	public static string AUDIOCLIP_PATH		= "audioclip/";
	public static string FX_PATH			= "fx/";
	public static string SHADER_PATH		= "Shaders/";
	public static string TEXTURE_PATH		= "Textures/";
	public static string PREFAB_PATH		= "Prefab/";

	//================================================================================	
	
	public static string GetGameXmlPath(string name)
	{
		// Plain concatenation with no separator handling, so GetGameXmlPath("item") gives
		// "config/item" and a name that starts with a slash gives a double slash.
		return CONFIG_PATH + name;
	}

	public static string GetGameUIPath(string name) 
	{
		return UIPREFAB_PATH + name;
	}

	public static string GetGameNpcPath(string name) 
	{
		return NPC_PATH + name;
	}

	public static string GetGameRolePath(string name)
	{
		return ROLE_PATH + name;
	}

	public static string GetGamePropPath(string name) 
	{
		return PROP_PATH + name;
	}

    public static string GetGameMountPath(string name)
    {
        // Mounts use the npc prefix, so this returns the same string as GetGameNpcPath for the
        // same name.
        return NPC_PATH + name;
    }

	public static string GetAudioClipPath(string name)
	{
		return AUDIOCLIP_PATH + name;
	}

	public static string GetFxPath(string name)
	{
		return FX_PATH + name;
	}

	public static string GetShaderPath(string name)
	{
		return SHADER_PATH + name;
	}

	public static string GetTexturePath(string path)
	{
		return TEXTURE_PATH + path;
	}

	public static string GetPrefabPath(string path)
	{
		return PREFAB_PATH + path;
	}
}
