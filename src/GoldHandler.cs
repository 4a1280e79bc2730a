/*
 * Runs one human player's economy and summoning. Start resolves the gate and each prefab's
 * TroopHandler, enables the six input actions and subscribes their callbacks, shows the starting
 * gold and resets the shared match state. Update pays income once per second while the match is
 * active, scaled by that side's merchant count. Each key callback first checks
 * GlobalValues.active. It then either toggles the gate, or spawns a troop below the gate if the
 * area is clear and gold covers that prefab's cost. OnDestroy undoes the subscriptions and
 * disables the actions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class GoldHandler : MonoBehaviour
{
    public float gold;
    public TextMeshPro goldDisplay;
    /// <summary>
    /// Must be exactly "left" or "right" for Update to pay income; any other value leaves gold
    /// unchanged.
    /// </summary>
    public string side;
    public GameObject gate;
    public GameObject thiefPrefab;
    public GameObject soldierPrefab;
    public GameObject priestPrefab;
    public GameObject merchantPrefab;
    public GameObject knightPrefab;

    /// <summary>
    /// Bindings come from the Inspector, and none of these actions fire until Start enables them.
    /// </summary>
    public InputAction moveGate;
    public InputAction summonThief;
    public InputAction summonSoldier;
    public InputAction summonPriest;
    public InputAction summonMerchant;
    public InputAction summonKnight;

    private GateHandler gateHandler;
    private TroopHandler thiefHandler;
    private TroopHandler soldierHandler;
    private TroopHandler priestHandler;
    private TroopHandler merchantHandler;
    private TroopHandler knightHandler;

    /// <summary>
    /// Seconds built up since the last income payment.
    /// </summary>
    private float secondCounter;

    // Start is called before the first frame update
    void Start()
    {
        //Get gate handler and troop handlers components
        gateHandler = gate.GetComponent<GateHandler>();
        // Cost is read from the prefab's own component, so it is known before any instance exists.
        thiefHandler = thiefPrefab.GetComponent<TroopHandler>();
        soldierHandler = soldierPrefab.GetComponent<TroopHandler>();
        priestHandler = priestPrefab.GetComponent<TroopHandler>();
        merchantHandler = merchantPrefab.GetComponent<TroopHandler>();
        knightHandler = knightPrefab.GetComponent<TroopHandler>();

        //Assign functions to inputs
        moveGate.Enable();
        // Handlers are removed again in OnDestroy, so they stay subscribed for the life of this
        // object.
        moveGate.performed += MoveGate;

        summonThief.Enable();
        summonThief.performed += SummonThief;
        
        summonSoldier.Enable();
        summonSoldier.performed += SummonSoldier;
        
        summonPriest.Enable();
        summonPriest.performed += SummonPriest;
        
        summonMerchant.Enable();
        summonMerchant.performed += SummonMerchant;
        
        summonKnight.Enable();
        summonKnight.performed += SummonKnight;

        //Set starting gold
        goldDisplay.text = ((int) gold).ToString();

        //Reset game
        GlobalValues.Reset();
    }

    //Remove functions from inputs, so a later scene's keys no longer reach this object
    void OnDestroy()
    {
        moveGate.performed -= MoveGate;
        moveGate.Disable();
        summonThief.performed -= SummonThief;
        summonThief.Disable();
        summonSoldier.performed -= SummonSoldier;
        summonSoldier.Disable();
        summonPriest.performed -= SummonPriest;
        summonPriest.Disable();
        summonMerchant.performed -= SummonMerchant;
        summonMerchant.Disable();
        summonKnight.performed -= SummonKnight;
        summonKnight.Disable();
    }

    // Update is called once per frame
    void Update()
    {
        // Once either side has lost, income stops.
        if (!GlobalValues.active)
        {
            return;
        }
        //Add gold automatically every second based on number of merchants
        if (secondCounter < 1)
        {
            // Time builds up until it reaches one second. The paying frame adds no time, and the
            // excess over one is dropped, so payments come slightly more than a second apart.
            secondCounter += Time.deltaTime;
            return;
        }
        secondCounter = 0;
        if (side == "left")
        {
            // Income is 1 plus 0.5 per merchant; with 3 left merchants, 1 + 3 * 0.5 = 2.5 gold per
            // payment.
            ChangeGold((float)(1 + GlobalValues.leftMerchants * 0.5));
        } else if (side == "right")
        {
            ChangeGold((float) (1 + GlobalValues.rightMerchants * 0.5));
        }
    }

    //Change amount of gold
    private void ChangeGold(float amount)
    {
        gold = gold + amount;
        // The display truncates rather than rounds, so 12.9 gold shows as 12.
        goldDisplay.text = ((int) gold).ToString();
    }

    //Gate
    private void MoveGate(InputAction.CallbackContext context)
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Moving gate");
        // Later summons spawn at the gate's new position.
        gateHandler.MoveGate();
    }

    //Summoning functions
    private void SummonThief(InputAction.CallbackContext context)
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Thief summoned");
        // The blocked-area check comes first, so a blocked gate rejects the summon even with
        // enough gold. Gold exactly equal to the cost is enough.
        if (gateHandler.AreaClear() && thiefHandler.cost <= gold)
        {
            Vector3 position = gate.transform.position;
            // Spawns a quarter unit below the gate's position.
            position.y -= 0.25f;
            Instantiate(thiefPrefab, position, Quaternion.identity);
            // Gold is deducted only after a spawn, so a rejected summon costs nothing.
            ChangeGold(-thiefHandler.cost);
        }
    }

    private void SummonSoldier(InputAction.CallbackContext context)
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

    private void SummonPriest(InputAction.CallbackContext context)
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

    private void SummonMerchant(InputAction.CallbackContext context)
    {
        if (!GlobalValues.active)
        {
            return;
        }
        Debug.Log("Merchant summoned");
        // Follows the same rules as SummonThief, using the merchant's cost.
        if (gateHandler.AreaClear()
            && merchantHandler.cost <= gold)
        {
            Vector3 position = gate.transform.position;
            position.y -= 0.25f;
            // In its own Start, the new merchant raises the left or right merchant count depending
            // on which half of the scene it spawns in, which raises income for that side.
            Instantiate(merchantPrefab, position, Quaternion.identity);
            ChangeGold(-merchantHandler.cost);
        }
    }

    private void SummonKnight(InputAction.CallbackContext context)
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
