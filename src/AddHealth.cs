/*
 * A health pickup: once DropPickup finds a collider, it heals the first collider's Player and
 * destroys itself.
 */
using UnityEngine;

public class AddHealth : DropPickup
{
    [SerializeField] private float health;

    protected override void Pickup(Collider[] player)
    {
        Player p = player[0].GetComponent<Player>();
        if (p)
        {
            p.Heal(health);
            Destroy(this.gameObject);
        }
    }
}
