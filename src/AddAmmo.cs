/*
 * Each frame, checks for a player-layer collider within range. If one is found, it adds ammo to
 * the Gun in that player's currently selected inventory slot and destroys this pickup. If the
 * selected slot holds no Gun, the pickup stays and the check repeats next frame.
 */
using UnityEngine;

public class AddAmmo : MonoBehaviour
{
    [SerializeField] private float range;
    [SerializeField] private LayerMask playerMask;

    [SerializeField] private int ammo;

    private void Update()
    {
        Collider[] player = Physics.OverlapSphere(transform.position, range, playerMask);
        if (player.Length == 0) { return; }
        InventoryHandler inv = player[0].transform.GetComponent<Player>().Inventory;
        // The slot is found by child index, so the inventory's children must be ordered to match
        // CurrentIndex.
        Gun gun = inv.transform.GetChild(inv.CurrentIndex).GetComponent<Gun>();
        if (gun)
        {
            gun.Rounds += ammo;
            Destroy(gameObject);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
