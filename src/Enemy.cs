/*
 * An enemy that chases its Target with a NavMeshAgent and fires its AttackHandler at most
 * attackSpeed times per second while the target is within sightRadius. In Start it registers on
 * the Tracker found on the object tagged Creator. When health reaches zero, it spawns a death
 * effect of random width, may drop items, decrements the enemy count, calls Check and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    [SerializeField] private NavMeshAgent agent;

    [SerializeField] private float health = 10, attackSpeed = 10, damage = 1;
    [SerializeField] private float sightRadius = 10, size = 1.5f;
    [SerializeField] private GameObject deathEffect;
    [SerializeField] private Transform target;

    [SerializeField] private AttackHandler attacker;

    [SerializeField] private int amount = 2;
    [SerializeField] private float dropChance = 0.3f, dropRadius;
    [SerializeField] private GameObject dropItem;

    private float nextAttack;

    private Tracker tracker;

    public Transform Target { get => target; set => target = value; }
    public float Health { get => health; set => health = value; }
    public float Damage => damage;

    private void Start()
    {
        // The attacker's damage must be set before the first Attack call.
        attacker.damage = damage;
        tracker = GameObject.FindGameObjectWithTag("Creator").GetComponent<Tracker>();
        tracker.Enemies++;
    }

    private void Update()
    {
        if (Target)
        {
            agent.SetDestination(Target.position);
        }

        if (Health <= 0)
        {
            GameObject effect = Instantiate(deathEffect, transform.position, transform.rotation);
            // Stretches the effect on x and z by the same random factor between 1 and size,
            // leaving y unchanged.
            float val = Random.Range(1f, size);
            effect.transform.localScale = new Vector3(val, 1, val);
            
            DropItems();
            
            tracker.Enemies--;
            tracker.Check();
            Destroy(gameObject);
        }

        if (Target && Time.time >= nextAttack && Vector3.Distance(transform.position, target.position) <= sightRadius)
        {
            // Schedules the next attack, so attackSpeed 2 gives 0.5 seconds between attacks.
            nextAttack = Time.time + 1f / attackSpeed;
            attacker.Attack();
        }
    }
     
    private void DropItems()
    {
        for (int i = 0; i < amount; i++)
        {
            // Each of the amount rolls succeeds with chance 1 in (int)(1/dropChance). For 0.3,
            // that is (int)3.33 = 3, so Random.Range(0, 3) returns 0 one time in three.
            if(Random.Range(0, (int)(1/dropChance)) == 0) {
                // Create random point in circle by tranforming radius to get better results 
                // https://stackoverflow.com/questions/5837572/generate-a-random-point-within-a-circle-uniformly
        
                float r = dropRadius * Mathf.Sqrt(Random.Range(0f, 1f));
                float theta = Random.Range(0f, 1f) * 2f * Mathf.PI;
                
                // Drops keep the enemy's height and are spread only on the XZ plane.
                Vector3 point = new Vector3(transform.position.x + r * Mathf.Cos(theta), transform.position.y, transform.position.z + r * Mathf.Sin(theta));
                
                Instantiate(dropItem, point, Quaternion.identity);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, sightRadius);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, dropRadius);
    }
}
