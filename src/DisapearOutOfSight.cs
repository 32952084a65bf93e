/*
 * Deactivates its GameObject once Unity reports that its renderer is no longer visible to any
 * camera.
 */
using UnityEngine;

public class DisapearOutOfSight : MonoBehaviour
{
    public void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }
}
