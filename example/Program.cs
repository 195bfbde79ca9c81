/*
 * Builds one scene in code from the game's scripts, then plays it one frame per line of standard
 * input and prints the scene's readings after each frame. Build wires the components by hand as an
 * inspector would, turns the bullet, missile and player into prefabs kept out of the scene, and
 * instantiates the player once. Step holds the given keys for one 1/60 s frame, and State gathers
 * positions and script fields into one line. Main runs the edit-mode pass once before play and
 * disposes the material cache when input ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

// The host's part: one scene built from the scripts, with their inspector fields set in code.
// Along x: the start at 0, stairs at 5 (entered by jumping), spikes at 9, the moving platform between
// stops at 11.5 and 16.5, the enemy at 24, the turret at 32, the snapped block at 40 and the wheel at 45.
public class Level
{
    /// <summary>
    /// Layer 8 is given only to the player, so the masks built from it (1 &lt;&lt; 8 = 256) let the
    /// enemy's and turret's 2D queries see the player and nothing else.
    /// </summary>
    public const int PlayerLayer = 8;
    public GameObject camera, playerPrefab, bulletPrefab, missilePrefab, enemy, turret, platform, block, wheel;
    public MaterialFactory materials = new MaterialFactory();

    /// <summary>
    /// Looked up by tag on every read rather than stored, because the tagged object can be
    /// destroyed and replaced during play; it is null when no object tagged Player is in the scene.
    /// </summary>
    public GameObject player => GameObject.FindGameObjectWithTag("Player");
    /// <summary>
    /// The wheel Renderer's material, from which State and the tests read _MotionAmount.
    /// </summary>
    public Material wheelMaterial => wheel.GetComponent<Renderer>().material;

    public static Level Build()
    {
        // The scene, physics contacts, held keys and time scale are static, so Reset must come
        // first or a new build would inherit an earlier one's objects; each test builds its own
        // level this way.
        Engine.Reset();
        var level = new Level();
        level.camera = new GameObject("Main Camera") { tag = "MainCamera" };
        level.camera.transform.position = new Vector3(0, 0, -10);
        level.camera.AddComponent<Camera>().backgroundColor = new Color32(81, 81, 81, 0);
        level.camera.AddComponent<CameraController>();
        // State and the tests find these two sliders by name, so the names must stay as they are.
        new GameObject("HealthBar").AddComponent<Slider>();
        new GameObject("StaminaBar").AddComponent<Slider>();

        // The bullet and missile are built in the scene and then taken out of it by Prefab, so
        // they get no Start or Update until copied; gravity scale 0 keeps their copies flying
        // level.
        level.bulletPrefab = Engine.Prefab(Body(Box("Bullet", "Bullet", 0, 0, 0.2f, 0.2f), 0));
        level.bulletPrefab.AddComponent<PlayerBulletController>();
        level.missilePrefab = Engine.Prefab(Body(Box("Missile", "Untagged", 0, 0, 0.2f, 0.2f), 0));
        level.missilePrefab.AddComponent<EnemyMissile>().damage = 10;

        // A unit box centred at y 0.5 rests exactly on the ground, whose top is at y 0.
        var player = Body(Box("Player", "Player", 0, 0.5f, 1, 1), 1);
        player.layer = PlayerLayer;
        var movement = player.AddComponent<PlayerMovementController>();
        movement.speed = 3;
        var health = player.AddComponent<HealthController>();
        // These links between the player's components are set on the object that becomes the
        // prefab; Engine.Copy points them at each copy's own components, which the respawn test
        // checks.
        movement.tc = player.AddComponent<TimeController>();
        movement.tc.hc = health;
        var weapon = player.AddComponent<WeaponController>();
        weapon.haveGun = true;
        weapon.pmc = movement;
        // One transform serves as both the weapon position and the player rotation.
        weapon.weaponPosition = weapon.playerRotation = player.transform;
        weapon.bulletPrefab = level.bulletPrefab;
        weapon.shootSpeed = 5;
        level.playerPrefab = Engine.Prefab(player);
        new GameObject("SceneController").AddComponent<SceneController>().playerPrefab = level.playerPrefab;
        UnityEngine.Object.Instantiate(level.playerPrefab);

        // Centre 22.5 and width 57 span x -6 to 51, under both walls (x -6 to -5 and 50 to 51).
        Box("Ground", "Ground", 22.5f, -0.5f, 57, 1);
        Box("Wall", "Untagged", -5.5f, 5, 1, 10);
        Box("Wall", "Untagged", 50.5f, 5, 1, 10);
        // A trigger from y 1.2 to 5.2, so its bottom sits above the standing player's top at y 1.
        Box("Stairs", "Stairs", 5, 3.2f, 2, 4, true);
        // The spikes span x 8.75 to 9.25 and y 0 to 0.3, and are solid, not a trigger.
        Box("Spikes", "Untagged", 9, 0.15f, 0.5f, 0.3f).AddComponent<SpikesController>().damage = 10;
        level.platform = Box("Platform", "Ground", 14, 0.1f, 2, 0.2f);
        // Kinematic, so the physics step neither moves it by gravity nor pushes it out of other
        // boxes; its script moves it.
        level.platform.AddComponent<Rigidbody2D>().isKinematic = true;
        level.platform.AddComponent<MovingPlatformController>();
        // Two trigger posts either side of the platform, which starts between them at x 13 to 15.
        Box("Stop", "PlatfromStop", 11.5f, 1, 0.2f, 2, true);
        Box("Stop", "PlatfromStop", 16.5f, 1, 0.2f, 2, true);

        // The enemy walks along its local -x and fires along its local +x: a negative speed makes it
        // walk toward the side it fires at, and isRigt -1 turns it to face the start.
        level.enemy = Box("Enemy", "Enemy", 24, 0.5f, 1, 1);
        var enemy = level.enemy.AddComponent<EnemyController>();
        enemy.playerMask = 1 << PlayerLayer;
        enemy.missile = level.missilePrefab;
        // ShootPoint sits 0.8 along local +x, just past the enemy's half-width of 0.5;
        // BackDetector sits 2 along local -x.
        enemy.shootPoint = Child(level.enemy, "ShootPoint", 0.8f);
        enemy.backDetector = Child(level.enemy, "BackDetector", -2);
        enemy.detectionRadius = 5;
        enemy.AproachDistance = 2;
        enemy.speed = -0.5f;
        enemy.isRigt = -1;
        level.enemy.AddComponent<EnemyHealthController>().cc = level.camera.GetComponent<CameraController>();

        level.turret = Box("Turret", "Untagged", 32, 0.5f, 1, 1);
        // The transform setter normalizes (0, 180, 0, 0) to (0, 1, 0, 0), a half turn about y,
        // which points the turret's local +x toward the start, so its ShootPoint lands at x 31.2.
        level.turret.transform.rotation = new Quaternion(0, 180, 0, 0);
        var turret = level.turret.AddComponent<TurretController>();
        turret.playerMask = 1 << PlayerLayer;
        turret.missile = level.missilePrefab;
        turret.shootPoint = Child(level.turret, "ShootPoint", 0.8f);
        turret.detectionRadius = 4;

        level.block = new GameObject("Block");
        // Placed off the 0.5 grid and at z 5; the grid-snap test expects (40.5, 2.5, 0) after the
        // edit-mode pass.
        level.block.transform.position = new Vector3(40.3f, 2.7f, 5);
        level.block.AddComponent<EditModeGridSnap>().snapValue = 0.5f;

        level.wheel = new GameObject("Wheel");
        level.wheel.transform.position = new Vector3(45, 3, 0);
        level.wheel.AddComponent<Rigidbody>();
        var wheelRenderer = level.wheel.AddComponent<Renderer>();
        // The shader must be loaded before the material cache is asked for it: the cache test
        // shows Get throws for a shader never loaded.
        Shader.Load("Hidden/Motion Amount");
        wheelRenderer.material = level.materials.Get("Hidden/Motion Amount");
        var wheel = level.wheel.AddComponent<ExampleWheelController>();
        wheel.acceleration = 100;
        wheel.motionVectorRenderer = wheelRenderer;
        return level;
    }

    static GameObject Box(string name, string tag, float x, float y, float width, float height, bool trigger = false)
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.position = new Vector3(x, y, 0);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Body(GameObject box, float gravityScale)
    {
        box.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        return box;
    }

    static Transform Child(GameObject parent, string name, float x)
    {
        var child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, 0, 0);
        return child;
    }

    // One frame of 1/60 s with these keys held.
    public static void Step(params KeyCode[] keys)
    {
        // Hold moves the previous keys aside, so a key held in two Steps in a row reads as pressed
        // down only in the first.
        Input.Hold(keys);
        Engine.Frame(1 / 60f);
    }

    public string State(int frame)
    {
        // One line per frame: the frame number, then readings joined by " | "; the player and
        // enemy can be destroyed, so each is tested for truth before its components are read.
        var parts = new List<string> { $"#{frame}" };
        var p = player;
        if (p)
        {
            var movement = p.GetComponent<PlayerMovementController>();
            parts.Add($"player {p.transform.position} isGrounded {movement.isGrounded} inStair {movement.inStair} isLeft {movement.isLeft}");
            parts.Add($"health {p.GetComponent<HealthController>().health:0.##} stamina {p.GetComponent<TimeController>().Stamina:0.00}");
        }
        else parts.Add("player gone");
        parts.Add($"HealthBar {Bar("HealthBar"):0.##} StaminaBar {Bar("StaminaBar"):0.00} timeScale {Time.timeScale}");
        parts.Add($"camera {camera.transform.position} isShakcing {camera.GetComponent<CameraController>().isShakcing} background {camera.GetComponent<Camera>().backgroundColor}");
        parts.Add(enemy ? $"enemy {enemy.transform.position} health {enemy.GetComponent<EnemyHealthController>().health}" : "enemy gone");
        // The player counts as riding while the platform is its transform's parent; the leading p
        // && covers a missing player.
        parts.Add($"platform {platform.transform.position} rides {p && p.transform.parent == platform.transform}");
        parts.Add($"missiles {Count<EnemyMissile>()} bullets {Count<PlayerBulletController>()}");
        parts.Add($"block {block.transform.position}");
        parts.Add($"wheel {wheel.GetComponent<Rigidbody>().angularVelocity.x:0.00} _MotionAmount {wheelMaterial.GetFloat(Shader.PropertyToID("_MotionAmount")):0.000}");
        return string.Join(" | ", parts);
    }

    static float Bar(string name) => GameObject.Find(name).GetComponent<Slider>().value;
    /// <summary>
    /// Counts scene objects that carry a T; prefabs were taken out of the scene and destroyed
    /// objects leave it, so neither is counted.
    /// </summary>
    static int Count<T>() where T : Component => Engine.scene.Count(g => g.GetComponent<T>());
}

static class Program
{
    static void Main()
    {
        var level = Level.Build();
        // One edit-mode pass before the first frame: ExecuteInEditMode scripts get an Update and
        // every component its OnDrawGizmos.
        Engine.EditMode();
        var names = Enum.GetNames<KeyCode>();
        string line;
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            var keys = new List<KeyCode>();
            // Each input line is one frame; words must match KeyCode names exactly, case included,
            // an unknown word is reported and skipped, and an empty line plays a frame with no
            // keys.
            foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                if (names.Contains(word)) keys.Add(Enum.Parse<KeyCode>(word));
                else Console.WriteLine($"unknown key: {word}");
            Level.Step(keys.ToArray());
            Console.WriteLine(level.State(frame));
        }
        // Runs once standard input ends.
        level.materials.Dispose();
    }
}
