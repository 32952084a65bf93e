/*
 * Counts story pickups among its children and updates a "Collected" label. It loads scene 5 as a
 * win once every child Collectable has reported.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCollectedHandler : MonoBehaviour
{
    public Text textUI;
    private Collectable[] myCollectables;
    private int collected;
    public GameOverPlayer gameOver;

    private void Start()
    {
        myCollectables = GetComponentsInChildren<Collectable>();

        foreach (Collectable collectable in myCollectables)
        {
            collectable.onCollected += UpdateCollected;
        }

        // Starting at -1 lets the first call both increment to 0 and draw the initial label.
        collected = -1;
        UpdateCollected();
    }

    private void UpdateCollected()
    {
        collected++;
        textUI.text = "Collected: " + collected + " / " + myCollectables.Length;
        // With no child Collectables, the count already matches at start and the win scene loads
        // immediately.
        if (collected == myCollectables.Length)
        {
            gameOver.LoadLevel(5, 2.0f, false, false);
        }
    }
}
