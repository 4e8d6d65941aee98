/*
 * A one-shot spawner. When a player-layer collider comes within detectionRadius, it spawns a
 * random number of enemies around itself, aims them at that player, decrements the Tracker's
 * spawner count and destroys itself. Its marker is shown once the remaining spawners drop to
 * markerThreshold or fewer.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private LayerMask playerMask;
    [SerializeField] private GameObject enemy, marker;

    [SerializeField] private float spawnRadius = 5, detectionRadius = 10;
    [SerializeField] private int amountMin = 1, amountMax = 3, markerThreshold = 10;

    private Tracker tracker;

    private void Start()
    {
        tracker = GameObject.FindGameObjectWithTag("Creator").GetComponent<Tracker>();
    }

    void Update()
    {
        if(tracker.Spawners <= markerThreshold)
        {
            // Nothing in this class deactivates the marker once it has been shown.
            marker.SetActive(true);
        }

        Collider[] player = Physics.OverlapSphere(transform.position, detectionRadius, playerMask);

        if (player.Length != 0)
        {
            // The integer Random.Range excludes its maximum, so 1 and 3 give either 1 or 2
            // enemies.
            int amount = Random.Range(amountMin, amountMax);
            for(int i = 0; i < amount; i++)
            {
                // Maps the unit-circle offset onto the XZ plane at the spawner's height.
                Vector2 offset = Random.insideUnitCircle * spawnRadius;
                GameObject spawned = Instantiate(enemy, new Vector3(offset.x, 0, offset.y) + transform.position, Quaternion.identity);
                spawned.GetComponent<Enemy>().Target = player[0].transform;
            }

            // Decrementing here keeps the count that DungeonCreator built in line with the
            // spawners still present.
            GameObject.FindGameObjectWithTag("Creator").GetComponent<Tracker>().Spawners--;

            Destroy(gameObject);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, spawnRadius);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, detectionRadius);
    }
}
