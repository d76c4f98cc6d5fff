/*
 * Turns JSON into AVObject rows. ToAVObjects handles an array and ToAVObject one object, so a
 * caller can pass the result to the same ReadInfoJson it uses for cloud rows. Booleans and numbers
 * keep their type, and anything else is stored through ToString.
 */
using System.Collections.Generic;
using AVOSCloud;
using LitJson;

/// <summary>
/// 旧HTTP接口(HttpReq)返回的JSON行转成AVObject，由读云端行的同一套ReadInfoJson读取
/// </summary>
public static class JsonRow
{
    // JSON对象的每个键成为一列
    public static AVObject ToAVObject(JsonData data)
    {
        // Every row gets the class name "JsonData". Each key of the object is copied in turn.
        AVObject obj = new AVObject("JsonData");
        foreach (string key in data.Keys)
        {
            JsonData value = data[key];
            if (value == null)
            {
                obj[key] = null;
            }
            else if (value.IsBoolean)
            {
                obj[key] = (bool)value;
            }
            else if (value.IsInt)
            {
                // IsInt is checked before IsLong, so a value LitJson parsed as an int stays an
                // int. For example, {"ID":3,"Name":"a"} gives ID as int 3 and Name as the string
                // "a".
                obj[key] = (int)value;
            }
            else if (value.IsLong)
            {
                obj[key] = (long)value;
            }
            else if (value.IsDouble)
            {
                obj[key] = (double)value;
            }
            else
            {
                obj[key] = value.ToString();
            }
        }
        return obj;
    }

    // JSON数组的每个元素是一行
    public static List<AVObject> ToAVObjects(JsonData data)
    {
        List<AVObject> objs = new List<AVObject>();
        // The data is indexed as an array. An empty array gives an empty list.
        for (int i = 0; i < data.Count; i++)
        {
            objs.Add(ToAVObject(data[i]));
        }
        return objs;
    }
}
