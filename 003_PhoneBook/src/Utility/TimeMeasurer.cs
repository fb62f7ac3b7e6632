/*
 * Starts a stopwatch on creation and stops it on Dispose, so a using block brackets the measured
 * code; Dispose then runs the optional callback, or else the empty OnDispose hook.
 */
using System;
using System.Diagnostics;

namespace Utility
{
    public class TimeMeasurer : IDisposable
    {
        private readonly Stopwatch sw;
        private readonly string name;
        private readonly Action action;

        private TimeMeasurer(string name, Action action)
        {
            this.name = name;
            this.action = action;

            sw = Stopwatch.StartNew();
        }

        private void OnDispose()
        {
        }

        public static TimeMeasurer Start(string name)
        {
            return new TimeMeasurer(name, null);
        }
        public static TimeMeasurer Start(string name, Action action)
        {
            return new TimeMeasurer(name, action);
        }

        public void Dispose()
        {
            sw.Stop();
            // The name and elapsed time stay in private fields, and the callback receives no
            // arguments.
            if (action != null)
            {
                action(); //вызвать делегат
            }
            else
            {
                OnDispose();
            }
        }
    }
}
