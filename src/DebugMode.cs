/*
 * In debug builds only, pushes inspector flags that make full ads and rate prompts always show;
 * other builds destroy this object in Awake.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour {
	public bool m_alwaysShowFullAds;
	public bool m_alwaysShowRateLike;
	public bool IWantToBeRich;
	public AdAdapter m_adManagerReference;
	public RateMeLikeMe m_rateMeReference;
    void Awake()
    {
        if (!Debug.isDebugBuild)
        {
            Destroy(gameObject);
            return;
        }
        //ignore time intervals (adamanger, rate me showengs)
        m_adManagerReference.m_showAlways = m_alwaysShowFullAds;
        m_rateMeReference.m_showAlways = m_alwaysShowRateLike;
    }
}
