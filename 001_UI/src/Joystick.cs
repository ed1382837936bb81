using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick: dragging passes the stick's offset from its centre, -1 to 1 on each axis,
/// to the InputController; letting go centres it.
/// </summary>
public class Joystick : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public InputController inputController;
    /// <summary>
    /// How far the stick moves from its centre, in pixels.
    /// </summary>
    public float radius = 100;

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = (eventData.position - (Vector2)transform.position) / radius;
        inputController.Move(new Vector2(Mathf.Clamp(offset.x, -1, 1), Mathf.Clamp(offset.y, -1, 1)));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        inputController.Move(Vector2.zero);
        inputController.MoveEnd();
    }
}
