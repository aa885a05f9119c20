/*
 * Menu tests relaunch the game through Scenes.Play, tap menu buttons and check what
 * MApplication.instance keeps and how the sprites and labels show it. The choices made in the menu
 * are also checked after Start, on the game scene's ice, board and flag sprites.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void EndlessButtonPicksTheEndlessGame()
    {
        Scenes.Play("tap Endless");
        // The endless game is the one that leaves mod false.
        Assert.False(MApplication.instance.mod);
        Assert.True(Scenes.Sprite("Endless").enabled);
        Assert.False(Scenes.Sprite("Classic").enabled);
    }

    [Fact]
    public void FlagTapKeepsItsSpriteMovesTheFrameAndDimsTheOthers()
    {
        Scenes.Play("tap Flag3");
        Assert.Equal("flag3", MApplication.instance.flag.name);
        Assert.True(Vector2.Distance(GameObject.Find("Flag3").transform.position, GameObject.Find("FrameFlag").transform.position) < 0.01f);
        // Flags not picked are dimmed to half alpha.
        Assert.Equal(0.5f, Scenes.Sprite("Flag1").color.a);
        Assert.Equal(1f, Scenes.Sprite("Flag3").color.a);
    }

    [Fact]
    public void ArenaTapKeepsItsIceAndBoards()
    {
        Scenes.Play("tap Arena2");
        Assert.Equal("ice2", MApplication.instance.arena.name);
        Assert.Equal("board2", MApplication.instance.bort.name);
    }

    [Fact]
    public void StartOpensTheMatchWithTheMenusChoices()
    {
        Scenes.Play("tap Endless", "tap Flag2", "tap Arena2", "tap Start", "wait 0.1");
        Assert.Equal("Game", Engine.scene);
        Assert.False(MApplication.instance.mod);
        Assert.Equal("ice2", Scenes.Sprite("Ice").sprite.name);
        Assert.Equal("board2", Scenes.Sprite("Board").sprite.name);
        Assert.Equal("flag2", Scenes.Sprite("ClubFlag").sprite.name);
    }

    [Fact]
    public void LabelsReadTheDevicesLanguage()
    {
        Scenes.Play("wait 0.1");
        Assert.Equal("Play", Scenes.Text("TextStart"));
        Assert.Equal("Endless game", Scenes.Text("TextMode2"));
        // The language is a static shared by every test, so the finally block sets it back to
        // English for the tests that follow.
        Application.systemLanguage = SystemLanguage.Russian;
        try
        {
            Program.Run("wait 0.1");
            Assert.Equal("Играть", Scenes.Text("TextStart"));
            Assert.Equal("Классическая игра", Scenes.Text("TextMode1"));
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
        }
    }

    [Fact]
    public void LifecycleEventsReachTheAndroidSide()
    {
        // Output is captured before the launch, so the newSceneEvent call made when the scene
        // opens is caught as well; the AndroidJavaObject stub prints each call as class name, dot,
        // method name and "()".
        var output = Scenes.Output();
        Scenes.Play("pause", "resume", "unfocus");
        foreach (string call in new[] { "newSceneEvent", "pauseSceneEvent", "resumeSceneEvent", "applicationInactiveEvent" })
            Assert.Contains("com.am.events.Event." + call + "()", output.ToString());
    }
}
