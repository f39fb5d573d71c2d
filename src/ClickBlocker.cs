/*
 * Keeps the shared flag CommonData.IsDispUI set whenever the pointer is over a UI object, so other
 * code can tell UI touches apart from board input. Update polls the EventSystem every frame, and
 * the pointer enter and exit callbacks set or clear the flag between polls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickBlocker : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    void Start()
    {
        if (EventSystem.current == null)
        {
            Debug.LogWarning("EventSystem not found in scene. ClickBlocker requires EventSystem for pointer detection.");
        }
    }

    void Update()
    {
        if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
        {
            CommonData.IsDispUI = true;
        }
        else
        {
            if (CommonData.IsDispUI)
            {
                CommonData.IsDispUI = false;
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        CommonData.IsDispUI = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CommonData.IsDispUI = false;
    }

}
