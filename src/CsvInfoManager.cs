using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the data-table managers CsvManager constructs: manager M is a singleton holding the rows
/// of Resources/Csv/&lt;name&gt; as T, in file order. The first line of the file names the columns,
/// each a property of T; every other non-empty line is a row, its values split on commas.
/// </summary>
public class CsvInfoManager<M, T> where M : CsvInfoManager<M, T> where T : class, new()
{
    private static M instance;
    protected List<T> listInfo = new List<T>();

    public static M getInstance()
    {
        return instance;
    }

    protected CsvInfoManager(string strName)
    {
        instance = (M)this;
        TextAsset textAsset = Resources.Load("Csv/" + strName) as TextAsset;
        string[] lines = textAsset.text.Split('\n');
        string[] columns = lines[0].Trim().Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.Length > 0)
            {
                string[] values = line.Split(',');
                T info = new T();
                for (int j = 0; j < columns.Length; j++)
                {
                    PropertyInfo property = typeof(T).GetProperty(columns[j]);
                    Type type = property.PropertyType;
                    object value = type.IsEnum ? Enum.Parse(type, values[j]) : Convert.ChangeType(values[j], type);
                    property.SetValue(info, value, null);
                }
                listInfo.Add(info);
            }
        }
    }

    /// <summary>
    /// The row at index, or null out of range.
    /// </summary>
    public T GetInfo(int index)
    {
        if (index >= 0 && index < listInfo.Count)
        {
            return listInfo[index];
        }
        return null;
    }

    public int GetInfoCount()
    {
        return listInfo.Count;
    }
}
