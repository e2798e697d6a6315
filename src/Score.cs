/*
 * Keeps score, money, level name, achievements and upgrades in one object that survives scene
 * loads and is reached through Score.instance. While the "loader" or "controls" scene is open,
 * Space loads the next build index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Score : MonoBehaviour {
	public static Score instance;
	public int value;
	public int money;
	public string levelName;
	public List<string> achievements;
	public List<string> upgrades;
	public AudioSource buySound;
	public AudioSource secretSound;
	void Awake () {
		// Whichever Score awakes last becomes the shared instance.
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)) {
			if(Application.loadedLevelName == "loader" || Application.loadedLevelName == "controls") {
				int next = Application.loadedLevel + 1;
				Application.LoadLevel(next);
			}
		}
	}

	void OnApplicationQuit() {
		Destroy(instance);
		instance = null;
	}
}
