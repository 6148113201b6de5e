/*
 * Swaps the sibling Button's image sprite to match its state. The pressed sprite shows while a
 * pointer is down and the normal sprite returns on release. Each frame it also checks whether the
 * button's interactable state has flipped, and if so shows the disabled or the normal sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSpriteChanger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Sprite normal, pressed, disabled;
    Button myButton;
    private bool oldInteractable;

    void Awake()
    {
        myButton = GetComponent<Button>();
        // This is the baseline for Update's change check; Update only acts when IsInteractable
        // differs from this stored value.
        oldInteractable = myButton.IsInteractable();
    }

    public void OnPointerDown(PointerEventData data)
    {
        // With no pressed sprite assigned, the image keeps whatever sprite it already has.
        if (pressed == null)
        {
            return;
        }
        myButton.image.sprite = pressed;
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (myButton.image.sprite != normal)
        {
            myButton.image.sprite = normal;
        }
    }

    public void Update()
    {
        // Without a disabled sprite nothing in this block runs, so the stored state is never
        // refreshed either.
        if(disabled != null && oldInteractable != myButton.IsInteractable())
        {
            if(!myButton.interactable && myButton.image.sprite != disabled)
            {
                myButton.image.sprite = disabled;
            }
            else if(myButton.interactable && myButton.image.sprite != normal)
            {
                myButton.image.sprite = normal;
            }

            oldInteractable = myButton.IsInteractable();
        }
    }

}
