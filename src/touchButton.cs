using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A hold button: PressedDown on touch, Held from the next frame, Released on lift, then None.</summary>
public class touchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameManager.ButtonState CurrentState;

    private void Update()
    {
        if (CurrentState == GameManager.ButtonState.PressedDown)
        {
            CurrentState = GameManager.ButtonState.Held;
        }
        else if (CurrentState == GameManager.ButtonState.Released)
        {
            CurrentState = GameManager.ButtonState.None;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        CurrentState = GameManager.ButtonState.PressedDown;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CurrentState = GameManager.ButtonState.Released;
    }
}
