/*
 * Patrolling enemy that picks a behavior each frame from its distance to the Player-tagged target:
 * beyond range it walks a waypoint loop, between range2 and range it runs at the player, between
 * stop and range2 it advances with a firing-walk animation without shooting, and within stop it
 * stands, turns and fires. Any collision sets the static enemydeadsmall flag, which pauses Update
 * on every instance until a coroutine clears it. When GameController.maxHealth is zero or below,
 * the enemy idles and disables itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SimpleAL : MonoBehaviour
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
    /// Static, so one collision pauses every SimpleAL in the scene, not only the one that was hit.
    /// </summary>
    [NonSerialized]
    public static bool enemydeadsmall;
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
        // With no waypoints the component disables itself, since the patrol branch indexes
        // waypoints[targetwaypoint].
        if (waypoints.Length <= 0)
        {
            Debug.Log("No waypoints on " + name);
            enabled = false;
        }
        targetwaypoint = 0;
        target = GameObject.FindWithTag("Player").transform;
    }

    public virtual IEnumerator OnCollisionEnter(Collision other)
    {
        // Unity runs this as a coroutine: the flag is set for any collision; a Bullet-tagged hit
        // clears it after 1 second and again 5 seconds later, while any other hit clears it after
        // 5 seconds.
        enemydeadsmall = true;
        if (other.gameObject.tag == "Bullet")
        {
            print("--OK---");
            enemydeadsmall = true;
            yield return new WaitForSeconds(1);
            enemydeadsmall = false;
        }
        yield return new WaitForSeconds(5);
        enemydeadsmall = false;
    }

    public virtual void Attacking()
    {
        if (IsAttacking)
        {
            animation.CrossFade("MG_TwoHhands_shooting_staying");
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
            if (Time.time > nextFire)
            {
                nextFire = Time.time + fireRate;
                Rigidbody rigidbodyInstance = (Rigidbody)UnityEngine.Object.Instantiate(Bullet, SpawnPoint.position, SpawnPoint.rotation);
                rigidbodyInstance.AddForce(SpawnPoint.forward);
                // Each spawned bullet is removed two seconds after firing, whether or not it hits
                // anything.
                UnityEngine.Object.Destroy(rigidbodyInstance.gameObject, 2);
            }
        }
    }

    public virtual void Update()
    {
        if (!enemydeadsmall)
        {
            if (GameController.maxHealth <= 0)
            {
                enabled = false;
                animation.CrossFade("MR_IDLE");
                distance = 40;
                IsAttacking = false;
                // Returning here skips the distance bands, so the disabled enemy does nothing more
                // this frame.
                return;
            }
            else
            {
                distance = Vector3.Distance(myTransform.position, target.position);
            }
            // With defaults 30, 20 and 10, a distance of 35 patrols, 25 runs, 15 walks firing and
            // 8 shoots; exactly 20 takes the run band because it is tested first.
            if (distance > range)
            {
                if (Vector3.Distance(_transform.position, waypoints[targetwaypoint].position) <= waypointRadius)
                {
                    // Advances only once within waypointRadius; past the last index it wraps to 0,
                    // and with loop off the component is disabled after this frame still steers
                    // toward waypoint 0.
                    targetwaypoint++;
                    if (targetwaypoint >= waypoints.Length)
                    {
                        targetwaypoint = 0;
                        if (!loop) enabled = false;
                    }
                }
                animation.CrossFade("MG_Casual_walk");
                _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.LookRotation(waypoints[targetwaypoint].position - _transform.position), rotationSpeed * Time.deltaTime);
                // MoveTowards never overshoots the waypoint and steps at most speed * deltaTime,
                // e.g. 1 * 0.02 = 0.02 units per frame.
                _transform.position = Vector3.MoveTowards(_transform.position, waypoints[targetwaypoint].position, Time.deltaTime * speed);
            }
            else if (distance >= range2 && distance <= range)
            {
                IsAttacking = false;
                animation.CrossFade("MG_run");
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
                // Moves along the current facing rather than straight at the player, so the turns
                // before and after this step bend the path toward the player.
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
        // Returns early when the array is unassigned.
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
