/*
 * Builds the 10 by 20 floor grid, loads the selected map from JSON files in Application.dataPath,
 * and instantiates its flags, player spawn, enemy and ally spawns and walls. Tank scripts read the
 * grid and both flag transforms from this component through Camera.main. Each frame it moves its
 * own object either above the player's tank or to a fixed overview point, and ScriptChangeView
 * toggles between the two.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Path = System.IO.Path;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Application = UnityEngine.Application;

public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Indexed [row, column], that is [z, x], and sized to match the loops in Start.
    /// </summary>
    public Transform[,] CeilsField = new Transform[10, 20];
    public NavMeshSurface surface;
    private float StartPosX = 0;
    private float StartPosZ = 0;
    public Transform GrainPrefab;
    public Transform PlaceSpawnPlayerTank;
    public Transform PlaceSpawnPlayerTankPrefab;
    public Transform PlaceSpawnEnemyTankPrefab;
    public Transform PlaceSpawnEnemyTank;
    public Transform PlaceSpawnAllyTank;
    public Transform FlagPlayerPrefab;
    public Transform FlagEnemyPrefab;
    public Transform PlaceFlagPlayerPrefab;
    public Transform PlaceFlagEnemyPrefab;
    public Transform PlayerTank;
    public Transform WallPrefab;
    public string SavedPathMaps_Path;
    public string CurrentMapPath;
    public List<SaveStringPath> linepath_GameManager = new List<SaveStringPath>();
    public Save saveMapForGameManager = new Save();
    public bool ViewCamera = false;
    public GameObject UnitPlayer;
    public Camera CamUnit;

    void Start()
    {
        ViewCamera = false;
        // Создание сетки
        int column = 0;
        int row = 0;
        // Outer loop walks 20 columns along X, inner loop 10 cells along Z; cell [row, column]
        // sits at (column, 0, row), e.g. [3, 7] at (7, 0, 3).
        do
        {
            row = 0;
            do
            {
                CeilsField[row, column] = Instantiate(GrainPrefab,
                    new Vector3(StartPosX, 0.0f, StartPosZ), Quaternion.identity);
                StartPosZ = StartPosZ + 1;
                row++;
            } while (row < 10);

            column++;
            StartPosX = StartPosX + 1;
            StartPosZ = 0;
        } while (column < 20);

        // Registry file where each line is one SaveStringPath JSON object, read until end of
        // stream. A trailing newline after the last entry adds no empty item.
        SavedPathMaps_Path = Path.Combine(Application.dataPath, "SavedPathMaps.json");
        StreamReader readstrpath = new StreamReader(SavedPathMaps_Path);
        while (!readstrpath.EndOfStream)
        {
            linepath_GameManager.Add(JsonUtility.FromJson<SaveStringPath>(readstrpath.ReadLine()));
        }

        readstrpath.Close();

        // Holds the single selected map path. Only its file name is kept and rejoined with
        // dataPath, so a stored path ending in StandartMap.json resolves to
        // dataPath/StandartMap.json wherever it first pointed.
        string pathToConfig = Path.Combine(Application.dataPath, "SavedMapsForGame.json");
        string JsonConfig = File.ReadAllText(pathToConfig);
        SaveStringPath stringPath = JsonUtility.FromJson<SaveStringPath>(JsonConfig);
        CurrentMapPath = Path.Combine(Application.dataPath, Path.GetFileName(stringPath.pathFileMap));
        string JsonMap = File.ReadAllText(CurrentMapPath);
        saveMapForGameManager = JsonUtility.FromJson<Save>(JsonMap);

        // Kept in fields because tanks use them as destinations: enemies head for the player flag
        // and allies for the enemy flag.
        PlaceFlagPlayerPrefab = Instantiate(FlagPlayerPrefab,
            new Vector3(saveMapForGameManager.PlayerFlag_X, 0.0f, saveMapForGameManager.PlayerFlag_Z), Quaternion.identity);
        PlaceFlagEnemyPrefab = Instantiate(FlagEnemyPrefab,
            new Vector3(saveMapForGameManager.EnemyFlag_X,
                0.0f, saveMapForGameManager.EnemyFlag_Z), Quaternion.identity);

        PlayerTank = Instantiate(PlaceSpawnPlayerTank,
            new Vector3(saveMapForGameManager.PlayerTank_X, 0.0f,
                saveMapForGameManager.PlayerTank_Z), Quaternion.identity);

        // An empty saved list spawns nothing of that kind. Every object is placed at y = 0 with
        // identity rotation.
        for (int i = 0; i < saveMapForGameManager.TanksEnemy.Count; i++)
        {
            Instantiate(PlaceSpawnEnemyTank,
                new Vector3(saveMapForGameManager.TanksEnemy[i].CoordX, 0.0f,
                    saveMapForGameManager.TanksEnemy[i].CoordZ), Quaternion.identity);
        }

        for (int i = 0; i < saveMapForGameManager.TanksAlly.Count; i++)
        {
            Instantiate(PlaceSpawnAllyTank,
                new Vector3(saveMapForGameManager.TanksAlly[i].TankAllyCoordX, 0.0f,
                    saveMapForGameManager.TanksAlly[i].TankAllyCoordZ), Quaternion.identity);
            
        }
        for (int i = 0; i < saveMapForGameManager.wallList.Count; i++)
        {
            Instantiate(WallPrefab, 
                new Vector3(saveMapForGameManager.wallList[i].Wall_x, 0.0f, 
                    saveMapForGameManager.wallList[i].Wall_z), Quaternion.identity);
        }
    }

    void Update()
    {
        // переключить расположение камеры при клике по крестику, а при уничтожении отобразить карту;
        // A respawned tank is a new object, so it is taken from the spawn point once it is there.
        if (UnitPlayer == null && !PlayerTank.gameObject.GetComponent<PlaceSpawnPlayerTankScript>().PlayerDestroyed)
        {
            UnitPlayer = PlayerTank.gameObject.GetComponent<PlaceSpawnPlayerTankScript>().PlayerTank.gameObject;
        }
        // Unity treats a destroyed tank as null, so the view drops to the fixed overview while no
        // tank exists.
        if (ViewCamera && !PlayerTank.gameObject.GetComponent<PlaceSpawnPlayerTankScript>().PlayerDestroyed &&
            UnitPlayer != null)
        {
            transform.position = new Vector3(UnitPlayer.transform.position.x,
                UnitPlayer.transform.position.y + 10.0f,
                UnitPlayer.transform.position.z);
        }
        else
        {
            // Fixed overview point, with x = 10 near the middle of grid columns 0 to 19.
            transform.position = new Vector3(10.0f, 15.0f, -1.8f);
        }
    }

    public void returnToMainMenu()
    {
        SceneManager.LoadScene(0);
    }


    /// <summary>
    /// Grabs the current tank first so the follow view has a target as soon as it is switched on.
    /// </summary>
    public void ScriptChangeView()
    {
        if (!PlayerTank.gameObject.GetComponent<PlaceSpawnPlayerTankScript>().PlayerDestroyed)
        {
            UnitPlayer = PlayerTank.gameObject.GetComponent<PlaceSpawnPlayerTankScript>().PlayerTank.gameObject;
        }

        if (ViewCamera == false)
        {
            ViewCamera = true;
        }
        else
        {
            ViewCamera = false;
        }

        print("ViewCamera" + ViewCamera);
    }
}
