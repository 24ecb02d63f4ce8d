using UnityEngine;

/// <summary>
/// A trigger in front of the player (side, down or up). TriggerTarget is the station or loose item
/// it touches last, which is what the player uses on the action key.
/// </summary>
public class PlayerItemTrigger : MonoBehaviour
{
    public GameObject TriggerTarget;

    private void OnTriggerEnter(Collider other)
    {
        // A plant or flask holder with its product on top is tagged IgnorePlayerTrigger, so the
        // product in front of it stays the target.
        if (other.gameObject.CompareTag("IgnorePlayerTrigger"))
        {
            return;
        }
        if (other.gameObject.GetComponent<ObjectController>() != null || other.gameObject.GetComponent<ItemInfo>() != null)
        {
            TriggerTarget = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == TriggerTarget)
        {
            TriggerTarget = null;
        }
    }

    private void OnDisable()
    {
        // The player turned away: a trigger switched off gets no exit call, so it forgets its target.
        TriggerTarget = null;
    }
}
