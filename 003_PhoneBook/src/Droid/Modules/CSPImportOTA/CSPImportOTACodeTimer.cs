using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace PhoneBook.Droid.Modules.CSPImportOTA;

/// <summary>
/// Counts down the lifetime of the one-time import code once a second: TimerTick on every second,
/// TimeIsOut once when no time is left.
/// </summary>
public class CSPImportOTACodeTimer
{
    private readonly int lifetimeSeconds;
    private readonly Timer timer = new Timer(1000);
    private DateTime endTime = DateTime.MinValue;

    public CSPImportOTACodeTimer(int lifetimeSeconds)
    {
        this.lifetimeSeconds = lifetimeSeconds;
        timer.Elapsed += Timer_Elapsed;
    }

    public event ElapsedEventHandler TimerTick;

    public event EventHandler TimeIsOut;

    private TimeSpan Remaining => endTime > DateTime.UtcNow ? endTime - DateTime.UtcNow : TimeSpan.Zero;

    public bool IsElapsed => Remaining == TimeSpan.Zero;

    /// <summary>
    /// The time left as minutes and seconds.
    /// </summary>
    public string ElapsedTimeText => Remaining.ToString(@"mm\:ss");

    public void StartTimer()
    {
        endTime = DateTime.UtcNow.AddSeconds(lifetimeSeconds);
        timer.Start();
    }

    public void StopTimer()
    {
        timer.Stop();
        endTime = DateTime.MinValue;
    }

    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        if (IsElapsed)
        {
            timer.Stop();
            TimeIsOut?.Invoke(this, EventArgs.Empty);
            return;
        }
        TimerTick?.Invoke(this, e);
    }
}
