/*
 * Tests of the map editor scene. Each test starts from the menu, opens the editor on the standard
 * map, and then drives it through Session commands: mouse moves, left and right presses, typing,
 * clicks and dropdown picks. Items are placed and removed on the 200-cell grid, and maps are
 * saved, overwritten, deleted and picked. Results are checked in four places: the engine's object
 * list, the manager's Save record sv, the dialog text, and the JSON files in the test's own data
 * folder. Small helpers turn grid coordinates into command sequences, with the palette laid out on
 * row z 11.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : GameTest
{
    /// <summary>
    /// Every test therefore begins inside the editor scene, with the standard map selected and
    /// drawn, as the first test confirms.
    /// </summary>
    public EditorTests() => Run("click LoadMapEditor");

    /// <summary>
    /// Uses Single, so this fails unless exactly one MapEditorManager exists.
    /// </summary>
    static MapEditorManager Manager => One<MapEditorManager>();

    /// <summary>
    /// Matches the full object name exactly, so clones are counted by names such as
    /// "MapEditorWall(Clone)".
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    /// <summary>
    /// Null when no object named DialogWindow can be found, which the tests read as "no dialog
    /// open"; otherwise the text of the only Text component.
    /// </summary>
    static string Message => GameObject.Find("DialogWindow") == null ? null : One<Text>().text;

    /// <summary>
    /// The expected dialog text at that index, so refusals are checked without restating their
    /// wording.
    /// </summary>
    static string Signature(int index) => One<MapEditorCanvas>().DialogSignatures[index];

    /// <summary>Picks the palette item at X on row 11, then presses on the cell X, Z.</summary>
    void Place(int palette, int x, int z) =>
        Run($"mouse {palette} 11", "press 0", "release 0", $"mouse {x} {z}", "press 0", "release 0");

    /// <summary>
    /// Button 1 is the right mouse button; it is pressed and released over cell x, z.
    /// </summary>
    void Remove(int x, int z) => Run($"mouse {x} {z}", "press 1", "release 1");

    /// <summary>
    /// SavedPathMaps.json holds one JSON record per line and ends in a newline, so empty entries
    /// are dropped. Each pathFileMap is cut to its file name, e.g. a full temp path ending in
    /// StandartMap.json becomes "StandartMap.json".
    /// </summary>
    string[] ListedMaps() => File("SavedPathMaps.json").Split('\n', StringSplitOptions.RemoveEmptyEntries)
        .Select(line => Path.GetFileName(JsonUtility.FromJson<SaveStringPath>(line).pathFileMap)).ToArray();

    /// <summary>
    /// SavedMapsForGame.json holds a single record: the map the next match loads, as
    /// TheChosenMapIsPlayedInTheNextGame shows.
    /// </summary>
    string GameMap() => Path.GetFileName(JsonUtility.FromJson<SaveStringPath>(File("SavedMapsForGame.json")).pathFileMap);

    int SavedWalls(string name) => JsonUtility.FromJson<Save>(File(name)).wallList.Count;

    [Fact]
    public void TheEditorOpensWithTheSavedMapsAndTheSelectedMapOnTheGrid()
    {
        // The standard map rebuilt in memory, as the reference the editor's grid is compared
        // against.
        var map = new Save();
        map.MapStandart();
        Assert.Equal(new[] { "StandartMap" }, One<Dropdown>().options);
        Assert.Equal("StandartMap", One<InputField>().text);
        Assert.Equal(200, Session.All<MapEditorCeil>().Length);
        Assert.Equal(new Vector3(0, 0, 9), GameObject.Find("FlagPlayer(Clone)").transform.position);
        Assert.Equal(new Vector3(19, 0, 0), GameObject.Find("FlagEnemy(Clone)").transform.position);
        Assert.Equal(new Vector3(0, 0, 6), GameObject.Find("PlaceTankPlayer(Clone)").transform.position);
        // The standard map's four enemy places and three ally places.
        Assert.Equal(4, Count("PlaceTankEnemy(Clone)"));
        Assert.Equal(3, Count("MapEditorPlaceTankAlly(Clone)"));
        // Walls must appear at y 0 in the same order as wallList.
        Assert.Equal(map.wallList.Select(w => new Vector3(w.Wall_x, 0, w.Wall_z)),
            Engine.Objects.Where(o => o.name == "MapEditorWall(Clone)").Select(o => o.transform.position));
    }

    [Fact]
    public void APaletteItemPreviewsOnTheHoveredCellAndIsPlacedAndRecordedThere()
    {
        // The new map empties the grid. The palette item at x 6 (the enemy tank place) is picked,
        // and then the mouse only hovers over cell 3, 2 without pressing.
        Run("click CreateNewMap", "mouse 6 11", "press 0", "release 0", "mouse 3 2");
        // CeilsField is indexed [z, x], so cell x 3, z 2 is [2, 3]; material is that cell
        // renderer's own copy.
        var cell = Manager.CeilsField[2, 3].GetComponent<Renderer>().material;
        Assert.Equal(Color.yellow, cell.color);
        // While hovering, the cell shows yellow and the preview stands at y 1 and z 3, off the
        // cell itself.
        Assert.Equal(new Vector3(3, 1, 3), GameObject.Find("PlaceTankEnemy(Clone)").transform.position);
        Run("press 0", "release 0");
        // The press sets the item down on the cell at y 0, and the cell turns green.
        Assert.Equal(new Vector3(3, 0, 2), GameObject.Find("PlaceTankEnemy(Clone)").transform.position);
        Assert.Equal(Color.green, cell.color);
        Assert.Equal(1, Count("PlaceTankEnemy(Clone)"));
        Assert.Equal(new[] { new Save.CoordTankEnemy(3, 2) }, Manager.sv.TanksEnemy);
        // Placing both records the coordinates and raises the enemy counter to 1.
        Assert.Equal(1, Manager.sv.NumberCurrentEnemyTank);
    }

    /// <summary>
    /// The standard map already holds both flags, the player tank, four enemies and three allies.
    /// Each palette item tried at the free cell 12, 5 is therefore refused. Palettes 0 and 2 give
    /// the same dialog.
    /// </summary>
    [Theory]
    [InlineData(0, 14)]
    [InlineData(2, 14)]
    [InlineData(4, 15)]
    [InlineData(6, 6)]
    [InlineData(8, 7)]
    public void ASecondFlagOrPlayerTankAFifthEnemyAndAFourthAllyAreRefused(int palette, int signature)
    {
        Place(palette, 12, 5);
        Assert.Equal(Signature(signature), Message);
        // Only the grid cell (grain) may remain at 12, 5 after the refusal.
        Assert.DoesNotContain(Engine.Objects, o => o.transform.position.Equals(new Vector3(12, 0, 5)) && o.name != "grain(Clone)");
        // OK closes the dialog, so Message returns to null.
        Run("click okButton");
        Assert.Null(Message);
    }

    /// <summary>
    /// Each row names an item the standard map has at that cell.
    /// </summary>
    [Theory]
    [InlineData(19, 4, "PlaceTankEnemy(Clone)")]
    [InlineData(0, 4, "MapEditorPlaceTankAlly(Clone)")]
    [InlineData(2, 9, "MapEditorWall(Clone)")]
    [InlineData(0, 9, "FlagPlayer(Clone)")]
    public void TheRightButtonRemovesTheItemAndItsRecord(int x, int z, string name)
    {
        // Chooses, for the item's kind, how to test whether sv still records it at x, z. The
        // default branch covers the player flag, which is stored in two fields rather than a list.
        Func<Save, bool> recorded = name switch
        {
            "PlaceTankEnemy(Clone)" => s => s.TanksEnemy.Contains(new Save.CoordTankEnemy(x, z)),
            "MapEditorPlaceTankAlly(Clone)" => s => s.TanksAlly.Contains(new Save.CoordTankAlly(x, z)),
            "MapEditorWall(Clone)" => s => s.wallList.Contains(new Save.CoordWall(x, z)),
            _ => s => s.PlayerFlag_X == x && s.PlayerFlag_Z == z,
        };
        int before = Count(name);
        // The record must exist before removal, or the final assertion would prove nothing.
        Assert.True(recorded(Manager.sv));
        Remove(x, z);
        Assert.Equal(before - 1, Count(name));
        Assert.False(recorded(Manager.sv));
    }

    [Fact]
    public void TheRightButtonLeavesThePaletteAndThePlacedFlagsAlone()
    {
        // The six palette items on row z 11 are kept, so they can be checked after the right
        // clicks.
        var palette = Engine.Objects.Where(o => o.transform.position.z == 11).ToArray();
        Assert.Equal(6, palette.Length);
        // Right-clicks at x 0, 2, 4, 6, 8 and 10: over each palette item.
        for (int x = 0; x <= 10; x += 2)
        {
            Remove(x, 11);
        }
        Assert.All(palette, item => Assert.True(item != null));
        // Both flags stay at their standard positions in the record, and one object of each
        // remains.
        Assert.Equal((0, 9, 19, 0), (Manager.sv.PlayerFlag_X, Manager.sv.PlayerFlag_Z, Manager.sv.EnemyFlag_X, Manager.sv.EnemyFlag_Z));
        Assert.Equal((1, 1), (Count("FlagPlayer(Clone)"), Count("FlagEnemy(Clone)")));
    }

    [Fact]
    public void SavingUnderANewNameWritesTheMapListsItAndSelectsIt()
    {
        // Takes out one of the 34 standard walls, leaving 33.
        Remove(2, 9);
        Run("type Mine", "click SaveMap");
        Assert.Equal(33, SavedWalls("Mine.json"));
        // The new map is appended after StandartMap in the list.
        Assert.Equal(new[] { "StandartMap.json", "Mine.json" }, ListedMaps());
        Assert.Equal(new[] { "StandartMap", "Mine" }, One<Dropdown>().options);
        // The dropdown selects the new entry at index 1.
        Assert.Equal(1, One<Dropdown>().value);
        Assert.Equal("Mine", One<InputField>().text);
        Assert.Equal(33, Count("MapEditorWall(Clone)"));
    }

    [Fact]
    public void SaveRefusesAMapLackingAnItemOrAName()
    {
        // An empty map that already has a name, so each save fails for a missing item.
        Run("click CreateNewMap", "type Mine");
        // Each round expects the refusal for the next missing item, closes it, and places that
        // palette item at x equal to its palette x and z 1. The first save gives signature 11 and
        // then palette 8 is placed; the next gives 12, and so on.
        foreach (var (palette, signature) in new[] { (8, 11), (6, 12), (4, 10), (2, 9), (0, 8) })
        {
            Run("click SaveMap");
            Assert.Equal(Signature(signature), Message);
            Run("click okButton");
            Place(palette, palette, 1);
        }
        // "type" with no text clears the name, so the fully placed map is refused for its name
        // alone.
        Run("type", "click SaveMap");
        Assert.Equal(Signature(0), Message);
        // None of the refused saves was written to the list.
        Assert.Equal(new[] { "StandartMap.json" }, ListedMaps());
    }

    [Fact]
    public void SaveRefusesANameInUseAndAFifthMap()
    {
        // Selecting index 0 goes back to StandartMap; then typing the used name A is refused.
        Run("type A", "click SaveMap", "select 0", "type A", "click SaveMap");
        Assert.Equal(Signature(2), Message);
        Run("click okButton", "type B", "click SaveMap", "type C", "click SaveMap", "type D", "click SaveMap");
        // B and C are saved, but D as a fifth listed map is refused, so the list stays at four.
        Assert.Equal(Signature(5), Message);
        Assert.Equal(new[] { "StandartMap.json", "A.json", "B.json", "C.json" }, ListedMaps());
    }

    [Fact]
    public void SavingUnderTheSelectedNameAsksAndYesOverwritesButNeverTheStandardMap()
    {
        string standard = File("StandartMap.json");
        Remove(2, 9);
        // StandartMap is still the selected name here, so saving under it is refused and its file
        // stays unchanged.
        Run("click SaveMap");
        Assert.Equal(Signature(4), Message);
        Assert.Equal(standard, File("StandartMap.json"));

        Run("click okButton", "type Mine", "click SaveMap");
        // Mine is now selected; one more wall is removed before saving under the same name.
        Remove(2, 8);
        Run("click SaveMap");
        Assert.Equal(Signature(1), Message);
        // Until OverWrite is clicked, the file still holds the earlier 33 walls.
        Assert.Equal(33, SavedWalls("Mine.json"));
        Run("click OverWrite");
        Assert.Null(Message);
        Assert.Equal(32, SavedWalls("Mine.json"));
    }

    [Fact]
    public void DeletingTheSelectedMapUnlistsIt()
    {
        // A becomes the game map; then B is saved, selected and deleted.
        Run("type A", "click SaveMap", "click LoadMapForGame", "type B", "click SaveMap", "click DeleteMap");
        Assert.Equal(new[] { "StandartMap.json", "A.json" }, ListedMaps());
        Assert.Equal(new[] { "StandartMap", "A" }, One<Dropdown>().options);
        // Deleting a map other than the game map leaves the game map as it was.
        Assert.Equal("A.json", GameMap());
    }

    [Fact]
    public void DeletingTheGameMapFallsBackToTheStandardMapWhichCannotBeDeleted()
    {
        // Deleting A while it is the game map resets the game map to the standard one.
        Run("type A", "click SaveMap", "click LoadMapForGame", "click DeleteMap");
        Assert.Equal("StandartMap.json", GameMap());
        Assert.Equal(new[] { "StandartMap.json" }, ListedMaps());
        // The standard map itself is refused deletion.
        Run("click DeleteMap");
        Assert.Equal(Signature(3), Message);
        Assert.Equal(new[] { "StandartMap.json" }, ListedMaps());
    }

    [Fact]
    public void PickingAMapLoadsItAndNewMapGivesAnEmptyGrid()
    {
        Remove(2, 9);
        // Mine, with 33 walls, is saved; then index 0 loads the standard map back.
        Run("type Mine", "click SaveMap", "select 0");
        Assert.Equal("StandartMap", One<InputField>().text);
        Assert.Equal(34, Count("MapEditorWall(Clone)"));
        Run("select 1");
        Assert.Equal("Mine", One<InputField>().text);
        Assert.Equal(33, Count("MapEditorWall(Clone)"));
        Run("click CreateNewMap");
        Assert.Equal("", One<InputField>().text);
        // After a new map the name is empty, and the count matches the 200 cells of the first
        // test.
        Assert.Equal(200, Engine.Objects.Count(o => o.transform.position.y == 0 && o.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void TheChosenMapIsPlayedInTheNextGame()
    {
        // Removes the enemy at 19, 4, leaving three of the four.
        Remove(19, 4);
        Run("type Mine", "click SaveMap", "click LoadMapForGame");
        Assert.Equal("Mine.json", GameMap());
        Run("click backToMainMenu", "click LoadNewGame");
        // The next match's enemies stand at z 3, 5 and 2, in that order.
        Assert.Equal(new[] { 3f, 5f, 2f }, Tagged("Enemy").Select(o => o.transform.position.z));
    }

    [Fact]
    public void TabPrintsTheRecordAndTheEditorGoesBackToTheMenu()
    {
        // Tab prints the record, including its flag fields and ten lines that start with "EnemyX:
        // ".
        string printed = Run("key Tab");
        Assert.Contains("PlayerFlag_X:0 PlayerFlag_Z:6", printed);
        Assert.Equal(10, printed.Split('\n').Count(line => line.StartsWith("EnemyX: ")));
        Run("click backToMainMenu");
        // Scene 0 is the menu.
        Assert.Equal(0, Engine.SceneIndex);
    }

    [Fact]
    public void TheTankListsAreRebuiltFromTheCoordinateArrays()
    {
        // A record built by hand with two enemy tanks and one ally tank.
        var save = new Save { NumberCurrentEnemyTank = 2, NumberCurrentAllyTank = 1 };
        // This entry is not kept: the rebuild replaces the list rather than appending to it.
        save.TanksEnemy.Add(new Save.CoordTankEnemy(1, 1));
        // In the coordinate arrays, index [0, i] holds the x of tank i and [1, i] its z.
        save.EnemyTankCoords[0, 0] = 3;
        save.EnemyTankCoords[1, 0] = 4;
        save.EnemyTankCoords[0, 1] = 5;
        save.EnemyTankCoords[1, 1] = 6;
        save.AllyTankCoords[0, 0] = 7;
        save.AllyTankCoords[1, 0] = 8;
        save.FullListCoordEnemy();
        save.FullListCoordAlly();
        // With the counters at 2 and 1, the lists come out with exactly two and one entries.
        Assert.Equal(new[] { new Save.CoordTankEnemy(3, 4), new Save.CoordTankEnemy(5, 6) }, save.TanksEnemy);
        Assert.Equal(new[] { new Save.CoordTankAlly(7, 8) }, save.TanksAlly);
    }
}
