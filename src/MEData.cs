/*
 * Static helpers for storing and reading data. They wrap PlayerPrefs key/value saves and list
 * files in a directory. Other helpers parse XML from strings or Resources text assets and walk
 * JSON trees. The rest read and write text files, binary-serialized files and XML-serialized
 * objects. Unless told otherwise, file helpers work in Application.persistentDataPath. The binary
 * helpers use VersionDeserializationBinder, which resolves saved type names against the running
 * assembly.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class MEData
{
    public static string streamingAssetsPath
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return "jar:file://" + Application.dataPath + "!/assets";
            }
            return Application.streamingAssetsPath;
        }
    }

    public enum MEFILE_STATUS
    {
        EMPTY,
        LOADING,
        READY,
        NOFILE,
        XMLERROR,
        BADIDS,
        UNKNOW
    }

    /// <summary>
    /// PlayerPrefs only writes to disk on Save, so values set with a_saveNow false persist only
    /// after a later Save call.
    /// </summary>
    public static void SaveStringValue(string a_key, string a_value, bool a_saveNow = false)
    {
        PlayerPrefs.SetString(a_key, a_value);
        if (a_saveNow)
        {
            Save();
        }
    }

    public static void SaveIntValue(string a_key, int a_value, bool a_saveNow = false)
    {
        PlayerPrefs.SetInt(a_key, a_value);
        if (a_saveNow)
        {
            Save();
        }
    }

    public static void SaveFloatValue(string a_key, float a_value, bool a_saveNow = false)
    {
        PlayerPrefs.SetFloat(a_key, a_value);
        if (a_saveNow)
        {
            Save();
        }
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// An empty key wipes every PlayerPrefs entry; any other key deletes just that entry.
    /// </summary>
    public static void CleanSave(string a_key = "")
    {
        if (a_key == string.Empty)
        {
            PlayerPrefs.DeleteAll();
        }
        else
        {
            PlayerPrefs.DeleteKey(a_key);
        }
    }

    /// <summary>
    /// Lists the full paths of the files directly inside a_directory, under a_path or under
    /// Application.dataPath by default. A missing a_path logs a warning and also falls back to
    /// dataPath. Problems are reported as text entries in the list rather than as errors, so
    /// callers must tell those messages apart from file paths. For example, "Levels" with no path
    /// is looked up in dataPath + "/Levels/".
    /// </summary>
    public static List<string> GetFilesInDirectory(string a_directory, string a_path = "")
    {
        if (a_path != string.Empty)
        {
            if (!Directory.Exists(a_path))
            {
                Debug.LogWarning(a_path + " doesn't exists");
                a_path = string.Empty;
            }
        }
        if (a_path == string.Empty)
        {
            a_path = Application.dataPath;
        }

        List<string> list = new List<string>();
        a_directory = a_path + "/" + a_directory + "/";
        if (Directory.Exists(a_directory))
        {
            foreach (string d in Directory.GetFiles(a_directory))
            {
                list.Add(d);
            }
            if (list.Count == 0)
            {
                list.Add(a_directory + "is empty dir");
            }
        }
        else
        {
            list.Add("No directory with that name");
        }
        return list;
    }

    /// <summary>
    /// Loads a TextAsset from a Resources folder, so a_path is relative to Resources and has no
    /// extension. If the asset is not found, the result is null.
    /// </summary>
    public static XmlDocument LoadXMLFromPath(string a_path, bool a_skipBom = true)
    {
        TextAsset sharedContent = Resources.Load(a_path, typeof(TextAsset)) as TextAsset;

        if (sharedContent == null)
        {
        }

        return LoadXML(sharedContent, a_skipBom);
    }

    public static XmlDocument LoadXML(string a_string, bool a_skipBOM = true)
    {
        // The flag is overwritten, so the whole string is always parsed and the skipping branch
        // never runs.
        a_skipBOM = false;
        XmlDocument xmlDoc = new XmlDocument();
        StringReader str = new StringReader(a_string);
        // Parse errors are caught and dropped, so a bad string still returns an XmlDocument rather
        // than throwing.
        try
        {
            if (a_skipBOM)
            {
                str.Read();
                xmlDoc.Load((TextReader)str);
            }
            else
            {
                xmlDoc.Load((TextReader)str);
            }
        }
        catch (Exception)
        {
        }
        return xmlDoc;
    }

    public static XmlDocument LoadXML(TextAsset a_textAsset, bool a_skipBom = true)
    {
        if (a_textAsset == null)
        {
            return null;
        }
        return LoadXML(a_textAsset.text, a_skipBom);

    }

    /// <summary>
    /// Writes the whole document, declaration included if present, into an in-memory string.
    /// </summary>
    public static string GetXMLAsString(XmlDocument myxml)
    {

        StringWriter stringWriter = new StringWriter();
        XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
        myxml.WriteTo(xmlTextWriter);
        string xmlstring = stringWriter.ToString();
        return xmlstring;

    }

    public static JSONObject jsonDecode(string a_json)
    {
        JSONObject c = new JSONObject(a_json);
        return c;
    }

    /// <summary>
    /// Recursively visits every nested value of a JSON tree. Objects are walked through their
    /// parallel keys and list entries, and arrays through their elements. Scalar types end the
    /// recursion without doing anything.
    /// </summary>
    public static void accessData(JSONObject obj)
    {
        switch (obj.type)
        {

            case JSONObject.Type.OBJECT:
                for (int i = 0; i < obj.list.Count; i++)
                {
                    string key = (string)obj.keys[i];
                    JSONObject val = (JSONObject)obj.list[i];
                    accessData(val);
                }
                break;
            case JSONObject.Type.ARRAY:
                foreach (JSONObject val in obj.list)
                {
                    accessData(val);
                }
                break;
            case JSONObject.Type.STRING:
                break;
            case JSONObject.Type.NUMBER:
                break;
            case JSONObject.Type.BOOL:
                break;
            case JSONObject.Type.NULL:
                break;

        }
    }

    /// <summary>
    /// Recursively walks a tree made of List&lt;object&gt; and Dictionary&lt;string, object&gt;
    /// nodes, visiting dictionary values only. Any other value ends that branch.
    /// </summary>
    public static void decodePart(System.Object val)
    {
        if (val as List<System.Object> != null)
        {
            foreach (System.Object val1 in val as List<System.Object>)
            {
                MEData.decodePart(val1);
            }
        }
        else if (val as Dictionary<string, System.Object> != null)
        {
            foreach (KeyValuePair<string, System.Object> va2 in val as Dictionary<string, System.Object>)
            {
                MEData.decodePart(va2.Value);
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Creates or overwrites the file, and WriteLine adds a line break after the content. I/O
    /// errors are thrown to the caller, so true is the only value returned.
    /// </summary>
    public static bool WriteToFile(string a_filename, string a_content, string a_path = "")
    {
        if (a_path == string.Empty)
        {
            a_path = Application.persistentDataPath;
        }

        string a = a_path + "/" + a_filename;
        StreamWriter outStream = File.CreateText(a);
        outStream.WriteLine(a_content);
        outStream.Close();
        return true;
    }

    /// <summary>
    /// Reads the whole file into one string and throws if the file does not exist.
    /// </summary>
    public static string ReadFromFile(string a_filename, string a_path = "")
    {
        if (a_path == string.Empty)
        {
            a_path = Application.persistentDataPath;
        }

        string a = a_path + "/" + a_filename;
        StreamReader inStream = new StreamReader(a);
        string content = inStream.ReadToEnd();
        inStream.Close();
        return content;
    }

    /// <summary>
    /// Opens the file in persistentDataPath and binary-deserializes it. The cast throws if the
    /// stored object is not a T.
    /// </summary>
    public static T ReadSerializedFile<T>(string a_filename)
    {
        T objTmp;
        Stream myStreamTmp = File.Open(Application.persistentDataPath + "/" + a_filename, FileMode.Open);

        VersionDeserializationBinder binderTmp = new VersionDeserializationBinder();
        BinaryFormatter formatterTmp = new BinaryFormatter();
        formatterTmp.Binder = binderTmp;
        objTmp = (T)formatterTmp.Deserialize(myStreamTmp);

        myStreamTmp.Close();

        return objTmp;
    }


    /// <summary>
    /// FileMode.Create overwrites any existing file. The binder is set here as well, though it
    /// takes part only when reading.
    /// </summary>
    public static bool SaveSerializedFile<T>(string a_filename, T a_content)
    {
        Stream myStreamTmp = File.Open(Application.persistentDataPath + "/" + a_filename, FileMode.Create);

        VersionDeserializationBinder binderTmp = new VersionDeserializationBinder();
        BinaryFormatter formatterTmp = new BinaryFormatter();
        formatterTmp.Binder = binderTmp;
        formatterTmp.Serialize(myStreamTmp, a_content);

        myStreamTmp.Close();

        return true;
    }

    public static string Serialize<T>(T a_object)
    {
        StringWriter stringWriter = new StringWriter();
        XmlSerializer serializerObj = new XmlSerializer(typeof(T));
        serializerObj.Serialize(stringWriter, a_object);
        return stringWriter.ToString();
    }

    /// <summary>
    /// An empty string gives default(T) without calling the XmlSerializer. Malformed XML throws.
    /// </summary>
    public static T Deserialize<T>(string a_string)
    {
        T objTmp = default(T);
        if (a_string == string.Empty)
        {
            return objTmp;
        }
        XmlSerializer serializerObj = new XmlSerializer(typeof(T));

        StringReader textReader = new StringReader(a_string);
        objTmp = (T)serializerObj.Deserialize(textReader);
        textReader.Close();
        return objTmp;
    }
}

public sealed class VersionDeserializationBinder : System.Runtime.Serialization.SerializationBinder
{
    /// <summary>
    /// Ignores the assembly name recorded in the stream and looks the type up in the currently
    /// executing assembly. This keeps saved data loadable when that assembly's full name changes.
    /// Returning null when either name is empty leaves binding to the formatter's default
    /// behaviour.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            Type typeTmp = null;
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            typeTmp = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            return typeTmp;
        }
        return null;
    }
}
