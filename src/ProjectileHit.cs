/*
 * Enemy projectile: damages a player it touches and is destroyed on hitting a player or a
 * wall-tagged collider; other triggers let it pass.
 */
using UnityEngine;

public class ProjectileHit : MonoBehaviour
{
    public float Damage { get; set; }

    private void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();

        if (player)
        {
            player.Damage(Damage);
            Destroy(gameObject);
        }
        else if (other.CompareTag("Wall"))
        {
            Destroy(gameObject);
        }
    }
}
