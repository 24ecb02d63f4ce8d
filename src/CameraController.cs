/*
 * Keeps the camera over the enabled players: Start prunes Targets by GameSettings.PlayersEnabled,
 * and Update, when FollowTarget is set, moves the camera to their average ground position at its
 * own height.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public bool FollowTarget;
    public List<GameObject> Targets;
    void Start()
    {

        // Removing from index 3 down to 0 keeps the lower, unchecked indices pointing at the same
        // players; four entries are expected.
        if (!GameSettings.PlayersEnabled[3])
        {
            Targets.Remove(Targets[3]);
        }
        if (!GameSettings.PlayersEnabled[2])
        {
            Targets.Remove(Targets[2]);
        }
        if (!GameSettings.PlayersEnabled[1])
        {
            Targets.Remove(Targets[1]);
        }
        if (!GameSettings.PlayersEnabled[0])
        {
            Targets.Remove(Targets[0]);
        }
    }

    
    void Update()
    {
        if (FollowTarget)
        {
            if (Targets.Count > 1)
            {

                Vector2 Total = Vector2.zero;
                foreach (GameObject target in Targets)
                {
                    Total.x += target.transform.position.x;
                    // Total.y holds world z: targets at x 0 and 4, z 2 and 6 put the camera at x
                    // 2, z 4.
                    Total.y += target.transform.position.z;
                }
                Total.x /= Targets.Count;
                Total.y /= Targets.Count;


                // A Lerp factor of 1 returns the end point, so the camera snaps there each frame.
                gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(Total.x, gameObject.transform.position.y, Total.y), 1 * 1.0f);
            }
            else
            {

                gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(Targets[0].transform.position.x, gameObject.transform.position.y, Targets[0].transform.position.z), 1 * 1.0f);
            }
        }
    }
}
