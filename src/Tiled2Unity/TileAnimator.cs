/*
 * Shows a tile mesh during one time window of a looping animation. A timer wraps at
 * TotalAnimationTime, and the MeshRenderer is enabled only while the timer is in [StartTime,
 * StartTime + Duration).
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class TileAnimator : MonoBehaviour
    {
        public float StartTime = -1;
        public float Duration = -1;
        public float TotalAnimationTime = -1;

        float timer;

        void Start()
        {
            timer = 0;
        }

        void Update()
        {
            timer += Time.deltaTime;
            // Subtracting in a loop keeps the timer inside the cycle even after a long frame.
            while(timer > TotalAnimationTime)
            {
                timer -= TotalAnimationTime;
            }

            MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
            bool alreadyVisible = renderer.enabled;

            // With a cycle of 1, StartTime 0.25 and Duration 0.25, the renderer is shown at 0.3
            // and hidden at 0.6.
            if (timer >= StartTime && timer < (StartTime + Duration))
            {
                if (!alreadyVisible)
                {
                    renderer.enabled = true;
                }
            }
            else
            {
                if (alreadyVisible)
                {
                    renderer.enabled = false;
                }
            }
        }
    }
}
