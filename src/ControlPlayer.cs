/*
 * Flies the player plane: FixedUpdate pushes a Rigidbody2D along its up axis at a speed scaled by
 * the selected plane and rotates it while a turn flag is set, and Update sets those flags from
 * keys, on-screen buttons or the joystick and tilts the sprite. Pick-ups call Shield, Boost and
 * NegativeZone, each a coroutine that holds dopFunctionActive and reports ability state to quest
 * statistics. A hit calls DeathGamer, which spends the shield or starts death; death may offer one
 * extra life, after which DopLifeTrue resumes the flight and DopLifeFalse ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlPlayer : MonoBehaviour {
    AudioSource aS;
    public GameObject spriteObj;
    public GameObject[] explosition;
    public GameObject detonatorBomb;
    /// <summary>
    /// Base forward speed; Boost raises speedBoost up to this value, so speed doubles at the peak.
    /// </summary>
    float speed = 4f;
    float turnSpeed = 2f;
    bool leftBool;
    bool rightBool;
    /// <summary>
    /// Ability durations in seconds, replaced in Start by the saved values.
    /// </summary>
    int timeShield = 5;
    bool shieldBool;
    public GameObject ShieldCircle;
    float speedBoost = 0;
    public bool dopFunctionActive;
    public GameObject negativeZoneObj;
    int timeBoost = 5;
    int timeNegativeZone = 5;
    /// <summary>
    /// dopLife records that the extra life was already offered this flight; dopLifeWindowActive
    /// freezes the body and blocks key input while the offer is open.
    /// </summary>
    bool dopLife = false;
    public bool dopLifeWindowActive = false;
    /// <summary>
    /// Kept so a shield hit can stop the running ShieldTimer.
    /// </summary>
    Coroutine shieldTimer;
    void Start() {
        
        shieldBool = false;
        timeShield = AllInfoGamer.allInfoGame.gameInfo.tShield;
        timeBoost = AllInfoGamer.allInfoGame.gameInfo.tBoost;
        timeNegativeZone = AllInfoGamer.allInfoGame.gameInfo.tNegZon;
        aS = gameObject.GetComponent<AudioSource>();
        aS.Play();
        // The plane factor is applied to turnSpeed once here, while allSpeed is applied every
        // physics step.
        turnSpeed *= AllInfoGamer.allInfoGame.turnSpeed;
        rb = gameObject.GetComponent<Rigidbody2D>();
        
    }
    public void ThisSound() {
        // Engine sound pauses whenever time is stopped, including the end of the death slowdown.
        if (Time.timeScale == 0) {
            aS.Pause();
        } else {
            aS.UnPause();
        }
    }
    Rigidbody2D rb;
    private void FixedUpdate() {
        if (!dopLifeWindowActive) {
            // Static while the extra-life window is open so nothing moves the plane.
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.velocity = transform.up * (speed + speedBoost) * AllInfoGamer.allInfoGame.allSpeed;
        } else {
            rb.bodyType = RigidbodyType2D.Static;
        }
        float direction = 1;
        if (leftBool) {
            direction = 1;
            // Rigidbody2D rotation is in degrees: base 2 with factor 1 turns 3.28° per physics
            // step, and with both flags set the two turns cancel out.
            rb.MoveRotation(rb.rotation + direction * turnSpeed * 1.64f);
        }

        if (rightBool) {
            direction = -1;
            rb.MoveRotation(rb.rotation + direction * turnSpeed * 1.64f);
        }
    }

    void Update() {
        ThisSound();
        // A stick vector above the dead zone overrides the key flags set below.
        Vector3 dir = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal2"), CnControls.CnInputManager.GetAxis("Vertical2"));
        if (!dopLifeWindowActive) {
            // Keys only act while no extra-life window is open.
            if (Input.GetKeyDown(KeyCode.A)) {
                leftBool = true;
            }
            if (Input.GetKeyDown(KeyCode.D)) {
                rightBool = true;
            }
            if (Input.GetKeyUp(KeyCode.A)) {
                leftBool = false;
            }
            if (Input.GetKeyUp(KeyCode.D)) {
                rightBool = false;
            }
            if (leftBool) {
                LeftRotation();
            }
            if (rightBool) {
                RightRotation();
            }
        }
        if (dir.sqrMagnitude > 0.001) {

            // The plane flies along its up axis and this angle is measured from the x axis, so a
            // stick pointing straight ahead gives 90° between the rotations: within 3° both flags
            // clear, above 90 the plane turns left, below it turns right. Lerp with t = 1 returns
            // the target rotation itself.
            var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            Quaternion to = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), 1f);
            float f = Quaternion.Angle(transform.rotation, to);
            if (Mathf.Abs(f - 90) > 3) {
                if (f > 90) {
                    rightBool = false;
                    leftBool = true;
                } else {
                    leftBool = false;
                    rightBool = true;
                }
            } else {
                rightBool = false;
                leftBool = false;
                spriteObj.transform.localRotation = Quaternion.Lerp(spriteObj.transform.localRotation, Quaternion.AngleAxis(0f, Vector3.up), Time.deltaTime * turnSpeed);
            }
        } else {
            // In joystick mode a released stick clears both flags; in button mode they stay as the
            // buttons left them.
            if (OptionsManager.thisManager.gameOption.ControlType == OptionsManager.thisManager.SelectInput[0]) {
                rightBool = false;
                leftBool = false;
            }
            if ((!leftBool) && (!rightBool)) {
                spriteObj.transform.localRotation = Quaternion.Lerp(spriteObj.transform.localRotation, Quaternion.AngleAxis(0f, Vector3.up), Time.deltaTime * turnSpeed);
            }
        }
    }

    /// <summary>
    /// Eases the sprite toward 50° about Y to show banking; Update eases it back to 0 when no turn
    /// is held.
    /// </summary>
    public void LeftRotation() {
        spriteObj.transform.localRotation = Quaternion.Lerp(spriteObj.transform.localRotation, Quaternion.AngleAxis(50f, Vector3.up), Time.deltaTime * turnSpeed);
    }

    public void RightRotation() {
        spriteObj.transform.localRotation = Quaternion.Lerp(spriteObj.transform.localRotation, Quaternion.AngleAxis(-50f, Vector3.up), Time.deltaTime * turnSpeed);
    }
    public void Left() {
        leftBool = true;
    }
    public void Right() {
        rightBool = true;
    }
    public void LeftExit() {
        leftBool = false;
    }
    public void RightExit() {
        rightBool = false;
    }

    public void DeathGamer() {
        // Without a shield the sprite hides and death begins; with one the hit is absorbed,
        // counted toward the 20-hit achievement and the shield quest, and the shield ends early.
        if (!shieldBool) {
            spriteObj.SetActive(false);
            StartCoroutine(TestWindowInDead());
        } else {
                AllInfoGamer.allInfoGame.deadRocket+=1;
                if (AllInfoGamer.allInfoGame.deadRocket == 20)
                    MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_12");
                AllInfoGamer.allInfoGame.Statistic(AllInfoGamer.QuestionNameFuction.rocketCollisionShield);
            AllInfoGamer.allInfoGame.StatisticActive(AllInfoGamer.QuestionNameFuctionActive.shieldActive, false);
            ShieldCircle.SetActive(false);
            StopCoroutine(shieldTimer);
            shieldBool = false;
            dopFunctionActive = false;
        }
    }

    IEnumerator TestWindowInDead() {
        // The extra life is offered only when an ad is ready, none was offered this flight and the
        // flight has lasted over 20 s; otherwise the flight ends at once.
        if ((ADSManager.thisADS.ReturnIsReadyADS())&&(!dopLife)&&(Time.timeSinceLevelLoad > 20)) {
            dopLifeWindowActive = true;
            dopLife = true;
            for (int i = 0; i < explosition.Length; i++) {
                explosition[i].SetActive(true);
                explosition[i].GetComponent<ParticleSystem>().Play();
            }
            float checkTime = 1f;
            // Time slows toward 0 in steps of 0.2 every 0.1 s of real time, clamped at 0, before
            // the extra-life panel opens.
            while (checkTime > 0f) {
                checkTime -= 0.2f;
                if (checkTime<0f) { checkTime = 0f; }
                yield return new WaitForSecondsRealtime(0.1f);
                Time.timeScale = checkTime;
            }
            GameObject.Find("Canvas").GetComponent<HUDGameStats>().panelDopLife.GetComponent<PanelDopLifeScript>().InicializationPanel();
        } else {
            DopLifeFalse();
        }
    }
    /// <summary>
    /// Continues after the extra life: clears turn input, removes every rocket with
    /// DeadOfBomb(false), shows the sprite and restores normal time.
    /// </summary>
    public void DopLifeTrue() {
        leftBool = false;
        rightBool = false;
        dopLifeWindowActive = false;
        GameObject[] rockets = GameObject.FindGameObjectsWithTag("Rocket");
        for (int i = 0; i < rockets.Length; i++) {
            rockets[i].GetComponent<Rocket_v1>().DeadOfBomb(false);
        }
        spriteObj.SetActive(true);
        for (int i = 0; i < explosition.Length; i++) {
            explosition[i].SetActive(false);
        }
        Time.timeScale = 1f;
    }

    public void DopLifeFalse() {
        Time.timeScale = 1f;
        for (int i = 0; i < explosition.Length; i++) {
            explosition[i].SetActive(true);
            explosition[i].GetComponent<ParticleSystem>().Play();
            // Explosions are unparented so they stay after this object is destroyed; Death on the
            // Finish-tagged HUD then shows and saves the result.
            explosition[i].transform.SetParent(null);
        }
        GameObject.FindWithTag("Finish").GetComponent<HUDGameStats>().Death();
        MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_02");
        Destroy(gameObject);

    }

    public void Shield() {
        AllInfoGamer.allInfoGame.Statistic(AllInfoGamer.QuestionNameFuction.shieldSelect);
        shieldTimer = StartCoroutine(ShieldTimer());
    }
    /// <summary>
    /// The circle's fill falls by 1/timeShield each second, e.g. 5 s gives 1, 0.8, 0.6, 0.4, 0.2,
    /// 0.
    /// </summary>
    IEnumerator ShieldTimer() {
        dopFunctionActive = true;
        AllInfoGamer.allInfoGame.StatisticActive(AllInfoGamer.QuestionNameFuctionActive.shieldActive, true);
        ShieldCircle.SetActive(true);
        shieldBool = true;
        ShieldCircle.transform.Find("Shield").GetComponent<Image>().fillAmount = 1;
        float step = 1f / timeShield;
        float thisTime = 1f;
        int shieldStep = 0;
        while (shieldStep < timeShield) {
            yield return new WaitForSeconds(1);
            thisTime -= step;
            if (thisTime < 0) { thisTime = 0; }
            ShieldCircle.transform.Find("Shield").GetComponent<Image>().fillAmount = thisTime;
            shieldStep++;
        }
        // Reports the end only if the shield wasn't already spent by a hit.
        if (shieldBool) { AllInfoGamer.allInfoGame.StatisticActive(AllInfoGamer.QuestionNameFuctionActive.shieldActive, false); }
        ShieldCircle.SetActive(false);
        shieldBool = false;
        dopFunctionActive = false;
    }
    public void NegativeZone() {
        StartCoroutine(NegativeZoneTimer());
    }
    IEnumerator NegativeZoneTimer() {
        dopFunctionActive = true;
        negativeZoneObj.SetActive(true);
        negativeZoneObj.transform.Find("negativeZone").GetComponent<Image>().fillAmount = 1;
        float step = 1f / timeNegativeZone;
        float thisTime = 1f;
        int negativeZoneStep = 0;
        while (negativeZoneStep < timeNegativeZone) {
            yield return new WaitForSeconds(1);
            thisTime -= step;
            if (thisTime < 0) { thisTime = 0; }
            negativeZoneObj.transform.Find("negativeZone").GetComponent<Image>().fillAmount = thisTime;
            negativeZoneStep++;
        }
        negativeZoneObj.SetActive(false);
        dopFunctionActive = false;
    }

    public void Boost() {
        AllInfoGamer.allInfoGame.Statistic(AllInfoGamer.QuestionNameFuction.boostSelect);
        StartCoroutine(BoostTimer());
    }
    IEnumerator BoostTimer() {
        dopFunctionActive = true;

        // Ramps speedBoost by 0.5 every 0.2 s up to speed (8 steps, 1.6 s for speed 4), holds it
        // timeBoost seconds while boostActive is reported, then ramps it back to 0.
        while (speedBoost < speed) {
            speedBoost += 0.5f;
            yield return new WaitForSeconds(0.2f);
        }
        if (speedBoost > speed) { speedBoost = speed; }
        AllInfoGamer.allInfoGame.StatisticActive(AllInfoGamer.QuestionNameFuctionActive.boostActive, true);
        yield return new WaitForSeconds(timeBoost);
        AllInfoGamer.allInfoGame.StatisticActive(AllInfoGamer.QuestionNameFuctionActive.boostActive, false);
        while (speedBoost > 0) {
            speedBoost -= 0.5f;
            yield return new WaitForSeconds(0.2f);
        }
        if (speedBoost < 0) { speedBoost = 0; }
        dopFunctionActive = false;
    }

    public void DetonatorBombVizible() {
        detonatorBomb.GetComponent<ParticleSystem>().Play();
    }
}
