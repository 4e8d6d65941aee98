using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out rooms joined by corridors on a grid, in the cell codes that DungeonCreator places.
/// </summary>
[CreateAssetMenu(fileName = "DungeonGenerator", menuName = "Generation/DungeonGenerator", order = 1)]
public class DungeonGenerator : ScriptableObject
{
    [SerializeField] private int width = 50, height = 50;
    [SerializeField] private int rooms = 8, minRoomWidth = 3, maxRoomWidth = 9;
    [SerializeField] private int specialsPerRoom = 2;

    private int[][] grid;

    public int Width => width;
    public int Height => height;
    public int MaxRoomWidth => maxRoomWidth;

    /// <summary>
    /// Seeds the engine's Random, so DungeonCreator's own rolls repeat along with the grid.
    /// </summary>
    public void Init(int seed)
    {
        Random.InitState(seed);
    }

    /// <summary>
    /// Height rows of Width cells. The first room holds the spawn, the last the boss in a corner,
    /// every other room a reverb point at its centre; each room is joined to the one before.
    /// </summary>
    public int[][] Generate()
    {
        grid = new int[height][];
        for (int z = 0; z < height; z++)
        {
            grid[z] = new int[width];
            System.Array.Fill(grid[z], 1);
        }

        List<(int x, int z, int w, int h)> placed = new List<(int x, int z, int w, int h)>();
        for (int tries = 0; tries < rooms * 100 && placed.Count < rooms; tries++)
        {
            int w = Random.Range(minRoomWidth, maxRoomWidth + 1), h = Random.Range(minRoomWidth, maxRoomWidth + 1);
            // Rooms keep off the edge, and a filled cell stays between any two of them.
            (int x, int z, int w, int h) room = (Random.Range(1, width - w), Random.Range(1, height - h), w, h);
            if (!placed.TrueForAll(r => room.x > r.x + r.w || r.x > room.x + room.w || room.z > r.z + r.h || r.z > room.z + room.h))
            {
                continue;
            }

            Carve(room.x, room.z, room.x + w - 1, room.z + h - 1);
            if (placed.Count > 0)
            {
                (int x, int z) from = Centre(placed[placed.Count - 1]), to = Centre(room);
                Carve(from.x, from.z, to.x, from.z);
                Carve(to.x, from.z, to.x, to.z);
            }
            placed.Add(room);
        }

        (int x, int z, int w, int h) last = placed[placed.Count - 1];
        grid[last.z][last.x] = 5;
        for (int i = 0; i < placed.Count; i++)
        {
            (int x, int z) centre = Centre(placed[i]);
            grid[centre.z][centre.x] = i == 0 ? 3 : 6;
            // The spawn room gets no special spots, so nothing spawns on the player at the start.
            for (int s = 0; s < specialsPerRoom && i > 0; s++)
            {
                int x = placed[i].x + Random.Range(0, placed[i].w), z = placed[i].z + Random.Range(0, placed[i].h);
                if (grid[z][x] == 0)
                {
                    grid[z][x] = 2;
                }
            }
        }

        return grid;
    }

    public void TextOutput()
    {
        foreach (int[] row in grid)
        {
            Debug.Log(string.Join("", row));
        }
    }

    private (int x, int z) Centre((int x, int z, int w, int h) room)
    {
        return (room.x + room.w / 2, room.z + room.h / 2);
    }

    /// <summary>
    /// Opens every cell between the two corners.
    /// </summary>
    private void Carve(int x1, int z1, int x2, int z2)
    {
        for (int z = Mathf.Min(z1, z2); z <= Mathf.Max(z1, z2); z++)
        {
            for (int x = Mathf.Min(x1, x2); x <= Mathf.Max(x1, x2); x++)
            {
                grid[z][x] = 0;
            }
        }
    }
}
