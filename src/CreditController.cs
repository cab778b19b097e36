/*
 * Loads a scene by name on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditController : MonoBehaviour
{
    public void NextScene(string _scene) {
        SceneManager.LoadScene(_scene);
    } 
}
