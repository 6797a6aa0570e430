/*
 * Drives the multiplayer on-screen controls. On start it shows either the joystick or the button
 * layout according to the saved control type, and it refreshes the bomb counter every frame.
 * Movement button handlers are passed on to the player's controller when a Player-tagged object
 * exists. The bomb button spends one saved bomb and destroys every rocket. Restart and Menu wait
 * for the window animation to finish before loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlManagerMultiplayer :MonoBehaviour
{
    AudioSource aS;
    [Header("Info:")]
    public GameObject panelActive;
    public Text buttonNumbText;

    public GameObject objJoysrick;
    public GameObject objButton;


    private void Start()
    {
        aS = gameObject.GetComponent<AudioSource>();
        TypeInput(OptionsManager.thisManager.gameOption.ControlType);
    }


    /// <summary>
    /// Index 0 of SelectInput selects the joystick and index 1 selects the buttons. If the value
    /// matches neither, both objects keep their current active state.
    /// </summary>
    void TypeInput(string mySelectInput)
    {
        if (mySelectInput == OptionsManager.thisManager.SelectInput[0])
        {
            objButton.SetActive(false);
            objJoysrick.SetActive(true);
        }

        if (mySelectInput == OptionsManager.thisManager.SelectInput[1])
        {
            objJoysrick.SetActive(false);
            objButton.SetActive(true);
        }
    }

    private void Update()
    {
      
        // Reads the shared saved count each frame, so the label follows changes made by BombButton
        // or by other code.
        buttonNumbText.text = AllInfoGamer.allInfoGame.gameInfo.bombN.ToString();
    }

    public void Restart()
    {
        StartCoroutine(PlayEndAnim("Game"));
    }
   

    public void Menu()
    {
        StartCoroutine(PlayEndAnim("Menu"));
        
    }

    /// <summary>
    /// Yields one frame at a time while the AnimWindow object reports an animation in progress.
    /// After that it starts an asynchronous load of the named scene: Game for a restart or Menu for
    /// a return.
    /// </summary>
    IEnumerator PlayEndAnim(string name)
    {
    
        while(GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ThisTimeAnim == true)
        {
            yield return true;
        }

        SceneManager.LoadSceneAsync(name);

    }

    /// <summary>
    /// The null check skips input while no player exists. Each handler looks the player up again by
    /// tag rather than caching it.
    /// </summary>
    public void Left()
    {
        if (GameObject.FindWithTag("Player") != null)
        {
            GameObject.FindWithTag("Player").GetComponent<ControlPlayerMultiplayer>().Left();
        }
      
    }

    public void Right()
    {
        if (GameObject.FindWithTag("Player") != null)
        {
            GameObject.FindWithTag("Player").GetComponent<ControlPlayerMultiplayer>().Right();
        }
   
    }

    public void LeftExit()
    {
        if (GameObject.FindWithTag("Player") != null)
        {
            GameObject.FindWithTag("Player").GetComponent<ControlPlayerMultiplayer>().LeftExit();
        }
     
    }
    public void RightExit()
    {
        if (GameObject.FindWithTag("Player") != null)
        {
            GameObject.FindWithTag("Player").GetComponent<ControlPlayerMultiplayer>().RightExit();
        }
     
    }

    public void BombButton()
    {
       

        // Needs a player and at least one bomb. For example, when bombN is 1, a press drops it to
        // 0 and saves it, and the next press does nothing.
        if (GameObject.FindWithTag("Player") != null && AllInfoGamer.allInfoGame.gameInfo.bombN>0)
        {
            GameObject.FindWithTag("Player").GetComponent<ControlPlayerMultiplayer>().DetonatorBombVizible();

            AllInfoGamer.allInfoGame.gameInfo.bombN -= 1;
            AllInfoGamer.allInfoGame.SaveOptions(true);

            // Every object tagged Rocket at this moment receives DeadOfBomb(true), including
            // rockets far from the player.
            GameObject[] rocket = GameObject.FindGameObjectsWithTag("Rocket");
            for(int i =0;i<rocket.Length;i++)
            {
                rocket[i].GetComponent<RocketMultiplayer>().DeadOfBomb(true);
            }

           
        }
    }

}
