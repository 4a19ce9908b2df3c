using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "TextHandler")]
public class LocalizationKit : ScriptableObject, ISetInstance
{
    public KeyboardSelections SelctedKeyboard;

    [NonSerialized]
    Languages chosenLanguage;

    [SerializeField] List<MarkedText> text;

    string saveLanguagePath;

    Dictionary<TextMarker, string> markedTexts;

    internal Languages ChosenLanguage
    {
        get { return chosenLanguage; }
    }

    internal string this[TextMarker mark]
    {
        get { return markedTexts[mark].TrimEnd(); }
    }

    public ReadOnlyCollection<MarkedText> Text
    {
        get { return text.AsReadOnly(); }
    }

    public static LocalizationKit Instance { get; private set; }

    //Json
    internal string ChosenResolution;
    internal bool LanguageHasBeenChosen;

    #region Singleton
    public void Creation()
    {
        var instance = Instance;
    }
    #endregion

    #region Language
    public void OnInstantiated()
    {
        chosenLanguage = Languages.SettingsEnglish;
        Instance = this;
        saveLanguagePath = Application.persistentDataPath + "/Settings.dat";
        ChosenResolution = Screen.currentResolution.ToString();
        OnCreationFileWork();

        // Save dictionary for faster look up
        markedTexts = new Dictionary<TextMarker, string>();
        for (int i = 0; i < text.Count; i++)
        {
            markedTexts.Add(text[i].Mark, text[i].GetText(this));
        }
    }

    void OnCreationFileWork()
    {
        // Window
        int reswidth = 1920;
        int resHeight = 1080;
        var Full = true;
        ResValues(out reswidth, out resHeight);
        LanguageHasBeenChosen = File.Exists(saveLanguagePath);

        if (!LanguageHasBeenChosen)
        {
#if UNITY_STANDALONE
            SteamLanguage.Instance.GetSteamLanguageCode();
#endif

            using (var fileStream = new FileStream(saveLanguagePath, FileMode.Create))

            using (var file = new BinaryWriter(fileStream))
            {
                // Window
                file.Write(Full);
                file.Write(GameManager.Instance.ShakeCam);

                // Language
                file.Write((int)chosenLanguage);

                // Resolution
                file.Write(reswidth);
                file.Write(resHeight);

                // Sounds
                file.Write(GameManager.MasterVol);
                file.Write(GameManager.MusicVol);
                file.Write(GameManager.SfxVol);
                file.Write((int)SelctedKeyboard);
            }
        }
        else
        {
            using (var fileStream = new FileStream(saveLanguagePath, FileMode.Open))

            using (var file = new BinaryReader(fileStream))
            {
                // Window
                Full = file.ReadBoolean();
                GameManager.Instance.ShakeCam = file.ReadBoolean();

                // Language
                chosenLanguage = (Languages)file.ReadInt32();

                // Resolution
                reswidth = file.ReadInt32();
                resHeight = file.ReadInt32();
                ChosenResolution = reswidth + " x " + resHeight;

                // Sounds
                GameManager.Instance.StartCoroutine(SetSoundSettings(file.ReadSingle(), file.ReadSingle(), file.ReadSingle()));
                SelctedKeyboard = (KeyboardSelections)file.ReadInt32();
                PlayerActions.Instance.SetControlType();
            }
        }
        Screen.SetResolution(reswidth, resHeight, Full);
    }

    IEnumerator SetSoundSettings(float v1, float v2, float v3)
    {
        yield return null;
        GameManager.MasterVol = v1;
        GameManager.MusicVol = v2;
        GameManager.SfxVol = v3;
    }

    void ResValues(out int width, out int height)
    {
        var ary = ChosenResolution.Split(' ');
        int.TryParse(ary[0], out width);
        int.TryParse(ary[2], out height);
    }

    public void OnLanguageChanges(Languages language)
    {
        chosenLanguage = language;
        markedTexts = new Dictionary<TextMarker, string>();
        for (int i = 0; i < text.Count; i++)
        {
            markedTexts.Add(text[i].Mark, text[i].GetText(this));
        }

        if (OnLangaugeChange != null) OnLangaugeChange();

        LanguageHasBeenChosen = true;
    }

    internal Action OnLangaugeChange;

    public void OnSettingsClose()
    {
        if (Singleton.IsApplicationClosing) return;

        int reswidth, resHeight;
        ResValues(out reswidth, out resHeight);
        using (var file = new BinaryWriter(new FileStream(saveLanguagePath, FileMode.Create)))
        {
            // In the order OnCreationFileWork reads them.
            file.Write(Screen.fullScreen);
            file.Write(GameManager.Instance.ShakeCam);
            file.Write((int)chosenLanguage);
            file.Write(reswidth);
            file.Write(resHeight);
            file.Write(GameManager.MasterVol);
            file.Write(GameManager.MusicVol);
            file.Write(GameManager.SfxVol);
            file.Write((int)SelctedKeyboard);
        }
    }

    #endregion
}

[Serializable]
public class MarkedText
{
    [SerializeField] TextMarker mark;
    [SerializeField] List<LanguageText> languagesText;

    public TextMarker Mark
    {
        get { return mark; }
    }

    public List<LanguageText> LanguagesText
    {
        get { return languagesText; }
    }

    public MarkedText(TextMarker mark)
    {
        this.mark = mark;
        languagesText = new List<LanguageText>();
    }

    public MarkedText AddText(Languages language, string text)
    {
        if (!languagesText.Any(t => t.Language == language))
            languagesText.Add(new LanguageText(language, text));
        else
            languagesText.Find(t => t.Language == language).Text = text;
        return this;
    }

    public LanguageText EditorText(Languages language)
    {
        return languagesText.Find(t => t.Language == language);
    }

    public string GetText(LocalizationKit kit)
    {
        if (!languagesText.Any(t => t.Language == kit.ChosenLanguage))
        {
            Debug.LogError(mark + " " + kit.ChosenLanguage);
            languagesText.Add(new LanguageText(kit.ChosenLanguage, mark.ToString() + " " + kit.ChosenLanguage.ToString()));
        }
        return languagesText.Find(t => t.Language == kit.ChosenLanguage).Text;
    }
}
