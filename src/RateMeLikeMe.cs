/*
 * Holds a single m_showAlways flag and no behaviour.
 */
using UnityEngine;

public class RateMeLikeMe : MonoBehaviour {

	public bool m_showAlways;
}
