/*
 * Builds the level when the scene loads. The first DungeonCreationList's generator produces an int
 * grid, and each cell value picks a spawn table whose random entry is placed at that cell; special
 * and boss rooms holding an EnemySpawner are counted on the Tracker. A floor is then stretched
 * under the whole grid, the Tracker is started, and every listed NavMeshSurface is baked over the
 * placed geometry.
 */
using Unity.AI.Navigation;
using System.Collections.Generic;
using UnityEngine;

public class DungeonCreator : MonoBehaviour
{
    [SerializeField] private DungeonList dlist;
    [SerializeField] private GameObject canvas;
    [SerializeField] private List<NavMeshSurface> surfaces;
    [SerializeField] private Transform surfaceHolder;
    [SerializeField] private GameObject reverb;

    private DungeonCreationList list;

    private Tracker tracker;

    private void Awake()
    {
        // Resets time scale to 1 so the new level runs at normal speed even if time was left
        // altered.
        Time.timeScale = 1;
        tracker = GetComponent<Tracker>();
        Create();
    }

    /// <summary>
    /// The dungeon is instantiated first, so its geometry exists when the surfaces bake; the
    /// indexed surfaces are added to any already assigned in the inspector.
    /// </summary>
    public void Create()
    {
        CreateDungeon();

        foreach (int i in list.NavMeshIndexes)
        {
            surfaces.Add(surfaceHolder.GetChild(i).GetComponent<NavMeshSurface>());
        }

        foreach (NavMeshSurface s in surfaces)
        {
            s.BuildNavMesh();
        }
    }
    
    //Creates dungeon based of grid data from generator and spawntables stored in DungeonCreationList
    private void CreateDungeon()
    {
        // Only the first creation list is used, and Init gets a constant seed on every run.
        list = dlist.CreationList[0];
        list.Generator.Init(242252345);

        int[][] maze = list.Generator.Generate();


        // The cursor walks the grid with x advancing by one cell each column and z by one cell
        // each row, using FilledBlock[0]'s scale; with a scale of 4, cell [2][3] lands at x=12,
        // z=8.
        Vector3 pos = Vector3.zero;

        int count = 0;

        foreach (int[] i in maze)
        {
            foreach (int j in i)
            {
                // The random yaw is applied only to rooms and reverb zones; filled blocks stay
                // unrotated.
                Vector3 rot = new Vector3(0, Random.Range(0, 360), 0);

                switch (j)
                {
                    case 1:
                        GameObject filledBlock = GenerateRandom(list.FilledBlock);
                        if (filledBlock != null)
                        {
                            GameObject filled = Instantiate(filledBlock, pos, Quaternion.identity, transform);
                            // Lifts the block by half its height so a centred pivot rests on y=0;
                            // a height of 6 puts its centre at y=3.
                            filled.transform.position = filled.transform.position + new Vector3(0, filled.transform.localScale.y / 2, 0);
                        }
                        break;
                    case 2:
                        GameObject specialRoom = GenerateRandom(list.SpecialBlock);
                        if (specialRoom != null)
                        {
                            GameObject entity = Instantiate(specialRoom, pos + Vector3.up, Quaternion.Euler(rot), transform);
                            // Counting spawners here gives EnemySpawner a total to compare against
                            // its marker threshold.
                            if (entity.GetComponent<EnemySpawner>())
                            {
                                tracker.Spawners++;
                            }
                        }

                        break;
                    case 3:
                        GameObject spawn = GenerateRandom(list.Spawn);
                        if (spawn != null)
                        {
                            Instantiate(spawn, pos + Vector3.up, Quaternion.Euler(rot), transform);
                        }

                        GameObject spawnReverb = Instantiate(reverb, pos + Vector3.up, Quaternion.Euler(rot), transform);
                        // The reverb radius is twice the generator's largest room width, so a
                        // reverb zone placed at this cell covers a whole room.
                        spawnReverb.GetComponent<AudioReverbZone>().maxDistance = list.Generator.MaxRoomWidth * 2;
                        break;
                    case 5:
                        GameObject bossSpawner = GenerateRandom(list.BossSpawner);
                        if (bossSpawner != null)
                        {
                            GameObject boss = Instantiate(bossSpawner, pos + Vector3.up, Quaternion.Euler(rot), transform);
                            if (boss.GetComponent<EnemySpawner>())
                            {
                                tracker.Spawners++;
                            }
                        }
                        break;
                    case 6:
                        GameObject roomReverb = Instantiate(reverb, pos + Vector3.up, Quaternion.Euler(rot), transform);
                        roomReverb.GetComponent<AudioReverbZone>().maxDistance = list.Generator.MaxRoomWidth * 2;    
                        break;
                }
                // Advances for every cell, including values with no case, so the spacing stays
                // uniform.
                pos.x += list.FilledBlock[0].Entity.transform.localScale.x;
            }
            pos.x = 0;
            pos.z += list.FilledBlock[0].Entity.transform.localScale.z;
        }
        GameObject floorBlock = GenerateRandom(list.Floor);
        if (floorBlock != null)
        {
            GameObject floor = Instantiate(floorBlock, Vector3.zero, Quaternion.identity, transform);
            // count is still 0, so the size comes from FilledBlock[0]. With a cell width of 4 and
            // a Width of 50, the x scale is 20 and the x position is 100, which is the grid's
            // centre.
            floor.transform.localScale = new Vector3(list.FilledBlock[count].Entity.transform.localScale.x * list.Generator.Width / 10, 1, list.FilledBlock[count].Entity.transform.localScale.z * list.Generator.Height / 10);
            floor.transform.position = new Vector3(list.FilledBlock[count].Entity.transform.localScale.x * list.Generator.Width / 2, 0, list.FilledBlock[count].Entity.transform.localScale.z * list.Generator.Height / 2);
        
            floor.name = "Floor";
        }

        list.Generator.TextOutput();


        // Set only after every spawner has been counted.
        tracker.Start = true;
    }

    //Generates random entity of from stable based of chance that is a float 0-1
    private GameObject GenerateRandom(List<SpawnTable> objList)
    {
        int maxSize = int.MaxValue;
        float randomNumber = Random.Range(0, maxSize);

        float probabilityCounter = 0;

        GameObject objectWanted = null;

        foreach (SpawnTable i in objList)
        {
            if (i.Chance == 0)
            {
                continue;
            }

            // Each entry owns the slice [counter, counter + chance*max]; chances 0.5 and 0.5 split
            // the range in half.
            if (randomNumber <= i.Chance * maxSize + probabilityCounter && randomNumber >= probabilityCounter)
            {
                objectWanted = i.Entity;
                break;
            }

            probabilityCounter = (i.Chance * maxSize) + probabilityCounter;
        }

        return objectWanted;
    }
}
