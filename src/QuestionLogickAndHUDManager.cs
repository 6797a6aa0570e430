/*
 * Feeds flight events into the three active quests and shows a three-second banner when one is
 * finished. A once-per-second coroutine reports flight time, while Statistic and StatisticActive
 * pass other events to each quest's Recording and RecordingActive. All of this happens only while
 * the quest board has been opened and MyManagerGPS reports a connection. Update asks each
 * unfinished quest whether it is done, then marks it in coQue and saves, so it is never checked or
 * fed again. A banner that arrives while another is still shown is queued to appear just after the
 * first one ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionLogickAndHUDManager : MonoBehaviour
{
    public Text questionTextCompleted;
    /// <summary>
    /// The level time at which the current banner appeared.
    /// </summary>
    private float timeStr;
    private bool coroutineTextActive;
    private string bufText = string.Empty;

    void Start()
    {
        // When connected, the session is reset through MultiSeanceReload, and the quests start the
        // level with shield and boost recorded as inactive.
        if (MyManagerGPS.ReturnIsConnecting())
        {
            AllInfoGamer.allInfoGame.MultiSeanceReload();
            AllInfoGamer.allInfoGame.StatisticActive(AllInfoGamer.QuestionNameFuctionActive.shieldActive,false);
            AllInfoGamer.allInfoGame.StatisticActive(AllInfoGamer.QuestionNameFuctionActive.boostActive, false);
        }
        StartCoroutine(TimeTick());
    }
    private IEnumerator TimeTick()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Sends one timeFly event per second, and only while a Player-tagged object exists.
            if (GameObject.FindGameObjectWithTag("Player")!= null && MyManagerGPS.ReturnIsConnecting())
            {
                Statistic(AllInfoGamer.QuestionNameFuction.timeFly);

            }
        }
    }

    //Обсчёт вопросов
    public void Statistic(AllInfoGamer.QuestionNameFuction qnf)
    {
        if (AllInfoGamer.allInfoGame.gameInfo.questIn.open)
        {
            for (int i = 0; i < 3; i++)
            {
                // Completed quests (coQue true) receive no further events from here.
                if (!AllInfoGamer.allInfoGame.gameInfo.questIn.coQue[i])
                {
                    AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].Recording(qnf);
                }
            }
        }
    }
    public void StatisticActive(AllInfoGamer.QuestionNameFuctionActive qnfa, bool b)
    {
        if (AllInfoGamer.allInfoGame.gameInfo.questIn.open)
        {
            for (int i = 0; i < 3; i++)
            {
                if (!AllInfoGamer.allInfoGame.gameInfo.questIn.coQue[i])
                {
                    AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].RecordingActive(qnfa, b);
                }
            }
        }
    }
    void Update()
    {
        if (GameObject.FindGameObjectWithTag("Player") != null && AllInfoGamer.allInfoGame.gameInfo.questIn.open && MyManagerGPS.ReturnIsConnecting())
        {
            for (int i = 0; i < 3; i++)
            {
                if (!AllInfoGamer.allInfoGame.gameInfo.questIn.coQue[i])
                {
                    // coQue is set and saved before the banner text is built, so the completion is
                    // kept whether or not the banner shows.
                    if (AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].CheckQuestion())
                    {
                        AllInfoGamer.allInfoGame.gameInfo.questIn.coQue[i] = true;
                        AllInfoGamer.allInfoGame.SaveOptions(true);
                        string buffString = string.Empty;
                        // Uses the same choice as the quest panel: slot 0 is low, 1 is normal and
                        // 2 is hight, indexed by desc. A language outside en, ru and uk gives an
                        // empty format string.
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




                        // The banner fills {0} with the target number only, never with the sN
                        // progress.
                        if (!coroutineTextActive)
                        {
                            string buffStr = AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].number.ToString();
                            questionTextCompleted.text = string.Format(buffString, buffStr);
                            StartCoroutine(QuestionTextCompletedVizion());
                        }
                        else
                        {
                            // The queued banner waits the display time left on the running one.
                            // Example: a banner shown at level time 10.0 and a completion at 11.2
                            // give 3 - 1.2 = 1.8 s, so the queued banner appears after 1.9 s. Only
                            // one text is buffered, so a third completion in that window
                            // overwrites bufText.
                            bufText = string.Format(buffString, AllInfoGamer.allInfoGame.gameInfo.questIn.testClass[i].number.ToString());
                            StartCoroutine(BufQuestionTextCompletedVizion());
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Records the start time that a later completion reads, and holds coroutineTextActive true for
    /// the three seconds the text is visible.
    /// </summary>
    private IEnumerator QuestionTextCompletedVizion()
    {
        timeStr = Time.timeSinceLevelLoad;
        coroutineTextActive = true;
        questionTextCompleted.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        questionTextCompleted.gameObject.SetActive(false);
        coroutineTextActive = false;
    }
    private IEnumerator BufQuestionTextCompletedVizion()
    {
        // The extra 0.1 s lets the running banner's coroutine hide the text and clear its flag
        // before the next one starts.
        yield return new WaitForSeconds(3 - (Time.timeSinceLevelLoad - timeStr) + 0.1f);
        questionTextCompleted.text = bufText;
        StartCoroutine(QuestionTextCompletedVizion());
    }
}
