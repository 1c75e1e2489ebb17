/*
 * An effect object that, at Start, mirrors its x scale according to its side of the player. It
 * uses the opposite rule to Skill: the scale is negated when the effect sits to the player's
 * right.
 */
using UnityEngine;

public class SkillEffect : MonoBehaviour {
	float startLocalScale;
	PlayerBehaviour playerBehaviour;
	// Use this for initialization
	void Start () 
	{
		playerBehaviour = (FindObjectOfType(typeof(PlayerBehaviour))as PlayerBehaviour);

		startLocalScale = this.transform.localScale.x;

		if(this.transform.position.x > playerBehaviour.transform.position.x)
		{
			this.transform.localScale = new Vector3(  -startLocalScale,  this.transform.localScale.y,this.transform.localScale.z);
		}
		else
		{
			this.transform.localScale = new Vector3(startLocalScale,  this.transform.localScale.y,  this.transform.localScale.z);

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
