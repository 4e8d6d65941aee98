/*
 * Serializable pairing of a prefab with a chance from 0 to 1, editable in the Inspector but
 * read-only from code.
 */
using UnityEngine;

[System.Serializable]
public struct SpawnTable
{
    [SerializeField] private GameObject entity;
    [SerializeField][Range(0f, 1f)] private float chance;

    public GameObject Entity { get => entity; }
    public float Chance { get => chance; }

}
