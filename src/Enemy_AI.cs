/*
 * Moves an enemy toward the object tagged Player with a NavMeshAgent and sets its animator flags
 * from the distance. Between 2.3 and 700 units it walks and re-targets the player's position each
 * frame; nearer or farther it stops. Within 5 units the attack flag is set too, so from 2.3 to 5
 * it walks and attacks at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class Enemy_AI : MonoBehaviour {
	
	public Transform target;
	private NavMeshAgent Agent;
	public int movespeed;
	public int rotationspeed;
	public float distanceFromPlayer;
	public Animator anim;

	public float MovementDirection;

	public bool ChangeDirection = false;

	public float distancebetweencarAndEnemy;

	Transform myTransform;

	// Use this for initialization
	void Start () {
		Agent = this.GetComponent<NavMeshAgent>();
		anim = this.GetComponent<Animator>();
		target = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{

		distanceFromPlayer = Vector3.Distance(transform.position, target.position);

		if (distanceFromPlayer <= 700 && distanceFromPlayer >= 2.3f) 
		{
			Agent.Resume();
				anim.SetBool ("iswalking", true);
				Agent.SetDestination (target.position);
		}
		else
		{
			Agent.Stop();
				anim.SetBool ("iswalking", false);
		}

		if (distanceFromPlayer <=5) {

				anim.SetBool ("attack",true);

		} else {
				anim.SetBool ("attack",false);
		}

		if (ChangeDirection == true) 
		{
				this.GetComponent<Rigidbody> ().AddForce (Vector3.left * movespeed * Time.deltaTime);
		}
	}
}
