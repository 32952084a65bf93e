/*
 * Sends the player to scene 4 as a loss, after a two-second fade, when the player enters this
 * trigger.
 */
using UnityEngine;

public class LoseCondition : MonoBehaviour
{
    public GameOverPlayer gameOver;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == GlobalVariables.TAG_PLAYER)
        {
            gameOver.LoadLevel(4, 2f, true);
        }
    }
}
