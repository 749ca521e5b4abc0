/*
 * Tower enemy that each frame measures its distance to the Player-tagged target found in Start
 * and, once within stop, sets IsAttacking, turns to face the target and fires Bullet rigidbodies
 * from SpawnPoint on a fireRate cooldown. It has no idle branch and no player-health check, and
 * IsAttacking is never cleared in this class. The static enemydead flag, shared by every instance,
 * stops new attacks while it is true.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyRifalStandTower : MonoBehaviour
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
    /// Static, so setting it pauses attacks on every tower at once.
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
            animation.CrossFade("Fire_standing");
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
            if (Time.time > nextFire)
            {
                // With fireRate 0.5 the tower fires at most twice per second; the first shot goes
                // out as soon as Time.time passes the initial nextFire of 0.
                nextFire = Time.time + fireRate;
                Rigidbody rigidbodyInstance = (Rigidbody)UnityEngine.Object.Instantiate(Bullet, SpawnPoint.position, SpawnPoint.rotation);
                rigidbodyInstance.AddForce(SpawnPoint.forward);
            }
        }
    }

    public virtual void Update()
    {
        // Distance is read before the enemydead check, so the public field stays current even
        // while the flag is set.
        distance = Vector3.Distance(myTransform.position, target.position);
        if (!enemydead)
        {
            if (!IsAttacking) distance = Vector3.Distance(myTransform.position, target.position);
            if (distance <= stop)
            {
                IsAttacking = true;
                Attacking();
            }
        }
    }

    public virtual void OnCollisionEnter(Collision other) {}

    public virtual void OnDrawGizmos() {}
}
