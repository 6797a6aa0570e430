/*
 * Drives one rocket from activation to removal. On enable it resets its state, aims at the
 * Player-tagged object, picks a speed from the shared game speed, and starts a lifetime timer and
 * a smoke emitter. FixedUpdate steers and pushes it according to typeRocker until death is set by
 * a timeout, a trigger hit or DeadOfBomb. After a timeout the rocket coasts while its sprite
 * shrinks and fades; after a hit or bomb it explodes at once and counts toward kills. In every
 * case it disables itself 20 s later, and enabling it again repeats the whole setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Скрипт для цели объекта Rocket, выполняет перемещение в сторону игрока

public class Rocket_v1 : MonoBehaviour
{
    /// <summary>
    /// Index 0 is used for types 0 and 2 and index 1 for types 1 and 3, so the array needs at least
    /// two sprites.
    /// </summary>
    public Sprite[] spriteRocketVision;

    //работа со звуком
    private AudioSource aS;
    public AudioClip flyAudio;
    public AudioClip flyClearAudio;
    public AudioClip deathAudio;

    //работа со спрайтом
    public GameObject spriteRocket;
    public GameObject[] explosion;

    //Работа с партиклом
    private ParticleSystem particlSystem;
    //работа с игроком
    private GameObject player;

    //локальный компонент
    private Rigidbody2D rd;

    //Устанавливает тип эффекта
    public int typeRocker;

    //Скорость ракеты
    private float speed = 6f;
    //Скорость поворота ракеты
    private float speedRotation = 1.5f;
    //Время существования ракеты в секундах выпущенной не пулей!
    private float timeDeath = 15f;

    //Проверка на смерть
    private bool death = true;

    //Прозрачность дыма
    private int alpha = 205;

    //зона где действуют наши другие ракеты
    public float negativeZone =1f;

    /// <summary>
    /// Kept so a hit or bomb can stop the lifetime timer; otherwise the timer would later switch
    /// the sound to flyClearAudio and disable the object on its own schedule.
    /// </summary>
    private Coroutine deathRocketCoroutine;
    private Coroutine particleCoroutine;

    /// <summary>
    /// True before the first enable until InicializateObject clears it, and true again after a
    /// timeout, hit or bomb.
    /// </summary>
    public bool Death {
        get { return death; }
    }

    public void ThisSound() {
        // Called every frame from Update, so the looping flight sound pauses whenever timeScale is
        // 0 and resumes otherwise.
        if (Time.timeScale == 0) {
            aS.Pause();
        } else {
            aS.UnPause();
        }
    }



    private void OnEnable()
    {
        InicializateObject();
        aS = gameObject.GetComponent<AudioSource>();
        aS.clip = flyAudio;
        aS.loop = true;
        aS.Play();
    }
    //Инициализация объекта
    private void InicializateObject()
    {
        rd = gameObject.GetComponent<Rigidbody2D>();
        rd.simulated = true;
        // An object tagged Player must exist whenever the rocket is enabled.
        player = GameObject.FindWithTag("Player").gameObject;
        gameObject.GetComponent<ParticleSystem>().Pause();
        for (int i = 0; i < explosion.Length; i++) {
            explosion[i].SetActive(false);
        }
        spriteRocket.SetActive(true);
        Vector3 difference = player.transform.position - transform.position;
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        // Example: allSpeed 1 and turnSpeed 3 give a factor of 1 + (3 - 1) / 2 = 2, so the speed
        // lands between 12.4 and 13.2.
        speed = (6f + Random.Range(0.2f, 0.6f))* (AllInfoGamer.allInfoGame.allSpeed + ((AllInfoGamer.allInfoGame.turnSpeed - 1) / 2));
        speedRotation = 1.5f;
        //Инициализация типа объекта
        TypeRocketInicialization(rotationZ);
        alpha = 205;
        spriteRocket.transform.localScale = new Vector2(1,1);
        spriteRocket.transform.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
        //Включаем колайдер
        gameObject.GetComponent<CapsuleCollider2D>().enabled = true;
        death = false;
        //Запускаем корутину
        deathRocketCoroutine = StartCoroutine(DeathRocket());
        particleCoroutine = StartCoroutine(ParticleInst());
    }
    /// <summary>
    /// The value angle - 90 is used because motion runs along transform.up while Atan2 measures
    /// from the x axis. A player straight above gives 90, so a rotation of 0 points up at it. Type
    /// 2 keeps whatever rotation it already has and never turns.
    /// </summary>
    private void TypeRocketInicialization(float angle)
    {
        switch (typeRocker)
        {
            case 0:
                timeDeath = 15f;
                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[0];
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);

                break;
            case 1:
                timeDeath = 15f;
                
                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[1];
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
                break;
            case 2:
                timeDeath = 3f;
                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[0];
                break;
            case 3:
                timeDeath = 3f;
                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[1];
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
                break;
        }
    }
    //Выполняет инициализацию партикла
    private IEnumerator ParticleInst()
    {
        // Emits one smoke particle every 0.05 s while the rocket is alive, then, after a timeout,
        // fades the smoke out over ten more.
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            particlSystem = GetComponent<ParticleSystem>();
            ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
            //Отключение влияния движения партикла, коррекция угловой скорости
            emitParams.rotation3D = new Vector3(0, 0, -transform.rotation.eulerAngles.z);
            if (death) {
                alpha -= 20;
                emitParams.startColor = new Color32(200,200,200, (byte)alpha); 
                if (alpha < 20) {
                    StopCoroutine(ParticleInst());
                    break;
                    
                }
            }
            particlSystem.Emit(emitParams,1);
        }
    }
    //Выполняет деактивацию ракеты
    private IEnumerator DeathRocket()
    {
        // After timeDeath seconds (15 for types 0 and 1, 3 for types 2 and 3) the collider goes
        // off and death is set. This stops steering but not motion, and the object is disabled 20
        // s later.
        yield return new WaitForSeconds(timeDeath);
        aS.Stop();
        aS.loop = false;
        aS.clip = flyClearAudio;
        aS.Play();
        gameObject.GetComponent<CapsuleCollider2D>().enabled = false;
        death = true;
        yield return new WaitForSeconds(20f);
        gameObject.SetActive(false);
    }
    private void FixedUpdate()
	{
            // A dead rocket still runs TypeRocketPhysic with rotation off, so a timed-out rocket
            // keeps flying straight at its decaying speed. After a hit rd.simulated is false, so
            // this has no effect.
            if (player != null && !death)
            {
                //Устройство выберает тип движения этого объекта
                TypeRocketPhysic(typeRocker, false);

            }
            else
            {
                TypeRocketPhysic(typeRocker, true);
            }
	}
    //Выбор типа управления ракетой
    private void TypeRocketPhysic(int thisTypeRocket, bool thisDead)
    {
        // Type 0 sets the velocity every step. Type 1 adds an impulse of (speed + 1) * 0.1 every
        // step, so its velocity keeps building. Type 2 flies straight at speed + 5, and type 3
        // turns slowly (0.3) at speed + 6.
        switch (typeRocker)
        {
            case 0:
                RotationRocket(speedRotation, thisDead);
                rd.velocity = transform.up * speed;
                break;
            case 1:
                //AddForce
                RotationRocket(speedRotation, thisDead);
                rd.AddForce(transform.up * ((speed + 1) * 0.1f), ForceMode2D.Impulse);
                break;
            case 2:
                rd.velocity = transform.up * (speed + 5);
                break;
            case 3:
                RotationRocket(0.3f, thisDead);
                rd.velocity = transform.up * (speed + 6);
                break;
        }
    }
	//Обновление поведения обьекта
	void Update()
	{
        ThisSound();
        if (player != null)
        {
            if (death)
            {
                // Only a timed-out rocket still has its sprite active, because exploded rockets
                // hide it. Each frame the scale and alpha drop by 0.01 and the speed by 0.05, so
                // from scale 1 the sprite is gone after about 100 frames.
                if (spriteRocket.activeInHierarchy)
                {
                    //Уменьшение масштаба взрыва
                    if (spriteRocket.transform.localScale.x > 0f)
                    {
                        spriteRocket.transform.localScale = new Vector2(spriteRocket.transform.localScale.x - 0.01f, spriteRocket.transform.localScale.y - 0.01f);
                    }
                    //Уменьшение прозрачности дыма
                    if (spriteRocket.transform.GetComponent<SpriteRenderer>().color.a > 0f)
                    {
                        spriteRocket.transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, spriteRocket.transform.GetComponent<SpriteRenderer>().color.a - 0.01f);
                    }
                    //Уменьшение скорсти если объект мёртв
                    if (speed > 0)
                    {
                        speed -= 0.05f;
                    }
                }
            }
        }
    }
    //Проверка столкновения (если триггерят наши ракеты то прозрачная зона уменьшается)
    //Проверка на попадания по ракетам
    void OnTriggerEnter2D(Collider2D other)
	{
        //Условие смерти из-за столкновини с препятствием
        bool thisException = other.gameObject.tag != "Coin" && other.gameObject.tag != "Shield" && other.gameObject.tag != "Boost" && other.gameObject.tag != "NegativeZoneDopFunction";
        // Coin, Shield, Boost and NegativeZoneDopFunction triggers never affect the rocket, and a
        // dead rocket ignores every trigger.
        if (!death && thisException) {
            if (other.gameObject.tag != "NegativeZone")
            {
                // Contact with layer 8 kills the player, and the rocket explodes in the same pass.
                if (other.gameObject.layer == 8)
                {
                    player.GetComponent<ControlPlayer>().DeathGamer();
                }
                // A kill counts only for colliders off layer 8 and only while the sprite is
                // rendered by some camera. The achievement call fires only when the counter
                // reaches exactly 20.
                if (spriteRocket.GetComponent<SpriteRenderer>().isVisible && other.gameObject.layer != 8)
                {
                    AllInfoGamer.allInfoGame.deadRocket++;
                    if (AllInfoGamer.allInfoGame.deadRocket == 20)
                    {
                        MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_PLACEHOLDER");
                    }
                    AllInfoGamer.allInfoGame.Statistic(AllInfoGamer.QuestionNameFuction.rocketCollision);
                }
                aS.Stop();
                aS.loop = false;
                aS.clip = deathAudio;
                aS.Play();
                rd.simulated = false;
                gameObject.GetComponent<CapsuleCollider2D>().enabled = false;
                for (int i = 0; i < explosion.Length; i++)
                {
                    explosion[i].SetActive(true);
                    explosion[i].GetComponent<ParticleSystem>().Play();
                }


                spriteRocket.SetActive(false);
                StopCoroutine(particleCoroutine);
                // Stopping the lifetime timer keeps it from replacing the death sound and
                // disabling the object early; DeadthTriggerRocket takes over the 20 s removal.
                StopCoroutine(deathRocketCoroutine);
                //Запуск корутины деактивации объекта
                StartCoroutine(DeadthTriggerRocket());
                speed = 0f;
                death = true;
            }
            else
            {
                // Inside a NegativeZone both parts of the aim vector are negated, so Atan2 gives
                // the opposite bearing and the rocket turns away. A player to the right gives 0
                // degrees normally and 180 inside the zone.
                negativeZone = -1;
            }
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "NegativeZone")
        {
            negativeZone = 1f;
        }
    }
    //Выполняет умершвление объекта при взрыве бомбы (в целом его смерть для единого результата побед множества ракет)
    public void DeadOfBomb(bool b = true)
    {
        // b decides whether this death counts toward deadRocket and the achievement check. Unlike
        // a trigger hit, it never reports rocketCollision, and once death is set, further calls do
        // nothing.
        if (!death)
        {
            if (b) {

                AllInfoGamer.allInfoGame.deadRocket++;
                if (AllInfoGamer.allInfoGame.deadRocket == 20)
                {
                    MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_PLACEHOLDER");
                }
            }
            aS.Stop();
            aS.loop = false;
            aS.clip = deathAudio;
            aS.Play();
            rd.simulated = false;
            gameObject.GetComponent<CapsuleCollider2D>().enabled = false;
            for (int i = 0; i < explosion.Length; i++)
            {
                explosion[i].SetActive(true);
                explosion[i].GetComponent<ParticleSystem>().Play();
            }


            spriteRocket.SetActive(false);
            StopCoroutine(particleCoroutine);
            StopCoroutine(deathRocketCoroutine);
            //Запуск корутины деактивации объекта
            StartCoroutine(DeadthTriggerRocket());
            speed = 0f;
            death = true;
        }
    }
    //Деактивация объекта через 20 секунд
    private IEnumerator DeadthTriggerRocket()
    {
        yield return new WaitForSeconds(20f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// When thisDead is true there is no turning. Each step LerpAngle covers speedRotation *
    /// fixedDeltaTime of the remaining angle, so 1.5 * 0.02 = 0.03, or 3 percent, with Unity's
    /// default physics step.
    /// </summary>
    public void RotationRocket(float thisSpeedRotation,bool thisDead) {
        if (!thisDead) {
            Vector3 difference = player.transform.position - transform.position;
            float rotationZ = Mathf.Atan2(difference.y * negativeZone, difference.x * negativeZone) * Mathf.Rad2Deg;
            float buff = Mathf.LerpAngle(rd.rotation, rotationZ - 90, thisSpeedRotation * Time.fixedDeltaTime);
            rd.MoveRotation(buff);
        }
    }
}
