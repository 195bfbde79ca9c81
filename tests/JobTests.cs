/*
 * Runs these tests one at a time, since the scene, held keys and Time.timeScale are static and
 * each test's Level.Build resets them. xUnit makes a new JobTests instance per test, so the field
 * initializer gives every test a fresh scene. Tests move objects with Place, add prefab copies
 * with Spawn, and advance with Run or with one Engine.Frame of 1/30 s where a long frame must give
 * the same result as short ones. FiresEachCoolDown holds the check that the enemy and the turret
 * share.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene, holds keys for some frames and reads what the scripts computed.
public class JobTests
{
    const float Step = 3 / 60f; // the player's speed times one frame
    readonly Level level = Level.Build();
    /// <summary>
    /// Read through the tag each time, so after a respawn it is the new player.
    /// </summary>
    GameObject Player => level.player;
    T Of<T>() => Player.GetComponent<T>();
    CameraController Shake => level.camera.GetComponent<CameraController>();
    float MotionAmount => level.wheelMaterial.GetFloat(Shader.PropertyToID("_MotionAmount"));

    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++) Level.Step(keys);
    }

    static void Place(GameObject obj, float x, float y) => obj.transform.position = new Vector3(x, y, 0);

    static GameObject Spawn(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    [Fact]
    public void RunAndFace()
    {
        // Empty frames first, so every component's Start has run before any key is held.
        Run(2);
        Run(4, KeyCode.D);
        // Four frames at Step = 0.05 each put the player at x 0.2.
        Assert.Equal(4 * Step, Player.transform.position.x, 4);
        Assert.False(Of<PlayerMovementController>().isLeft);
        Run(1, KeyCode.A);
        // One frame left takes it back to 0.2 - 0.05 = 0.15, that is 3 * Step.
        Assert.Equal(3 * Step, Player.transform.position.x, 4);
        Assert.True(Of<PlayerMovementController>().isLeft);
    }

    [Fact]
    public void JumpRaisesGravityNearTheTopAndLands()
    {
        Run(2);
        Input.Hold(KeyCode.Space);
        Engine.Frame(1 / 30f); // a long frame gives the same impulse
        var rb = Of<Rigidbody2D>();
        // The test expects a vertical speed of 4 right after the jump frame, the same as at 1/60
        // s.
        Assert.Equal(4, rb.velocity.y, 3);
        bool raised = false;
        for (int i = 0; i < 60; i++)
        {
            Run(1);
            // Records whether gravityScale reached 4 in any of the 60 frames of flight.
            raised |= rb.gravityScale == 4;
        }
        Assert.True(raised);
        Assert.True(Of<PlayerMovementController>().isGrounded);
        Assert.Equal(1, rb.gravityScale);
        // Back on the ground, the unit box's centre rests at y 0.5.
        Assert.Equal(0.5f, Player.transform.position.y, 3);
    }

    [Fact]
    public void InTheAirNoJumpAndFasterRun()
    {
        Run(2);
        Run(2, KeyCode.Space);
        float vy = Of<Rigidbody2D>().velocity.y;
        Run(1);
        // Space pressed again in the air: the speed must keep falling, so no second jump happens.
        Run(1, KeyCode.Space);
        Assert.True(Of<Rigidbody2D>().velocity.y < vy);
        float x = Player.transform.position.x;
        Run(1, KeyCode.D);
        // One airborne frame of D moves Step / 0.5 = 0.1, twice the ground step.
        Assert.Equal(x + Step / 0.5f, Player.transform.position.x, 4);
    }

    [Fact]
    public void StairsHoldTheClimbAndLetGo()
    {
        // (5, 2) lies inside the stairs trigger, which spans x 4 to 6 and y 1.2 to 5.2.
        Place(Player, 5, 2);
        Run(1);
        var rb = Of<Rigidbody2D>();
        Assert.True(Of<PlayerMovementController>().inStair);
        Assert.Equal(0, rb.gravityScale);
        float y = Player.transform.position.y;
        Run(3, KeyCode.W);
        // Three W frames climb 3 * 0.05 = 0.15.
        Assert.Equal(y + 3 * Step, Player.transform.position.y, 4);
        Run(2, KeyCode.S);
        // Two S frames go back down 0.1, leaving y + 0.05.
        Assert.Equal(y + Step, Player.transform.position.y, 4);
        Run(1, KeyCode.Space);
        // A jump from the stairs adds 50 / 60, about 0.833, within one frame.
        Assert.Equal(y + Step + 50 / 60f, Player.transform.position.y, 4);
        // x 8 is past the stairs' right edge at 6.
        Place(Player, 8, 2);
        Run(1);
        Assert.False(Of<PlayerMovementController>().inStair);
        Assert.Equal(4, rb.gravityScale); // back to 1 on leaving, then raised while falling
    }

    [Fact]
    public void SlowTimeDrainsStaminaAndRestores()
    {
        Run(2);
        var tc = Of<TimeController>();
        var camera = level.camera.GetComponent<Camera>();
        // Ten frames with Mouse1 held.
        Run(10, KeyCode.Mouse1);
        Assert.Equal(0.5f, Time.timeScale);
        // The red channel of the camera background is 84/255 while slowed and back to 81/255, the
        // value set in Build, after release.
        Assert.Equal(84 / 255f, camera.backgroundColor.r, 4);
        Assert.Equal(1.9f, tc.Stamina, 3);
        Assert.Equal(1.91f, GameObject.Find("StaminaBar").GetComponent<Slider>().value, 3);
        Run(1, KeyCode.Mouse1, KeyCode.D);
        // At time scale 0.5 one frame of D still moves a full Step.
        Assert.Equal(Step, Player.transform.position.x, 4);
        Run(3);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(81 / 255f, camera.backgroundColor.r, 4);
        // Three frames after release: normal time, and stamina up from 1.9 to 1.92.
        Assert.Equal(1.92f, tc.Stamina, 3);
    }

    [Fact]
    public void HealthDrainsOnlyBelowZeroStamina()
    {
        Run(2);
        var tc = Of<TimeController>();
        // Stamina is set directly: at 0.5 five slowed frames leave health untouched; below zero
        // each of three frames costs staminaOverfloadDamage.
        tc.Stamina = 0.5f;
        Run(5, KeyCode.Mouse1);
        Assert.Equal(100, tc.hc.health);
        tc.Stamina = -0.5f;
        Run(3, KeyCode.Mouse1);
        Assert.Equal(100 - 3 * tc.staminaOverfloadDamage, tc.hc.health, 4);
    }

    [Fact]
    public void HealthBarFollowsAndBelowZeroDestroys()
    {
        Run(2);
        var bar = GameObject.Find("HealthBar").GetComponent<Slider>();
        var hc = Of<HealthController>();
        Assert.Equal(100, bar.maxValue);
        Assert.Equal(100, bar.value);
        // Health 0 leaves the HealthController alive and only -1 destroys it, so the limit lies
        // below zero, not at it.
        hc.health = 0;
        Run(1);
        Assert.True(hc);
        hc.health = -1;
        Run(1);
        Assert.False(hc);
    }

    [Fact]
    public void RespawnMakesAPlayerOfItsOwn()
    {
        Run(2);
        var old = Player;
        // Destroy outside a frame removes the player at once; the next frame brings a new one.
        Object.Destroy(old);
        Run(1);
        Assert.NotSame(old, Player);
        // The links set in Build point at the new player's own components, not the prefab's.
        Assert.Same(Of<HealthController>(), Of<TimeController>().hc);
        Assert.Same(Of<PlayerMovementController>(), Of<WeaponController>().pmc);
    }

    [Fact]
    public void CameraFollowsThenShakesAndReturns()
    {
        Place(Player, 3, 0.5f);
        Run(2);
        var home = level.camera.transform.position;
        // The camera sits at the player's x and y, at z -10.
        Assert.Equal(new Vector3(3, 0.5f, -10), home);
        Shake.isShakcing = true;
        Run(1);
        Assert.NotEqual(home, level.camera.transform.position);
        // The shaken camera stays within shakeAmount of its resting place.
        Assert.True((level.camera.transform.position - home).magnitude <= Shake.shakeAmount);
        // After 61 more frames the shake is over and the camera is back exactly where it rested.
        Run(61);
        Assert.False(Shake.isShakcing);
        Assert.Equal(home, level.camera.transform.position);
    }

    [Fact]
    public void ShootFiresAheadOnTheFacingSide()
    {
        Run(2);
        Input.Hold(KeyCode.Mouse0);
        Engine.Frame(1 / 30f);
        var bullet = Of<WeaponController>().bulletShooted;
        // The bullet appears 0.5 ahead of the player at x 0 and flies at 10, even from a 1/30 s
        // frame.
        Assert.Equal(0.5f, bullet.transform.position.x, 4);
        Assert.Equal(10, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.True(Shake.isShakcing);
        Run(1, KeyCode.A);
        Run(1, KeyCode.Mouse0);
        bullet = Of<WeaponController>().bulletShooted;
        // After turning left, the bullet appears 0.5 to the left of the player and flies left.
        Assert.Equal(Player.transform.position.x - 0.5f, bullet.transform.position.x, 4);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
    }

    [Fact]
    public void BulletDamagesTheEnemyAndStaysOnlyOnThePlayer()
    {
        // Each bullet (0.2 wide) touches one box edge to edge: at 23.4 its right edge meets the
        // enemy's left edge at 23.5, at 0.6 its left edge meets the player's right edge at 0.5,
        // and at y 0.1 its bottom rests on the ground's top.
        var onEnemy = Spawn(level.bulletPrefab, 23.4f, 0.5f);
        var onPlayer = Spawn(level.bulletPrefab, 0.6f, 0.5f);
        var onGround = Spawn(level.bulletPrefab, 3, 0.1f);
        Run(2);
        Assert.Equal(15, level.enemy.GetComponent<EnemyHealthController>().health);
        Assert.False(onEnemy);
        // Only the bullet touching the player is left alive.
        Assert.True(onPlayer);
        Assert.False(onGround);
    }

    [Fact]
    public void EnemyApproachesFiresEachCoolDownAndTurns()
    {
        var enemy = level.enemy.GetComponent<EnemyController>();
        // x 20 is 4 from the enemy, inside its detectionRadius 5 but farther than AproachDistance
        // 2.
        Place(Player, 20, 0.5f);
        Run(10);
        // Ten frames at 0.5 per second move it 10 * 0.5 / 60, about 0.083, toward the player.
        Assert.Equal(24 - 10 * 0.5f / 60, level.enemy.transform.position.x, 4);
        Assert.Null(enemy.missileShooted);
        Place(Player, 22, 0.5f);
        Engine.Frame(1 / 30f);
        FiresEachCoolDown(() => enemy.missileShooted);
        // x 25.5 is behind the enemy, on the side it faced away from.
        Place(Player, 25.5f, 0.5f);
        Run(1);
        Assert.Equal(1, enemy.isRigt);
        Assert.Equal(level.enemy.transform.position.x - 2, enemy.backDetector.position.x, 4);
    }

    [Fact]
    public void EnemyDiesAndShakesTheCamera()
    {
        // For the enemy, health 0 is enough to remove it within one frame.
        level.enemy.GetComponent<EnemyHealthController>().health = 0;
        Run(1);
        Assert.False(level.enemy);
        Assert.True(Shake.isShakcing);
    }

    [Fact]
    public void TurretFiresEachCoolDownWithinRadius()
    {
        var turret = level.turret.GetComponent<TurretController>();
        // The player at x 0 is 32 from the turret, outside its radius of 4.
        Run(5);
        Assert.Null(turret.missileShooted);
        // x 29 is 3 from the turret, inside the radius.
        Place(Player, 29, 0.5f);
        Engine.Frame(1 / 30f);
        FiresEachCoolDown(() => turret.missileShooted);
    }

    // The first missile flies toward the start at 1 a second, even from a long frame; the next
    // comes only after coolDown (1 s).
    static void FiresEachCoolDown(System.Func<GameObject> shot)
    {
        var first = shot();
        Assert.Equal(-1, first.GetComponent<Rigidbody2D>().velocity.x, 3);
        // 30 frames (0.5 s) later the same missile is still the last shot; after 40 more (70
        // frames, about 1.17 s) a new one has replaced it.
        Run(30);
        Assert.Same(first, shot());
        Run(40);
        Assert.NotSame(first, shot());
    }

    [Fact]
    public void MissileHitsThePlayerAndStaysOnlyOnAnEnemy()
    {
        // (3, 3) is clear of every box, and the prefab's gravity scale 0 keeps it hanging there.
        var onPlayer = Spawn(level.missilePrefab, 3, 3);
        var onEnemy = Spawn(level.missilePrefab, 23.4f, 0.5f);
        var onGround = Spawn(level.missilePrefab, 3, 0.1f);
        Run(1);
        Object.Destroy(Player); // it hits the respawned player
        // At x 0.6 its left edge meets the player's right edge at 0.5.
        Place(onPlayer, 0.6f, 0.5f);
        Run(2);
        // The missile's damage of 10, set in Build, takes health from 100 to 90.
        Assert.Equal(90, Of<HealthController>().health);
        Assert.True(Shake.isShakcing);
        Assert.False(onPlayer);
        Assert.True(onEnemy);
        Assert.False(onGround);
    }

    [Fact]
    public void SpikesCostOncePerContact()
    {
        Run(1);
        // At 8.25 the player's right edge meets the spikes' left edge at 8.75; thirty frames
        // pushing into them cost only one hit.
        Place(Player, 8.25f, 0.5f);
        Run(30, KeyCode.D);
        Assert.Equal(90, Of<HealthController>().health);
        Assert.True(Shake.isShakcing);
        // Stepping away to x 7 ends the contact, so coming back costs another 10.
        Place(Player, 7, 0.5f);
        Run(2);
        Place(Player, 8.25f, 0.5f);
        Run(2);
        Assert.Equal(80, Of<HealthController>().health);
    }

    [Fact]
    public void PlatformCarriesThePlayerAndTurnsAtStops()
    {
        // At y 0.7 the player's bottom (0.2) rests on the platform's top.
        Place(Player, 14, 0.7f);
        Run(10);
        // At 0.5 per second, ten frames carry the platform 10 * 0.5 / 60, about 0.083.
        Assert.Equal(14 + 10 * 0.5f / 60, level.platform.transform.position.x, 4);
        Assert.Same(level.platform.transform, Player.transform.parent);
        // The player's x trails the platform by one frame: nine frames' worth.
        Assert.Equal(14 + 9 * 0.5f / 60, Player.transform.position.x, 4);
        // From 15.3 its right edge at 16.3 is 0.1 from the stop's left edge at 16.4, about 12
        // frames away, so 20 frames reach the stop.
        Place(level.platform, 15.3f, 0.1f);
        Run(20);
        Assert.True(level.platform.GetComponent<MovingPlatformController>().speed < 0);
    }

    [Fact]
    public void GridSnapInTheEditorAndInPlay()
    {
        Engine.EditMode();
        // The edit-mode pass rounds 40.3 and 2.7 to 40.5 and 2.5 on the 0.5 grid and sets z to 0.
        Assert.Equal(new Vector3(40.5f, 2.5f, 0), level.block.transform.position);
        level.block.transform.position = new Vector3(1.7f, 0.3f, 2);
        Run(1);
        // A play frame snaps too: 1.7 becomes 1.5 (3.4 rounds to 3) and 0.3 becomes 0.5 (0.6
        // rounds to 1).
        Assert.Equal(new Vector3(1.5f, 0.5f, 0), level.block.transform.position);
    }

    [Fact]
    public void GizmosDrawTheDetection()
    {
        // Console output is captured: radii 5 and 4 are the detection radii set in Build, and the
        // line runs from the enemy to its BackDetector at x 22.
        var output = new StringWriter();
        System.Console.SetOut(output);
        Engine.EditMode();
        Assert.Contains("DrawWireSphere (24.00, 0.50, 0.00) 5", output.ToString());
        Assert.Contains("DrawLine (24.00, 0.50, 0.00) (22.00, 0.50, 0.00)", output.ToString());
        Assert.Contains("DrawWireSphere (32.00, 0.50, 0.00) 4", output.ToString());
    }

    [Fact]
    public void WheelSpinsIntoAClampedMotionAmount()
    {
        Run(6, KeyCode.UpArrow);
        // Six UpArrow frames give an angular speed of -6 * 100 / 60 = -10 and a motion amount of
        // 0.1.
        Assert.Equal(-6 * 100 / 60f, level.wheel.GetComponent<Rigidbody>().angularVelocity.x, 3);
        Assert.Equal(0.1f, MotionAmount, 4);
        // Held longer, the motion amount stops at 0.25, and at -0.25 the other way.
        Run(24, KeyCode.UpArrow);
        Assert.Equal(0.25f, MotionAmount);
        Run(60, KeyCode.DownArrow);
        Assert.Equal(-0.25f, MotionAmount);
    }

    [Fact]
    public void MaterialCacheKeepsOneAndDisposeEmptiesIt()
    {
        // Get for the same shader name gives back the very material the wheel uses; Dispose
        // destroys it, so it tests false, and the next Get makes a new one.
        var material = level.materials.Get("Hidden/Motion Amount");
        Assert.Same(level.wheelMaterial, material);
        level.materials.Dispose();
        Assert.False(material);
        Assert.NotSame(material, level.materials.Get("Hidden/Motion Amount"));
    }

    [Fact]
    public void MaterialCacheThrowsOnAnUnknownShaderAndCachesNothing()
    {
        // A shader never loaded makes Get throw and caches nothing, so once it is loaded the same
        // name gives a material.
        Assert.Throws<System.ArgumentException>(() => level.materials.Get("Hidden/Unknown"));
        Shader.Load("Hidden/Unknown");
        Assert.NotNull(level.materials.Get("Hidden/Unknown"));
    }
}
