/*
 * Mirrors a rocket that another player owns, using pose updates from the network. InputData stores
 * the previous pose and the new pose, plus a state character. For 0.1 s after each update, Update
 * blends between the two poses. After that it keeps the rocket flying forward, and FixedUpdate
 * steers it toward TestGPGSMultiLogick.tgml.clone2. State 'b' makes the rocket fade out and 'c'
 * makes it explode; either way the object is deactivated 20 s later. If no update arrives for 10
 * s, the rocket starts fading by itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherRocketMultiplayer : MonoBehaviour
{

    public Sprite[] spriteRocketVision;

    public GameObject spriteRocket;

    /// <summary>
    /// Explosion effects, kept hidden until the rocket explodes.
    /// </summary>
    public GameObject[] explosion;

    private ParticleSystem particlSystem;

    public float speed = 6;
    private float speedRotation = 1.5f;

    public int typeRocker;

    public bool death = true;

    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    public int identification;

    /// <summary>
    /// Alpha of the trail particles, counted down once the rocket is dead.
    /// </summary>
    private int alpha = 120;

    //------------------------------------------------------------------- для мультиплеера

    public InfoRocket infR = new InfoRocket();

    /// <summary>
    /// Time of the last InputData call; Update measures interpolation progress from it.
    /// </summary>
    private float startTime;

    private float lastTimeInput;

    private Rigidbody2D rd;

    /// <summary>
    /// True only while Update is extrapolating, so FixedUpdate steers only between network updates.
    /// </summary>
    private bool extraRot;

    private Coroutine particleRoutine;

    void OnEnable()
    {
        InicializateObject();
    }

    /// <summary>
    /// Resets the pooled rocket each time it is enabled, so an object that died earlier comes back
    /// intact.
    /// </summary>
    private void InicializateObject()
    {
        rd = gameObject.GetComponent<Rigidbody2D>();
        rd.simulated = true;
        lastTimeInput = Time.time;        
        gameObject.GetComponent<ParticleSystem>().Pause();

        for (int i = 0; i < explosion.Length; i++)
        {
            explosion[i].SetActive(false);
        }
        spriteRocket.SetActive(true);        

        // Same formula as the local rocket: with allSpeed 1 and turnSpeed 3 this gives 6 * (1 + 1)
        // = 12.
        speed = 6 * (AllInfoGamer.allInfoGame.allSpeed + ((AllInfoGamer.allInfoGame.turnSpeed - 1) / 2));

        TypeRocketInicialization(0);

        alpha = 120;
        spriteRocket.transform.localScale = new Vector2(1, 1);
        // The remote rocket is drawn at 0.2 alpha, unlike the fully opaque local one.
        spriteRocket.transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.2f);

        death = false;

        particleRoutine = StartCoroutine(ParticleInst());
    }

    //----------------------------------------------------Ракета и спрайты
    private void TypeRocketInicialization(float angle)
    {
        switch (typeRocker)
        {
            case 0://---простая ракета
                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[0];

                // The sprite points up, so subtracting 90 degrees lines transform.up up with the
                // given angle.
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
                break;
            case 1://---ракета которая летит быстрее и развертывается
                spriteRocket.GetComponent<SpriteRenderer>().sprite = spriteRocketVision[1];

                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
                break;
        }
    }

    /// <summary>
    /// Emits one trail particle every 0.05 s, rotated to match the rocket. Once the rocket is dead,
    /// alpha falls 20 per tick from 120: particles come out at 100, 80, 60, 40 and 20. At 0 the
    /// loop ends before emitting.
    /// </summary>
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

                if (alpha < 20)
                {
                    StopCoroutine(ParticleInst());
                    break;
                }
            }

            particlSystem.Emit(ep, 1);

        }
    }

    /// <summary>
    /// The current transform becomes the start of the next blend, so a late update continues
    /// smoothly from wherever extrapolation had reached.
    /// </summary>
    public void InputData(Vector2 thisPos, float thisRos, char infoRocket)
    {
        infR.lastPos = transform.position;
        infR.lastRot = transform.rotation;
        infR.pos = thisPos;
        infR.rot = Quaternion.Euler(0f, 0f, thisRos);
        infR.infRock = infoRocket;
        startTime = Time.time;
        // Runs before lastTimeInput is refreshed; it does nothing once the rocket is already dead.
        DeadRocketLogick(infR.infRock);
        lastTimeInput = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // From 10 s after the last update onward, each frame starts DeathRocket, which marks the
        // rocket dead.
        if (lastTimeInput + 10 < Time.time)
        {
            StartCoroutine(DeathRocket());
        }

        if (!death)
        {
            // Fraction of the 0.1 s blend window: 0.05 s after an update this is 0.5, halfway
            // between the two poses.
            float fracComplete = (Time.time - startTime) / 0.1f;

            // Zero only in the same frame as InputData. In that case the rocket moves forward and
            // the blend start is reset to the new spot.
            if(fracComplete != 0)
            {
                if (fracComplete <= 1)
                {
                    extraRot = false;
                    transform.position = Vector3.Lerp(infR.lastPos, infR.pos, fracComplete);

                    transform.rotation = Quaternion.Slerp(infR.lastRot, infR.rot, fracComplete);
                }
                else
                {
                    if (typeRocker == 0)
                    {
                        transform.Translate(Vector2.up * Time.deltaTime * speed);
                    }
                    if (typeRocker == 1)
                    {
                        // Type 1 flies one unit per second faster than type 0.
                        transform.Translate(Vector2.up * Time.deltaTime * (speed + 1));
                    }

                    extraRot = true;
                }
            }
            else
            {
                if (typeRocker == 0)
                {
                    transform.Translate(Vector2.up * Time.deltaTime * speed);
                }
                if (typeRocker == 1)
                {
                    transform.Translate(Vector2.up * Time.deltaTime * (speed + 1));
                }

                extraRot = true;

                infR.lastPos = transform.position;
                infR.lastRot = transform.rotation;
            }
            
        }
        else
        {
            // Only the fading death keeps the sprite active, so the shrinking runs only for state
            // 'b' and the timeout. Alpha falls 0.005 per frame from 0.2, reaching zero after about
            // 40 frames.
            if (spriteRocket.activeInHierarchy)
            {
                if (spriteRocket.transform.localScale.x > 0)
                {
                    spriteRocket.transform.localScale = new Vector2(spriteRocket.transform.localScale.x - 0.01f, spriteRocket.transform.localScale.y - 0.01f);
                }

                if (spriteRocket.transform.GetComponent<SpriteRenderer>().color.a > 0)
                {
                    spriteRocket.transform.GetComponent<SpriteRenderer>().color =
                        new Color(1, 1, 1, spriteRocket.transform.GetComponent<SpriteRenderer>().color.a - 0.005f);
                }

                if (speed > 0)
                {
                    speed -= 0.05f;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (extraRot)
        {
            RotationRocket(speedRotation,death);
        }
    }

    public void RotationRocket(float thisSpeedRotation, bool thisDead)
    {
        if (!thisDead && TestGPGSMultiLogick.tgml.clone2 != null)
        {
            Vector3 dir = TestGPGSMultiLogick.tgml.clone2.transform.position - transform.position;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            // Turns a fraction of the remaining angle each step. At 1.5 with a 0.02 s step, that
            // is 3% per step.
            float newDir = Mathf.LerpAngle(rd.rotation, angle - 90, thisSpeedRotation * Time.fixedDeltaTime);

            rd.MoveRotation(newDir);
        }
    }

    /// <summary>
    /// 'b' starts a fading death and 'c' an explosion; both stop physics first. Any other character
    /// is ignored.
    /// </summary>
    private void DeadRocketLogick(char c)
    {
        if (!death)
        {
            switch (c)
            {
                case 'b':
                    rd.simulated = false;

                    StartCoroutine(DeathRocket());
                    break;
                case 'c':
                    rd.simulated = false;

                    DeadVzriv();
                    break;
            }
        }
    }

    /// <summary>
    /// Public so other code can blow the rocket up directly. The death guard makes repeated calls
    /// do nothing.
    /// </summary>
    public void DeadVzriv()
    {
        if (!death)
        {
            for (int i = 0; i < explosion.Length; i++)
            {
                explosion[i].SetActive(true);
                explosion[i].GetComponent<ParticleSystem>().Play();
            }
            spriteRocket.SetActive(false);
            // Stops the trail at once rather than letting it fade, because the sprite is hidden.
            StopCoroutine(particleRoutine);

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

    IEnumerator DeathRocket()
    {
        death = true;

        yield return new WaitForSeconds(20f);

        gameObject.SetActive(false);
    }
}

/// <summary>
/// Holds the last received network pose, and the pose the blend starts from.
/// </summary>
public class InfoRocket
{
    public Vector2 pos;
    public Vector2 lastPos;

    public Quaternion rot;
    public Quaternion lastRot;

    /// <summary>
    /// State character from the owning player, handled by DeadRocketLogick.
    /// </summary>
    public char infRock;
}
