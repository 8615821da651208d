/*
 * Drives the player tank from the Horizontal and Vertical axes and fires a shell on Space. It
 * keeps the tank inside X 0..20 and Z 0..10, and on a bullet hit it tells its spawner to respawn
 * it before destroying itself.
 */
using UnityEngine;

public class PlayerTankScript : MonoBehaviour
{
    public float speed;
    public float x;
    public float z;

    public Transform BulletPrefab;
    private Transform FirePoint;

    private Vector3 BulletDirection;
    public Vector3 tankRotation;

    public Transform PlaceSpawnMySelfPlayer;

    void Start()
    {
        // FirePoint is the first child, so the prefab needs at least one child or GetChild throws.
        FirePoint = transform.GetChild(0);
    }

    void Update()
    {
        x = Input.GetAxis("Horizontal");
        z = Input.GetAxis("Vertical");

        // Velocity is set directly every frame, so the tank stops as soon as the input returns to
        // zero.
        this.GetComponent<Rigidbody>().velocity = new Vector3(x * speed, 0, z * speed);

        // Rotation and tankRotation change only while there is input, so the tank keeps its last
        // heading when idle.
        if(x != 0 || z != 0)
        {
            transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody>().velocity);
            // Stored negated: input (1, 0) gives (-1, 0, 0), and shoot turns the shell to face
            // that way. Before any movement it is still zero.
            tankRotation = new Vector3(-x, 0, -z);
        }
        
        if(Input.GetKeyDown(KeyCode.Space))
        {
            shoot();
        }

        // The position is clamped after moving, so an x of 20.4 becomes 20.
        if (transform.position.x > 20)
        {
            transform.position = new Vector3(20, transform.position.y, transform.position.z);
        }
        if (transform.position.x < 0)
        {
            transform.position = new Vector3(0, transform.position.y, transform.position.z);
        }
        if(transform.position.z > 10)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 10);
        }
        if(transform.position.z < 0)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }

    private void shoot()
    {
        Transform shell = Instantiate(BulletPrefab, FirePoint.position, Quaternion.identity);
        shell.rotation = Quaternion.LookRotation(tankRotation);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            print("HeadShoot!!");
            // The spawner is told before Destroy, so its two-second timer starts and a new tank is
            // created.
            PlaceSpawnMySelfPlayer.GetComponent<PlaceSpawnPlayerTankScript>().PlayerDestroyed = true;
            Destroy(this.gameObject);
        }
    }
}
