/*
 * Drives an enemy tank toward the player's flag with its NavMeshAgent while scanning right, left,
 * forward and back for Souz, FlagRed or Player targets. A target in view advances a reload timer.
 * Firing briefly swings the tank so its first child, the fire point, lies toward the target,
 * spawns a bullet and restores the heading. When a bullet hits the tank, the spawn point is
 * flagged through UnitDestroyed before the tank is destroyed.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class EnemyTankScript : MonoBehaviour
{
    public Transform PlaceSpawnMySelf;
    public Transform PlaceFlagPlayer;
    public Transform EnemyBulletPrefab;
    public Transform EnemyFirePoint;
    public Transform[,] CeilsFieldEnemyTank;
    private int x; // 20 width scale
    private int z; // 10 height scale
    public float EnemyTankSpeed;
    private float step;
    private float TimeBetweenShoot = 1.5f;
    private RaycastHit hitEnemy;
    private Collider CollEnemyTank;
    private LayerMask mask;
    public bool SideRight = false;
    public bool SideLeft = false;
    public bool SideBack = false;
    public bool SideForward = false;
    public NavMeshAgent agent;
    public Collider hits;
    public GameObject AllyUnit;

    /// <summary>
    /// Gets the grid and the player flag from GameManagerScript on the main camera. The fire point
    /// is child index 0.
    /// </summary>
    void Start()
    {
        PlaceFlagPlayer = Camera.main.GetComponent<GameManagerScript>().PlaceFlagPlayerPrefab;
        CeilsFieldEnemyTank = Camera.main.GetComponent<GameManagerScript>().CeilsField;
        EnemyFirePoint = gameObject.transform.GetChild(0);
        agent = GetComponent<NavMeshAgent>();
        NavMesh.pathfindingIterationsPerFrame = 500; //Version for precise - 500, version for low resource - 20
    }

    void Update()
    {
        // Set every frame so the agent always heads for the current flag position.
        agent.destination = PlaceFlagPlayer.transform.position;

        // The first direction whose nearest hit is a target wins and the method returns, so there
        // is at most one shot per frame. A blocker in front hides anything behind it.
        if (Physics.Raycast(transform.position, transform.right, out hitEnemy, 1000.0f))
        {
            if (hitEnemy.collider.CompareTag("Souz") || hitEnemy.collider.CompareTag("FlagRed") ||
                hitEnemy.collider.CompareTag("Player"))
            {
                print("Enemy Shoot Right!");
                // The timer grows only while a target stays visible. With the 1.0 threshold and
                // the reset to 0, shots come a little over a second apart.
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f) // change position value of TimeBetweenShoot for delay spawn
                {
                    RotateShoot(transform.right, transform.rotation);
                    TimeBetweenShoot = 0f;
                }
                return;
            }
        }

        if (Physics.Raycast(transform.position, -transform.right, out hitEnemy, 1000.0f))
        {
            if (hitEnemy.collider.CompareTag("Souz") || hitEnemy.collider.CompareTag("FlagRed") ||
                hitEnemy.collider.CompareTag("Player"))
            {
                print("Enemy Shoot Left!");
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f)
                {
                    RotateShoot(-transform.right, transform.rotation);
                    TimeBetweenShoot = 0f;
                }
                return;
            }
        }

        if (Physics.Raycast(transform.position, transform.forward, out hitEnemy, 1000.0f))
        {
            if (hitEnemy.collider.CompareTag("Souz") || hitEnemy.collider.CompareTag("FlagRed") ||
                hitEnemy.collider.CompareTag("Player"))
            {
                print("Enemy Shoot Forward!");
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f)
                {
                    RotateShoot(transform.forward, transform.rotation);
                    TimeBetweenShoot = 0f;
                }
                return;
            }
        }

        if (Physics.Raycast(transform.position, -transform.forward, out hitEnemy, 1000.0f))
        {
            if (hitEnemy.collider.CompareTag("Souz") || hitEnemy.collider.CompareTag("FlagRed") ||
                hitEnemy.collider.CompareTag("Player"))
            {
                print("Enemy Shoot Back!");
                TimeBetweenShoot += Time.deltaTime;
                if (TimeBetweenShoot > 1.0f)
                {
                    RotateShoot(-transform.forward, transform.rotation);
                    TimeBetweenShoot = 0f;
                }
                return;
            }
        }

        // No target in any direction. Since 1.5 already exceeds 1.0, a newly seen target is shot
        // on its first frame.
        TimeBetweenShoot = 1.5f;
    }

    /// <summary>
    /// PlaceSpawnMySelf is set outside this class and must be assigned before any bullet can hit.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            print("HeadShoot!!");
            PlaceSpawnMySelf.GetComponent<PlaceSpawnEnemyTankScript>().UnitDestroyed = true;
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Bullets travel along their local back axis, hence LookRotation(-TargetDirection). The turn,
    /// the spawn and the restore all happen within one frame.
    /// </summary>
    private void RotateShoot(Vector3 TargetDirection, Quaternion InitialDirection)
    {
        transform.rotation = Quaternion.LookRotation(
            TargetDirection); // change direction our spawner for shoot direction behind a enemy
        var BulletEnemyTank = Instantiate(EnemyBulletPrefab, EnemyFirePoint.position, Quaternion.identity);
        BulletEnemyTank.rotation = Quaternion.LookRotation(-TargetDirection);
        transform.rotation = InitialDirection; // open stock direction spawn
    }
}
