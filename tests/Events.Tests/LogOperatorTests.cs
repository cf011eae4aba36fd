/*
 * Checks that disposing one LogOperator does not stop a later one from writing. Both messages
 * carry a fresh GUID tag, so text left by earlier runs cannot match. The log file's path is read
 * by reflection from LogWriter's private static logFileName field.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using LogLibrary;
using Xunit;

// LogLibrary: every LogOperator writes through one shared background loop.
public class LogOperatorTests
{
    // Disposing one module's logger flushes what it queued and leaves the loop to the others.
    [Fact]
    public void ALoggerKeepsWritingAfterAnotherIsDisposed()
    {
        string tag = Guid.NewGuid().ToString("N");
        LogOperator first = new LogOperator(Caller.Application);
        first.Error("first " + tag);
        first.Dispose();
        new LogOperator(Caller.Application).Error("second " + tag);

        FieldInfo name = typeof(LogOperator).Assembly.GetType("LogLibrary.LogWriter").GetField("logFileName", BindingFlags.NonPublic | BindingFlags.Static);
        string text = string.Empty;
        // Writing happens on the background loop, so the file is polled up to 100 times at 50 ms
        // (about five seconds). Polling stops early once the second message shows up.
        for (int i = 0; i < 100 && !text.Contains("second " + tag); i++)
        {
            Thread.Sleep(50);
            string file = (string)name.GetValue(null);
            // The null check skips polls made before a file name is set. FileShare.ReadWrite lets
            // the read open the file while the writer still holds it.
            if (file != null && File.Exists(file))
                using (StreamReader r = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    text = r.ReadToEnd();
        }
        Assert.Contains("first " + tag, text);
        Assert.Contains("second " + tag, text);
    }
}
