/*
 * On pointer down, logs a message unless the object has a Button that is not interactable; objects
 * without a Button always log.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ROButtonWithSound : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    public void OnPointerDown(PointerEventData eventData)
    {
        //if any button is not interactable, skip
        if (GetComponent<Button>() && !GetComponent<Button>().interactable)
        {
            return;
        }
        
        Debug.Log("playing button sound");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      
    }
}
