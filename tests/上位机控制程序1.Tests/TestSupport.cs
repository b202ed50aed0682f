using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Xunit;

// The program keeps its state in static fields (UDP, Uesr, Configs, ...): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace 上位机控制程序1.Tests
{
    /// <summary>Test-side helpers: bytes as the device sends them, a device on 127.0.0.1, temp folders, static state.</summary>
    static class T
    {
        /// <summary>A fixed-length ANSI field (device names, MACs) as the device sends it.</summary>
        public static byte[] Field(string s, int n)
        {
            byte[] b = new byte[n];
            byte[] x = Encoding.Default.GetBytes(s);
            // Zero-filled and cut to n bytes, so Field("AB", 4) gives 'A', 'B', 0, 0, and a longer
            // string loses its tail.
            Array.Copy(x, b, Math.Min(n, x.Length));
            return b;
        }

        public static byte[] Concat(params byte[][] parts)
        {
            var ms = new MemoryStream();
            foreach (var p in parts) ms.Write(p, 0, p.Length);
            return ms.ToArray();
        }

        /// <summary>A UDP socket on 127.0.0.1 that plays the DSP device.</summary>
        public static UdpClient Device(int port = 0)
        {
            // Port 0 lets the OS pick a free port; read it back from Client.LocalEndPoint.
            var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            // A Receive that gets nothing throws a SocketException after 3 s instead of hanging
            // the test run.
            u.Client.ReceiveTimeout = 3000;
            return u;
        }

        public static byte[] Receive(UdpClient u)
        {
            IPEndPoint from = null;
            return u.Receive(ref from);
        }

        public static object GetStatic(Type t, string name)
        {
            // An unknown field name makes GetField return null, so this throws
            // NullReferenceException.
            return t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        public static void SetStatic(Type t, string name, object value)
        {
            t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        /// <summary>Waits (bounded) until the condition holds.</summary>
        public static bool WaitFor(Func<bool> cond, int ms = 5000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(ms);
            while (!cond())
            {
                // The condition is always tried at least once, even with ms of zero.
                if (DateTime.UtcNow > until) return false;
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }
    }

    /// <summary>The program writes its data files into Environment.CurrentDirectory: point it at a temp folder.</summary>
    sealed class TempCwd : IDisposable
    {
        private readonly string old;
        public readonly string Dir;

        public TempCwd()
        {
            old = Environment.CurrentDirectory;
            Dir = Path.Combine(Path.GetTempPath(), "dsp-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public string File(string name) { return Path.Combine(Dir, name); }

        public void Dispose()
        {
            // Leave the folder before deleting it, since Windows will not delete a process's
            // current directory.
            Environment.CurrentDirectory = old;
            // A file still held open leaves the folder behind rather than failing the test.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
