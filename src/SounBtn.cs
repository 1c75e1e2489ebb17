/*
 * Starts or stops its own AudioSource when its 3D collider is clicked or tapped. Input is ignored
 * until more than one second has passed since it began updating.
 */
using UnityEngine;

public class SounBtn : MonoBehaviour {
	float currentTimeToRePlay;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		currentTimeToRePlay += Time.deltaTime;
		if (((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) && currentTimeToRePlay >1f)||( Input.GetMouseButtonDown(0) && currentTimeToRePlay >1f))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (GetComponent<Collider>().Raycast(ray, out hit, 100.0F))
            {
				// With the listener volume at zero the source is stopped. Otherwise the volume is
				// set to full and the source plays.
				if(AudioListener.volume == 0)
				{
					AudioListener.volume = 0f;
					GetComponent<AudioSource>().Stop();
				}
				else if (AudioListener.volume != 0)
				{
                    AudioListener.volume = 1f;
                    GetComponent<AudioSource>().Play();
				}
            }
        }
	}
}
