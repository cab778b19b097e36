/*
 * Reloads the level the player last played, read from the saved "Nivel" value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoseController : MonoBehaviour
{
    public string nivel1 = "01Nivel1";
    public string nivel2 = "01Nivel2";
    public string nivel3 = "01Nivel3";
    public void Reintentar() {
        // An unset "Nivel" key defaults to 1; any value other than 1, 2 or 3 leaves sceneTarget
        // empty when NextScene is called.
        int nivel = PlayerPrefs.GetInt("Nivel",1);
        string sceneTarget = "";
        switch(nivel) {
            case 1: sceneTarget = nivel1; break;
            case 2: sceneTarget = nivel2; break;
            case 3: sceneTarget = nivel3; break;
        }
        NextScene(sceneTarget);
    }
    public void NextScene(string _scene) {
        SceneManager.LoadScene(_scene);
    } 
}
