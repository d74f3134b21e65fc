/*
 * Turns a key into localized text. It looks up a LanguageConfig row and reads, by reflection, the
 * property named after currLanguage, falling back to the English property. It then applies
 * string.Format when args are given and turns literal backslash-n pairs into real newlines.
 * FilterUILable applies this to every UILabel under a transform, using each label's current text
 * as the key.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public class LanguageManager
{
    /// <summary>
    /// 当前语言类型(默认Chinese)
    /// </summary>
    public static SystemLanguage currLanguage = SystemLanguage.Chinese;

    /// <summary>
    /// 语言转换
    /// </summary>
    public static string GetLanguage(object key, params object[] args)
    {
        // If no row matches, the key itself goes through formatting and newline conversion, so
        // unknown keys are shown as they are.
        LanguageConfig c = LanguageConfig.Get(key.ToString());
        if (c != null)
        {
            Type type = c.GetType();
            // The property name is the enum name, so SystemLanguage.Chinese looks up a property
            // called "Chinese".
            PropertyInfo info = type.GetProperty(currLanguage.ToString());
            if(info == null)
                info = type.GetProperty(SystemLanguage.English.ToString());
            if(info != null)
                key = (string)info.GetValue(c, null);
        }
        // Formatting happens only when args are supplied, so a text with braces but no args never
        // reaches string.Format.
        if (args != null && args.Length > 0)
            key = string.Format(key.ToString(), args);

        return ProgressNewLine(key.ToString());
    }

    /// <summary>
    /// 语言转换
    /// </summary>
    public static string GetLanguage(string key, params object[] args)
    {
        LanguageConfig c = LanguageConfig.Get(key);
        if (c != null)
        {
            Type type = c.GetType();
            PropertyInfo info = type.GetProperty(currLanguage.ToString());
            if (info == null)
                info = type.GetProperty(SystemLanguage.English.ToString());
            if (info != null)
                key = (string)info.GetValue(c, null);
        }
        if (args != null && args.Length > 0)
            key = string.Format(key, args);

        return ProgressNewLine(key);
    }

    /// <summary>
    /// 换行
    /// </summary>
    public static string ProgressNewLine(string text)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0, iMax = text.Length; i < iMax; i++)
        {
            char c = text[i];
            // A backslash followed by 'n' becomes one newline, and i++ skips the 'n'. The check i
            // < iMax - 1 keeps a trailing lone backslash. For example, the four characters a, \,
            // n, b become "a", newline, "b".
            if (text[i] == '\\' && i < iMax - 1 && text[i + 1] == 'n')
            {
                c = '\n';
                i++;
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 文本解析
    /// </summary>
    public static void FilterUILable(Transform parent)
    {
        // Passing true includes labels on inactive children too.
        UILabel[] labels = parent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0, iMax = labels.Length; i < iMax; i++)
        {
            UILabel label = labels[i];
            if (label != null)
                label.text = GetLanguage(label.text);
        }
    }

}
