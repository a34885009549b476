/*
 * Drives the 3D and AR game scenes through Program.Run and checks spawning, enemy walking and
 * hits, kills by click or jump, and the end of a round. Each test opens a scene through Play.open,
 * then puts enemies at known spots with Play.place so that aim and reach decide the outcome, and
 * reads score and health back from PlayerPrefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 1 to 4: a round in 3D and AR.</summary>
public class RoundTests
{
    [Fact]
    public void FirstFrameSpawnsAWaveOfSevenEachAloneUnderAnEmptyParent()
    {
        open("3D");
        EnemyScript[] wave = Object.FindObjectsOfType<EnemyScript>();
        Assert.Equal(7, wave.Length);
        foreach (EnemyScript enemy in wave)
        {
            GameObject parent = enemy.transform.parent.gameObject;
            // The parent's transforms must be exactly its own followed by the enemy's subtree, so
            // the enemy is its only child.
            Assert.Equal(enemy.gameObject.GetComponentsInChildren<Transform>().Prepend(parent.transform), parent.GetComponentsInChildren<Transform>());
            Assert.Single(parent.GetComponents<Component>());
        }
    }

    [Theory]
    [InlineData(10, 0, 1)]
    [InlineData(30, -1, 0)]
    [InlineData(50, 1, 0)]
    [InlineData(70, 0, -1)]
    public void ANewEnemyComesFromTheSideOfTheScoreBand(int score, int sideX, int sideZ)
    {
        open("3D");
        PlayerPrefs.SetInt("score", score);
        // One enemy stands at (0, 8), where the click aims, and the rest far away; Except then
        // isolates the single enemy spawned after that kill.
        EnemyScript[] before = place(far, (0, 8));
        Program.Run("click");
        Program.Run("wait 0.05");
        EnemyScript added = Object.FindObjectsOfType<EnemyScript>().Except(before).Single();
        // The dot product with the side vector must reach 19; for score 30 the side is (-1, 0), so
        // x must be -19 or less.
        Assert.True(added.transform.position.x * sideX + added.transform.position.z * sideZ >= 19);
    }

    [Fact]
    public void EnemiesWalkUpAndHitOncePerTwoSecondsTogether()
    {
        open("3D");
        EnemyScript[] wave = place((0, 6));
        Program.Run("wait 0.5");
        Assert.True(wave[0].transform.position.z < 5);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerHealth"));
        Program.Run("wait 1");
        // By 1.5 s one hit has landed, taking 20 health even though all seven enemies attack
        // together.
        Assert.Equal(80, PlayerPrefs.GetInt("PlayerHealth"));
        Text life = GameObject.Find("Canvas/txtLife").GetComponent<Text>();
        Assert.Equal(("||||||||||", Color.yellow), (life.text, life.color));
        Program.Run("wait 1");
        // No hit lands between 1.5 and 2.5 s and the next one comes by 3.5 s, so hits come two
        // seconds apart.
        Assert.Equal(80, PlayerPrefs.GetInt("PlayerHealth"));
        Program.Run("wait 1");
        Assert.Equal(60, PlayerPrefs.GetInt("PlayerHealth"));
        Program.Run("wait 2");
        // Ten bars at 80 health and five here fit one bar per 8 health, which is 40 after a third
        // hit near 5 s.
        Assert.Equal(("|||||", Color.red), (life.text, life.color));
    }

    [Fact]
    public void ClickKillsTheEnemyAtTheScreenCentreOnly()
    {
        open("3D");
        EnemyScript[] wave = place(far);
        Program.Run("click");
        Program.Run("wait 0.05");
        Assert.Equal(0, PlayerPrefs.GetInt("score"));

        place(far, (0, 8));
        Program.Run("click");
        Program.Run("wait 0.05");
        Assert.Equal("deadenemy", wave[0].tag);
        Assert.Equal("Enemies Killed : 1", text("Canvas/txtTotalKilled"));
        Assert.True(wave[0].transform.Find("ParticleBurst").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0.1f, wave[0].transform.parent.localScale.x);
        // One enemy died yet seven are still live, so a replacement has spawned.
        Assert.Equal(7, Object.FindObjectsOfType<EnemyScript>().Count(e => e.tag == "enemy"));
        Program.Run("wait 2.1");
        // Unity's bool conversion is false once the object is destroyed, so the dead enemy is gone
        // about two seconds after the kill.
        Assert.False(wave[0]);
    }

    [Fact]
    public void JumpInArKillsAnEnemyOnAnOffsetRay()
    {
        open("AR");
        // The only close enemy stands 1.3 units off the centre line at (1.3, 8).
        EnemyScript[] wave = place(far, (1.3f, 8));
        Program.Run("jump");
        Assert.Equal("deadenemy", wave[0].tag);
        Assert.Equal(1, PlayerPrefs.GetInt("score"));
    }

    [Fact]
    public void RoundEndsAtHealthZeroKeepsTheBestAndNextStartsANewRound()
    {
        PlayerPrefs.SetInt("PScore", 0);
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        open("3D");
        // The enemy at (0, 8) is clicked for score 1, while the others wait within reach to drain
        // health.
        place(reach, (0, 8));
        Program.Run("click");
        Program.Run("wait 8.5");

        GameObject player = GameObject.FindGameObjectWithTag("PlayerDead");
        Assert.Contains("Game Over", log.ToString());
        Assert.True(player.transform.Find("PlayerDeadParticle").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(player.transform.Find("PlayerModel").gameObject.activeSelf);
        Assert.All(Object.FindObjectsOfType<EnemyScript>().Where(e => e.tag == "enemy"),
            e => Assert.Equal(3, e.GetComponent<Animator>().GetInteger("enemyState")));
        Assert.False(GameObject.Find("GameSounds").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Current Score : 1", text("Canvas/nonVRMenu/txtScoreC"));
        Assert.Equal("Previous Best : 0", text("Canvas/nonVRMenu/txtScoreP"));
        Assert.Equal(1, PlayerPrefs.GetInt("PScore"));
        // The next button is absent at death and only present 3.3 s later.
        Assert.Null(GameObject.Find("Canvas/nonVRMenu/btnNext"));
        Program.Run("wait 3.3");
        Assert.NotNull(GameObject.Find("Canvas/nonVRMenu/btnNext"));

        Program.Run("next");
        Program.Run("wait 0.02");
        Assert.Equal(0, PlayerPrefs.GetInt("score"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("mainplayer"));
        place(reach);
        Program.Run("wait 8.5");
        // The second round scores 0, so the best stays 1 and is shown as the previous best.
        Assert.Equal("Current Score : 0", text("Canvas/nonVRMenu/txtScoreC"));
        Assert.Equal("Previous Best : 1", text("Canvas/nonVRMenu/txtScoreP"));
        Assert.Equal(1, PlayerPrefs.GetInt("PScore"));
    }
}
