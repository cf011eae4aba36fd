/*
 * Test helper that finds the solution root by walking up from the test assembly's folder until
 * CtiSuite.sln appears. It launches built programs from that root's bin folder with standard input
 * and output redirected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

// Locates the repository's bin/ folder and runs the programs built there under Mono.
static class Paths
{
    public static string Root
    {
        get
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "CtiSuite.sln"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }
    }

    public static string Bin => Path.Combine(Root, "bin");

    /// <summary>
    /// Port 0 lets the OS pick a free loopback port. The listener is stopped before returning, so
    /// the port is only likely, not certain, to be free when a caller uses it.
    /// </summary>
    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public static Process StartProgram(string exe, string args, params (string, string)[] env)
    {
        // The program path is quoted so spaces in it survive; args are appended as given.
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + args)
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        foreach (var (k, v) in env) psi.EnvironmentVariables[k] = v;
        return Process.Start(psi);
    }
}
