// The host's scenes, built in code as they would be laid out in the editor. Clips are
// placeholders with a name and a length; the hit effect is an empty object.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders are registered with the engine by index: 0 is the story and 3 the fight.
/// Engine.Load runs the builder for an index, and any other index builds nothing.
/// </summary>
public static class Scenes
{
    /// <summary>Starts afresh: registers the scenes, stores the level choice and loads that scene.</summary>
    public static void Start(int index)
    {
        // Reset must come first: it clears PlayerPrefs, so a levelSelected set before it would be
        // lost.
        Engine.Reset();
        Engine.scenes[0] = Story;
        Engine.scenes[3] = Fight;
        PlayerPrefs.SetInt("levelSelected", 1);
        // Load builds the scene and sends Awake; Start and Update wait for the first Step.
        Engine.Load(index);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name) { tag = tag };
        // Without a parent the object is a root, and Engine.Load destroys roots on the next scene
        // load unless they were kept.
        go.transform.parent = parent?.transform;
        // This is set after parenting, so the offsets are measured in the parent's space.
        go.transform.localPosition = new Vector3(x, y, z);
        // Scripts on an inactive object get no Awake until it becomes active and a Step runs.
        go.SetActive(active);
        return go;
    }

    /// <summary>A trigger sphere with a HitManager: a player's hand or foot, or an enemy's fist.</summary>
    static void Limb(string name, GameObject parent, float x, float y, float z, string tag = "Untagged", bool enabled = false)
    {
        GameObject limb = Make(name, parent, x, y, z, tag);
        SphereCollider sphere = limb.AddComponent<SphereCollider>();
        sphere.radius = 0.3f;
        sphere.isTrigger = true;
        // Player limbs start off and enemy fists start on. A trigger event needs both colliders
        // enabled and one of them a trigger.
        sphere.enabled = enabled;
        limb.AddComponent<HitManager>();
    }

    static AnimationClip Clip(Animation animation, string name, float length)
    {
        AnimationClip clip = new AnimationClip(name, length);
        // The clip is stored under its own name, so Play and CrossFade with that name find it.
        animation.AddClip(clip, name);
        return clip;
    }

    /// <summary>
    /// Both scenes end by building the same music and sound managers.
    /// </summary>
    static void Managers()
    {
        GameObject music = Make("MusicManager");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>().songs = new[] { new AudioClip("Song1", 20), new AudioClip("Song2", 25), new AudioClip("Song3", 30) };
        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager manager = sound.AddComponent<SoundManager>();
        manager.soundToPlay = new AudioClip("Click", 0.2f);
        manager.fenceClip = new AudioClip("FenceCrash", 1.5f);
        manager.healthClip = new AudioClip("HealthUp", 0.8f);
    }

    static void Story()
    {
        Make("FadeManager").AddComponent<FadeManager>();
        GameObject story = Make("StoryManager");
        // Range(1, 4) gives 1 to 4: Page1 to Page4, all under StoryManager and inactive.
        GameObject[] pages = Enumerable.Range(1, 4).Select(n => Make("Page" + n, story, active: false)).ToArray();
        foreach (GameObject page in pages)
        {
            // Alpha starts at 0, so a first fade-in rises from fully transparent.
            page.AddComponent<CanvasGroup>().alpha = 0;
        }
        StoryManager manager = story.AddComponent<StoryManager>();
        (manager.one, manager.two, manager.three, manager.four) = (pages[0], pages[1], pages[2], pages[3]);
        Managers();
    }

    static void Fight()
    {
        GameObject scripts = Make("ScriptManager");
        PlayerController controller = scripts.AddComponent<PlayerController>();
        GameLogic logic = scripts.AddComponent<GameLogic>();
        scripts.AddComponent<AudioSource>();
        scripts.AddComponent<Test>();
        // Two yaws, 0 and 90, match the yaws of the two levels built below.
        logic.yAngle = new[] { 0f, 90f };
        logic.punchClips = new[] { new AudioClip("Punch1", 0.3f), new AudioClip("Punch2", 0.3f) };
        logic.dieClip = new[] { new AudioClip("Die1", 1), new AudioClip("Die2", 1) };

        // One Player object is shared by the controller and the game logic.
        GameObject player = controller.player = logic.player = Make("Player");
        Animation animation = player.AddComponent<Animation>();
        controller.idleClip = Clip(animation, "idle", 2);
        controller.runningClip = Clip(animation, "running", 0.8f);
        controller.strafeClip = Clip(animation, "strafe", 0.8f);
        controller.hitClip = Clip(animation, "hit", 0.5f);
        controller.punchingClip = new[] { Clip(animation, "punch1", 0.6f), Clip(animation, "punch2", 0.7f), Clip(animation, "punch3", 0.8f) };
        controller.kickingClip = new[] { Clip(animation, "kick1", 0.8f), Clip(animation, "kick2", 0.9f), Clip(animation, "kick3", 1) };
        controller.deathAnimation = new[] { Clip(animation, "death1", 2), Clip(animation, "death2", 2.5f) };
        // Hands are tagged Arm and feet Leg, and all four start with their spheres off.
        Limb("LeftHand", player, -0.3f, 1.2f, 0.3f, "Arm");
        Limb("RightHand", player, 0.3f, 1.2f, 0.8f, "Arm");
        Limb("LeftFoot", player, -0.2f, 0.3f, 0.2f, "Leg");
        Limb("RightFoot", player, 0.2f, 0.8f, 0.9f, "Leg");
        // A capsule, not a sphere: the player's limb spheres are all turned off after each move.
        Make("PlayerHitCollider", player, 0, 1, 0).AddComponent<CapsuleCollider>().radius = 0.4f;
        // A hidden arrow sits 2.5 above the player; its controller turns it toward Target once one
        // is set.
        logic.arrow = Make("Arrow", player, 0, 2.5f, 0, active: false);
        logic.arrow.AddComponent<LookAtTargetController>();

        logic.levelsContainer = Make("Levels");
        Level(logic.levelsContainer, 1, 0, "Enemy1", "Enemy2");
        // Level 1 holds two enemies at yaw 0, and level 2 holds one enemy at yaw 90.
        Level(logic.levelsContainer, 2, 90, "Enemy3");

        // The MainCamera tag is what Camera.main looks for.
        logic.mainCamera = Make("Main Camera", null, 0, 5, -10, "MainCamera");
        logic.mainCamera.AddComponent<Camera>();
        logic.mainCamera.AddComponent<SmoothFollow>().target = player.transform;
        logic.mainCamera.AddComponent<Damager>().Shot = new AudioClip("Shot", 0.3f);

        // This is a solid sphere, not a trigger, which Physics.Raycast can return while it is
        // enabled and active. It has 20 health and is not flagged as an enemy.
        GameObject target = Make("Target", null, 3, 1, 8, "Enemy");
        target.AddComponent<SphereCollider>();
        target.AddComponent<EnemyHealth>().Health = 20;
        Clip(target.AddComponent<Animation>(), "Idle", 1);
        // This is the same Animation as the line above, fetched back to add its second clip.
        Clip(target.GetComponent<Animation>(), "Death", 2);

        controller.healthBar = Make("HealthSlider").AddComponent<Slider>();
        // These are plain objects with no components.
        controller.UIElements = new[] { Make("Joystick"), Make("PunchButton"), Make("KickButton") };
        controller.hitEffect = Make("HitEffect");
        Managers();
    }

    /// <summary>Level_N, turned to the level's yaw: its spawn point, enemies 1.6 ahead, a fence and a camera.</summary>
    static void Level(GameObject levels, int number, float yaw, params string[] enemies)
    {
        // Level N sits at x = 10(N - 1), so level 2 is at 10. It starts inactive, so its enemies'
        // scripts wake only once something activates it.
        GameObject level = Make("Level_" + number, levels, 10 * (number - 1), active: false);
        // The yaw turns the children's offsets with it. At 90, an enemy's local (0, 0, 1.6) lies
        // 1.6 along world x from the level's origin.
        level.transform.localEulerAngles = new Vector3(0, yaw, 0);
        Make("SpawnPoint", level);
        GameObject container = Make("Enemies", level);
        for (int i = 0; i < enemies.Length; i++)
        {
            // Enemies are 3 apart along the level's x.
            GameObject enemy = Make(enemies[i], container, 3 * i, 0, 1.6f);
            enemy.AddComponent<EnemyController>();
            enemy.AddComponent<EnemyHealth>().isEnemy = true;
            GameObject bar = Make("HealthBar", enemy, 0, 2.2f, 0, active: false);
            // The bar's slider starts hidden, and HealthBar copies EnemyHealth.Health into it each
            // frame.
            enemy.AddComponent<HealthBar>().HealthbarPrefab = bar.AddComponent<Slider>();
            Make("HitCollider", enemy, 0, 1, 0).AddComponent<SphereCollider>().radius = 0.6f;
            // The fist's sphere starts on, unlike the player's limbs.
            Limb("Fist", enemy, 0, 1.2f, -0.5f, enabled: true);
        }
        GameObject objects = Make("LevelObjects", level);
        Make("Rock", objects, -3, 0, 6);
        Make("Fence", objects, 0, 0, 15, "Fence");
        // This camera is untagged and inactive, so Camera.main keeps finding the main camera.
        Make("Camera", level, 0, 3, 20, active: false).AddComponent<Camera>();
    }
}
