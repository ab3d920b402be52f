/*
 * Derives percentages and rates from two samples of raw performance counters, each sample being a
 * counter value with a timestamp. The three double-returning methods return 0 when the earlier
 * timestamp is 0 and clamp negative results to 0. Every method swallows exceptions and returns the
 * value computed so far, which starts at 0.
 */
namespace Prisarex.AstronomyV2.WMI
{
    /// <summary>
    /// Implementation of MSDN Performance Algorithms
    /// </summary>
    public class MSPerformanceAlgorithms
    {
        /// <summary>
        /// Gives the share of elapsed time spent in the counted state as a percentage, divided
        /// across processors. With n1=1,000,000, n2=3,000,000 and timestamps 10,000,000 and
        /// 20,000,000, the share is 0.2*100=20, and processorCount 2 yields 10.
        /// </summary>
        public static double CalculatePerf100NsecTimer(long n2, ulong d2, long n1, ulong d1, int processorCount)
        {
            double result = 0;

            try
            {
                if (d1 > 0)
                {
                    double n = (n2 - n1);
                    double d = (d2 - d1);
                    double val = ((n) / (d)) * 100;
                    result = val / processorCount;
                    result = result >= 0 ? result : 0;
                }
                else
                    result = 0;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// The inverse form subtracts the counted share from 1, so n=9,000,000 over d=10,000,000
        /// gives (1-0.9)*100=10.
        /// </summary>
        public static double CalculatePerf100NsecTimerInv(long n2, ulong d2, long n1, ulong d1)
        {
            double result = 0;

            try
            {
                if (d1 > 0)
                {
                    double n = (n2 - n1);
                    double d = (d2 - d1);
                    result = (1 - ((n) / (d))) * 100;
                    result = result >= 0 ? result : 0;
                }
                else
                    result = 0;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Gives counts per second: dividing the timestamp delta by freq turns it into seconds, so
        /// n=5,000 over d=20,000,000 with freq 10,000,000 is 5,000/2 = 2,500.
        /// </summary>
        public static double CalculatePerfCounter(long n2, ulong d2, long n1, ulong d1, long freq)
        {
            double result = 0;

            try
            {
                if (d1 > 0)
                {
                    double n = n2 - n1;
                    double d = d2 - d1;
                    result = (n) / (d / freq);
                    result = result >= 0 ? result : 0;
                }
                else
                    result = 0;
            }
            catch
            { }
            return result;
        }

        /// <summary>
        /// Returns time in sec.
        /// </summary>
        public static ulong CalculatePerfElapsedTime(ulong now, ulong n, ulong freq)
        {
            ulong result = 0;

            try
            {
                // Integer division truncates: (50,000,000-15,000,000)/10,000,000 gives 3, not 3.5.
                // A freq of 0 throws DivideByZeroException, which is caught, so the result stays
                // 0.
                result = (now - n) / freq;
            }
            catch
            { }
            return result;
        }
    }
}
