// Part of the example, which plays the engine's part: builds the four scenes in code, with the
// objects, names, tags, components and Inspector values that the scripts look up.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Frame after the previous scene's objects were dropped; objects
/// made with new GameObject join the running scene at once, while Engine.Prefab objects stay out of
/// it and reach the field only through the clones Instantiate makes from them.
/// </summary>
public static class Scenes
{
    /// <summary>Indices as MainMenuScript uses them: 0 menu, 1 editor, 2 game, 3 help.</summary>
    public static void Register()
    {
        Engine.AddScene(0, Menu);
        Engine.AddScene(1, Editor);
        Engine.AddScene(2, Game);
        Engine.AddScene(3, Help);
    }

    static void Menu()
    {
        MainCamera();
        new GameObject("OutputWinner").AddComponent<TextMesh>();
        var menu = new GameObject("Menu");
        menu.AddComponent<MainMenuScript>();
        menu.AddComponent<InstallJsonMainMenu>();
        // One object per name, such as LoadNewGameButton; a click command with that name sends it
        // through SendMessage to the Menu object, where MainMenuScript and InstallJsonMainMenu
        // sit.
        Buttons(menu, "LoadNewGame", "LoadMapEditor", "LoadHelp", "ExitGame");
    }

    static void Help()
    {
        MainCamera();
        var help = new GameObject("Help");
        help.AddComponent<BackToMenuFromControllerMap>();
        Buttons(help, "backToMenuFromHelp");
    }

    /// <summary>
    /// Tanks, bullet, flags, wall and spawn points are made with Engine.Prefab, so they stay out of
    /// Engine.Objects and reach the field through the clones the scripts make from them.
    /// </summary>
    static void Game()
    {
        var camera = MainCamera();
        // A 0.2 cube centred on the bullet; the Rigidbody lets Engine.Frame move it by its
        // velocity, and Collide reports a pair only when one of its two boxes has a Rigidbody,
        // which walls and flags lack.
        var bullet = Box(Engine.Prefab("Bullet"), 0.2f, 0);
        bullet.tag = "Bullet";
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Bullet>().speedBullet = 10;

        var player = Tank("PlayerTank", "Player");
        var playerScript = player.AddComponent<PlayerTankScript>();
        playerScript.speed = 3;
        playerScript.BulletPrefab = bullet.transform;
        var enemy = Tank("EnemyTank", "Enemy");
        // The agent steps at most speed times Time.deltaTime toward its destination each frame, so
        // 1 means one unit per second.
        enemy.AddComponent<NavMeshAgent>().speed = 1;
        enemy.AddComponent<EnemyTankScript>().EnemyBulletPrefab = bullet.transform;
        var ally = Tank("AllyTank", "Souz");
        ally.AddComponent<NavMeshAgent>().speed = 1;
        ally.AddComponent<AllyTankScript>().AllyBulletPrefab = bullet.transform;

        // GameManagerScript and NewcameraView sit on the object tagged MainCamera, which
        // Camera.main finds for the pointer ray.
        var manager = camera.AddComponent<GameManagerScript>();
        manager.GrainPrefab = Engine.Prefab("grain").transform;
        var flagPlayer = Box(Engine.Prefab("FlagPlayer"), 1, 0);
        flagPlayer.tag = "FlagRed";
        flagPlayer.AddComponent<FlagDestroyed>();
        manager.FlagPlayerPrefab = flagPlayer.transform;
        var flagEnemy = Box(Engine.Prefab("FlagEnemy"), 1, 0);
        flagEnemy.tag = "FlagBlue";
        flagEnemy.AddComponent<FlagDestroyedBlue>();
        manager.FlagEnemyPrefab = flagEnemy.transform;
        manager.WallPrefab = Box(Engine.Prefab("Wall"), 1, 0).transform;
        var spawnPlayer = Engine.Prefab("PlaceSpawnPlayerTank");
        spawnPlayer.AddComponent<PlaceSpawnPlayerTankScript>().PlayerTankPrefab = player.transform;
        manager.PlaceSpawnPlayerTank = spawnPlayer.transform;
        var spawnEnemy = Engine.Prefab("PlaceSpawnEnemyTank");
        spawnEnemy.AddComponent<PlaceSpawnEnemyTankScript>().EnemyTankPrefab = enemy.transform;
        manager.PlaceSpawnEnemyTank = spawnEnemy.transform;
        var spawnAlly = Engine.Prefab("PlaceSpawnAllyTank");
        spawnAlly.AddComponent<PlaceSpawnAllyTankScript>().AllyTankPrefab = ally.transform;
        manager.PlaceSpawnAllyTank = spawnAlly.transform;
        camera.AddComponent<NewcameraView>();
        Buttons(camera, "ScriptChangeView", "returnToMainMenu");
    }

    /// <summary>Made in this order so that MapEditorCanvas starts before MapEditorManager reads it.</summary>
    static void Editor()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<MapEditorCanvas>().DialogSignatures = new[]
        {
            "Enter the map's name.", "A map of this name is selected. Overwrite it?",
            "Another map has this name.", "The standard map cannot be deleted.",
            "The standard map cannot be overwritten.", "Four maps at most.", "Four enemy tanks at most.",
            "Three ally tanks at most.", "Place the player's flag.", "Place the enemy's flag.",
            "Place the player's tank.", "Place an ally tank.", "Place an enemy tank.", "",
            "This flag is placed already.", "The player's tank is placed already."
        };
        Buttons(canvas, "SaveMap", "DeleteMap", "LoadMapForGame", "CreateNewMap", "backToMainMenu");
        // The dropdown starts with no options, so a select command keeps its value at 0 until a
        // script adds options.
        new GameObject("Dropdown").AddComponent<Dropdown>();
        var dialog = new GameObject("DialogWindow");
        Child(dialog, "Panel");
        // Yes sends OverWrite to the canvas object; OK and No both send okButton.
        Child(dialog, "YesButton").AddComponent<Button>().Set(canvas, "OverWrite");
        Child(dialog, "OkButton").AddComponent<Button>().Set(canvas, "okButton");
        Child(dialog, "NoButton").AddComponent<Button>().Set(canvas, "okButton");
        Child(dialog, "Message").AddComponent<Text>();
        new GameObject("TextNameSavedMap").AddComponent<InputField>();
        string[] palette =
        {
            "MapEditorFlagPlayer", "MapEditorFlagEnemy", "MapEditorPlaceTankPlayer", "MapEditorPlaceTankEnemy",
            "MapEditorPlaceTankAlly", "wall"
        };
        var panel = new GameObject("Palette");
        // The six palette boxes lie along x at 0, 2, ..., 10 with z 11; the top-view camera maps
        // mouse (x, y) to field (x, z), so mouse 4 11 lands on the third,
        // MapEditorPlaceTankPlayer, whose box spans x 3.6 to 4.4 and z 10.6 to 11.4.
        for (int i = 0; i < palette.Length; i++)
        {
            Box(Child(panel, palette[i]), 0.8f, 0.5f).transform.position = new Vector3(2 * i, 0, 11);
        }

        // StartAll starts behaviours in Engine.Objects order, the order the objects were made, so
        // MapEditorManager on this camera, made last, starts after MapEditorCanvas.
        var manager = MainCamera().AddComponent<MapEditorManager>();
        // Grain boxes span from one unit below the object up to its height (size 1, centre -0.5),
        // while piece boxes with lift 0.5 span 0.1 to 0.9 above theirs, so on the same level a
        // downward ray enters the piece before the grain under it.
        var grain = Box(Engine.Prefab("grain"), 1, -0.5f);
        grain.AddComponent<Renderer>().sharedMaterial.color = Color.green;
        manager.GrainPrefab = grain.transform;
        manager.FlagPlayer = EditorFlag("FlagPlayer", "MapEditorFlagPlayer");
        manager.FlagEnemy = EditorFlag("FlagEnemy", "MapEditorFlagEnemy");
        manager.TankPlayer = Box(Engine.Prefab("PlaceTankPlayer"), 0.8f, 0.5f).transform;
        manager.TankEnemy = Box(Engine.Prefab("PlaceTankEnemy"), 0.8f, 0.5f).transform;
        manager.TankAlly = Box(Engine.Prefab("MapEditorPlaceTankAlly"), 0.8f, 0.5f).transform;
        manager.Wall = Box(Engine.Prefab("MapEditorWall"), 0.8f, 0.5f).transform;
    }

    static GameObject MainCamera()
    {
        // Camera.main looks for an active object with this tag and a Camera, so both are needed
        // for pointer messages.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>A cube collider of that size, its centre raised by lift.</summary>
    static GameObject Box(GameObject gameObject, float size, float lift)
    {
        // An axis-aligned cube around the object's position plus center, as Overlaps, Holds and
        // Entry read it.
        var box = gameObject.AddComponent<Collider>();
        box.size = new Vector3(size, size, size);
        box.center = new Vector3(0, lift, 0);
        return gameObject;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>A tank: a box with a Rigidbody, its first child the fire point 0.7 ahead.</summary>
    static GameObject Tank(string name, string tag)
    {
        var tank = Box(Engine.Prefab(name), 0.8f, 0);
        tank.tag = tag;
        tank.AddComponent<Rigidbody>();
        // Placed while the tank sits at the origin, the fire point lies 0.7 ahead on z, outside
        // the tank's own box, which reaches only 0.4; a 0.2 bullet centred there would span 0.6 to
        // 0.8, clear of the tank.
        Child(tank, "FirePoint").transform.position = new Vector3(0, 0, 0.7f);
        return tank;
    }

    /// <summary>An editor flag: its box is a child named like the palette item, as the delete code expects.</summary>
    static Transform EditorFlag(string name, string boxName)
    {
        // The flag object itself has no box, so a ray that hits a placed flag returns this child,
        // whose name is the palette item's.
        var flag = Engine.Prefab(name);
        Box(Child(flag, boxName), 0.8f, 0.5f);
        return flag.transform;
    }

    static void Buttons(GameObject target, params string[] methods)
    {
        foreach (var method in methods)
        {
            new GameObject(method + "Button").AddComponent<Button>().Set(target, method);
        }
    }
}
