/*
 * Clears the "play" bool on MenuGO's Animator when the pointer leaves this object, the counterpart
 * of MenuAnimController.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuAnimExit : MonoBehaviour, IPointerExitHandler 
{
    public GameObject MenuGO;
    private Animator MenuAnimator;
    void Start()
    {
        MenuAnimator = MenuGO.GetComponent<Animator>();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.LogWarning("SALI");
        MenuAnimator.SetBool("play", false);
    }
}
