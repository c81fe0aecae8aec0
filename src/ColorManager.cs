/*
 * Eases the camera background and the fog colour toward a target set by changeSkyboxColor, one
 * Lerp step per frame, until the two match.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {
	public Camera camera;
	public float speed;
	private Color destinationColor;
	private bool changingColor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(changingColor){
			// Each frame covers deltaTime*speed of the remaining gap, e.g. 0.02*5 = 10%, so the
			// change slows as it nears the target.
			Color newCameraBgColor = Color.Lerp (camera.backgroundColor, destinationColor, Time.deltaTime * speed);
			camera.backgroundColor = newCameraBgColor;
			RenderSettings.fogColor = newCameraBgColor;
			if ( destinationColor == camera.backgroundColor) {
				changingColor = false;
			}
		}
	}

	public void changeSkyboxColor(Color color){
		destinationColor = color;
		changingColor = true;
	}
}
