/*
 * Builds a 10 by 20 grid of cell objects for the map editor, can fill it from a Save read as JSON,
 * and then lets the mouse pick a placement mode or delete placed objects. Save is the shared
 * state. Start replaces sv with the loaded file. Right-click deletion removes the matching
 * coordinates from sv's lists and lowers the matching counters, so the counters keep matching the
 * lists that Start iterates. Each grid cell carries a MapEditorCeil holding its indices, and the
 * six Choise booleans record which palette item was last clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;

public class MapEditorManager : MonoBehaviour
{

    /// <summary>
    /// Indexed [i, j] with i in 0..9 and j in 0..19. Start fills every slot, and because j advances
    /// X while i advances Z, cell [i, j] sits at X = start X + j and Z = start Z + i.
    /// </summary>
    public Transform[,] CeilsField = new Transform[10, 20]; //сетка игрового поля

    public List<Transform> UnitAlly = new List<Transform>(); //танки игроков на поле
    public List<Transform> UnitEnemy = new List<Transform>(); //вражеские танки на поле
    

    public string NameInputFieldOfCanvas; //строка имени вводимая в поле на панели канвас

    public Transform GrainPrefab; //полезные ископаемые
    public Transform FlagPlayer; //флаг игрока
    public Transform FlagPlayer_Expample;
    public Transform FlagEnemy; //флаг противника
    public Transform TankPlayer; //танк игрока
    public Transform TankEnemy; //танк противника
    public Transform TankAlly; //танки союзников
    public Transform Wall; //стена
    /// <summary>
    /// Start assigns the instantiated player flag here, and right-click deletion only removes a
    /// player flag whose hit child has this transform as its parent.
    /// </summary>
    public Transform PlayerFlagDetect; //проверка наличия флага игрока на поле
    public Transform EnemyFlagDetect; //проверка наличия флага противника на поле
    public Transform TankPlayerDetect; //проверка наличия танка игрока на поле

    /// <summary>
    /// Start moves these cursors while laying out cells, so after Start StartPosX no longer holds
    /// the value set in the Inspector.
    /// </summary>
    public float StartPosX, StartPosZ; //начальная позиция на игровом поле

    //переменные для определения выбора на игроковой панели управления
    public bool FlagPlayerChoise;
    public bool FlagEnemyChoise;
    public bool TankPlayerChoise;
    public bool TankEnemyChoise;
    public bool TankAllyChoise;
    public bool WallChoise;

    //проверка объекта, с которым будет взаимодействие на указание мыши  
    public RaycastHit hit;
    public RaycastHit hitDelete;

    //объект класа хранящий состояния в определенный момент 
    public Save sv = new Save();

    /// <summary>
    /// Path of the map JSON to read. Start takes it from GlobalInfo, or from the canvas dropdown
    /// when GlobalInfo has none.
    /// </summary>
    public string PathLoadMap;
    void Start()
    {
        PathLoadMap = GlobalInfo.LoadMapPath;
        // GlobalInfo.LoadMapPath is cleared after copying, so a later Start without a new
        // selection falls back to the dropdown path.
        GlobalInfo.LoadMapPath = null;

        // Set before loading. A loaded file replaces sv entirely, so this value survives only when
        // no file is read.
        sv.CountEnemyTank = 8;
        float firstPosZ = StartPosZ;
        //генерация игрового поля
        for (int j = 0; j < 20; j++) //H
        {
            
            for (int i = 0; i < 10; i++) //L
            {
                
                // Worked example: with start X 0 and Z 0, when j is 2 and i is 4 the cell is
                // placed at (2, 0, 4) and stored as CeilsField[4, 2].
                CeilsField[i, j] = Instantiate(GrainPrefab, new Vector3(StartPosX, 0, StartPosZ), Quaternion.identity);
                // The GetComponent lookups that follow find the component just added, so each cell
                // holds its own grid indices.
                CeilsField[i, j].gameObject.AddComponent<MapEditorCeil>();
                CeilsField[i, j].GetComponent<MapEditorCeil>().Number_i = i;
                CeilsField[i, j].GetComponent<MapEditorCeil>().Number_j = j;
                StartPosZ += 1;
                
            }

            // After the outer loop StartPosX has advanced by 20 in total.
            StartPosX += 1;
            // Z restarts at its Inspector value, so every row starts from StartPosZ.
            StartPosZ = firstPosZ;
        }

        sv.NumberCurrentEnemyTank = 0;
        print("PathLoadMap:" + PathLoadMap);

        //если в выбранной пользователем карте, путь к карте будет равен null => подгружаем стандартную карту
        if (PathLoadMap == null)
        {
            // Needs an object named Canvas with a MapEditorCanvas. The path comes from the
            // dropdown entry currently selected.
            PathLoadMap = GameObject.Find("Canvas").GetComponent<MapEditorCanvas>().PathMapOfCurrentValueDropDown.pathFileMap;
            print("ChangedPathLoadMap:" + PathLoadMap);
        }

        //если путь к карте не равен null происходит процсесс считывания и генерации выбранной пользователем карты
        if (PathLoadMap != null && !GlobalInfo.NewMapCreateTrigger)
        {
            // JsonUtility parses the file text into a fresh Save that replaces every value set
            // above, including CountEnemyTank and NumberCurrentEnemyTank.
            sv = JsonUtility.FromJson<Save>(File.ReadAllText(PathLoadMap));

            // The three Detect references are filled only on this load path. Otherwise they keep
            // whatever they held before Start, and deletion compares against them.
            PlayerFlagDetect = GameObject.Instantiate(FlagPlayer, new Vector3(sv.PlayerFlag_X, 0, sv.PlayerFlag_Z), Quaternion.identity);
            EnemyFlagDetect = GameObject.Instantiate(FlagEnemy, new Vector3(sv.EnemyFlag_X, 0, sv.EnemyFlag_Z), Quaternion.identity);
            TankPlayerDetect = GameObject.Instantiate(TankPlayer, new Vector3(sv.PlayerTank_X, 0, sv.PlayerTank_Z), Quaternion.identity);

            // The loops run up to the saved counters and index the lists directly, so each counter
            // must not exceed its list's Count, or the indexer throws ArgumentOutOfRangeException.
            for (int i = 0; i < sv.NumberCurrentEnemyTank; i++)
            {
                // Loaded tanks and walls are not kept in any field. Deletion finds their list
                // entries again by position.
                GameObject.Instantiate(TankEnemy, new Vector3(sv.TanksEnemy[i].CoordX, 0, sv.TanksEnemy[i].CoordZ), Quaternion.identity);
            }

            for (int i = 0; i < sv.NumberCurrentAllyTank; i++)
            {
                GameObject.Instantiate(TankAlly, new Vector3(sv.TanksAlly[i].TankAllyCoordX, 0, sv.TanksAlly[i].TankAllyCoordZ), Quaternion.identity);
            }

            for (int i = 0; i < sv.NumberWall; i++)
            {
                GameObject.Instantiate(Wall, new Vector3(sv.wallList[i].Wall_x, 0, sv.wallList[i].Wall_z), Quaternion.identity);
            }

        }

        //если карта является новой, должен обнулиться текст имя на панели канвас
        if (PathLoadMap != null && GlobalInfo.NewMapCreateTrigger)
        {
            // The trigger is cleared so that the next Start loads maps again, and the input field
            // named TextNameSavedMap is emptied for the new map.
            GlobalInfo.NewMapCreateTrigger = false;
            GameObject.Find("TextNameSavedMap").GetComponent<InputField>().text = null;
        }

    }

    
    void Update()
    {
        // While the left button is held, each frame casts a ray from the cursor and compares the
        // hit collider's name with the palette item names.
        if (Input.GetMouseButton(0))
        {
            //добавление флага игрока
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                // Every palette hit sets exactly one choice to true and the other five to false,
                // so at most one placement mode is active after any hit.
                if (hit.collider.name == "MapEditorFlagPlayer")
                {
                    FlagPlayerChoise = true;
                    FlagEnemyChoise = false;
                    TankPlayerChoise = false;
                    TankEnemyChoise = false;
                    TankAllyChoise = false;
                    WallChoise = false;
                }
            }

            //добавление флага игрока
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.name == "MapEditorFlagPlayer")
                {
                    FlagPlayerChoise = true;
                    FlagEnemyChoise = false;
                    TankPlayerChoise = false;
                    TankEnemyChoise = false;
                    TankAllyChoise = false;
                    WallChoise = false;
                }
            }

            //добавление флага противника
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.name == "MapEditorFlagEnemy")
                {
                    FlagEnemyChoise = true;
                    FlagPlayerChoise = false;
                    TankPlayerChoise = false;
                    TankEnemyChoise = false;
                    TankAllyChoise = false;
                    WallChoise = false;
                }
            }

            //добавление танка игрока
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.name == "MapEditorPlaceTankPlayer")
                {
                    TankPlayerChoise = true;
                    FlagPlayerChoise = false;
                    FlagEnemyChoise = false;
                    TankEnemyChoise = false;
                    TankAllyChoise = false;
                    WallChoise = false;
                }
            }

            //добавление танка противника
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.name == "MapEditorPlaceTankEnemy")
                {
                    TankEnemyChoise = true;
                    FlagPlayerChoise = false;
                    FlagEnemyChoise = false;
                    TankPlayerChoise = false;
                    TankAllyChoise = false;
                    WallChoise = false;
                }
            }
            //добавление танка союзника
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.name == "MapEditorPlaceTankAlly")
                {
                    TankEnemyChoise = false;
                    FlagPlayerChoise = false;
                    FlagEnemyChoise = false;
                    TankPlayerChoise = false;
                    TankAllyChoise = true;
                    WallChoise = false;
                }
            }

            //добавление стены на касательную с мышью локацию
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                // The wall palette item is recognised by the collider name wall, unlike the
                // MapEditor-prefixed names above.
                if (hit.collider.name == "wall")
                {
                    WallChoise = true;
                    TankEnemyChoise = false;
                    FlagPlayerChoise = false;
                    FlagEnemyChoise = false;
                    TankPlayerChoise = false;
                    TankAllyChoise = false;
                }
            }
        }

        //удаление по кнопке мыши объекта на игровом поле 
        if (Input.GetMouseButton(1))
        {
            // This runs on every frame the right button stays down, so dragging deletes each
            // object the cursor passes over.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitDelete))
            {
                // Grid cells are named grain(Clone) and are skipped, so the field itself is never
                // deleted.
                if (hitDelete.transform.name != "grain(Clone)")
                {
                    if (hitDelete.transform.name == "MapEditorFlagPlayer" && hitDelete.transform.parent == PlayerFlagDetect)
                    {
                        // Flags are removed through their parent, so the hit collider must be a
                        // child of the placed flag, not the palette item of the same name.
                        Destroy(hitDelete.transform.parent.gameObject);
                        // The coordinates go back to zero, the same values an unset flag has in a
                        // fresh Save.
                        sv.PlayerFlag_X = 0;
                        sv.PlayerFlag_Z = 0;
                    }
                    else if (hitDelete.transform.name == "MapEditorFlagEnemy" && hitDelete.transform.parent == EnemyFlagDetect)
                    {
                        Destroy(hitDelete.transform.parent.gameObject);
                        sv.EnemyFlag_X = 0;
                        sv.EnemyFlag_Z = 0;
                    }

                    // Placed tanks and walls are recognised by their clone names. Their list
                    // entries are found by comparing the float position with the saved int
                    // coordinates, which matches only on whole-number positions, for example x 5.0
                    // against CoordX 5.
                    if (hitDelete.transform.name == "PlaceTankEnemy(Clone)")
                    {
                        for (int i = 0; i < sv.TanksEnemy.Count; i++)
                        {
                            if (sv.TanksEnemy[i].CoordX == hitDelete.transform.position.x && sv.TanksEnemy[i].CoordZ == hitDelete.transform.position.z)
                            {
                                sv.TanksEnemy.RemoveAt(i);
                            }

                        }
                        Destroy(hitDelete.transform.gameObject);

                        // The counter is lowered to stay in step with the list, because Start
                        // loops up to the counter when a map is reloaded.
                        sv.NumberCurrentEnemyTank--;
                    }
                    else if (hitDelete.transform.name == "MapEditorPlaceTankAlly(Clone)")
                    {
                        for (int i = 0; i < sv.TanksAlly.Count; i++)
                        {
                            if (sv.TanksAlly[i].TankAllyCoordX == hitDelete.transform.position.x && sv.TanksAlly[i].TankAllyCoordZ == hitDelete.transform.position.z)
                            {
                                sv.TanksAlly.RemoveAt(i);
                            }
                        }
                        Destroy(hitDelete.transform.gameObject);

                        sv.NumberCurrentAllyTank--;
                    }
                    else if (hitDelete.transform.name == "MapEditorWall(Clone)")
                    {
                        for (int i = 0; i < sv.wallList.Count; i++)
                        {
                            if (sv.wallList[i].Wall_x == hitDelete.transform.position.x && sv.wallList[i].Wall_z == hitDelete.transform.position.z)
                            {
                                sv.wallList.RemoveAt(i);
                            }
                        }
                        Destroy(hitDelete.transform.gameObject);

                        print("************List wall************");
                        // Reads the list through the MapEditorManager on the main camera, which is
                        // this sv only when this component sits on that camera.
                        for (int i = 0; i < Camera.main.GetComponent<MapEditorManager>().sv.wallList.Count; i++)
                        {
                            print("WallList №" + i + ":" + Camera.main.GetComponent<MapEditorManager>().sv.wallList[i]);
                        }

                        sv.NumberWall--;
                    }
                    else if (hitDelete.transform.name.EndsWith("(Clone)"))
                    {
                        // Any other placed object is destroyed with no change to sv. Palette items
                        // are not clones, so they stay.
                        Destroy(hitDelete.transform.gameObject);
                    }
                }
            }
        }

        //проверка результата создания карты
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Tab prints the saved placements and both rows of EnemyTankCoords for all ten
            // columns, whatever NumberCurrentEnemyTank holds.
            print("PlayerFlag_X: " + sv.EnemyFlag_X + " PlayerFlag_Z:" + sv.EnemyFlag_Z);
            print("PlayerFlag_X:" + sv.PlayerTank_X + " PlayerFlag_Z:" + sv.PlayerTank_Z);
            for (int i = 0; i < sv.EnemyTankCoords.GetLength(1); i++)
            {
                print("EnemyX: " + sv.EnemyTankCoords[0, i] + "EnemyZ: " + sv.EnemyTankCoords[1, i]);
            }
        }
    }
}

/// <summary>
/// Plain serializable data that Start reads with JsonUtility. The int coordinates are X and Z grid
/// positions.
/// </summary>
[System.Serializable]
public class Save
{
    //фалг игрока позиция по осям x и z
    public int PlayerFlag_X;
    public int PlayerFlag_Z;

    //фалг противника позиция по осям x и z
    public int EnemyFlag_X;
    public int EnemyFlag_Z;

    //позиция на осях x и z для танка игрока
    public int PlayerTank_X;
    public int PlayerTank_Z;

    public int CountEnemyTank; //максимальное количество вражеских танков
    public int NumberCurrentEnemyTank; //текущее количество вражеских танков 
    public int NumberCurrentAllyTank; //текущее количество союзных танков 
    public int NumberWall; //текущее количество стен

    public string path;

    /// <summary>
    /// Appends the standard map: four enemy tanks, three ally tanks and 34 walls, with each counter
    /// set to the number of entries it adds. The lists are not cleared first, so calling it on a
    /// filled Save leaves the counters smaller than the lists.
    /// </summary>
    public void MapStandart()
    {
        //позиция по осям x и z флага игрока
        PlayerFlag_X = 0;
        PlayerFlag_Z = 9;

        //позиция по осям x и z флага противника
        EnemyFlag_X = 19;
        EnemyFlag_Z = 0;

        //позиция по осям x и z танка игрока
        PlayerTank_X = 0;
        PlayerTank_Z = 6;

        //максимальное кол-во вражеских танков
        CountEnemyTank = 8;

        //кол-во вражеских танков построенных игроком
        NumberCurrentEnemyTank = 4;

        //кол-во союзных танков построенных игроком
        NumberCurrentAllyTank = 3;

        //кол-во стен, построенных игроком
        NumberWall = 34;
        TanksEnemy.Add(new CoordTankEnemy(19,3));
        TanksEnemy.Add(new CoordTankEnemy(19, 5));
        TanksEnemy.Add(new CoordTankEnemy(19, 4));
        TanksEnemy.Add(new CoordTankEnemy(19,2));
        TanksAlly.Add(new CoordTankAlly(0, 4));
        TanksAlly.Add(new CoordTankAlly(0, 3));
        TanksAlly.Add(new CoordTankAlly(0, 5));
        wallList.Add(new CoordWall(2, 9));
        wallList.Add(new CoordWall(2, 8));
        wallList.Add(new CoordWall(2, 7));
        wallList.Add(new CoordWall(2, 6));
        wallList.Add(new CoordWall(2, 5));
        wallList.Add(new CoordWall(2, 4));
        wallList.Add(new CoordWall(2, 3));
        wallList.Add(new CoordWall(2, 2));
        wallList.Add(new CoordWall(5, 0));
        wallList.Add(new CoordWall(5, 1));
        wallList.Add(new CoordWall(5, 2));
        wallList.Add(new CoordWall(5, 3));
        wallList.Add(new CoordWall(5, 4));
        wallList.Add(new CoordWall(5, 5));
        wallList.Add(new CoordWall(5, 6));
        wallList.Add(new CoordWall(17, 0));
        wallList.Add(new CoordWall(17, 1));
        wallList.Add(new CoordWall(17, 2));
        wallList.Add(new CoordWall(17, 3));
        wallList.Add(new CoordWall(17, 4));
        wallList.Add(new CoordWall(17, 5));
        wallList.Add(new CoordWall(17, 6));
        wallList.Add(new CoordWall(17, 7));
        wallList.Add(new CoordWall(14, 9));
        wallList.Add(new CoordWall(14, 8));
        wallList.Add(new CoordWall(14, 7));
        wallList.Add(new CoordWall(14, 6));
        wallList.Add(new CoordWall(14, 5));
        wallList.Add(new CoordWall(14, 4));
        wallList.Add(new CoordWall(14, 3));
        wallList.Add(new CoordWall(10, 0));
        wallList.Add(new CoordWall(10, 1));
        wallList.Add(new CoordWall(10, 9));
        wallList.Add(new CoordWall(10, 8));
    }

    /// <summary>
    /// Row 0 holds X and row 1 holds Z, with room for ten tanks, since GetLength(1) is 10.
    /// JsonUtility does not serialize multidimensional arrays, so these values are not part of the
    /// map JSON.
    /// </summary>
    public int[,] EnemyTankCoords = new int[2, 10];
    public int[,] AllyTankCoords = new int[2, 10];
    public int[,] WallCoords = new int[2, 100];

    [Serializable]
    public struct CoordTankEnemy
    {
        public int CoordX;
        public int CoordZ;
        public CoordTankEnemy(int X, int Z)
        {
            CoordX = X;
            CoordZ = Z;
        }
    }
    /// <summary>
    /// Start places the first NumberCurrentEnemyTank entries, and right-click deletion removes
    /// entries from this list by position.
    /// </summary>
    public List<CoordTankEnemy> TanksEnemy = new List<CoordTankEnemy>();


    /// <summary>
    /// Rebuilds TanksEnemy from the first NumberCurrentEnemyTank columns of EnemyTankCoords, and a
    /// counter above 10 throws IndexOutOfRangeException. For example, a counter of 2 with columns
    /// (19, 3) and (19, 5) gives a list of exactly those two entries.
    /// </summary>
    public void FullListCoordEnemy()
    {
        TanksEnemy.Clear();

        for (int i = 0; i < NumberCurrentEnemyTank; i++)
        {
            TanksEnemy.Add(new CoordTankEnemy(EnemyTankCoords[0, i], EnemyTankCoords[1, i]));
        }

        for (int i = 0; i < NumberCurrentEnemyTank; i++)
        {
            Debug.Log(TanksEnemy[i].CoordX);
            Debug.Log(TanksEnemy[i].CoordZ);
        }
    }

    [Serializable]
    public struct CoordTankAlly
    {
        public int TankAllyCoordX;
        public int TankAllyCoordZ;
        public CoordTankAlly(int AllyCoordX, int AllyCoordZ)
        {
            TankAllyCoordX = AllyCoordX;
            TankAllyCoordZ = AllyCoordZ;
        }
    }
    public List<CoordTankAlly> TanksAlly = new List<CoordTankAlly>();

    /// <summary>
    /// Same rebuild for allies from AllyTankCoords, also limited to ten columns.
    /// </summary>
    public void FullListCoordAlly()
    {
        TanksAlly.Clear();

        for (int i = 0; i < NumberCurrentAllyTank; i++)
        {
            TanksAlly.Add(new CoordTankAlly(AllyTankCoords[0, i], AllyTankCoords[1, i]));
        }

        for (int i = 0; i < NumberCurrentAllyTank; i++)
        {
            Debug.Log(TanksAlly[i].TankAllyCoordX);
            Debug.Log(TanksAlly[i].TankAllyCoordZ);
        }
    }
    [Serializable]
    public struct CoordWall
    {
        public int Wall_x;
        public int Wall_z;
        public CoordWall(int CoordXWall, int CoordZWall)
        {
            Wall_x = CoordXWall;
            Wall_z = CoordZWall;
        }
    }
    /// <summary>
    /// Start places the first NumberWall entries of this list.
    /// </summary>
    public List<CoordWall> wallList = new List<CoordWall>();

}
