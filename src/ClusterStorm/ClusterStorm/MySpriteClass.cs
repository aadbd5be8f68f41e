/*
 * Plain sprite record: float position and velocity, integer size and state fields, no behavior.
 */
namespace ClusterStorm
{
    public class MySpriteClass
    {
        public float x, y;
        public float vx, vy;
        public int width, height;
        public int type;
        public int status;
        public int frame, timer, powerup, effect;
    }
}
