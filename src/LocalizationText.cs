/*
 * Loads game text from a JSON resource into a shared static AllText and looks up lines by numeric
 * id.
 */
using UnityEngine;

public class LocalizationText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public static AllText allText = new AllText();
}

public class AllText
{
    public GameText gt;
    public void InicializationText(string nameFile)
    {
        // en, ru and uk map to their resource names; any other name is loaded as given.
        switch (nameFile)
        {
            case "en":
                nameFile = "en_EN";
                break;
            case "ru":
                nameFile = "ru_RU";
                break;
            case "uk":
                nameFile = "uk_UK";
                break;
        }
        // Load returns a TextAsset whose ToString is its text. The JSON must use GameText's field
        // names oneLine, idText and line.
        var textJSON = Resources.Load(nameFile).ToString();        
        gt = JsonUtility.FromJson<GameText>(textJSON);
    }
    public string ReturnText(int idText)
    {
        // Linear scan: the first matching id wins, and an unknown id returns ERROR.
        foreach (var item in gt.oneLine)
        {
            if (item.idText == idText)
            {
                return item.line;
            }
        }
        return "ERROR";
    }
}

[System.Serializable]
public class GameText
{
    public OneLine[] oneLine;
}
[System.Serializable]
public class OneLine
{
    public int idText;
    public string line;
}
