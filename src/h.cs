/*
 * Static holder for the GameScript instance, assigned in GameScript.Awake.
 */
using UnityEngine;

public class h : MonoBehaviour
{
    public static GameScript script = null;
}
