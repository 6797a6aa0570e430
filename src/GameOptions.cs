/*
 * A settings record that OptionsManager turns to and from JSON. Its versionFile is compared with
 * OptionsManager.versionOptionsFile to decide whether the stored settings are reset.
 */
using UnityEngine;

//Общие настройки игры
[System.Serializable]
public class GameOptions {
    public string ControlType;
    public float SoundValue;
    public string GameLanguage;
    public int versionFile;

    public GameOptions(string ControlType, float SoundValue, string GameLanguage, int versionFile) {
        this.ControlType = ControlType;
        this.SoundValue = SoundValue;
        this.GameLanguage = GameLanguage;
        this.versionFile = versionFile;
    }
    public GameOptions() {
    }
}
