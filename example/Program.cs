/*
 * Drives one session through Host, the frame loop: Main moves time with Host.Frame, gives input
 * through Host.Press, Host.Hold and Host.Click, and prints state after each step. That state comes
 * from component fields, PlayerPrefs, Shader keywords and Host.gui, the list of what OnGUI drew.
 * Drawn, Menu, Weapon and Enemies only read the scene and that list, so they report the latest
 * frame and must follow a Frame call. Input acts one frame late: a pressed key or a click is seen
 * only by the next Host.Frame, and a LoadLevel request takes effect at that frame's end. Scenes
 * builds the objects, and Main keeps its references to them in a Scenes.Level.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part for a short play session: builds the scenes in code, runs frames with scripted
/// input and prints what each step did. The engine and the ad service are stand-ins.
/// </summary>
public static class Program
{
    /// <summary>
    /// 1/16 is exact in binary, so summing it never drifts and one second is exactly 16 frames.
    /// </summary>
    public const float Step = 1f / 16;

    public static void Frames(float seconds)
    {
        // Rounds up to whole steps: Frames(1.6f) runs 26 frames (1.625 s), Frames(3.1f) runs 50
        // (3.125 s) and Frames(0.7f) runs 12 (0.75 s).
        for (float t = 0; t < seconds; t += Step)
        {
            Host.Frame(Step);
        }
    }

    /// <summary>Where this frame's GUI drew the content.</summary>
    public static Rect[] Drawn(object content) => Host.gui.Where(d => Equals(d.content, content)).Select(d => d.rect).ToArray();

    /// <summary>
    /// Gives the first listed clip that the Animation reports as playing, or none. Animation here
    /// marks only the clip played last, so at most one name matches.
    /// </summary>
    static string Playing(Component c, params string[] clips) => clips.FirstOrDefault(c.animation.IsPlaying) ?? "none";

    /// <summary>
    /// Host.Press only marks the key, and it counts for the frame that follows, which clears it
    /// again, so each call is one key-down.
    /// </summary>
    public static void Press(string key)
    {
        Host.Press(key);
        Host.Frame(Step);
    }

    static void Menu(MainMenue menu) => Console.WriteLine($"  MusicOn={PlayerPrefs.GetString("MusicOn")} SoundOn={PlayerPrefs.GetString("SoundOn")}; Music active: {menu.music.activeSelf}, Sound active: {menu.sound.activeSelf}; the music button shows {(Drawn(menu.musicOnText).Length > 0 ? "on" : "off")}");

    static void Weapon(Scenes.Level level)
    {
        WeaponScript weapon = level.weapon;
        // Drawn matches by reference, so each count is how often that exact texture was drawn in
        // the last frame.
        Console.WriteLine($"  HUD: {Drawn(weapon.bullet).Length} rounds, {Drawn(weapon.crosshairFirstModeHorizontal).Length + Drawn(weapon.crosshairFirstModeVertical).Length} crosshair pieces, launcher crosshair {Drawn(weapon.crosshairSecondMode).Length}; mode {weapon.currentMode}, magazines {weapon.magazines}, projectiles {weapon.projectiles}, selected {weapon.selected}");
    }

    static void Enemies(Scenes.Level level)
    {
        foreach (MonoBehaviour enemy in new MonoBehaviour[] { level.rifal, level.simple, level.standShoot, level.tower, level.stand })
        {
            // A destroyed object converts to false, so enemies killed earlier are reported instead
            // of read.
            if (!enemy)
            {
                Console.WriteLine($"  {enemy.name,-20} destroyed");
                continue;
            }
            string clip = Playing(enemy, "Walking", "Run", "Fire_standing", "MG_Casual_walk", "MG_run", "MG_Fire_walk", "MG_TwoHhands_shooting_staying", "MR_Fire_standing", "MR_IDLE");
            Console.WriteLine($"  {enemy.name,-20} at {enemy.transform.position}, {Vector3.Distance(enemy.transform.position, level.player.transform.position),5:F1} from the player, clip {clip}, enabled {enemy.enabled}");
        }
        Console.WriteLine($"  enemy bullets in the scene: {Host.objects.Count(g => g.name.EndsWith("Bullet(Clone)"))}");
    }

    /// <summary>
    /// From the origin, (0, -1, 4) turns the player's forward four ahead and one down, at the
    /// ground.
    /// </summary>
    public static void Aim(Scenes.Level level, Vector3 at) => level.player.transform.rotation = Quaternion.LookRotation(at - level.player.transform.position);

    public static void Main()
    {
        Console.WriteLine($"== Scene 0, the main menu, on a {Screen.width}x{Screen.height} screen");
        MainMenue menu = Scenes.Menu();
        Host.Frame(Step);
        Menu(menu);
        Console.WriteLine("Click the music button");
        // The next frame answers the click in its event pass of OnGUI, and the second frame
        // repaints without it before the state is printed.
        Host.Click(150, 600);
        Host.Frame(Step);
        Host.Frame(Step);
        Menu(menu);
        Console.WriteLine("Click More");
        Host.Click(1000, 500);
        Host.Frame(Step);
        Console.WriteLine("Click Quit (the stand-in only records it)");
        Host.Click(1000, 600);
        Host.Frame(Step);
        Console.WriteLine("Click Play");
        Host.Click(1000, 300);
        Host.Frame(Step);
        Texture overlay = GameObject.Find("Loading").GetComponent<LoadingPageNext>().m_LoadingScreen;
        // Host.gui still holds the repaint from the Play frame, which was drawn before that
        // frame's end-of-frame load.
        foreach (var d in Host.gui.Where(d => d.kind == "Label" || ReferenceEquals(d.content, overlay)))
        {
            Console.WriteLine($"  loading overlay: {d.kind} {d.rect} {(d.content as string)}");
        }
        // The end-of-frame load destroyed every root not marked kept, so the menu compares equal
        // to null while Loading remains.
        Console.WriteLine($"  scene {Application.loadedLevel} loaded; the menu is gone: {menu == null}; the overlay object is kept: {GameObject.Find("Loading") != null}");
        Host.Frame(Step);
        Console.WriteLine($"  the next frame draws {Host.gui.Count} GUI items");

        Console.WriteLine("== Scene 1, a level");
        Scenes.Level level = Scenes.Level1();
        Host.Frame(Step);
        GameObject sun = GameObject.Find("01 Sun");
        foreach (string key in new[] { "1", "2", "3", "3", "4", "5" })
        {
            Press(key);
            Console.WriteLine($"Key {key}: rendering path {Camera.main.renderingPath}, sun turned {sun.transform.eulerAngles.y:F0} degrees, LUX_LIGHTING_BP {Shader.IsKeywordEnabled("LUX_LIGHTING_BP")}, LUX_LIGHTING_CT {Shader.IsKeywordEnabled("LUX_LIGHTING_CT")}");
        }
        Console.WriteLine("One second of play");
        Frames(1);
        Enemies(level);
        Console.WriteLine($"  map icons: {string.Join(" ", Host.gui.Where(d => d.kind == "Box").Select(d => $"({d.rect.x:F0},{d.rect.y:F0})"))}");

        Console.WriteLine("The weapon is drawn");
        level.weapon.gameObject.SendMessage("DrawWeapon");
        Frames(1.6f);
        Weapon(level);
        Console.WriteLine("Fire at the ground");
        Aim(level, new Vector3(0, -1, 4));
        Press("CheckFireSemi");
        GameObject hole = GameObject.Find("Ground Hit(Clone)");
        Console.WriteLine($"  hole at {hole.transform.position} under {hole.transform.parent.name}; muzzle flash {level.weapon.muzzleFlash.enabled}, shot sound {GameObject.Find("One shot audio") != null}, kick {level.weapon.kickGO.localRotation.eulerAngles}");
        Host.Frame(Step);
        Weapon(level);
        Console.WriteLine($"  muzzle flash a frame later {level.weapon.muzzleFlash.enabled}");

        Console.WriteLine("Fire at the EnemyRifalStand");
        // At (3, 0, 8) this enemy is about 8.5 away, the nearest of the five.
        Aim(level, level.stand.transform.position);
        Press("CheckFireSemi");
        Host.Frame(Step);
        Console.WriteLine($"  clip {Playing(level.stand, "Daying_on_belt")}, EnemyRifalStand.enemydead {EnemyRifalStand.enemydead}, enemy1 {WeaponScript.enemy1}, map enemy icons {Host.gui.Count(d => d.kind == "Box") - 2}");
        Frames(3.1f);
        Console.WriteLine($"  3 s later: EnemyRifalStand.enemydead {EnemyRifalStand.enemydead}, the enemy is destroyed: {level.stand == null}");

        Console.WriteLine("Reload");
        Press("Reload");
        Console.WriteLine($"  reloading {level.weapon.reloading}");
        Frames(3.1f);
        Weapon(level);

        Console.WriteLine("Switch mode");
        Press("SwitchMode");
        Weapon(level);
        Frames(0.7f);
        Weapon(level);
        Console.WriteLine("Fire the launcher ahead");
        Aim(level, new Vector3(0, 0, 50));
        Press("CheckFireSemi");
        Rigidbody rocket = GameObject.Find("Rocket(Clone)").rigidbody;
        // Host.ignored keeps argument order, so only the pair with the rocket first is looked for.
        Console.WriteLine($"  rocket velocity {rocket.velocity}, ignores the player's collider: {Host.ignored.Any(p => p.Item1 == rocket.collider && p.Item2 == level.player.collider)}");
        Weapon(level);
        Press("SwitchMode");
        Frames(0.7f);

        Console.WriteLine("Aim");
        Camera weaponCamera = GameObject.FindWithTag("WeaponCamera").camera;
        Press("Aiming");
        Frames(0.3f);
        Console.WriteLine($"  weapon at {level.weapon.transform.localPosition}, field of view {Camera.main.fieldOfView} and {weaponCamera.fieldOfView}");
        Weapon(level);
        Console.WriteLine("Run while aiming");
        // A held button stays in Host.held, and GetButton sees it in every frame until it is
        // released.
        Host.Hold("Run", true);
        Frames(0.5f);
        Host.Hold("Run", false);
        Console.WriteLine($"  weapon at {level.weapon.transform.localPosition}, field of view {Camera.main.fieldOfView} and {weaponCamera.fieldOfView}");
        Press("Aiming");

        Console.WriteLine("The weapon is put away");
        level.weapon.Deselect();
        Host.Frame(Step);
        Weapon(level);

        Console.WriteLine("One more second of play");
        Frames(1);
        Enemies(level);
        Console.WriteLine("The player dies");
        // maxHealth is static, so every reader sees the player dead from the next frame on, and
        // for the rest of the run.
        GameController.maxHealth = 0;
        Host.Frame(Step);
        Enemies(level);

        Console.WriteLine($"== Back to scene 0; click Continue with saved level {PlayerPrefs.GetInt("level")}");
        // This only records the index. The next frame's end destroys the level's objects.
        Application.LoadLevel(0);
        Host.Frame(Step);
        // Scenes.Menu finds the kept Loading object and makes no second one.
        Scenes.Menu();
        Host.Frame(Step);
        Host.Click(1000, 400);
        Host.Frame(Step);
        Console.WriteLine($"  scene {Application.loadedLevel} loaded");
    }
}
