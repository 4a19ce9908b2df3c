/*
 * Wraps a list of SavedData in one object so JsonUtility can serialize it, since JsonUtility needs
 * an object at the top level. Writing and both read paths check the SaveManager singleton's
 * encryption flag. When it is set, the JSON goes through Crypto with the singleton's key and IV.
 * The flag must be the same when reading as when the data was written.
 */
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Save JSON data wrapper
/// </summary>
public class JsonDataWrapper
{
    /// <summary>
    /// Public, so JsonUtility includes it in the JSON.
    /// </summary>
    public List<SavedData> _Saves;

    public string ToJson(List<SavedData> data)
    {
        _Saves = data;

        // Serializes this wrapper rather than the bare list; true requests indented output.
        var js = JsonUtility.ToJson(this, true);

        // When set, the returned text is Base64 ciphertext rather than readable JSON.
        if (RSingletonSO<SaveManager>.Instance._UseEncryption)
            js = Crypto.EncryptString(js, RSingletonSO<SaveManager>.Instance._EncryptionKey, RSingletonSO<SaveManager>.Instance._IV);

        return js;
    }

    public static JsonDataWrapper FromJson(byte[] data)
    {
        // The bytes are taken as UTF-8 text, which is either plain JSON or the Base64 from ToJson.
        string test = Encoding.UTF8.GetString(data);
        if (RSingletonSO<SaveManager>.Instance._UseEncryption)
            return JsonUtility.FromJson<JsonDataWrapper>(Crypto.DecryptString(test, RSingletonSO<SaveManager>.Instance._EncryptionKey, RSingletonSO<SaveManager>.Instance._IV));
        else
            return JsonUtility.FromJson<JsonDataWrapper>(test);
    }

    public static JsonDataWrapper FromJson(string path)
    {
        JsonDataWrapper newData = null;

        // The whole file is read as one string before decrypting or parsing, because decryption
        // needs the complete ciphertext.
        using (StreamReader reader = new StreamReader(path))
        {
            if (RSingletonSO<SaveManager>.Instance._UseEncryption)
                newData = JsonUtility.FromJson<JsonDataWrapper>(Crypto.DecryptString(reader.ReadToEnd(), RSingletonSO<SaveManager>.Instance._EncryptionKey, RSingletonSO<SaveManager>.Instance._IV));
            else
                newData = JsonUtility.FromJson<JsonDataWrapper>(reader.ReadToEnd());
        }
        return newData;
    }
}
