// Stand-in for the Unity engine's scene, UI and event modules, written for this game's scripts; it is not Unity.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced after the current frame or event; a name that no scene has is logged and the scene stays.
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.nextScene = sceneName;
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no scene has that name");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Sprite sprite; }
    public class Button : Component { public bool interactable = true; }
    public class InputField : Component { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
