/*
 * Plain record of one capture: two int fields and four double readings.
 */
namespace PDC
{
    public class Capture
    {
        public int Sample;
        public int Time;
        public double ActivityKmGy;
        public double AKmGyMin;
        public double DapGym2;
        public double DAPuGym2Min;
    }
}
