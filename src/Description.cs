/*
 * Shows a text message on a UI panel, and hides the panel again while clearing the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Description : MonoBehaviour
{
    public Image panel;
    public Text text;

    public void SetText(string s)
    {
        text.text = s;
        panel.enabled = true;
    }

    public void TurnOff()
    {
        text.text = string.Empty;
        panel.enabled = false;
    }
}
