using UnityEngine;

/// <summary>
/// Camera that sits 10 units above the player's tank while it exists, and falls back to a fixed
/// position once it is gone.
/// </summary>
public class NewcameraView : MonoBehaviour
{
    public GameObject CameraFrontView; //камера для обзора поля спереди 
    public GameObject UnitPlayer; //игровой объект который выбран для слежения
    public Vector3 MousePos; //позиция мыши на экране
    public Vector3 CameraPosition; //позиция камеры
    private float MyAngle; //значение угла обзора

    public float sensitivity; //чувствительность камеры
    private Vector3 velocity = Vector3.zero; //ускорение камеры

    void Start()
    {
        // Needs GameManagerScript on this same object and its PlayerTank spawn point to have
        // spawned a tank already in its own Start.
        UnitPlayer = GetComponent<GameManagerScript>().PlayerTank.GetComponent<PlaceSpawnPlayerTankScript>().PlayerTank.gameObject; //игрок для слежения - игрок для управления
        transform.position = new Vector3(UnitPlayer.transform.position.x + 5, UnitPlayer.transform.position.y + 5, UnitPlayer.transform.position.z); //динамическая позиция камеры по оси y
        sensitivity = 2f;
    }

    
    void Update()
    {
    }


    public void FixedUpdate()
    {
        // A respawned tank is a new object, so it is taken from the spawn point once it is there.
        if (UnitPlayer == null && !GetComponent<GameManagerScript>().PlayerTank.GetComponent<PlaceSpawnPlayerTankScript>().PlayerDestroyed)
        {
            UnitPlayer = GetComponent<GameManagerScript>().PlayerTank.GetComponent<PlaceSpawnPlayerTankScript>().PlayerTank.gameObject;
        }
        // Unity's null check is also true after the tank is destroyed, so the fixed view is used
        // while the player is respawning.
        if (UnitPlayer != null)
        {
            // Set in FixedUpdate, so the camera moves at the physics rate rather than every
            // rendered frame.
            transform.position = new Vector3(UnitPlayer.transform.position.x, UnitPlayer.transform.position.y+10, UnitPlayer.transform.position.z);
        }
        else
        {
            transform.position = new Vector3(10, 15, -1.8f);
            transform.rotation = Quaternion.Euler(70.5f,0,0);
        }
    }
}
