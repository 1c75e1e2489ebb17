using UnityEngine;

/// <summary>
/// The companion bought in the shop's GroupDeTu. When one is selected it stores its BlockPercent,
/// which Mod rolls against, and shows its body. The object stays active either way, as Mod finds it
/// with FindObjectOfType.
/// </summary>
public class DeTu : MonoBehaviour {
	public float BlockPercent = 25;
	public GameObject Body;
	private PlayerBehaviour playerBehaviour;
	protected Animator dieuKhienAnimation;
	private float besideDistance = 1f;

	// Use this for initialization
	void Start () {
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
		dieuKhienAnimation = Body.GetComponent<Animator>();
		if(PlayerPrefs.HasKey("SelectedDeTu")){
			PlayerPrefs.SetFloat("BlockPercent",BlockPercent);
			Body.SetActive(true);
		}else{
			Body.SetActive(false);
		}
	}

	/// <summary>
	/// Steps in beside the enemy whose strike was blocked, on the player's side, and fights it.
	/// </summary>
	public void ProtectPlayer(GameObject mod){
		if(mod.transform.position.x > playerBehaviour.transform.position.x){
			transform.position = new Vector3(mod.transform.position.x - besideDistance,mod.transform.position.y,transform.position.z);
		}else{
			transform.position = new Vector3(mod.transform.position.x + besideDistance,mod.transform.position.y,transform.position.z);
		}
		dieuKhienAnimation.SetTrigger("isFight");
	}
}
