/*
 * Shows the pending winner once and clears the code. On first run it writes a default map plus the
 * files that make it the selected game map. Its button handlers load scenes by build index.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    private string pathToFileForSavePathesMainMenu;
    public Save ObjectStanDartMapMainMenu = new Save();
    private SaveStringPath pathToStandartMapMainMenu = new SaveStringPath();

    void Start()
    {
        if (GlobalInfo.WinnerRedBlue == 1)
        {
            GameObject.Find("OutputWinner").GetComponent<TextMesh>().text = "Blue team win!";
            // Reset so a later menu visit shows no stale result.
            GlobalInfo.WinnerRedBlue = 0;
        }

        if (GlobalInfo.WinnerRedBlue == 2)
        {
            GameObject.Find("OutputWinner").GetComponent<TextMesh>().text = "Red team win!";
            GlobalInfo.WinnerRedBlue = 0;
        }

        // Создание карты по умолчанию-стандартная карта, так же запись в файл для сохранения ее пути
        pathToFileForSavePathesMainMenu = Path.Combine(Application.dataPath, "SavedPathMaps.json");
        // Only a missing registry triggers setup. All three files are then written together, with
        // the registry holding one line that points at StandartMap.json, the file
        // GameManagerScript later reads.
        if (!File.Exists(pathToFileForSavePathesMainMenu))
        {
            ObjectStanDartMapMainMenu.MapStandart();
            pathToStandartMapMainMenu.pathFileMap = Path.Combine(Application.dataPath, "StandartMap.json");
            ObjectStanDartMapMainMenu.path = pathToStandartMapMainMenu.pathFileMap;
            File.WriteAllText(pathToStandartMapMainMenu.pathFileMap,
                JsonUtility.ToJson(ObjectStanDartMapMainMenu));
            File.WriteAllText(pathToFileForSavePathesMainMenu,
                JsonUtility.ToJson(pathToStandartMapMainMenu) + "\n");
            File.WriteAllText(Path.Combine(Application.dataPath, "SavedMapsForGame.json"),
                JsonUtility.ToJson(pathToStandartMapMainMenu));
        }
    }

    void Update()
    {
    }

    public void LoadNewGame()
    {
        SceneManager.LoadScene(2);
    }

    public void LoadMapEditor()
    {
        SceneManager.LoadScene(1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void LoadHelp()
    {
        SceneManager.LoadScene(3);
    }
}
