/*
 * Keeps the main save data as one JSON object, stored in PlayerPrefs under "data" as compressed
 * Base64 and loaded lazily into a static cache. Getters return "", 0 or false when the looked-up
 * node compares equal to null. Set and EncodeText save the whole object right away, while Add and
 * Remove change only the cache. Md5Check hashes the stored text and keeps that hash under "hash",
 * so it can tell whether "data" changed without a matching hash being recorded.
 */
using SimpleJSON;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public class PrefsJSON {

    /// <summary>
    /// Shared cache; loaded at most once unless RefreshJSON or EncodeText replaces it.
    /// </summary>
    static JSONClass json;

    public static string GetString(string value_1)
    {
        // DecodeText only loads the cache and returns true, so the null test alone decides between
        // the stored value and the default.
        if (DecodeText() && json[value_1] != null)
           return json[value_1].AsString;
        else
            return string.Empty;
    }

    public static string GetString(string value_1, string value_2)
    {
        if (DecodeText() && json[value_1][value_2] != null)
            return json[value_1][value_2].AsString;
        else
            return string.Empty;
    }

    public static string GetString(string value_1, string value_2, string value_3)
    {
       if (DecodeText() && json[value_1][value_2][value_3] != null)
            return json[value_1][value_2][value_3].AsString;
        else
            return string.Empty;
    }

    public static int GetInt(string value_1, string value_2)
    {
        if (DecodeText() && json[value_1][value_2] != null)
            return json[value_1][value_2].AsInt;
        else
            return 0;
    }

    public static int GetInt(string value_1, string value_2, string value_3)
    {
        if (DecodeText() && json[value_1][value_2][value_3] != null)
            return json[value_1][value_2][value_3].AsInt;
        else
            return 0;
    }


    public static float GetFloat(string value_1, string value_2)
    {
        if (DecodeText() && json[value_1][value_2] != null)
            return json[value_1][value_2].AsFloat;
        else
            return 0;
    }

    public static float GetFloat(string value_1, string value_2, string value_3)
    {
        if (DecodeText() && json[value_1][value_2][value_3] != null)
            return json[value_1][value_2][value_3].AsFloat;
        else
            return 0;
    }

    public static double GetDouble(string value_1, string value_2)
    {
        if (DecodeText() && json[value_1][value_2] != null)
            return json[value_1][value_2].AsDouble;
        else
            return 0;
    }

    public static double GetDouble(string value_1, string value_2, string value_3)
    {
        if (DecodeText() && json[value_1][value_2][value_3] != null)
            return json[value_1][value_2][value_3].AsDouble;
        else
            return 0;
    }



    public static bool GetBool(string value_1, string value_2)
            {
        if (DecodeText() && json[value_1][value_2] != null)
            return json[value_1][value_2].AsBool;
        else
            return false;
    }

    public static bool GetBool(string value_1, string value_2, string value_3)
    {
       if (DecodeText() && json[value_1][value_2][value_3] != null)
            return json[value_1][value_2][value_3].AsBool;
        else
            return false;
    }

    public static void Set(string value_1, string value_2, string main_value)
    {
        DecodeText();

        // string.Empty + main_value stores "" when main_value is null.
        json[value_1][value_2] = string.Empty + main_value;
        Save();
    }

    public static void Set(string value_1, string value_2, string value_3, string main_value)
    {
        DecodeText();

        json[value_1][value_2][value_3] = string.Empty + main_value;
        Save();
    }

    public static void Add(string value_1, string main_value)
    {
        DecodeText();

        JSONData temp = new JSONData(main_value);

        json.AddGSerge(value_1, temp);
    }

    public static void Add(string value_1, string value_2, string main_value)
    {
        DecodeText();

        JSONData temp = new JSONData(main_value);

        json[value_1].AddGSerge(value_2, temp);
    }

    public static void Add(string value_1, string value_2, string value_3, string main_value)
    {
        // Same effect as the unconditional DecodeText call in the other overloads, since that call
        // loads only when the cache is null.
        if (json == null) DecodeText();

        JSONData temp = new JSONData(main_value);

        json[value_1][value_2].AddGSerge(value_3, temp);
    }

    public static void Remove(string value_1)
    {
        DecodeText();

        // Not saved; the removal is lost if RefreshJSON runs before the next Set or EncodeText.
        json.Remove(value_1);

    }

    public static void Remove(string value_1, string value_2)
    {
        DecodeText();

        json[value_1].Remove(value_2);

    }

    public static void Remove(string value_1, string value_2, string value_3)
    {
        DecodeText();

        json[value_1][value_2].Remove(value_3);
    }

    public static string GetJSON()
    {
        DecodeText();
        return json.ToString();
    }

    private static bool DecodeText()
    {
        // Loads once; later changes to the PlayerPrefs value are not seen until RefreshJSON.
        if (json == null)
            json = JSONNode.LoadFromCompressedBase64(GetData()) as JSONClass;
       return true;
    }

    public static void EncodeText(JSONClass _json)
    {
        json = _json;
        Save();
    }

    public static void EncodeTextMD5(JSONClass _json)
    {
        // Replaces the cache without writing to PlayerPrefs, so "data" and its hash stay
        // unchanged.
        json = _json;
    }

    private static void SaveMD5()
    {
        PlayerPrefs.SetString("data", json.SaveToCompressedBase64());
    }

    public static void RefreshJSON()
    {
        // Rereads storage unconditionally, dropping any unsaved Add or Remove changes.
        json = JSONNode.LoadFromCompressedBase64(GetData()) as JSONClass;
    }

    public static JSONClass DeCompressBase64(string _json)
    {
        // Decodes any compressed Base64 text without touching the cache; the result is null if the
        // text does not hold a JSON object.
        return JSONNode.LoadFromCompressedBase64(_json) as JSONClass;
    }

    private static void Save()
    {
        PlayerPrefs.SetString("data", json.SaveToCompressedBase64());
    }

    private static string GetData()
    {
        return PlayerPrefs.GetString("data");
    }

    //1-я проверка на взлом плеера
    public static bool Md5Check(string type)
    {
        // Hashes the encoded string exactly as stored, not the decoded JSON, so any change to the
        // saved text changes the hash.
        string data_md5 = PlayerPrefs.GetString("data");

        UTF8Encoding enc = new UTF8Encoding();

        byte[] bytes = enc.GetBytes(data_md5);
        MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
        byte[] hash = provider.ComputeHash(bytes);
        string output = string.Empty;
        for (int i = 0; i < hash.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, for example 10 becomes "0a", giving 32
            // characters for the 16-byte hash, so the PadLeft after the loop leaves it unchanged.
            output += Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }
        string _hash = output.PadLeft(32, '0');


        // Every Save rewrites "data", so a "save" call has to follow it before the next "check",
        // or the stored hash no longer matches. A "check" before any hash was stored finds an
        // empty "hash" and fails as well.
        switch (type)
        {
            case "check":
                {
                    // On a mismatch every PlayerPrefs key is deleted, not only "data", and the
                    // application is asked to quit.
                    if (PlayerPrefs.GetString("hash") != _hash)
                     {
                        PlayerPrefs.DeleteAll();
                        Application.Quit();
                        return false;
                     }

                    // Rewrites the hash that just matched, so the stored value stays the same.
                    PlayerPrefs.SetString("hash", _hash);
                    break;
                }
            case "save":
                {
                    PlayerPrefs.SetString("hash", string.Empty + _hash);
                    break;
                }

        }

       // Any type other than "check" or "save" stores nothing and returns true.
       return true;
    }
}
