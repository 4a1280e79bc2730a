/*
 * Handles the main menu buttons. Each public method loads the single-player, multiplayer or
 * instructions scene by name, and Quit asks the application to exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuHandler : MonoBehaviour
{
    public void SinglePlayer()
    {
        Debug.Log("Loading game scene");
        SceneManager.LoadScene("SinglePlayerScene");
    }

    public void Multiplayer()
    {
        Debug.Log("Loading multiplayer");
        SceneManager.LoadScene("MultiplayerScene");
    }

    public void Instructions()
    {
        Debug.Log("Loading instructions scene");
        SceneManager.LoadScene("InstructionsScene");
    }

    public void Quit()
    {
        Debug.Log("Quitting");
        // Has no effect while running inside the Unity editor.
        Application.Quit();
    }
}
