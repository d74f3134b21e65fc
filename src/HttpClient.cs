/*
 * A MonoBehaviour that sends one signed POST request per instance. New creates a GameObject under
 * the HttpLoader carrying the URL and error-handling flags. Request turns key/value arguments into
 * string pairs and starts the LoadData coroutine. LoadData spaces sends at least 0.2 s apart
 * across all instances, adds timestamp and client_version, signs the sorted pairs, posts, and
 * passes the reply to ParseData or the connection-error path. Each object destroys itself 2.5 s
 * after its request ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

/// <summary>
/// Http客户端
/// </summary>
public class HttpClient : MonoBehaviour
{
    /// <summary>
    /// Static across all instances, keyed by URL plus query string. A new key is recorded and the
    /// coroutine waits one frame; a key already present skips that wait but is still sent. The key
    /// is removed when the request ends.
    /// </summary>
    static Dictionary<string, string> RequestDic = new Dictionary<string, string>();

    enum ErrorCode
    {
        None,
        ArgsError,
        ConnectError,
        CallBackError
    };
    /// <summary>
    /// Static, so the 0.2-second spacing applies across every HttpClient, not per instance.
    /// </summary>
    static DateTime lastSendTime = DateTime.Now;
    string _strRequest = null;
    IEnumerator LoadData(string key, string[] strs)
    {
        _strRequest = domainUrl + key;
        if (!RequestDic.ContainsKey(_strRequest))
        {
            RequestDic.Add(_strRequest, _strRequest);
            yield return null;
        }

        var span = DateTime.Now - lastSendTime;
        // Waits frame by frame until 0.2 s have passed since the last send. Example: the last send
        // was 0.05 s ago, so it waits at least 0.15 s more.
        while (span.TotalSeconds < 0.2f)
        {
            yield return new WaitForEndOfFrame();//请求过多,下帧处理
            span = DateTime.Now - lastSendTime;
        }
        lastSendTime = DateTime.Now;

        WWWForm form = new WWWForm();
        int strCount = strs.Length / 2;
        for (int i = 0; i < strCount; i++)
        {
            form.AddField(strs[i * 2], strs[i * 2 + 1]);
        }
        int timestamp = MathUtil.GetTimestamp() + CommonValue.TimestampOffset;
        form.AddField("timestamp", timestamp);
        form.AddField("client_version", GameConfig.ClientVersion);

        // Copies the pairs and appends timestamp and client_version, so the signature covers the
        // same fields the form sends. GetSig reorders its array in place.
        string[] computeStrs = new string[strs.Length + 4];
        for (int i = 0; i < strs.Length; i++)
        {
            computeStrs[i] = strs[i];
        }
        computeStrs[computeStrs.Length - 4] = "timestamp";
        computeStrs[computeStrs.Length - 3] = timestamp.ToString();
        computeStrs[computeStrs.Length - 2] = "client_version";
        computeStrs[computeStrs.Length - 1] = GameConfig.ClientVersion;

        // Signature chain: sorted "k=v&..." plus the secret, URL-escaped, lowercased, hex-encoded,
        // lowercased again, then MD5; sent as client_sig.
        var stringA = GetSig(computeStrs);
        stringA = WWW.EscapeURL(stringA);
        string sigHex = SecretInfo.StringToHexString(stringA.ToLower());
        string sig = SecretInfo.ToMd5(sigHex.ToLower());

        form.AddField("client_sig", sig);

        // get params: t = timestamp
        var url = string.Empty;
        if (url.IndexOf("?") < 0)
        {
            url = domainUrl + "?t=" + MathUtil.GetTimestamp();
        }
        else
        {
            url = domainUrl + "&t=" + MathUtil.GetTimestamp();
        }

        // Posts the form to domainUrl.
        WWW www = new WWW(domainUrl, form.data);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            resultStr = www.text;
            www.Dispose();
            www = null;
            ParseData();
        }
        else
        {
            // The error text is kept for OnResult. The callback receives null only when this
            // client handles HTTP errors itself; otherwise it is not called.
            wwwError = www.error;
            www.Dispose();
            www = null;
            OnResult(ErrorCode.ConnectError);
            if (handleHttpError)
            {
                if (callBack != null)
                    callBack(null);
            }
        }

        // Runs on both paths, so every instance schedules its own destruction.
        LoadOver();

        if (RequestDic.ContainsKey(_strRequest))
        {
            RequestDic.Remove(_strRequest);
        }
    }


    //the http signature
    string GetSig(string[] strs)
    {
        // Sorts the key/value pairs by key with string.Compare, moving each value with its key,
        // then joins them. Example: ["b","2","a","1"] becomes "a=1&b=2", with the secret appended
        // directly with no separator.
        string strTemp = string.Empty;
        string strTemp2 = string.Empty;
        int strCount = strs.Length / 2;

        for (int i = 0; i < strCount; i++)
        {
            for (int j = i + 1; j < strCount; j++)
            {
                if (string.Compare(strs[i * 2], strs[j * 2]) > 0)
                {
                    strTemp = strs[i * 2];
                    strTemp2 = strs[i * 2 + 1];
                    strs[i * 2] = strs[j * 2];
                    strs[i * 2 + 1] = strs[j * 2 + 1];
                    strs[j * 2] = strTemp;
                    strs[j * 2 + 1] = strTemp2;
                }
            }
        }

        StringBuilder strBuilder = new StringBuilder();
        int count = strs.Length / 2;
        for (int i = 0; i < count; i++)
        {
            strBuilder.Append(strs[i * 2]);
            strBuilder.Append("=");
            strBuilder.Append(strs[i * 2 + 1]);
            if (i < count - 1)
                strBuilder.Append("&");
        }
        strBuilder.Append(CommonValue.SecretKey);
        return strBuilder.ToString();
    }

    /// <summary>
    /// Malformed JSON stores the exception and does not call the callback. Otherwise the callback
    /// gets the JSON when the caller handles error codes or result is 1; any other case shows a
    /// warning.
    /// </summary>
    void ParseData()
    {
        JsonData json = null;
        try
        {
            json = JsonMapper.ToObject(resultStr);
        }
        catch (Exception e)
        {
            parseError = e;
            OnResult(ErrorCode.CallBackError);
            return;
        }
        // Stays -1 when "result" is missing or not an integer; the code treats -1 as having no
        // error code.
        int result = -1;
        if (json.Keys.Contains("result") && Int32.TryParse(json["result"].ToString(), out result) && result == 10021)
        {
            // Result 10021 raises an event whether or not the reply is then treated as an error.
            Singleton<EventManager>.Instance.FireEvent("ServerTimeNotSameError10021",this, new FloatResultEventArgs { Result = 1f });
        }
        //如果不处理错误码或服务器返回成功码
        if (handleErrorCode || result == 1)
        {
            if (callBack != null)
                callBack(json);//调用回调函数
        }
        else
        {
            NetworkErrorTipsConfig errorTipsConfig = null;
            if (result != -1)
            {
                NetworkErrorTipsConfig.LoadXml(()=> {
                    errorTipsConfig = NetworkErrorTipsConfig.Get(result);
                    if (errorTipsConfig != null)
                    {
                        Singleton<PopMessageItemMgr>.Instance.ShowMsg(errorTipsConfig.Des, PopType.Warning);
                    }
                });
            }

            //如果没有错误码或者没有对应的提示
            if ((result == -1) || (errorTipsConfig == null))
            {
                //如果显示错误码
                if (GameConfig.ShowErrorCode)
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg("错误码 : " + result, PopType.Warning);
                }
                else
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg("数据有误！", PopType.Common);
                }
            }
        }
    }

    /// <summary>
    /// Only ConnectError shows anything. The raw error appears when ShowErrorCode is on, and the
    /// no-connection message appears unless the caller handles HTTP errors. ArgsError and
    /// CallBackError show nothing.
    /// </summary>
    void OnResult(ErrorCode error)
    {
        switch (error)
        {
            case ErrorCode.ConnectError:
                //如果显示错误码
                if (GameConfig.ShowErrorCode)
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg(wwwError, PopType.Common);
                }

                if (!handleHttpError)//如果不处理HTTP错误
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg(GameConfig.NoConnection, PopType.Common);
                }
                break;
            case ErrorCode.CallBackError:
                break;
        }
    }

    bool handleErrorCode = false;
    bool handleHttpError = false;
    /// <summary>
    /// 处理请求API，开始读取数据
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public bool Request(HttpCallBack callBack, params object[] args)
    {
        this.callBack = callBack;
        if (args.Length % 2 != 0)
        {
            OnResult(ErrorCode.ArgsError);
            return false;
        }

        int size = args.Length / 2;
        string str = string.Empty;

        for (int i = 0; i < size; i++)
        {
            if (string.IsNullOrEmpty(str))
            {
                str = args[i * 2].ToString() + "=" + args[i * 2 + 1].ToString();
            }
            else
            {
                str = str + "&" + args[i * 2].ToString() + "=" + args[i * 2 + 1].ToString();
            }
        }

        string[] strs = new string[args.Length];
        for (int i = 0; i < size; i++)
        {
            strs[i * 2] = args[i * 2].ToString();
            strs[i * 2 + 1] = args[i * 2 + 1].ToString();
        }
        StartCoroutine(LoadData(str, strs));
        return true;
    }

    /// <summary>
    /// Destroys the object 2.5 s later, after the callback has already run.
    /// </summary>
    void LoadOver()
    {
        Destroy(gameObject, 2.5f);
    }

    public string domainUrl;
    string wwwError;
    Exception parseError;
    HttpCallBack callBack = null;//回调函数
    string resultStr;
    /// <summary>
    /// Each call creates a new GameObject named "~net-&gt;" plus netname, parented under the
    /// HttpLoader instance, so one client serves one request.
    /// </summary>
    public static HttpClient New(string url, string netname, bool handleErrorcode = false,bool handleHttpErrore = false)
    {
        HttpLoader httpLoader = HttpLoader.GetInstance("HttpClient", false);
        //  new one gameobject
        GameObject obj = new GameObject("~net->" + netname);
        //  set parent
        obj.transform.parent = httpLoader.transform;
        //  port server data
        HttpClient httpClient = obj.AddComponent<HttpClient>();
        httpClient.handleErrorCode = handleErrorcode;
        httpClient.handleHttpError = handleHttpErrore;
        httpClient.domainUrl = url;
        // cancel
        httpLoader.Cancel(null);
        return httpClient;
    }
}
