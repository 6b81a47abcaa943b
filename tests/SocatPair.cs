using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UpsControl.Tests
{
    /// <summary>
    /// A socat pseudo-terminal pair: what is written to one end is read at the other.
    /// Device is the stand-in's end, App the end of the code under test.
    /// </summary>
    public sealed class SocatPair : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "socat-" + Guid.NewGuid().ToString("N"));
        private Process socat;

        public string Device => Path.Combine(this.dir, "ups");
        public string App => Path.Combine(this.dir, "app");

        public static SocatPair Start()
        {
            SocatPair pair = new SocatPair();
            Directory.CreateDirectory(pair.dir);
            pair.socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={pair.Device} pty,raw,echo=0,link={pair.App}"));
            for (int i = 0; i < 50 && !(File.Exists(pair.Device) && File.Exists(pair.App)); i++)
            {
                Thread.Sleep(100);
            }
            if (!File.Exists(pair.App))
            {
                pair.Dispose();
                throw new InvalidOperationException("socat made no pty pair");
            }
            return pair;
        }

        public void Dispose()
        {
            this.socat.Kill();
            this.socat.WaitForExit();
            Directory.Delete(this.dir, true);
        }
    }
}
