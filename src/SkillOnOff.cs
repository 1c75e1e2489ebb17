/*
 * Each frame, turns a UI button on or off. The button is on only when the player has enough MP for
 * one skill and has reached the required transform level.
 */
using UnityEngine;

public class SkillOnOff : MonoBehaviour {
	PlayerBehaviour playerBehaviour;
	public bool isSkillKameha = true;
	public bool isSkillBigBall = true;
	public int UnlockIfTransformSS = 2;
	float MPNeedsToUse;
	// Use this for initialization
	void Start () 
	{
		playerBehaviour = (FindObjectOfType(typeof(PlayerBehaviour))as PlayerBehaviour);

		// Kameha takes priority when both flags are set. With neither flag set the cost stays 0,
		// so only the transform level matters.
		if(this.isSkillKameha)
		{
			MPNeedsToUse = playerBehaviour.KamehaNeedsMP;
		}
		else if(this.isSkillBigBall)
		{
			MPNeedsToUse = playerBehaviour.BigBallNeedsMP;
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(playerBehaviour.PlayerMP >= MPNeedsToUse && playerBehaviour.currentTransform >= this.UnlockIfTransformSS)
		{
			this.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
		}
		else
		{
			this.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
		}
	}
}
