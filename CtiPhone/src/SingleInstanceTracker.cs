using System;
using System.Threading;

using TorvoTix.UdpEvent;

namespace CtiPhone
{
  /// <summary>
  /// Utility class that protects against multiple invokations of a Windows Forms Application.
  /// To utilize, construct an instance of this class with the name being a unique application mutex string.  
  /// If the property IsFirstInstance is false, then this is not the first instance of this application.  The
  /// consuming application should display an error accordingly and exit.
  /// Reference http://stackoverflow.com/questions/184084/how-to-force-c-sharp-net-app-to-run-only-one-instance-in-windows
  /// </summary>
  public class SingleInstanceTracker : IDisposable
  {
    private bool disposed;
    private Mutex singleInstanceMutex;
    private bool isFirstInstance;

    public SingleInstanceTracker(string name)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name", "name cannot be null or empty.");
      }

      // An abandoned mutex counts as acquired; any other exception is swallowed, which leaves IsFirstInstance false.
      try
      {
        // Asks for initial ownership; isFirstInstance is true only when this call created the
        // mutex, and only then is it owned.
        singleInstanceMutex = new Mutex(true, name, out isFirstInstance);
        if (!isFirstInstance)
        {
          LogUtil.Log("SingleInstanceTracker:  Wait for first instance");
          // Waits up to 5 seconds for an earlier copy to release the mutex; on success this
          // process owns it and counts as first.
          if (singleInstanceMutex.WaitOne(5000, false))
          {
            LogUtil.Log("SingleInstanceTracker:  Reset as first intance");
            isFirstInstance = true;
          }
        }
      }
      catch (AbandonedMutexException)
      {
        isFirstInstance = true;
      }
      catch
      {
      }
    }

    ~SingleInstanceTracker()
    {
      Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing)
        {
          if (singleInstanceMutex != null)
          {
            if (isFirstInstance) singleInstanceMutex.ReleaseMutex();
            singleInstanceMutex.Close();
            singleInstanceMutex = null;
          }
        }
        // Set once, so repeated Dispose calls do nothing.
        disposed = true;
      }
    }

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    public bool IsFirstInstance
    {
      get { return isFirstInstance; }
    }
  }
}
