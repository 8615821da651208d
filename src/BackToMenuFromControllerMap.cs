/*
 * Button handler that loads build scene index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToMenuFromControllerMap : MonoBehaviour
{
    public void backToMenuFromHelp()
    {
        SceneManager.LoadScene(0);
    }
}
