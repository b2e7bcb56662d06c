using UnityEngine;
using UnityEngine.EventSystems;

public class chr_joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    // Pointer distance from the centre that gives full input
    public float radius;
    float input_x;

    public void OnPointerDown(PointerEventData ped)
    {
        OnDrag(ped);
    }

    public void OnDrag(PointerEventData ped)
    {
        input_x = Mathf.Clamp((ped.position.x - transform.position.x) / radius, -1f, 1f);
    }

    public void OnPointerUp(PointerEventData ped)
    {
        input_x = 0;
    }

    // -1..1 while a pointer is down, 0 after it is up
    public float Horizontal()
    {
        return input_x;
    }
}
