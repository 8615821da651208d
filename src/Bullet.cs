/*
 * Moves the bullet along its local back axis at speedBullet units per second, destroying it after
 * 10 seconds or on any collision.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speedBullet;
    public float TimeSelfDestroy = 0.0f;
    
    void Start()
    {
    }

    void Update()
    {
        TimeSelfDestroy += Time.deltaTime;
        transform.Translate(Vector3.back * Time.deltaTime * speedBullet);
        if (TimeSelfDestroy > 10.0f)
        {
            Destroy(gameObject);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        Destroy(gameObject);
    }
}
