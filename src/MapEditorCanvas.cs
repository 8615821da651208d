/*
 * Keeps the list of saved map files for the map editor, shows their names in a dropdown, and lets
 * the user load, save, overwrite or delete a map and pick the map the game will use. On Start it
 * creates a default map and two index files if the path index is missing, then reads the index
 * into linePath and builds display names into Names. linePath, Names and the dropdown options are
 * kept parallel, so index i means the same map in all three. Map data comes from the
 * MapEditorManager on the main camera, while loading, creating and deleting pass values through
 * GlobalInfo and reload scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using UnityEngine.AI;

public class MapEditorCanvas : MonoBehaviour {
    
    /// <summary>
    /// Message texts picked by index: SaveMap uses 0, 2, 4, 5 and 8 to 12, DialogOverWrite uses 1,
    /// DeleteMap uses 3, and the cell script uses 6, 7, 14 and 15.
    /// </summary>
    public string[] DialogSignatures = new string[16];
    private string path;
    /// <summary>
    /// Index file with one JSON SaveStringPath record per line; SaveMap appends to it and DeleteMap
    /// rewrites it whole.
    /// </summary>
    private string pathToFileForSavePathes;
    private SaveStringPath pathToStandartMap = new SaveStringPath();
    public Dropdown DropDown;
    private string PustStroka;
    public GameObject DialogWindowCanvas;
    public GameObject FieldMapName;
    public SaveStringPath PathMapOfCurrentValueDropDown;
    /// <summary>
    /// Holds the last record read from SavedMapsForGame.json, or the one set by LoadMapForGame;
    /// DeleteMap compares it with NameMapGameForDelete.
    /// </summary>
    public SaveStringPath NameMapGameToDelete;
    public string NameMapGameForDelete;
    public NavMeshPath pathUnitToFlag;
    public SaveStringPath svp = new SaveStringPath();
    /// <summary>
    /// Parallel to Names: entry i is the file path whose display name is Names[i].
    /// </summary>
    public List<SaveStringPath> linePath = new List<SaveStringPath>();
    public List<string> Names = new List<string>();
    public Transform TextBoxDialog;
    public SaveStringPath PathMapForGame = new SaveStringPath();
    public Save ObjectStanDartMap = new Save();

    void Start () {
        pathUnitToFlag = new NavMeshPath();
        pathToFileForSavePathes = Path.Combine(Application.dataPath, "SavedPathMaps.json");
        // First run: writes StandartMap.json after MapStandart fills the object, an index holding
        // just that path, and SavedMapsForGame.json pointing at it, so the readers below find both
        // files.
        if (!File.Exists(pathToFileForSavePathes))
        {
            ObjectStanDartMap.MapStandart();
            pathToStandartMap.pathFileMap= Path.Combine(Application.dataPath, "StandartMap.json"); 
            ObjectStanDartMap.path = pathToStandartMap.pathFileMap;
            File.WriteAllText(pathToStandartMap.pathFileMap, JsonUtility.ToJson(ObjectStanDartMap));
            // The trailing newline ends each record on its own line, so SaveMap's appends start on
            // a fresh line.
            File.WriteAllText(pathToFileForSavePathes, JsonUtility.ToJson(pathToStandartMap) + "\n");
            File.WriteAllText(Path.Combine(Application.dataPath, "SavedMapsForGame.json"), JsonUtility.ToJson(pathToStandartMap));
        }
        
        StreamReader sr = new StreamReader(pathToFileForSavePathes);
        
        int i = 0;
        while (!sr.EndOfStream)
        {
            linePath.Add(JsonUtility.FromJson<SaveStringPath>(sr.ReadLine()));
        }
        sr.Close();

        for (i = 0; i < linePath.Count; i++) {  
            // Display name is the file name without extension, e.g. ".../Assets/MyMap.json" is cut
            // at the last '.' to ".../Assets/MyMap", and GetFileName gives "MyMap".
            Names.Add(Path.GetFileName(linePath[i].pathFileMap.Substring(0, linePath[i].pathFileMap.LastIndexOf('.'))));
        }

        DropDown = GameObject.Find("Dropdown").GetComponent<UnityEngine.UI.Dropdown>();
        DropDown.ClearOptions();
        DropDown.AddOptions(Names);
        // Restores the index LoadMap stored before the scene reload; done before AddListener so
        // this assignment does not call LoadMap.
        DropDown.value = GlobalInfo.DropDownLastValue;

        // Any later change of selection loads that map at once by reloading scene 1.
        DropDown.onValueChanged.AddListener(delegate {
             LoadMap();
        });
        
        // GameObject.Find only finds active objects, so the dialog is looked up before it is
        // hidden.
        DialogWindowCanvas = GameObject.Find("DialogWindow");
        DialogWindowCanvas.SetActive(false);

        FieldMapName = GameObject.Find("TextNameSavedMap");
        FieldMapName.GetComponent<UnityEngine.UI.InputField>().text = Names[DropDown.value];
        PathMapOfCurrentValueDropDown = linePath[DropDown.value];
        TextBoxDialog = DialogWindowCanvas.transform.GetChild(4);

        StreamReader sr2 = new StreamReader(Path.Combine(Application.dataPath, "SavedMapsForGame.json"));
        // Only the last line read is kept in NameMapGameToDelete.
        while (!sr2.EndOfStream)
        {
            NameMapGameToDelete = JsonUtility.FromJson<SaveStringPath>(sr2.ReadLine());
        }
        sr2.Close();
	}
	
	// Update is called once per frame
	void Update () {
	}
	

	/// <summary>
	/// Deletes the map at MapEditorManager.PathLoadMap from both lists and the dropdown, refuses
	/// StandartMap with message 3, then rewrites the whole index from linePath. The map's own JSON
	/// file is left on disk. If the deleted path is the one recorded for the game,
	/// SavedMapsForGame.json is pointed back at StandartMap.json before scene 1 reloads.
	/// </summary>
	public void DeleteMap()
	{
       	SaveStringPath svp = new SaveStringPath();
        if (Camera.main.GetComponent<MapEditorManager>().PathLoadMap != null)
        {
            for (int i = 0; i < linePath.Count; i++)
            {
              print("linePath" + i + linePath[i].pathFileMap);
            }

            string pathDelete = Camera.main.GetComponent<MapEditorManager>().PathLoadMap;
            NameMapGameForDelete = pathDelete;
            for (int i = 0; i < linePath.Count; i++)
            {
                if (pathDelete == linePath[i].pathFileMap)
                {
                    if (Names[i] == "StandartMap")
                    {
                        ErrorSameNameTwice(DialogSignatures[3]);
                       return;
                    }
                    linePath.Remove(linePath[i]);
                    Names.Remove(Names[i]);
                    DropDown.ClearOptions();
                    DropDown.AddOptions(Names);
                }
            }

            for (int i = 0; i < linePath.Count; i++)
            {
              print("linePath" + i + linePath[i].pathFileMap);
            }
            
            // WriteAllText with the first record replaces the old index; the rest are appended one
            // per line, the format Start reads.
            File.WriteAllText(pathToFileForSavePathes, JsonUtility.ToJson(linePath[0]) + "\n");
            if (linePath.Count > 1)
            {
                for (int i = 1; i < linePath.Count; i++)
                {
                    File.AppendAllText(pathToFileForSavePathes, JsonUtility.ToJson(linePath[i]) + "\n");
                }
            }
        }      
        print("NameMapGameToDelete:" + NameMapGameToDelete);
        print("NameMapGameForDelete:" + NameMapGameForDelete);
        
        // The game's map was the one deleted, so the game falls back to the standard map.
        if (NameMapGameToDelete.pathFileMap == NameMapGameForDelete)
        {
            print("Deleted map changed by map Standart!");
            svp.pathFileMap = Path.Combine(Application.dataPath, "StandartMap.json");
            File.WriteAllText(Path.Combine(Application.dataPath, "SavedMapsForGame.json"), JsonUtility.ToJson(svp));
            NameMapGameToDelete = null;
            NameMapGameForDelete = null;
        }
        SceneManager.LoadScene(1);
	}
    public void OverWrite()
    {
        if (Camera.main.GetComponent<MapEditorManager>().PathLoadMap != null)
        {
            // Replaces the loaded map's file with the manager's current save data, keeping its
            // path and index entry.
            File.WriteAllText(Camera.main.GetComponent<MapEditorManager>().PathLoadMap, JsonUtility.ToJson(Camera.main.GetComponent<MapEditorManager>().sv));
            DialogWindowCanvas.SetActive(false);
        }
    } 
    /// <summary>
    /// Checks run in order: a name equal to the selected entry opens the overwrite dialog (or
    /// message 4 for StandartMap); then the entry count, one ally and one enemy tank, the player
    /// tank, both flags, a non-empty name and a unique name. Only then is name.json written and
    /// appended to the index.
    /// </summary>
    public void SaveMap()
    {          
		string name = GameObject.Find("TextNameSavedMap").GetComponent<UnityEngine.UI.InputField>().text;            

        if (name == Names[DropDown.value])
        {
            if (Names[DropDown.value] == "StandartMap")
            {
                ErrorSameNameTwice(DialogSignatures[4]);
                return;
            }
            DialogOverWrite();
            return;
        }
        // Refuses when four entries exist: with StandartMap, A and B (Count 3) saving C is allowed
        // and gives Count 4, and the next new save is refused.
        if (linePath.Count>3)
        {
            ErrorSameNameTwice(DialogSignatures[5]);
            return;
        }
        if (Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentAllyTank < 1)
        {
            ErrorSameNameTwice(DialogSignatures[11]);
            return;
        }
        if (Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentEnemyTank < 1)
        {
            ErrorSameNameTwice(DialogSignatures[12]);
            return;
        }
        if (Camera.main.GetComponent<MapEditorManager>().TankPlayerDetect == null)
        {
            ErrorSameNameTwice(DialogSignatures[10]);
            return;
        }
        if (Camera.main.GetComponent<MapEditorManager>().EnemyFlagDetect == null)
        {
            ErrorSameNameTwice(DialogSignatures[9]);
            return;
        }
        if (Camera.main.GetComponent<MapEditorManager>().PlayerFlagDetect == null)
        {
            ErrorSameNameTwice(DialogSignatures[8]);
            return;
        }
		if (name == "")
		{
            ErrorSameNameTwice(DialogSignatures[0]);
			return;
		}
        for (int i = 0; i < Names.Count; i++)
        {
            if (i != DropDown.value) { 
                if (name == Names[i])
                {
                    ErrorSameNameTwice(DialogSignatures[2]);
                    return;
                }
            }
        }

        path = Path.Combine(Application.dataPath, name + ".json");
        // The path is stored in the save data before serializing, so the file records its own
        // location.
        Camera.main.GetComponent<MapEditorManager>().sv.path=path;
        File.WriteAllText(path, JsonUtility.ToJson(Camera.main.GetComponent<MapEditorManager>().sv));             
        print("Path:"+path);

        svp.pathFileMap = path;
        File.AppendAllText(pathToFileForSavePathes, JsonUtility.ToJson(svp)+"\n");
        linePath.Add(svp);
        Names.Add(Path.GetFileName(linePath[linePath.Count - 1].pathFileMap.Substring(0, linePath[linePath.Count - 1].pathFileMap.LastIndexOf('.'))));
        
        DropDown.ClearOptions();
        DropDown.AddOptions(Names);
        // Selecting the new last entry fires onValueChanged, so LoadMap runs and reloads scene 1
        // with the saved map.
        DropDown.value = Names.Count-1;
	}  
    
    public void LoadMap()
    {   
        // GlobalInfo carries the chosen path and dropdown index across the scene load.
        GlobalInfo.LoadMapPath = linePath[DropDown.value].pathFileMap;
        GlobalInfo.DropDownLastValue = DropDown.value;
        SceneManager.LoadScene(1);
    }

    public void CreateNewMap()
    {
        GlobalInfo.NewMapCreateTrigger = true;
        SceneManager.LoadScene(1);
    }

    public void backToMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void LoadMapForGame()
    {
        string name = Names[DropDown.value];
        // Builds the path from the shown name under Application.dataPath, not from the linePath
        // entry.
        PathMapForGame.pathFileMap= Path.Combine(Application.dataPath, name + ".json");
        File.WriteAllText(Path.Combine(Application.dataPath, "SavedMapsForGame.json"), JsonUtility.ToJson(PathMapForGame));
        // Remembered so DeleteMap can tell whether the map being deleted is the one chosen for the
        // game.
        NameMapGameToDelete = PathMapForGame;
    }
   
    /// <summary>
    /// Shows children 1 and 3 and hides child 2, the reverse of ErrorSameNameTwice, and sets
    /// message 1.
    /// </summary>
    public void DialogOverWrite()
    {
        DialogWindowCanvas.SetActive(true);
        DialogWindowCanvas.transform.GetChild(1).gameObject.SetActive(true);
        DialogWindowCanvas.transform.GetChild(3).gameObject.SetActive(true);
        DialogWindowCanvas.transform.GetChild(2).gameObject.SetActive(false);
      
        TextBoxDialog.GetComponent<UnityEngine.UI.Text>().text = DialogSignatures[1];
        
    }

    public void ErrorPustName()
    {
        DialogWindowCanvas.SetActive(true);
        DialogWindowCanvas.transform.GetChild(1).gameObject.SetActive(false);
        DialogWindowCanvas.transform.GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the dialog with the given text, showing only child 2 of children 1 to 3.
    /// </summary>
    public void ErrorSameNameTwice(string TextDialogParametr)
    {
        DialogWindowCanvas.SetActive(true);
        
        TextBoxDialog.GetComponent<UnityEngine.UI.Text>().text = TextDialogParametr;
        
        DialogWindowCanvas.transform.GetChild(1).gameObject.SetActive(false);
        DialogWindowCanvas.transform.GetChild(3).gameObject.SetActive(false);
        DialogWindowCanvas.transform.GetChild(2).gameObject.SetActive(true);
    }

    public void okButton()
    {
        DialogWindowCanvas.SetActive(false);
    }
}

[System.Serializable]
public class SaveStringPath
{
    public string pathFileMap;
}
