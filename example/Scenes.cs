/*
 * Builds each scene's objects directly. Menu and Level1 create named, tagged GameObjects through
 * Make, add the game's scripts and fill their public fields with placeholder textures, styles,
 * clips and child objects. Level1 returns the pieces in a Level so Program can read them. Controls
 * turns keys the host presses into NotificationCenter posts for whichever scripts registered for
 * them. Each texture is a separate instance because Program identifies drawn GUI items by
 * reference. Menu may run again after a level load, and then it reuses the kept Loading object.
 */
using UnityEngine;

/// <summary>
/// Does the editor's part: builds the objects of scene 0 (the menu) and scene 1 (a level) in code,
/// wired as the scripts expect. Art is blank placeholder textures and silent clips.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each call makes a new texture, so two Blank textures never match by reference in
    /// Program.Drawn.
    /// </summary>
    public static Texture2D Blank(int width = 32, int height = 32) => new Texture2D(width, height);

    /// <summary>
    /// It has a single custom style, so only index 0 of customStyles exists.
    /// </summary>
    static GUISkin Skin() => new GUISkin { customStyles = new[] { new GUIStyle() } };

    /// <summary>
    /// The position is in world space and is set before the parent is attached. The tag defaults to
    /// Untagged.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, Transform parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.transform.parent = parent;
        return go;
    }

    public static MainMenue Menu()
    {
        // The loading overlay keeps itself across loads, so a scene made again finds it there.
        if (GameObject.Find("Loading") == null)
        {
            Make("Loading").AddComponent<LoadingPageNext>().m_LoadingScreen = Blank();
        }
        // Every texture field gets its own Blank, so the on and off music textures can be told
        // apart.
        MainMenue menu = Make("Menu").AddComponent<MainMenue>();
        menu.music = Make("Music");
        menu.sound = Make("Sound");
        menu.play = Blank();
        menu.Continoue = Blank();
        menu.more = Blank();
        menu.quit = Blank();
        menu.musicOnText = Blank();
        menu.musicOffText = Blank();
        menu.bg = Blank();
        menu.mySkin = Skin();
        return menu;
    }

    public class Level
    {
        public GameObject player;
        public WeaponScript weapon;
        public Controls controls;
        public Map map;
        public EnemyRifal rifal;
        public SimpleAL simple;
        public SimpleALStandShoot standShoot;
        public EnemyRifalStandTower tower;
        public EnemyRifalStand stand;
    }

    /// <summary>The player at the origin facing +z, with the weapon; five enemies ahead; the map, keys, sun and ground.</summary>
    public static Level Level1()
    {
        Level level = new Level();
        // The Player tag and the collider of radius 1 make the player a sphere that
        // Physics.Raycast can meet.
        level.player = Make("Player", "Player");
        level.player.AddComponent<Rigidbody>();
        level.player.AddComponent<Collider>().radius = 1;
        level.player.AddComponent<GameController>();
        level.controls = level.player.AddComponent<Controls>();
        // Both cameras sit at eye height 1.6 as children of the player, and Camera.main finds this
        // one by its MainCamera tag.
        Make("Main Camera", "MainCamera", new Vector3(0, 1.6f, 0), level.player.transform).AddComponent<Camera>();
        Make("Weapon Camera", "WeaponCamera", new Vector3(0, 1.6f, 0), level.player.transform).AddComponent<Camera>();
        // The ground is a large sphere whose top is at y -1, under everyone standing at y 0.
        Make("Ground", "Terrain", new Vector3(0, -1001, 0)).AddComponent<Collider>().radius = 1000;
        level.weapon = Weapon(level.player.transform);

        // Distances from the player at the origin are about 44.7 to EnemyRifal, 24.2 to SimpleAL,
        // 14.9 to SimpleALStandShoot, 32.7 to the tower, which stands 5 up, and 8.5 to
        // EnemyRifalStand.
        level.rifal = Enemy<EnemyRifal>("EnemyRifal", new Vector3(-20, 0, 40));
        level.rifal.waypoints = Waypoints(level.rifal.transform, new Vector3(-30, 0, 40), new Vector3(-30, 0, 50));
        level.simple = Enemy<SimpleAL>("Enemy", new Vector3(10, 0, 22));
        level.simple.waypoints = Waypoints(level.simple.transform, new Vector3(20, 0, 40));
        level.standShoot = Enemy<SimpleALStandShoot>("EnemyStand", new Vector3(-5, 0, 14));
        level.standShoot.waypoints = Waypoints(level.standShoot.transform, new Vector3(-5, 0, 40));
        level.tower = Enemy<EnemyRifalStandTower>("EnemyRifalStandTower", new Vector3(12, 5, 30));
        level.stand = Enemy<EnemyRifalStand>("EnemyRifalStand", new Vector3(3, 0, 8));

        level.map = Make("Map").AddComponent<Map>();
        level.map.player = level.player.transform;
        // The target at (500, 0, 900) lies inside the 1000 by 1000 area that the map is given
        // below.
        level.map.target = Make("Target", "Untagged", new Vector3(500, 0, 900)).transform;
        // EnemyRifalStand stands last, so its icon is the first to go as WeaponScript.enemy1 grows.
        level.map.enemy = new[] { level.rifal.transform, level.simple.transform, level.standShoot.transform, level.tower.transform, level.stand.transform };
        level.map.sceneWidth = 1000;
        level.map.sceneHeight = 1000;
        level.map.miniMap = new GUIStyle();
        level.map.playerIcon = new GUIStyle();
        level.map.enemyIcon = new GUIStyle();
        level.map.targetIcon = new GUIStyle();

        Make("Keys").AddComponent<keyboardInput03>();
        Make("01 Sun", "Untagged", new Vector3(0, 100, 0));
        return level;
    }

    static WeaponScript Weapon(Transform player)
    {
        GameObject go = Make("Weapon", "Untagged", new Vector3(0.3f, 1.3f, 0.5f), player);
        WeaponScript weapon = go.AddComponent<WeaponScript>();
        go.AddComponent<AudioSource>();
        GameObject ak47 = Make("AK47", "Untagged", go.transform.position, go.transform);
        ak47.AddComponent<Animation>();
        weapon.weaponAnim = ak47;
        weapon.fireLauncherAnimGO = ak47;
        GameObject muzzle = Make("Muzzle", "Untagged", go.transform.position, go.transform);
        weapon.muzzleFlash = muzzle.AddComponent<Renderer>();
        weapon.muzzleLight = muzzle.AddComponent<Light>();
        weapon.kickGO = Make("Gun Pivot", "Untagged", go.transform.position, go.transform).transform;
        weapon.launchPosition = Make("Launch Position", "Untagged", go.transform.position, go.transform);
        Make("RPGrocket", "Untagged", go.transform.position, go.transform).AddComponent<Renderer>();
        weapon.hipPosition = go.transform.localPosition;
        weapon.aimPosition = new Vector3(0, 1.4f, 0.4f);
        // A value of -1 has all 32 bits set, so the mask test in Physics.Raycast passes for every
        // layer.
        weapon.layerMask = new LayerMask { value = -1 };
        weapon.bulletsPerMag = 30;
        weapon.magazines = 4;
        weapon.soundDraw = weapon.soundFire = weapon.soundReload = weapon.soundEmpty = weapon.switchModeSound = weapon.soundReloadLauncher = new AudioClip { length = 0.5f };
        weapon.Concrete = Prefab("Concrete Hole");
        weapon.Wood = Prefab("Wood Hole");
        weapon.Metal = Prefab("Metal Hole");
        weapon.Dirt = Prefab("Dirt Hole");
        weapon.Blood = Prefab("Blood");
        weapon.untagged = Prefab("Ground Hit");
        GameObject rocket = Prefab("Rocket");
        rocket.AddComponent<Collider>();
        // The rocket prefab has a collider and a rigidbody, and the weapon is given the Rigidbody
        // itself.
        weapon.projectilePrefab = rocket.AddComponent<Rigidbody>();
        weapon.crosshairFirstModeHorizontal = Blank(8, 2);
        weapon.crosshairFirstModeVertical = Blank(2, 8);
        weapon.crosshairSecondMode = Blank(64, 64);
        weapon.bullet = Blank();
        weapon.mySkin = Skin();
        return weapon;
    }

    // Prefabs wait far below the ground, where no ray reaches them.
    static GameObject Prefab(string name) => Make(name, "Untagged", new Vector3(0, -5000, 0));

    static T Enemy<T>(string tag, Vector3 position) where T : MonoBehaviour
    {
        GameObject go = Make(typeof(T).Name, tag, position);
        go.AddComponent<Animation>();
        go.AddComponent<Collider>().radius = 1;
        T enemy = go.AddComponent<T>();
        // dynamic lets one generic method set SpawnPoint and Bullet by name on each enemy class. A
        // class lacking either member fails at run time with a RuntimeBinderException.
        dynamic script = enemy;
        script.SpawnPoint = Make(typeof(T).Name + " Spawn", "Untagged", position + new Vector3(0, 1.5f, 0.5f), go.transform).transform;
        // The prefab is named after the enemy type plus Bullet, so its copies end in
        // Bullet(Clone), which Program counts.
        script.Bullet = Prefab(typeof(T).Name + " Bullet").AddComponent<Rigidbody>();
        return enemy;
    }

    /// <summary>
    /// Waypoints are made without a parent, so they stay put while the enemy moves. No positions
    /// gives an empty array.
    /// </summary>
    static Transform[] Waypoints(Transform enemy, params Vector3[] positions)
    {
        Transform[] waypoints = new Transform[positions.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            waypoints[i] = Make(enemy.name + " Waypoint " + i, "Untagged", positions[i]).transform;
        }
        return waypoints;
    }
}

/// <summary>
/// The player's touch controls: a control pressed this frame posts its notification to the weapon.
/// </summary>
public class Controls : MonoBehaviour
{
    /// <summary>
    /// These strings serve both as key names for Input.GetKeyDown and as notification names. When
    /// several are down in one frame, they post in this order.
    /// </summary>
    static readonly string[] notifications = { "CheckFireSemi", "Reload", "SwitchMode", "Aiming" };

    public virtual void Update()
    {
        foreach (string name in notifications)
        {
            if (Input.GetKeyDown(name))
            {
                // This component is the sender. A name with no registered observers posts nothing.
                NotificationCenter.DefaultCenter().PostNotification(this, name);
            }
        }
    }
}
