/*
 * Plays the game through its registered scenes and checks each rule by its result: navigation,
 * income, summoning and its cost, gate lanes, walking, fighting, merchants, lives and the win, and
 * the computer player. Each test loads a scene and then advances the static engine with
 * 0.02-second frames and key presses. It reads objects back by name, or by their place at the end
 * of Engine.scene. Loading destroys earlier objects, but values such as Engine.quit and enabled
 * input actions carry over, so the tests reset or check them.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game through the scenes of example/, with frames and keys run by the stand-in.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Re-registering for each test instance only overwrites the same builders.
        Scenes.Register();
    }

    //Load a scene and run its first frame, as the engine does
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // The frame lets the scene's behaviours run Start before a test reads or changes them.
        Engine.Frame(0.02f);
    }

    static void Wait(float seconds)
    {
        // Frames run while i < seconds × 50, so Wait(1) is 50 frames and Wait(1.5f) is 75; a part
        // frame rounds up.
        for (int i = 0; i < seconds * 50; i++)
        {
            Engine.Frame(0.02f);
        }
    }

    static void Press(string key)
    {
        // Tests that must see a summon before any frame moves it call InputAction.Press directly
        // instead.
        InputAction.Press(key);
        Engine.Frame(0.02f);
    }

    static T Find<T>(string name)
    {
        // The first object with the name is used; a missing name throws, and a missing component
        // gives null.
        return Engine.scene.Find(o => o.name == name).GetComponent<T>();
    }

    static string Text(string name)
    {
        return Find<TextMeshPro>(name).text;
    }

    static GameObject Last()
    {
        // Each new object is appended to Engine.scene, so right after a summon this is the new
        // troop.
        return Engine.scene.Last();
    }

    static List<GameObject> Troops()
    {
        // Priests and merchants count too, since their handlers derive from TroopHandler and
        // GetComponent matches derived types.
        return Engine.scene.FindAll(o => o.GetComponent<TroopHandler>() != null);
    }

    //Frames until the player's gold changes; returns the change
    static float NextTick(GoldHandler player)
    {
        float gold = player.gold;
        // Gold is compared exactly, so any change ends the wait, a payment included.
        while (player.gold == gold)
        {
            Engine.Frame(0.02f);
        }
        return player.gold - gold;
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEndsTheGame()
    {
        Load("MenuScene");
        Find<MenuHandler>("Menu").SinglePlayer();
        Assert.Equal("SinglePlayerScene", SceneManager.activeScene);
        Assert.NotNull(Find<NPCGoldHandler>("RightPlayer"));
        Load("MenuScene");
        Find<MenuHandler>("Menu").Multiplayer();
        Assert.Equal("MultiplayerScene", SceneManager.activeScene);
        Assert.NotNull(Find<GoldHandler>("RightPlayer"));
        Load("MenuScene");
        Find<MenuHandler>("Menu").Instructions();
        Assert.Equal("InstructionsScene", SceneManager.activeScene);
        Load("MenuScene");
        // Engine.quit is static and may be left set by an earlier run, so it is cleared first.
        Engine.quit = false;
        Find<MenuHandler>("Menu").Quit();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void InstructionPagesAndBackToMenu()
    {
        Load("InstructionsScene");
        Find<InstructionsHandler>("Instructions").Next();
        Assert.Equal("Instructions2Scene", SceneManager.activeScene);
        Find<InstructionsHandler>("Instructions").Previous();
        Assert.Equal("InstructionsScene", SceneManager.activeScene);
        Find<InstructionsHandler>("Instructions").Back();
        Assert.Equal("MenuScene", SceneManager.activeScene);
        Load("MultiplayerScene");
        Find<BackToMenuHandler>("BackToMenu").BackToMenu();
        Assert.Equal("MenuScene", SceneManager.activeScene);
    }

    [Fact]
    public void IncomeIsOneGoldASecondAndHalfMoreForEachOwnMerchant()
    {
        Load("MultiplayerScene");
        GoldHandler left = Find<GoldHandler>("LeftPlayer");
        GoldHandler right = Find<GoldHandler>("RightPlayer");
        // Right ticks 1 with no merchants; left ticks on the same frame, which the 7.5 below
        // relies on.
        Assert.Equal(1, NextTick(right));
        Press("4");
        Assert.Equal(1.5f, NextTick(left));
        // 7.5 is the starting 10, plus the first tick of 1, less the merchant's cost of 5, plus
        // 1.5; the display keeps only the whole part.
        Assert.Equal(7.5f, left.gold);
        Assert.Equal("7", Text("LeftGold"));
        // Left's merchant does not raise right's income.
        Assert.Equal(1, NextTick(right));
    }

    [Fact]
    public void EachKeySummonsItsTroopBelowTheGateForItsCost()
    {
        // The players of an earlier match no longer answer the keys.
        Load("SinglePlayerScene");
        Load("MultiplayerScene");
        GoldHandler left = Find<GoldHandler>("LeftPlayer");
        string[] names = { "Thief", "Soldier", "Priest", "Merchant", "Knight" };
        for (int i = 0; i < names.Length; i++)
        {
            left.gold = 100;
            InputAction.Press((i + 1).ToString());
            GameObject troop = Last();
            // cost is read from the summoned troop, so a thief leaves 98, a knight 92.
            float paid = 100 - troop.GetComponent<TroopHandler>().cost;
            Assert.Equal(names[i] + "(Clone)", troop.name);
            // The troop appears 0.25 below the gate's starting lane of y = 1.
            Assert.Equal(new Vector3(-9, 0.75f, 0), troop.transform.position);
            Assert.Equal(paid, left.gold);
            // A troop at the gate blocks the next summon, and nothing is paid.
            InputAction.Press("1");
            Assert.Same(troop, Last());
            Assert.Equal(paid, left.gold);
            // One second lets the troop leave the gate before the next kind is summoned.
            Wait(1);
        }
        int count = Troops().Count;
        // 1 gold is short of the thief's cost of 2, so nothing appears and nothing is charged;
        // with exactly 2 the thief comes and 0 is left.
        left.gold = 1;
        InputAction.Press("1");
        Assert.Equal(count, Troops().Count);
        Assert.Equal(1, left.gold);
        left.gold = 2;
        InputAction.Press("1");
        Assert.Equal(count + 1, Troops().Count);
        Assert.Equal(0, left.gold);
    }

    [Fact]
    public void GateKeyMovesTheGateBetweenLanesAndTheNextTroopFollows()
    {
        Load("MultiplayerScene");
        Press("q");
        // The left gate starts at y = 1, and the first q moves it to the other lane.
        Assert.Equal(-1, Find<GateHandler>("LeftGate").transform.position.y);
        Press("1");
        Assert.Equal(-1.25f, Last().transform.position.y);
        Press("q");
        Assert.Equal(1, Find<GateHandler>("LeftGate").transform.position.y);
    }

    [Fact]
    public void TroopsWalkWaitBehindAlliesAndFightEnemiesUntilOneFalls()
    {
        Load("MultiplayerScene");
        // The soldier moves at speed 1; a second later the thief, at speed 2, catches up behind
        // it.
        Press("2");
        GameObject soldier = Last();
        Wait(1);
        Press("1");
        GameObject thief = Last();
        // Key 6 is the right player's thief, on the same top lane.
        Press("6");
        GameObject enemy = Last();
        Wait(1.5f);
        Assert.Equal("walk", soldier.GetComponent<Animator>().trigger);
        Assert.Equal("idle", thief.GetComponent<Animator>().trigger);
        Assert.InRange(soldier.transform.position.x - thief.transform.position.x, 0.5f, 1);
        // The enemy thief meets the soldier and falls in the second exchange.
        Wait(7.5f);
        // Thief health 3 against soldier damage 2 takes two exchanges, while the soldier's 6
        // health loses only 1 per exchange.
        Assert.Equal("die", enemy.GetComponent<Animator>().trigger);
        Assert.Null(enemy.GetComponent<BoxCollider2D>());
        // A fallen troop loses its collider at once but stays in the scene for a while before it
        // is removed.
        Assert.Contains(enemy, Engine.scene);
        Assert.NotNull(soldier.GetComponent<BoxCollider2D>());
        Wait(5.5f);
        Assert.DoesNotContain(enemy, Engine.scene);
        Assert.Contains(soldier, Engine.scene);
    }

    [Fact]
    public void PriestDealsSpecialDamageToArmourAndArmourFightingItTakesIt()
    {
        Load("MultiplayerScene");
        Find<GoldHandler>("LeftPlayer").gold = 100;
        Find<GoldHandler>("RightPlayer").gold = 100;
        // Left priest and right knight share the top lane; after q and p, the left knight and the
        // right priest meet on the bottom one.
        Press("3");
        Press("0");
        GameObject rightKnight = Last();
        Press("q");
        Press("p");
        Press("5");
        GameObject leftKnight = Last();
        Press("8");
        // Two exchanges at 5 damage fell a knight of 10 health on each lane.
        Wait(13);
        Assert.Null(rightKnight.GetComponent<BoxCollider2D>());
        Assert.Null(leftKnight.GetComponent<BoxCollider2D>());
        // Against an unarmoured troop the priest deals its plain damage.
        Press("q");
        Press("3");
        GameObject priest = Last();
        Press("p");
        Press("7");
        GameObject soldier = Last();
        // A priest with 4 health falls to soldier damage 2 in two exchanges, while the soldier's 6
        // health takes only the priest's plain 1 each time.
        Wait(14);
        Assert.Null(priest.GetComponent<BoxCollider2D>());
        Assert.NotNull(soldier.GetComponent<BoxCollider2D>());
    }

    [Fact]
    public void MerchantAddsToIncomeOnlyWhileAlive()
    {
        Load("MultiplayerScene");
        // Left merchants go to both lanes and the right one to the top lane only, as only the left
        // gate moved.
        Press("4");
        Press("q");
        Press("4");
        Press("9");
        Assert.Equal(2, GlobalValues.leftMerchants);
        Assert.Equal(1, GlobalValues.rightMerchants);
        // The merchants on the first lane fight until both fall.
        Wait(13);
        // With 3 health and damage 1 each, the top-lane merchants fall after three exchanges.
        Assert.Equal(1, GlobalValues.leftMerchants);
        Assert.Equal(0, GlobalValues.rightMerchants);
        // The other left merchant reaches the end of the road.
        Wait(9);
        Assert.Equal(0, GlobalValues.leftMerchants);
        Assert.Equal(1, NextTick(Find<GoldHandler>("LeftPlayer")));
    }

    [Fact]
    public void TroopAtTheEndTakesALifeAndTheLastLifeEndsTheGame()
    {
        Load("MultiplayerScene");
        GoldHandler left = Find<GoldHandler>("LeftPlayer");
        // With two lives left, the two left thieves reaching the end decide the match.
        LifeHandler.rightLife.life = 2;
        Press("1");
        Wait(0.5f);
        Press("1");
        Wait(3);
        // The right thief goes to the bottom lane, away from the left thieves on top.
        Press("p");
        Press("6");
        GameObject rightThief = Last();
        // By now the first left thief has taken a life and the second has not yet arrived.
        Wait(6.2f);
        Assert.Equal("1", Text("RightLife"));
        Assert.Equal("", Text("Victory"));
        Wait(0.5f);
        Assert.Equal("0", Text("RightLife"));
        Assert.Equal("<color=\"red\">Red Wins</color>", Text("Victory"));
        // Gold, troops and keys stop, and later hits do not change the winner.
        float gold = left.gold;
        Vector3 position = rightThief.transform.position;
        Press("1");
        Wait(2);
        Assert.Equal(gold, left.gold);
        Assert.Equal(position, rightThief.transform.position);
        Assert.Equal("idle", rightThief.GetComponent<Animator>().trigger);
        // Only the right thief remains; the left thieves are gone after reaching the end.
        Assert.Single(Troops());
        LifeHandler.leftLife.ChangeLife(-5);
        Assert.Equal("5", Text("LeftLife"));
        // A new match starts afresh, and the right side can win it.
        Load("MultiplayerScene");
        // The new match's left handler drops to one life, so a single right thief at the end wins
        // it for blue.
        LifeHandler.leftLife.life = 1;
        Press("6");
        Wait(10);
        Assert.Equal("<color=\"blue\">Blue Wins</color>", Text("Victory"));
    }

    [Fact]
    public void ComputerEarnsSummonsAndMovesItsGate()
    {
        Load("SinglePlayerScene");
        // Raised lives keep the match going for the whole run.
        LifeHandler.leftLife.life = 1000;
        NPCGoldHandler computer = Find<NPCGoldHandler>("RightPlayer");
        GateHandler gate = Find<GateHandler>("RightGate");
        HashSet<GameObject> troops = new HashSet<GameObject>();
        HashSet<int> lanes = new HashSet<int>();
        for (int i = 0; i < 3000; i++)
        {
            Engine.Frame(0.02f);
            troops.UnionWith(Troops());
            lanes.Add(gate.currentPosition);
        }
        // The computer used both lanes at some frame.
        Assert.Equal(2, lanes.Count);
        Assert.NotEmpty(troops);
        // At least 57 ticks of a gold each in 60 seconds, less what the troops cost.
        float spent = troops.Sum(t => t.GetComponent<TroopHandler>().cost);
        Assert.True(computer.gold + spent >= 10 + 57);
        // The display is the gold truncated to a whole number.
        Assert.Equal(((int) computer.gold).ToString(), Text("RightGold"));
    }

    [Fact]
    public void RightPlayerKeysSummonOnTheRightAndPayFromItsGold()
    {
        Load("MultiplayerScene");
        Press("p");
        InputAction.Press("6");
        GameObject thief = Last();
        // The right gate moved to y = -1, so the thief appears at -1.25 on the right edge, x = 9.
        Assert.Equal(new Vector3(9, -1.25f, 0), thief.transform.position);
        // The thief's cost of 2 comes from the right gold only.
        Assert.Equal("8", Text("RightGold"));
        Assert.Equal("10", Text("LeftGold"));
        Wait(1);
        // Right-side troops walk toward smaller x.
        Assert.True(thief.transform.position.x < 8);
    }
}
