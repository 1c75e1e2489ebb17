/*
 * Shows ObjectActive while a Mod-tagged collider overlaps this trigger, and ObjectInactive
 * otherwise.
 */
using UnityEngine;

public class NaviController : MonoBehaviour {
	public GameObject ObjectInactive;
	public GameObject ObjectActive;
	
	/// <summary>
	/// Mod collider enters minus exits; isEmpty reports zero.
	/// </summary>
	private int _count;
	public bool isEmptyObject;
	// Use this for initialization
	void Start () {
		_count = 0;
	}
	
	/// <summary>
	/// Resets to empty each physics step; OnTriggerStay2D runs afterwards in the same step and
	/// restores the active display while a Mod overlaps.
	/// </summary>
	void FixedUpdate () {
		isEmptyObject = true;
		ObjectInactive.SetActive(true);
		ObjectActive.SetActive(false);
	}
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.gameObject.tag == "Mod"){
			_count ++;
		}
	}
	void OnTriggerExit2D(Collider2D collider)
	{
		if(collider.gameObject.tag == "Mod"){
			_count --;
		}
	}
	
	void OnTriggerStay2D(Collider2D other) {
		if(other.gameObject.tag == "Mod"){
			isEmptyObject = false;
			ObjectInactive.SetActive(false);
			ObjectActive.SetActive(true);
		}
	}
	bool isEmpty()
	{
		return _count == 0;
	}
}
