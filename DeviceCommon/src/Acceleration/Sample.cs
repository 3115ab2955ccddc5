namespace Acceleration
{
    /// <summary>
    /// One accelerometer sample: three axis values, in the order they were given.
    /// </summary>
    public class Sample
    {
        private readonly double[] values;

        /// <summary>
        /// A sample of zeros.
        /// </summary>
        public Sample()
        {
            values = new double[3];
        }

        /// <summary>
        /// Keeps its own copy, since callers reuse one array for every sample.
        /// </summary>
        public Sample(double[] values)
        {
            this.values = (double[])values.Clone();
        }

        public double this[int index]
        {
            get { return values[index]; }
        }
    }
}
