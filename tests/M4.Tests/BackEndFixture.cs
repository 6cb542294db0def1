/*
 * Runs a private BackEnd process for the tests of the "BackEnd" collection and points the client's
 * settings at it. The constructor finds the build output from the solution root and copies it to a
 * new temporary folder. It then reserves two loopback ports, starts the process, rewrites the
 * settings and waits for the HTTP side to answer. Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace M4.Tests
{
    /// Starts a private copy of stubs/BackEnd on free loopback ports and points the client's settings at it.
    public sealed class BackEndFixture : IDisposable
    {
        private readonly Process process;

        public BackEndFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Needs M4.sln in some parent folder. Without it the walk reaches the drive root,
            // GetDirectoryName gives null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "M4.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            string source = Path.Combine(root, "stubs", "BackEnd", "bin", "Debug", "net48");
            string copy = Path.Combine(Path.GetTempPath(), "m4-backend-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(copy, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            this.HttpPort = FreePort();
            this.OrderPort = FreePort();
            string exe = Path.Combine(copy, "BackEnd.exe");
            // Mono.Runtime exists only under Mono, where the exe is passed quoted to the mono
            // launcher. The arguments that follow are the HTTP port and then the order port.
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : string.Empty) + this.HttpPort + " " + this.OrderPort);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = copy;
            this.process = Process.Start(info);
            this.process.BeginOutputReadLine();
            M4.Properties.Settings.Default["BackEndUrl"] = "http://127.0.0.1:" + this.HttpPort + "/";
            M4.Properties.Settings.Default["ServerHost"] = "127.0.0.1";
            M4.Properties.Settings.Default["ServerPort"] = this.OrderPort;
            // Polls /quotes up to 100 times, 100 ms apart, which is about ten seconds. Only a
            // WebException counts as not ready yet. If no try succeeds, the constructor still
            // returns and the tests fail later on their own five-second waits.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadString("http://127.0.0.1:" + this.HttpPort + "/quotes");
                    }
                    return;
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public int HttpPort { get; private set; }

        public int OrderPort { get; private set; }

        private static int FreePort()
        {
            // Port 0 makes the OS pick a free port, and Stop releases it again so BackEnd can bind
            // it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            this.process.Kill();
            this.process.WaitForExit();
        }
    }

    /// <summary>
    /// xUnit makes one BackEndFixture for all classes marked [Collection("BackEnd")] and runs those
    /// classes one after another, so they share one server and its accounts.
    /// </summary>
    [CollectionDefinition("BackEnd")]
    public class BackEndCollection : ICollectionFixture<BackEndFixture>
    {
    }
}
