/// <summary>
/// 资源更新：本包不使用 AssetBundle，没有要下载的资源包，更新即重新准备 Resources 里的资源
/// </summary>
public class GameResHelper : Singleton<GameResHelper>
{
    public void DoUpdateGameResource()
    {
        Singleton<GameResMgr>.Instance.Init(null);
    }
}
