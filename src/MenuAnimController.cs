/*
 * Sets the "play" bool on MenuGO's Animator when the pointer enters this object; MenuAnimExit
 * clears it on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuAnimController : MonoBehaviour, IPointerEnterHandler 
{
    public GameObject MenuGO;
    private Animator MenuAnimator;
    void Start()
    {
        // The Animator is fetched once here, so MenuGO must be assigned before Start runs.
        MenuAnimator = MenuGO.GetComponent<Animator>();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.LogWarning("entre");
        MenuAnimator.SetBool("play", true);
    }
}
