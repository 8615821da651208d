/*
 * Spawns an ally tank at this object's position on Start and links the tank back to this spawner.
 * When UnitDestroyedAlly becomes true, it waits two seconds of frame time before spawning a
 * replacement.
 */
using UnityEngine;

public class PlaceSpawnAllyTankScript : MonoBehaviour
{
    public Transform AllyTankPrefab;
    public bool UnitDestroyedAlly = false;
    private float TimeToRestart = 0f;
    public Transform AllyTank;

    void Start()
    {
        AllyTank = Instantiate(AllyTankPrefab, this.transform.position, Quaternion.identity);
        AllyTank.GetComponent<AllyTankScript>().PlaceSpawnMySelfAlly = this.transform;
        UnitDestroyedAlly = false;
        TimeToRestart = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if(UnitDestroyedAlly == true)
        {
            // deltaTime adds up across frames, so at 50 frames per second the respawn comes after
            // about 100 frames.
            TimeToRestart += Time.deltaTime;
            if (TimeToRestart >= 2)
            {
                AllyTank = Instantiate(AllyTankPrefab, this.transform.position, Quaternion.identity);
                AllyTank.GetComponent<AllyTankScript>().PlaceSpawnMySelfAlly = this.transform;
                UnitDestroyedAlly = false;
                TimeToRestart = 0f;
            }
        }
    }
}
