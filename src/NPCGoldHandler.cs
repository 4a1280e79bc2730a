/*
 * Drives a computer-controlled side. Start resolves the gate and each prefab's TroopHandler and
 * shows the starting gold. While the match is active, Update pays income once per second and then
 * makes one random decision. The decision may toggle the gate and may summon one troop type. A
 * summon spawns the troop below the gate and deducts its cost only if the gate area is clear and
 * gold covers that cost. Unlike the player handler, it has no input actions and does not reset the
 * shared match state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class NPCGoldHandler : MonoBehaviour
{
    public float gold;
    public TextMeshPro goldDisplay;
    public GameObject gate;
    public GameObject thiefPrefab;
    public GameObject soldierPrefab;
    public GameObject priestPrefab;
    public GameObject merchantPrefab;
    public GameObject knightPrefab;

    private GateHandler gateHandler;
    private TroopHandler thiefHandler;
    private TroopHandler soldierHandler;
    private TroopHandler priestHandler;
    private TroopHandler merchantHandler;
    private TroopHandler knightHandler;

    private float secondCounter;

    /// <summary>
    /// Created once and reused for every decision.
    /// </summary>
    System.Random random = new System.Random();

    // Start is called before the first frame update
    void Start()
    {
        //Get gate handler and troop handlers components
        gateHandler = gate.GetComponent<GateHandler>();
        thiefHandler = thiefPrefab.GetComponent<TroopHandler>();
        soldierHandler = soldierPrefab.GetComponent<TroopHandler>();
        priestHandler = priestPrefab.GetComponent<TroopHandler>();
        merchantHandler = merchantPrefab.GetComponent<TroopHandler>();
        knightHandler = knightPrefab.GetComponent<TroopHandler>();

        //Set starting gold
        goldDisplay.text = ((int) gold).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (!GlobalValues.active)
        {
            return;
        }
        //Add gold automatically every second based on number of merchants
        if (secondCounter < 1)
        {
            // Builds up time exactly as the player handler does; the paying frame's time is
            // dropped.
            secondCounter += Time.deltaTime;
            return;
        }
        secondCounter = 0;
        // Income always uses the right-hand merchant count; with 2 right merchants, 1 + 2 * 0.5 =
        // 2 gold per payment.
        ChangeGold((float) (1 + GlobalValues.rightMerchants* 0.5));
        // The decision runs after income, so gold earned this second can already pay for a summon.
        NPCSummonTroop();
    }

    //Change amount of gold
    private void ChangeGold(float amount)
    {
        gold = gold + amount;
        goldDisplay.text = ((int)gold).ToString();
    }

    //Summoning functions

    private void NPCSummonTroop()
    {
        // Draws a value from 0 to 9. Values 0 to 4 each pick one troop type, and 5 to 9 summon
        // nothing.
        int i = random.Next(0, 10);
        Debug.Log(i);
        // The gate moves when i is 0 to 5 (6 in 10) and the second draw, 0 to 2, is 0 (1 in 3).
        // That makes 6/30, or 1 in 5 per decision.
        if (i <= 5 && random.Next(0, 3) == 0)
        {
            // Runs before any summon, so a troop chosen in the same decision spawns at the gate's
            // new position.
            MoveGate();
        }
        // Each troop type has a 1 in 10 chance per decision. A pick does nothing if the gate area
        // is blocked or gold is short.
        if (i == 0)
        {
            SummonThief();
        } else if (i == 1)
        {
            SummonSoldier();
        } else if (i == 2)
        {
            SummonPriest();
        } else if (i == 3)
        {
            SummonMerchant();
        } else if (i == 4)
        {
            SummonKnight();
        }
    }

    private void MoveGate()
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Moving gate");
        // Toggles between the gate's two configured positions.
        gateHandler.MoveGate();
    }

    private void SummonThief()
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Thief summoned");
        // Needs a clear gate area and enough gold; gold exactly equal to the cost is enough.
        if (gateHandler.AreaClear() && thiefHandler.cost <= gold)
        {
            Vector3 position = gate.transform.position;
            // Spawns a quarter unit below the gate's position.
            position.y -= 0.25f;
            Instantiate(thiefPrefab, position, Quaternion.identity);
            // Deducted only after a spawn, so a failed pick keeps its gold.
            ChangeGold(-thiefHandler.cost);
        }
    }

    private void SummonSoldier()
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Soldier summoned");
        // Follows the same rules as SummonThief, using the soldier's cost.
        if (gateHandler.AreaClear() && soldierHandler.cost <= gold)
        {
            Vector3 position = gate.transform.position;
            position.y -= 0.25f;
            Instantiate(soldierPrefab, position, Quaternion.identity);
            ChangeGold(-soldierHandler.cost);
        }
    }

    private void SummonPriest()
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Priest summoned");
        // Follows the same rules as SummonThief, using the priest's cost.
        if (gateHandler.AreaClear()
            && priestHandler.cost <= gold)
        {
            Vector3 position = gate.transform.position;
            position.y -= 0.25f;
            Instantiate(priestPrefab, position, Quaternion.identity);
            ChangeGold(-priestHandler.cost);
        }
    }

    private void SummonMerchant()
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Merchant summoned");
        if (gateHandler.AreaClear()
            && merchantHandler.cost <= gold)
        {
            Vector3 position = gate.transform.position;
            position.y -= 0.25f;
            // In its own Start, the new merchant raises the left or right merchant count depending
            // on which half of the scene it spawns in.
            Instantiate(merchantPrefab, position, Quaternion.identity);
            ChangeGold(-merchantHandler.cost);
        }
    }

    private void SummonKnight()
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Knight summoned");
        // Follows the same rules as SummonThief, using the knight's cost.
        if (gateHandler.AreaClear()
            && knightHandler.cost <= gold)
        {
            Vector3 position = gate.transform.position;
            position.y -= 0.25f;
            Instantiate(knightPrefab, position, Quaternion.identity);
            ChangeGold(-knightHandler.cost);
        }
    }

}
