/*
 * Drives a single enemy: it walks toward the player, attacks in range, reacts to being shot, and
 * plays its walk, attack and death sounds. Shooting depends on the mode: the Cardboard trigger on
 * Android VR, a 0.3 s gaze dwell on other VR platforms, or a click or "Jump" that casts five rays
 * from the screen centre. Enemies share player health, the game-over flag and the hit cooldown
 * through static fields and PlayerPrefs keys, so only one enemy can deal damage per two-second
 * window. When health reaches zero, one enemy retags the player "PlayerDead", which halts every
 * enemy's Update and starts EnemyCreateScript's end sequence.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class EnemyScript : MonoBehaviour
{
    CardboardHead head;
    Camera nonVRCamera;
    int totalScore;

    private Animator anim;
    private float enemyWalkSpeed = 1f;
    private float enemyWalkSpeedAnimation = 1f;

    GameObject mainPlayer;
    private float enemyAttackDistance = 3f;

    AudioSource[] enemyAudios;
    AudioSource[] mainPlayerAudioSource;

    /// <summary>
    /// Shared by every enemy and read by EnemyCreateScript for the life bar.
    /// </summary>
    public static int totalPlayerHealth;
    static bool isGameOver;
    static int canPlayerHit;

    void Start()
    {
        if (PlayerPrefs.GetString("GameMode") == "VR")
        {
            // The VR reticle sizes are larger than the non-VR ones; lookingAtVRWithOurTrigger
            // switches between them.
            head = Camera.main.GetComponent<StereoController>().Head;
            targetRectileVR = GameObject.Find("CardboardMain/Head/Target");
            targetRectileVRVector = new Vector3();
            rectileSmall = 0.2f;
            rectileLarge = 0.23f;
        }
        else
        {
            nonVRCamera = GameObject.Find("Camera").GetComponent<Camera>();
            rectileSmall = 0.1f;
            rectileLarge = 0.12f;
        }
        
        // Each enemy's Start resets these statics. Damage is applied to the value read back from
        // the "PlayerHealth" key, not to the running static.
        isGameOver = false;
        totalPlayerHealth = 100;
        canPlayerHit = 1;
        mainPlayer = GameObject.FindGameObjectWithTag("mainplayer");
        mainPlayerAudioSource = mainPlayer.GetComponents<AudioSource>();
        anim = GetComponent<Animator>();
        enemyAudios = GetComponents<AudioSource>();
    }

    GameObject targetRectileVR;
    Vector3 targetRectileVRVector;
    float rectileSmall;
    float rectileLarge;

    GameObject lastLookedEnemy;
    bool isLookedOnce;
    bool isRectileAlreadyBig;
    void Update()
    {
        // Once any enemy tags the player "PlayerDead", every enemy stops acting.
        if (mainPlayer.tag == "mainplayer") {

            isLookingVrOrNon();

            if (totalPlayerHealth <= 0)
            {
                // Because the flag is static, only the first enemy to see zero health stops the
                // audio and calls gameLose.
                if (!isGameOver) {
                    isGameOver = true;
                    enemyAudios[0].Stop();
                    enemyAudios[1].Stop();
                    enemyAudios[2].Stop();
                    mainPlayerAudioSource[0].Stop();
                    gameLose();
                    Debug.Log("Game Over");
                }
            }
            else if (tag == "deadenemy")
            {
                // The isEnemyDead bool makes the death sound and animation fire once.
                if (!anim.GetBool("isEnemyDead"))
                {
                    enemyAudios[0].Stop();
                    enemyAudios[1].Stop();
                    enemyAudios[2].Play();
                    anim.SetBool("isEnemyDead", true);   
                }
            }
            else
            {
                float enemyDistanceFromPlayer = Vector3.Distance(transform.position, mainPlayer.transform.position);
                if (enemyDistanceFromPlayer >= enemyAttackDistance)
                {
                    walksTowardsTarget();
                }
                else
                {
                    // Each frame in range picks attack state 2 or 22, each on 50 of the 99
                    // possible rolls.
                    if (Random.Range(1, 100) <= 50)
                    {
                        anim.SetInteger("enemyState", 2);
                    }
                    else
                    {
                        anim.SetInteger("enemyState", 22);
                    }

                    if (!enemyAudios[1].isPlaying)
                    {
                        enemyAudios[1].Play();
                        enemyAudios[0].Stop();
                    }

                    if (!mainPlayerAudioSource[0].isPlaying)
                    {
                        mainPlayerAudioSource[0].Play();
                    }

                    // "CanHitPlayer" is a cooldown shared by all enemies: the first one in range
                    // clears it and schedules canPlayerGetHit in 2 s, so other enemies deal no
                    // damage until then.
                    canPlayerHit = PlayerPrefs.GetInt("CanHitPlayer");

                    if (canPlayerHit == 1)
                    {
                        canPlayerHit = 0;
                        PlayerPrefs.SetInt("CanHitPlayer", canPlayerHit);
                        Invoke("canPlayerGetHit", 2f);
                        totalPlayerHealth = PlayerPrefs.GetInt("PlayerHealth");
                        // Each hit costs 20, so 100 drops to 0 after five hits, about ten seconds
                        // of steady contact.
                        totalPlayerHealth -= 20;
                        PlayerPrefs.SetInt("PlayerHealth", totalPlayerHealth);
                    }
                }
            }
            // Updates the walk speed every frame from this instance's totalScore.
            gamePlayEnemySpeedValue();
        }
    }

    void isLookingVrOrNon() {
        if (PlayerPrefs.GetString("GameMode") == "VR")
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                lookingAtVR();
            }
            else
            {
                lookingAtVRWithOurTrigger();
            }
        }
        else
        {
            lookingAt3DAR();
        }
    }

    void lookingAtVR()// Vr shooting method usign buildin Vr trigger.  
    {
        RaycastHit hit;
        Collider col = GetComponent<Collider>();
        if (col && head)
        {
            bool boolHasHit = col.Raycast(head.Gaze, out hit, Mathf.Infinity);
            // The tag check stops a trigger press from scoring the same enemy twice.
            if (boolHasHit && Cardboard.SDK.Triggered && tag == "enemy")
            {
                tag = "deadenemy";
                updateScoreAfterEnemyDead();
            }
        }
    }

    void lookingAtVRWithOurTrigger() // Vr Ray cast using raydirection.
    {
        RaycastHit hit;
        Collider col = GetComponent<Collider>();
        if (col && head)
        {
            bool boolHasHit = col.Raycast(head.Gaze, out hit, Mathf.Infinity);
            if (boolHasHit)
            {
                // isLookedOnce stays true while the gaze holds, so the kill is scheduled once per
                // look rather than every frame.
                if (!isLookedOnce)
                {
                    isLookedOnce = true;
                    // The kill fires after 0.3 s only if the gaze is still on this enemy then;
                    // looking away clears isLookedOnce first.
                    Invoke("shootDownVREnemyNonAndroid", 0.3f);

                    if (!isRectileAlreadyBig)
                    {
                        isRectileAlreadyBig = true;
                        // The reticle is shared; each enemy tracks with its own flag whether it
                        // has enlarged it.
                        targetRectileVRVector.x = rectileLarge;
                        targetRectileVRVector.y = rectileLarge;
                        targetRectileVRVector.z = rectileLarge;
                        targetRectileVR.transform.localScale = targetRectileVRVector;
                    }
                }


            }
            else
            {
                isLookedOnce = false;
                if (isRectileAlreadyBig)
                {
                    isRectileAlreadyBig = false;
                    targetRectileVRVector.x = rectileSmall;
                    targetRectileVRVector.y = rectileSmall;
                    targetRectileVRVector.z = rectileSmall;
                    targetRectileVR.transform.localScale = targetRectileVRVector;
                }
            }
        }
    }

    void shootDownVREnemyNonAndroid()
    {
        if (isLookedOnce && this.tag == "enemy")
        {
            this.tag = "deadenemy";
            updateScoreAfterEnemyDead();
        }
    }

    /// <summary>
    /// This runs in every enemy's Update and can kill whichever enemy the ray hits, not only this
    /// one. The "enemy" tag check means only the first script to process the press scores it.
    /// </summary>
    void lookingAt3DAR() {
        if (Input.GetMouseButtonDown(0)||CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            RaycastHit hit;
            // The rays start at the screen centre on the near clip plane and are offset ±0.5 along
            // world x and y. Because || short-circuits, hit holds the first ray that connects.
            Vector3 ray = nonVRCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, nonVRCamera.nearClipPlane));
            Vector3 rayL = ray;
            rayL.x = ray.x - 0.5f;

            Vector3 rayR = ray;
            rayR.x = ray.x + 0.5f;

            Vector3 rayT = ray;
            rayT.y = ray.y + 0.5f;

            Vector3 rayB = ray;
            rayB.y = ray.y - 0.5f;

            if (Physics.Raycast(ray, nonVRCamera.transform.forward, out hit, 1000) || Physics.Raycast(rayL, nonVRCamera.transform.forward, out hit, 1000) || Physics.Raycast(rayR, nonVRCamera.transform.forward, out hit, 1000) || Physics.Raycast(rayT, nonVRCamera.transform.forward, out hit, 1000) || Physics.Raycast(rayB, nonVRCamera.transform.forward, out hit, 1000))
            {
                if (hit.transform.tag == "enemy")
                {
                    hit.transform.tag = "deadenemy";
                    updateScoreAfterEnemyDead();
                }
            }
        }
    }

    /// <summary>
    /// totalScore here changes only when this instance records a kill, so a newly spawned enemy
    /// starts at 0 and the slowest speed tier.
    /// </summary>
    void updateScoreAfterEnemyDead() {
        totalScore = PlayerPrefs.GetInt("score");
        PlayerPrefs.SetInt("score", totalScore += 1);
    }

    void canPlayerGetHit()
    {
        canPlayerHit = 1;
        PlayerPrefs.SetInt("CanHitPlayer", canPlayerHit);
    }

    void walksTowardsTarget()
    {
        // The animation speed is applied only once the Animator is already in the EnemyWalk state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyWalk"))
        {
            anim.speed = enemyWalkSpeedAnimation;
        }
        anim.SetInteger("enemyState", 1);
        // Enemies below ground height head straight for the player; the others head for a point
        // above the player at height 2.
        if (transform.position.y < 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, mainPlayer.transform.position, enemyWalkSpeed * Time.deltaTime);
        }
        else {
            Vector3 skyPlayerPos = new Vector3(mainPlayer.transform.position.x, 2f, mainPlayer.transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, skyPlayerPos, enemyWalkSpeed * Time.deltaTime);
        }

        // The direction is flattened to the enemy's own height, so it turns only around the
        // vertical axis, easing toward the player at a rate of deltaTime × 2.
        Vector3 targetDir = new Vector3(mainPlayer.transform.position.x, transform.position.y, mainPlayer.transform.position.z) - transform.position;
        Quaternion targetRotation = Quaternion.LookRotation(targetDir, Vector3.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 2f);

        if (!enemyAudios[0].isPlaying)
        {
            enemyAudios[0].Play();
            enemyAudios[1].Stop();
        }
    }

    /// <summary>
    /// Walk speed is 3 up to 25 kills, 3.5 up to 50 and 4 beyond; the animation runs 0.7 slower,
    /// for example 2.3 at speed 3.
    /// </summary>
    void gamePlayEnemySpeedValue() {
        if (totalScore <= 25)
        {
            enemyWalkSpeed = 3f;
        }
        else if (totalScore <= 50)
        {
            enemyWalkSpeed = 3.5f;
        }
        else
        {
            enemyWalkSpeed = 4f;
        }
        enemyWalkSpeedAnimation = enemyWalkSpeed - 0.7f;
    }

    /// <summary>
    /// The "PlayerDead" tag is what EnemyCreateScript's Update checks to start the game-over menu.
    /// </summary>
    void gameLose()
    {
        mainPlayerAudioSource[1].Play();
        mainPlayer.tag = "PlayerDead";
    }

    /// <summary>
    /// Casts the mouse position against the current EventSystem and returns true if any UI element
    /// is under it.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var results = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
