/*
 * Base for proximity pickups. Each frame it tests a sphere of radius range on playerMask and
 * passes any hits to the subclass's Pickup, so Pickup never receives an empty array.
 */
using UnityEngine;

public abstract class DropPickup : MonoBehaviour
{
    [SerializeField] protected float range;
    [SerializeField] protected LayerMask playerMask;

    protected abstract void Pickup(Collider[] player);

    private void Update()
    {
        Collider[] player = Physics.OverlapSphere(transform.position, range, playerMask);

        if (player.Length != 0)
        {
            Pickup(player);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
