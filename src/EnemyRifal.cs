/*
 * Moves an enemy along a waypoint patrol until the object tagged Player is close, then turns
 * toward it and runs at it, and fires bullet rigidbodies once within stop distance. Each frame
 * Update picks a band from the distance to the player and calls Attacking only in the closest
 * band. The static enemyrifal flag and GameController.maxHealth can halt all of this.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyRifal : MonoBehaviour
{
	public Transform target;

	public int moveSpeed = 3;

	public int rotationSpeed = 3;

	public float range = 30f;

	public float range2 = 20f;

	public float stop = 10f;

	public float fireRate = 0.5f;

	public float nextFire;

	[NonSerialized]
	public static bool enemyrifal;

	public int speed = 1;

	public bool IsAttacking;

	public Rigidbody Bullet;

	public Transform SpawnPoint;

	public Transform myTransform;

	public Transform[] waypoints;

	public float waypointRadius = 1f;

	public bool loop = true;

	public float distance;

	private Vector3 currentHeading;

	private Vector3 targetHeading;

	private int targetwaypoint;

	private Transform _transform;

	public virtual void Awake()
	{
		myTransform = transform;
	}

	/// <summary>
	/// If no waypoints are set, the component turns itself off, because Update reads
	/// waypoints[targetwaypoint]. The player is looked up by tag only here.
	/// </summary>
	public virtual void Start()
	{
		enabled = true;
		_transform = transform;
		if (waypoints.Length <= 0)
		{
			Debug.Log("No waypoints on " + name);
			enabled = false;
		}
		targetwaypoint = 0;
		target = GameObject.FindWithTag("Player").transform;
	}

	public virtual void Attacking()
	{
		if (IsAttacking)
		{
			animation.CrossFade("Fire_standing");
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
			// nextFire limits the rate of fire: a shot at Time.time 2.0 with fireRate 0.5 blocks
			// further shots until after 2.5.
			if (Time.time > nextFire)
			{
				nextFire = Time.time + fireRate;
				Rigidbody rigidbodyInstance = (Rigidbody)UnityEngine.Object.Instantiate(Bullet, SpawnPoint.position, SpawnPoint.rotation);
				rigidbodyInstance.AddForce(SpawnPoint.forward);
			}
		}
	}

	public virtual void Update()
	{
		// The field is static, so setting it freezes every instance at once.
		if (!enemyrifal)
		{
			// The component disables itself after switching to idle, so it stays idle until
			// something re-enables it.
			if (GameController.maxHealth <= 0)
			{
				enabled = false;
				animation.CrossFade("MR_IDLE");
				distance = 40f;
				IsAttacking = false;
				return;
			}
			else
			{
				distance = Vector3.Distance(myTransform.position, target.position);
			}
			// With the defaults, a player 35 units away means patrol, 20 means chase and 8 means
			// attack; a distance of exactly 30 falls to the chase band.
			if (distance > range)
			{
				if (Vector3.Distance(_transform.position, waypoints[targetwaypoint].position) <= waypointRadius)
				{
					targetwaypoint++;
					// After the last waypoint the index wraps to 0; with loop off, the component
					// also disables.
					if (targetwaypoint >= waypoints.Length)
					{
						targetwaypoint = 0;
						if (!loop)
						{
							enabled = false;
						}
					}
				}
				animation["Walking"].speed = 0.5f;
				animation.CrossFade("Walking");
				// The Slerp factor is rotationSpeed*deltaTime, for example 3 × 0.02 = 0.06 of the
				// remaining turn per frame, so the heading eases in rather than snapping.
				_transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.LookRotation(waypoints[targetwaypoint].position - _transform.position), rotationSpeed * Time.deltaTime);
				_transform.position = Vector3.MoveTowards(_transform.position, waypoints[targetwaypoint].position, Time.deltaTime * speed);
			}
			else if (distance <= range2 && distance >= range)
			{
				IsAttacking = false;
				animation.CrossFade("Run");
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
			}
			else if (distance <= range && distance > stop)
			{
				animation.CrossFade("Run");
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
				myTransform.position = myTransform.position + myTransform.forward * moveSpeed * Time.deltaTime;
				IsAttacking = false;
			}
			else if (distance <= stop)
			{
				IsAttacking = true;
				Attacking();
			}
		}
	}

	public virtual void OnCollisionEnter(Collision other)
	{
	}

	public virtual void OnDrawGizmos()
	{
		if (waypoints == null)
		{
			return;
		}
		for (int i = 0; i < waypoints.Length; i++)
		{
			Vector3 position = waypoints[i].position;
			if (i > 0)
			{
				Vector3 position2 = waypoints[i - 1].position;
			}
		}
	}

	public virtual void Main()
	{
	}
}
