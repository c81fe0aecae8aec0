/*
 * Tips a pillar over as the player approaches: once the player is within Zoffset along z, an
 * animation curve maps the remaining distance to a target angle, and the pillar turns about a
 * pivot on an edge of its child collider's bounds. rotatedDegrees tracks the angle applied so far,
 * so each step adds only the difference. Once the player passes, the pose is rebuilt from the
 * saved start pose at the last angle reached, and disabling puts the start pose back.
 */
using UnityEngine;

public class FallingPillar : MonoBehaviour {
	public AnimationCurve motionCurve;
	public float Zoffset;
	public Directions Direction;
	public float DegreesToRotate;
	private Quaternion startRotation;
	private Vector3 startPosition;
	private Vector3 rotationPoint;
	private float  rotatedDegrees;
	private GameObject player;
	private bool isInitialized;
	private GameObject rotationObject;
	private int dirIndicator;
	
	
	void Awake () {
		// Empty child that marks the pivot; being parented, it moves with the pillar.
		rotationObject = new GameObject();
		rotationObject.transform.parent = transform;
		// Set before reset so that setRotationPoint runs, since it needs the pivot object created
		// just above.
		isInitialized = true;
		reset();
	}
	
	
	
	private void reset(){
		rotatedDegrees =0;
		startRotation = transform.rotation;
		startPosition = transform.localPosition;
		if(isInitialized){	
			setRotationPoint();
		}
	}
	
	
	
	private void setRotationPoint(){
		switch (Direction) {
		case Directions.left:
			// Collider bounds are in world space, so the pivot sits on a bottom edge: left uses
			// the min-x side, right the max-x side, forward and back the far or near z side at
			// centre x.
			Bounds  bounds = GetComponentInChildren<Collider> ().bounds;
			rotationPoint = new Vector3 (bounds.min.x, bounds.min.y, bounds.min.z);
			dirIndicator = 1;
			break;
		case Directions.right:
			bounds = GetComponentInChildren<Collider> ().bounds;
			rotationPoint = new Vector3 (bounds.max.x, bounds.min.y, bounds.min.z);
			dirIndicator = -1;
			break;
		case Directions.forward:
			bounds = GetComponentInChildren<Collider> ().bounds;
			rotationPoint = new Vector3 (bounds.center.x, bounds.min.y, bounds.max.z);
			dirIndicator = 1;
			break;
		case Directions.back:
			bounds = GetComponentInChildren<Collider> ().bounds;
			rotationPoint = new Vector3 (bounds.center.x, bounds.min.y, bounds.min.z);
			dirIndicator = -1;
			break;
		default:
			break;
		}
		rotationObject.transform.position = rotationPoint;
	}
	
	
	
	void FixedUpdate () {
		if (GameManager.Player != null) {
			player = GameManager.Player.gameObject;
		}
		
		if (player != null && GameManager.CurrentState == GameManager.GameState.Playing) {

			if (player.transform.position.z > transform.position.z - Zoffset) {
				Anim ();
			}
		}
	}
	
	private void Anim(){
		float Cdist =  transform.position.z - player.transform.position.z;
		// Turns distance into 0..1 progress, e.g. with Zoffset 10, Cdist 10 gives 0 and Cdist 5
		// gives 0.5; Repeat wraps Cdist 0 back to 0, but that case takes the else branch below.
		float curvePoint =  (Zoffset - Cdist)/Zoffset;
		curvePoint = Mathf.Repeat(curvePoint, 1);
		float degrees = motionCurve.Evaluate(curvePoint);
		degrees *= DegreesToRotate;
		if (Cdist>0){
			this.rotate(degrees);
		}
		else{
			setDestionationTransform();
		}
	}
	
	
	private void rotate (float destDegrees){
		// Applies only the change from the angle already reached, e.g. 20 degrees done and a 30
		// degree target rotates by 10.
		float degreesToRotate = destDegrees - rotatedDegrees;
		switch (Direction) {
		case Directions.left:		
			transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator*degreesToRotate);
			rotatedDegrees+=degreesToRotate;
			break;
		case Directions.right:		
			transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator*degreesToRotate); 
			rotatedDegrees+=degreesToRotate;
			break;
		case Directions.forward:
			transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator*degreesToRotate); 
			rotatedDegrees+=degreesToRotate;
			break;
		case Directions.back:
			transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator*degreesToRotate); 
			rotatedDegrees+=degreesToRotate;
			break;
		default:
			break;
		}
	}
	
	private void setDestionationTransform()	{
		// Restoring the start pose first keeps repeated calls from compounding, since this runs
		// every FixedUpdate once the player has passed.
		transform.localPosition = startPosition;
		transform.rotation = startRotation;
		switch (Direction) {
		case Directions.left:
			transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator*rotatedDegrees); 
			break;
		case Directions.right:
			transform.RotateAround(rotationObject.transform.position, Vector3.forward, dirIndicator*rotatedDegrees); 
			break;
		case Directions.forward:
			transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator*rotatedDegrees);
			break;	
		case Directions.back:
			transform.RotateAround(rotationObject.transform.position, Vector3.right, dirIndicator*rotatedDegrees);
			break;			
		default:
			break;
		}
	}
	
	void OnEnable()	{ 
		reset();
	}
	void OnDisable(){
		// Puts the pillar back upright so the next OnEnable captures the untilted pose as its
		// start.
		transform.localPosition = startPosition;
		transform.rotation = startRotation;
	}
}
