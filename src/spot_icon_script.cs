/*
 * While a Player-tagged collider is inside this 2D trigger, the player's spot_stats holds
 * spot_num. Entering also sets the world GPS target, which leaving keeps.
 */
using UnityEngine;

public class spot_icon_script : MonoBehaviour {

	public int spot_num;
	public int GPS_target;

	void OnTriggerEnter2D(Collider2D col){

		if (col.gameObject.CompareTag ("Player")) {
		h.script._player.spot_stats = spot_num ;

		h.script._world.playerGPS_target = GPS_target;

		}
		
	}
	void OnTriggerExit2D(Collider2D col){

		if (col.gameObject.CompareTag ("Player")) {
		h.script._player.spot_stats = 0 ;
		}
	}

}
