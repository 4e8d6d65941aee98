/*
 * Counts the remaining spawners and enemies, which other code sets, and shows the win screen when
 * Check finds both at zero or below.
 */
using UnityEngine;

public class Tracker : MonoBehaviour
{
    private int spawners;
    private int enemies;

    public int Spawners { get => spawners; set => spawners = value; }
    public int Enemies { get => enemies; set => enemies = value; }
    public bool Start { get; set; }

    public void Check()
    {
        // Until Start is set, Check never shows the win screen, even when both counts are zero.
        if (Start && Spawners <= 0 && enemies <= 0)
        {
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIHandler>().ShowWin();
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
