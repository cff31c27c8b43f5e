using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Objects to and from XML files, and deep copies. A path that is not full is taken under the
/// StreamingAssets folder, where the shipped config files (config/BaseConfig.xml, ...) live.
/// </summary>
public static partial class FileSave
{
    public static T XMLToObject<T>(string path)
    {
        string fullPath = GetFullPath(path, false);
        if (!File.Exists(fullPath))
        {
            Debug.LogError("XMLToObject: no file " + fullPath);
            return default(T);
        }
        using (FileStream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }

    public static void ObjectToXML<T>(T obj, string path, bool isFullPath = false)
    {
        string fullPath = GetFullPath(path, isFullPath);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
        using (FileStream stream = new FileStream(fullPath, FileMode.Create))
        {
            new XmlSerializer(typeof(T)).Serialize(stream, obj);
        }
    }

    /// <summary>
    /// A copy that shares nothing with the original: every field is copied down to the strings,
    /// values and arrays it holds.
    /// </summary>
    public static T Copy<T>(T obj)
    {
        return (T)CopyObject(obj);
    }

    private static object CopyObject(object obj)
    {
        if (obj == null || obj is string || obj.GetType().IsPrimitive || obj.GetType().IsEnum)
        {
            return obj;
        }
        Array array = obj as Array;
        if (array != null)
        {
            Array arrayCopy = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
            {
                arrayCopy.SetValue(CopyObject(array.GetValue(i)), i);
            }
            return arrayCopy;
        }
        object copy = FormatterServices.GetUninitializedObject(obj.GetType());
        for (Type type = obj.GetType(); type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                field.SetValue(copy, CopyObject(field.GetValue(obj)));
            }
        }
        return copy;
    }

    private static string GetFullPath(string path, bool isFullPath)
    {
        return isFullPath ? path : Application.streamingAssetsPath + "/" + path.TrimStart('/');
    }
}
