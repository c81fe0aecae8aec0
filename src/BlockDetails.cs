/*
 * Measures a block from two marker transforms, the absolute z gap as length and x gap as width,
 * and finds its child named Plane.
 */
using UnityEngine;

public class BlockDetails : MonoBehaviour {
    public int id;
	public Transform StartLeft ;
	public Transform EndRight ;
	
    public float GetLength()
    {
        return Mathf.Abs(EndRight.position.z - StartLeft.position.z);
    }
    public float GetWidth()
    {
        return Mathf.Abs(EndRight.position.x - StartLeft.position.x);
    }
    public GameObject GetPlane()
    {
        return this.transform.FindChild("Plane").gameObject;
    }
}
