/*
 * Drives a weapon one frame at a time and checks firing, surface holes, enemy kills, burst and
 * launcher modes, reloading, mode switching, aiming, the HUD and the draw delay. The constructor
 * builds a new Level1 scene for each test and keeps its weapon. Draw puts the weapon in hand, and
 * every firing test calls it first, since firing stays blocked until the draw has finished. Ammo
 * is read from the HUD: Rounds counts bullet icons drawn, so a hidden HUD reads as zero rounds.
 */
using UnityEngine;
using static Program;
using Xunit;

public class WeaponTests : Play
{
    /// <summary>
    /// Target point below and ahead of the view, used whenever a shot only needs to hit the ground.
    /// </summary>
    static readonly Vector3 ground = new Vector3(0, -1, 4);
    readonly Scenes.Level level;
    readonly WeaponScript weapon;

    public WeaponTests()
    {
        level = Scenes.Level1();
        weapon = level.weapon;
    }

    /// <summary>
    /// Counts the rectangles drawn with the bullet texture, one per loaded round. It is 0 before
    /// the draw, while switching modes and after a deselect.
    /// </summary>
    int Rounds => Drawn(weapon.bullet).Length;

    /// <summary>
    /// The draw test shows firing still blocked 1.3 s after DrawWeapon and allowed at 1.4 s, so
    /// waiting 1.6 s leaves the weapon ready to fire.
    /// </summary>
    void Draw()
    {
        Host.Frame(Step);
        weapon.gameObject.SendMessage("DrawWeapon");
        Frames(1.6f);
    }

    /// <summary>
    /// Aims the level at a world point, then presses the semi-auto fire input once.
    /// </summary>
    void Fire(Vector3 at)
    {
        Aim(level, at);
        Press("CheckFireSemi");
    }

    [Fact]
    public void AShotLeavesAHoleWhereItHitsFlashesForItsFrameKicksAndSpendsARoundEachFireRate()
    {
        // With music on, a shot spawns a "One shot audio" object; the enemy test runs with music
        // off and finds none.
        Save("MusicOn=True");
        Draw();
        Fire(ground);
        Assert.True(GameObject.Find("Ground Hit(Clone)").transform.parent == GameObject.Find("Ground").transform);
        Assert.True(weapon.muzzleFlash.enabled && weapon.muzzleLight.enabled);
        Assert.NotNull(GameObject.Find("One shot audio"));
        // The kick tilts kickGO back half a degree, which reads as 360 - 0.5 = 359.5 in Euler
        // angles.
        Assert.Equal(359.5, weapon.kickGO.localRotation.eulerAngles.x, 0.01);
        Assert.Equal(29, Rounds);

        // A press straight after a shot falls inside the fire rate and spends nothing, and by now
        // the flash and light are off again. The next press spends a round, leaving 28.
        Press("CheckFireSemi");
        Assert.Equal(29, Rounds);
        Assert.False(weapon.muzzleFlash.enabled || weapon.muzzleLight.enabled);
        Press("CheckFireSemi");
        Assert.Equal(28, Rounds);
    }

    [Theory]
    [InlineData("Generic", "Concrete Hole")]
    [InlineData("Wood", "Wood Hole")]
    [InlineData("Metal", "Metal Hole")]
    [InlineData("Dirt", "Dirt Hole")]
    public void EachSurfaceGetsItsOwnHole(string surface, string hole)
    {
        // The hole prefab is chosen by the hit object's tag and parented to it, so each tag maps
        // to one hole name.
        GameObject wall = new GameObject("Wall") { tag = surface };
        wall.transform.position = new Vector3(0, 0, 6);
        // Without a collider the shot would not hit the wall.
        wall.AddComponent<Collider>();
        Draw();
        Fire(wall.transform.position);
        Assert.True(GameObject.Find(hole + "(Clone)").transform.parent == wall.transform);
    }

    [Theory]
    [InlineData("tower", "Daying_on_back")]
    [InlineData("stand", "Daying_on_belt")]
    [InlineData("simple", "MG_Die_squat")]
    [InlineData("standShoot", "MG_Die_squat")]
    [InlineData("rifal", "Daying_lying")]
    public void AHitEnemyDiesAndFreezesItsTypeForThreeSecondsAndOnlyAStandCounts(string enemyField, string clip)
    {
        // Looks up the enemy by field name, so each InlineData name must match a public field of
        // Scenes.Level.
        MonoBehaviour enemy = (MonoBehaviour)typeof(Scenes.Level).GetField(enemyField).GetValue(level);
        Draw();
        enemy.transform.position = new Vector3(0, 0, 6);
        Fire(enemy.transform.position);
        Host.Frame(Step);
        Assert.True(enemy.animation.IsPlaying(clip));
        Assert.True(Flag(enemyField));
        // Of these enemy types, only a stand kill raises the static counter WeaponScript.enemy1.
        Assert.Equal(enemyField == "stand" ? 1 : 0, WeaponScript.enemy1);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        Assert.Equal(29, Rounds);
        Assert.True(weapon.muzzleFlash.enabled);
        // Music is off, so the shot makes no sound.
        Assert.Null(GameObject.Find("One shot audio"));
        // The dead flag and the enemy object last through 2.9 s and are gone by 3.0 s.
        Frames(2.9f);
        Assert.True(Flag(enemyField) && enemy != null);
        Frames(0.1f);
        Assert.False(Flag(enemyField));
        Assert.True(enemy == null);
    }

    /// <summary>
    /// Maps each test case to the static dead flag of its enemy type; any other name, here "rifal",
    /// reads EnemyRifal.
    /// </summary>
    static bool Flag(string enemyField) => enemyField switch
    {
        "tower" => EnemyRifalStandTower.enemydead,
        "stand" => EnemyRifalStand.enemydead,
        "simple" => SimpleAL.enemydeadsmall,
        "standShoot" => SimpleALStandShoot.enemystand,
        _ => EnemyRifal.enemyrifal
    };

    [Fact]
    public void ABurstFiresItsShotsBurstTimeApartWithoutOverlapThenWaitsTheCooldown()
    {
        // Trace: the press fires 30 -> 29 and the next frame fires 28. After 0.25 s the count is
        // 27. A press during the burst starts nothing, and the press after that fires again,
        // leaving 26.
        weapon.firstMode = fireMode.burst;
        Draw();
        Fire(ground);
        Assert.Equal(29, Rounds);
        Press("CheckFireSemi");
        Assert.Equal(29, Rounds);
        Host.Frame(Step);
        Assert.Equal(28, Rounds);
        Frames(0.25f);
        Assert.Equal(27, Rounds);
        Press("CheckFireSemi");
        Assert.Equal(27, Rounds);
        Press("CheckFireSemi");
        Assert.Equal(26, Rounds);
    }

    [Fact]
    public void TheLauncherFiresAlongTheWeaponIgnoringThePlayerAndHidesTheRocketWhileReloading()
    {
        weapon.firstMode = fireMode.launcher;
        // Two projectiles with reloading allowed, so one shot leaves one, and the second shot
        // drains the launcher.
        weapon.canReloadLauncher = true;
        weapon.projectiles = 2;
        Draw();
        Renderer rocket = GameObject.Find("RPGrocket").renderer;
        Fire(new Vector3(10, 0, 10));
        Rigidbody shot = GameObject.Find("Rocket(Clone)").rigidbody;
        Assert.True(shot.transform.position == weapon.launchPosition.transform.position);
        Assert.True(shot.velocity == weapon.transform.forward * weapon.projectileSpeed);
        // Host.ignored records the collider pairs told to ignore each other, so the rocket cannot
        // hit the player.
        Assert.Contains((shot.collider, level.player.collider), Host.ignored);
        Assert.Equal(1, weapon.projectiles);
        // The rocket on the weapon is hidden after a shot and shown again by 1.4 s, once the
        // reload is done.
        Assert.False(rocket.enabled);
        Frames(1.4f);
        Assert.True(rocket.enabled);
        // This press falls inside the launcher fire rate, so no projectile is spent.
        Press("CheckFireSemi");
        Assert.Equal(1, weapon.projectiles);

        Frames(1.2f);
        Press("CheckFireSemi");
        Assert.Equal(0, weapon.projectiles);
        // With no projectiles left, the rocket stays hidden.
        Frames(2);
        Assert.False(rocket.enabled);
    }

    [Fact]
    public void AReloadSpendsAMagazineAndFillsTheClipAndAnEmptyClipStartsOne()
    {
        // A two-round clip makes a reload easy to trace. After one shot, 1 round is loaded; fire
        // pressed during the reload spends nothing, and 3 s later the clip holds 2 and magazines
        // drop to 3.
        weapon.bulletsPerMag = 2;
        Draw();
        Fire(ground);
        Press("Reload");
        Assert.True(weapon.reloading);
        Press("CheckFireSemi");
        Assert.Equal(1, Rounds);
        Frames(3);
        Assert.Equal(2, Rounds);
        Assert.Equal(3, weapon.magazines);

        Fire(ground);
        Host.Frame(Step);
        Fire(ground);
        Assert.Equal(0, Rounds);
        // Pressing fire with an empty clip starts a reload by itself, plays "Take 001" and spends
        // another magazine.
        Press("CheckFireSemi");
        Assert.True(weapon.reloading);
        Assert.True(weapon.weaponAnim.animation.IsPlaying("Take 001"));
        Frames(3);
        Assert.Equal(2, Rounds);
        Assert.Equal(2, weapon.magazines);
    }

    [Fact]
    public void InBulletsModeAReloadTakesOnlyTheMissingRoundsAsFarAsTheSparesGo()
    {
        // In Bullets mode, magazines counts spare rounds, 120 here. Two shots and a reload take
        // only the 2 missing rounds, leaving 118.
        weapon.ammoMode = Ammo.Bullets;
        Draw();
        Assert.Equal(120, weapon.magazines);
        Fire(ground);
        Host.Frame(Step);
        Fire(ground);
        Press("Reload");
        Frames(3);
        Assert.Equal(118, weapon.magazines);

        weapon.magazines = 1;
        Fire(ground);
        Host.Frame(Step);
        Fire(ground);
        Press("Reload");
        Frames(3);
        // Two rounds are missing and one is spare: Clamp(30, 1, 29) loads 29 and leaves none.
        Assert.Equal(0, weapon.magazines);
    }

    [Fact]
    public void SwitchingHidesTheHudForAMomentThenTogglesTheModesAndTheirFireRates()
    {
        // With a 2 s rate in launcher mode, a press 1 s after a shot spends nothing and a press at
        // 2 s spends one: 20 -> 19 -> 18.
        weapon.fireRateSecondMode = 2;
        Draw();
        // The HUD hides at once and the mode changes between 0.5 s and 0.6 s after the switch.
        Press("SwitchMode");
        Assert.False(weapon.selected);
        Assert.Equal(0, Rounds);
        Frames(0.5f);
        Assert.Equal(fireMode.semi, weapon.currentMode);
        Frames(0.1f);
        Assert.Equal(fireMode.launcher, weapon.currentMode);
        Assert.True(weapon.selected);

        Fire(ground);
        Frames(1);
        Press("CheckFireSemi");
        Assert.Equal(19, weapon.projectiles);
        Frames(1);
        Press("CheckFireSemi");
        Assert.Equal(18, weapon.projectiles);

        Press("SwitchMode");
        Frames(0.6f);
        Assert.Equal(fireMode.semi, weapon.currentMode);
        // With no second mode, SwitchMode leaves the weapon selected and the HUD shown.
        weapon.secondMode = fireMode.none;
        Press("SwitchMode");
        Assert.True(weapon.selected);
    }

    [Fact]
    public void AimingMovesTheWeaponAndZoomsAndRunningOrReloadingSendsItBack()
    {
        Draw();
        Camera weaponCamera = GameObject.FindWithTag("WeaponCamera").camera;
        Press("Aiming");
        Host.Frame(Step);
        // The move to aimPosition takes more than one frame and is done by 0.15 s.
        Assert.False(weapon.transform.localPosition == weapon.aimPosition);
        Frames(0.15f);
        Assert.True(weapon.transform.localPosition == weapon.aimPosition);
        Assert.Equal(weapon.FOV, Camera.main.fieldOfView);
        Assert.Equal(40, weaponCamera.fieldOfView);

        // Holding Run sends the weapon back to the hip and sets the field of view back to 60 for
        // the main camera and 50 for the weapon camera.
        Host.Hold("Run", true);
        Frames(0.5f);
        Assert.True(weapon.transform.localPosition == weapon.hipPosition);
        Assert.Equal(60, Camera.main.fieldOfView);
        Assert.Equal(50, weaponCamera.fieldOfView);
        Host.Hold("Run", false);
        Frames(0.5f);
        Assert.True(weapon.transform.localPosition == weapon.aimPosition);

        Fire(ground);
        Press("Reload");
        Frames(0.5f);
        Assert.True(weapon.transform.localPosition == weapon.hipPosition);
    }

    [Fact]
    public void TheHudShowsTheLoadedRoundsAndTheCrosshairPushedOutByTheSpread()
    {
        Host.Frame(Step);
        Assert.Equal(0, Rounds);
        Assert.Empty(Drawn(weapon.crosshairFirstModeHorizontal));
        Draw();
        Rect[] rounds = Drawn(weapon.bullet);
        Assert.Equal(30, rounds.Length);
        // Icons are 30 x 30 and step 25 px from x = 320 at y = 685, so icon 29 sits at x = 320 +
        // 725 = 1045.
        Assert.Equal(new Rect(320 + 29 * 25, 685, 30, 30), rounds[29]);
        // The hip spread of 1.5 pushes each 8 x 2 piece out by 9 pixels.
        Assert.Equal(new[] { new Rect(653, 359, 8, 2), new Rect(619, 359, 8, 2) }, Drawn(weapon.crosshairFirstModeHorizontal));
        // The pieces surround the screen point (640, 360): 636 + 4 = 640 and 359 + 1 = 360.
        Assert.Equal(new[] { new Rect(636, 370, 8, 2), new Rect(636, 348, 8, 2) }, Drawn(weapon.crosshairFirstModeVertical));

        Press("SwitchMode");
        Frames(0.7f);
        Assert.Empty(Drawn(weapon.crosshairFirstModeHorizontal));
        // The second-mode crosshair is a single 32 x 32 image centred on the same point: 624 + 16
        // = 640 and 344 + 16 = 360.
        Assert.Equal(new[] { new Rect(624, 344, 32, 32) }, Drawn(weapon.crosshairSecondMode));
    }

    [Fact]
    public void DrawingBlocksFiringForDrawTimeAndDeselectHidesTheHudAtTheHip()
    {
        Host.Frame(Step);
        weapon.gameObject.SendMessage("DrawWeapon");
        Assert.True(weapon.weaponAnim.animation.IsPlaying("Draw"));
        Frames(1.3f);
        Fire(ground);
        Assert.False(weapon.selected);
        Assert.Null(GameObject.Find("Ground Hit(Clone)"));
        Frames(0.1f);
        Fire(ground);
        Assert.True(weapon.selected);
        Assert.NotNull(GameObject.Find("Ground Hit(Clone)"));

        Press("Aiming");
        Frames(0.1f);
        // Deselect puts the weapon straight back at the hip, even mid-aim, and the HUD is hidden
        // by the next frame.
        weapon.Deselect();
        Assert.False(weapon.selected);
        Assert.True(weapon.transform.localPosition == weapon.hipPosition);
        Host.Frame(Step);
        Assert.Equal(0, Rounds);
    }
}
