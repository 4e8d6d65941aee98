/*
 * Ranged enemy attack: spawns a projectile that carries the enemy's damage and pushes it forward.
 */
using UnityEngine;

public class ShootAttack : AttackHandler
{
    [SerializeField] private GameObject projectile;
    [SerializeField] private float force = 500f;
    [SerializeField] private Enemy enemy;

    public override void Attack()
    {
        GameObject clone = Instantiate(projectile, transform.position, Quaternion.identity, null);
        Rigidbody rb = clone.GetComponent<Rigidbody>();
        clone.GetComponent<ProjectileHit>().Damage = enemy.Damage;
        // The clone has identity rotation, so relative and world axes match and it travels along
        // this object's forward.
        rb.AddRelativeForce(transform.forward * force);
    }
}
