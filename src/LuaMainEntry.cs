/*
 * Boots the SLua runtime when the component starts, then runs myMain.lua once init completes.
 * Script loads go through LoadLuaFileCallBack, which reads from Resources/Lua under the data path,
 * and init progress is stored in progress.
 */
using UnityEngine;
using SLua;
using System.IO;





/// <summary>
/// 游戏主入口,加载lua主文件,通过该文件让lua文件接收操作
/// </summary>
public class LuaMainEntry : MonoBehaviour {

    private LuaSvr luaSvr = null;
    private int progress = 0;

	void Start () {
        // Set before the LuaSvr is created, so its first loads already use the file reader below.
        LuaState.loaderDelegate = LoadLuaFileCallBack;
        luaSvr = new LuaSvr();
        luaSvr.init(TickCallBack,InitCompleted,LuaSvrFlag.LSF_BASIC);
	}


    void TickCallBack(int p)
    {
        progress = p;
    }

    void InitCompleted()
    {
        luaSvr.start("myMain.lua");
    }

    public byte[] LoadLuaFileCallBack(string fn)
    {
        string luaDir = Path.Combine(Application.dataPath, "Resources/Lua");

        string path = Path.Combine(luaDir, fn);
        Debug.Log(path);
        FileStream stream = File.Open(path, FileMode.Open);

        long fileLength = stream.Length;
        byte[] buffer = new byte[fileLength];
        stream.Read(buffer, 0, buffer.Length);
        stream.Close();
        return buffer;
    }

    
}
