/*
 * Holds static values shared across scenes. These are a PlayerPrefs key, the player tag, item
 * flags set by pickups, and lazily cached Animator parameter hashes. It also declares a
 * follow-mode enum and a serializable settings struct.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour
{
    public static string PLAYER_PREF_COLLECTABLES = "Collectables";
    public static string TAG_PLAYER = "Player";
    /// <summary>
    /// These static flags persist across scene loads, so the results screen can count what was
    /// picked up during the level.
    /// </summary>
    public static bool item1, item2, item3, item4, item5, InventoryOpened;
    public static int HASH_ID_DIRECTION
    {
        get
        {
            // Zero marks the hash as not yet computed, so StringToHash runs on first access and
            // the result is reused afterwards.
            if (hashID_Direction == 0)
            {
                hashID_Direction = Animator.StringToHash("Direction");
            }
            return hashID_Direction;
        }
    }
    public static int HASH_ID_TRIGGER_COLLECTABLE
    {
        get
        {
            if (hashID_TriggerCollectable == 0)
            {
                hashID_TriggerCollectable = Animator.StringToHash("Collected");
            }
            return hashID_TriggerCollectable;
        }
    }

    private static int hashID_Direction;
    private static int hashID_TriggerCollectable;
}

public enum FollowType
{
    follow,
    flee,
    ambush,
    flee_ambush
}

[System.Serializable]
public struct FollowBehave
{
    public FollowType _followType;

    public bool useDistanceTreshold;
    public bool useInvertedTreshold;
    public float distanceTreshold;
    public float maxSpeed;
}
