/*
 * Keeps one JSON object, stored in PlayerPrefs under "local_data" as compressed Base64, and lets
 * callers read and change it by one to three nested keys. Each getter, Set, Add, Remove and
 * GetJSON first loads the object into the static cache if it is not there yet, so no setup call is
 * needed. Set and EncodeText write the whole object back to PlayerPrefs at once. Add and Remove
 * change only the cached copy, which reaches storage on the next Set or EncodeText.
 */
using SimpleJSON;
using UnityEngine;

public class LocalJSON {

    /// <summary>
    /// Decoded copy shared by all methods; null means it has not been loaded yet.
    /// </summary>
    static JSONClass json;

    public static string GetString(string value_1)
    {
        if (json == null) DecodeText();

        return json[value_1].AsString;
    }

    public static string GetString(string value_1, string value_2)
    {
        if (json == null) DecodeText();
      
        return json[value_1][value_2].AsString;
    }

    public static string GetString(string value_1, string value_2, string value_3)
    {
        if (json == null) DecodeText();

        // Unlike the shorter overloads, this returns the node's ToString form rather than
        // AsString, so the text can differ from the stored value.
        return (json[value_1][value_2][value_3]).ToString();
    }

    public static int GetInt(string value_1, string value_2)
    {
        if (json == null) DecodeText();

        return json[value_1][value_2].AsInt;
    }

    public static int GetInt(string value_1, string value_2, string value_3)
    {
        if (json == null) DecodeText();

        return json[value_1][value_2][value_3].AsInt;
    }


    public static float GetFloat(string value_1, string value_2)
    {
        if (json == null) DecodeText();

        return json[value_1][value_2].AsFloat;
    }

    public static float GetFloat(string value_1, string value_2, string value_3)
    {
        if (json == null) DecodeText();

        return json[value_1][value_2][value_3].AsFloat;
    }
    
    public static bool GetBool(string value_1, string value_2)
    {
        if (json == null) DecodeText();

        return json[value_1][value_2].AsBool;
    }

    public static bool GetBool(string value_1, string value_2, string value_3)
    {
        if (json == null) DecodeText();

        return json[value_1][value_2][value_3].AsBool;
    }

    public static void Set(string value_1, string value_2, string main_value)
    {
        if (json == null) DecodeText();

        // Concatenating with string.Empty turns a null main_value into "" instead of passing null
        // to the node.
        json[value_1][value_2] = string.Empty + main_value;
        Save();
    }

    public static void Set(string value_1, string value_2, string value_3, string main_value)
    {
        if (json == null) DecodeText();

        json[value_1][value_2][value_3] = string.Empty + main_value;
        Save();
    }

    public static void Add(string value_1, string main_value)
    {
        if (json == null) DecodeText();

        JSONData temp = new JSONData(main_value);

        // Not followed by Save, so the new entry exists only in the cache until a Set or
        // EncodeText saves.
        json.AddGSerge(value_1, temp);
    }

    public static void Add(string value_1, string value_2, string main_value)
    {
        if (json == null) DecodeText();

        JSONData temp = new JSONData(main_value);

        json[value_1].AddGSerge(value_2, temp);
    }

    public static void Add(string value_1, string value_2, string value_3, string main_value)
    {
        if (json == null) DecodeText();

        JSONData temp = new JSONData(main_value);

        json[value_1][value_2].AddGSerge(value_3, temp);
    }

    public static void Remove(string value_1)
    {
        if (json == null) DecodeText();

        // As with Add, the removal is not saved here.
        json.Remove(value_1);

    }

    public static void Remove(string value_1, string value_2)
    {
        if (json == null) DecodeText();

        json[value_1].Remove(value_2);

    }

    public static void Remove(string value_1, string value_2, string value_3)
    {
        if (json == null) DecodeText();

        json[value_1][value_2].Remove(value_3);
    }

    public static string GetJSON()
    {
        if (json == null) DecodeText();
        // Returns the cached object as plain JSON text, not the compressed form kept in
        // PlayerPrefs.
        return json.ToString();
    }


    private static void DecodeText(){
        // The stored value is compressed Base64. If it does not decode to a JSON object, the cache
        // starts empty.
        json = JSONNode.LoadFromCompressedBase64(PlayerPrefs.GetString("local_data")) as JSONClass;
        if (json == null) json = new JSONClass();
    }

    public static void EncodeText(JSONClass _json)
    {
        // Replaces the cache outright, so unsaved Add or Remove changes on the old object are
        // dropped with it.
        json = _json;
        Save();
    }

    private static void Save()
    {
        // Rewrites the whole stored value on every call, so the cost grows with the size of the
        // object.
        PlayerPrefs.SetString("local_data", json.SaveToCompressedBase64());
    }

}
