using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    public MenuTests()
    {
        Scenes.Register();
    }

    //Load a scene and run its first frame, as the engine does
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(0.02f);
    }

    public static T Find<T>(string name)
    {
        return Engine.scene.Find(o => o.name == name).GetComponent<T>();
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
        Engine.quit = false;
        Find<MenuHandler>("Menu").Quit();
        Assert.True(Engine.quit);
    }
}
