/*
 * Keeps one persistent instance that loads the settings from PlayerPrefs as JSON on Awake, starts
 * localization with the stored language, and applies the stored volume to the mixer on Start. Each
 * SaveOptions overload changes one field of gameOption, writes the whole object back under one
 * key, and reapplies language or volume where needed. Other scripts reach it through the static
 * thisManager.
 */
using UnityEngine;
//Работа с звуком
using UnityEngine.Audio;

public class OptionsManager : MonoBehaviour {
    public AudioMixer audioMixer;

    public GameOptions gameOption;

    /// <summary>
    /// The first instance to wake claims this field and survives scene loads; later copies destroy
    /// themselves.
    /// </summary>
    public static OptionsManager thisManager;

    /// <summary>
    /// When the stored versionFile differs from this value, the stored settings are replaced with
    /// defaults.
    /// </summary>
    public int versionOptionsFile;

    //репозиторий команд
    public string[] SelectInput = new string[] { "JoystickControl", "ButtonControl" };
    /// <summary>
    /// The order matters, because ReturnSystemLanguage returns an index into this array: 0 is en, 1
    /// is ru and 2 is uk.
    /// </summary>
    public string[] LanguageThisGame = new string[] { "en", "ru", "uk" };

    private string nameHash = "Options";

    private void Awake() {
        if (thisManager == null) {
            DontDestroyOnLoad(this.gameObject);
            thisManager = this;
        } else if (thisManager != this) {
            Destroy(this.gameObject);
        }
        LoadOptions();
        LocalizationText.allText.InicializationText(gameOption.GameLanguage);
    }
    private void Start() {
        AudioMixerVolume(thisManager.gameOption.SoundValue);
    }

    //Сохранение типа управления
    public void SaveOptions(string name) {
        gameOption.ControlType = name;

        string buffJson = JsonUtility.ToJson(gameOption, true);
        SaveAll(buffJson);
    }
    //Сохранение языка игры
    public void SaveOptions(string language, bool b) {
        // The bool only selects this overload over the control-type one; its value is not read.
        gameOption.GameLanguage = language;

        string buffJson = JsonUtility.ToJson(gameOption, true);
        SaveAll(buffJson);
        LocalizationText.allText.InicializationText(gameOption.GameLanguage);
    }
    //Сохранение громкости
    public void SaveOptions(float number) {
        gameOption.SoundValue = number;

        string buffJson = JsonUtility.ToJson(gameOption, true);
        SaveAll(buffJson);

        AudioMixerVolume(thisManager.gameOption.SoundValue);
    }

    //AudioMixerVolume
    private void AudioMixerVolume(float volume) {
        // Values above -80 are scaled down, so -40 becomes -25 and 0 stays 0. Values of -80 and
        // below pass unchanged to the exposed mixer parameter volumeGame.
        if (volume > -80f) {
            volume /= 1.6f;
        }
        audioMixer.SetFloat("volumeGame", volume);
    }
    //Сохранение общих настроек
    public void SaveOptions() {
        string json = JsonUtility.ToJson(gameOption, true);
        SaveAll(json);
    }
    //Сохраняем всё в наименование name
    private void SaveAll(string saveData) {
        PlayerPrefs.SetString(nameHash, saveData);
        PlayerPrefs.Save();
    }
    //Возвращает общие настройки
    public void LoadOptions() {
        // Both branches write defaults (volume 0, the system language, ButtonControl) through
        // SaveOptions and then load again. The second load finds a matching version, so the
        // recursion stops after one step.
        if (PlayerPrefs.HasKey(nameHash)) {
            string saveData = PlayerPrefs.GetString(nameHash);
            gameOption = JsonUtility.FromJson(saveData, typeof(GameOptions)) as GameOptions;
            if (gameOption.versionFile != versionOptionsFile) {
                gameOption.versionFile = versionOptionsFile;
                gameOption.SoundValue = 0f;
                gameOption.GameLanguage = LanguageThisGame[ReturnSystemLanguage()];
                SaveOptions("ButtonControl");
                LoadOptions();
            }
        } else {
            gameOption.versionFile = versionOptionsFile;
            gameOption.SoundValue = 0f;
            gameOption.GameLanguage = LanguageThisGame[ReturnSystemLanguage()];
            SaveOptions("ButtonControl");
            LoadOptions();
        }
    }
    //Возвращает язык пользователя который задается на стартовом окне загрузки
    private int ReturnSystemLanguage() {
        int buff;
        // Any system language other than Russian or Ukrainian falls back to English.
        switch (Application.systemLanguage) {
            case SystemLanguage.English:
                buff = 0;
                break;
            case SystemLanguage.Russian:
                buff = 1;
                break;
            case SystemLanguage.Ukrainian:
                buff = 2;
                break;
            default:
                buff = 0;
                break;
        }
        return (buff);
    }
}
