/*
 * Moves between the two instruction pages by scene name: Next goes forward to the second page,
 * Previous back to the first, and Back out to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InstructionsHandler : MonoBehaviour
{
    public void Next()
    {
        Debug.Log("Loading next page");
        SceneManager.LoadScene("Instructions2Scene");
    }

    public void Previous()
    {
        Debug.Log("Loading previous page");
        SceneManager.LoadScene("InstructionsScene");
    }

    public void Back()
    {
        Debug.Log("Loading menu scene");
        SceneManager.LoadScene("MenuScene");
    }
}
