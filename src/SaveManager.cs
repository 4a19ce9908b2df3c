using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Every save slot, kept in one file under persistentDataPath and written through JsonDataWrapper.
/// </summary>
[CreateAssetMenu(fileName = "SaveManager", menuName = "Save/SaveManager", order = 1)]
public class SaveManager : RSingletonSO<SaveManager>
{
    private const string FILE_NAME = "Saves.json";

    public bool _UseEncryption;
    public string _EncryptionKey;
    /// <summary>
    /// 16 bytes, the block size of the cipher.
    /// </summary>
    public byte[] _IV = new byte[16];

    [NonSerialized]
    public List<SavedData> _Saves = new List<SavedData>();

    public SavedData ActiveSave { get; private set; }
    public GameObject LoadGameButton { get; set; }

    public event Action BeforeSaving;
    public event Action AfterLoading;

    private string SavePath { get { return Application.persistentDataPath + "/" + FILE_NAME; } }

    public override void OnInstantiated()
    {
        _Saves = File.Exists(SavePath) ? JsonDataWrapper.FromJson(SavePath)._Saves : new List<SavedData>();
    }

    /// <summary>
    /// The active save takes its slot's place in the list, then every save is written.
    /// </summary>
    public void StartSave()
    {
        BeforeSaving?.Invoke();
        _Saves.RemoveAll(s => s.SaveID == ActiveSave.SaveID && s != ActiveSave);
        if (!_Saves.Contains(ActiveSave))
        {
            _Saves.Add(ActiveSave);
        }
        Write();
    }

    public void Load(int slot)
    {
        ActiveSave = _Saves.Find(s => s.SaveID == slot);
        AfterLoading?.Invoke();
    }

    /// <summary>
    /// Makes a new save for the slot the active one; nothing is loaded. An empty slot takes it at once and it is
    /// written; a taken slot keeps its old save until the new one is saved, so declining to overwrite leaves it.
    /// </summary>
    public void CreateSave(int slot, out bool existed)
    {
        existed = _Saves.Exists(s => s.SaveID == slot);
        ActiveSave = new SavedData { SaveID = slot };
        if (!existed)
        {
            _Saves.Add(ActiveSave);
            Write();
        }
    }

    public void DeleteSave(SavedData save)
    {
        _Saves.Remove(save);
        Write();
    }

    private void Write()
    {
        File.WriteAllText(SavePath, new JsonDataWrapper().ToJson(_Saves));
    }
}
