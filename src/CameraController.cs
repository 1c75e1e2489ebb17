using UnityEngine;

/// <summary>
/// Shakes the main camera. Each frame it moves by a random offset of up to the intensity, the
/// intensity falls by the decay, and the camera goes back where it was when it reaches zero.
/// </summary>
public class CameraController : MonoBehaviour {
	private Vector3 originPosition;
	private float shakeIntensity;
	private float shakeDecay;

	// Update is called once per frame
	void Update () {
		if(shakeIntensity > 0){
			transform.position = originPosition + new Vector3(Random.Range(-shakeIntensity,shakeIntensity),Random.Range(-shakeIntensity,shakeIntensity),0);
			shakeIntensity -= shakeDecay;
			if(shakeIntensity <= 0){
				transform.position = originPosition;
			}
		}
	}

	/// <summary>
	/// A shake that starts while another runs keeps the first one's resting position.
	/// </summary>
	public void Shake(float intensity, float decay){
		if(shakeIntensity <= 0){
			originPosition = transform.position;
		}
		shakeIntensity = intensity;
		shakeDecay = decay;
	}
}
