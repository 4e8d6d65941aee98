/*
 * Creates the player prefab at this object's position plus offset when the scene starts.
 */
using UnityEngine;

public class SpawnPlayer : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private Vector3 offset; 

    private void Start()
    {
        Instantiate(player, transform.position + offset, Quaternion.identity);
    }
}
