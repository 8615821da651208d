/*
 * Spawns the player tank here on Start and gives the tank this transform. PlayerTankScript sets
 * PlayerDestroyed when its tank is hit, and after two seconds of accumulated frame time a new tank
 * is created and stored in PlayerTank.
 */
using UnityEngine;

public class PlaceSpawnPlayerTankScript : MonoBehaviour
{
    public Transform PlayerTankPrefab;
    public bool PlayerDestroyed = false;
    public float TimeToRestartPlayer = 0f;
    public Transform PlayerTank;

    void Start()
    {
        PlayerTank = Instantiate(PlayerTankPrefab, this.transform.position, Quaternion.identity);
        PlayerTank.GetComponent<PlayerTankScript>().PlaceSpawnMySelfPlayer = this.transform;
        PlayerDestroyed = false;
        TimeToRestartPlayer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerDestroyed == true)
        {
            TimeToRestartPlayer += Time.deltaTime;
            if (TimeToRestartPlayer >= 2)
            {
                PlayerTank = Instantiate(PlayerTankPrefab, this.transform.position, Quaternion.identity);
                PlayerTank.GetComponent<PlayerTankScript>().PlaceSpawnMySelfPlayer = this.transform;
                // Clearing the flag stops further spawns until the next death is reported.
                PlayerDestroyed = false;
                TimeToRestartPlayer = 0f;
            }
        }
    }
}
