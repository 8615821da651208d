/*
 * A bullet hitting this flag loads scene 0 with WinnerRedBlue set to 1, which the main menu shows
 * as a Blue win.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FlagDestroyed : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            SceneManager.LoadScene(0);
            GlobalInfo.WinnerRedBlue = 1;
        }
    }
}
