/*
 * Replaces the current scene with the scene named MenuScene when BackToMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToMenuHandler : MonoBehaviour
{
    public void BackToMenu()
    {
        Debug.Log("Loading menu scene");
        SceneManager.LoadScene("MenuScene");
    }
}
