/*
 * Builds each scene in code: SceneManager.scenes maps a name to an action that creates the scene's
 * objects and fills the fields their components read. A battle gets a back button, one victory
 * text, two life handlers and, for each player, a gold display, a gate and five troop prefabs.
 * Keyboard actions go to the left player, and to the right one only in multiplayer; single player
 * uses an NPCGoldHandler on the right instead. Register must run before a battle loads, since
 * troop prefabs look up the layer it adds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's scenes, built from the scripts of src/ with the values their scene files would hold.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Register may run many times, as the tests do, so the layer is added once; scene entries
        // are just overwritten.
        if (!LayerMask.names.Contains("Troop"))
        {
            LayerMask.names.Add("Troop");
        }
        SceneManager.scenes["MenuScene"] = () => new GameObject("Menu").AddComponent<MenuHandler>();
        SceneManager.scenes["InstructionsScene"] = () => new GameObject("Instructions").AddComponent<InstructionsHandler>();
        // Both instruction pages name their object "Instructions", so it is found the same way on
        // either page.
        SceneManager.scenes["Instructions2Scene"] = () => new GameObject("Instructions").AddComponent<InstructionsHandler>();
        SceneManager.scenes["SinglePlayerScene"] = () => Battle(false);
        SceneManager.scenes["MultiplayerScene"] = () => Battle(true);
    }

    static void Battle(bool multiplayer)
    {
        new GameObject("BackToMenu").AddComponent<BackToMenuHandler>();
        TextMeshPro victory = Text("Victory");
        Life("red", Text("LeftLife"), victory);
        Life("blue", Text("RightLife"), victory);

        GoldHandler left = new GameObject("LeftPlayer").AddComponent<GoldHandler>();
        left.side = "left";
        Player(left, "LeftGold", -9);
        Keys(left, "q12345");
        if (multiplayer)
        {
            GoldHandler right = new GameObject("RightPlayer").AddComponent<GoldHandler>();
            right.side = "right";
            Player(right, "RightGold", 9);
            Keys(right, "p67890");
        } else
        {
            Player(new GameObject("RightPlayer").AddComponent<NPCGoldHandler>(), "RightGold", 9);
        }
    }

    static TextMeshPro Text(string name)
    {
        return new GameObject(name).AddComponent<TextMeshPro>();
    }

    static void Life(string side, TextMeshPro display, TextMeshPro victory)
    {
        // "red" is the left side; any other name builds the right handler.
        LifeHandler life = new GameObject(side == "red" ? "LeftLifeHandler" : "RightLifeHandler").AddComponent<LifeHandler>();
        life.side = side;
        life.life = 5;
        life.lifeDisplay = display;
        life.victoryDisplay = victory;
    }

    //Gold, display, gate and troop prefabs, the same fields on GoldHandler and NPCGoldHandler
    static void Player(dynamic player, string display, float x)
    {
        // player is dynamic, so each field is bound by name at run time on whichever handler was
        // passed.
        player.gold = 10;
        player.goldDisplay = Text(display);
        GameObject gate = new GameObject(x < 0 ? "LeftGate" : "RightGate");
        GateHandler gateHandler = gate.AddComponent<GateHandler>();
        gateHandler.position1 = new Vector3(x, 1, 0);
        gateHandler.position2 = new Vector3(x, -1, 0);
        gateHandler.currentPosition = 1;
        // The gate opens at position1, y = 1, at x = -9 on the left and 9 on the right.
        gate.transform.position = gateHandler.position1;
        player.gate = gate;
        // Arguments are cost, start health, damage and speed: a thief costs 2, has 3 health, deals
        // 1 and moves at 2.
        player.thiefPrefab = Troop<TroopHandler>("Thief", 2, 3, 1, 2);
        player.soldierPrefab = Troop<TroopHandler>("Soldier", 4, 6, 2, 1);
        player.priestPrefab = Troop<PriestHandler>("Priest", 6, 4, 1, 1);
        player.priestPrefab.GetComponent<PriestHandler>().specialDamage = 5;
        player.merchantPrefab = Troop<MerchantHandler>("Merchant", 5, 3, 1, 1);
        player.knightPrefab = Troop<TroopHandler>("Knight", 8, 10, 3, 1);
        player.knightPrefab.GetComponent<TroopHandler>().armoured = true;
    }

    static GameObject Troop<T>(string name, int cost, int startHealth, int damage, int speed) where T : TroopHandler, new()
    {
        // Prefabs stay out of Engine.scene, so frames never start or update them; only their
        // clones play.
        GameObject prefab = new GameObject(name, true);
        // "Troop" follows "Default" in LayerMask.names, so this is layer 1 when only those two
        // names exist.
        prefab.layer = LayerMask.names.IndexOf("Troop");
        prefab.AddComponent<Animator>();
        // Under one unit wide, so a troop's own box never holds the point half a unit ahead of it.
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
        T troop = prefab.AddComponent<T>();
        troop.cost = cost;
        troop.startHealth = startHealth;
        troop.damage = damage;
        troop.speed = speed;
        return prefab;
    }

    //Gate key, then the thief, soldier, priest, merchant and knight keys
    static void Keys(GoldHandler player, string keys)
    {
        // keys needs six characters, and the prefix matches the one InputAction.Press puts before
        // a key.
        player.moveGate = new InputAction("<Keyboard>/" + keys[0]);
        player.summonThief = new InputAction("<Keyboard>/" + keys[1]);
        player.summonSoldier = new InputAction("<Keyboard>/" + keys[2]);
        player.summonPriest = new InputAction("<Keyboard>/" + keys[3]);
        player.summonMerchant = new InputAction("<Keyboard>/" + keys[4]);
        player.summonKnight = new InputAction("<Keyboard>/" + keys[5]);
    }
}
