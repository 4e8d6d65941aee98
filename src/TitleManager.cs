/*
 * Handles the title screen buttons: start the game scene, quit, toggle the settings panel, and
 * copy the volume slider values into SettingsManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    [SerializeField] private GameObject settingsPanel;
    [SerializeField] private Slider sfxVolume;
    [SerializeField] private Slider musicVolume;

    public void Play()
    {
        // Build index 1 is the game scene; index 0 is the title scene.
        SceneManager.LoadScene(1);
    }

    public void Quit()
    {
        Application.Quit();
        // Application.Quit has no effect in the editor, so the log marks the click there.
        Debug.Log("Quit");//only for editor
    }

    public void SfxChange()
    {
        SettingsManager.Instance.SfxVolume = sfxVolume.value;
    }

    public void MusicChange()
    {
        SettingsManager.Instance.MusicVolume = musicVolume.value;
    }

    public void Settings()
    {
        // Toggles the panel: it opens when hidden and closes when shown.
        settingsPanel.SetActive(!settingsPanel.activeInHierarchy);
    }

    private void Start()
    {
        // Restores normal time speed in case it was left slowed.
        Time.timeScale = 1f;
        // SettingsManager.Instance must already exist here, so the values match the sliders'
        // starting positions.
        SettingsManager.Instance.SfxVolume = sfxVolume.value;
        SettingsManager.Instance.MusicVolume = musicVolume.value;
    }
}
