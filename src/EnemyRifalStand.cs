/*
 * Stationary enemy that each frame measures its distance to the Player-tagged target found in
 * Start and, once within stop, turns toward it and fires Bullet rigidbodies from SpawnPoint on a
 * fireRate cooldown, otherwise idling. Awake caches the transform that Update and Attacking use,
 * and Start looks up the target, so both must run before Update. When GameController.maxHealth is
 * zero or below, the enemy idles and disables itself.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyRifalStand : MonoBehaviour
{
    public Transform target;
    public int moveSpeed = 3;
    public int rotationSpeed = 3;
    public float range = 30;
    public float range2 = 20;
    public float stop = 10;
    public float fireRate = 0.5f;
    public float nextFire;
    public int speed = 1;
    public bool IsAttacking;
    public Rigidbody Bullet;
    public Transform SpawnPoint;
    public Transform myTransform;
    public float waypointRadius = 1;
    public bool loop = true;
    public float distance;
    private Vector3 currentHeading;
    private Vector3 targetHeading;
    /// <summary>
    /// Static, so one value governs every EnemyRifalStand in the scene at once; while it is true,
    /// Update only clears IsAttacking.
    /// </summary>
    [NonSerialized]
    public static bool enemydead;
    private int targetwaypoint;
    private Transform _transform;

    public virtual void Awake()
    {
        myTransform = transform;
    }

    public virtual void Start()
    {
        enabled = true;
        _transform = transform;
        target = GameObject.FindWithTag("Player").transform;
    }

    public virtual void Attacking()
    {
        if (IsAttacking)
        {
            animation.CrossFade("MR_Fire_standing");
            // Slerp with t = rotationSpeed * deltaTime turns a fraction of the remaining angle
            // each frame, e.g. 3 * 0.02 s = 0.06, about 6 percent.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
            if (Time.time > nextFire)
            {
                // nextFire holds the earliest time of the next shot; with fireRate 0.5 that allows
                // at most two shots per second.
                nextFire = Time.time + fireRate;
                Rigidbody rigidbodyInstance = (Rigidbody)UnityEngine.Object.Instantiate(Bullet, SpawnPoint.position, SpawnPoint.rotation);
                rigidbodyInstance.AddForce(SpawnPoint.forward);
            }
        }
    }

    public virtual void Update()
    {
        if (!enemydead)
        {
            if (GameController.maxHealth <= 0)
            {
                enabled = false;
                animation.CrossFade("MR_IDLE");
                // Forcing distance to 40 sends the check below to the idle branch as long as stop
                // is under 40; the disable takes effect from the next frame, so this frame still
                // finishes.
                distance = 40;
                IsAttacking = false;
            }
            else
            {
                distance = Vector3.Distance(myTransform.position, target.position);
            }
            if (distance <= stop)
            {
                IsAttacking = true;
                Attacking();
            }
            else
            {
                animation.CrossFade("MR_IDLE");
            }
        }
        else IsAttacking = false;
    }

    public virtual void OnGUI() {}

    public virtual void OnCollisionEnter(Collision other) {}
}
