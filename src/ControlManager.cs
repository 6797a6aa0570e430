/*
 * Runs the flight scene's buttons: it picks joystick or button input from OptionsManager, pauses
 * through Time.timeScale, routes Escape to the open panel and forwards turn and bomb presses to
 * the player's ControlPlayer. Restart and Menu post this flight's coins and seconds to
 * incrementing achievements only while a Player still exists, since HUDGameStats.Death has already
 * posted them after a death. Both wait for AnimWndowMenu to finish before the scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlManager : MonoBehaviour {
    AudioSource aS;
    public GameObject panelActive;
    public Text buttonNumbText;
    public GameObject objJoysrick;
    public GameObject objButton;
    void Start() {
        aS = gameObject.GetComponent<AudioSource>();

        TypeInput(OptionsManager.thisManager.gameOption.ControlType);
    }

    /// <summary>
    /// SelectInput[0] shows the joystick and [1] the buttons; any other value leaves both objects
    /// as they are.
    /// </summary>
    void TypeInput(string mySelectInput) {
        if (mySelectInput == OptionsManager.thisManager.SelectInput[0]) {
            objButton.SetActive(false);
            objJoysrick.SetActive(true);
        }
        if (mySelectInput == OptionsManager.thisManager.SelectInput[1]) {
            objJoysrick.SetActive(false);
            objButton.SetActive(true);
        }
    }

    public void Pause() {
        // Only a timeScale of exactly 1 pauses; any other value, including the slowdown on death,
        // resumes at 1 and reapplies the input type.
        if (Time.timeScale == 1f) {
            Debug.Log("SAVE_TEST");
            Time.timeScale = 0f;
        } else {
            Time.timeScale = 1f;
            TypeInput(OptionsManager.thisManager.gameOption.ControlType);
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            GameObject panelAdv = GameObject.FindGameObjectWithTag("PanelTutorial");
            // For a panel with a ButtonBack child, Escape clicks it so that panel's own handler
            // runs; other panels are hidden with a sound, and the Canvas case closes nothing.
            if (panelActive != null) {

                switch (panelActive.name) {
                    case "Canvas":
                    if (GameObject.FindGameObjectWithTag("PanelTutorial")!=null) {
                    }
                    break;
                    default:
                    if (panelActive.transform.Find("ButtonBack") != null) {


                        panelActive.transform.Find("ButtonBack").GetComponent<Button>().onClick.Invoke();
                    } else {

                        panelActive.SetActive(false);
                        aS.Play();
                    }
                    break;
                }
            } else {

                if (GameObject.FindGameObjectWithTag("PanelTutorial")!=null) {
                }

            }
            }
            // The bomb count shown is read from the saved gameInfo every frame.
            buttonNumbText.text = AllInfoGamer.allInfoGame.gameInfo.bombN.ToString();
        }

        public void Restart() {
            if (GameObject.FindWithTag("Player") != null) {
                // One coin total feeds four incrementing achievements; HUDGameStats.timer gives
                // the seconds flown.
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_07", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_08", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_09", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_10", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_04", (int)gameObject.GetComponent<HUDGameStats>().timer);
            }
            StartCoroutine(PlayEndAnim("Game"));
        }

        public void Menu() {
            if (GameObject.FindWithTag("Player") != null) {
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_07", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_08", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_09", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_10", AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn());
                MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_04", (int)gameObject.GetComponent<HUDGameStats>().timer);
            }
            StartCoroutine(PlayEndAnim("Menu"));
        }

        IEnumerator PlayEndAnim(string name) {
            // Polls every frame until no window animation runs, so the closing animation finishes
            // before the new scene loads.
            while (GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ThisTimeAnim) {
                yield return true;
            } SceneManager.LoadSceneAsync(name);
        }

        /// <summary>
        /// Left and Right start a turn and the Exit variants end it, matching press and release of
        /// the on-screen buttons; each is ignored without a player.
        /// </summary>
        public void Left() {
            if (GameObject.FindWithTag("Player") != null) {
                GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().Left();
            }
        }

        public void Right() {
            if (GameObject.FindWithTag("Player") != null) {
                GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().Right();
            }
        }

        public void LeftExit() {
            if (GameObject.FindWithTag("Player") != null) {
                GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().LeftExit();
            }
        }

        public void RightExit() {
            if (GameObject.FindWithTag("Player") != null) {
                GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().RightExit();
            }
        }

        public void BombButton() {
            // Needs a living player, no extra-life window and at least one bomb; the bomb is spent
            // and saved before every Rocket gets DeadOfBomb(true).
            if ((GameObject.FindWithTag("Player") != null) && (!GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().dopLifeWindowActive) && (AllInfoGamer.allInfoGame.gameInfo.bombN > 0)) {
                GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().DetonatorBombVizible();
                AllInfoGamer.allInfoGame.gameInfo.bombN -= 1;
                AllInfoGamer.allInfoGame.SaveOptions(true);
                GameObject[] rockets = GameObject.FindGameObjectsWithTag("Rocket");
                for (int i = 0; i < rockets.Length; i++) {
                    rockets[i].GetComponent<Rocket_v1>().DeadOfBomb(true);
                }
            }
        }
    }
