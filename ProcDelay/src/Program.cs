/*
 * Reads key=value arguments, optionally waits for a running process to exit or for a fixed delay,
 * then starts an executable after an optional extra delay and can wait for it to finish. All the
 * work happens in Main. Parsing fills local settings, the first wait phase can set args_error, and
 * the launch only happens if no error was recorded. Each wait polls once a second, and all of them
 * except the post-delay can be cut short by a key press. Any error ends with a prompt that blocks
 * until a key is pressed.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace ProcDelay
{
    class Program
    {
        static void Main(string[] args)
        {
            // Collects parse failures, a process that has not exited after the wait, and any
            // caught exception; when set at the end, the program pauses for a key before exiting.
            bool args_error = false;
            try
            {
                // echo command line arguments
                for (int a = 0; a < args.Length; a++)
                {
                    Console.WriteLine("Arg[{0}] = [{1}]", a, args[a]);
                }

                string exe = string.Empty;
                string exeargs = string.Empty;
                string pid_text = string.Empty;
                int pid_num = -1;
                int predelay = 0;
                int postdelay = 0;
                bool wait = false;

                // Arguments match by case-insensitive prefix, and anything unrecognised is
                // ignored. The value is everything after the first '=', so "exeargs=-a=1" gives
                // "-a=1". A repeated key keeps its last value.
                int pos = 0;
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i].ToLower().StartsWith("exe="))
                    {
                        pos = args[i].IndexOf('=') + 1;
                        exe = args[i].Substring(pos);
                        continue;
                    }
                    if (args[i].ToLower().StartsWith("exeargs="))
                    {
                        pos = args[i].IndexOf('=') + 1;
                        exeargs = args[i].Substring(pos);
                        continue;
                    }
                    if (args[i].ToLower().StartsWith("pid="))
                    {
                        pos = args[i].IndexOf('=') + 1;
                        pid_text = args[i].Substring(pos);
                        if (!int.TryParse(pid_text, out pid_num))
                        {
                            args_error = true;
                            continue;
                        }
                        // Giving a pid resets predelay to 30, so order matters: "predelay=10
                        // pid=42" ends with 30, while "pid=42 predelay=10" ends with 10.
                        if (pid_num >= 0)
                            predelay = 30;
                        continue;
                    }
                    if (args[i].ToLower().StartsWith("predelay="))
                    {
                        pos = args[i].IndexOf('=') + 1;
                        if (!int.TryParse(args[i].Substring(pos), out predelay))
                        {
                            args_error = true;
                            continue;
                        }
                        // Only the upper bound is capped. A negative value passes through, and -1
                        // together with a pid selects the unbounded wait below.
                        if (predelay > 90)
                            predelay = 90;
                        continue;
                    }
                    if (args[i].ToLower().StartsWith("postdelay="))
                    {
                        pos = args[i].IndexOf('=') + 1;
                        if (!int.TryParse(args[i].Substring(pos), out postdelay))
                        {
                            args_error = true;
                            continue;
                        }
                        if (postdelay > 90)
                            postdelay = 90;
                        continue;
                    }
                    if (args[i].ToLower().StartsWith("wait="))
                    {
                        pos = args[i].IndexOf('=') + 1;
                        try
                        {
                            // Convert.ToBoolean accepts "true" or "false" in any case and throws
                            // FormatException for anything else, which is recorded as an argument
                            // error.
                            wait = Convert.ToBoolean(args[i].Substring(pos));
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            args_error = true;
                        }
                        continue;
                    }
                }

                if (!args_error)
                {
                    // Counts elapsed one-second polls for the wait phases and is reset before the
                    // post-delay.
                    int t = 0;

                    // monitor and wait for a process to exit
                    if (pid_num >= 0)
                    {
                        // GetProcessById throws if no process has that id. Catching it leaves this
                        // null, so the wait is skipped and the launch still goes ahead.
                        Process processToMonitor = null;
                        try
                        {
                            processToMonitor = Process.GetProcessById(pid_num);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("ProcDelay: " + ex.Message);
                        }
                        if (processToMonitor != null)
                        {
                            Console.WriteLine("waiting for process " + pid_text + " to exit.");
                            Console.WriteLine("hit any key to abort.");
                            // Runs only when predelay is -1 and waits with no time limit.
                            // Afterwards the bounded loop is skipped because t < -1 is false.
                            while (predelay == -1 && !processToMonitor.HasExited && !Console.KeyAvailable)
                            {
                                Thread.Sleep(1000);
                                Console.Write(".");
                            }
                            // Bounded wait. For example, with predelay 30 and a process that exits
                            // during the twelfth poll, t ends at 12 and is reported as the seconds
                            // taken.
                            while (!processToMonitor.HasExited && t < predelay && !Console.KeyAvailable)
                            {
                                Thread.Sleep(1000);
                                Console.Write(".");
                                t++;
                            }
                            Console.WriteLine();
                            // Reads the pending key so it is not left buffered, where it would
                            // immediately satisfy later KeyAvailable checks such as the wait for
                            // the launched process.
                            if (Console.KeyAvailable)
                                Console.ReadKey();
                            Console.WriteLine();
                            // Still running after a timeout or key abort counts as an error, and
                            // that prevents the launch.
                            if (processToMonitor.HasExited != true)
                            {
                                args_error = true;
                                Console.WriteLine(predelay.ToString() + " second timeout waiting for process " + pid_text + " to exit.");
                            }
                            else
                            {
                                Console.WriteLine("process " + pid_text + " took " + t.ToString() + " seconds to exit.");
                            }
                        }
                    }
                    else
                    {
                        // Without a pid, predelay is a plain countdown that a key can end early;
                        // zero or negative values skip it.
                        if (predelay > 0)
                        {
                            Console.WriteLine("hit any key to stop waiting and continue...");
                            while (t < predelay && !Console.KeyAvailable)
                            {
                                Thread.Sleep(1000);
                                t++;
                            }
                            if (Console.KeyAvailable)
                                Console.ReadKey();
                            Console.WriteLine("continuing...");
                        }
                    }

                    if (!args_error)
                    {
                        // Unlike the other waits, this countdown does not check for a key press.
                        if (postdelay > 0)
                        {
                            Console.WriteLine("waiting " + postdelay.ToString() + " seconds before launching " + exe);
                            t = 0;
                            while (t < postdelay)
                            {
                                Thread.Sleep(1000);
                                Console.Write(".");
                                t++;
                            }
                        }

                        // If exe was never given, FileName stays empty, Start throws, and the
                        // outer handler reports the error prompt.
                        ProcessStartInfo startinfo = new ProcessStartInfo();
                        startinfo.FileName = exe;
                        startinfo.Arguments = exeargs;
                        Process p = new Process();
                        p.StartInfo = startinfo;
                        // Start returns false when no new process resource was started, which is
                        // reported here without setting args_error.
                        if (p.Start())
                        {
                            Console.WriteLine("Launched " + exe + " with PID = " + p.Id.ToString());
                            if (wait)
                            {
                                Console.WriteLine("waiting for " + exe + " to exit. Hit any key to abort.");
                                // Aborting with a key only stops waiting; the launched process
                                // keeps running.
                                while (!p.HasExited && !Console.KeyAvailable)
                                {
                                    Thread.Sleep(1000);
                                    Console.Write(".");
                                }
                                Console.WriteLine();
                                if (Console.KeyAvailable)
                                    Console.ReadKey();
                            }
                        }
                        else
                        {
                            Console.WriteLine("Unable to start " + exe);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Routes any unexpected failure, including a failed launch, to the error prompt
                // below.
                Console.WriteLine("ProcDelay Error: " + ex.Message);
                args_error = true;
            }
            if (args_error)
            {
                Console.WriteLine("Input error.");
                Console.WriteLine("hit any key to exit...");
                // Blocks so the messages stay visible until the user responds.
                Console.ReadKey();
            }
        }
    }
}
