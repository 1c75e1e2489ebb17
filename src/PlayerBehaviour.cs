/*
 * Runs the player fighter in a Unity scene: it reads editor keys and mouse buttons, dashes toward
 * the nearest enemy on the chosen side, lands hits when its trigger overlaps an enemy during a
 * dash, and spends MP on skills that hit every Mod in the scene. The GameController state decides
 * which input path is active. In normal play the dash moves toward MoveToPosition every frame, and
 * touching a boss switches to a boss-fight mode where punches go to PunchCheck. The fields
 * isAttacking, isGoodPunch, isStuned and the facing flags link the dash started by
 * PunchLeft/PunchRight, the hit in OnTriggerStay2D and the stun applied in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBehaviour : MonoBehaviour {	
	/// <summary>
	/// Animator of the active form's child object. It is null until TransformSS1 runs, which is why
	/// Start calls that first, and every form change points it at the new child.
	/// </summary>
	protected Animator dieuKhienAnimation;
	private GameController gameController;
	private CameraController cameraController;
	private GuideCTL guideCTL;
	private PunchCheck punchCheck;

	public bool isDead = false;

	private float countTimeCanStart; 

	private Vector3 StartPosition;
	public Vector3 TopLeftPosition;
	public Vector3 MiddleLeftPosition;
	public Vector3 BottomLeftPosition;
	public GameObject SkillCanChien;
	public GameObject SkillChuongNho;
	public GameObject SkillKameha;
	public GameObject SkillBigBall;
	public float DistantMove=2.5f;
	public float BigBallNeedsMP=100;
	public float KamehaNeedsMP=60;
	/// <summary>
	/// Dash destination. Update moves toward it, and any hit, hurt or boss contact sets it to the
	/// current position to stop the dash at once.
	/// </summary>
	private Vector3 MoveToPosition;
	public bool isAttacking=false;
	private bool isGoodPunch;
	/// <summary>
	/// Remaining slow-motion length. Update lowers it by Time.fixedDeltaTime, a fixed step per
	/// frame that the time scale does not shrink, so a 0.25 value at a 0.02 step lasts about 13
	/// frames.
	/// </summary>
	private float slowTime=0;
	/// <summary>
	/// Both cooldown counters start at 0 and grow by scaled frame time. Chuong needs 0.5 and the
	/// Kameha skills need 1, and each skill resets its own counter.
	/// </summary>
	private float SkillChuongNhoLoad,SkillKamehaLoad=0;

	public GameObject[] EffectDamgList;

	//Player Variable
	public float PlayerHP;
	public GameObject HpObject;
	public float maxPlayerHP = 100;
	public float PlayerMP;
	public GameObject MpObject;
	public float maxPlayerMP = 100;
	public bool isFaceRight = true;
	public bool isFaceLeft;
	public GameObject TransformEffect;
	public int currentTransform=1;
	public GameObject TransformButton;
	public GameObject SS1;
	public GameObject SS2;
	public GameObject SS3;
	public GameObject[] ForSS2Upper;
	[SerializeField]
	public GameObject[] ForSS3Upper;
	//
	private Transform target;
	private Collider2D[] targets;
	/// <summary>
	/// Radius of the enemy search circle used by FindTargets. It equals the default DistantMove, so
	/// a miss dash reaches about as far as the search does.
	/// </summary>
	private float range=2.5f;
	private bool aiming;
	public GameObject BlackScreen;
	private float blackCountTime;
	private bool isStuned=true;//Player do only Single Punch First

	public GameObject bossTarget;

	private float delayBossGame=0;

	public GameObject FightGoodEffect;
	public GameObject FightBadEffect;

	public Text HPTextOb;
	public Text MPTextOb;

	/// <summary>
	/// Seconds of scaled time since the last BigBall. Punches need more than 1, and starting at 1
	/// means the first punch only has to wait one Update.
	/// </summary>
	float delayPunch=1;

	/// <summary>
	/// Total defense added through AbortHP and taken off each hit in PlayerHurt. ResetPlayer leaves
	/// it unchanged.
	/// </summary>
	float itemAbortHP;

   	void Start()
   	{

   		// Must run first so dieuKhienAnimation exists before any animation call, and so the form
   		// starts at 1 with the transform button hidden.
   		TransformSS1();
   		gameController = FindObjectOfType(typeof(GameController)) as GameController;
   		cameraController = FindObjectOfType(typeof(CameraController)) as CameraController;
   		punchCheck = FindObjectOfType(typeof(PunchCheck)) as PunchCheck;
   		guideCTL = FindObjectOfType(typeof(GuideCTL)) as GuideCTL;
   		isDead = false;
   		StartPosition=MiddleLeftPosition;
   		transform.position=StartPosition;
   		PlayerHP=maxPlayerHP;
   		PlayerMP=0;
   		isFaceLeft=false;
   		isFaceRight=true;
   		MpObject.transform.localScale=new Vector3(PlayerMP/maxPlayerMP,MpObject.transform.localScale.y,MpObject.transform.localScale.z);
   		currentTransform=1;
   		TransformButton.SetActive(false);
   		BlackScreen.SetActive(false);
   		PlayerPrefs.SetInt("freeBlock",1);
   		// Random.Range with int bounds excludes the top, so this stores a value from 0 to 99.
   		PlayerPrefs.SetInt("randomHPToUseFreeBlock",Random.Range(0,100));
   	}

	// Update is called once per frame
	void Update () {
		// && binds tighter than ||, so this means INGAME and alive, or GUIDE and alive while the
		// guide is practicing.
		if(gameController.GetCurrentState()==GameStates.INGAME && !isDead || gameController.GetCurrentState()==GameStates.GUIDE && !isDead && guideCTL.isPracticing){
			//Input chuong
			if(Application.isEditor){
				if (Input.GetKeyDown (KeyCode.Z)){
					TransformUp();
			    }
			    if (Input.GetKeyDown (KeyCode.X)){
					KamehaLeft();
			    }
			    if (Input.GetKeyDown (KeyCode.C)){
			    	KamehaRight();
			    }
			    if (Input.GetKeyDown (KeyCode.V)){
					BigBall();
			    }
				if (Input.GetKeyDown (KeyCode.RightArrow)){
					PunchRight();
			    }
				if (Input.GetKeyDown (KeyCode.LeftArrow)){
					PunchLeft();
			    }
				if (Input.GetMouseButtonDown(0)){
					PunchLeft();
				}
				if (Input.GetMouseButtonDown(1)){
					PunchRight();
				}
			}

			
			// Setting target to the player itself marks "no target". If DetermineTarget then finds
			// nothing, the punch methods compare the player's x with itself and fall back to a
			// fixed-length dash.
			target=transform;
			FindTargets();

			// Only this branch puts the time scale back to 1. Slow motion started in another state
			// lasts until play returns here.
			if(slowTime>0){
				slowTime-=Time.fixedDeltaTime;
			}else{
				Time.timeScale=1;
			}
			SkillChuongNhoLoad+=Time.deltaTime;
			SkillKamehaLoad+=Time.deltaTime;

			delayPunch+=Time.deltaTime;

			transform.position = Vector3.MoveTowards(transform.position, MoveToPosition, 15 * Time.deltaTime);
				// MoveTowards lands exactly on the destination once it is within one step, so
				// exact equality is reached. If the dash ends without a good punch after a punch
				// cleared isStuned, the player is stunned once, and isStuned then blocks repeats.
				if (transform.position.x == MoveToPosition.x) {
						isAttacking = false;
						if(!isGoodPunch && !isStuned){
							StunNow();
						}
				} else {
						isAttacking = true;	

				}
			//Transform Button
			if(gameController.Score>=50 && currentTransform==1){
				TransformButton.SetActive(true);
			}else if(gameController.Score>=150 && currentTransform==2){
				TransformButton.SetActive(true);
			}

			HPTextOb.text = PlayerHP.ToString("F1");
			MPTextOb.text = PlayerMP.ToString("F1");

			// The black screen hides after 1 second of scaled time. Under slow motion at 0.001
			// scale it stays up until the slow motion ends.
			if(BlackScreen.activeSelf){
				blackCountTime+=Time.deltaTime;
				if(blackCountTime>=1){
					BlackScreen.SetActive(false);
					blackCountTime=0;
				}
			}
		}
		if(gameController.GetCurrentState()==GameStates.BOSSFIGHT || gameController.GetCurrentState()==GameStates.GUIDEBOSS){
			// Counted with the fixed step, so the 0.2 gate on boss punches opens after about 10
			// frames at a 0.02 step, even while StartBossFight has nearly frozen scaled time.
			delayBossGame+=Time.fixedDeltaTime;
			if(Application.isEditor){
				if (Input.GetMouseButtonDown(0)){
					PunchLeft();
				}
				if (Input.GetMouseButtonDown(1)){
					PunchRight();
				}
			}
		}

		// Outside play the player is marked alive again and the HP/MP text keeps showing current
		// values.
		if(gameController.GetCurrentState()==GameStates.TUTORIAL || gameController.GetCurrentState()==GameStates.MAINMENU || gameController.GetCurrentState() == GameStates.GAME){
			isDead = false;
			HPTextOb.text = PlayerHP.ToString("F1");
			MPTextOb.text = PlayerMP.ToString("F1");
		}
	
	}



	//Function For Player

	//Attack
	public void PunchLeft(){
			if(gameController.GetCurrentState()==GameStates.INGAME || gameController.GetCurrentState()==GameStates.GUIDE && guideCTL.isPracticing){
				// BigBall sets delayPunch to 0, so punches stay locked for one second of scaled
				// time after that skill.
				if(delayPunch>1){
			    	// No new dash while one is running or while the Stun or Hurt animation plays,
			    	// so a missed dash must finish its stun first.
			    	if(isAttacking==false && !dieuKhienAnimation.GetCurrentAnimatorStateInfo(0).IsName("Stun") && !dieuKhienAnimation.GetCurrentAnimatorStateInfo(0).IsName("Hurt")){
						DetermineTarget(false);
						// Dashes onto the nearest live enemy to the left. Without one, it moves a
						// fixed distance: from x = 0 with DistantMove 2.5, the goal is x = -2.5.
						if(target.transform.position.x<transform.position.x){
							MoveToPosition=target.transform.position;
						}else{
							MoveToPosition=new Vector3(transform.position.x - DistantMove, transform.position.y, transform.position.z);
						}
						Time.timeScale = 1;
						// Each new dash clears the stun guard and the hit flag, so Update stuns on
						// arrival unless OnTriggerStay2D records a good punch first.
						isStuned=false;
						isGoodPunch=false;
						isAttacking = true;
						// A negative x scale mirrors the sprite to face left. The facing flags are
						// what OnTriggerStay2D checks to accept a hit on this side.
						transform.localScale=new Vector3(-1,transform.localScale.y,transform.localScale.z);
						isFaceLeft=true;
						isFaceRight=false;
						dieuKhienAnimation.SetBool("isIdle",true);
					}
				}	
			}else if(gameController.GetCurrentState()==GameStates.BOSSFIGHT && delayBossGame>0.2f){
						punchCheck.DetermineTarget("Left");
			}
	}

	public void PunchRight(){

			if(gameController.GetCurrentState()==GameStates.INGAME || gameController.GetCurrentState()==GameStates.GUIDE && guideCTL.isPracticing){
				if(delayPunch>1){
			    	if(isAttacking==false && !dieuKhienAnimation.GetCurrentAnimatorStateInfo(0).IsName("Stun") && !dieuKhienAnimation.GetCurrentAnimatorStateInfo(0).IsName("Hurt")){
						DetermineTarget(true);
						// Mirror of PunchLeft: an enemy straight above at the same x counts on
						// this side, because DetermineTarget uses >= for the right.
						if(target.transform.position.x>transform.position.x){
							MoveToPosition=target.position;
						}else{
							MoveToPosition=new Vector3(transform.position.x + DistantMove, transform.position.y, transform.position.z);
						}
						Time.timeScale = 1;
						isStuned=false;
						isGoodPunch=false;
						isAttacking = true;
						transform.localScale=new Vector3(1,transform.localScale.y,transform.localScale.z);
						isFaceLeft=false;
						isFaceRight=true;
						dieuKhienAnimation.SetBool("isIdle",true);
			  		}
				}
		  	}else if(gameController.GetCurrentState()==GameStates.BOSSFIGHT && delayBossGame>0.2f){
		  				punchCheck.DetermineTarget("Right");
		  	}
	}

	//End Attack


	//Attack
	public void Punch(){
		Vibration.Vibrate(20);
		SoundController.PlaySound(soundsGame.shout);
		// Int Range excludes the top, so soHenh is 0 or 1 and picks punch or kick with equal odds.
		int soHenh = Random.Range(0,2);
		switch(soHenh){
			case 0:
				dieuKhienAnimation.SetTrigger ("isPunch");
			break;
			case 1:
				dieuKhienAnimation.SetTrigger ("isKick");
			break;
		}
	}
	//End Attack

	//Skill Function
	public void Chuong(){
		// Cooldown only, with no MP cost and no game-state check, unlike the Kameha skills.
		if(SkillChuongNhoLoad>=0.5){
			dieuKhienAnimation.SetTrigger("isChuong");
			Instantiate(SkillChuongNho,new Vector3(transform.position.x,transform.position.y+0.2f,transform.position.z),transform.localRotation);
			SkillChuongNhoLoad=0;
		}
	}

	public void KamehaRight(){
		if(gameController.GetCurrentState()!=GameStates.INGAME){ return; }
		// Costs 60 MP by default and needs the 1 second cooldown. Because of this check UseMP
		// never has to clamp here.
		if(SkillKamehaLoad>=1 && PlayerMP>=KamehaNeedsMP){
			transform.localScale=new Vector3(1,transform.localScale.y,transform.localScale.z);
			dieuKhienAnimation.SetTrigger("isKameha");
			Instantiate(SkillKameha,new Vector3(transform.position.x+0.2f,transform.position.y+0.2f,transform.position.z),transform.localRotation);
			SkillKamehaLoad=0;
			Vibration.Vibrate(20);
			UseMP(KamehaNeedsMP);
			SlowMotion(0.8f);
			ShowBlackScreen();

			Mod[] mod = FindObjectsOfType(typeof(Mod)) as Mod[];

			foreach(Mod modItem in mod){
				// Every Mod to the right of the player takes 4 damage, and every other Mod, left
				// or at the same x, is pushed back instead.
				if(modItem.transform.position.x>transform.position.x){
					modItem.gameObject.GetComponent<Mod>().ModHurt(4f);
				}else{
					modItem.gameObject.GetComponent<Mod>().PushBack();
				}
			}

			SoundController.PlaySound(soundsGame.shout);
			SoundController.PlaySound(soundsGame.explosion);
		}
	}

	public void KamehaLeft(){
		if(gameController.GetCurrentState()!=GameStates.INGAME){ return; }
		if(SkillKamehaLoad>=1 && PlayerMP>=KamehaNeedsMP){
			transform.localScale=new Vector3(-1,transform.localScale.y,transform.localScale.z);
			dieuKhienAnimation.SetTrigger("isKameha");
			Instantiate(SkillKameha,new Vector3(transform.position.x-0.2f,transform.position.y+0.2f,transform.position.z),transform.localRotation);
			SkillKamehaLoad=0;
			Vibration.Vibrate(20);
			UseMP(KamehaNeedsMP);
			SlowMotion(0.8f);
			ShowBlackScreen();

			Mod[] mod = FindObjectsOfType(typeof(Mod)) as Mod[];

			foreach(Mod modItem in mod){
				// Left-facing mirror: Mods strictly left take damage, and those at or right of the
				// player's x are pushed back.
				if(modItem.transform.position.x<transform.position.x){
					modItem.gameObject.GetComponent<Mod>().ModHurt(4f);
				}else{
					modItem.gameObject.GetComponent<Mod>().PushBack();
				}
			}

			SoundController.PlaySound(soundsGame.shout);
			SoundController.PlaySound(soundsGame.explosion);
			cameraController.Shake(0.07f, 0.01f);
		}
	}

	public void BigBall(){
		if(gameController.GetCurrentState()!=GameStates.INGAME){ return; }
		// Needs a full 100 MP by default, hits every Mod regardless of side, and locks punches
		// through delayPunch.
		if(PlayerMP>=BigBallNeedsMP){
			dieuKhienAnimation.SetTrigger("isBigBall");
			Instantiate(SkillBigBall,new Vector3(transform.position.x,transform.position.y,SkillBigBall.transform.position.z),transform.localRotation);
			UseMP(BigBallNeedsMP);
			SlowMotion(0.5f);
			Vibration.Vibrate(20);

			delayPunch=0;
			Mod[] mod = FindObjectsOfType(typeof(Mod)) as Mod[];
			foreach(Mod modItem in mod){
					modItem.gameObject.GetComponent<Mod>().ModHurt(4f);
			}
			ShowBlackScreen();
			SoundController.PlaySound(soundsGame.shout);
			SoundController.PlaySound(soundsGame.explosion);
			cameraController.Shake(0.12f, 0.01f);
		}
	}
	//End Skill Function

	public void StunNow(){
		dieuKhienAnimation.SetTrigger("isStun");
		isStuned=true;
	}

	public void SlowMotion(float howLongSlowTime){
		slowTime=howLongSlowTime;
		// Nearly freezes scaled time. Only slowTime, which counts down by the unscaled fixed step,
		// decides when Update restores normal speed.
		Time.timeScale = 1/1000f;
	}

	public void PlayerHurt(float HPHurt){
		dieuKhienAnimation.SetTrigger("isHurt");
		// Stops any running dash at the point of impact.
		MoveToPosition=transform.position;
		// Damage is reduced by the defense built up through AbortHP. For example, a 10 HP hit with
		// 3 defense removes 7 HP. A defense at or above the hit removes nothing.
		if(HPHurt>itemAbortHP){
			PlayerHP-=HPHurt - itemAbortHP;
		}
		gameController.EndCombo();
		SoundController.PlaySound(soundsGame.hurt);
		
		// Clears existing fight effects before spawning the new one, so only the latest good or
		// bad effect stays.
		GameObject[] fightEffect = GameObject.FindGameObjectsWithTag("FightEffect");
   		foreach (GameObject go in fightEffect){
			Destroy(go);
		}
		
		Instantiate(FightBadEffect,new Vector3(transform.position.x,transform.position.y,FightGoodEffect.transform.position.z),transform.localRotation);
		
		// HP is clamped at 0 and the bar drawn empty before death. Otherwise the bar's x scale is
		// HP over max, so 40 of 100 gives 0.4.
		if(PlayerHP<=0){
			PlayerHP=0;
			HpObject.transform.localScale=new Vector3(0,HpObject.transform.localScale.y,HpObject.transform.localScale.z);	
			Debug.Log ("Goto Game Over");
			PlayerDie();
		}else{
			HpObject.transform.localScale=new Vector3(PlayerHP/maxPlayerHP,HpObject.transform.localScale.y,HpObject.transform.localScale.z);	
			cameraController.Shake(0.03f, 0.01f);
		}
	}

	public void AbortHP(float howMuchHPAbort){
		// Defense stacks: two calls of 3 give 6, taken off every later hit.
		itemAbortHP += howMuchHPAbort;
	}

	public void AddHP(float howMuchHP){
		PlayerHP+=howMuchHP;
		// Capped at maxPlayerHP. The bar scale is then updated to the new ratio.
		if(PlayerHP>maxPlayerHP){
			PlayerHP=maxPlayerHP;
		}
		HpObject.transform.localScale=new Vector3(PlayerHP/maxPlayerHP,HpObject.transform.localScale.y,HpObject.transform.localScale.z);	
	}

	public void AddMP(float howMuchMP){
		PlayerMP+=howMuchMP;
		if(PlayerMP>maxPlayerMP){
			PlayerMP=maxPlayerMP;
		}
		MpObject.transform.localScale=new Vector3(PlayerMP/maxPlayerMP,MpObject.transform.localScale.y,MpObject.transform.localScale.z);	
	}

	void UseMP(float howMuchMP){
		PlayerMP-=howMuchMP;
		// Floors MP at 0 so the bar scale never goes negative.
		if(PlayerMP<=0){
			PlayerMP=0;
		}
		MpObject.transform.localScale=new Vector3(PlayerMP/maxPlayerMP,MpObject.transform.localScale.y,MpObject.transform.localScale.z);	
	}

	void PlayerDie(){
		Time.timeScale = 1;
		isDead=true;
		// Death always reverts to the base form and its Animator, so the death booleans below are
		// set on the SS1 animator.
		TransformSS1();
		cameraController.Shake(0.1f, 0.01f);
		SoundController.PlaySound(soundsGame.die);
		dieuKhienAnimation.SetBool("isDie",true);
		dieuKhienAnimation.SetBool("isDieOnGround",false);
		dieuKhienAnimation.SetBool("isIdle",false);
		// Gravity and a solid collider make the body fall, and OnCollisionEnter2D switches to the
		// on-ground pose when it lands.
		gameObject.GetComponent<Rigidbody2D>().gravityScale=2;
		gameObject.GetComponent<BoxCollider2D>().isTrigger=false;
		gameController.GoToGameOver();
	}

	public void ResetPlayer(){
		isDead=false;
		// Undoes PlayerDie's physics: no gravity, a trigger collider again, and no leftover fall
		// speed.
		gameObject.GetComponent<Rigidbody2D>().gravityScale=0;
		gameObject.GetComponent<BoxCollider2D>().isTrigger=true;
		gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		transform.position=StartPosition;
		// The destination is reset too, or Update would slide the player back to the old dash
		// target.
		MoveToPosition=StartPosition;
		PlayerHP=maxPlayerHP;
		PlayerMP=0;
		isFaceLeft=false;
		isFaceRight=true;
		transform.localScale=new Vector3(1,transform.localScale.y,transform.localScale.z);
		MpObject.transform.localScale=new Vector3(PlayerMP/maxPlayerMP,MpObject.transform.localScale.y,MpObject.transform.localScale.z);	
		HpObject.transform.localScale=new Vector3(PlayerHP/maxPlayerHP,HpObject.transform.localScale.y,HpObject.transform.localScale.z);
		currentTransform=1;
		TransformSS1();
		dieuKhienAnimation.SetBool("isDie",false);
		dieuKhienAnimation.SetBool("isDieOnGround",false);
		dieuKhienAnimation.SetBool("isIdle",true);
		BlackScreen.SetActive(false);
		PlayerPrefs.SetInt("freeBlock",1);
		PlayerPrefs.SetInt("randomHPToUseFreeBlock",Random.Range(0,100));
	}

	//Player Transform
	void TransformSS1(){
		SS1.SetActive(true);
		SS2.SetActive(false);
		SS3.SetActive(false);
		// Looks up the child by the exact name "SS1". The same pattern in SS2/SS3 means each form
		// child must have that name and an Animator.
		dieuKhienAnimation = transform.Find("SS1").GetComponent<Animator>();
		TransformButton.SetActive(false);
		currentTransform=1;
	}

	void TransformSS2(){
		Vibration.Vibrate(20);
		SoundController.PlaySound(soundsGame.transformSS);
		SS1.SetActive(false);
		SS2.SetActive(true);
		SS3.SetActive(false);
		dieuKhienAnimation = transform.Find("SS2").GetComponent<Animator>();
		currentTransform=2;

		// Transforming freezes the action for one slow-motion second and deals 2 damage to every
		// Mod.
		SlowMotion(1f);
		Instantiate(TransformEffect,new Vector3(transform.position.x,transform.position.y+0.5f,TransformEffect.transform.position.z),transform.localRotation);
		Mod[] mod = FindObjectsOfType(typeof(Mod)) as Mod[];
		foreach(Mod modItem in mod){
			modItem.gameObject.GetComponent<Mod>().ModHurt(2f);
		}
		ShowBlackScreen();
	}

	void TransformSS3(){
		Vibration.Vibrate(20);
		SoundController.PlaySound(soundsGame.transformSS);
		SS1.SetActive(false);
		SS2.SetActive(false);
		SS3.SetActive(true);
		dieuKhienAnimation = transform.Find("SS3").GetComponent<Animator>();
		currentTransform=3;
		SlowMotion(1f);
		Instantiate(TransformEffect,new Vector3(transform.position.x,transform.position.y+0.5f,TransformEffect.transform.position.z),transform.localRotation);
		Mod[] mod = FindObjectsOfType(typeof(Mod)) as Mod[];
		foreach(Mod modItem in mod){
			modItem.gameObject.GetComponent<Mod>().ModHurt(2f);
		}
		ShowBlackScreen();
	}

	public void TransformUp(){
		// Steps form 1 to 2 to 3. At form 3 nothing changes but the button is still hidden.
		if(currentTransform==1){
			TransformSS2();
		}else if(currentTransform==2){
			TransformSS3();
		}
		TransformButton.SetActive(false);
	}
	//Player Transform

	//MaxHPMP
	public void MaxHPMP(int HowMuchHPAdded, int HowMuchMPAdded){
		// Raises the caps and refills HP only. MP and both bar scales are left as they are.
		maxPlayerHP+=HowMuchHPAdded;
		PlayerHP=maxPlayerHP;
		maxPlayerMP+=HowMuchMPAdded;
	}
	//End MaxHPMP

	public void PrintPlayerStats(){
		// PlayerPrefs.GetFloat returns 0 when BlockPercent was never stored.
		Debug.Log("Player Stats--- HP:"+PlayerHP+"------ MP:"+PlayerMP+"------ Block:"+PlayerPrefs.GetFloat("BlockPercent")+"------ Defense:"+itemAbortHP);
		// Needs an active object named "Stats" with Defense/Text and Block/Text children that each
		// hold a Text.
		GameObject.Find("Stats").transform.Find("Defense/Text").GetComponent<Text>().text = itemAbortHP.ToString();
		GameObject.Find("Stats").transform.Find("Block/Text").GetComponent<Text>().text = PlayerPrefs.GetFloat("BlockPercent").ToString();
	}

#region Targeting
 
private void DetermineTarget(bool isMoveRight) 
{
		// Keeps the nearest live Mod on the requested side within the last search circle. With <=,
		// a later collider at an equal distance replaces an earlier one. If none qualifies, target
		// keeps its previous value.
		aiming = false;
		float shortestDistance = 1000f;
		
		if(targets.Length >= 1){
			if(isMoveRight == true){
				for (int i = 0; i < targets.Length; i++) {
					if (targets[i] != null) {
						if(targets[i].transform.tag=="Mod"){
							// The right side includes enemies at the same x, while the left side
							// below needs them strictly left.
							if(targets[i].transform.position.x>=transform.position.x && !targets[i].transform.GetComponent<Mod>().isDead){
								aiming = true;
								if (Vector3.Distance(targets[i].transform.position, transform.position) <= shortestDistance) {
									target = targets[i].transform;
									shortestDistance = Vector3.Distance(targets[i].transform.position, transform.position);
								}
							}
						}
					}
				}
			}else if(isMoveRight==false){
				for (int i = 0; i < targets.Length; i++) {
					if (targets[i] != null) {
						if(targets[i].transform.tag=="Mod"){
							if(targets[i].transform.position.x<transform.position.x && !targets[i].transform.GetComponent<Mod>().isDead){
								aiming = true;
								if (Vector3.Distance(targets[i].transform.position, transform.position) <= shortestDistance) {
									target = targets[i].transform;
									shortestDistance = Vector3.Distance(targets[i].transform.position, transform.position);
								}
							}
						}
					}
				}
			}
	}


}

private void FindTargets() 
{
	// Refreshed every Update in play states, so a punch uses the colliders found in the current
	// frame.
	targets = Physics2D.OverlapCircleAll(transform.position, range);
}

	private void LookAtTarget()
	{
		transform.LookAt(target.transform.position);
	}

#endregion

	void ShowBlackScreen(){
		BlackScreen.SetActive(true);
	}

	void StartBossFight(){
		// Nearly stops scaled time for the boss mode without setting slowTime. The reset counter
		// is then raised by Update to gate punches.
		Time.timeScale=0.0001f;
		gameController.GoToBossFight();
		delayBossGame=0;
	}

	public void dameBoss(){
		Vibration.Vibrate(20);
		// Marks the punch as good so the arrival check in Update does not stun.
		isGoodPunch = true;
		Punch();
		SlowMotion(0.2f);

		// Deals 1 damage to the stored boss, pushes every Mod back, then clears bossTarget so the
		// same hit is not applied again through it.
		bossTarget.GetComponent<Mod>().ModHurt(1);

			Mod[] mod = FindObjectsOfType(typeof(Mod)) as Mod[];
			foreach(Mod modItem in mod){
				modItem.gameObject.GetComponent<Mod>().PushBack();
			}
		
		GameObject[] fightEffect = GameObject.FindGameObjectsWithTag("FightEffect");
   		foreach (GameObject go in fightEffect){
			Destroy(go);
		}

		Instantiate(FightGoodEffect,new Vector3(transform.position.x,transform.position.y,FightGoodEffect.transform.position.z),transform.localRotation);
		bossTarget = null;
		AddMP(3);
	}

	public void resetTarget(){
		// Same "no target" value that Update sets each frame.
		target=transform;
	}

	void OnCollisionEnter2D(Collision2D collision){
		// Only a dead player's landing changes the pose, and living contact with the ground is
		// ignored.
		if(collision.gameObject.tag=="Ground" && isDead){
			SoundController.PlaySound(soundsGame.punch);
			dieuKhienAnimation.SetBool("isDie",false);
			dieuKhienAnimation.SetBool("isDieOnGround",true);
			dieuKhienAnimation.SetBool("isIdle",false);
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
	}

	void OnTriggerStay2D(Collider2D collider){
				// No hits in these states. Boss-fight punches go through PunchCheck and dameBoss
				// instead.
				if(gameController.GetCurrentState()==GameStates.GAMEOVER || gameController.GetCurrentState()==GameStates.TUTORIAL || gameController.GetCurrentState()==GameStates.BOSSFIGHT){ return; }
		// Fires every physics step while overlapping. It needs a dash in progress, a live non-boss
		// Mod, and the Mod on the side being faced.
		if(collider.gameObject.tag=="Mod" && isAttacking && !collider.gameObject.GetComponent<Mod>().isDead && !collider.gameObject.GetComponent<Mod>().isBoss
			&& (isFaceLeft && collider.transform.position.x<=transform.position.x || isFaceRight && collider.transform.position.x>=transform.position.x)){
			isGoodPunch=true;
			Punch();
			if(isFaceLeft){
				if(collider.gameObject.GetComponent<Mod>().transform.position.x<=transform.position.x){
					Instantiate(EffectDamgList[Random.Range(0,EffectDamgList.Length)],new Vector3(collider.gameObject.transform.position.x,collider.gameObject.transform.position.y,collider.gameObject.transform.position.z),transform.localRotation);
					Debug.Log("here !!!!!");
					collider.GetComponent<Mod>().ModHurt(1);	
					
					GameObject[] fightEffect = GameObject.FindGameObjectsWithTag("FightEffect");
		   			foreach (GameObject go in fightEffect){
						Destroy(go);
					}
					Instantiate(FightGoodEffect,new Vector3(transform.position.x,transform.position.y,FightGoodEffect.transform.position.z),transform.localRotation);
					// Clearing the facing flag makes the side check fail on later overlap steps,
					// so one dash hits only once. The next punch sets the flags again.
					isFaceLeft=false;
				}
			}else if(isFaceRight){
				if(collider.gameObject.GetComponent<Mod>().transform.position.x>=transform.position.x){
					Instantiate(EffectDamgList[Random.Range(0,EffectDamgList.Length)],new Vector3(collider.gameObject.transform.position.x,collider.gameObject.transform.position.y,collider.gameObject.transform.position.z),transform.localRotation);
					collider.GetComponent<Mod>().ModHurt(1);	
					
					GameObject[] fightEffect = GameObject.FindGameObjectsWithTag("FightEffect");
		   			foreach (GameObject go in fightEffect){
						Destroy(go);
					}
					Instantiate(FightGoodEffect,new Vector3(transform.position.x,transform.position.y,FightGoodEffect.transform.position.z),transform.localRotation);
					isFaceRight=false;
				}
			}
			
			// A hit freezes the action briefly, stops the dash where it is and grants 3 MP.
			SlowMotion(0.25f);
			MoveToPosition=transform.position;
			AddMP(3);
		}else if(collider.gameObject.tag=="Mod" && isAttacking && !collider.gameObject.GetComponent<Mod>().isDead && collider.gameObject.GetComponent<Mod>().isBoss){
			if(isFaceLeft){
				if(collider.gameObject.GetComponent<Mod>().transform.position.x<=transform.position.x){
					// Reaching a live boss while dashing toward it starts the boss fight instead
					// of dealing damage, and stores the boss for dameBoss.
					bossTarget=collider.gameObject;
					MoveToPosition=transform.position;
					ShowBlackScreen();
					StartBossFight();
					isFaceLeft=false;
				}
			}else if(isFaceRight){
				if(collider.gameObject.GetComponent<Mod>().transform.position.x>=transform.position.x){
					bossTarget=collider.gameObject;
					MoveToPosition=transform.position;
					ShowBlackScreen();
					StartBossFight();
					isFaceRight=false;
				}
			}
		}
	}

}
