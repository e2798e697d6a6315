/*
 * Keeps a UI text over a world-space anchor by projecting the anchor to the screen each
 * LateUpdate, fading the text toward targetColor, and hiding it when the anchor is behind the
 * camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldSpaceUI : MonoBehaviour {
	public Transform anchor;
	public Text text;
	
	public Color targetColor = Color.white;
	public float fadeTime = 1.0f;

	void Start() {
	}


	void Update () {
		// The cross-fade starts again each frame, so changing targetColor changes the fade at
		// once.
		text.CrossFadeColor(targetColor, fadeTime, false, true);
	}

	void LateUpdate () {
		if(anchor != null) {
			// Screen points start at the bottom-left corner; taking away half the pixel size gives
			// an offset from the centre, e.g. (960, 540) on 1920×1080 becomes (0, 0).
			Vector3 screenPos = Camera.main.WorldToScreenPoint(anchor.position) - new Vector3(Camera.main.pixelRect.width/2, Camera.main.pixelRect.height/2, 0);
			transform.localPosition = new Vector3(screenPos.x, screenPos.y, transform.localPosition.z);

			// A negative z in camera space means the anchor is behind the camera, where the
			// projection would still place the text on screen.
			float depth = Camera.main.transform.InverseTransformPoint(anchor.position).z;
		
			if(depth >= 0) {
				text.enabled = true;
			} else {
				text.enabled = false;
			}
		}
	}

	public void SetText(string s) {
		text.text = s;
	}
}
