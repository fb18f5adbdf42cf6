/*
 * Saves and loads an object's public fields as one text blob on a remote server. Save flattens
 * string, integer and float fields into name#value entries, each ended by a comma, and posts them
 * along with identifiers from NativeConnect. GetValue posts the same identifiers, parses the reply
 * back into a new T and hands it to the callback. Both go through the Request_WWW coroutine, so
 * results always arrive later, never in the calling frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Globalization;
using UnityEngine;

public class PlayerPrefsExtend :MonoBehaviour
{
    private static PlayerPrefsExtend _ppe;
    public static PlayerPrefsExtend Interface
    {
        get
        {
            if (_ppe == null)
            {
                GameObject obj = new GameObject();
                obj.name = "PlayerPrefsExtend";
                _ppe = obj.AddComponent<PlayerPrefsExtend>();
                DontDestroyOnLoad(obj);
            }
            return _ppe;
        }
    }

    /// <summary>
    /// One endpoint serves both saving and loading; the only difference between the two requests is
    /// the content field that Save adds.
    /// </summary>
    private static string DataServer = "https://www.welrarix.cn/loadData/change.login";

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="o"></param>
    public void Save(string objectName, object o)
    {
        StringBuilder builder = new StringBuilder();
        Type type = o.GetType();

        // GetFields returns only public fields, so private fields and properties are never saved.
        FieldInfo[] fiedls = type.GetFields();
        for (int i = 0; i < fiedls.Length; i++)
        {
            string fieldName = objectName + "." + fiedls[i].Name;
            // Dispatch is on the type's short name; bool and any other unmatched field type is
            // skipped.
            switch (fiedls[i].FieldType.Name)
            {
                case "String":
                    {
                        // Null or empty strings are left out, so on load the field keeps whatever
                        // value new T() gave it.
                        if (!string.IsNullOrEmpty(fiedls[i].GetValue(o) as string))
                        {
                            builder.AppendFormat("{0:s}#{1:s},", fieldName, fiedls[i].GetValue(o).ToString());
                        }
                        break;
                    }
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    {
                        // Negative integers are not written either, e.g. a field of -1 is omitted
                        // and loads back as its new T() value.
                        if (Convert.ToInt64(fiedls[i].GetValue(o)) >= 0)
                        {
                            // Example entry: objectName "user" with _gem = 12 gives
                            // "user._gem#12,".
                            builder.AppendFormat("{0:s}#{1:D},", fieldName, Convert.ToInt64(fiedls[i].GetValue(o)));
                        }
                        break;
                    }
                case "Single":
                    {
                        // Invariant culture keeps the decimal separator a dot, so it can't clash
                        // with the comma delimiter; format f gives two decimals, e.g. 1.5 becomes
                        // "1.50".
                        builder.AppendFormat(CultureInfo.InvariantCulture, "{0:s}#{1:f},", fieldName, (float)fiedls[i].GetValue(o));
                        break;
                    }
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("gameId", 1);
        form.AddField("sp", NativeConnect.Connect.GameChannelId);
        form.AddField("deviceCode", NativeConnect.Connect.DeviceCode);
        // openId is empty if no SDK login has completed yet.
        form.AddField("openId", NativeConnect.Connect.SDKOpenId);
        form.AddField("content", builder.ToString());

        // No callback is passed, and Request_WWW retries only when one exists, so a failed save is
        // dropped.
        StartCoroutine(Request_WWW(DataServer, form));
    }

    /// <summary>
    /// 读取
    /// </summary>
    /// <param name="o"></param>
    public void GetValue<T>(string objectName, Action<T> callBack) where T : new()
    {
        // Fields start from new T(), so any field missing from the reply keeps its initializer
        // value.
        T newObj = new T();
        Type type = newObj.GetType();
        FieldInfo[] fiedls = type.GetFields();
        WWWForm form = new WWWForm();
        form.AddField("gameId", 1);
        form.AddField("sp", NativeConnect.Connect.GameChannelId);
        form.AddField("deviceCode", NativeConnect.Connect.DeviceCode);
        form.AddField("openId", NativeConnect.Connect.SDKOpenId);
        StartCoroutine(Request_WWW(DataServer, form, (string data) =>
        {
            Dictionary<string, string> valueDic = new Dictionary<string, string>();
            // The reply is split on commas, then each entry on '#'; entries that don't give
            // exactly two parts are ignored.
            string[] value = data.Split(',');
            for (int i = 0; i < value.Length; i++)
            {
                if (!string.IsNullOrEmpty(value[i]))
                {
                    string[] temp = value[i].Split('#');
                    if (temp.Length == 2)
                    {
                        // A repeated name in the reply makes Add throw, which stops the callback
                        // from running.
                        valueDic.Add(temp[0], temp[1]);
                    }
                }
            }

            for (int i = 0; i < fiedls.Length; i++)
            {
                string fieldName = objectName + "." + fiedls[i].Name;
                if (valueDic.ContainsKey(fieldName))
                {
                    switch (fiedls[i].FieldType.Name)
                    {
                        case "String":
                            {
                                string value1 = valueDic.ContainsKey(fieldName) ? valueDic[fieldName] : string.Empty;
                                fiedls[i].SetValue(newObj, value1);
                                break;
                            }
                        case "Int32":
                        case "Int64":
                        case "Int":
                        case "uInt":
                            {
                                // Parsed as a long, with negatives clamped to 0, then converted to
                                // the field's own type; a value too large for an Int32 field makes
                                // ChangeType throw OverflowException.
                                long value1 = valueDic.ContainsKey(fieldName) ? long.Parse(valueDic[fieldName]) : 0;
                                fiedls[i].SetValue(newObj, Convert.ChangeType(value1 >= 0 ? value1 : 0, fiedls[i].FieldType));
                                break;
                            }
                        case "Single":
                            // Parsed with invariant culture to match how Save wrote it.
                            float value2 = valueDic.ContainsKey(fieldName) ? float.Parse(valueDic[fieldName], CultureInfo.InvariantCulture) : 0;
                            fiedls[i].SetValue(newObj, value2);
                            break;
                    }
                }
            }

            if (callBack != null)
            {
                callBack(newObj);
            }
        }));
    }

    IEnumerator Request_WWW(string getUrl, WWWForm wwForm, Action<string> callBack = null)
    {
        using (WWW www = new WWW(getUrl, wwForm))
        {
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (callBack!=null)
                {
                    callBack(www.text);
                }
            }
            else if (callBack != null)
            {
                // A failed load is asked again a second later, so its caller still gets the saved data.
                yield return new WaitForSeconds(1f);
                StartCoroutine(Request_WWW(getUrl, wwForm, callBack));
            }
        }
    }
}
