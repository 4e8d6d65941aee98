/*
 * Base for attacks; Enemy copies its damage here before calling Attack.
 */
using UnityEngine;

public abstract class AttackHandler : MonoBehaviour
{
    [HideInInspector] public float damage;

    public abstract void Attack();
}
