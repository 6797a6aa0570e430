/*
 * Drives the local player's homing rocket in multiplayer. On enable it finds the Player-tagged
 * object and aims at it, then starts a lifetime timer and a trail coroutine. FixedUpdate moves it
 * each physics step: type 0 sets velocity directly, and type 1 adds an impulse. infoDead tracks
 * the rocket's state: 'a' while flying, 'b' after its lifetime ends, 'c' after it explodes.
 * Explosions come from OnTriggerEnter2D or DeadOfBomb. Both cancel the lifetime timer and
 * deactivate the object 20 s later. A NegativeZone trigger reverses the steering so the rocket
 * turns away from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketMultiplayer : MonoBehaviour
{
    public Sprite[] spriteRocketVision;

    private AudioSource aS;
    public AudioClip flyAudio, flyClearAudio, deathAudio;

    public GameObject spriteRocket;

    public GameObject[] explosion;

    private ParticleSystem particlSystem;

    private GameObject player;  

    public float speed = 6;
    /// <summary>
    /// timeDeath is how long the rocket flies before it stops hunting; both types use 15 s.
    /// </summary>
    private float speedRotation = 1.5f, timeDeath = 15f;

    public byte typeRocker;

    public bool death = true;
    public bool Death{
        get{
            return death;
        }
    }

    public short identification;

    /// <summary>
    /// Trail alpha once dead. Starting at 205 and falling 20 per tick, 9 faded particles are
    /// emitted (185 down to 25) before the loop ends at 5.
    /// </summary>
    private int alpha = 205;

    /// <summary>
    /// Public state character: 'a' while flying, 'b' when the lifetime ends, 'c' after an
    /// explosion.
    /// </summary>
    public char infoDead = 'a';

    private Coroutine deathRoutine;
    private Coroutine particleRoutine;

    //------------------------------------------------------------------- для мультиплеера

    public float negativeZone = 1;

    /// <summary>
    /// Called every frame, so the looping audio pauses while the game is paused (timeScale 0) and
    /// resumes afterward.
    /// </summary>
    public void ThisSound()
    {
        if(Time.timeScale == 0){

            aS.Pause();

        }else{

            aS.UnPause();

        }
    }

	void OnEnable()
    {
        // The AudioSource is fetched after this call. Nothing in InicializateObject uses it, and
        // its coroutines only touch it after their first wait.
        InicializateObject();
        aS = gameObject.GetComponent<AudioSource>();
        aS.clip = flyAudio;
        aS.loop = true;
        aS.Play();
    }

    private void InicializateObject()
    {
        infoDead = 'a';

        rd = gameObject.GetComponent<Rigidbody2D>();
        rd.simulated = true;
        // The target is looked up again on every enable, because this object is reused from a
        // pool.
        player = GameObject.FindWithTag("Player").gameObject;
        gameObject.GetComponent<ParticleSystem>().Pause();

        for (int i = 0; i < explosion.Length; i++)
        {
            explosion[i].SetActive(false);
        }
        spriteRocket.SetActive(true);

        // Aims the rocket at the player from the moment it spawns, so homing starts with no sharp
        // turn.
        Vector3 dir = player.transform.position - transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        speed = 6 * (AllInfoGamer.allInfoGame.allSpeed + ((AllInfoGamer.allInfoGame.turnSpeed - 1) / 2));
        speedRotation = 1.5f;

        TypeRocketInicialization(angle);

        alpha = 205;
        spriteRocket.transform.localScale = new Vector2(1, 1);
        spriteRocket.transform.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1.0f);
        GetComponent<CapsuleCollider2D>().enabled = true;

        death = false;

        // Both handles are kept so an explosion can cancel the lifetime timer and the trail.
        deathRoutine = StartCoroutine(DeathRocket());
        particleRoutine = StartCoroutine(ParticleInst());
    }

    //----------------------------------------------------Ракета и спрайты
    private void TypeRocketInicialization(float angle)
    {
        switch (typeRocker)
        {
            case 0://---простая ракета
                timeDeath = 15;

                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[0];
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
                break;
            case 1://---ракета которая летит быстрее и развертывается
                timeDeath = 15;

                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[1];
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
                break;                
        }
    }

    IEnumerator ParticleInst()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.05f);

            particlSystem = GetComponent<ParticleSystem>();
            ParticleSystem.EmitParams ep = new ParticleSystem.EmitParams();
            ep.rotation3D = new Vector3(0, 0, -transform.rotation.eulerAngles.z);

            if (death)
            {
                alpha -= 20;
                ep.startColor = new Color32(200, 200, 200, (byte)alpha);

                if(alpha < 20)
                {
                    StopCoroutine(ParticleInst());
                    break;
                }
            }

            particlSystem.Emit(ep, 1);
            
        }
    }

    /// <summary>
    /// Lifetime path: after timeDeath the rocket switches to its fading clip and stops colliding,
    /// then it is deactivated 10 s later. The rocket is not stopped here; Update slows it down.
    /// </summary>
    IEnumerator DeathRocket()
    {
        yield return new WaitForSeconds(timeDeath);

        infoDead = 'b';

        aS.Stop();
        aS.loop = false;
        aS.clip = flyClearAudio;
        aS.Play();

        GetComponent<CapsuleCollider2D>().enabled = false;
        death = true;

        yield return new WaitForSeconds(10f);

        gameObject.SetActive(false);
    }

    //--------------------------------------------------------- Полёт ракеты

    void FixedUpdate()
    {
        // Still runs while dead. The rocket keeps its velocity and just stops turning.
        if (player != null && !death)
        {
            TypeRocketPhysic(typeRocker, false);
        }
        else
        {
            TypeRocketPhysic(typeRocker, true);
        }
    }

    void TypeRocketPhysic(int thisTypeRocket, bool thisDead)
    {
        switch (typeRocker)
        {
            case 0://---простая ракета                
                RotationRocket(speedRotation, thisDead);
                // Type 0 has its velocity set every step, so its speed stays fixed at speed.
                rd.velocity = transform.up * speed;
                break;
            case 1://---ракета которая летит быстрее и развертывается                
                RotationRocket(speedRotation, thisDead);
                // Type 1 gets an impulse every step that adds to its existing velocity. With speed
                // 12, each step adds 1.3 along transform.up.
                rd.AddForce(transform.up * ((speed + 1) * 0.1f), ForceMode2D.Impulse);
                break;
        }
    }    

    // Update is called once per frame
    void Update()
    {
        ThisSound();

        if (player != null)
        {
            if (death)
            {               

                // Only the lifetime death leaves the sprite active. Scale and alpha fall 0.01 per
                // frame, so the sprite disappears after about 100 frames. speed also drops 0.05
                // per frame, which slows type 0 through FixedUpdate.
                if (spriteRocket.activeInHierarchy)
                {
                    if (spriteRocket.transform.localScale.x > 0)
                    {
                        spriteRocket.transform.localScale = new Vector2(spriteRocket.transform.localScale.x - 0.01f, spriteRocket.transform.localScale.y - 0.01f);
                    }

                    if(spriteRocket.transform.GetComponent<SpriteRenderer>().color.a > 0)
                    {
                        spriteRocket.transform.GetComponent<SpriteRenderer>().color =
                            new Color(1, 1, 1, spriteRocket.transform.GetComponent<SpriteRenderer>().color.a - 0.01f);
                    }
                    
                    if (speed > 0)
                    {
                        speed -= 0.05f;
                    }
                }
            }            
        }        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Pickups and helper triggers are ignored. A NegativeZone only flips the steering;
        // anything else explodes the rocket.
        if (!death && other.gameObject.tag != "Coin" && other.gameObject.tag != "Shield" && other.gameObject.tag != "Boost" && other.gameObject.tag != "NegativeZoneDopFunction")
        {
            if (other.gameObject.tag != "NegativeZone")
            {
                // Hitting an object on layer 8 also calls DeathGamer on the player.
                if (other.gameObject.layer == 8)
                {
                    player.GetComponent<ControlPlayerMultiplayer>().DeathGamer();


                }

                // The kill counts only if the rocket is on screen and the object it hit is not on
                // layer 8.
                if (spriteRocket.GetComponent<SpriteRenderer>().isVisible && other.gameObject.layer != 8)
                {
                    AllInfoGamer.allInfoGame.deadRocket += 1;

                    // Checks for exactly 20, so the achievement fires only on the call that brings
                    // the count to 20.
                    if (AllInfoGamer.allInfoGame.deadRocket == 20)
                    {
                        MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_PLACEHOLDER");
                    }
                }


                infoDead = 'c';

                aS.Stop();
                aS.loop = false;
                aS.clip = deathAudio;
                aS.Play();

                // Physics and the collider are switched off before the effects start, so no
                // further triggers arrive.
                rd.simulated = false;
                GetComponent<CapsuleCollider2D>().enabled = false;
                for (int i = 0; i < explosion.Length; i++)
                {
                    explosion[i].SetActive(true);
                    explosion[i].GetComponent<ParticleSystem>().Play();
                }
                spriteRocket.SetActive(false);
                StopCoroutine(particleRoutine);
                if (deathRoutine != null) StopCoroutine(deathRoutine);
                StartCoroutine(DeadthTriggerRocket());
                speed = 0;
                death = true;
            }
            else
            {
                // -1 flips both components of the direction to the player, so the rocket turns
                // away from the player.
                negativeZone = -1;
            }
        }
    }   

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "NegativeZone")
        {
            // Leaving the zone restores normal homing.
            negativeZone = 1;
        }
    }

    /// <summary>
    /// Same explosion path as a collision. With b false, the kill does not count toward deadRocket
    /// or the achievement.
    /// </summary>
    public void DeadOfBomb(bool b = true)
    {
        if (!death)
        {
            if (b)
            {
                AllInfoGamer.allInfoGame.deadRocket += 1;

                if (AllInfoGamer.allInfoGame.deadRocket == 20)
                {
                    MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_PLACEHOLDER");
                }
            }
            

            infoDead = 'c';

            aS.Stop();
            aS.loop = false;
            aS.clip = deathAudio;
            aS.Play();

            rd.simulated = false;
            GetComponent<CapsuleCollider2D>().enabled = false;
            for (int i = 0; i < explosion.Length; i++)
            {
                explosion[i].SetActive(true);
                explosion[i].GetComponent<ParticleSystem>().Play();
            }
            spriteRocket.SetActive(false);
            StopCoroutine(particleRoutine);
            if (deathRoutine != null) StopCoroutine(deathRoutine);
            StartCoroutine(DeadthTriggerRocket());
            speed = 0;
            death = true;
        }
    }

    IEnumerator DeadthTriggerRocket()
    {
        yield return new WaitForSeconds(20f);

        gameObject.SetActive(false);
    }

    //------------------------------------------------------- Поворачиваем ракету    

    private Rigidbody2D rd;

    /// <summary>
    /// atan2 of the flipped direction points the opposite way. For a direction of (0, 1), the angle
    /// becomes -90 instead of 90. LerpAngle then turns a fraction of 1.5 times fixedDeltaTime
    /// toward it each step.
    /// </summary>
    public void RotationRocket(float thisSpeedRotation, bool thisDead)
    {
        if (!thisDead)
        {
            Vector3 dir = player.transform.position - transform.position;
            float angle = Mathf.Atan2(dir.y*negativeZone, dir.x*negativeZone) * Mathf.Rad2Deg;

            float newDir = Mathf.LerpAngle(rd.rotation, angle - 90, thisSpeedRotation * Time.fixedDeltaTime);

            rd.MoveRotation(newDir);
        }
    }
}
