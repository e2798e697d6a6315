/*
 * Each frame writes either the score or the money from Score.instance into a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour {
	public bool isMoney;
	public Text scoreText;

	void Update () {
		if(!isMoney) {
			scoreText.text = "Score: " + Score.instance.value;
		} else {
			scoreText.text = "Money: " + Score.instance.money;
		}
	}
}
