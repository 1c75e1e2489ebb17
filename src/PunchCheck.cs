/*
 * During the boss fight this component rescans nearby 2D colliders every frame. It judges
 * Left/Right button presses sent to DetermineTarget against the nearest punch at or above it. A
 * matching press plays feedback, hides that punch and reports it to SpawnPunch. A wrong press
 * shows miss text, stuns the player and ends the fight through EndFightScreen. EndFightScreen sets
 * isOver, which stops both scanning and input until the object is re-enabled, then returns either
 * to the guide's practice flow or to in-game.
 */
using UnityEngine;

public class PunchCheck : MonoBehaviour {

	GameController gameController;
	PlayerBehaviour playerBehaviour;
	SpawnPunch spawnPunch;
	GuideCTL guideCTL;
	/// <summary>
	/// Radius in world units of the circle that FindTargets scans around this object.
	/// </summary>
	float range = 7f;
	Transform target;
	Collider2D[] targets;
	bool aiming;
	/// <summary>
	/// Set only by EndFightScreen and cleared in Start and OnEnable; while true, Update and
	/// DetermineTarget do nothing.
	/// </summary>
	public bool isOver;
	public GameObject goodEffect,goodText,missText;

	void Start () {
		gameController = FindObjectOfType (typeof(GameController)) as GameController;
		spawnPunch = FindObjectOfType (typeof(SpawnPunch)) as SpawnPunch;
		playerBehaviour = FindObjectOfType (typeof(PlayerBehaviour)) as PlayerBehaviour;
		guideCTL = FindObjectOfType (typeof(GuideCTL)) as GuideCTL;
		isOver = false;
	}
	void OnEnable(){
		isOver = false;
	}
	// Update is called once per frame
	void Update () {
		if(gameController.GetCurrentState()!=GameStates.BOSSFIGHT){
			return;
		}
		if (!isOver) {
			// Resetting each frame means a press with no qualifying punch leaves target pointing
			// at this object itself.
			target = this.transform;
			FindTargets ();		
		}
	}
	public void DetermineTarget(string whichPressedButton){
		if (!isOver) {
			// 1000 exceeds any distance inside the 7-unit scan, so the first qualifying punch is
			// always taken; with `<=`, a later punch at an equal distance replaces an earlier one.
			float minimumDistanceToTarget = 1000;
			if (targets.Length > 0) {
				for(int i =0;i < targets.Length;i++){
					// Both tags use the same height test, so punches below this object's y are
					// ignored.
					if((targets[i].transform.tag == "PunchLeft" && targets[i].transform.position.y >= this.transform.position.y) 
						|| (targets[i].transform.tag == "PunchRight" && targets[i].transform.position.y >= this.transform.position.y)){
						aiming = true;
						if (Vector3.Distance (targets [i].transform.position, this.transform.position) <= minimumDistanceToTarget) {
							target = targets [i].transform;
							minimumDistanceToTarget = Vector3.Distance (targets [i].transform.position, this.transform.position);
						}
					}
				}
			}

			// find text is displaying then delete them
			GameObject[] fsTexts;
			// Any FsText objects still on screen are destroyed before new feedback is spawned.
			fsTexts = GameObject.FindGameObjectsWithTag ("FsText");
			foreach(GameObject fsTextdestroy in fsTexts){

				Destroy (fsTextdestroy);
			}
			// Because && binds tighter than ||, this reads as (Left with PunchLeft) or (Right with
			// PunchRight).
			if (whichPressedButton == "Left" && target.transform.tag == "PunchLeft" || whichPressedButton == "Right" && target.transform.tag == "PunchRight"){
				Debug.Log("Nhan dung huong");
				Instantiate(goodEffect, new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z), this.transform.localRotation);
				Instantiate(goodText, new Vector3(this.transform.position.x, this.transform.position.y, goodText.transform.position.z), this.transform.localRotation);
				target.gameObject.SetActive(false);
				SoundController.PlaySound(soundsGame.punch);
				Vibration.Vibrate (20);
				spawnPunch.Finish1Punch();
			}
			else if(whichPressedButton == "Left" && target.transform.tag == "PunchRight" || whichPressedButton == "Right" && target.transform.tag == "PunchLeft"){
				Debug.Log("Nhan sai huong");
				Instantiate(missText, new Vector3(this.transform.position.x, this.transform.position.y, goodText.transform.position.z), this.transform.localRotation);
				target.gameObject.GetComponent<PunchFS>().MissPunch();
				playerBehaviour.StunNow();
				EndFightScreen(false);
			}else if(target = this.transform){
				Instantiate(missText, new Vector3(this.transform.position.x, this.transform.position.y, goodText.transform.position.z), this.transform.localRotation);
				Debug.Log("Nhan sai huong, target =null");
				EndFightScreen(false);
			}
		}
	}
	void FindTargets(){
		targets = Physics2D.OverlapCircleAll(this.transform.position,range);
	}

	public void EndFightScreen(bool DameBoss){
		isOver = true;
		Time.timeScale = 1f;
		if (DameBoss) {
			playerBehaviour.dameBoss ();
			if(guideCTL.isPracticing){
				
				// In practice mode every PunchFS is hidden and control goes back to the guide; a
				// hit schedules FinishThisPractice one second later.
				PunchFS[] listOfPunch = FindObjectsOfType (typeof(PunchFS)) as PunchFS[];
				foreach (PunchFS eachPunch in listOfPunch) {
					eachPunch.gameObject.SetActive (false);
				}
				gameController.BackToGuide ();
				guideCTL.Invoke ("FinishThisPractice", 1f);
			} else {
				Invoke ("BackToInGame", 0f);	
			}
		}else if(!DameBoss){
			if(guideCTL.isPracticing){
				PunchFS[] listOfPunch = FindObjectsOfType (typeof(PunchFS)) as PunchFS[];
				foreach (PunchFS eachPunch in listOfPunch) {
					eachPunch.gameObject.SetActive (false);
				}
				gameController.BackToGuide ();
				// A failed practice schedules GoToTryAgain on the guide after one second instead.
				guideCTL.Invoke ("GoToTryAgain", 1f);
			} else {
				// A zero-delay Invoke hands BackToInGame to Unity's scheduler rather than calling
				// it inline.
				Invoke ("BackToInGame", 0f);	
			}
		}
	}
	void BackToInGame(){
		// FindObjectsOfType returns only active objects, so this hides every punch still showing
		// before returning to in-game.
		PunchFS[] listOfPunch = FindObjectsOfType (typeof(PunchFS)) as PunchFS[];
		foreach (PunchFS eachPunch in listOfPunch) {
			eachPunch.gameObject.SetActive (false);
		}
		gameController.GoToIngame ();
	}

}
