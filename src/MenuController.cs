/*
 * Starts the game level from the menu on Space or through LoadGameLevel, after resetting the time
 * scale and physics step.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public string levelName = string.Empty;

    void Awake()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Application.LoadLevel(levelName);
        }
    }

    public void LoadGameLevel()
    {
        Application.LoadLevel(levelName);
    }
}
