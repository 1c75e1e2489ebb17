/*
 * One falling punch in the boss fight. Each time it is enabled it picks a fall speed from the
 * current score. While the game is in the boss-fight state, Update moves it down until it drops
 * below PunchCheck's height, which counts as a miss: the miss animation plays and PunchCheck ends
 * the fight screen with false. Its own isOver flag and PunchCheck's isOver both freeze movement.
 */
using UnityEngine;

public class PunchFS : MonoBehaviour {
	private GameController gameController;
	private PunchCheck punchCheck;
	bool isOver;
	protected Animator dieuKhienAnimation;

	private float punchLeftPositionX = -1.15f, punchRightPositionX = 1.15f;
	private float speed = 1.5F;

	private GuideCTL guideCTL;

	/// <summary>
	/// Tag decides the side: PunchLeft goes to x -1.15 and PunchRight to x 1.15, both at z -1.
	/// Objects with other tags keep their position.
	/// </summary>
	void Start () 
	{
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		punchCheck = FindObjectOfType(typeof(PunchCheck)) as PunchCheck;
		
		//Hóa ra boss là gọi một biến  dieuKhienAnimation mà nó gắn vào game object này 
		dieuKhienAnimation =  gameObject.GetComponent<Animator>();


		guideCTL = FindObjectOfType(typeof(GuideCTL)) as GuideCTL;

		if(transform.tag == "PunchLeft")
		{
			transform.localPosition = new Vector3(punchLeftPositionX, transform.position.y, -1);
		}
		else if (transform.tag == "PunchRight")
		{
			transform.localPosition = new Vector3(punchRightPositionX, transform.position.y, -1);
		}

		//reset
		dieuKhienAnimation.SetBool("isNormal", true);	
		dieuKhienAnimation.SetBool("isMiss", false);	
		isOver = false;
	}

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so the controller is looked up here
	/// too. Tiers are chosen by upper bound: a score of 120 falls in the 100–150 band and gives a
	/// speed of 2.8.
	/// </summary>
	void OnEnable ()
	{
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		if(gameController.Score <= 10)
		{
			speed = 1.5F;
			
		}else if(gameController.Score > 10 && gameController.Score <= 80)
		{
			speed = 2.5F;
			
		}else if(gameController.Score > 80 && gameController.Score <= 100)
		{
			speed = 2.6F;

		}else if(gameController.Score > 100 && gameController.Score <= 150)
		{
			speed = 2.8F;
			
		}
		else if(gameController.Score > 150 && gameController.Score <= 250)
		{
			speed = 3F;
			
		}else if(gameController.Score > 250 && gameController.Score <= 350)
		{
			speed = 3.1F;
			
		}else if(gameController.Score > 350 && gameController.Score <= 450)
		{
			speed = 3.2F;
			
		}else if(gameController.Score > 450 && gameController.Score <= 750)
		{
			speed = 3.3F;
			
		}else if(gameController.Score > 750)
		{
			speed = 3.4F;
		}
	}
	
	void Update () 
	{
		// Leaving the boss fight clears isOver so this punch can move again in the next fight.
		if(gameController.GetCurrentState() != GameStates.BOSSFIGHT)
		{
			isOver = false;
			return;
		}

		if(isOver == true || punchCheck.isOver == true)
			return;

		transform.position += Vector3.down * speed * Time.deltaTime * 10000;
		
		if (transform.position.y < punchCheck.transform.position.y && !isOver)
		{

			MissPunch();
			punchCheck.EndFightScreen (false);
			isOver = true;
			
		}
	}
	
	/// <summary>
	/// Public so other code can mark the punch as missed. Setting isOver first stops any further
	/// movement in Update.
	/// </summary>
	public void MissPunch ()
	{
		isOver = true;
		//Hóa ra boss là gọi một biến  dieuKhienAnimation mà nó gắn vào game object này 
		dieuKhienAnimation.SetBool("isNormal", false);
		dieuKhienAnimation.SetBool("isMiss", true);
	}
}
