/*
 * Tests of the menu scene as a fresh Session starts it. They cover the files written on first
 * start, the one-time display of the last winner, and the scene each button opens.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstStartWritesTheStandardMapAndLaterStartsKeepThem()
    {
        var map = JsonUtility.FromJson<Save>(File("StandartMap.json"));
        Assert.Equal(34, map.wallList.Count);
        Assert.Equal(4, map.TanksEnemy.Count);
        Assert.Equal(3, map.TanksAlly.Count);
        string standard = Path.Combine(Data, "StandartMap.json");
        // The list and the game map both point to the standard map by its full path in the data
        // folder.
        Assert.Equal(standard, JsonUtility.FromJson<SaveStringPath>(File("SavedPathMaps.json").Trim()).pathFileMap);
        Assert.Equal(standard, JsonUtility.FromJson<SaveStringPath>(File("SavedMapsForGame.json")).pathFileMap);

        // An extra line is appended; a second Session on the same folder must leave the list
        // exactly as it was.
        System.IO.File.AppendAllText(Path.Combine(Data, "SavedPathMaps.json"), "{\"pathFileMap\":\"Other.json\"}\n");
        string list = File("SavedPathMaps.json");
        Game = new Session(Data);
        Assert.Equal(list, File("SavedPathMaps.json"));
    }

    [Fact]
    public void TheLastMatchsResultShowsOnce()
    {
        // Winner value 2 is shown as the red team's win on the first return to the menu, and
        // cleared after that.
        GlobalInfo.WinnerRedBlue = 2;
        Run("click LoadHelp", "click backToMenuFromHelp");
        Assert.Equal("Red team win!", One<TextMesh>().text);
        Run("click LoadHelp", "click backToMenuFromHelp");
        Assert.Equal("", One<TextMesh>().text);
    }

    [Fact]
    public void MenuButtonsOpenTheGameTheEditorAndHelpAndExit()
    {
        Run("click LoadNewGame");
        Assert.Equal(2, Engine.SceneIndex);
        Run("click returnToMainMenu", "click LoadMapEditor");
        Assert.Equal(1, Engine.SceneIndex);
        Run("click backToMainMenu", "click LoadHelp");
        Assert.Equal(3, Engine.SceneIndex);
        Run("click backToMenuFromHelp");
        // After ExitGame, Run returns false.
        Assert.False(Game.Run("click ExitGame"));
    }

    [Fact]
    public void HelpGoesBackToTheMenu()
    {
        Run("click LoadHelp", "click backToMenuFromHelp");
        Assert.Equal(0, Engine.SceneIndex);
        Assert.NotNull(GameObject.Find("OutputWinner"));
    }
}
