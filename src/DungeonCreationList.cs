/*
 * An asset describing one dungeon: its grid generator and the spawn tables that DungeonCreator
 * draws from for each cell value, plus which surface children get a baked NavMesh.
 */
using Unity.AI.Navigation;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CreationList", menuName = "Generation/DungeonCreationList", order = 1)]
public class DungeonCreationList : ScriptableObject
{
    [SerializeField] private DungeonGenerator generator;
    /// <summary>
    /// DungeonCreator also reads entry 0's Entity scale as the grid cell size, so this list needs
    /// at least one entry.
    /// </summary>
    [SerializeField] private List<SpawnTable> filledBlock;
    [SerializeField] private List<SpawnTable> specialBlock, spawn, finish, floor, bossSpawner;
    
    [SerializeField] private bool fixedFinish;
    [SerializeField] private float fixedFinishPoints;

    /// <summary>
    /// Child indexes under DungeonCreator's surfaceHolder whose NavMeshSurface is added and then
    /// baked.
    /// </summary>
    [SerializeField] private List<int> navMeshIndexes;

    public DungeonGenerator Generator => generator;
    public List<SpawnTable> FilledBlock => filledBlock;
    public List<SpawnTable> SpecialBlock => specialBlock;
    public List<SpawnTable> Spawn => spawn;
    public List<SpawnTable> Finish => finish;
    public List<SpawnTable> Floor => floor;
    public List<SpawnTable> BossSpawner => bossSpawner;
    
    public bool FixedFinish => fixedFinish;
    public float FixedFinishPoints => fixedFinishPoints;

    public List<int> NavMeshIndexes => navMeshIndexes;
}
