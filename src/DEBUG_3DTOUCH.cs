/*
 * Debug panel that edits PlayerControl.pressureBoost through a numeric text label, stepping it by
 * one per Add or Sub press.
 */
using UnityEngine;
using UnityEngine.UI;

public class DEBUG_3DTOUCH : MonoBehaviour 
{
	public Text tex;
	public Text texSwitch;
	PlayerControl control;
	int cnt = -1;
	void Awake()
	{
		control = FindObjectOfType<PlayerControl>();
		// The label must hold a parseable number, or float.Parse throws here.
		control.pressureBoost = float.Parse(tex.text);
		SwitchSteer();
	}

	public void Add()
	{
		float curr= float.Parse(tex.text);
		curr+=1.0f;
		control.pressureBoost = curr;
		tex.text = curr.ToString();
	}

	public void Sub()
	{
		float curr= float.Parse(tex.text);
		curr-=1.0f;
		control.pressureBoost = curr;
		tex.text = curr.ToString();
	}

	public void SwitchSteer(){
		cnt++;
	}

}
