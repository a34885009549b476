/*
 * Spawns enemies around the player, keeps the score and life readouts up to date, and shows the
 * end-of-game menu. Start resets the PlayerPrefs keys and shared statics that EnemyScript also
 * reads and writes. Each frame, Update either tops the wave back up, cleans out enemies tagged
 * dead and refreshes the HUD, or, once the player's tag has become "PlayerDead", runs the one-time
 * game-over path. Each enemy is placed under an empty parent object, and the rest of the code
 * reaches the enemy as child 0 of that parent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnemyCreateScript : MonoBehaviour
{
    public GameObject enemyPrefabFront;
    public GameObject enemyPrefabRight;
    public GameObject enemyPrefabLeft;
    public GameObject enemyPrefabBack;

    /// <summary>
    /// Holds the empty parent objects, not the enemies; each enemy is child 0 of its parent.
    /// </summary>
    private ArrayList arrEnemies;
    private int totalScore;
    private GameObject mainPlayer;

    private Text txtTotalKilled;
    private Text txtLife;

    private Text txtScoreC;
    private Text txtScoreP;
    private Button btnNext;
    private GameObject nonVRMenu;

    private GameObject txtScoreCV;
    private GameObject txtScorePV;
    private GameObject btnNextV;
    private GameObject vRMenu;

    private int enemyAddPercentage;
    /// <summary>
    /// Target size of the live wave; addEnemies refills up to this count.
    /// </summary>
    private int enimiesToAdd = 7;
    /// <summary>
    /// Latches after the first call to setScore, so the death effects and final menu run only once
    /// even though Update keeps calling it.
    /// </summary>
    bool setScoreOneTime = true;

    void Start()
    {
        // These keys are shared with EnemyScript: "score" is incremented on each kill, and
        // "PlayerHealth" and "CanHitPlayer" drive damage and its cooldown.
        PlayerPrefs.SetInt("score", 0);
        arrEnemies = new ArrayList();
        mainPlayer = GameObject.FindGameObjectWithTag("mainplayer");
        PlayerPrefs.SetInt("PlayerHealth", 100);
        PlayerPrefs.SetInt("CanHitPlayer", 1);

        txtTotalKilled = GameObject.Find("Canvas/txtTotalKilled").GetComponent<Text>();
        txtLife = GameObject.Find("Canvas/txtLife").GetComponent<Text>();

        // The VR menu objects are looked up only in VR mode, so showFinalMenu and
        // nextButtonAfterSomeTime may only touch them when GameMode is "VR".
        if (PlayerPrefs.GetString("GameMode") == "VR") {
            txtScoreCV = GameObject.Find("CardboardMain/VRMenu/txtScoreCV");
            txtScorePV = GameObject.Find("CardboardMain/VRMenu/txtScorePV");
            btnNextV = GameObject.Find("CardboardMain/VRMenu/btnNextV");
            vRMenu = GameObject.Find("CardboardMain/VRMenu");
            vRMenu.SetActive(false);
        }


        // The non-VR menu is looked up in both modes, so these objects must exist in the VR scene
        // too or GetComponent is called on null.
        txtScoreC = GameObject.Find("Canvas/nonVRMenu/txtScoreC").GetComponent<Text>();
        txtScoreP = GameObject.Find("Canvas/nonVRMenu/txtScoreP").GetComponent<Text>();
        btnNext = GameObject.Find("Canvas/nonVRMenu/btnNext").GetComponent<Button>();
        nonVRMenu = GameObject.Find("Canvas/nonVRMenu");
        nonVRMenu.SetActive(false);

        EnemyScript.totalPlayerHealth = 100;
    }

    void Update()
    {
        // EnemyScript.gameLose sets this tag when health reaches zero.
        if (mainPlayer.tag == "PlayerDead")
        {
            setScore();
        }
        else {
            // totalScore is refreshed only in setUIPlayerLifeAndScore, so enemies spawned here use
            // the score from the previous frame.
            addEnemies();
            removeDeadEnemies();
            setUIPlayerLifeAndScore();
        }
    }

    /// <summary>
    /// Only two bands change the bar: 80–99 shows the long yellow bar and 40 or less the short red
    /// one. With 20 damage per hit, 100→80 turns yellow, 60 leaves it as is, and 40 turns red.
    /// </summary>
    void setUIPlayerLifeAndScore() {
        totalScore = PlayerPrefs.GetInt("score");
        txtTotalKilled.text = "Enemies Killed : " + totalScore;
        if (EnemyScript.totalPlayerHealth >= 80 && EnemyScript.totalPlayerHealth < 100) {
            txtLife.text = "||||||||||";
            txtLife.color = Color.yellow;
        }
        else if (EnemyScript.totalPlayerHealth <= 40 ) {
            txtLife.text = "|||||";
            txtLife.color = Color.red;
        }
    }

    void addEnemies() {
        // On an empty list, such as the first frame, this spawns seven enemies at distance factors
        // 0 through 6. The next check then sees seven, so nothing more is added that frame.
        if (arrEnemies.Count == 0) {
            for (int a = 0; a < enimiesToAdd; a++)
            {
                addSingleEnemy(a);
            }
        }
        // After kills, this adds one enemy per frame at a random factor from 5 to 9 until the
        // count is back to seven.
        if (arrEnemies.Count < enimiesToAdd) {
            addSingleEnemy(Random.Range(5, 10));
        }
    }

    /// <summary>
    /// Pushes the spawn point out along the prefab's own side by zPosition times 2–4, and spreads
    /// it sideways by −20 to 19. For example, with the front prefab, zPosition 3 and a roll of 4, z
    /// moves by +12. Left and back use −5 to −3, so they move away on the negative axis.
    /// </summary>
    void addSingleEnemy(int zPosition) {
        GameObject enemyPrefab = gamePlayEnemyAddValue();
        // The wrapper is placed at the enemy's spawn point; removeDeadEnemies and stopAllEnemies
        // read the enemy back through GetChild(0).
        GameObject enemyParent = new GameObject();
        Vector3 enemyPrefabPos = enemyPrefab.transform.position;

        if (enemyPrefab == enemyPrefabFront) {
            enemyPrefabPos.z = enemyPrefab.transform.position.z + zPosition * (Random.Range(2,5));
            enemyPrefabPos.x = enemyPrefabPos.x + Random.Range(-20, 20);
        }

        if (enemyPrefab == enemyPrefabRight)
        {
            enemyPrefabPos.x = enemyPrefab.transform.position.x + zPosition * (Random.Range(2, 5));
            enemyPrefabPos.z = enemyPrefabPos.z + Random.Range(-20,20);
        }

        if (enemyPrefab == enemyPrefabLeft) {
            enemyPrefabPos.x = enemyPrefab.transform.position.x + zPosition * (Random.Range(-5, -2));
            enemyPrefabPos.z = enemyPrefabPos.z + Random.Range(-20,20);
        }

        if (enemyPrefab == enemyPrefabBack) {
            enemyPrefabPos.z = enemyPrefab.transform.position.z + zPosition * (Random.Range(-5, -2));
            enemyPrefabPos.x = enemyPrefabPos.x + Random.Range(-20, 20);
        }

        GameObject enemyPrefabUp = Instantiate(enemyPrefab, enemyPrefabPos, enemyPrefab.transform.rotation) as GameObject;
        enemyParent.transform.position = enemyPrefabUp.transform.position;
        enemyPrefabUp.transform.SetParent(enemyParent.transform);
        arrEnemies.Add(enemyParent);
    }

    void removeDeadEnemies() {
        // Removals go into a copy because removing from arrEnemies inside its own foreach would
        // throw.
        ArrayList arrEnemiesUpdated = new ArrayList(arrEnemies);
        foreach (GameObject enemyParent in arrEnemies)
        {
            if (enemyParent.transform.GetChild(0).tag == "deadenemy")
            {
                Transform[] trans = enemyParent.GetComponentsInChildren<Transform>();
                // GetComponentsInChildren includes the parent's own Transform at index 0, so index
                // 1 is the enemy.
                GameObject prefabEnemy = trans[1].gameObject;
                // The enemy needs a direct child named "ParticleBurst"; otherwise Find returns
                // null and .gameObject throws.
                GameObject burstParticle = prefabEnemy.transform.Find("ParticleBurst").gameObject;
                burstParticle.GetComponent<ParticleSystem>().Play();
                arrEnemiesUpdated.Remove(enemyParent);
                enemyParent.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                // The parent is removed from tracking at once, so a replacement can spawn while
                // the shrunken burst plays out for 2.1 s before destruction.
                Destroy(enemyParent,2.1f);
            }
        }
        arrEnemies = arrEnemiesUpdated;
    }

    /// <summary>
    /// The score picks the spawn side: 0–20 front, 21–40 left, 41–60 right, 61–80 back, and above
    /// 80 a random side.
    /// </summary>
    GameObject gamePlayEnemyAddValue()
    {  
        GameObject enemyPrefab = null;

        if (totalScore <= 20)
        {
            enemyPrefab = enemyPrefabFront;
        }
        if (totalScore > 20 && totalScore <= 40)
        {
            enemyPrefab = enemyPrefabLeft;
        }
        if (totalScore > 40 && totalScore <= 60)
        {
            enemyPrefab = enemyPrefabRight;
        }
        if (totalScore > 60 && totalScore <= 80)
        {
            enemyPrefab = enemyPrefabBack;
        }
      if (totalScore > 80)
        {
            // Each else-if rolls a fresh number from 1 to 99 rather than reusing a single roll.
            if (Random.Range(1,100) >= 75)
            {
                enemyPrefab = enemyPrefabFront;
            }else if (Random.Range(1, 100) >= 50)
            {
                enemyPrefab = enemyPrefabRight;
            }else if (Random.Range(1, 100) >= 25)
            {
                enemyPrefab = enemyPrefabLeft;
            }else
            {
                enemyPrefab = enemyPrefabBack;
            }
        }
        return enemyPrefab;
    }

    /// <summary>
    /// Maps the score to a distance that shrinks from 3.0 below 5 kills, through 2.7, 2.5 and 2.4,
    /// down to 2.3 at 30 or more.
    /// </summary>
    float gamePlayValueHowFar() {
        float enemyDist = 2.3f;
        if (totalScore < 5)
        {
            enemyDist = 3.0f;
        }
        else if (totalScore < 10)
        {
            enemyDist = 2.7f;
        }
        else if (totalScore < 20)
        {
            enemyDist = 2.5f;
        }
        else if (totalScore < 30)
        {
            enemyDist = 2.4f;
        }
        else
        {
            enemyDist = 2.3f;
        }
        return enemyDist;
    }

    /// <summary>
    /// In VR the death particle and model are found under the Cardboard head; otherwise they are
    /// children of mainPlayer.
    /// </summary>
    void setScore() {
        if (setScoreOneTime){
            setScoreOneTime = false;
            if (PlayerPrefs.GetString("GameMode") == "VR") {
                GameObject mainPlayerVRParticle = GameObject.Find("EnvironmentVR/CardboardMain/Head/PlayerDeadParticle");
                mainPlayerVRParticle.GetComponent<ParticleSystem>().Play();
                GameObject.Find("EnvironmentVR/CardboardMain/Head/PlayerModel").SetActive(false);
            }
            else {
                GameObject mainPlayerDeadPrefab = mainPlayer.transform.Find("PlayerDeadParticle").gameObject;
                mainPlayerDeadPrefab.GetComponent<ParticleSystem>().Play();
                mainPlayer.transform.Find("PlayerModel").gameObject.SetActive(false);
            }
        
            // Sets every tracked enemy's Animator to state 3.
            stopAllEnemies();
            showFinalMenu();
            GameObject.Find("GameSounds").GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// The previous best is read before scoreSet overwrites it, so the menu shows the record as it
    /// was before this game.
    /// </summary>
    void showFinalMenu() {
        Debug.Log("*** Show Menu - One Time ***");
        string currentScore = "Current Score : " + totalScore;
        string prevBest = "Previous Best : " + PlayerPrefs.GetInt("PScore");

        if (PlayerPrefs.GetString("GameMode") == "VR") {
            vRMenu.SetActive(true);
            txtScoreCV.GetComponent<TextMesh>().text = currentScore;
            txtScorePV.GetComponent<TextMesh>().text = prevBest;
        }
        else {
            nonVRMenu.SetActive(true);
            txtScoreC.text = currentScore;
            txtScoreP.text = prevBest;
            btnNext.gameObject.SetActive(false);
            // Invoke calls by method name, so renaming nextButtonAfterSomeTime silently breaks the
            // delayed button.
            Invoke("nextButtonAfterSomeTime", 3.3f);
        }
        txtTotalKilled.enabled = false;
        txtLife.enabled = false;

        scoreSet();
    }

    void nextButtonAfterSomeTime()
    {
        if (PlayerPrefs.GetString("GameMode") == "VR")
        {
            btnNextV.GetComponent<Renderer>().enabled = true;
        }
        else {
            btnNext.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Stores the current score as the best only when it beats the old one; a tie leaves the record
    /// unchanged.
    /// </summary>
    void scoreSet() {
        int prevScore = PlayerPrefs.GetInt("PScore");
        if (prevScore < totalScore) {
            PlayerPrefs.SetInt("PScore", totalScore);
        }
    }


    void stopAllEnemies() {
        foreach (GameObject enemyParent in arrEnemies)
        {
            GameObject enemyPrefab = enemyParent.transform.GetChild(0).gameObject;
            enemyPrefab.GetComponent<Animator>().SetInteger("enemyState", 3);
        }
    }
}
