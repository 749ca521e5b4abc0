/*
 * Patrolling enemy driven by distance to the Player-tagged target: beyond range it walks its
 * waypoints, between range2 and range it runs at the player, between stop and range2 it advances
 * with a firing-walk animation, and within stop it stands, turns and fires Bullet rigidbodies on a
 * fireRate cooldown. The static enemystand flag, shared by every instance, halts all of this while
 * it is true, and there is no player-health check. A Bullet-tagged collision plays a death
 * animation and destroys the bullet.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleALStandShoot : MonoBehaviour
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
    public Transform[] waypoints;
    public float waypointRadius = 1;
    public bool loop = true;
    public float distance;
    private Vector3 currentHeading;
    private Vector3 targetHeading;
    /// <summary>
    /// Static, so while it is true every instance freezes at once.
    /// </summary>
    [NonSerialized]
    public static bool enemystand;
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
        // Disables the component when the array is empty, because the patrol branch indexes
        // waypoints[targetwaypoint].
        if (waypoints.Length <= 0)
        {
            Debug.Log("No waypoints on " + name);
            enabled = false;
        }
        targetwaypoint = 0;
        target = GameObject.FindWithTag("Player").transform;
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        // Only Bullet-tagged objects trigger this; Update keeps running afterward.
        if (other.gameObject.tag == "Bullet")
        {
            animation.CrossFade("MR_Die_squat");
            UnityEngine.Object.Destroy(other.gameObject);
        }
    }

    public virtual void Attacking()
    {
        if (IsAttacking)
        {
            animation.CrossFade("MR_Fire_standing");
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
            if (Time.time > nextFire)
            {
                // With fireRate 0.5 at most two shots per second; the first fires as soon as
                // Time.time passes the initial nextFire of 0.
                nextFire = Time.time + fireRate;
                Rigidbody rigidbodyInstance = (Rigidbody)UnityEngine.Object.Instantiate(Bullet, SpawnPoint.position, SpawnPoint.rotation);
                rigidbodyInstance.AddForce(SpawnPoint.forward);
            }
        }
    }

    public virtual void Update()
    {
        if (!enemystand)
        {
            distance = Vector3.Distance(myTransform.position, target.position);
            // Defaults 30, 20 and 10 give: over 30 patrol, 20 to 30 run, over 10 up to 20 walk
            // firing, 10 or less shoot; exactly 20 falls in the run band since that band is tested
            // first.
            if (distance > range)
            {
                // The index moves on only within waypointRadius; after the last waypoint it wraps
                // to 0, and with loop off the component is disabled once this frame ends.
                if (Vector3.Distance(_transform.position, waypoints[targetwaypoint].position) <= waypointRadius)
                {
                    targetwaypoint++;
                    if (targetwaypoint >= waypoints.Length)
                    {
                        targetwaypoint = 0;
                        if (!loop) enabled = false;
                    }
                }
                animation.CrossFade("MG_Casual_walk");
                _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.LookRotation(waypoints[targetwaypoint].position - _transform.position), rotationSpeed * Time.deltaTime);
                // MoveTowards stops exactly on the waypoint instead of overshooting; each step is
                // speed * deltaTime.
                _transform.position = Vector3.MoveTowards(_transform.position, waypoints[targetwaypoint].position, Time.deltaTime * speed);
            }
            else if (distance >= range2 && distance <= range)
            {
                IsAttacking = false;
                animation.CrossFade("MG_run");
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
                // Steps along the current facing, so the player is approached along a curve while
                // the Slerp turns catch up.
                myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
            }
            else if (distance <= range2 && distance > stop)
            {
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
                myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
                IsAttacking = false;
                animation.CrossFade("MG_Fire_walk");
            }
            else if (distance <= stop)
            {
                IsAttacking = true;
                Attacking();
            }
        }
    }

    public virtual void OnDrawGizmos()
    {
        // Returns early when no array is assigned.
        if (waypoints == null) return;
        for (int i = 0; i < waypoints.Length; i++)
        {
            Vector3 wp = waypoints[i].position;
            if (i > 0)
            {
                Vector3 prev = waypoints[i - 1].position;
            }
        }
    }
}
