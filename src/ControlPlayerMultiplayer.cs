/*
 * Drives the local player's aircraft in a two-player real-time match and keeps the peer informed
 * of it. Update turns keys, the virtual stick or the UI button callbacks into the
 * leftBool/rightBool flags and tilts the sprite, while FixedUpdate turns those flags into
 * Rigidbody2D velocity and rotation. About every 0.1 s Update calls DataThisPlay, which packs
 * position, heading, effect state and the coin, pickup, own-rocket and scene-rocket sub-packages
 * into one byte list for TestGPGSMultiLogick.InputData. Shield, NegativeZone and Boost start
 * coroutines that set shieldBool, negativeZonedBool or speedBoost, which both the physics step and
 * the outgoing packet read. DeathGamer either spends an active shield or destroys the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class ControlPlayerMultiplayer : MonoBehaviour {

    // Дополнительные компоненты
    AudioSource aS;

    // скорость
    private float speed = 4f;

    // скорость поворота
    private float turnSpeed = 2f;

    // время щита
    private int timeShield = 5;

    // время ускорения
    private int timeBoost = 5;

    // время отрицательной зоны
    private int timeNegativeZone = 5;

    // спрайт объект
    public GameObject spriteObj;

    // доп эффект
    public GameObject[] explosition;

    //Детонатор
    public GameObject detonatorBomb;

    // двигатель будет поворачивать налево
    bool leftBool;
    // двигатель будет поворачивать направо
    bool rightBool;
    // щит
    private bool shieldBool;
    /// <summary>
    /// Handle of the running ShieldTimer coroutine, kept so DeathGamer can stop it when the shield
    /// absorbs a hit.
    /// </summary>
    private Coroutine shieldTimer;
    // отрицательная зона
    private bool negativeZonedBool;
    // кружок щита
    public GameObject ShieldCircle;
    // бустер
    private float speedBoost;
    // флаг для доп функции
    public bool dopFunctionActive = false;
    public GameObject negativeZoneObj;

    /// <summary>
    /// Main camera object; it carries the TestGPGSMultiLogick and GPGSMultiplayer components this
    /// class reads and sends through.
    /// </summary>
    GameObject cameras;

    /// <summary>
    /// Turn state sent to the peer: 0 straight, 1 left, 2 right, set by the A/D keys and the
    /// Left/Right/Exit callbacks.
    /// </summary>
    private byte rotationOutput;

    private Rigidbody2D rb;

    /// <summary>
    /// Earliest Time.time at which the next packet may be sent; starting at 0 makes the first
    /// Update send at once.
    /// </summary>
    private float lastTime;



    private void Start () {
        shieldBool = false;

        // Effect durations in seconds come from shared game settings, so they must be loaded
        // before any Shield, Boost or NegativeZone coroutine reads them.
        timeShield = AllInfoGamer.allInfoGame.gameInfo.tShield;
        timeBoost = AllInfoGamer.allInfoGame.gameInfo.tBoost;
        timeNegativeZone = AllInfoGamer.allInfoGame.gameInfo.tNegZon;
      
        // Ссылка на компонент аудио и воспроизведения звука
		aS = this.gameObject.GetComponent<AudioSource> ();
        aS.Play ();
        // The base turn rate of 2 is scaled by a global factor, e.g. factor 1.5 gives 3; it drives
        // both body rotation and sprite tilt speed.
        turnSpeed *= AllInfoGamer.allInfoGame.turnSpeed;
        rb = this.gameObject.GetComponent<Rigidbody2D> ();
        
        cameras = GameObject.FindGameObjectWithTag ("MainCamera");
	}

    /// <summary>
    /// Builds one state packet; the receiver must read fields in exactly this order: float X, float
    /// Y, boost byte, effect byte, heading byte, tilt byte, turn byte (13 bytes), then coin,
    /// pickup, own-rocket and scene-rocket blocks. Floats use BitConverter, so byte order is the
    /// machine's.
    /// </summary>
    public void DataThisPlay() {
        // Position is rounded to two decimals before being packed as 4-byte floats.
        Vector2 thisVector = new Vector2((float)Math.Round(this.gameObject.transform.position.x, 2),
                                         (float)Math.Round(this.gameObject.transform.position.y, 2));

       

        float rotationZ = this.transform.rotation.eulerAngles.z;
        rotationZ = (float)Math.Round(rotationZ, 2);

        float localRotationY = spriteObj.transform.localEulerAngles.y;
        localRotationY = (float)Math.Round(localRotationY, 2);

        // 'a' means no effect, 'b' shield, 'c' negative zone; when both run, 'c' is sent because
        // it is checked last.
        char dopFunction = 'a';

        if (shieldBool) {
            dopFunction = 'b';
        }
        if (negativeZonedBool) {
            dopFunction = 'c';
        }

        // Speed boost is cast to a byte, dropping the fraction, e.g. 2.5 is sent as 2, within 0 to
        // speed.
        List<byte> Do = new List<byte>();

        //PosX
        Do.AddRange(BitConverter.GetBytes(thisVector.x));

        // PosY
        Do.AddRange(BitConverter.GetBytes(thisVector.y));

        // Для ускорения
        Do.Add((byte)speedBoost);

        // Щит и отрицательная зона
        Do.Add((byte)dopFunction);

        // rotation
        Do.Add((byte)(int)(rotationZ * 256 / 360.0f));

        // local rotation
        Do.Add((byte)(int)(localRotationY * 256 / 360.0f));

        // for rotation out
        Do.Add(this.rotationOutput);


        // Coin and pickup blocks keep a fixed length whatever the scene holds, while the
        // scene-rocket block carries its own count.
        Do.AddRange(this.CoinPackage());
        Do.AddRange(this.DopFunctionPackage());
        Do.AddRange(this.RocketPackage());

        Do.AddRange(this.OtherRocketPackage());



        cameras.GetComponent<TestGPGSMultiLogick>().InputData(1, Do);
    }


    // байты для отправлки ракет


    //////////////////////////
    // Мои ракеты
    //////////////////////////

    public List<byte> RocketPackage() {
        // Данные о ракете игрока: положение, направление, тип и идентификатор

        // ракета
        List<byte> rocketDo = new List<byte>();
        // Own-rocket data is copied field by field from rIP on the InstObjectMultiplayer of the
        // shared clone object: posX, posY, then the xORy and typeRocket bytes, then idRocket.
        rocketDo.AddRange(BitConverter.GetBytes(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().rIP.posX));
        rocketDo.AddRange(BitConverter.GetBytes(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().rIP.posY));
        rocketDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().rIP.xORy);
        rocketDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().rIP.typeRocket);
        rocketDo.AddRange(BitConverter.GetBytes(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().rIP.idRocket));

        return rocketDo;
    }

    ////////////////////////////////
    ///  данные для упаковки монетки
    ///////////////////////////////

    public List<byte> CoinPackage() {
        // Coin block, 12 bytes: the two coin id bytes, float X, float Y, then the host and client
        // coin bytes.
        List<byte> coinDo = new List<byte>();

        // Placeholder coordinates written when no real coin position is sent, so the block length
        // stays the same.
        float tPosX = 0.01f;
        float tPosY = 0.01f;

        GameObject[] coinObj;
        coinObj = GameObject.FindGameObjectsWithTag("Coin");

        // Only the host reports a live coin position, and only the first Coin-tagged object found;
        // a client always sends the placeholder.
        if (cameras.GetComponent<GPGSMultiplayer>().thisHost)
        {
            if (coinObj.Length > 0)
            {
                coinDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoin);
                coinDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoinDead);
                coinDo.AddRange(BitConverter.GetBytes(coinObj[0].transform.position.x));
                coinDo.AddRange(BitConverter.GetBytes(coinObj[0].transform.position.y));

                coinDo.Add(TestGPGSMultiLogick.tgml.hostCoin);
                coinDo.Add(TestGPGSMultiLogick.tgml.clientCoin);


            }
            else
            {

                // Данные о монетке
                coinDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoin);
                coinDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoinDead);
                coinDo.AddRange(BitConverter.GetBytes(tPosX));
                coinDo.AddRange(BitConverter.GetBytes(tPosY));

                coinDo.Add(TestGPGSMultiLogick.tgml.hostCoin);
                coinDo.Add(TestGPGSMultiLogick.tgml.clientCoin);


            }
        } else {

            // Данные о монетке
            coinDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoin);
            coinDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoinDead);
            coinDo.AddRange(BitConverter.GetBytes(tPosX));
            coinDo.AddRange(BitConverter.GetBytes(tPosY));

            coinDo.Add(TestGPGSMultiLogick.tgml.hostCoin);
            coinDo.Add(TestGPGSMultiLogick.tgml.clientCoin);
        }

        return coinDo;
    }

    ////////////////////////////////////////
    /// данные для упаковки доп функции
    ////////////////////////////////////////

    public List<byte>  DopFunctionPackage() {
        // Pickup block, 11 bytes: the two id bytes, float X, float Y and the typeNDop byte.
        List<byte> dopFunctionDo = new List<byte>();

        float tPosX = 0.01f;
        float tPosY = 0.01f;

        GameObject dopObj = null;

        GameObject shieldObj = GameObject.FindGameObjectWithTag("Shield");
        GameObject boostObj = GameObject.FindGameObjectWithTag("Boost");
        GameObject negativeZoneObj = GameObject.FindGameObjectWithTag("NegativeZoneDopFunction");

        // If several pickups are present the later checks win: negative zone over boost over
        // shield; FindGameObjectWithTag returns one object or null.
        if (shieldObj != null) {
            dopObj = shieldObj;
        }

        if (boostObj != null) {
            dopObj = boostObj;
        }

        if (negativeZoneObj != null) {
            dopObj = negativeZoneObj;
        }

      
        // As with coins, only the host sends a real pickup position; otherwise 0.01, 0.01 is
        // written.
        if (cameras.GetComponent<GPGSMultiplayer>().thisHost) {
            if (dopObj != null) {
                dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunction);
                dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunctionDead);
                dopFunctionDo.AddRange(BitConverter.GetBytes(dopObj.transform.position.x));
                dopFunctionDo.AddRange(BitConverter.GetBytes(dopObj.transform.position.y));

                dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().typeNDop); // тип на случай восстановления

            } else {
                // Данные о дополнительных функциях
                dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunction);
                dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunctionDead);
                dopFunctionDo.AddRange(BitConverter.GetBytes(tPosX));
                dopFunctionDo.AddRange(BitConverter.GetBytes(tPosY));

                dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().typeNDop); // тип на случай восстановления
            }
        } else {

            // Данные о дополнительных функциях
            dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunction);
            dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunctionDead);
            dopFunctionDo.AddRange(BitConverter.GetBytes(tPosX));
            dopFunctionDo.AddRange(BitConverter.GetBytes(tPosY));

            dopFunctionDo.Add(TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().typeNDop); // тип на случай восстановления
        }

        return dopFunctionDo;

    }




    /// <summary>
    /// Writes the number of Rocket-tagged objects as one byte, then for each one its
    /// identification, type byte, death byte, float X, float Y and heading byte scaled like the
    /// player's.
    /// </summary>
    public List<byte> OtherRocketPackage() {
        List<byte> otherRocketDo = new List<byte>();

        GameObject[] rockets;
        rockets = GameObject.FindGameObjectsWithTag("Rocket");

        otherRocketDo.Add((byte)rockets.Length);

        if (rockets.Length > 0)
        {
            for (int i = 0; i < rockets.Length; i++)
            {
                otherRocketDo.AddRange(BitConverter.GetBytes(rockets[i].GetComponent<RocketMultiplayer>().identification));

                otherRocketDo.Add(rockets[i].GetComponent<RocketMultiplayer>().typeRocker);

                otherRocketDo.Add((byte)rockets[i].GetComponent<RocketMultiplayer>().infoDead);

                otherRocketDo.AddRange(BitConverter.GetBytes(rockets[i].transform.position.x));

                otherRocketDo.AddRange(BitConverter.GetBytes(rockets[i].transform.position.y));

                otherRocketDo.Add((byte)(int)(rockets[i].transform.rotation.eulerAngles.z * 256 / 360.0f));

            }
        }

        return otherRocketDo;
    }


    /// <summary>
    /// Pauses the engine sound while the game is paused (timeScale 0) and resumes it otherwise;
    /// Update calls it each frame.
    /// </summary>
    public void ThisSound() {
        if (Time.timeScale == 0) {
            aS.Pause ();
        } else {
            aS.UnPause ();
        }
    }
		

	/// <summary>
	/// Body is set to Dynamic every step, and velocity follows the nose: (4 + speedBoost) ×
	/// allSpeed, e.g. boost 4 and allSpeed 1 give 8 units per second.
	/// </summary>
	void FixedUpdate() {

        // установка физики
        rb.bodyType = RigidbodyType2D.Dynamic;

        rb.velocity = transform.up * ((speed + speedBoost) * AllInfoGamer.allInfoGame.allSpeed);
        float dir = 1;

        if (leftBool) {
            dir = 1;
            // Each physics step turns by turnSpeed × 1.64 degrees, e.g. 3.28° at turnSpeed 2; if
            // both flags are set the two turns cancel.
            rb.MoveRotation (rb.rotation + dir * this.turnSpeed * 1.64f);
        }

        if (rightBool) {
            dir = -1;
            rb.MoveRotation (rb.rotation + dir * this.turnSpeed * 1.64f);
        }
    }

	void Update ()
	{
		// Packets go out at most every 0.1 s of game time, and this runs before the gameStart
		// check, so state is sent before the match starts too.
		if (Time.time > lastTime)
		{
            this.DataThisPlay();
			lastTime = Time.time + 0.1f;
		}
		ThisSound ();

        Vector3 move = Vector3.zero;

        move.x = CnControls.CnInputManager.GetAxis("Horizontal2");
        move.y = CnControls.CnInputManager.GetAxis("Vertical2");

        // Keyboard steering works only once the match has started; keys set the same flags and
        // rotationOutput as the UI buttons.
        if (TestGPGSMultiLogick.tgml.gameStart)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                this.rotationOutput = 1;
                leftBool = true;
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                this.rotationOutput = 2;
                rightBool = true;
            }
            if (Input.GetKeyUp(KeyCode.A))
            {
                this.rotationOutput = 0;
                leftBool = false;
            }
            if (Input.GetKeyUp(KeyCode.D))
            {
                this.rotationOutput = 0;
                rightBool = false;
            }
        }

        // Tilts the sprite toward the turn side each frame; physical turning happens in
        // FixedUpdate.
        if (leftBool)
        {
            LeftRotation();
        }
        if (rightBool)
        {
            RightRotation();
        }

        // Stick steering: the stick direction becomes a target rotation (Lerp with t = 1 is just
        // the target), and its angle to the current rotation decides the turn. Since the nose is
        // transform.up, 90° means heading along the stick: within 3° fly straight and level the
        // sprite, above turn left, below turn right. Example: stick 30° counterclockwise of
        // heading gives 120°, so left.
        if (move.sqrMagnitude > 0.001f)
        {
            // Calculate desired target angle
            float angle = Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg;
            // Lerp - смычка между точками
            // Quaternion.Lerp(начальная точка, конечно положение, )
            // Quaternion.Angle(a, b)говорит нам насколько далеко ( в градусах) мы уже от нашего настоящего угла (по умолчанию)
            Quaternion targetRotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), 1);
            float deltaAngle = Quaternion.Angle(transform.rotation, targetRotation);
            if (Mathf.Abs(deltaAngle - 90f) > 3)
            {

                if (deltaAngle > 90f)
                {

                    rightBool = false;
                    leftBool = true;

                }
                else
                {
                    leftBool = false;
                    rightBool = true;
                }
            }
            else {
                rightBool = false;
                leftBool = false;
                spriteObj.transform.localRotation = Quaternion.Lerp(spriteObj.transform.localRotation, Quaternion.AngleAxis(0, Vector3.up), Time.deltaTime * turnSpeed);
            }

        }
        else {
            // With the stick idle, the flags are cleared only for the first control type in
            // SelectInput; for other types, flags set by keys or buttons persist.
            if (OptionsManager.thisManager.gameOption.ControlType == OptionsManager.thisManager.SelectInput[0])
            {
                rightBool = false;
                leftBool = false;
            }

            if (!leftBool && !rightBool)
            {
                spriteObj.transform.localRotation = Quaternion.Lerp(spriteObj.transform.localRotation, Quaternion.AngleAxis(0, Vector3.up), Time.deltaTime * turnSpeed);
            }
        }
    }

	public void LeftRotation() {
		// Eases the sprite toward a 50° tilt about Y by a frame-rate-scaled fraction (deltaTime ×
		// turnSpeed), so repeated calls approach the tilt smoothly.
		spriteObj.transform.localRotation = Quaternion.Lerp (spriteObj.transform.localRotation, Quaternion.AngleAxis (50.0f, Vector3.up), Time.deltaTime * turnSpeed);
	}

	public void RightRotation() {
		spriteObj.transform.localRotation = Quaternion.Lerp (spriteObj.transform.localRotation, Quaternion.AngleAxis (-50.0f, Vector3.up), Time.deltaTime * turnSpeed);
	}

	/// <summary>
	/// UI button callbacks mirroring the A/D keys; an Exit call resets rotationOutput to 0 even if
	/// the other button is still held.
	/// </summary>
	public void Left() {
        this.rotationOutput = 1;
		leftBool = true; // двигатель будет поворачивать налево
    }

	public void Right() {
        this.rotationOutput = 2;
        rightBool = true;
	}

	public void LeftExit() {
        this.rotationOutput = 0;
        leftBool = false;
	}

	public void RightExit() {
        this.rotationOutput = 0;
        rightBool = false;
    }

	/// <summary>
	/// Without a shield the player is killed: the peer is notified, the sprite hidden, the
	/// explosion effects detached so they outlive Destroy, and an achievement unlocked. With a
	/// shield the hit is absorbed and the shield is spent at once.
	/// </summary>
	public void DeathGamer ()
	{
		if (shieldBool != true)
		{
            // Отправление данных в мультиплеер, чтобы другой игрок об этом узнал и завершил свою игру
			TestGPGSMultiLogick.tgml.DestroyThisPlayer();

			spriteObj.SetActive (false);
			for (int i = 0; i < explosition.Length; i++)
			{
				explosition [i].SetActive (true);
				explosition [i].GetComponent<ParticleSystem> ().Play ();
				explosition [i].transform.SetParent (null);
			}
			MyManagerGPS.ActivateAchievements ("ACHIEVEMENT_ID_PLACEHOLDER_1");
			Destroy (this.gameObject);
		}
		else
		{
            AllInfoGamer.allInfoGame.deadRocket++;

            // The equality check unlocks the achievement only when the blocked-rocket counter
            // reaches exactly 20.
            if (AllInfoGamer.allInfoGame.deadRocket == 20)
            {
                MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_PLACEHOLDER_2");
            }

            ShieldCircle.SetActive (false);
			StopCoroutine (shieldTimer);
			shieldBool = false;
			dopFunctionActive = false;
		}
	}

	public void Shield ()
	{
		// The handle is stored so a shielded hit can stop the countdown early.
		shieldTimer = StartCoroutine (ShieldTimer ());
	}

	// Работа щита
	IEnumerator ShieldTimer ()
	{
		// Countdown: the ring fill drops by 1/timeShield each second, e.g. 5 s gives 1, 0.8 … 0;
		// the clamp keeps float drift from going below zero. With timeShield 0 the loop never runs
		// and the shield ends immediately.
		dopFunctionActive = true;
		ShieldCircle.SetActive (true);
		shieldBool = true;
		ShieldCircle.transform.Find ("Shield").GetComponent<Image> ().fillAmount = 1.0f;
		float step = 1.0f / timeShield;
		float thisTime = 1.0f;
		int shieldStep = 0;
		while (shieldStep < timeShield)
		{
			yield return new WaitForSeconds (1.0f);
			thisTime -= step;

			if (thisTime < 0.0f) {
				thisTime = 0.0f;
			}
			ShieldCircle.transform.Find ("Shield").GetComponent<Image> ().fillAmount = thisTime;
			shieldStep ++;
		}
		ShieldCircle.SetActive (false);
		shieldBool = false;
		dopFunctionActive = false;
	}

	public void NegativeZone ()
	{
		StartCoroutine (NegativeZoneTimer ());
	}

	// Работа отрицательной зоны
	IEnumerator NegativeZoneTimer ()
	{
        // Same one-second countdown as the shield, with the fill driven by timeNegativeZone; while
        // it runs DataThisPlay sends 'c'.
        dopFunctionActive = true;
        negativeZonedBool = true;
       
		negativeZoneObj.SetActive (true);
		negativeZoneObj.transform.Find ("negativeZone").GetComponent<Image> ().fillAmount = 1.0f;
		float step = 1.0f / timeNegativeZone;
		float thisTime = 1.0f;
		int negativeZoneStep = 0;
		while (negativeZoneStep < timeNegativeZone)
		{
			yield return new WaitForSeconds (1.0f);
			thisTime -= step;

			if (thisTime < 0.0f) {
				thisTime = 0.0f;
			}
			negativeZoneObj.transform.Find ("negativeZone").GetComponent<Image> ().fillAmount = thisTime;
			negativeZoneStep ++;
		}
		negativeZonedBool = false;
		negativeZoneObj.SetActive (false);
		dopFunctionActive = false;

	}


	public void Boost ()
	{
		StartCoroutine (BoostTimer ());
	}

	// Работа доп скорости
	IEnumerator BoostTimer ()
	{
		// Ramps speedBoost up by 0.5 every 0.2 s until it reaches speed (4 gives 8 steps, 1.6 s),
		// clamps it, holds for timeBoost seconds, then ramps down the same way to zero.
		dopFunctionActive = true;
		while (speedBoost < speed) {
			speedBoost += 0.5f;
			yield return new WaitForSeconds (0.2f);
		}

		if (speedBoost > speed) {
			speedBoost = speed;
		}

		yield return new WaitForSeconds (timeBoost);

		while (speedBoost > 0f) {
			speedBoost -= 0.5f;
			yield return new WaitForSeconds (0.2f);
		}

		if (speedBoost < 0f) {
			speedBoost = 0f;
		}
		dopFunctionActive = false;
	}

    /// <summary>
    /// Plays the detonator particle effect.
    /// </summary>
    public void DetonatorBombVizible()  {
        detonatorBomb.GetComponent<ParticleSystem> ().Play ();
    }
}
