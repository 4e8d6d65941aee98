using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the dungeon definitions; DungeonCreator reads only the first entry.
/// </summary>
[CreateAssetMenu(fileName = "DungeonList", menuName = "Generation/DungeonList", order = 1)]
public class DungeonList : ScriptableObject
{
    [SerializeField] private List<DungeonCreationList> creationList;

    public List<DungeonCreationList> CreationList => creationList;
}
