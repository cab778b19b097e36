/*
 * Shows or hides an exit popup panel, loads scenes by name and quits the application; Start leaves
 * the popup hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimationController : MonoBehaviour
{
    public GameObject pnl_ExitPopup;
    private bool show;
    void Start()
    {
        show = true;
        ActivatePopup();
    }
    /// <summary>
    /// Each call flips the panel's visibility; Start sets show to true first, so this first call
    /// hides it.
    /// </summary>
    public void ActivatePopup() {
        show = !show;
        pnl_ExitPopup.SetActive(show);
    }
    public void NextScene(string _scene) {
        SceneManager.LoadScene(_scene);
    }  
    public void ExitGame() {
        Application.Quit();
        Debug.Log("Salir");
    } 
}
