/*
 * Keeps one settings object that holds the volume values and survives scene loads; any later copy
 * destroys itself.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public float SfxVolume { get; set; } = 1;
    public float MusicVolume { get; set; } = 1;

    private static SettingsManager instance;
    public static SettingsManager Instance { get => instance; private set => instance = value; }
    /// <summary>
    /// Once set, only the first instance is ever registered.
    /// </summary>
    private static bool on;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        if (!on)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            on = true;
        }
    }
}
