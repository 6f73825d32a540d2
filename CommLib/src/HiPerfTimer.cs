using System.Diagnostics;

namespace CommLib
{
    /// <summary>
    /// Measures the time between Start and Stop with the high resolution counter.
    /// </summary>
    public class HiPerfTimer
    {
        private readonly Stopwatch stopwatch = new Stopwatch();

        public void Start()
        {
            stopwatch.Restart();
        }

        public void Stop()
        {
            stopwatch.Stop();
        }
    }
}
