/*
 * Drives the game scripts through the static Engine: each test starts a scene, advances simulated
 * time with Wait, presses inputs or calls script methods, then checks transforms, component state
 * and the lines Engine writes to the log. Engine state is shared, so tests run one at a time and
 * each test instance points Engine.log at its own list, which Count then searches by substring.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Engine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly List<string> log = new();

    /// <summary>
    /// xUnit makes a new instance per test, so every test starts with an empty log.
    /// </summary>
    public JobTests() => Engine.log = log.Add;

    /// <summary>
    /// Passes when the two points are under 0.01 apart; on failure the actual vector is the
    /// message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, actual.ToString());

    /// <summary>
    /// Compares the forward vector with the unit direction to the point; a dot product above 0.999
    /// allows about 2.6 degrees of error.
    /// </summary>
    static void LooksAt(Transform eye, Vector3 point) => Assert.True(Vector3.Dot(eye.forward, (point - eye.position) / (point - eye.position).magnitude) > 0.999f);

    static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    static GameLogic Logic => Get<GameLogic>("ScriptManager");

    /// <summary>
    /// The level pref is written after Scenes.Start but before any simulated time runs, so it is
    /// already set once the 0.04 s pass.
    /// </summary>
    static PlayerController Fight(int level = 1)
    {
        Scenes.Start(3);
        PlayerPrefs.SetInt("levelSelected", level);
        Wait(0.04);
        return Get<PlayerController>("ScriptManager");
    }

    /// <summary>
    /// Substring match, so "sound Song1" also counts lines like "MusicManager sound Song1".
    /// </summary>
    int Count(string text) => log.Count(line => line.Contains(text));

    [Fact]
    public void Story()
    {
        Scenes.Start(0);
        StoryManager story = Get<StoryManager>("StoryManager");
        GameObject[] pages = { story.one, story.two, story.three, story.four };
        System.Action[] buttons = { story.FirstButtonClicked, story.SecondButtonClicked, story.ThirdButtonClicked, story.FourthButtonClicked };
        Wait(1.1);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(1, pages[i].GetComponent<CanvasGroup>().alpha);
            buttons[i]();
            // The total time is 1.1 + 3 × 2.1 + 0.9 = 8.3 s before the check at 308, then 8.5 s
            // when ScriptManager must exist.
            Wait(i < 3 ? 2.1 : 0.9);
            // For the fourth page the condition is false whatever activeSelf is, so only the first
            // three pages must be hidden.
            Assert.False(pages[i].activeSelf && i < 3);
        }
        Assert.Equal(0, Count("scene 3"));
        Wait(0.2);
        Assert.NotNull(GameObject.Find("ScriptManager"));
    }

    [Fact]
    public void LevelStart()
    {
        Transform body = Fight(2).player.transform;
        Assert.True(Engine.Find("Level_2").activeSelf);
        Near(new Vector3(10, 0, 0), body.position);
        Assert.Equal(90, body.eulerAngles.y, 3);
        Fight(3);
        // The log is not cleared between the two Fight calls, so this counts lines from both
        // levels.
        Assert.Equal(2, Count("NullReferenceException"));
    }

    [Fact]
    public void Walking()
    {
        PlayerController player = Fight();
        Transform body = player.player.transform;
        body.localEulerAngles = new Vector3(20, 180, 10);
        player.isRunning = true;
        player.yValue = 1;
        Wait(0.5);
        // After 0.5 s of running with yaw 180, the body is 2 units along −z. The roll and pitch
        // set above must be gone.
        Near(new Vector3(0, 0, -2), body.position);
        Near(new Vector3(0, 180, 0), body.eulerAngles);
        Assert.True(body.GetComponent<Animation>().IsPlaying("running"));
        player.yValue = -1;
        Wait(1.2);
        // Running with yValue −1 for 1.2 s takes z from −2 to −1.6.
        Assert.Equal(-1.6, body.position.z, 2);
        player.xValue = 1;
        Wait(0.2);
        Assert.Equal(210, body.eulerAngles.y, 2);
        Assert.True(body.GetComponent<Animation>().IsPlaying("strafe"));
    }

    [Fact]
    public void CameraFollow()
    {
        Transform body = Fight().player.transform, camera = Engine.Find("Main Camera").transform;
        body.localEulerAngles = new Vector3(0, 90, 0);
        Wait(0.02);
        // One frame after the body turns to yaw 90, the camera must be partway round, not at 0 or
        // 90 yet.
        Assert.InRange(camera.eulerAngles.y, 1, 89);
        Wait(5);
        // After 5 s the camera sits 10 units behind and 5 above a body that faces +x from the
        // origin.
        Near(new Vector3(-10, 5, 0), camera.position);
        LooksAt(camera, body.position);
    }

    [Fact]
    public void PunchAndKick()
    {
        PlayerController player = Fight();
        SphereCollider[] limbs = player.player.GetComponentsInChildren<SphereCollider>();
        player.Punch();
        player.Kick();
        // Kick during a punch changes nothing: only the colliders tagged Arm are on.
        Assert.All(limbs, limb => Assert.Equal(limb.CompareTag("Arm"), limb.enabled));
        Wait(0.5);
        Assert.Equal(1, Count("Player clip punch"));
        Assert.False(player.isIdle || player.isKicking);
        Wait(0.35);
        Assert.All(limbs, limb => Assert.False(limb.enabled));
        player.Kick();
        player.Punch();
        // Punch during a kick is ignored, and only Leg colliders are on.
        Assert.False(player.isPunching);
        Assert.All(limbs, limb => Assert.Equal(limb.CompareTag("Leg"), limb.enabled));
        Wait(1.05);
        Assert.True(player.isIdle);
        Assert.All(limbs, limb => Assert.False(limb.enabled));
    }

    [Fact]
    public void MeleeHits()
    {
        // Enemy1's fist touches its own HitCollider, the punching hand that fist too, and the other
        // hand the player's PlayerHitCollider: none of these is a hit.
        PlayerController player = Fight();
        EnemyController enemy = Get<EnemyController>("Enemy1");
        Assert.Equal(100, enemy.health);
        player.Punch();
        Wait(0.02);
        // The first effect is destroyed at once, so the check at 398 can only see one spawned by
        // the enemy's hit.
        Object.DestroyImmediate(Engine.Find("HitEffect(Clone)"));
        Assert.Null(Engine.Find("HitEffect(Clone)"));
        Assert.InRange(enemy.health, 97, 99);
        Wait(1);
        Assert.Equal(100, player.health);
        player.yValue = 1;
        Wait(0.2);
        Assert.InRange(player.health, 97, 99);
        Assert.Equal(1, Count("Player clip hit"));
        Assert.NotNull(Engine.Find("HitEffect(Clone)"));
        Wait(0.4);
        Assert.Null(Engine.Find("HitEffect(Clone)"));
        enemy.health = 1;
        // With one health left, a single hit takes the count from two enemies (see 446) to one.
        enemy.ApplyDamage();
        Wait(0.02);
        Assert.Equal(1, Logic.IsEnemyZero());
    }

    [Fact]
    public void HealthDisplay()
    {
        PlayerController player = Fight();
        player.health = 42;
        Get<EnemyController>("Enemy2").health = 55;
        Logic.EnableHealthBars();
        Wait(0.04);
        Assert.Equal(42, player.healthBar.value);
        UnityEngine.UI.Slider bar = Get<HealthBar>("Enemy2").HealthbarPrefab;
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(55, bar.value);
        Logic.DisableHealthBars();
        Assert.False(bar.gameObject.activeSelf);
    }

    [Fact]
    public void Losing()
    {
        PlayerController player = Fight();
        player.health = 1;
        player.yValue = 1;
        Wait(0.2);
        Assert.Equal(1, Count("Player clip death"));
        float z = player.player.transform.position.z;
        player.ApplyDamage();
        player.Punch();
        Wait(4.1);
        // Once dead the body no longer moves, although yValue is still 1.
        Assert.Equal(z, player.player.transform.position.z);
        Assert.False(player.health != 0 || player.isPunching);
        Assert.Equal(1, Count("sound Die"));
        Wait(0.5);
        // The scene-6 load is logged between 4.1 and 4.6 s after the fatal damage.
        Assert.Equal(1, Count("scene 6"));
    }

    [Fact]
    public void EnemiesLeftAndArrow()
    {
        Fight();
        Assert.Equal(2, Logic.IsEnemyZero());
        Logic.EnableArrow();
        Wait(0.02);
        Assert.True(Logic.arrow.activeSelf);
        LooksAt(Logic.arrow.transform, Engine.Find("Fence").transform.position);
        GameObject gate = new GameObject("Gate") { tag = "Fence" };
        gate.transform.parent = Engine.Find("LevelObjects").transform;
        // A second object tagged Fence under LevelObjects must become the arrow's target instead
        // of the original Fence.
        Logic.EnableArrow();
        Assert.Same(gate.transform, Logic.arrow.GetComponent<LookAtTargetController>().Target);
    }

    [Fact]
    public void Winning()
    {
        PlayerController player = Fight();
        player.yValue = 1;
        player.PlayKickAnimation();
        Assert.All(player.UIElements, element => Assert.False(element.activeSelf));
        // The kick that wins stops movement at once and leaves the player out of idle.
        Assert.False(player.yValue != 0 || player.isIdle);
        Assert.Equal(1, Count("SoundManager sound FenceCrash"));
        Wait(0.02);
        Assert.Equal(1, Count("Player clip kick1"));
        Assert.False(Engine.Find("Main Camera").activeSelf);
        Assert.True(Engine.Find("Camera").activeSelf);
        Wait(3.1);
        Assert.Equal(1, Count("scene 5"));
    }

    [Fact]
    public void HealthPickup()
    {
        PlayerController player = Fight();
        player.health = 50;
        player.healthPickedUp();
        // From 50 the pickup must land between 60 and 80.
        Assert.InRange(player.health, 60, 80);
        Assert.Equal(1, Count("SoundManager sound HealthUp"));
        player.health = 95;
        player.healthPickedUp();
        // From 95 the result is capped at 100.
        Assert.Equal(100, player.health);
    }

    [Fact]
    public void Shooting()
    {
        Fight();
        EnemyHealth target = Get<EnemyHealth>("Target");
        foreach (float x in new[] { 794f, 745, 745 })
        {
            // 794 finds Enemy2, not tagged Enemy; 745 the practice target.
            Input.mousePosition = new Vector3(x, x == 794 ? 442 : 516, 0);
            Engine.Press("Fire1");
            Wait(0.04);
        }
        // Three clicks give two Shot sounds, and the two shots at the target bring its health to
        // 0.
        Assert.Equal(2, Count("Main Camera sound Shot"));
        Assert.Equal(0, target.Health);
        Assert.True(target.GetComponent<Animation>().IsPlaying("Death"));
        Get<EnemyHealth>("Enemy1").GetDamage(30);
        Wait(0.02);
        // After one frame, Enemy1's health must still be 100 despite the call for 30 damage.
        Assert.Equal(100, Get<EnemyHealth>("Enemy1").Health);
    }

    [Fact]
    public void Music()
    {
        Scenes.Start(0);
        MusicManager music = Get<MusicManager>("MusicManager");
        // 20.02 s of playing must log Song1 twice.
        Wait(20.02);
        Assert.Equal(2, Count("sound Song1"));
        music.changeMusic();
        music.changeMusic();
        music.changeMusic();
        music.pauseMusic();
        Wait(25);
        // Five lines in all: the test expects the two Song1 plays and three changes, and nothing
        // during the 25 s pause.
        Assert.Equal(5, Count("MusicManager sound"));
        music.resumeMusic();
        Engine.Load(3);
        Wait(0.04);
        // After loading scene 3 the same manager is still present and logs one more Song1.
        Assert.Equal(3, Count("sound Song1"));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        // Removes the manager from Engine.objects at once, as the final assertion checks.
        Object.DestroyImmediate(music.gameObject);
        Assert.Null(Engine.Find("MusicManager"));
    }

    [Fact]
    public void SoundEffects()
    {
        Scenes.Start(0);
        SoundManager sounds = Get<SoundManager>("SoundManager");
        sounds.playSound();
        sounds.playFenceSound();
        sounds.PlayHealthSound();
        Assert.Same(sounds.healthClip, sounds.GetComponent<AudioSource>().clip);
        Assert.Equal(3, Count("SoundManager sound"));
        Engine.Load(3);
        // The same SoundManager instance must still be found after scene 3 loads.
        Assert.Same(sounds, Get<SoundManager>("SoundManager"));
        Object.DestroyImmediate(sounds.gameObject);
        Assert.Null(Engine.Find("SoundManager"));
    }

    [Fact]
    public void FencePush()
    {
        Fight(2);
        Transform fence = Engine.Find("Fence").transform;
        Vector3 start = fence.position;
        Engine.Press("Space");
        Wait(0.5);
        // Space must push the fence more than one unit along +x in 0.5 s, with z unchanged.
        Assert.True(fence.position.x - start.x > 1);
        Assert.Equal(start.z, fence.position.z, 3);
        Engine.Press("Space");
        Wait(0.02);
        // A second press after the push must not log any exception.
        Assert.Equal(0, Count("Exception"));
    }
}
