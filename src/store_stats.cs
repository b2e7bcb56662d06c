using UnityEngine;

// Store screen holder; nothing calls into it.
public class store_stats : MonoBehaviour
{
}
