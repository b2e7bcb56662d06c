/*
 * Holds the main game components set in the Inspector and publishes itself as the static h.script.
 * The other scripts reach each other through it.
 */
using UnityEngine;

public class GameScript : MonoBehaviour
{

    public player _player;
    public world_stats _world;
    public all_stats _all_stats;
    public inven_stats _inven_stats;
    public player_stats _player_stats;
    public store_stats _store_stats;
    public quest_stats _quest;
    public battle_script _battle;
    public AD_script _AD;
    public ObjectPoolManager _objPool;
    public Tutorial_script _tuto;
   
    private void Awake()
    {
        // Set in Awake so the reference exists before other scripts' Start methods use h.script.
        h.script = this;
    }

}
