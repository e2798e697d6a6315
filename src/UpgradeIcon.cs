/*
 * A shop entry for one upgrade that removes itself if Score already owns the upgrade and turns its
 * text green while money covers the cost. ApplyUpgrade buys it by taking the cost, adding the name
 * to Score's upgrades and turning the description off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeIcon : MonoBehaviour {
	public Description description;
	
	public string upgradeName = string.Empty;
	public int cost;
	public Text textColor;
	public Color startingColor;
	void Awake() {
		if(Score.instance.upgrades.Contains(upgradeName)) {
			Destroy(gameObject);
		}
	}

	void Update() {
		if(Score.instance.money >= cost) {
			textColor.color = Color.green;
		} else {
			textColor.color = startingColor;
		}
	}

	public void ApplyUpgrade() {
		// Nothing happens if money is short, so a click without funds does nothing.
		if(Score.instance.money >= cost) {
			Score.instance.buySound.Play();
			Score.instance.money -= cost;
			Score.instance.upgrades.Add(upgradeName);
			description.TurnOff();
			Destroy(gameObject);
		}
	}
}
