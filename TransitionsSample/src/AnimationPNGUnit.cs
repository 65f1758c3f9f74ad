using System.Drawing;

namespace TransitionsSample
{
    /// <summary>
    /// One sprite of an animation: its picture, where it is (ix, fy measured up from the bottom
    /// edge, iy counting the paints), how far it rises per paint, and its swinging tilt.
    /// </summary>
    public class AnimationPNGUnit
    {
        public Image imageAnimation;
        public int ix;
        public int iy;
        public int iangle;
        public float fy;
        public float f_y_step;
        public bool b_angle_diminishing;
    }
}
