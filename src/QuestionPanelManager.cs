/*
 * Fills the three quest panels with localized descriptions, progress, coin reward and claim state
 * taken from the shared quest data in AllInfoGamer.allInfoGame.gameInfo.questIn, and keeps a
 * countdown to the next quest refresh. PanelQuestionOn runs when the panel is shown.
 * ButtonCompleted is wired per panel with index 0 to 2; it pays out one quest and switches that
 * panel to its completed look. LateUpdate rebuilds the countdown every frame from the current time
 * and the quest batch's timestamp. This class only reads the shared state, sets open and aRe, and
 * asks AllInfoGamer to save.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionPanelManager : MonoBehaviour
{
    /// <summary>
    /// Needs at least three entries, each with children named TextQuestion, TextCoinQuestion,
    /// ButtonCompleted and PanelCompleted, which are found by name at run time.
    /// </summary>
    public GameObject[] panelsQuestion;
    public Text timeNewQuestion;
    private int hours;
    private int minutes;

    void Start()
    {
    }
    public void PanelQuestionOn()
    {
        for (int i = 0; i < 3; i++)
        {
            Text questionText = panelsQuestion[i].transform.Find("TextQuestion").GetComponent<Text>();
            string buffString = string.Empty;


            // Slot i picks the pool: 0 reads lowQuestion, 1 reads normalQuestion and 2 reads
            // hightQuestion, each indexed by the quest's desc. The language code chooses
            // descriptionQuestEN, descriptionQuest or descriptionQuestUK, and any other code
            // leaves the format string empty.
            switch (OptionsManager.thisManager.gameOption.GameLanguage)
            {
                case "en":
                    switch (i)
                    {
                        case 0:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.lowQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuestEN;
                            break;
                        case 1:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.normalQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuestEN;
                            break;
                        case 2:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.hightQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuestEN;
                            break;
                    }
                    break;
                case "ru":
                    switch (i)
                    {
                        case 0:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.lowQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuest;
                            break;
                        case 1:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.normalQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuest;
                            break;
                        case 2:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.hightQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuest;
                            break;
                    }
                    break;
                case "uk":
                    switch (i)
                    {
                        case 0:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.lowQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuestUK;
                            break;
                        case 1:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.normalQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuestUK;
                            break;
                        case 2:
                            buffString = AllInfoGamer.allInfoGame.allQuestion.hightQuestion[AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].desc].descriptionQuestUK;
                            break;
                    }
                    break;
            }


            // The description's {0} receives the progress. With multiS it gets "sN/number", so sN
            // 3 and number 10 give "3/10"; otherwise it gets only the target number.
            if (AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].multiS)
            {
                string buffStr = AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].sN.ToString() + "/" + AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].number.ToString();
                questionText.text = string.Format(buffString, buffStr);
            }
            else
            {
                string buffStr = AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].number.ToString();
                questionText.text = string.Format(buffString, buffStr);
            }

            Text vinCoin = panelsQuestion[i].transform.Find("TextCoinQuestion").GetComponent<Text>();
            vinCoin.text = AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].coinVin.ToString();
            // The claim button shows only when the quest is done (coQue) and its reward is not yet
            // taken (aRe). Once aRe is set, PanelCompleted replaces the button.
            if (AllInfoGamer.allInfoGame.gameInfo.questIn.coQue[i] && !AllInfoGamer.allInfoGame.gameInfo.questIn.aRe[i])
            {
                panelsQuestion[i].transform.Find("ButtonCompleted").gameObject.SetActive(true);
            }
            else
            {
                panelsQuestion[i].transform.Find("ButtonCompleted").gameObject.SetActive(false);
            }

            if (AllInfoGamer.allInfoGame.gameInfo.questIn.aRe[i])
            {
                panelsQuestion[i].transform.Find("PanelCompleted").gameObject.SetActive(true);
            }
            else
            {
                panelsQuestion[i].transform.Find("PanelCompleted").gameObject.SetActive(false);
            }

        }
        // Opening the panel for the first time switches tracking on, because
        // QuestionLogickAndHUDManager records and checks quests only while open is true.
        if (AllInfoGamer.allInfoGame.gameInfo.questIn.open == false)
        {
            AllInfoGamer.allInfoGame.gameInfo.questIn.open = true;
            AllInfoGamer.allInfoGame.VizionInfoQuestion(AllInfoGamer.allInfoGame.gameInfo.questIn.open);
            AllInfoGamer.allInfoGame.SaveOptions(true);
        }
    }
    /// <summary>
    /// coinVin is handed to AllInfoGamer's two-argument SaveOptions before aRe[x] is set. The
    /// second save stores the claimed flag, so PanelQuestionOn later shows the panel as completed
    /// instead of offering the button again.
    /// </summary>
    public void ButtonCompleted(int x)
    {
        AllInfoGamer.allInfoGame.SaveOptions(AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[x].coinVin, true);
        AllInfoGamer.allInfoGame.gameInfo.questIn.aRe[x] = true;
        AllInfoGamer.allInfoGame.VizionInfoQuestion(AllInfoGamer.allInfoGame.gameInfo.questIn.open);
        AllInfoGamer.allInfoGame.SaveOptions(true);
        panelsQuestion[x].transform.Find("ButtonCompleted").gameObject.SetActive(false);
        panelsQuestion[x].transform.Find("PanelCompleted").gameObject.SetActive(true);
    }
    private void LateUpdate()
    {
        // Both stamps are milliseconds since the Unix epoch. t2 is cut to midnight of the batch's
        // day and moved one day on. Example: batch made at 15:20 and now 22:45 the same day gives
        // a difference of -1h15m, shown as 1 and 15. Only the Hours and Minutes parts are used, so
        // whole days are not shown.
        System.DateTime t1 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(AllInfoGamer.allInfoGame.timeSec);
        System.DateTime t2 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(AllInfoGamer.allInfoGame.gameInfo.questIn.ty.time);
        t2 = new System.DateTime(t2.Year, t2.Month, t2.Day).AddDays(1);
        hours = System.Math.Abs((t1 - t2).Hours);
        minutes = System.Math.Abs((t1 - t2).Minutes);


        // ReturnText 18, 19 and 20 are the localized pieces placed before the hours, between hours
        // and minutes, and after the minutes.
        timeNewQuestion.text = LocalizationText.allText.ReturnText(18) + hours + LocalizationText.allText.ReturnText(19) + minutes + LocalizationText.allText.ReturnText(20);
    }
    void OnEnable()
    {
        // Requires an object tagged AnimWindow with an AnimWndowMenu component, and registers this
        // panel there on every enable.
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(gameObject);
    }
}
