/*
 * Restarts a server program. A named mutex lets only one instance do the work at a time; the
 * holder kills every running process with the server's name, waits for each to exit, then starts
 * the executable under the common program files folder. If another instance already holds the
 * mutex, nothing is killed or started. Start failures are shown in a message box instead of being
 * thrown.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace RemoteObjectServerReStart
{
    class RemoteObjectServerReStart
    {
        [STAThread]
        static void Main(string[] args)
        {
            string strMutexName = string.Format("{0}", "CygnusRemoteObjectServerReStartApplication");
            Mutex CygnusRemoteObjectServerReStart = new Mutex(false, strMutexName);
            // A zero timeout tests the mutex without blocking; false means another instance owns
            // it, so this run does nothing.
            if( CygnusRemoteObjectServerReStart.WaitOne(0, false) != true ){
            }
            else{

                // 既に実行されているRemoteObjectServer.exeを終了させる。
                string strRemoteObjectServerProcName = string.Format("{0}", "RemoteObjectServer");
                // The process name is matched without the .exe extension.
                Process[] RemoteObjectServerProc = Process.GetProcessesByName(strRemoteObjectServerProcName);
                int index = RemoteObjectServerProc.Length;
                // Walks from the last index down to zero; an empty array skips the loop.
                while (index > 0)
                {
                    index--;
                    // A process that has already exited, or can't be stopped, throws; the error is
                    // ignored so the remaining processes are still handled.
                    try
                    {
                        RemoteObjectServerProc[index].Kill();
                        // Waiting for exit makes sure the old server is gone before the new one is
                        // started.
                        RemoteObjectServerProc[index].WaitForExit();
                    }
                    catch
                    {
                    }
                }

                // RemoteObjectServer.exeを起動する。
                string strCommonPath = Environment.GetEnvironmentVariable("CommonProgramFiles");
                string strRemoteObjectServerPathFirst = @"\CALTETIX-i\CygnusClientApiLIB\BIN";  // 親フォルダ
                string strRemoteObjectServerPathEnds = @"\RemoteObjectServer.exe";  // 最終対象のファイル名
                // If CommonProgramFiles is unset, Concat treats the null as empty, so the path
                // begins with the backslash.
                string strRemoteObjectServerPath = string.Concat(strCommonPath, 
                                                                    strRemoteObjectServerPathFirst,
                                                                    strRemoteObjectServerPathEnds);
                
                try
                {
                    Process.Start(strRemoteObjectServerPath);
                }
                catch (System.IO.FileNotFoundException ex)
                {
                    MessageBox.Show("File Not Found Exception: " + ex.ToString(), // Message
                                    "RemoteObjectServer process start result", // Caption
                                    MessageBoxButtons.OK );
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), // Message
                                    "RemoteObjectServer process start result", // Caption
                                    MessageBoxButtons.OK );
                }

                // The mutex is released only on the branch that acquired it, since releasing an
                // unowned mutex throws.
                CygnusRemoteObjectServerReStart.ReleaseMutex();

            }
            // Close runs on both branches to free the handle.
            CygnusRemoteObjectServerReStart.Close();
        }
    }
}
