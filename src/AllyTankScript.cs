/*
 * Drives an ally tank that steers its NavMeshAgent toward the enemy flag placed by
 * GameManagerScript while scanning four axis-aligned rays for Enemy or FlagBlue targets. A target
 * in view advances a reload timer. A shot briefly turns the tank so its first child, the fire
 * point, lies toward the target. A bullet hit tells the spawn point the unit is gone, then
 * destroys the tank.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Random = System.Random;

public class AllyTankScript : MonoBehaviour
{
    public Transform PlaceSpawnMySelfAlly;
    public Transform PlaceFlagPlayerForAlly;
    public Transform AllyBulletPrefab;
    public Transform AllyFirePoint;
    public Transform[,] CeilsFieldAllyTank;
    private int x; // 20
    private int z; // 10
    public float AllyTankSpeed;
    private float step;
    private float TimeBetweenShoot = 1.5f;
    private RaycastHit hitAlly;
    private Collider CollEnemyTank;
    public bool SideRight;
    public bool SideLeft;
    public bool SideBack;
    public bool SideForward;
    public NavMeshAgent agent;
    private NavMeshPath CurrentPath;
    private bool PathEnable;
    /// <summary>
    /// Reads the flag and the grid from GameManagerScript on the main camera. The fire point is
    /// whatever child sits at index 0.
    /// </summary>
    private void Start()
    {
        PlaceFlagPlayerForAlly = Camera.main.GetComponent<GameManagerScript>().PlaceFlagEnemyPrefab;
        CeilsFieldAllyTank = Camera.main.GetComponent<GameManagerScript>().CeilsField;
        AllyFirePoint = gameObject.transform.GetChild(0);
        agent = GetComponent<NavMeshAgent>();
        NavMesh.pathfindingIterationsPerFrame = 500;
    }

    private void Update()
    {
        // Reassigned every frame, so the path keeps following the flag.
        agent.destination = PlaceFlagPlayerForAlly.transform.position;

        // Rays are checked right, left, forward, then back, and each branch returns on a target,
        // so only the first direction that sees one can fire this frame. Raycast reports only the
        // nearest collider, so anything standing in front hides a target behind it.
        if (Physics.Raycast(transform.position, transform.right, out hitAlly, 1000.0f))
        {
            if (hitAlly.collider.CompareTag("Enemy") || hitAlly.collider.CompareTag("FlagBlue"))
            {
                print("Ally shoot!");
                // The timer grows only while a target stays in view. After a shot it restarts at
                // 0, so at 60 fps about 61 frames pass before the next shot.
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f) // change position of Var TimeBetweenShoot for delay after spawn
                {
                    RotateShootAlly(transform.right, transform.rotation);
                    TimeBetweenShoot = 0f; // The time when start shoot
                }
                return;
            }
        }

        if (Physics.Raycast(transform.position, -transform.right, out hitAlly, 1000.0f))
        {
            if (hitAlly.collider.CompareTag("Enemy") || hitAlly.collider.CompareTag("FlagBlue"))
            {
                print("Ally shoot!");
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f)
                {
                    RotateShootAlly(-transform.right, transform.rotation);
                    TimeBetweenShoot = 0f;
                }
                return;
            }
        }

        if (Physics.Raycast(transform.position, transform.forward, out hitAlly, 1000.0f))
        {
            if (hitAlly.collider.CompareTag("Enemy") || hitAlly.collider.CompareTag("FlagBlue"))
            {
                print("Ally shoot!");
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f)
                {
                    RotateShootAlly(transform.forward, transform.rotation);
                    TimeBetweenShoot = 0f;
                }
                return;
            }
        }

        if (Physics.Raycast(transform.position, -transform.forward, out hitAlly, 1000.0f))
        {
            if (hitAlly.collider.CompareTag("Enemy") || hitAlly.collider.CompareTag("FlagBlue"))
            {
                print("Ally shoot!");
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f)
                {
                    RotateShootAlly(-transform.forward, transform.rotation);
                    TimeBetweenShoot = 0f;
                }
                return;
            }
        }
        // Reached only when no ray sees a target. Restoring 1.5 means the first frame a target
        // reappears already exceeds 1.0 and fires at once.
        TimeBetweenShoot = 1.5f;
    }

    /// <summary>
    /// PlaceSpawnMySelfAlly is not set in this class and must be assigned before any bullet can
    /// hit.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            print("HeadShoot!!!");
            PlaceSpawnMySelfAlly.GetComponent<PlaceSpawnAllyTankScript>().UnitDestroyedAlly = true;
            Destroy(this.gameObject);
        }

        // Bumping into the player or a Souz unit re-issues the flag destination.
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Souz")
        {
            print("HeadShoot Player!!!");
            agent.destination = PlaceFlagPlayerForAlly.transform.position;
            NavMesh.pathfindingIterationsPerFrame = 500;
        }
    }

    /// <summary>
    /// Bullets move along their local back axis, so looking at -TargetDirection sends one toward
    /// the target. The turn only moves the fire point to that side and is undone in the same frame.
    /// </summary>
    private void RotateShootAlly(Vector3 TargetDirection, Quaternion InitialDirection)
    {
        transform.rotation = Quaternion.LookRotation(TargetDirection);
        var BulletAllyTank = Instantiate(AllyBulletPrefab, AllyFirePoint.position, Quaternion.identity);
        BulletAllyTank.rotation = Quaternion.LookRotation(-TargetDirection);
        transform.rotation = InitialDirection;
    }
}
