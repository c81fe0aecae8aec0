/*
 * Keeps the game state and the scene's PlayerControl in statics, and shows timed info messages
 * through one static instance. Awake records that instance, finds the player and sets Menu. Start
 * hands the upgrades to PowerupManager and switches to Playing, so ShowInfo works only after
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	public enum GameState
	{
		Menu,
		Playing
	}

	public static PlayerControl Player;
	public static GameState CurrentState;

	[SerializeField] private List<UpgradeInfo> upgrades;
	[SerializeField] private Text infoText;
	[SerializeField] private CanvasGroup infoGroup;

	private static GameManager instance;
	private float infoDuration;
	private float infoFade;

	void Awake()
	{
		instance = this;
		Player = FindObjectOfType<PlayerControl>();
		CurrentState = GameState.Menu;
	}

	void Start()
	{
		PowerupManager.SetAdapter( new UpgradeToMultiplierAdapter( upgrades ) );
		CurrentState = GameState.Playing;
	}

	public static void ShowInfo( string text, float duration, float fade )
	{
		instance.infoText.text = text;
		instance.infoDuration = duration;
		instance.infoFade = fade;
		// Stopping the running fade first lets a new message start again at full alpha for its
		// full duration.
		instance.StopCoroutine("FadeInfo");
		instance.StartCoroutine("FadeInfo");
	}

	IEnumerator FadeInfo()
	{
		infoGroup.alpha = 1.0f;
		yield return new WaitForSeconds(infoDuration);
		// Example: duration 2 and fade 0.5 keep alpha at 1 for 2 seconds, then lower it each frame
		// to 0 over half a second. A fade of 0 skips the loop.
		for (float time = 0; time < infoFade; time += Time.deltaTime)
		{
			infoGroup.alpha = 1.0f - time / infoFade;
			yield return null;
		}
		infoGroup.alpha = 0.0f;
	}
}
