/*
 * Moves the camera after the player once their planar distance drifts more than range away from
 * the distance measured at Start, steering with the follow behaviours on each physics step.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField] private Transform currentPlayerPosition;

    [SerializeField] private FollowBehave[] behaves;

    private float initialDistance;
    private Vector3 target;
    private bool goToTarget;
    [SerializeField] private float range = 1;

    void Start()
    {
        initialDistance = Mathf.Abs(Vector2.Distance(transform.position, currentPlayerPosition.position));
    }

    // Update is called once per frame
    void Update()
    {
        // With a start distance of 0 and range 1, a player 1.5 units away gives 1.5, which is over
        // range, so the camera starts moving.
        float distance = Mathf.Abs(Vector2.Distance(transform.position, currentPlayerPosition.position) - initialDistance);
        if (distance > range)
        {
            // The camera keeps its own z, so only x and y chase the player.
            target = new Vector3(currentPlayerPosition.position.x, currentPlayerPosition.position.y, transform.position.z);
            goToTarget = true;
        }
        else { goToTarget = false; }
    }
    private void FixedUpdate()
    {

        if (goToTarget)
        {
            for (int i = 0; i < behaves.Length; i++)
            {
                FollowBehaviours.Behave(gameObject, target, behaves[i]);
            }
        }
    }
}
