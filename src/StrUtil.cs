/*
 * Groups static string helpers: a validity check, parsing of vectors, times and delimited lists,
 * random display names, and hex output of byte arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 字符工具, 包含了几个常见字符处理函数。抽取随机名字
/// </summary>
public class StrUtil {

    public StrUtil() {
    }

    public static bool IsInvalideString(string value) {
        // The literal text "null" also counts as invalid.
        return string.IsNullOrEmpty(value) || value == "null";
    }

    public static Vector3 StrToVec3(string str) {
        if (string.IsNullOrEmpty(str)) {
            return Vector3.zero;
        }

        // "(1.5,2,3)" becomes (1.5,2,3). A part that fails to parse stays 0, under the current
        // culture's number format. Fewer than three parts throws IndexOutOfRangeException.
        str = str.Trim("()".ToCharArray());
        string[] split = str.Split(',');
        float x;
        float.TryParse(split[0], out x);
        float y;
        float.TryParse(split[1], out y);
        float z;
        float.TryParse(split[2], out z);

        return new Vector3(x, y, z);
    }

    #region 时间格式 :  year,month,day,hour,min,sec
    public static DateTime StringToTime(string str) {
        if (string.IsNullOrEmpty(str)) {
            return DateTime.MinValue;
        }

        string[] strs = str.Split(',');
        // Milliseconds are 0. A non-numeric part throws FormatException, and an impossible date or
        // time throws ArgumentOutOfRangeException.
        return new System.DateTime(int.Parse(strs[0]), int.Parse(strs[1]), int.Parse(strs[2]), int.Parse(strs[3]), int.Parse(strs[4]), int.Parse(strs[5]), 0);
    }
    #endregion

    #region 产生随机名字

    /// <summary>
    /// 随机获取名字
    /// </summary>
    /// <returns></returns>
    public static string GetName() {
        Dictionary<string, NameConfig> dict = NameConfig.Get();
        List<string> nameList = new List<string>(dict.Keys);
        // Random.Range with ints excludes the upper bound, so any key can be picked. An empty
        // dictionary makes the index 0 fail.
        string key = nameList[UnityEngine.Random.Range(0, nameList.Count)];
        return GetConfigName(dict[key]);
    }

    private static string GetConfigName(NameConfig nameConfig) {
        if (nameConfig == null) {
            // Without a config the name is "Pop" followed by 0 to 999.
            return "Pop" + UnityEngine.Random.Range(0, 1000);
        }

        // Each field lists language keys separated by '|'. One key from each is chosen and
        // translated.
        string[] key1Arr = nameConfig.NameKey1.Split('|');
        string[] key2Arr = nameConfig.NameKey2.Split('|');
        string randomKey = key1Arr[UnityEngine.Random.Range(0, key1Arr.Length)];
        string randomKey2 = key2Arr[UnityEngine.Random.Range(0, key2Arr.Length)];
        string name1 = LanguageManager.GetLanguage(randomKey);
        string name2 = LanguageManager.GetLanguage(randomKey2);

        // If the two parts together exceed 14 characters, for example 9+6, only the first part is
        // used. Exactly 14 still joins them.
        if ((name1.Length + name2.Length) > 14) {
            return name1;
        }

        return name1 + name2;
    }
    #endregion

    #region 安全动态字符串解析
    /// <summary>
    /// 一个以某分割字符分割解析动态字符串的函数
    /// </summary>
    /// <returns></returns>
    /// <param name="text">动态字符串</param>
    /// <param name="splitChar">分割字符</param>
    /// <typeparam name="T">将动态返回的类型</typeparam>
    public static List<T> ParseTextToList<T>(string text, char splitChar = ',') {
        // Each part is converted with Convert.ChangeType, so "3:50" with ':' gives [3,50] for int.
        // A part that cannot convert throws FormatException. Empty text yields one empty part,
        // which fails for numeric types.
        List<T> list = new List<T>();
        string[] arr = text.Split(splitChar);
        Type pType = typeof(T);
        for(int i=0; i<arr.Length; i++) {
            list.Add((T)System.Convert.ChangeType(arr[i], pType));
        }
        return list;
    }
    #endregion

    #region 二进制数组直接转为字符串
    /// <summary>
    /// 将二进制数组直接转成一个(16进制)字符串
    /// </summary>
    /// <param name="bytes">二进制数组</param>
    /// <param name="split">每几个字节换行(0不换行)</param>
    /// <returns></returns>
    public static string BytesToString(byte[] bytes, int split = 8) {
        if (bytes == null) {
            return string.Empty;
        }

        StringBuilder strBuilder = new StringBuilder();
        for(int i = 0; i < bytes.Length; i++) {
            // A newline goes before every split-th byte except the first. Bytes 0A,FF,10 with
            // split 2 give "0AFF\n10"; split 0 keeps one line.
            if (i > 0 && split > 0 && i % split == 0) {
                strBuilder.Append("\n");
            }
            strBuilder.Append(bytes[i].ToString("X2"));
        }

        return strBuilder.ToString();
    }
    #endregion
}
