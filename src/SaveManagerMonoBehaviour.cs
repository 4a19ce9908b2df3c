/*
 * Restores game state from a save file into ScriptableObject assets whose fields carry
 * SaveFieldAttribute. Start gathers the savable assets, runs their creation and init hooks and
 * subscribes their load and before-save listeners. Load reads a header, then a block of asset IDs,
 * then one record per marked field, picks a decoder from each field's attribute and type, and
 * writes the value back through reflection. Most scalars are TripleDES-encrypted Base64 strings,
 * floats are raw singles, and SaveClass types are BinaryFormatter buffers checked by a type
 * binder. Afterwards the file is deleted, listeners are told, and SaveManager opens a fresh save.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using UnityEngine;
/// <summary>
/// Save/Load/Delete game data
/// Any script that want's info to be saved should inherit from SavableObject and has to implement the required stuff 
/// </summary>
public class SaveManagerMonoBehaviour : UnitySingleton<SaveManagerMonoBehaviour>
{
    //the key to encrypt the save file string
    private const string HASH = "example";
    /// <summary>
    /// Stands in for a null string, savable-asset reference or struct; on load any stored text
    /// equal to this marker becomes null, so a string field whose text equals it also loads as
    /// null.
    /// </summary>
    public const string NULL_ITEM_VALUE = "null";

    #region Variables

    /// <summary>
    /// File names of the save slots; Start builds the default path from entry 0, so the list must
    /// not be empty, and SaveFileName reads the entry at saveGamePathIndex.
    /// </summary>
    [SerializeField]
    [Tooltip("Also effects the amount of savefiles")]
    List<string> saveFilesData = new List<string>();

    /// <summary>
    /// Assets whose fields are restored. Start appends the arch spells, spells and runes from
    /// GameManager.StaticData, and Load resolves every stored ID against this list.
    /// </summary>
    [SerializeField]
    List<SavableObject> savableObjectsSO = new List<SavableObject>();

    /// <summary>
    /// When set, each save file begins with the encrypted device identifier and Load rejects files
    /// from another device; when clear that header string is not read at all, so file and flag must
    /// agree.
    /// </summary>
    [SerializeField]
    private bool secureSaveFileData;

    [NonSerialized]
    bool saveNow = false;

    /// <summary>
    /// Play time read from the save header and handed to the new active save after loading.
    /// </summary>
    int timePlayed;

    //this is used to deactivate the savepoints after load game
    float activeDelay = 0.0f;

    [NonSerialized]
    bool gameIsActive = true;

    /// <summary>
    /// Set by Start and SetSavePath; Load has a parameter of the same name, which shadows this
    /// field inside Load.
    /// </summary>
    string saveGamePath;

    /// <summary>
    /// Cached Type objects compared against field and element types to choose a decoder.
    /// </summary>
    Type basicTypeInt = typeof(int);
    Type basicTypeBool = typeof(bool);
    Type basicTypeFloat = typeof(float);
    Type basicTypeString = typeof(string);
    Type basicTypeVector2 = typeof(Vector2);
    Type basicTypeVector3 = typeof(Vector3);

    /// <summary>
    /// Season text read from the save header.
    /// </summary>
    string seasonReached;
    /// <summary>
    /// Per-asset list of marked fields, in the order their records appear in the file. It is filled
    /// on the first Load and rebuilt for each asset whose ID is found in the file.
    /// </summary>
    Dictionary<SavableObject, List<AttributeFieldInfo>> fieldInfos = new Dictionary<SavableObject, List<AttributeFieldInfo>>();
    int saveGamePathIndex;

    /// <summary>
    /// Device identifier captured in Start and compared with the save file's header when
    /// secureSaveFileData is set.
    /// </summary>
    string uniqueIdentifier;

    #endregion

    //get the filename without the filetype
    //example the filename is defaultsave.txt gets us back defaultsave
    public string SaveFileName {
        get {
            // Keeps only the text before the first dot, so "my.save.txt" gives "my". An index
            // outside the list throws ArgumentOutOfRangeException.
            return saveFilesData[saveGamePathIndex].Split('.')[0].Trim();
        }
    }

    public ReadOnlyCollection<string> SaveFiles {
        get {
            // A read-only wrapper over the live list: callers see later changes but cannot add or
            // remove entries.
            return saveFilesData.AsReadOnly();
        }
    }

    /// <summary>
    /// Raised after a file has been loaded and deleted; Start subscribes every listed asset that
    /// implements IReactToLoadDone.
    /// </summary>
    private event Action onLoadGameDone;

    /// <summary>
    /// Start subscribes every listed asset that implements IReactBeforeSaveGame.
    /// </summary>
    private event Action beforeSaveGame;

    /// <summary>
    /// call load on all observer objects
    /// </summary>
    void Start()
    {
        uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        // Merges the three static data lists into the serialized list. The Contains check keeps an
        // asset already present, or appearing in more than one list, from being added twice.
        for (int i = 0; i < GameManager.StaticData.ArchSpells.Count; i++)
        {
            if(!savableObjectsSO.Contains(GameManager.StaticData.ArchSpells[i]))
            {
                savableObjectsSO.Add(GameManager.StaticData.ArchSpells[i]);
            }
        }
        for (int i = 0; i < GameManager.StaticData.Spells.Count; i++)
        {
            if (!savableObjectsSO.Contains(GameManager.StaticData.Spells[i]))
            {
                savableObjectsSO.Add(GameManager.StaticData.Spells[i]);
            }
        }
        for (int i = 0; i < GameManager.StaticData.Runes.Count; i++)
        {
            if (!savableObjectsSO.Contains(GameManager.StaticData.Runes[i]))
            {
                savableObjectsSO.Add(GameManager.StaticData.Runes[i]);
            }
        }
        // Builds the default path from slot 0 under streamingAssetsPath; an empty saveFilesData
        // throws here. SetSavePath can later point at persistentDataPath instead.
        saveGamePath = Application.streamingAssetsPath + "/" + saveFilesData[0] + ".txt";

        // Per asset, Creation for ISetInstance runs first, then Init, then event subscription, so
        // an asset registers its static instance before its own Init runs.
        for (int i = 0; i < savableObjectsSO.Count; i++)
        {
            if(savableObjectsSO[i] as ISetInstance != null)
            {
                (savableObjectsSO[i] as ISetInstance).Creation();
            }
            //initialize
            savableObjectsSO[i].Init();
            if (savableObjectsSO[i] as IReactToLoadDone != null)
            {
                // Subscription happens only here, so an asset added to the list after Start gets
                // no load callback.
                onLoadGameDone += (savableObjectsSO[i] as IReactToLoadDone).LoadGameDone;
            }
            if(savableObjectsSO[i] as IReactBeforeSaveGame != null)
            {
                beforeSaveGame += (savableObjectsSO[i] as IReactBeforeSaveGame).BeforeSaveGame;
            }
        }
       
    }
    
    /// <summary>
    /// A new game: every save-tracked asset goes back to the values it had when the game started.
    /// </summary>
    public void NewGame()
    {
        // Each asset resets itself through its own NewGame; no file is read or written.
        for (int i = 0; i < savableObjectsSO.Count; i++)
        {
            savableObjectsSO[i].NewGame();
        }
    }

    public void ShowSave()
    {
        if(GameManager.Player != null)
        {
            // Shows the save indicator for 2.4 seconds of real time. A second call restarts the
            // countdown rather than adding to it.
            activeDelay = 2.4f;
            GameManager.Player.PlayerUI.SaveIndicator.SetActive(true);
        }
         
    }

    void Update()
    {
        // Uses unscaled time, so the indicator still hides while the game is paused with timeScale
        // 0. At 60 frames per second the 2.4 second delay lasts about 144 frames. Because
        // activeDelay starts at 0, the first frame also makes one hide call if a player exists.
        if(activeDelay >= 0.0f)
        {
            activeDelay -= Time.unscaledDeltaTime;
            // Unity's object truth check also treats a destroyed player as absent, so the hide is
            // skipped then.
            if(activeDelay <= 0.0f && GameManager.Player)
            {
                GameManager.Player.PlayerUI.SaveIndicator.SetActive(false);
            }
        }
    }

    protected override void OnDestroy()
    {
        // Lets the singleton base run its own teardown before the flag is cleared.
        base.OnDestroy();
        gameIsActive = false;
    }

    #region Loading

    /// <summary>
    /// load the game dependent on id and sceneindex 
    /// </summary>
    public void Load(string saveGamePath, int index)
    {
        // A missing file makes Load return without reading, deleting or raising any event.
        if (File.Exists(saveGamePath))
        {
            //store every field that implements a savefield attribute
            if(fieldInfos.Count == 0)
            {
                // Runs only while the cache is empty, so an asset added later gets its list only
                // through the ID block below.
                for (int i = 0; i < savableObjectsSO.Count; i++)
                {
                    fieldInfos.Add(savableObjectsSO[i], GetFieldsInfo(savableObjectsSO[i].GetType()));
                    //reverse the list because we store it correct order but via the reflections we get it backwards
                    fieldInfos[savableObjectsSO[i]].Reverse();
                }
            }
            string uniqueID;
            SavableObject savable = null;
            // The stream and reader are closed by the using blocks before File.Delete runs below.
            using (FileStream fstream = new FileStream(saveGamePath, FileMode.Open))
            {
                using (BinaryReader reader = new BinaryReader(fstream))
                {
                    // Header order: optional encrypted device ID, encrypted season string, raw
                    // int32 play time, then one encrypted asset ID per entry in savableObjectsSO.
                    // A device mismatch throws, leaving the file in place and raising no event.
                    if (secureSaveFileData && uniqueIdentifier != DecryptString(reader.ReadString()))
                    {
                        throw new InvalidOperationException("This is not your save file");
                    }
                    else
                    {
                        seasonReached = DecryptString(reader.ReadString());
                        timePlayed = reader.ReadInt32();
                        // Reads exactly savableObjectsSO.Count IDs. Each ID that matches an asset
                        // rebuilds that asset's field list, and an ID with no match is read and
                        // ignored. For example, with three assets and IDs A, X and C in the file,
                        // the lists of A and C are rebuilt and X is skipped.
                        for (int i = 0; i < savableObjectsSO.Count; i++)
                        {
                            uniqueID = DecryptString(reader.ReadString());
                            if (savableObjectsSO.Any(s => s.ID == uniqueID))
                            {
                                savable = savableObjectsSO.Find(s => s.ID == uniqueID);
                                fieldInfos[savable] = GetFieldsInfo(savable.GetType());
                                //reverse the list because we store it correct order but via the reflections we get it backwards
                                fieldInfos[savable].Reverse();
                            }
                        }

                        //this looks ugly, but we have to count the field infos from the dictionary as key, not the current SO
                        //with SO[i], for example if we load at start up scene -> the SO list count is 0 because we get a complete new reference
                        //and therefor complete new data
                        foreach (var savableObject in fieldInfos.Keys)
                        {
                            // The loop starts at j = 1, so the first entry of each reversed field
                            // list is not read from the file and keeps its current value. Records
                            // must follow the order of the dictionary keys and of each list.
                            for (int j = 1; j < fieldInfos[savableObject].Count; j++)
                            {
                                if (j != 0)
                                {
                                    // Branch order decides the decoder: collection mode first,
                                    // then IsSavableObject, then the name currentXP, then the
                                    // field type. A field that matches no branch reads nothing
                                    // from the stream, so the file must hold nothing for it
                                    // either.
                                    if (fieldInfos[savableObject][j].Attr.CollectionMode == CollectionMode.Array)
                                    {
                                        if (!fieldInfos[savableObject][j].Attr.IsArrayResizalbeOnRunTime)
                                        {
                                            LoadFixedSizeArray(fieldInfos[savableObject][j], savableObject, reader);
                                        }
                                        else
                                        {
                                            LoadResizableArray(fieldInfos[savableObject][j], savableObject, reader);
                                        }
                                    }
                                    else if (fieldInfos[savableObject][j].Attr.CollectionMode == CollectionMode.Array2D)
                                    {
                                        if (!fieldInfos[savableObject][j].Attr.IsArrayResizalbeOnRunTime)
                                        {
                                            LoadFixedSize2DArray(fieldInfos[savableObject][j], savableObject, reader);
                                        }
                                        else
                                        {
                                            LoadResizable2DArray(fieldInfos[savableObject][j], savableObject, reader);
                                        }
                                    }
                                    //is isSavable or fieldtype is ISavableObject
                                    //if the fieldinfo is a saveableObject we only nee to store the unique id for the reference to locate it
                                    //if we load the whole savableobject we create a infinite loop
                                    else if (fieldInfos[savableObject][j].Attr.IsSavableObject)
                                    {
                                        // A reference is stored as the target's encrypted ID. Both
                                        // the marker and an ID with no matching asset leave the
                                        // field null, since Find returns null when nothing
                                        // matches.
                                        string uniqueValueID = DecryptString(reader.ReadString());
                                        if (uniqueValueID == NULL_ITEM_VALUE)
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, null);
                                        }
                                        else
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, savableObjectsSO.Find(sa => sa.ID == uniqueValueID));
                                        }
                                    }
                                    else if (fieldInfos[savableObject][j].Info.Name == "currentXP")
                                    {
                                        // Stored as a raw single and truncated toward zero by the
                                        // cast, so 149.9 loads as 149. This check comes before the
                                        // type checks, so it takes precedence over the int branch.
                                        float currentXP = reader.ReadSingle();
                                        fieldInfos[savableObject][j].Info.SetValue(savableObject, (int)currentXP);
                                    }
                                    else if (fieldInfos[savableObject][j].Info.FieldType == basicTypeBool)
                                    {
                                        // Convert.ToBoolean accepts "True" or "False" in any
                                        // letter case; other text throws FormatException.
                                        string value = DecryptString(reader.ReadString());
                                        fieldInfos[savableObject][j].Info.SetValue(savableObject, Convert.ToBoolean(value));
                                    }
                                    else if (fieldInfos[savableObject][j].Info.FieldType == basicTypeFloat)
                                    {
                                        // Floats are read as raw four-byte singles, not as
                                        // encrypted strings.
                                        fieldInfos[savableObject][j].Info.SetValue(savableObject, reader.ReadSingle());
                                    }
                                    else if (fieldInfos[savableObject][j].Info.FieldType == basicTypeInt)
                                    {
                                        string value = DecryptString(reader.ReadString());
                                        // Ints are stored as encrypted decimal text; non-numeric
                                        // text throws FormatException and text outside the int
                                        // range throws OverflowException.
                                        fieldInfos[savableObject][j].Info.SetValue(savableObject, Convert.ToInt32(value));
                                    }
                                    else if (fieldInfos[savableObject][j].Info.FieldType == basicTypeString)
                                    {
                                        string value = DecryptString(reader.ReadString());
                                        if (value == NULL_ITEM_VALUE)
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, null);
                                        }
                                        else
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, value);
                                        }
                                    }
                                    else if (fieldInfos[savableObject][j].Info.FieldType == basicTypeVector2)
                                    {
                                        // A Vector2 record is an encrypted marker string followed
                                        // by two raw singles, x then y; after the null marker no
                                        // components follow.
                                        string isNull = DecryptString(reader.ReadString());
                                        if (isNull == NULL_ITEM_VALUE)
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, null);
                                        }
                                        else
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, new Vector2(reader.ReadSingle(), reader.ReadSingle()));
                                        }
                                    }
                                    else if (fieldInfos[savableObject][j].Info.FieldType == basicTypeVector3)
                                    {
                                        // Same layout as Vector2, with three raw singles x, y, z
                                        // after a non-null marker.
                                        string isNull = DecryptString(reader.ReadString());
                                        if (isNull == NULL_ITEM_VALUE)
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, null);
                                        }
                                        else
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
                                        }
                                    }
                                    else if (fieldInfos[savableObject][j].Info.FieldType.IsEnum)
                                    {
                                        // Enum.Parse accepts a member name or numeric text; a name
                                        // the enum lacks throws ArgumentException.
                                        fieldInfos[savableObject][j].Info.SetValue(savableObject, Enum.Parse(fieldInfos[savableObject][j].Info.FieldType, DecryptString(reader.ReadString())));
                                    }
                                    //here we load any class with the SaveClass attribute only if it is not defined in our solution
                                    else if (fieldInfos[savableObject][j].Info.FieldType.GetCustomAttributes(typeof(SaveClassAttribute), true).Length > 0)
                                    {
                                        // SaveClass record: marker string, then an int32 byte
                                        // count, then that many bytes of BinaryFormatter data,
                                        // which SaveClassBinder filters.
                                        string isNull = DecryptString(reader.ReadString());
                                        if (isNull == NULL_ITEM_VALUE)
                                        {
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, null);
                                        }
                                        else
                                        {
                                            int bufferAmount = reader.ReadInt32();
                                            //after that we put it back to the field
                                            fieldInfos[savableObject][j].Info.SetValue(savableObject, ReadBuffer(reader.ReadBytes(bufferAmount)));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Loading consumes the file: it is deleted before the listeners run, so a second Load
            // of the same path finds nothing and returns.
            File.Delete(saveGamePath);
            if(onLoadGameDone != null)
            {
                onLoadGameDone();
            }
            bool success;
            // A new save is created at the given index and gets the loaded play time before
            // StartSave begins it.
            SaveManager.Instance.CreateSave(index, out success);
            SaveManager.Instance.ActiveSave.TimePlayed = timePlayed;
            SaveManager.Instance.StartSave();
        }
    }

    /// <summary>
    /// Reads FixedArraySizeX elements with no count in the stream, so the file must have been
    /// written with the same size; a size of 0 gives an empty array and reads nothing.
    /// </summary>
    void LoadFixedSizeArray(AttributeFieldInfo info, SavableObject reference, BinaryReader reader)
    {

        if (info.Attr.IsSavableObject)
        {
            // The cast to object[] works for any reference element type through array covariance.
            // An ID that resolves to an asset of another type throws ArrayTypeMismatchException on
            // assignment.
            object[] value = (object[])Array.CreateInstance(info.Info.FieldType.GetElementType(), info.Attr.FixedArraySizeX);
            for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
            {
                string ID = DecryptString(reader.ReadString());
                if (ID == NULL_ITEM_VALUE)
                {
                    value[i] = null;
                }
                else
                {
                    value[i] = savableObjectsSO.Find(s => s.ID == ID);
                }
            }
            info.Info.SetValue(reference, value);
        }
        else
        {
            // Element types other than bool, float, int, string or a SaveClass type read nothing
            // and leave the field unchanged.
            Type tt = info.Info.FieldType.GetElementType();
            if (tt == basicTypeBool)
            {
                bool[] value = (bool[])Array.CreateInstance(typeof(bool), info.Attr.FixedArraySizeX);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    value[i] = Convert.ToBoolean(DecryptString(reader.ReadString()));
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeFloat)
            {
                Single[] value = (Single[])Array.CreateInstance(typeof(Single), info.Attr.FixedArraySizeX);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    value[i] = reader.ReadSingle();
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeInt)
            {
                int[] value = (int[])Array.CreateInstance(typeof(int), info.Attr.FixedArraySizeX);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    value[i] = Convert.ToInt32(DecryptString(reader.ReadString()));
                }
                info.Info.SetValue(reference, (value));
            }
            else if (tt == basicTypeString)
            {
                string[] array = (string[])Array.CreateInstance(typeof(string), info.Attr.FixedArraySizeX);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    string value = DecryptString(reader.ReadString());
                    if (value == NULL_ITEM_VALUE)
                    {
                        array[i] = null;
                    }
                    else
                    {
                        array[i] = value;
                    }
                }
                info.Info.SetValue(reference, array);
            }
            else if (tt.GetCustomAttributes(typeof(SaveClassAttribute), true).Length > 0)
            {
                // The whole array is one BinaryFormatter buffer here. FixedArraySizeX is not used,
                // and no null marker precedes the buffer.
                int bufferAmount = reader.ReadInt32();
                //after that we put it back to the field
                info.Info.SetValue(reference, ReadBuffer(reader.ReadBytes(bufferAmount)));
            }
        }
    }

    /// <summary>
    /// Uses the same element encodings as the fixed-size reader, but the element count is an int32
    /// read from the stream first. A count of 3 followed by three encrypted strings gives a string
    /// array of length 3; a negative count makes array creation throw.
    /// </summary>
    void LoadResizableArray(AttributeFieldInfo info, SavableObject reference, BinaryReader reader)
    {
        if (info.Attr.IsSavableObject)
        {
            object[] value = (object[])Array.CreateInstance(info.Info.FieldType.GetElementType(), reader.ReadInt32());
            for (int i = 0; i < value.Length; i++)
            {
                string ID = DecryptString(reader.ReadString());
                if (ID == NULL_ITEM_VALUE)
                {
                    value[i] = null;
                }
                else
                {
                    value[i] = savableObjectsSO.Find(s => s.ID == ID);
                }
            }
            info.Info.SetValue(reference, value);
        }
        else
        {
            Type tt = info.Info.FieldType.GetElementType();
            if (tt == basicTypeBool)
            {
                bool[] value = (bool[])Array.CreateInstance(typeof(bool), reader.ReadInt32());
                for (int i = 0; i < value.Length; i++)
                {
                    value[i] = Convert.ToBoolean(DecryptString(reader.ReadString()));
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeFloat)
            {
                Single[] value = (Single[])Array.CreateInstance(typeof(Single), reader.ReadInt32());
                for (int i = 0; i < value.Length; i++)
                {
                    value[i] = reader.ReadSingle();
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeInt)
            {
                int[] value = (int[])Array.CreateInstance(typeof(int), reader.ReadInt32());
                for (int i = 0; i < value.Length; i++)
                {
                    value[i] = Convert.ToInt32(DecryptString(reader.ReadString()));
                }
                info.Info.SetValue(reference, (value));
            }
            else if (tt == basicTypeString)
            {
                string[] array = (string[])Array.CreateInstance(typeof(string), reader.ReadInt32());
                for (int i = 0; i < array.Length; i++)
                {
                    string value = DecryptString(reader.ReadString());
                    if (value == NULL_ITEM_VALUE)
                    {
                        array[i] = null;
                    }
                    else
                    {
                        array[i] = value;
                    }
                }
                info.Info.SetValue(reference, array);
            }
            else if (tt.GetCustomAttributes(typeof(SaveClassAttribute), true).Length > 0)
            {
                // As in the fixed-size reader, a SaveClass array is a single buffer whose only
                // length is its byte count.
                int bufferAmount = reader.ReadInt32();
                //after that we put it back to the field
                info.Info.SetValue(reference, ReadBuffer(reader.ReadBytes(bufferAmount)));
            }
        }
    }

    /// <summary>
    /// Fills FixedArraySizeX rows of FixedArraySizeY elements in row-major order. With sizes 2 and
    /// 3 the stream holds six values, for [0,0], [0,1], [0,2], [1,0], [1,1] and [1,2].
    /// </summary>
    void LoadFixedSize2DArray(AttributeFieldInfo info, SavableObject reference, BinaryReader reader)
    {
        if (info.Attr.IsSavableObject)
        {
            object[,] value = (object[,])Array.CreateInstance(info.Info.FieldType.GetElementType(), info.Attr.FixedArraySizeX, info.Attr.FixedArraySizeY);
            for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
            {
                for (int j = 0; j < info.Attr.FixedArraySizeY; j++)
                {
                    string ID = DecryptString(reader.ReadString());
                    if (ID == NULL_ITEM_VALUE)
                    {
                        value[i, j] = null;
                    }
                    else
                    {
                        value[i, j] = savableObjectsSO.Find(sobj => sobj.ID == ID);
                    }
                }
            }
            info.Info.SetValue(reference, value);
        }
        else
        {
            Type tt = info.Info.FieldType.GetElementType();
            if (tt == basicTypeBool)
            {
                bool[,] value = (bool[,])Array.CreateInstance(typeof(bool), info.Attr.FixedArraySizeX, info.Attr.FixedArraySizeY);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    for (int j = 0; j < info.Attr.FixedArraySizeY; j++)
                    {
                        value[i, j] = Convert.ToBoolean(DecryptString(reader.ReadString()));
                    }
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeFloat)
            {
                Single[,] value = (Single[,])Array.CreateInstance(typeof(Single), info.Attr.FixedArraySizeX, info.Attr.FixedArraySizeY);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    for (int j = 0; j < info.Attr.FixedArraySizeY; j++)
                    {
                        value[i, j] = reader.ReadSingle();
                    }
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeInt)
            {
                int[,] value = (int[,])Array.CreateInstance(typeof(int), info.Attr.FixedArraySizeX, info.Attr.FixedArraySizeY);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    for (int j = 0; j < info.Attr.FixedArraySizeY; j++)
                    {
                        value[i, j] = Convert.ToInt32(DecryptString(reader.ReadString()));
                    }
                }
                info.Info.SetValue(reference, (value));
            }
            else if (tt == basicTypeString)
            {
                string[,] array = (string[,])Array.CreateInstance(typeof(string), info.Attr.FixedArraySizeX, info.Attr.FixedArraySizeY);
                for (int i = 0; i < info.Attr.FixedArraySizeX; i++)
                {
                    for (int j = 0; j < info.Attr.FixedArraySizeY; j++)
                    {
                        string value = DecryptString(reader.ReadString());
                        if (value == NULL_ITEM_VALUE)
                        {
                            array[i, j] = null;
                        }
                        else
                        {
                            array[i, j] = value;
                        }
                    }
                }
                info.Info.SetValue(reference, array);
            }
            else if (tt.GetCustomAttributes(typeof(SaveClassAttribute), true).Length > 0)
            {
                int bufferAmount = reader.ReadInt32();
                //after that we put it back to the field
                info.Info.SetValue(reference, ReadBuffer(reader.ReadBytes(bufferAmount)));
            }
        }
    }

    /// <summary>
    /// Reads two int32 dimensions, rows then columns, before the elements. C# evaluates arguments
    /// left to right, so the first ReadInt32 becomes GetLength(0).
    /// </summary>
    void LoadResizable2DArray(AttributeFieldInfo info, SavableObject reference, BinaryReader reader)
    {
        if (info.Attr.IsSavableObject)
        {
            object[,] value = (object[,])Array.CreateInstance(info.Info.FieldType.GetElementType(), reader.ReadInt32(), reader.ReadInt32());
            for (int i = 0; i < value.GetLength(0); i++)
            {
                for (int j = 0; j < value.GetLength(1); j++)
                {
                    string ID = DecryptString(reader.ReadString());
                    if (ID == NULL_ITEM_VALUE)
                    {
                        value[i, j] = null;
                    }
                    else
                    {
                        value[i, j] = savableObjectsSO.Find(sobj => sobj.ID == ID);
                    }
                }
            }
            info.Info.SetValue(reference, (value));
        }
        else
        {
            Type tt = info.Info.FieldType.GetElementType();
            if (tt == basicTypeBool)
            {
                // A stream holding 2 and 4 gives a 2 by 4 array filled row by row from the next
                // eight encrypted strings.
                bool[,] value = new bool[reader.ReadInt32(), reader.ReadInt32()];
                for (int i = 0; i < value.GetLength(0); i++)
                {
                    for (int j = 0; j < value.GetLength(1); j++)
                    {
                        value[i, j] = Convert.ToBoolean(DecryptString(reader.ReadString()));
                    }
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeFloat)
            {
                Single[,] value = new Single[reader.ReadInt32(), reader.ReadInt32()];
                for (int i = 0; i < value.GetLength(0); i++)
                {
                    for (int j = 0; j < value.GetLength(1); j++)
                    {
                        value[i, j] = reader.ReadSingle();
                    }
                }
                info.Info.SetValue(reference, value);
            }
            else if (tt == basicTypeInt)
            {
                int[,] value = new int[reader.ReadInt32(), reader.ReadInt32()];
                for (int i = 0; i < value.GetLength(0); i++)
                {
                    for (int j = 0; j < value.GetLength(1); j++)
                    {
                        value[i, j] = Convert.ToInt32(DecryptString(reader.ReadString()));
                    }
                }
                info.Info.SetValue(reference, (value));
            }
            else if (tt == basicTypeString)
            {
                string[,] array = new string[reader.ReadInt32(), reader.ReadInt32()];
                for (int i = 0; i < array.GetLength(0); i++)
                {
                    for (int j = 0; j < array.GetLength(1); j++)
                    {
                        string value = DecryptString(reader.ReadString());
                        if (value == NULL_ITEM_VALUE)
                        {
                            array[i, j] = null;
                        }
                        else
                        {
                            array[i, j] = value;
                        }
                    }
                }
                info.Info.SetValue(reference, array);
            }
            else if (tt.GetCustomAttributes(typeof(SaveClassAttribute), true).Length > 0)
            {
                int bufferAmount = reader.ReadInt32();
                //after that we put it back to the field
                info.Info.SetValue(reference, ReadBuffer(reader.ReadBytes(bufferAmount)));
            }
        }
    }
    #endregion

    #region Utility

    /// <summary>
    /// Turns text into Base64 of TripleDES ciphertext. The key is the 16-byte MD5 digest of HASH,
    /// which TripleDES takes as a two-key key, and ECB with PKCS7 pads to whole 8-byte blocks. For
    /// example, "true" is 4 bytes, padded to 8, giving 12 Base64 characters; an 8-byte input gains
    /// a full pad block and becomes 24 characters.
    /// </summary>
    string EncryptString(string value)
    {
        //always make sure its byte variable :)
        byte[] workArray = Encoding.UTF8.GetBytes(value);
        using (MD5CryptoServiceProvider csp = new MD5CryptoServiceProvider())
        {
            byte[] key = csp.ComputeHash(Encoding.UTF8.GetBytes(HASH));
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider
            {
                Key = key,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            using (ICryptoTransform transform = tdes.CreateEncryptor())
            {
                workArray = transform.TransformFinalBlock(workArray, 0, workArray.Length);
            }
        }
        return Convert.ToBase64String(workArray, 0, workArray.Length);
    }

    //this calculates encrypted save data
    public string DecryptString(string value)
    {
        // Reverses EncryptString with the same key and settings. Empty input returns a fixed
        // placeholder instead of decrypting. Text that is not valid Base64 throws FormatException,
        // and ciphertext from another key usually fails the padding check with
        // CryptographicException.
        if (value.Length == 0)
        {
            return "wtf";
        }
        byte[] workArray = Convert.FromBase64String(value);
        using (MD5CryptoServiceProvider csp = new MD5CryptoServiceProvider())
        {
            byte[] key = csp.ComputeHash(Encoding.UTF8.GetBytes(HASH));
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider
            {
                Key = key,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            using (ICryptoTransform transform = tdes.CreateDecryptor())
            {
                workArray = transform.TransformFinalBlock(workArray, 0, workArray.Length);
            }
        }
        return Encoding.UTF8.GetString(workArray);
    }

    /// <summary>
    /// Walks from t up through each base class, stopping before ScriptableObject, and collects
    /// fields that carry SaveFieldAttribute, including static ones. t must derive from
    /// ScriptableObject; otherwise BaseType reaches null and the loop throws.
    /// </summary>
    List<AttributeFieldInfo> GetFieldsInfo(Type t)
    {
        Type currentType = t;
        List<AttributeFieldInfo> attributeInfos = new List<AttributeFieldInfo>();
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static;
        while (currentType != typeof(ScriptableObject))
        {
            FieldInfo[] infos = currentType.GetFields(flags);
            foreach (var field in infos)
            {
                SaveFieldAttribute[] attribute = (SaveFieldAttribute[])field.GetCustomAttributes(typeof(SaveFieldAttribute), false);
                // AllowMultiple is false, so this loop runs at most once per field.
                for (int j = 0; j < attribute.Length; j++)
                {
                    // Without DeclaredOnly, GetFields on a derived type also returns inherited
                    // public and protected fields. The name check keeps the first, most derived,
                    // occurrence and drops the copies met again in base classes.
                    if (!attributeInfos.Any(f => f.Info.Name == field.Name))
                    {
                        attributeInfos.Add(new AttributeFieldInfo(attribute[j], field));
                    }
                }
            }
            currentType = currentType.BaseType;
        }

        return attributeInfos;
    }

    /// <summary>
    /// Serializes the field's current value on the instance with BinaryFormatter into a byte array,
    /// the form ReadBuffer turns back into an object; a value whose type is not serializable makes
    /// Serialize throw.
    /// </summary>
    private byte[] CreateBuffer<T>(FieldInfo info, T instance) where T : SavableObject
    {
        BinaryFormatter binFormatter = new BinaryFormatter();
        using (MemoryStream mStream = new MemoryStream())
        {
            binFormatter.Serialize(mStream, info.GetValue(instance));
            return mStream.ToArray();
        }
    }

    /// <summary>
    /// Deserializes with SaveClassBinder attached, so every type named in the buffer must pass
    /// IsAllowed or a SerializationException stops the load.
    /// </summary>
    private object ReadBuffer(byte[] buffer)
    {
        BinaryFormatter binFormatter = new BinaryFormatter();
        binFormatter.Binder = new SaveClassBinder();
        using (MemoryStream mStream = new MemoryStream(buffer))
        {
            return binFormatter.Deserialize(mStream);
        }
    }

    //only resolves types that a save class can consist of
    private sealed class SaveClassBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the type from the names written in the stream; an unknown type or one that
        /// IsAllowed rejects throws.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed in save data: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// int[] is judged by its element. List&lt;int&gt; is a core-library generic with a
        /// primitive argument, so it passes, while List&lt;Action&gt; fails because Action is a
        /// delegate. Delegates are rejected before the attribute test, so a delegate type never
        /// passes. Non-generic serializable types pass only from this class's own assembly.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray) return IsAllowed(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)) return true;
            if (type.GetCustomAttributes(typeof(SaveClassAttribute), true).Length > 0) return true;
            if (type.Assembly == typeof(SaveManagerMonoBehaviour).Assembly && type.IsSerializable && !type.IsGenericType) return true;
            if (type.IsGenericType && type.Assembly == typeof(object).Assembly) return type.GetGenericArguments().All(IsAllowed);
            return false;
        }
    }

    /// <summary>
    /// Returns the field value's ToString text; a null value throws NullReferenceException.
    /// </summary>
    string InfoValue<T>(FieldInfo info, T instance) where T : SavableObject
    {
        return info.GetValue(instance).ToString();
    }

    //just check if we already played the game
    public bool IsFileEmpty(string fileName)
    {
        // Looks under persistentDataPath, not the streamingAssetsPath default from Start; a
        // missing file throws FileNotFoundException instead of returning true.
        return (new FileInfo(Application.persistentDataPath + "/" + fileName + ".txt").Length == 0);
    }

    public void SetSavePath(string fileName)
    {
        // Only changes the stored path; Load still reads the path passed to it.
        saveGamePath = Application.persistentDataPath + "/" + fileName + ".txt";
    }
    #endregion
}

/// <summary>
/// Pairs a field with its SaveFieldAttribute so Load can choose a decoder from the attribute and
/// write through the FieldInfo.
/// </summary>
public class AttributeFieldInfo
{
    public FieldInfo Info { get; private set; }
    public SaveFieldAttribute Attr { get; private set; }

    public AttributeFieldInfo(SaveFieldAttribute attr, FieldInfo info)
    {
        Attr = attr;
        Info = info;
    }
}
