/*
 * Pointer down shows the pressed sprite and calls player.attack. Pointer up restores the normal
 * sprite and clears world.attack_on, unless auto play is on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class chr_action : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData ped)
    {
        h.script._player.btn_move[2].GetComponent<UnityEngine.UI.Image>().sprite = h.script._player.btn_move_downimg[5];
        h.script._player.attack();
    }

    public void OnPointerUp(PointerEventData ped)
    {
        if (h.script._player.canAutoPlay) { return; }
        h.script._player.btn_move[2].GetComponent<UnityEngine.UI.Image>().sprite = h.script._player.btn_move_downimg[4];
        h.script._world.attack_on = 0;
    }

}
