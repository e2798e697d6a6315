/*
 * Turns a text green when its own string is a name in Score's achievements, and back to oldColor
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class Secret : MonoBehaviour {
	public Text secretText;
	public Color oldColor;
	
	void Update () {
		if(Score.instance.achievements.Contains(secretText.text)) {
			secretText.color = Color.green;
		} else {
			secretText.color = oldColor;
		}
	}	
}
