using UnityEngine;
using UnityEngine.EventSystems;

public class MenuAnimExit : MonoBehaviour, IPointerExitHandler 
{
    public GameObject MenuGO;
    private Animator MenuAnimatior;
    void Start()
    {
        // Looks up the Animator once here, so MenuGO must already have one when Start runs.
        MenuAnimatior = MenuGO.GetComponent<Animator>();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.LogWarning("SALI");
        // Clears the "play" flag that MenuAnimController sets on pointer enter.
        MenuAnimatior.SetBool("play", false);
    }
}
