// Stand-in for the GraphLib plotting library, which no package registry serves.
// Only what the program uses: a data source of samples with x and y.
namespace GraphLib
{
    public class cPoint
    {
        public float x;
        public float y;
    }

    public class DataSource
    {
        private cPoint[] samples = new cPoint[0];
        public bool AutoScaleX { get; set; }
        public cPoint[] Samples => samples;

        public int Length
        {
            get { return samples.Length; }
            set
            {
                samples = new cPoint[value];
                for (int i = 0; i < value; i++) samples[i] = new cPoint();
            }
        }
    }

    namespace Views { }
}
