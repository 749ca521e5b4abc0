/*
 * Drives a first-person weapon: aiming, spread, firing by hitscan ray or physics projectile,
 * reloading and fire-mode switching, with an ammo and crosshair HUD. Start registers the component
 * with NotificationCenter under four names that match its public methods CheckFireSemi, Reload,
 * SwitchMode and Aiming. Update moves the weapon between hip and aim poses, zooms both cameras and
 * keeps the spread value triggerTime between a base and a maximum. Shots flow from CheckFireSemi
 * through fireSemi, fireBurst or fireLauncher into fireOneBullet or fireProjectile, and
 * nextFireTime paces them. The flags reloading, draw, selected, canSwitchMode and launcherReload
 * are shared between coroutines and stop them from overlapping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[ExecuteInEditMode]
	public class WeaponScript : MonoBehaviour {
	public string Name; // Название оружия
	public string Description; // Описание
	

	
	/// <summary>
	/// Set to firstMode in Start, then swapped by FirstFireMode and SecondFireMode; CheckFireSemi
	/// and OnGUI branch on it.
	/// </summary>
	[HideInInspector]
	public fireMode currentMode = fireMode.semi;
	public fireMode firstMode= fireMode.semi;
	/// <summary>
	/// With fireMode.none here, SwitchMode does nothing and the weapon stays in firstMode.
	/// </summary>
	public fireMode secondMode= fireMode.launcher;
	
	/// <summary>
	/// In Magazines mode, magazines counts whole clips. In Bullets mode Start turns it into loose
	/// rounds, e.g. 10 magazines of 1000 become 10000 rounds, and Reload takes only what is
	/// missing.
	/// </summary>
	public Ammo ammoMode = Ammo.Magazines;
	
	/// <summary>
	/// When true, every projectile fired starts ReloadLauncher, which locks the launcher for 0.5 s
	/// plus launcherReloadTime.
	/// </summary>
	public bool canReloadLauncher = false;
	
	
public bool scriptreq;
	
	
	public	AudioClip soundDraw;
    public	AudioClip soundFire;
    public	AudioClip soundReload;
    public	AudioClip soundEmpty;
    public	AudioClip switchModeSound;
	
	public	GameObject weaponAnim;
		
	/// <summary>
	/// Impact prefabs chosen by the hit object's tag in fireOneBullet: Generic gets Concrete,
	/// Terrain gets untagged, Wood, Metal and Dirt their own, and enemy tags get Blood.
	/// </summary>
	public	GameObject Concrete;
	public	GameObject Wood;
	public	GameObject Metal;
	public	GameObject Dirt;
	public	GameObject Blood;
	public	GameObject untagged;
	
	/// <summary>
	/// Passed to Physics.Raycast, so only these layers can be hit by bullets.
	/// </summary>
	public	LayerMask layerMask;
	
    public	Renderer muzzleFlash;
	public	Light  muzzleLight ; 
	
	public	int damage = 50;
	/// <summary>
	/// Magazine capacity; in Magazines mode OnGUI also draws one icon per round left, 25 px apart.
	/// </summary>
	public	int bulletsPerMag = 1000;
	public	int magazines = 10;
	
	/// <summary>
	/// Minimum seconds between shots; copied from the first or second mode rate in Start and on
	/// every mode switch.
	/// </summary>
	private	float fireRate = 0.1f;
	public	float fireRateFirstMode= 0.1f;
	public	float fireRateSecondMode= 0.1f;
	
	public	float reloadTime = 3;
	public	float reloadAnimSpeed = 1.2f;
	public	float drawTime = 1.5f;
	
	public	float range = 250;
	public	float force = 200;
	
    private	float baseInaccuracy; // Текущий разброс
    public	float baseInaccuracyAIM = 0.005f; // Разброс ТОЧКА
	public	float baseInaccuracyHIP = 1.5f;   // Разброс БЕДРА
    /// <summary>
    /// These are added or subtracted once per Update call, not scaled by Time.deltaTime, so the
    /// spread changes faster at higher frame rates.
    /// </summary>
    public	float inaccuracyIncreaseOverTime = 0.2f; // Увеличение разброса
    public	float inaccuracyDecreaseOverTime = 0.5f; // Уменьшение разброса

    private	float maximumInaccuracy; // Текущий максимальный разброс
	public	float maxInaccuracyHIP=5; // Максимальный разброс БЕДРА
    public	float maxInaccuracyAIM=1; // Максимальный разброс ТОЧКА

    /// <summary>
    /// The live spread value. fireOneBullet scales the random ray offset by it and OnGUI pushes the
    /// crosshair pieces apart by it; Update keeps it between baseInaccuracy and maximumInaccuracy.
    /// </summary>
    private	float triggerTime = 0.05f; 		// Время стрельбы

    public	Vector3 hipPosition; 	//Позиция bедра
    public	Vector3 aimPosition; 	//Позиция прицела

    /// <summary>
    /// aimingc is the toggled request from Aiming; aiming is what Update actually applies, and it
    /// is false while Run is held or a reload runs.
    /// </summary>
    private	bool aiming = false; 	//Прицел
    /// <summary>
    /// Whole offset captured at the moment of switching pose; Update moves curVect / aimSpeed per
    /// second, so each trip takes about aimSpeed seconds.
    /// </summary>
    private	Vector3 curVect;	// Текущий вектор позиции для прицела и бедрa
    public	float aimSpeed = 0.25f; 	// Скорость перехода между двумя позициями
    public	float zoomSpeed = 0.5f;	// Скорость наводки
    public	int FOV = 40;					// Тело FOV
		
	
	private	int bulletsLeft; // Осталось патроновы
	
	
	/// <summary>
	/// Frame number of the last shot; starts at -10 so LateUpdate cannot match it before the first
	/// shot.
	/// </summary>
	int m_LastFrameShot= -10;
	
	/// <summary>
	/// Earliest Time.time at which the next shot may fire; fireOneBullet refuses to fire while it
	/// lies in the future.
	/// </summary>
	private	float nextFireTime;
	
	[HideInInspector]
    public	bool reloading;
			
	/// <summary>
	/// True during DrawWeapon; fireOneBullet and fireProjectile refuse to fire while it is set.
	/// </summary>
	private	bool draw;	// Showing weapon
			
	private	GameObject weaponCamera;
	private	GameObject mainCamera;
	
	/// <summary>
	/// Keeps OutOfAmmo from restarting its dry-fire sound and animation within its 0.2 s window.
	/// </summary>
	private	bool playing;
    [HideInInspector]
	public	bool selected;
	
	private	GameObject player;
	
    /// <summary>
    /// Set by CheckFireSemi while rounds remain; Update grows the spread while it is true and
    /// clears it while the next shot is still pending.
    /// </summary>
    private	bool isFiring;

    /// <summary>
    /// True while a burst coroutine is running, so a second burst request returns at once.
    /// </summary>
    private	bool bursting;


    private	bool aimingc = false;


	public	int shotsPerBurst= 3;
	public	float burstTime= 0.07f;
	
	[System.NonSerialized]
	static public	int enemy1 = 0;
    public	GUISkin mySkin;

	public	Rigidbody projectilePrefab;
	public	float projectileSpeed= 30;
	public	int projectiles = 20;
	public	GameObject launchPosition;
	public	GameObject fireLauncherAnimGO;
	public	AudioClip soundReloadLauncher;
	/// <summary>
	/// Blocks fireProjectile while ReloadLauncher is running.
	/// </summary>
	private	bool launcherReload;
	public	float launcherReloadTime=2.0f;
	public	string reloadlauncher="reloadlauncher";
	/// <summary>
	/// Found by name in Start only when the first mode is launcher; every use checks it for null.
	/// </summary>
	private	GameObject rocket;
	
    public	Transform kickGO; // Gun piv0t for kickback
    public	float kickUpside = 0.5f; // Kickback upside
    public	float kickSideways = 0.5f; // Kickback sideways

    public	Texture2D crosshairFirstModeHorizontal;
    public	Texture2D crosshairFirstModeVertical;
    public	Texture2D crosshairSecondMode;
    /// <summary>
    /// Pixels of crosshair gap per unit of triggerTime.
    /// </summary>
    private	float adjustMaxCrosshairSize=6;
    /// <summary>
    /// Cleared by draw, reload, launcher reload and mode switches; SwitchMode needs it true.
    /// </summary>
    private	bool canSwitchMode=true;
	public	Texture bullet; 
	
	public	SimpleALStandShoot enemyanimstand;
	public	EnemyRifal enemyanimrifal;
	public	SimpleAL enemyanimsimple;
	public	EnemyRifalStandTower enemyanimtower;	
	public	EnemyRifalStand enemyanim;
	
 
    
    // Use this for initialization
    public	virtual void Start () {
				
        // Registers this component under names that match its own public methods, which is how
        // input reaches it.
        NotificationCenter.DefaultCenter().AddObserver(this,"CheckFireSemi");
		NotificationCenter.DefaultCenter().AddObserver(this,"Reload");
		NotificationCenter.DefaultCenter().AddObserver(this,"SwitchMode");
		NotificationCenter.DefaultCenter().AddObserver(this,"Aiming");
		// Found by tag once; Update dereferences mainCamera, weaponCamera and player every frame,
		// so each tag must exist in the scene.
		weaponCamera = GameObject.FindWithTag("WeaponCamera");
		mainCamera = GameObject.FindWithTag("MainCamera");
		player = GameObject.FindWithTag("Player");
				
        muzzleFlash.enabled = false;
		muzzleLight.enabled = false;
		
        // Starts with a full magazine and in the first mode.
        bulletsLeft = bulletsPerMag;
        currentMode = firstMode;
        fireRate = fireRateFirstMode;
        aiming = false;
        if (firstMode == fireMode.launcher) rocket = GameObject.Find("RPGrocket");
		// Converts the magazine count into a round count, e.g. 10 * 1000 = 10000, since Reload in
		// Bullets mode draws rounds from this pool.
		if (ammoMode == Ammo.Bullets) magazines *= bulletsPerMag;
    }

    // Update is called once per frame
    public	virtual void Update () {
			
        // Aim pose is used only while aiming is toggled on, Run is not held and no reload runs;
        // otherwise the weapon returns to the hip.
        if (aimingc && !Input.GetButton("Run") && !reloading)
        {
            // Runs only on the first frame of a pose change, so curVect holds the full starting
            // offset and the speed stays constant through the trip.
            if (aiming == false)
            {
                aiming = true;
                curVect = aimPosition - this.transform.localPosition;
            }
           
            if (this.transform.localPosition != aimPosition && aiming == true)
            {
                // Snaps to the target when less than one frame's step remains, so the weapon never
                // overshoots. Example: offset 0.1, aimSpeed 0.25, dt 0.02 gives a step of 0.008.
                if (Mathf.Abs(Vector3.Distance(this.transform.localPosition, aimPosition)) < (((curVect.magnitude) / aimSpeed) * Time.deltaTime))
                    this.transform.localPosition = aimPosition;
                else
                    this.transform.localPosition = this.transform.localPosition + (curVect / (aimSpeed) * Time.deltaTime);
            }
        }
        else
        {
            // This branch runs every frame while not aiming; once at the hip the snap test keeps
            // the weapon in place.
            if (aiming == true)
            {
                aiming = false;
                curVect = hipPosition - this.transform.localPosition;
            }
            // The remaining distance is compared with one frame's step, in the same way as on the
            // aim side.
            if (Mathf.Abs(Vector3.Distance(this.transform.localPosition, hipPosition)) < (((curVect.magnitude) / aimSpeed) * Time.deltaTime))
                this.transform.localPosition = hipPosition;
            else
                this.transform.localPosition = this.transform.localPosition + (curVect / (aimSpeed) * Time.deltaTime);
        }

        // Aim values replace the hip values every frame, so the spread clamp below follows the
        // current pose.
        if (aiming == true)
        {
            maximumInaccuracy = maxInaccuracyAIM;
            baseInaccuracy = baseInaccuracyAIM;
			
            // Main camera zooms at FOV / zoomSpeed degrees per second and stops at FOV. Example:
            // FOV 40 and zoomSpeed 0.5 give 80 degrees per second, so 60 reaches 40 in 0.25 s.
            mainCamera.camera.fieldOfView = mainCamera.camera.fieldOfView - FOV * Time.deltaTime / zoomSpeed;
            if (mainCamera.camera.fieldOfView < FOV) mainCamera.camera.fieldOfView = FOV;
           
            weaponCamera.camera.fieldOfView = weaponCamera.camera.fieldOfView - 40 * Time.deltaTime / zoomSpeed;
            if (weaponCamera.camera.fieldOfView < 40) weaponCamera.camera.fieldOfView = 40;
        }
        else
        {
            // Hip values apply whenever the weapon is not aiming.
            maximumInaccuracy = maxInaccuracyHIP;
            baseInaccuracy = baseInaccuracyHIP;
			
            // Main camera widens back to 60 at 120 degrees per second and the weapon camera to 50
            // at 100 degrees per second.
            mainCamera.camera.fieldOfView = mainCamera.camera.fieldOfView + 60 * Time.deltaTime / 0.5f;
            if (mainCamera.camera.fieldOfView > 60) mainCamera.camera.fieldOfView = 60;
           
            weaponCamera.camera.fieldOfView = weaponCamera.camera.fieldOfView + 50 * Time.deltaTime / 0.5f;
            if (weaponCamera.camera.fieldOfView > 50) weaponCamera.camera.fieldOfView = 50; 
        }

        // Cases for the spread: moving faster than 3 adds the decrease amount, firing adds the
        // increase amount, and only standing still without firing shrinks it. At exactly speed 3
        // with no firing it stays the same.
        if (player.rigidbody.velocity.magnitude > 3)
            triggerTime = triggerTime + (inaccuracyDecreaseOverTime);

        if (isFiring)
            triggerTime = triggerTime + (inaccuracyIncreaseOverTime);
        else
            if (player.rigidbody.velocity.magnitude < 3)
                triggerTime = triggerTime - (inaccuracyDecreaseOverTime);

        // The maximum is applied first and then the minimum, so if a base value ever exceeds its
        // maximum the base wins.
        if (triggerTime > maximumInaccuracy)
            triggerTime = maximumInaccuracy;

        if (triggerTime < baseInaccuracy)
            triggerTime = baseInaccuracy;

        // Clears isFiring whenever the next shot is still scheduled ahead.
        if (nextFireTime > Time.time)
            isFiring = false;
    }
	
	public	virtual void LateUpdate () {
        // LateUpdate runs after every Update, so a shot fired earlier in the same frame shows the
        // flash for exactly that frame.
        if (m_LastFrameShot == Time.frameCount)
        {
            muzzleFlash.enabled = true;
            muzzleLight.enabled = true;
        }
        else
        {
            muzzleFlash.enabled = false;
			muzzleLight.enabled = false;
        }
    }
	
	public	virtual void OnGUI() {

        if (selected)
        {
            GUI.skin = mySkin;
            GUIStyle aA = mySkin.customStyles[0];

            // Round icons are drawn only in Magazines mode and only when at least one mode is a
            // gun mode, neither none nor launcher.
            if (ammoMode == Ammo.Magazines)
                if (firstMode != fireMode.none && firstMode != fireMode.launcher || secondMode != fireMode.none && secondMode != fireMode.launcher)
                {
                    for (int i = 0; i < bulletsLeft; i++)
                        GUI.DrawTexture(new Rect((Screen.width / 4) + i  * 25, Screen.height - 35, 30, 30), bullet);
                }

            if (crosshairFirstModeHorizontal != null && currentMode != fireMode.launcher)
            {
                int sizeX = crosshairFirstModeHorizontal.width;
                int sizeY = crosshairFirstModeHorizontal.height;
                // Four pieces (right, bottom, left, top) sit outside the center and move outward
                // by triggerTime * 6 px, e.g. 30 px at the hip maximum of 5.
                Rect position = new Rect((Screen.width + sizeX) / 2 + (triggerTime * adjustMaxCrosshairSize), (Screen.height - sizeY) / 2, sizeX, sizeY);
                Rect position2 = new Rect((Screen.width - sizeX) / 2, (Screen.height + sizeY) / 2 + (triggerTime * adjustMaxCrosshairSize), sizeX, sizeY);
                Rect position3 = new Rect((Screen.width - sizeX) / 2 - (triggerTime * adjustMaxCrosshairSize) - sizeX, (Screen.height - sizeY) / 2, sizeX, sizeY);
                Rect position4 = new Rect((Screen.width - sizeX) / 2, (Screen.height - sizeY) / 2 - (triggerTime * adjustMaxCrosshairSize) - sizeY, sizeX, sizeY);
                if (!aiming)
                {
                    GUI.DrawTexture(position, crosshairFirstModeHorizontal);
                    GUI.DrawTexture(position2, crosshairFirstModeVertical);
                    GUI.DrawTexture(position3, crosshairFirstModeHorizontal);
                    GUI.DrawTexture(position4, crosshairFirstModeVertical);
                }
            }
            if (crosshairSecondMode != null && currentMode == fireMode.launcher)
            {
                // The launcher crosshair is drawn at half the texture's size, centered on the
                // screen.
                int sizeX = crosshairSecondMode.width / 2;
                int sizeY = crosshairSecondMode.height / 2;
                Rect position = new Rect((Screen.width - sizeX) / 2, (Screen.height - sizeY) / 2, sizeX, sizeY);
                if (!aiming)
                    GUI.DrawTexture(position, crosshairSecondMode);
            }
        }
    }
	
	public	virtual IEnumerator FirstFireMode(){
		// Switch To first mode
        canSwitchMode = false;
        // Clearing selected for the 0.6 s switch hides the HUD and blocks CheckFireSemi.
        // canSwitchMode blocks a second switch.
        selected = false;
        // Rewind before Play restarts the switch animation even if it is still playing.
        weaponAnim.animation.Rewind("SwitchAnim");
        weaponAnim.animation.Play("SwitchAnim");
		if(PlayerPrefs.GetString("MusicOn") =="True") 
		{
		audio.clip = switchModeSound;
		audio.Play();
		}
		// The new mode and its fire rate take effect only after the 0.6 s wait.
		yield return new WaitForSeconds(0.6f);
       	currentMode = firstMode;
        fireRate = fireRateFirstMode;
        selected = true;
        canSwitchMode = true;
		
	}
	
	public	virtual IEnumerator SecondFireMode(){
		// Switch To Second mode
        canSwitchMode = false;
        selected = false;
        
		if(PlayerPrefs.GetString("MusicOn") =="True") 
		{
		audio.clip = switchModeSound;
		audio.Play();
		}
		
		// Same as FirstFireMode, except the animation is not rewound first.
		weaponAnim.animation.Play("SwitchAnim");
		yield return new WaitForSeconds(0.6f);
       	currentMode = secondMode;
        fireRate =    fireRateSecondMode;
		selected = true;
        canSwitchMode = true;
		
	}
	
	public	virtual void fireSemi () {
        // OutOfAmmo starts only at exactly zero rounds; a reload in progress also blocks firing
        // here.
        if (reloading || bulletsLeft <= 0)
        {
            if (bulletsLeft == 0)
				StartCoroutine(OutOfAmmo());
            return;
        }
        else
        {
            // If the last scheduled time is more than one fireRate old, it is moved to just before
            // now, so a long pause gives one shot rather than a catch-up burst. Example: fireRate
            // 0.1, now 5.0, nextFireTime 2.0 resets to 5.0 - dt.
            if (Time.time - fireRate > nextFireTime)
                nextFireTime = Time.time - Time.deltaTime;

            // After the first pass nextFireTime lies in the future, so the loop fires at most one
            // shot per call.
            while (nextFireTime < Time.time)
            {
                
                // Unity runs a started coroutine up to its first yield at once, so fireOneBullet
                // checks nextFireTime before the line below moves it forward.
                StartCoroutine(fireOneBullet());
                nextFireTime = Time.time + fireRate;
            }
        }
    }
	
	public	virtual void fireLauncher () {
        if (reloading || projectiles <= 0)
        {
            if (projectiles == 0)
				StartCoroutine(OutOfAmmo());
            return;
        }
        else
        {
            // Same pacing as fireSemi, but each pass launches a projectile.
            if (Time.time - fireRate > nextFireTime)
                nextFireTime = Time.time - Time.deltaTime;

            while (nextFireTime < Time.time)
            {
                
                fireProjectile();
                nextFireTime = Time.time + fireRate;
            }
        }
    }
	
	/* Fire Bursts*/
	
	public	virtual IEnumerator fireBurst () {
        int shotCounter = 0;
        // A burst already running, a reload or an empty magazine stops the request at once.
        if (reloading || bursting || bulletsLeft <= 0)
        {
            if (bulletsLeft <= 0)
				StartCoroutine(OutOfAmmo());
            yield break;
        }
		
        if (Time.time - fireRate > nextFireTime)
            nextFireTime = Time.time - Time.deltaTime;
		
        // Fires shotsPerBurst rounds burstTime apart, e.g. 3 shots over about 0.21 s. nextFireTime
        // is still in the past during the burst, so each fireOneBullet passes its check, and the
        // cooldown starts only after the last shot.
        if (Time.time > nextFireTime)
        {
            while (shotCounter < shotsPerBurst)
            {
                bursting = true;
                shotCounter++;
                if (bulletsLeft > 0)
					StartCoroutine(fireOneBullet());
                yield return new WaitForSeconds(burstTime);

            }
            nextFireTime = Time.time + fireRate;
        }
        // Also runs when the burst was skipped, so the flag is always cleared.
        bursting = false;
    }

	
    public	virtual IEnumerator fireOneBullet () {

        // Refuses while the next shot is not yet due or the weapon is being drawn.
        if (nextFireTime > Time.time || draw)
        {
            if (bulletsLeft <= 0)
				StartCoroutine(OutOfAmmo());
            yield break;
        }

        // Local forward ray with x and y jitter of up to ±0.01 * triggerTime, e.g. ±0.015 at the
        // hip base of 1.5, turned into world space.
        Vector3 direction = gameObject.transform.TransformDirection(new Vector3(Random.Range(-.01f, .01f) * triggerTime, Random.Range(-.01f, .01f) * triggerTime, 1));
        RaycastHit hit = new RaycastHit();
        // The ray starts at the parent's position; on a hit, contact becomes the hit point where
        // effects spawn.
        Vector3 contact = this.transform.parent.position;
        Quaternion rotation = new Quaternion();
        if (Physics.Raycast(contact, direction, out hit, range, layerMask.value))
        {
		/* Bullet Holes*/
            contact = hit.point;
            // Turns each spawned effect's up axis to the surface normal.
            rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

            if (hit.rigidbody) hit.rigidbody.AddForceAtPosition(force * direction, hit.point);
             // Effects are parented to the hit object so they move with it.
             if (hit.transform.tag == "Terrain")
            {
                GameObject boom = Instantiate(untagged,contact, rotation) as  GameObject;
                boom.transform.parent = hit.transform;
            }

            if (hit.transform.tag == "Generic")
            {
                GameObject bulletHole = Instantiate(Concrete,contact, rotation) as  GameObject;
                bulletHole.transform.parent = hit.transform;
            }
            if (hit.transform.tag == "Wood")
            {
                GameObject woodHole = Instantiate(Wood,contact, rotation) as  GameObject;
                woodHole.transform.parent = hit.transform;
            }

            if (hit.transform.tag == "Metal")
            {
                GameObject metalHole = Instantiate(Metal,contact, rotation) as  GameObject;
                metalHole.transform.parent = hit.transform;
            }
            if (hit.transform.tag == "Dirt")
            {
                GameObject dirtHole = Instantiate(Dirt,contact, rotation) as  GameObject;
                 dirtHole.transform.parent = hit.transform;
            }
        }
			
		// When the ray misses, hit.transform is null and every tag block is skipped. Each enemy
		// block sends ApplyDamage up the hierarchy, waits, spawns blood and stops if the collider
		// is gone. The inner if covers only the death animation; the static flag, the delayed
		// reset through Invoke and Destroy after 3 s run on every hit of that tag.
		if (hit.transform != null && hit.transform.tag == "EnemyRifalStandTower")
			{
            hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds(.001f);
                Instantiate(Blood,contact, rotation);
				// Ending here also skips the sound, flash, kick and round decrement at the end of
				// this coroutine.
				if(hit.collider == null ) yield break;
            if (hit.collider.gameObject.transform.tag == "EnemyRifalStandTower")
                hit.collider.gameObject.transform.animation.Play("Daying_on_back");
				EnemyRifalStandTower.enemydead = true;
		        Invoke("SetT",3);
            Destroy(hit.collider.gameObject,3);
			
            }
			
						if (hit.transform != null && hit.transform.tag == "EnemyRifalStand")
			{
            hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds(.001f);
                Instantiate(Blood,contact, rotation);
				if(hit.collider == null ) yield break;
            if (hit.collider.gameObject.transform.tag == "EnemyRifalStand")
                                 hit.collider.gameObject.transform.animation.Play("Daying_on_belt");
				EnemyRifalStand.enemydead = true;
		        Invoke("Set",3);
            Destroy(hit.collider.gameObject,3);
			enemy1++;
            }
			
			
            // A Player hit only receives ApplyDamage; no blood, animation or destroy follows.
            if (hit.transform != null && hit.transform.tag == "Player")
			{
            hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds(.001f);
				if(hit.collider == null ) yield break;
             if (hit.collider.gameObject.transform.tag == "Player")
                print("Hit Gun");
            }
			if (hit.transform != null && hit.transform.tag == "Enemy")
			{
				
            hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			
				yield return new WaitForSeconds(.001f);
                Instantiate(Blood,contact, rotation);
				if(hit.collider == null ) yield break;
            if (hit.collider.gameObject.transform.tag == "Enemy")
                                 hit.collider.gameObject.transform.animation.Play("MG_Die_squat");
				SimpleAL.enemydeadsmall = true;
		        Invoke("SetSimpleEnemy",3);
            Destroy(hit.collider.gameObject,3);
        }
			
						if (hit.transform != null && hit.transform.tag == "EnemyStand")
			{
            hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds(.001f);
                Instantiate(Blood,contact, rotation);
				if(hit.collider == null ) yield break;
            if (hit.collider.gameObject.transform.tag == "EnemyStand")
                hit.collider.gameObject.transform.animation.Play("MG_Die_squat");
				SimpleALStandShoot.enemystand = true;
		        Invoke("SetStand",3);
            Destroy(hit.collider.gameObject,3);
			
            }
			if (hit.transform != null && hit.transform.tag == "EnemyRifal")
			{
            hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds(.001f);
                Instantiate(Blood,contact, rotation);
				if(hit.collider == null ) yield break;
            if (hit.collider.gameObject.transform.tag == "EnemyRifal")
                         hit.collider.gameObject.transform.animation.Play("Daying_lying");
				EnemyRifal.enemyrifal = true;
		        Invoke("SetRifal",3);
            Destroy(hit.collider.gameObject,3);
			
            }
			// On an enemy hit these steps run only after the short wait above, one frame or more
			// later.
			if(PlayerPrefs.GetString("MusicOn") =="True")PlayAudioClip(soundFire,transform.position,0.7f);
        // LateUpdate compares this frame number to show the muzzle flash.
        m_LastFrameShot = Time.frameCount;
        weaponAnim.animation.Rewind("Fire");
        weaponAnim.animation.Play("Fire");
        KickBack();
        // One round is taken per completed shot.
        bulletsLeft--;
    }
	
	
	/// <summary>
	/// These reset methods are called by name through Invoke 3 s after a kill to clear each enemy
	/// class's static flag.
	/// </summary>
	public	virtual void SetStand () {
		SimpleALStandShoot.enemystand = false;
	}
	
	public	virtual void SetRifal () {
		EnemyRifal.enemyrifal = false;
	}
	
	public	virtual void Set () {
		EnemyRifalStand.enemydead = false;
		}
		
		public	virtual void SetT () {
		EnemyRifalStandTower.enemydead = false;
		}
		
		public	virtual void SetSimpleEnemy () {
		SimpleAL.enemydeadsmall = false;
	}
	
	/// <summary>
	/// Returns null and plays nothing unless the MusicOn preference is "True". Otherwise a
	/// temporary object holds the source, the pitch varies by ±5% and the object is destroyed after
	/// the clip's length.
	/// </summary>
	public	virtual AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume){
           AudioSource source = null;
		   if (PlayerPrefs.GetString("MusicOn") =="True"){
            GameObject go = new GameObject("One shot audio");
            go.transform.position  = position;
            source = go.AddComponent(typeof(AudioSource)) as AudioSource;

            source.clip = clip;

            source.volume = volume;

            source.pitch = Random.Range(0.95f,1.05f);

            source.Play();
            Destroy(go, clip.length);
		} return source;
}

	public	virtual void fireProjectile () {
        // No projectiles left, a draw in progress or a launcher reload blocks the shot.
        if (projectiles < 1 || draw || launcherReload)
            return;
        
            Rigidbody projectile = Instantiate(projectilePrefab, launchPosition.transform.position, launchPosition.transform.rotation) as Rigidbody;
            fireLauncherAnimGO.animation.Play("FireGL");
            // Velocity points along the weapon's own forward axis at projectileSpeed.
            projectile.velocity = this.transform.TransformDirection(new Vector3(0, 0, projectileSpeed));
            // The projectile ignores the player root's collider so it cannot hit the shooter on
            // launch.
            Physics.IgnoreCollision(projectile.collider, GameObject.FindWithTag("Player").transform.root.collider);
            projectiles--;
            if (canReloadLauncher) StartCoroutine(ReloadLauncher());
    }
	
	public	virtual IEnumerator OutOfAmmo() {
        
        // The reloading check comes before Reload starts, and Reload sets reloading itself before
        // its first yield.
        if (reloading || playing) yield break;

        StartCoroutine(Reload());
		playing = true;
        if (PlayerPrefs.GetString("MusicOn") =="True") PlayAudioClip(soundEmpty, transform.position, 0.7f);
        // The dry-fire animation plays at double speed from its start.
        weaponAnim.animation["Take 001"].speed = 2;
        weaponAnim.animation.Rewind("Take 001");
        weaponAnim.animation.Play("Take 001");
        yield return new WaitForSeconds(0.2f);

        playing = false;
    }
	
	public	virtual IEnumerator ReloadLauncher () {
        // Called after the decrement, so it sees the count left; the launcher stays locked for 0.5
        // s plus launcherReloadTime, e.g. 2.5 s.
        if (projectiles > 0)
        {
            launcherReload = true;
            canSwitchMode = false;
            StartCoroutine(DisableProjectileRenderer());
            yield return new WaitForSeconds(0.5f);
            if (PlayerPrefs.GetString("MusicOn") =="True") audio.PlayOneShot(soundReloadLauncher);
            weaponAnim.animation[reloadlauncher].speed = 1.2f;
            weaponAnim.animation.Play(reloadlauncher);
            yield return new WaitForSeconds(launcherReloadTime);

            canSwitchMode = true;
            launcherReload = false;
        }
        else
        {
            // With no projectiles left the rocket model stays hidden.
            if (rocket != null && projectiles == 0) rocket.renderer.enabled = false;
        }

    }
	
	public	virtual IEnumerator DisableProjectileRenderer () {
        if (rocket != null) rocket.renderer.enabled = false;
        // Keeps the rocket hidden for launcherReloadTime / 1.5, e.g. about 1.33 s with the default
        // 2.0.
        yield return new WaitForSeconds(launcherReloadTime / 1.5f);
        if (rocket != null) rocket.renderer.enabled = true;
    }

    public	virtual void EnableProjectileRenderer () {
        if (rocket != null) rocket.renderer.enabled = true;
    }

    public	virtual IEnumerator Reload() {
        // A second Reload while one is running returns at once.
        if (reloading)
            yield break;

	
        /* Clip Reload*/
		if (ammoMode == Ammo.Magazines){
		
		reloading = true;
		
		canSwitchMode = false;
        // A magazine is used only when one remains and the current one is not full; otherwise the
        // flags are set and cleared at once.
        if (magazines > 0 && bulletsLeft != bulletsPerMag)


        {
			// The reload animation is played on an object found by the name "AK47".
			GameObject.Find("AK47").animation.Play("Reload AK7");
            if (PlayerPrefs.GetString("MusicOn") =="True") audio.PlayOneShot(soundReload);
            yield return new WaitForSeconds(reloadTime);
            magazines--;
            bulletsLeft = bulletsPerMag;
        }
        reloading = false;
        canSwitchMode = true;
        // Clears isFiring so the spread can shrink after the reload.
        isFiring = false;
	}
	
	/* 1 Bullet reload */
       if (ammoMode == Ammo.Bullets)
		if ((magazines > 0) && bulletsLeft != bulletsPerMag) {
            // With more rounds in reserve than a magazine holds, it tops up to full. Example:
            // capacity 1000, 400 left and 5000 in reserve take 600, leaving 4400.
            if (magazines > bulletsPerMag) {
					canSwitchMode = false;
					reloading = true;
						weaponAnim.animation["Reload AK7"].speed = reloadAnimSpeed;
						weaponAnim.animation.Play("Reload AK7",PlayMode.StopAll);
						weaponAnim.animation.CrossFade("Reload AK7");
				if (PlayerPrefs.GetString("MusicOn") =="True") audio.PlayOneShot(soundReload);
					yield return new WaitForSeconds (reloadTime);
						magazines -= bulletsPerMag - bulletsLeft;
						bulletsLeft = bulletsPerMag;
						canSwitchMode = true;
						reloading = false;
						yield break;
					}
		else{			
				canSwitchMode = false;
				reloading = true;
						weaponAnim.animation["Reload AK7"].speed = reloadAnimSpeed;
						weaponAnim.animation.Play("Reload AK7",PlayMode.StopAll);
						weaponAnim.animation.CrossFade("Reload AK7");
						if (PlayerPrefs.GetString("MusicOn") =="True") audio.PlayOneShot(soundReload);
						yield return new WaitForSeconds (reloadTime);
						// Clamp(capacity, reserve, left + reserve). Example: capacity 30, 10 left,
						// 15 reserve gives Clamp(30, 15, 25) = 25, so 15 rounds are taken and the
						// reserve drops to 0.
						var  bullet = Mathf.Clamp(bulletsPerMag,magazines ,bulletsLeft +magazines );
						magazines -=  bullet - bulletsLeft;
						bulletsLeft = bullet;
						canSwitchMode  = true;
						reloading = false;
						yield break;
				}
		}
	}
		
		
	
	public	virtual void KickBack () {
        // Lowers the pitch angle by kickUpside and adds a random yaw within ±kickSideways; each
        // shot changes the current angles, so kicks add up.
        this.kickGO.localRotation = Quaternion.Euler(this.kickGO.localRotation.eulerAngles - new Vector3(this.kickUpside, Random.Range(-this.kickSideways, this.kickSideways), 0));
    }
	
	public	virtual IEnumerator DrawWeapon(){
        draw = true;
        canSwitchMode = false;
        audio.clip = soundDraw;
        if (PlayerPrefs.GetString("MusicOn") =="True") audio.Play();
		weaponAnim.animation.Play("Draw",PlayMode.StopAll);
		weaponAnim.animation.CrossFade("Draw");
        yield return new WaitForSeconds(drawTime);

        draw = false; 
		// Finishing a draw clears any reloading flag and re-enables switching and firing.
		reloading = false;
        canSwitchMode = true;
        selected = true; 
    }
	
	public	virtual void Deselect(){
        selected = false;
        // Snaps straight to the hip pose with no movement.
        this.transform.localPosition = hipPosition;
    }
	
	
		public	virtual void CheckFireSemi() {
        if (selected)
        {
            // Semi and auto both use the same fireSemi path here.
            if (currentMode == fireMode.semi) fireSemi();
            if (currentMode == fireMode.auto) fireSemi();
            if (currentMode == fireMode.launcher) fireLauncher();
            if (currentMode == fireMode.burst) StartCoroutine(fireBurst ());
            // Marks firing for Update's spread growth only while rounds remain.
            if (bulletsLeft > 0) isFiring = true;
        }
    }

    public	virtual void SwitchMode() {
        // Toggles between the two modes; blocked while a switch, reload, draw or launcher reload
        // holds canSwitchMode false.
        if (secondMode != fireMode.none && canSwitchMode == true)
            if (currentMode != firstMode) StartCoroutine(FirstFireMode());
            else StartCoroutine(SecondFireMode());
    }
	
    public	virtual void Aiming() {
        // Only flips the aim request; Update decides each frame whether aiming actually applies.
        if (aimingc == false) aimingc = true;
        else aimingc = false;
    }
	
    public	virtual void Main () {
	}

} //Script
