/*
 * Runs a practice enemy that acts only in the GUIDE state and reports each outcome to GuideCTL.
 * Start fixes its speed and health. Update chases the player, keeps a 1.2-unit gap, and attacks
 * once its stall and attack timers allow. Every attack lands: an ordinary enemy explodes and
 * GuideCTL retries the lesson after 1 s, while a boss plays BossWin. Hits arrive through ModHurt,
 * and a kill calls FinishThisPractice after 1 s through Finish.
 */
using UnityEngine;
using System.Collections;

public class ModGuide : MonoBehaviour {
	/// <summary>
	/// Chase speed in units per second, fixed once in Start.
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
	public bool isDead;
	private float startLocalScale;
	public float startModHP = 1;
	private float modHP;
	public GameObject HpObject;
	/// <summary>
	/// Seconds since the last hit; chasing and attacking resume only after 0.6.
	/// </summary>
	private float IdleLoad;
	public float hurtPlayerDelayTime = 1f;
	/// <summary>
	/// Seconds counted toward the next attack; an attack needs more than 2.
	/// </summary>
	private float hurtPlayerCountTime;
	public float ModDamge = 5;
	private bool isNextToPlayer;
	public bool isSwitchMod;
	/// <summary>
	/// Allows a single teleport per life through SwitchPosition.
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
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
		guideCTL = FindObjectOfType(typeof(GuideCTL)) as GuideCTL;
		dieuKhienAnimation = gameObject.GetComponent<Animator>();
		startLocalScale = transform.localScale.x;
		
			// With the defaults each step moves toward the player by 8 to 12 units per second.
			Speed = Random.Range(MinSpeed,MaxSpeed);
		// Every facing flip uses this fixed magnitude of 1.5.
		startLocalScale = 1.5f;
		
		
		
		isDead =false;
		modHP =startModHP;
		isNextToPlayer = false;
		// Starting above 2 lets the first attack come as soon as the enemy is adjacent.
		hurtPlayerCountTime = 10;
		if(HPGroup.activeSelf){
			HpObject.transform.localScale = new Vector3(1,HpObject.transform.localScale.y,HpObject.transform.localScale.z);
		}
		canSwitch = true;
		// A single-hit practice enemy hides its health bar.
		if(startModHP <= 1){
			HPGroup.SetActive(false);
		}else {
			HPGroup.SetActive(true);
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// Outside the guide state the enemy stays frozen where it is.
		if(gameController.GetCurrentState() != GameStates.GUIDE){return;}
		if(isDead)
		{
			return;
		}
		IdleLoad += Time.deltaTime;
		// After a hit, IdleLoad 0 and hurtPlayerCountTime 1.5 give a 0.6 s stall plus 0.5 s of
		// counting, so the next strike comes about 1.1 s later.
		if(IdleLoad > 0.6f){
			dieuKhienAnimation.SetBool("isIdle",true);
			dieuKhienAnimation.SetBool("isDie",false);
			
			
			// Beyond 1.3 units it approaches; within that it snaps to 1.2 units on its current
			// side.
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
			// attacking, and normal time scale.
			if(isNextToPlayer && hurtPlayerCountTime > 2 && !playerBehaviour.GetComponent<PlayerBehaviour>().isAttacking && Time.timeScale == 1 && !isDead)
			{	
				dieuKhienAnimation.SetTrigger("isFight");
			
					// There is no block roll here, so every attack damages the player.
					playerBehaviour.GetComponent<PlayerBehaviour>().PlayerHurt(ModDamge);
					// A boss celebrates through BossWin, and no retry is scheduled on this path.
					if(isBoss){
						Instantiate(BoomEffect, new Vector3(playerBehaviour.transform.position.x, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z), transform.localRotation);
						playerBehaviour.resetTarget();
						StartCoroutine(BossWin());
					}else{
						// An ordinary practice enemy explodes on hitting and sends the learner
						// back to try again after 1 s.
						ModDie(true);
						Invoke("GoToTryAgain",1);			
				}
				hurtPlayerCountTime = 0;
				
			}	


		}
		//-------quay mat ve phia player-------
		if(transform.position.x > playerBehaviour.transform.position.x){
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
		if (collider.gameObject.tag == "Player" && !isDead) {
			
		}
		if (collider.gameObject.tag == "SkillChuong" && !isDead) {
		}
		// These skill tags only spawn an explosion; health changes through ModHurt.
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
		// A dead body made solid by ModDie(false) explodes on the ground and is removed at once
		// instead of after the pending 1 s.
		if (collision.gameObject.tag == "Ground") {
			Instantiate(BoomEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
			CancelInvoke("Inactive");
			Invoke("Inactive",0);
		}
	}
	
	/// <summary>
	/// Shrinks the health bar by the ratio of remaining to starting HP, clamped at 0, and stalls
	/// the enemy. With startModHP 2 and hits of 1, the bar goes 0.5 then 0, and the second hit
	/// kills and schedules Finish after 1 s.
	/// </summary>
	public void ModHurt(float HPHurt){
		modHP -= HPHurt;
		IdleLoad = 0;
		hurtPlayerCountTime = 1.5f;
		dieuKhienAnimation.SetBool("isIdle",false);
		dieuKhienAnimation.SetBool("isDie",true);
		SoundController.PlaySound(soundsGame.punch);
		
		float f = modHP/startModHP;
		if(f < 0){f = 0;}
		HpObject.transform.localScale = new Vector3(f,HpObject.transform.localScale.y,HpObject.transform.localScale.z);
		gameController.AddCombo();
		if(modHP>0)
		{
			// Only the first non-fatal hit on a switch enemy teleports it.
			if(isSwitchMod && canSwitch){
				SwitchPosition();
				canSwitch = false;
			}		
			}else{
			ModDie(false);
			Invoke("Finish",1);
		}
	}
	
	/// <summary>
	/// Moves the enemy 2 units to the other side of the player and restarts both timers.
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
	
	void FootStepSign()
	{
		Instantiate(FootSign, new Vector3(transform.position.x, Random.Range(transform.position.y-0.3f,transform.position.y+0.3f), 4), transform.localRotation);
	}
	
	public void BlockRate(float howMuchBlockPercent){
		blockPercent += howMuchBlockPercent;
	}
	
	/// <summary>
	/// With immediately false the enemy is defeated with score, knockback and a possible drop; with
	/// immediately true it explodes and vanishes without score.
	/// </summary>
	void ModDie (bool immediately){
		if(!immediately){
			Invoke("Inactive",1);
			gameObject.GetComponent<Rigidbody2D>().gravityScale = 5;
			gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
			isDead = true;
			gameController.AddScore();
			Vector2 force = new Vector2(Random.Range(400f,800f),Random.Range(400f,-800f));
			if(transform.position.x < playerBehaviour.transform.position.x){
				gameObject.GetComponent<Rigidbody2D>().AddForce(-force);
			}
			else
			{
				gameObject.GetComponent<Rigidbody2D>().AddForce(force);
			}
			
			// The integer roll 0 to 99 gives meat and 10 HP on 0 to 2 (3 percent), and a coin
			// worth 1 to 4 gold on 3 to 19 (17 percent).
			float f = Random.Range(0,100);
			
			if(f <= 2){
				Instantiate(MeatOb, new Vector3(transform.position.x, transform.position.y, CoinOb.transform.position.z), transform.localRotation);
				playerBehaviour.AddHP(10);
			}else if( f > 2 && f < 20){
				Instantiate(CoinOb, new Vector3(transform.position.x, transform.position.y, CoinOb.transform.position.z), transform.localRotation);
				gameController.AddGold(Random.Range(1,5));
			}
		}else{
			isDead = true;
			Instantiate(BoomEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.localRotation);
			Invoke("Inactive",0);
		}
		
	}
	
	
	
	/// <summary>
	/// Undoes ModDie's gravity and solid collider before switching the object off.
	/// </summary>
	void Inactive()
	{
		gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
		gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Wrappers that let Invoke call GuideCTL by name.
	/// </summary>
	void GoToTryAgain(){
		guideCTL.GoToTryAgain();
	}
	void Finish(){
		guideCTL.FinishThisPractice();
	}
	
	/// <summary>
	/// Stops the boss at once, then after 0.3 s faces it right, plays the win pose, raises it 2
	/// units over 0.7 s, waits 1 s, and removes it.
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
		// At 60 fps, i gains about 0.024 per frame, so the rise takes about 42 frames.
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
	/// Moves the enemy 2.7 units away from the player and shows the hurt pose; IdleLoad is left
	/// unchanged.
	/// </summary>
	public void PushBack(){
		dieuKhienAnimation.SetBool("isIdle",false);
		dieuKhienAnimation.SetBool("isDie",true);
		Debug.Log("PushBack-------------------------");
		if(transform.position.x < playerBehaviour.transform.position.x){
			transform.position = transform.position + Vector3.left*2.7f;
		}else{
			transform.position = transform.position + Vector3.right*2.7f;
		}
	}
}
