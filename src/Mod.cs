/*
 * Drives one enemy that chases the player, attacks when it is adjacent, takes hits and dies. Start
 * picks a speed from the score and sets up health. Update then moves the enemy, times attacks with
 * IdleLoad and hurtPlayerCountTime, and flips it to face the player, except during game over,
 * tutorial and boss-fight states. Damage arrives through ModHurt, which may teleport the enemy
 * once or pass to ModDie. ModDie either knocks the body away and later calls Inactive, or explodes
 * it at once. Bosses play the BossWin coroutine instead, and guide outcomes reach GuideCTL through
 * delayed Invoke calls.
 */
using UnityEngine;
using System.Collections;

public class Mod : MonoBehaviour {
	/// <summary>
	/// Chase speed in units per second, chosen once in Start and passed to MoveTowards every frame.
	/// </summary>
	private float Speed;
	public float MinSpeed = 8f;
	public float MaxSpeed = 12f;
	private GameController gameController;
	private PlayerBehaviour playerBehaviour;
	private GuideCTL guideCTL;
	public GameObject FootSign;
	public GameObject BoomEffect;
	private float countTimeStep;
	protected Animator dieuKhienAnimation;
	/// <summary>
	/// Set by ModDie and BossWin; once true, Update does nothing and ModHurt ignores further hits.
	/// </summary>
	public bool isDead;
	/// <summary>
	/// Magnitude of the x scale used for facing; Update sets its sign every frame.
	/// </summary>
	private float startLocalScale;
	public float startModHP = 1;
	/// <summary>
	/// Current health, reset to startModHP in Start and lowered by ModHurt; zero or below means
	/// death.
	/// </summary>
	private float modHP;
	public GameObject HpObject;
	/// <summary>
	/// Seconds since the last hit or push; the enemy chases and attacks only after this passes 0.6,
	/// so every hit stalls it.
	/// </summary>
	private float IdleLoad;
	public float hurtPlayerDelayTime = 1f;
	/// <summary>
	/// Seconds counted toward the next attack; it only grows while the enemy is past its stall, and
	/// an attack needs more than 2.
	/// </summary>
	private float hurtPlayerCountTime;
	public float ModDamge = 5;
	private bool isNextToPlayer;
	public bool isSwitchMod;
	/// <summary>
	/// Lets SwitchPosition run at most once per life; cleared after the first teleport.
	/// </summary>
	private bool canSwitch = true;
	private float switchDistance = 2f;
	public GameObject SwitchEffect;
	public GameObject HPGroup;
	public GameObject CoinOb;
	public GameObject MeatOb;
	public bool isBoss;
	private float blockPercent;

	// Use this for initialization
	void Start () {
		// The scene lookups run once here, so these objects must exist when the enemy starts;
		// every later method reads the references.
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
		guideCTL = FindObjectOfType(typeof(GuideCTL)) as GuideCTL;
		dieuKhienAnimation = gameObject.GetComponent<Animator>();
		startLocalScale = transform.localScale.x;

		// Adding to both bounds speeds the enemy up as the score grows, e.g. above 1500 with defaults
		// the range is 13 to 17.
		if(gameController.Score <= 50)
		{
			Speed = Random.Range(MinSpeed,MaxSpeed);
		}
		else if(gameController.Score > 50 && gameController.Score <= 200)
		{
			Speed = Random.Range(MinSpeed,MaxSpeed);
		}
		else if(gameController.Score > 200 && gameController.Score <= 300)
		{
			Speed = Random.Range(MinSpeed+1,MaxSpeed+1);
		}
		else if(gameController.Score > 300 && gameController.Score <= 400)
		{
			Speed = Random.Range(MinSpeed+1,MaxSpeed+1);
		}
		else if(gameController.Score > 400 && gameController.Score <= 600)
		{
			Speed = Random.Range(MinSpeed+2,MaxSpeed+2);
		}
		else if(gameController.Score > 600 && gameController.Score <= 800)
		{
			Speed = Random.Range(MinSpeed+3,MaxSpeed+3);
		}
		else if(gameController.Score > 800 && gameController.Score <= 1500)
		{
			Speed = Random.Range(MinSpeed+4,MaxSpeed+4);
		}
		else if(gameController.Score > 1500)
		{
			Speed = Random.Range(MinSpeed+5,MaxSpeed+5);
		}
		// From here on, every facing flip uses this fixed magnitude of 1.5.
		startLocalScale = 1.5f;



		isDead =false;
		modHP =startModHP;
		isNextToPlayer = false;
		// Starting above 2 lets the first attack come as soon as the enemy reaches the player,
		// with no wait.
		hurtPlayerCountTime = 10;
		// Resets the bar to full width for a fresh life.
		if(HPGroup.activeSelf){
			HpObject.transform.localScale = new Vector3(1,HpObject.transform.localScale.y,HpObject.transform.localScale.z);
		}
		canSwitch = true;
		// One-hit enemies show no health bar; any larger starting health shows it.
		if(startModHP <= 1){
			HPGroup.SetActive(false);
		}else {
			HPGroup.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
		// The enemy stays frozen in place in these three states.
		if(	gameController.GetCurrentState() == GameStates.GAMEOVER 
			|| gameController.GetCurrentState() == GameStates.TUTORIAL
			|| gameController.GetCurrentState() == GameStates.BOSSFIGHT)
				return;
		if(isDead)
		{
			return;
		}
		IdleLoad += Time.deltaTime;
		// Worked timing: ModHurt zeroes IdleLoad and sets hurtPlayerCountTime to 1.5, so the enemy
		// stands still for 0.6 s, then needs 0.5 s more of counting, and can strike about 1.1 s
		// after a hit.
		if(IdleLoad > 0.6f){
			dieuKhienAnimation.SetBool("isIdle",true);
			dieuKhienAnimation.SetBool("isDie",false);


			// Beyond 1.3 units it keeps closing in; within that it snaps to exactly 1.2 units on
			// the side it already occupies, keeping a fixed gap instead of overlapping the player.
			if(Vector3.Distance(transform.position,playerBehaviour.transform.position) > 1.3f)
		{
			isNextToPlayer = false;
			transform.position = Vector3.MoveTowards(transform.position, playerBehaviour.transform.position, Speed* Time.deltaTime);
	
		}else{
				isNextToPlayer = true;
				if(transform.position.x >= playerBehaviour.transform.position.x){
				transform.position = playerBehaviour.transform.position + Vector3.right*1.2f;
				}else{
					transform.position = playerBehaviour.transform.position + Vector3.left*1.2f;
				}
			}
			hurtPlayerCountTime += Time.deltaTime;
			// An attack needs the enemy adjacent, more than 2 s of counting, the player not
			// mid-attack, and time running at normal speed.
			if(isNextToPlayer && hurtPlayerCountTime > 2 && !playerBehaviour.GetComponent<PlayerBehaviour>().isAttacking && Time.timeScale == 1 && !isDead)
		{	
				dieuKhienAnimation.SetTrigger("isFight");
				// The roll spans 0.0 to 99.9 in steps of 0.1. A stored BlockPercent of 25
				// therefore blocks on 0.0 through 24.9, which is 250 of the 1000 outcomes. A block
				// kills the enemy with full knockback and lets the DeTu object respond.
				if(Random.Range(0,1000)/10f < PlayerPrefs.GetFloat("BlockPercent")){
					Debug.Log("(float)(Random.Range(0,1000))/10="+Random.Range(0,1000)/10f+"------BlockPercent Of DeTu:"+PlayerPrefs.GetFloat("BlockPercent"));
					ModDie(false);
					DeTu dtu = FindObjectOfType(typeof(DeTu)) as DeTu;
					dtu.ProtectPlayer(gameObject);
					if(gameController.GetCurrentState() == GameStates.GUIDE){
						Invoke("GoToTryAgain",1);
					}
				}else{
					Debug.Log("(float)(Random.Range(0,1000))/10="+Random.Range(0,1000)/10f+"----randomHPToUseFreeBlock:"+PlayerPrefs.GetInt("randomHPToUseFreeBlock")+"------BlockPercent Of DeTu:"+PlayerPrefs.GetFloat("BlockPercent"));
					
					// A free block applies only when the flag is non-zero, the player's HP is
					// below the stored threshold, and a DeTu has been selected; setting the flag
					// to 0 spends it.
					if((PlayerPrefs.GetInt("freeBlock")!=0) && (playerBehaviour.PlayerHP < PlayerPrefs.GetInt("randomHPToUseFreeBlock")) && PlayerPrefs.HasKey("SelectedDeTu")){
						Debug.Log("Use Free Block");
						ModDie(false);
						DeTu dtu = FindObjectOfType(typeof(DeTu)) as DeTu;
						dtu.ProtectPlayer(gameObject);
						PlayerPrefs.SetInt("freeBlock",0);
					}else{
						playerBehaviour.GetComponent<PlayerBehaviour>().PlayerHurt(ModDamge);
						// A boss that lands a hit ends the attempt: it celebrates through BossWin,
						// and GuideCTL is told to retry after 1 s whatever the game state.
						if(isBoss){
							Instantiate(BoomEffect, new Vector3(playerBehaviour.transform.position.x, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z), transform.localRotation);
							playerBehaviour.resetTarget();
							StartCoroutine(BossWin());

							Debug.Log("Boss DAME !!!!!!!!!!!!!");
							Invoke("GoToTryAgain",1);
						}else{
							// An ordinary enemy explodes as it hits, so it damages the player once
							// and earns no score.
							ModDie(true);
							if(gameController.GetCurrentState() == GameStates.GUIDE){
								Invoke("GoToTryAgain",1);
							}
						}
					}
				}
				hurtPlayerCountTime = 0;
				
			}	
		}
		
		//-------quay mat ve phia player-------
		if(transform.position.x > playerBehaviour.transform.position.x){
			// A negative x scale mirrors the sprite so it faces a player on its left.
			transform.localScale = new Vector3(-startLocalScale,transform.localScale.y,transform.localScale.z);
		}else{
			transform.localScale = new Vector3(startLocalScale,transform.localScale.y,transform.localScale.z);
		}

		countTimeStep += Time.deltaTime;
		// More than 13 units to either side of the player, the enemy is switched off.
		if(transform.position.x < playerBehaviour.transform.position.x -13 || transform.position.x > playerBehaviour.transform.position.x +13){
			Invoke("Inactive",0);
		}
		
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// The Player and SkillChuong cases do nothing, and the other two skill tags only spawn an
		// explosion; health changes only through ModHurt.
		if (collider.gameObject.tag == "Player" && !isDead) {

		}
		if (collider.gameObject.tag == "SkillChuong" && !isDead) {
		}
		if (collider.gameObject.tag == "SkillKameha" && !isDead) {
			
			Instantiate(BoomEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
		}
		if (collider.gameObject.tag == "SkillBigBall" && !isDead) {
			
			Instantiate(BoomEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
		}
	}
	void OnTriggerStay2D(Collider2D collider)
	{
		
	}
	void OnCollisionEnter2D(Collision2D collision) {
		// ModDie(false) makes the body solid and heavy, so a falling corpse lands here. Hitting
		// the ground explodes it and replaces the pending 1 s Inactive with an immediate one.
		if (collision.gameObject.tag == "Ground") {
			Instantiate(BoomEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
			CancelInvoke("Inactive");
			Invoke("Inactive",0);
		}
	}

	/// <summary>
	/// Applies a hit: shrinks the health bar, stalls the enemy, and counts a combo, then either
	/// teleports it once or kills it. Example: with startModHP 3 and hits of 1, the bar scales to
	/// 0.667, then 0.333, then 0, and the third hit calls ModDie(false).
	/// </summary>
	public void ModHurt(float HPHurt){
		if(isDead){
			return;
		}
		modHP -= HPHurt;
		IdleLoad = 0;
		hurtPlayerCountTime = 1.5f;
		if(dieuKhienAnimation != null){
			dieuKhienAnimation.SetBool("isIdle",false);
			dieuKhienAnimation.SetBool("isDie",true);
		}
		SoundController.PlaySound(soundsGame.punch);
		float f = modHP/startModHP;
		if(f < 0){f = 0;}
		HpObject.transform.localScale = new Vector3(f,HpObject.transform.localScale.y,HpObject.transform.localScale.z);
		gameController.AddCombo();
		if(modHP>0)
		{
			// Only switch enemies teleport, and only on their first non-fatal hit.
			if(isSwitchMod && canSwitch){
				SwitchPosition();
				canSwitch = false;
			}

		}else{
			
			ModDie(false);
			
			// In guide mode a kill finishes the practice after 1 s.
			if(gameController.GetCurrentState() == GameStates.GUIDE){
				Invoke("Finish",1);
			}
		}
	}

	/// <summary>
	/// Teleports the enemy 2 units to the opposite side of the player, keeping its height and
	/// depth, and restarts the stall timers so it pauses before chasing.
	/// </summary>
	void SwitchPosition(){
		Instantiate(SwitchEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
		if(transform.position.x > playerBehaviour.transform.position.x){
			transform.position = new Vector3(playerBehaviour.transform.position.x - switchDistance,transform.position.y,transform.position.z);
		}else{
			transform.position = new Vector3(playerBehaviour.transform.position.x + switchDistance,transform.position.y,transform.position.z);
		}
		dieuKhienAnimation.SetBool("isIdle",true);
		dieuKhienAnimation.SetBool("isDie",false);
		IdleLoad = 0;
		hurtPlayerCountTime = 1.5f;
	}

	/// <summary>
	/// Drops a footprint at the enemy's x, with y jittered by up to 0.3 and a fixed z of 4.
	/// </summary>
	void FootStepSign()
	{
		Instantiate(FootSign, new Vector3(transform.position.x, Random.Range(transform.position.y-0.3f,transform.position.y+0.3f), 4), transform.localRotation);
	}

	/// <summary>
	/// Adds to a running total, so calls accumulate; for example, 5 then 10 gives 15.
	/// </summary>
	public void BlockRate(float howMuchBlockPercent){
		blockPercent += howMuchBlockPercent;
	}

	/// <summary>
	/// With immediately false the enemy is defeated: score, knockback, a random drop, and removal
	/// after 1 s or on hitting the ground. With immediately true it just explodes and is removed,
	/// with no score.
	/// </summary>
	void ModDie (bool immediately){
		isDead = true;
		if(!immediately){
			SoundController.PlaySound(soundsGame.laugh);
			Invoke("Inactive",1);
			gameObject.GetComponent<Rigidbody2D>().gravityScale = 5;
			gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
			gameController.AddScore();
			Vector2 force = new Vector2(Random.Range(400f,800f),Random.Range(400f,-800f));
			// The force points away from the player: an enemy on the player's left is pushed with
			// the negated vector.
			if(transform.position.x < playerBehaviour.transform.position.x){
				gameObject.GetComponent<Rigidbody2D>().AddForce(-force);
			}
			else
			{
				gameObject.GetComponent<Rigidbody2D>().AddForce(force);
			}
			// Random.Range with ints returns 0 to 99. So 0 to 2 (3 percent) drops meat worth 10
			// HP, 3 to 16 (14 percent) drops a coin worth 1 to 4 gold, and the rest drop nothing.
			float f = Random.Range(0,100);
			
			if(f <= 2){
				Instantiate(MeatOb, new Vector3(transform.position.x, transform.position.y, CoinOb.transform.position.z), transform.localRotation);
				playerBehaviour.AddHP(10);
			}else if( f > 2 && f < 17){
				Instantiate(CoinOb, new Vector3(transform.position.x, transform.position.y, CoinOb.transform.position.z), transform.localRotation);
				gameController.AddGold(Random.Range(1,5));
			}
		}else{
			Instantiate(BoomEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
			Invoke("Inactive",0);
		}

	}



	/// <summary>
	/// Restores zero gravity and trigger mode, undoing ModDie's physics changes, before switching
	/// the object off.
	/// </summary>
	void Inactive()
	{
		gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
		gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Turns off the collider and sets isDead at once so Update stops. After 0.3 s the boss faces
	/// right, laughs and plays the win pose, rises 2 units over 0.7 s, waits 1 s, and vanishes
	/// behind SwitchEffect.
	/// </summary>
	IEnumerator BossWin(){
		GetComponent<Collider2D>().enabled = false;
		isDead = true;
		yield return new WaitForSeconds(0.3f);
		transform.localScale = new Vector3(startLocalScale,transform.localScale.y,transform.localScale.z);
		SoundController.PlaySound(soundsGame.laugh);
		dieuKhienAnimation.SetBool("isIdle",false);
		dieuKhienAnimation.SetBool("isDie",false);
		dieuKhienAnimation.SetBool("isWin",true);
		Vector3 startPosition = transform.position;
		Vector3 DestinationPosition = new Vector3 (transform.position.x, transform.position.y+2, transform.position.z);
		float timeToDestination = 0.7f;
		float scale = 1/timeToDestination;
		float i = 0;
		// Each frame i grows by deltaTime divided by 0.7, about 0.024 at 60 fps, so the rise takes
		// about 42 frames; Lerp clamps the final overshoot to the destination.
		while (i < 1){	
			i += Time.deltaTime * scale;
			transform.position = Vector3.Lerp(startPosition,DestinationPosition,i);
			yield return null;
		}
		yield return new WaitForSeconds(1);
		Instantiate(SwitchEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
		gameObject.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Knocks the enemy 2.7 units away from the player and sets IdleLoad to 0.2, so it stands still
	/// for 0.4 s instead of the full 0.6 s.
	/// </summary>
	public void PushBack(){
		dieuKhienAnimation.SetBool("isIdle",false);
		dieuKhienAnimation.SetBool("isDie",true);
		IdleLoad = 0.2f;
		Debug.Log("PushBack-------------------------");
		if(transform.position.x < playerBehaviour.transform.position.x){
			transform.position = transform.position + Vector3.left*2.7f;
		}else{
			transform.position = transform.position + Vector3.right*2.7f;
		}
	}
	/// <summary>
	/// These parameterless wrappers let Invoke reach GuideCTL by method name after a delay.
	/// </summary>
	void GoToTryAgain(){
		guideCTL.GoToTryAgain();
	}
	void Finish(){
		guideCTL.FinishThisPractice();
	}
}
