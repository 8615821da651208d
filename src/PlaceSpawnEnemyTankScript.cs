/*
 * Spawns an enemy tank at this object's position on Start and gives it this transform as its
 * spawner. Once UnitDestroyed is set, it counts two seconds of frame time and then spawns a
 * replacement.
 */
using UnityEngine;

public class PlaceSpawnEnemyTankScript : MonoBehaviour
{
    public Transform EnemyTankPrefab;
    public bool UnitDestroyed = false;
    private float TimeToRestart = 0f;
    public Transform EnemyTank;

    void Start()
    {
        EnemyTank = Instantiate(EnemyTankPrefab, this.transform.position, Quaternion.identity);
        EnemyTank.GetComponent<EnemyTankScript>().PlaceSpawnMySelf = this.transform;
        UnitDestroyed = false;
        TimeToRestart = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if(UnitDestroyed == true)
        {
            TimeToRestart += Time.deltaTime;
            if (TimeToRestart >= 2)
            {
                EnemyTank = Instantiate(EnemyTankPrefab, this.transform.position, Quaternion.identity);
                EnemyTank.GetComponent<EnemyTankScript>().PlaceSpawnMySelf = this.transform;
                // Both the flag and the timer are reset, so every later death waits the full two
                // seconds again.
                UnitDestroyed = false;
                TimeToRestart = 0f;
            }
        }
    }
}
