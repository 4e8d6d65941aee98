/*
 * Controls the in-game death, win and pause screens and the time scale they change. Escape toggles
 * pause unless the death or win screen is showing, and the scene-loading buttons put time back to
 * normal.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIHandler : MonoBehaviour
{
    [SerializeField] private GameObject deathScreen;
    [SerializeField] private GameObject winScreen;
    [SerializeField] private GameObject pauseScreen;

    private void Update()
    {
        // Checked first, so Escape while paused unpauses instead of pausing again.
        if (Input.GetKeyDown(KeyCode.Escape) && pauseScreen.activeInHierarchy)
        {
            Unpause();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !deathScreen.activeInHierarchy && !winScreen.activeInHierarchy)
        {
            Pause();
        }
    }

    public void ShowDeath()
    {
        deathScreen.SetActive(true);
        deathScreen.GetComponent<Animator>().SetTrigger("play");
    }

    public void ShowWin()
    {
        winScreen.SetActive(true);
        winScreen.GetComponent<Animator>().SetTrigger("play");
    }

    public void TitleScreen()
    {
        SceneManager.LoadScene(0);
        // Divide before resetting timeScale to undo the slowed physics step: 0.002 / 0.1 gives
        // 0.02 after death. Done the other way round, it would divide by 1 and leave the step
        // small.
        Time.fixedDeltaTime /= Time.timeScale;
        Time.timeScale = 1f;
    }

    public void NewGame()
    {
        SceneManager.LoadScene(1);
        Time.fixedDeltaTime /= Time.timeScale;
        Time.timeScale = 1f;
    }

    public void Pause()
    {
        Cursor.lockState = CursorLockMode.None;
        pauseScreen.SetActive(true);
        // Near zero rather than zero; the physics step is scaled to match, 0.01 × 0.02 = 0.0002.
        Time.timeScale = 0.01f;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }

    public void Unpause()
    {
        Cursor.lockState = CursorLockMode.Locked;
        pauseScreen.SetActive(false);
        // Restores the physics step from the paused scale: 0.0002 / 0.01 gives 0.02. It must run
        // before timeScale goes back to 1.
        Time.fixedDeltaTime /= Time.timeScale;
        Time.timeScale = 1f;
    }
}
