/*
 * Admits one caller per delay window: a successful acquire closes a manual-reset event, and a
 * delayed task reopens it. Block and Open set the state by hand.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

internal class TimedGate
{
  private ManualResetEvent gate;
  private int releaseDelay;

  public TimedGate(int delay)
  {
    gate = new ManualResetEvent(true);
    releaseDelay = delay;
  }

  public bool TryAcquire(int timeout)
  {
    try
    {
      // The lock stops two waiters from both seeing the open event before Reset runs.
      lock (gate)
      {
        if (gate.WaitOne(timeout))
        {
          gate.Reset();
          Task.Delay(releaseDelay).ContinueWith(new Action<Task>(this.Release));
          return true;
        }
      }
      return false;
    }
    catch
    {
    }
    return true;
  }

  public void Block()
  {
    gate.Reset();
  }

  public void Open()
  {
    gate.Set();
  }

  public bool IsOpen()
  {
    // A zero timeout only tests the signal and does not wait.
    return gate.WaitOne(0);
  }

  private void Release(Task task)
  {
    gate.Set();
  }
}
