using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MPlayer_FormVer.DataProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// The program's main window, made as Program.Main makes it (new MainForm(null), Application.Run),
    /// on a UI thread of its own; the tests reach it through Ui().
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public MainForm Form { get; private set; }

        public AppFixture()
        {
            var shown = new ManualResetEvent(false);
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    Application.EnableVisualStyles();
                    Form = new MainForm(null);
                    Form.Shown += (s, e) => shown.Set();
                    Application.Run(Form);
                }
                catch (Exception ex)
                {
                    error = ex;
                    shown.Set();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(shown.WaitOne(60000), "the main window did not come up");
            if (error != null) throw new Exception("the main window failed", error);
            UseDirectShowEngine();
        }

        // DSP picks its engine by DirectShowLib-2005.dll beside Application.StartupPath, which in the test host
        // is the SDK's testhost folder: it built the Quartz engine, whose COM graph aborts Mono. Give it DSNP.
        void UseDirectShowEngine()
        {
            var dsp = Get<DSP>("dsPlayer", Get<VideoPlayer>("player"));
            Ui(() =>
            {
                var f = typeof(DSP).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).ToDictionary(x => x.Name);
                if (f["qtlPlayer"].GetValue(dsp) == null) return;
                ((Form)f["qtlPlayer"].GetValue(dsp)).Dispose();
                var dsn = new DSP.DSNP((Control)f["playerPanel"].GetValue(dsp));
                foreach (string e in new[] { "MediaChanged", "StatusChanged", "MediaErrorOccured", "MouseDoubleClicked" })
                {
                    typeof(DSP.DSNP).GetEvent(e).AddEventHandler(dsn, Delegate.CreateDelegate(typeof(EventHandler), dsp, "Player" + e));
                }
                f["dsnPlayer"].SetValue(dsp, dsn);
                f["dllExist"].SetValue(dsp, true);
            });
        }

        public void Ui(Action a)
        {
            Form.Invoke(a);
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        /// <summary>A field of an object (the form by default), read on the UI thread.</summary>
        public T Get<T>(string name, object owner = null)
        {
            owner = owner ?? Form;
            return Ui(() => (T)owner.GetType().GetField(name, Any).GetValue(owner));
        }

        /// <summary>A method of the form (private ones too), called on the UI thread.</summary>
        public object Call(string name, params object[] args)
        {
            return Ui(() => typeof(MainForm).GetMethod(name, Any).Invoke(Form, args));
        }

        /// <summary>Lets the UI thread run until cond holds (timers, player events).</summary>
        public void WaitFor(Func<bool> cond, int timeoutMs = 15000)
        {
            var sw = Stopwatch.StartNew();
            while (!Ui(cond))
            {
                Assert.True(sw.ElapsedMilliseconds < timeoutMs, "timed out waiting");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Runs action on the UI thread, where it opens modal windows; each new window is handed to
        /// answer (a message box's text through MessageText) until the action has returned; the loading
        /// notice (WaitingDlg), which closes by itself, is not handed on.
        /// </summary>
        public void WithDialogs(Action action, Action<Form> answer, int timeoutMs = 60000)
        {
            var known = new HashSet<Form>(Ui(() => Application.OpenForms.Cast<Form>().ToList()));
            Exception error = null;
            var done = new ManualResetEvent(false);
            Form.BeginInvoke((Action)(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            }));
            var sw = Stopwatch.StartNew();
            while (!done.WaitOne(100))
            {
                Assert.True(sw.ElapsedMilliseconds < timeoutMs, "timed out in a dialog");
                Ui(() =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (known.Add(f) && f.Visible && !(f is ChildForms.WaitingDlg)) answer(f);
                    }
                });
            }
            if (error != null) throw new Exception("in the UI action", error);
        }

        /// <summary>The text of a message box (null for other windows).</summary>
        public static string MessageText(Form f)
        {
            var field = f.GetType().GetField("msgbox_text", Any);
            return field == null ? null : (string)field.GetValue(f);
        }

        public void Dispose()
        {
            try { Ui(() => Form.Close()); } catch (Exception) { }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// A recorder's SD card: real clips made with ffmpeg, NMEA logs, HASH files,
    /// a picture pair, SYSTEM/settings.bin (UTC+0), a bad file name and a folder outside the pattern.
    /// </summary>
    public static class RecorderCard
    {
        public const string Day1 = "20230115123000", Day1b = "20230115123100", Day2 = "20230116090000";
        public const string Event = "20230115123030", Manual = "20230115123045", Parking = "20230115130000";

        static string clip;

        /// <summary>A 3 s 160x90 clip with sound, made once.</summary>
        public static string Clip()
        {
            if (clip != null) return clip;
            string path = Path.Combine(Path.GetTempPath(), "mplayer_test_clip.mp4");
            if (!File.Exists(path))
            {
                Run("ffmpeg", "-y -loglevel error -f lavfi -i testsrc=size=160x90:rate=10 -f lavfi -i sine -t 3 -c:v libx264 -pix_fmt yuv420p -c:a aac -shortest \"" + path + "\"");
            }
            return clip = path;
        }

        public static void Run(string exe, string args)
        {
            var psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardInput = true };
            using (var p = Process.Start(psi))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        public static string Name(string prefix, string time, char kind, string ext)
        {
            return prefix + "_" + time + "_" + time + "_" + kind + ext;
        }

        public static string Create()
        {
            string root = Path.Combine(Path.GetTempPath(), "sd_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "DCIM"));
            Video(root, "NORMAL", Day1, 'N', rear: true, nmea: true);
            Video(root, "NORMAL", Day1b, 'N', rear: false, nmea: false);
            Video(root, "NORMAL", Day2, 'N', rear: false, nmea: true);
            Video(root, "EVENT", Event, 'E', rear: false, nmea: true);
            Video(root, "MANUAL", Manual, 'M', rear: false, nmea: false);
            Video(root, "PARKING", Parking, 'N', rear: false, nmea: false);
            Video(root, "IMPACT", "20230115123050", 'E', rear: false, nmea: false);
            File.Copy(Clip(), Path.Combine(root, "NORMAL", "F_2023011512300_20230115123000_N.mp4"));
            File.WriteAllText(Path.Combine(root, "NORMAL", "notes.txt"), "not a clip");
            // the MANUAL clip's log only in the fallback folder NMEA/MANUAL
            Directory.CreateDirectory(Path.Combine(root, "NMEA", "MANUAL"));
            File.WriteAllText(Path.Combine(root, "NMEA", "MANUAL", Name("N", Manual, 'M', ".NMEA")), Nmea(Manual, 3));
            // hashes: front right, rear wrong, event in HASH_EVENT
            string n = Path.Combine(root, "NORMAL");
            File.WriteAllText(Path.Combine(n, Name("F", Day1, 'N', ".HASH")), Hash(Path.Combine(n, Name("F", Day1, 'N', ".mp4"))));
            File.WriteAllText(Path.Combine(n, Name("R", Day1, 'N', ".HASH")), Hash(Path.Combine(root, "DCIM", "..", "NORMAL", Name("F", Day1, 'N', ".HASH"))));
            Directory.CreateDirectory(Path.Combine(root, "HASH_EVENT"));
            File.WriteAllText(Path.Combine(root, "HASH_EVENT", Name("F", Event, 'E', ".HASH")), Hash(Path.Combine(root, "EVENT", Name("F", Event, 'E', ".mp4"))));
            // a picture pair
            Directory.CreateDirectory(Path.Combine(root, "PICTURE"));
            Picture(Path.Combine(root, "PICTURE", Name("F", "20230115123005", 'N', ".jpg")), Color.Red);
            Picture(Path.Combine(root, "PICTURE", Name("R", "20230115123005", 'N', ".jpg")), Color.Blue);
            // the recorder clock: UTC+0, no DST, checksum skipped
            byte[] bin = new byte[192];
            Encoding.ASCII.GetBytes("SETD").CopyTo(bin, 0);
            bin[14] = 0xFF;
            Directory.CreateDirectory(Path.Combine(root, "SYSTEM"));
            File.WriteAllBytes(Path.Combine(root, "SYSTEM", "settings.bin"), bin);
            return root;
        }

        static void Video(string root, string folder, string time, char kind, bool rear, bool nmea)
        {
            string dir = Path.Combine(root, folder);
            Directory.CreateDirectory(dir);
            File.Copy(Clip(), Path.Combine(dir, Name("F", time, kind, ".mp4")));
            if (rear) File.Copy(Clip(), Path.Combine(dir, Name("R", time, kind, ".mp4")));
            if (nmea) File.WriteAllText(Path.Combine(dir, Name("N", time, kind, ".NMEA")), Nmea(time, 3));
        }

        /// <summary>
        /// One $GNRMC a second (10.80 kn = 20 km/h, heading 90, moving east from 38.90756 N 77.04137 W)
        /// with ten $GSENS samples and a $JKSENS after each.
        /// </summary>
        public static string Nmea(string time, int seconds)
        {
            DateTime t = DateTime.ParseExact(time, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            var sb = new StringBuilder("$GTRIP,TRIP0001\n");
            for (int s = 0; s < seconds; s++)
            {
                DateTime ts = t.AddSeconds(s);
                sb.AppendFormat(CultureInfo.InvariantCulture, "$GNRMC,{0:HHmmss}.00,A,3854.4536,N,07702.{1:0000},W,10.80,90.0,{0:ddMMyy},,,A*00\n", ts, 4822 - s * 100);
                for (int i = 0; i < 10; i++)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "$GSENS,{0:0.00},-0.01,0.98\n", 0.01 * (s * 10 + i));
                }
                sb.Append("$JKSENS,0.5,-0.3,0.1\n");
            }
            return sb.ToString();
        }

        /// <summary>A .HASH line made independently of HashUtil.</summary>
        public static string Hash(string file)
        {
            using (var sha = SHA256())
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                string hex = string.Concat(sha.ComputeHash(File.ReadAllBytes(file)).Select(b => b.ToString("x2")));
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes("YOUR_HASH_PASSWORD"));
                aes.IV = new byte[16];
                aes.Mode = System.Security.Cryptography.CipherMode.CBC;
                aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                byte[] plain = Encoding.UTF8.GetBytes(hex);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        static System.Security.Cryptography.SHA256 SHA256()
        {
            return System.Security.Cryptography.SHA256.Create();
        }

        static void Picture(string path, Color color)
        {
            using (var bmp = new Bitmap(64, 36))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(color);
                bmp.Save(path, ImageFormat.Jpeg);
            }
        }
    }
}
