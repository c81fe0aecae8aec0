using UnityEngine;
using System.Collections;

/// <summary>
/// Flashes the plane to a pickup's colour and eases it back to its own.
/// </summary>
public class PlanePulseOnPickup : MonoBehaviour {

	[SerializeField] private Renderer plane;
	[SerializeField] private float pulseTime = 0.5f;

	private Color baseColor;
	private Color pulseColor;

	void Awake()
	{
		baseColor = plane.material.color;
	}

	public void PulseToColor( Color color )
	{
		pulseColor = color;
		StopCoroutine("Pulse");
		StartCoroutine("Pulse");
	}

	IEnumerator Pulse()
	{
		for (float time = 0; time < pulseTime; time += Time.deltaTime)
		{
			plane.material.color = Color.Lerp(pulseColor, baseColor, time / pulseTime);
			yield return null;
		}
		plane.material.color = baseColor;
	}
}
