using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LifeHandler : MonoBehaviour
{
    public int life;
    public TextMeshPro lifeDisplay;
    public TextMeshPro victoryDisplay;
    /// <summary>
    /// Static so troops can reach each player's life without a reference; the last Start for each
    /// side wins.
    /// </summary>
    public static LifeHandler leftLife;
    public static LifeHandler rightLife;
    public string side;

    // Start is called before the first frame update
    void Start()
    {
        //Set handler as left or right player
        if (side == "red")
        {
            leftLife = GetComponent<LifeHandler>();
        }
        if (side == "blue")
        {
            rightLife = GetComponent<LifeHandler>();
        }

        //Set starting life
        lifeDisplay.text = life.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Increase or decrease life
    public void ChangeLife(int amount)
    {
        // After the game ends, further hits are ignored, so a second side cannot also reach zero
        // and overwrite the winner.
        if (!GlobalValues.active)
        {
            return;
        }
        life = life + amount;
        lifeDisplay.text = life.ToString();
        Debug.Log("Life for " + side + " is now " + life.ToString());
        // Uses <= so a hit that skips past zero still ends the game.
        if (life <= 0)
        {
            Lost();
        }
    }

    //End game if a player loses
    private void Lost()
    {
        GlobalValues.active = false;
        if (side == "red")
        {
            // Rich-text tags are parsed by TextMeshPro to colour the text.
            victoryDisplay.text = "<color=\"blue\">Blue Wins</color>";
        }
        if (side == "blue")
        {
            victoryDisplay.text = "<color=\"red\">Red Wins</color>";
        }
    }
}
