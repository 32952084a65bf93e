/*
 * Holds menu button handlers that load scenes by build index: 0 for main, 1 for play, 2 for
 * chronicles and 3 for credits. It also hides the splash, brings the chronicle page forward and
 * quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuActions : MonoBehaviour
{
    public GameObject splash;
    public GameObject splashLoading;

    public void ToMain()
    {
        SceneManager.LoadScene(0);
    }

    public void ToPlay()
    {
        // The loading splash is activated just before LoadScene is called.
        splashLoading.SetActive(true);
        SceneManager.LoadScene(1);
    }

    public void ToChronicles()
    {
        SceneManager.LoadScene(2);
    }

    public void ToCredits()
    {
        SceneManager.LoadScene(3);
    }

    public void HideSplash()
    {
        splash.SetActive(false);
    }

    public void Movepage() {
        GameObject pagina = GameObject.Find("ChroniclePage");
        // Making the page the last sibling draws it above its sibling UI elements.
        pagina.transform.SetAsLastSibling();
    }
    public void CloseGame() {
        Application.Quit();
    }
}
