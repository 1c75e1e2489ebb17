/*
 * A skill object that destroys itself DestroyAfterTime seconds after Start. At Start it mirrors
 * its x scale according to which side of the player it spawned on.
 */
using UnityEngine;

public class Skill : MonoBehaviour {
	public  float Speed = 6;
	public float DestroyAfterTime = 0.5F;
	public bool destroyIfHaveCollision = true;
	public float Damage = 1;

	float startLocalScale;
	PlayerBehaviour playerBehaviour;
	// Use this for initialization
	void Start () 
	{
		playerBehaviour = (FindObjectOfType(typeof(PlayerBehaviour))as PlayerBehaviour);

		Destroy(gameObject, DestroyAfterTime);

		startLocalScale = this.transform.localScale.x;
		// When it spawns left of the player, the x scale is negated so it faces left. Otherwise
		// the starting scale is kept.
		if(this.transform.position.x < playerBehaviour.transform.position.x)
		{
			this.transform.localScale = new Vector3(  -startLocalScale,  this.transform.localScale.y,this.transform.localScale.z);
		}
		else
		{
			this.transform.localScale = new Vector3(startLocalScale,  this.transform.localScale.y,  this.transform.localScale.z);

		}
	}
	
	void Update () 
	{


	
	}
	void OnTriggerEnter2D(Collider2D collider)
	{

	}
}
