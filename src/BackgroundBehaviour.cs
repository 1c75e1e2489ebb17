using UnityEngine;

/// <summary>
/// One background layer. It holds one entry per background scene and shows one of them at a time.
/// </summary>
public class BackgroundBehaviour : MonoBehaviour {
	public GameObject[] BackgroundList;
	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
		startPosition = transform.position;
	}

	public void RandomBG(int index){
		for(int i = 0; i < BackgroundList.Length; i++){
			BackgroundList[i].SetActive(i == index);
		}
	}

	public void resetPosition(){
		transform.position = startPosition;
	}
}
