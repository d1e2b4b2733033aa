using UnityEngine;

namespace Tiled2Unity
{
    // Assigned to an Overlay (sub mesh) to turn it on or off at a specific time of some animation
    public class TileAnimator : MonoBehaviour
    {
        float timer = 0;

        // StartTime controls when the mesh or rendered just be ENABLED  (ex: 0)
        // Duration controls how long the mesh is rendered                (ex: 2s)
        // TotalAnimationTime controls how long the entire animation is   (ex: 3s)
        public float StartTime = -1;
        public float Duration = -1;
        public float TotalAnimationTime = -1;

        // Use this for initialization
        void Start()
        {
            this.timer = 0;
        }

        // Update is called once per frame
        void Update()
        {
            this.timer += Time.deltaTime;

            // Wraps the timer into one cycle, even after a frame longer than a whole cycle.
            // TotalAnimationTime must be positive; with 0 or the default -1 this loop never exits.
            while (this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }

            MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();
            bool enabled = renderer.enabled;

            // Example: StartTime 0, Duration 2, TotalAnimationTime 3 renders during [0, 2) and
            // hides during [2, 3].
            if (this.timer >= this.StartTime && this.timer < this.StartTime + this.Duration)
            {
                // Inside try bounds, should be enabled
                if (!enabled)
                {
                    renderer.enabled = true;
                }
            }
            else
            {
                if (enabled)
                {
                    renderer.enabled = false;
                }
            }
        }
    }
}
