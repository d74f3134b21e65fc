/*
 * Downloads a URL through WWW and passes the result to registered callbacks, optionally caching
 * the bytes under persistentDataPath. GetInstance maps each URL to one loader component on a
 * shared persistent GameObject, reusing idle components via New, and Request starts the LoadData
 * coroutine only for a freshly reserved loader. LoadData prefers a cached copy, saves new
 * downloads, calls every callback whether or not the load failed, then frees the loader.
 * PlayerPrefs keyed by the URL records which cached version is on disk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

// HttpLoader 下载器
public class HttpLoader : MonoBehaviour
{
    /// <summary>
    /// Values of zero or below are ignored, leaving the previous limit (3 by default).
    /// </summary>
    public static int maxLine // 最大加载线程数,需要动态显示loading时可以设置此值
    {
        get
        {
            return _maxLine;
        }
        set
        {
            if (value > 0)
            {
                _maxLine = value;
            }
        }
    }
    private static int _maxLine = 3;                // 加载器queue中可同时加载的最大数
    /// <summary>
    /// Prefix FormatUrl adds to any URL without "://", turning relative asset paths into full
    /// addresses.
    /// </summary>
    public static string domainUrl = "https://cdn.gamestudio.example/Assets/bombman2_6/";
    private static GameObject loaderHolder;
    /// <summary>
    /// One loader per URL: repeated GetInstance calls share it until RemoveInstance drops the
    /// entry.
    /// </summary>
    private static Dictionary<string, HttpLoader> loaderMap = new Dictionary<string, HttpLoader>();
    public string urlRequest;
    private List<LoaderCallBack> onloadedList = new List<LoaderCallBack>();
    public bool saveToLocal;
    /// <summary>
    /// 0 idle and reusable, 1 reserved by New, 2 loading, 3 finished; LoadData and RemoveInstance
    /// return it to 0.
    /// </summary>
    private int _loadStatus;
    private WWW webRequest;
    private Type resultType;
    private int version;
    /// <summary>
    /// Gives the ToLocalFileName result without its extension: ver, when positive, is appended as
    /// lv, the URL is passed to SecretInfo.ToMd5, and the folder is prefixed only when the URL has
    /// no colon.
    /// </summary>
    public string GetLocalVoiceFileName(string url, int ver)
    {
        if (string.IsNullOrEmpty(url))
        {
            return url;
        }
        string savename = string.Empty;
        string extension = GetFileType(url);
        if (string.IsNullOrEmpty(extension))
        {
            extension = "evo";
            savename = GetFolder(url) + SecretInfo.ToMd5(url);
        }
        if (ver > 0)
        {
            if (url.IndexOf('?') < 0)
            {
                url += "?lv=" + ver;
            }
            else
            {
                url += "&lv=" + ver;
            }
        }
        if (url.IndexOf(':') >= 0)
        {
            savename = SecretInfo.ToMd5(url);
        }
        else
        {
            savename = GetFolder(url) + "/" + SecretInfo.ToMd5(url);
        }

        return savename;
    }
    /// <summary>
    /// Reuses the first component with status 0, else adds one; marking it 1 stops a second call
    /// from taking it.
    /// </summary>
    protected static HttpLoader New()
    {
        if (loaderHolder == null)
        {
            loaderHolder = new GameObject("net->HttpLoader");
            DontDestroyOnLoad(loaderHolder);
        }
        GameObject holder = loaderHolder;
        HttpLoader[] loaders = holder.GetComponents<HttpLoader>();
        if (loaders != null && loaders.Length > 0)
        {
            for (int i = 0; i < loaders.Length; i++)
            {
                HttpLoader loader = loaders[i];
                if (loader.loadStatus == 0)
                {
                    loader.loadStatus = 1;
                    return loader;
                }
            }
        }
        if (!loaderHolder.activeSelf)
        {
            loaderHolder.SetActive(true);
        }
        HttpLoader newLoader = holder.AddComponent<HttpLoader>();
        newLoader.loadStatus = 1;
        return newLoader;
    }
    /// <summary>
    /// saveToLocal is overwritten on each call, so the last caller for a shared URL decides whether
    /// it is cached.
    /// </summary>
    public static HttpLoader GetInstance(string url, bool saveToLocal = false)
    {
        Debug.Log("HttpLoader.GetInstance():" + url);
        HttpLoader loader = null;
        if (loaderMap.ContainsKey(url))
        {
            loader = loaderMap[url];
        }
        else
        {
            loader = HttpLoader.New();
            loaderMap.Add(url, loader);
        }
        loader.urlRequest = url;
        loader.saveToLocal = saveToLocal;
        return loader;
    }
    public static void RemoveInstance(HttpLoader loader)
    {
        if (loaderMap.ContainsKey(loader.urlRequest))
        {
            loaderMap.Remove(loader.urlRequest);
            loader.loadStatus = 0;
        }
    }
    private void OnDestroy()
    {
        loaderHolder = null;
    }
    public int loadStatus
    {
        get
        {
            return _loadStatus;
        }
        protected set
        {
            _loadStatus = value;
        }
    }
    /// <summary>
    /// Example: "a.png" becomes domainUrl + "a.png?t=" plus the MathUtil timestamp, while "x?v=1"
    /// gets "&amp;t=" instead, so each request URL differs.
    /// </summary>
    protected string FormatUrl(string url)
    {
        if (url.IndexOf("://") < 0)
        {
            url = domainUrl + url;
        }
        if (url.IndexOf("?") < 0)
        {
            url += "?t=" + MathUtil.GetTimestamp();
        }
        else
        {
            url += "&t=" + MathUtil.GetTimestamp();
        }
        return url;
    }
    protected string GetPathWithoutParam(string url)
    {
        if (string.IsNullOrEmpty(url)) return url;
        if (url.IndexOf("?") < 0) return url;
        string[] splits = url.Split('?');
        return splits[0];
    }
    /// <summary>
    /// Drops the last segment only when it has a dot: "a\b/c.png" gives "a/b", while "a/b/c" is
    /// returned unchanged.
    /// </summary>
    protected string GetFolder(string url)
    {
        if (string.IsNullOrEmpty(url)) return url;
        url = url.Replace('\\', '/');
        string[] urls = url.Split('/');
        string lastSeg = urls[urls.Length - 1];
        int count = urls.Length;
        if (lastSeg.IndexOf('.') >= 0)
        {
            count--;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < count; i++)
        {
            builder.Append(urls[i]);
            if (i < count - 1)
            {
                builder.Append('/');
            }
        }

        return builder.ToString();
    }
    /// <summary>
    /// Returns the text after the last dot once the query is cut: "a/b.tar.gz?x=1" gives "gz"; a
    /// trailing slash gives an empty string.
    /// </summary>
    protected string GetFileType(string url)
    {
        string fileType = string.Empty;
        if (string.IsNullOrEmpty(url))
        {
            return fileType;
        }
        if (url.IndexOf('?') >= 0)
        {
            url = url.Split('?')[0];
        }
        if (url.EndsWith("/") || url.EndsWith("\\"))
        {
            return fileType;
        }
        if (url.IndexOf('.') >= 0)
        {
            string[] splits = url.Split('.');
            return splits[splits.Length - 1];
        }

        return fileType;
    }

    /// <summary>
    /// Example: "img/a.png" with ver 2 becomes "img/a.png?lv=2"; with no colon the folder "img" is
    /// kept, giving "img/" + ToMd5 of that string + ".png". The version is inside the hashed text,
    /// so each version gets its own file; no extension gives ".evo", and a colon drops the folder.
    /// </summary>
    protected string ToLocalFileName(string url, int ver)
    {
        if (string.IsNullOrEmpty(url))
        {
            return url;
        }
        string savename = string.Empty;
        string extension = GetFileType(url);
        if (string.IsNullOrEmpty(extension))
        {
            extension = "evo";
            savename = GetFolder(url) + SecretInfo.ToMd5(url);
        }
        if (ver > 0)
        {
            if (url.IndexOf('?') < 0)
            {
                url += "?lv=" + ver;
            }
            else
            {
                url += "&lv=" + ver;
            }
        }
        if (url.IndexOf(':') >= 0)
        {
            savename = SecretInfo.ToMd5(url);
        }
        else
        {
            savename = GetFolder(url) + "/" + SecretInfo.ToMd5(url);
        }
        return savename + "." + extension;
    }
    protected string FormatLocalPath(string path)
    {
        if (path.IndexOf("file://") < 0)
        {
            path = "file:///" + path;
            path = path.Replace("////", "///");
        }
        return path;
    }
    /// <summary>
    /// Coroutine started by Request; with saveToLocal it loads the cached file when present and
    /// otherwise sets needSave, so only remote downloads are written back.
    /// </summary>
    protected IEnumerator LoadData(string url)
    {
        if (debug)
        {
            Debug.Log("loadData()-->" + url);
        }
        bool needSave = false;
        string filePath = FormatUrl(url);
        if (saveToLocal)
        {
            string path = ToLocalFileName(url, version);
            //以localFilePath保存
            path = Path.Combine(Application.persistentDataPath, path);
            if (File.Exists(path))
            {
                filePath = FormatLocalPath(path);
            }
            else
            {
                needSave = true;
            }
        }
        loadStatus = 2;//正在加载
        WWW www = new WWW(filePath);
        yield return www;
        loadStatus = 3;//已加载完成(包括成功和失败)
        if (debug)
        {
            Debug.Log("loaded()url-->" + www.url);
            Debug.Log("loaded()error-->" + www.error);
            Debug.Log("loaded()isDone-->" + www.isDone);
        }

        // Callbacks run in both branches with the same WWW, so they must check its error
        // themselves.
        if (string.IsNullOrEmpty(www.error))
        {
            if (needSave)
            {
                SaveFile(url, www);
            }

            for (int i = 0; i < onloadedList.Count; i++)
            {
                onloadedList[i](www);
            }
        }
        else
        {
            Debug.LogWarning(www.url + "::loaded()-->" + www.error);
            //失败
            for (int i = 0; i < onloadedList.Count; i++)
            {
                onloadedList[i](www);
            }
        }
        // Emptying the list and returning the loader to the pool means a later download of this
        // URL needs a new GetInstance call.
        onloadedList.Clear();
        loadStatus = 0;
        RemoveInstance(this);
    }

    /// <summary>
    /// Finds the cached file from the version PlayerPrefs holds under the URL and, only if it
    /// exists, deletes it and resets that version to 0.
    /// </summary>
    public void DeleteLocalFile()
    {
        int oldVersion = PlayerPrefs.GetInt(urlRequest, 0);
        string localName = ToLocalFileName(urlRequest, oldVersion);
        localName = Application.persistentDataPath + "/" + localName;
        if (File.Exists(localName))
        {
            File.Delete(localName);
            PlayerPrefs.SetInt(urlRequest, 0);
            PlayerPrefs.Save();
        }
    }

    public bool debug;
    private string oldFilePath;
    /// <summary>
    /// A requested version different from the stored one deletes the old version's cached file if
    /// present, even when callBack is null and false is returned.
    /// </summary>
    public bool Request(LoaderCallBack callBack, int version = 0)
    {
        int oldVersion = PlayerPrefs.GetInt(urlRequest, 0);
        if (oldVersion != version)
        {
            //删除老文件
            string localName = ToLocalFileName(urlRequest, oldVersion);
            localName = Application.persistentDataPath + "/" + localName;
            if (File.Exists(localName))
            {
                File.Delete(localName);
            }
        }
        if (callBack == null)
        {
            return false;
        }
        // A callback already listed is not added twice, so it runs once per load.
        if (onloadedList.IndexOf(callBack) < 0)
        {
            onloadedList.Add(callBack);
        }
        this.version = version;
        // Only a loader in state 1 starts LoadData; while loading, the callback just joins the
        // list and is called when that load ends.
        if (loadStatus == 1 && onloadedList.Count > 0)
        {
            StartCoroutine(LoadData(urlRequest));
            return true;
        }
        return true;
    }
    public void Cancel(LoaderCallBack callBack)
    {
        if (callBack != null)
        {
            onloadedList.Remove(callBack);
        }
        if (onloadedList.Count <= 0)
        {
            loadStatus = 0;
            RemoveInstance(this);
        }
    }

    /// <summary>
    /// Creates the folder from GetFolder, which drops the file segment because it ends in an
    /// extension, writes the bytes, then stores the version in PlayerPrefs under urlRequest;
    /// exceptions are only logged.
    /// </summary>
    void SaveFile(string url, WWW www)
    {
        try
        {
            string localName = ToLocalFileName(url, version);
            //以localFilePath保存
            localName = Path.Combine(Application.persistentDataPath, localName);
            string dir = GetFolder(localName); //路径
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(localName, www.bytes); //保存本地
            PlayerPrefs.SetInt(urlRequest, version);
            PlayerPrefs.Save();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
}
