/*
 * When the player leaves this trigger, deactivates this object and activates the referenced sayona
 * object.
 */
using UnityEngine;

public class TownHide : MonoBehaviour
{
    public GameObject sayona;
    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == GlobalVariables.TAG_PLAYER) {
            this.gameObject.SetActive(false);
            sayona.SetActive(true);
        }
    }
}
