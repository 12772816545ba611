/*
 * Menu button handlers: one loads build index 1, the other quits the application.
 */
using UnityEngine;


using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

}
