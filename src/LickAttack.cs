/*
 * Melee enemy attack: Attack plays an animation, and any player that enters this trigger takes the
 * inherited damage.
 */
using UnityEngine;

public class LickAttack : AttackHandler
{
    [SerializeField] private Animator animator;

    public override void Attack()
    {
        animator.SetTrigger("attack");
    }

    private void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();

        if (player)
        {
            player.Damage(damage);
        }
    }
}
