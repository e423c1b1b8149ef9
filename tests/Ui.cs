using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace AudioSync.Tests
{
    /// <summary>
    /// Drives the real windows on one STA thread, as Main does, with stubs/ as the current
    /// directory and on PATH, as the README's start command runs the program.
    /// </summary>
    static class Ui
    {
        public static readonly string Stubs;
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static System.Windows.Forms.Timer timer;
        private static Action<Form> handler;

        static Ui()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Stubs = Path.Combine(dir, "stubs");
            Environment.CurrentDirectory = Stubs;
            Environment.SetEnvironmentVariable("PATH", Stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            var thread = new Thread(() =>
            {
                // The neutral language, whatever LANG says, so that the tests read Japanese texts.
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs body on the one UI thread that all tests share, and disposes the windows it left.
        /// </summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            var finished = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        f.Dispose();
                    }
                    finished.Set();
                }
            });
            finished.Wait();
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>
        /// Starts AudioSync.exe's Main as the start command does, in an AppDomain of its own, so
        /// that the settings provider reads the program's own .config (in the test host it reads
        /// none) and keeps user.config under dataHome. On a thread of that domain, script gets
        /// Main's window and argument; what it returns comes back here, and the domain ends.
        /// </summary>
        public static String Start(String dataHome, Func<AudioSync, String, String> script, String argument = null)
        {
            String before = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            String exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioSync.exe");
            AppDomain domain = AppDomain.CreateDomain("AudioSync", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = exe + ".config" });
            try
            {
                domain.SetData("script", script);
                domain.SetData("argument", argument);
                domain.DoCallBack(RunScript);
                var main = new Thread(() => domain.ExecuteAssembly(exe));
                main.SetApartmentState(ApartmentState.STA);
                main.Start();
                var clock = Stopwatch.StartNew();
                while (domain.GetData("result") == null && clock.Elapsed.TotalSeconds < 300)
                {
                    Thread.Sleep(100);
                }
                return (String)domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", before);
            }
        }

        private static void RunScript()
        {
            var script = (Func<AudioSync, String, String>)AppDomain.CurrentDomain.GetData("script");
            String argument = (String)AppDomain.CurrentDomain.GetData("argument");
            var thread = new Thread(() =>
            {
                String result;
                try
                {
                    result = script(Window(null), argument);
                }
                catch (Exception e)
                {
                    result = e.ToString();
                }
                AppDomain.CurrentDomain.SetData("result", result);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Waits, off the windows' threads, for a shown AudioSync window other than other.</summary>
        public static AudioSync Window(AudioSync other)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 120)
            {
                try
                {
                    AudioSync next = Application.OpenForms.OfType<AudioSync>().FirstOrDefault(f => f != other && f.Visible && f.IsHandleCreated);
                    if (next != null)
                    {
                        return next;
                    }
                }
                catch (InvalidOperationException)
                {
                    // The list changed while it was read; read it again.
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("no AudioSync window");
        }

        /// <summary>Pumps the message loop until done() holds.</summary>
        public static void WaitFor(Func<bool> done, int seconds = 120)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    throw new TimeoutException(String.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Modal ? "(modal)" : ""))));
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// From now on, answers each modal window (the report, a message box) as it opens: records
        /// its text (a message box's message, or the report's labels joined by "|") in the list
        /// returned and closes it with the result that answer gives.
        /// </summary>
        public static List<String> Answer(Func<Form, DialogResult> answer)
        {
            var seen = new List<String>();
            var answered = new HashSet<Form>();
            handler = f =>
            {
                if (!answered.Add(f))
                {
                    return;
                }
                FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                seen.Add(message != null ? (String)message.GetValue(f) : String.Join("|", f.Controls.Cast<Control>().Select(c => c.Text).Reverse()));
                f.DialogResult = answer(f);
            };
            if (timer == null)
            {
                timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.Modal && f.Visible)
                        {
                            handler(f);
                        }
                    }
                };
                timer.Start();
            }
            return seen;
        }

        public static T Get<T>(object form, String name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        public static void Click(object form, String name)
        {
            object control = Get<object>(form, name);
            if (control is Button)
            {
                ((Button)control).PerformClick();
            }
            else
            {
                ((ToolStripItem)control).PerformClick();
            }
        }

        /// <summary>The main window as Main creates it, shown, with its three folder boxes filled.</summary>
        public static AudioSync Open(String src = "", String dst = "", String hires = "")
        {
            var window = new AudioSync();
            window.Show();
            Get<TextBox>(window, "src").Text = src;
            Get<TextBox>(window, "dst").Text = dst;
            Get<TextBox>(window, "hires_src").Text = hires;
            AudioSync.InFlac = true;
            AudioSync.InDsf = AudioSync.InWv = AudioSync.CopyLossy = AudioSync.CopyDsf = false;
            AudioSync.HR_LTD = AudioSync.Embed = AudioSync.FullSync = false;
            AudioSync.bit_limit = 24;
            AudioSync.freq_limit = 48000;
            Format(0);
            AudioSync.qaaccmd = "/c encoder\\qaac64.exe -V 127 ";
            AudioSync.soxqaaccmd = "/c encoder\\qaac64.exe -V 127 --rate 48000 ";
            return window;
        }

        /// <summary>Sets the output format as the settings window does.</summary>
        public static void Format(int index)
        {
            AudioSync.opt_format_index = index;
            AudioSync.optextension = new[] { ".m4a", ".m4a", ".flac", ".mp3" }[index];
        }

        /// <summary>
        /// Clicks sync, answers the report with answer and every message with OK, and waits until
        /// sync is enabled again after the given number of dialogs. Returns their texts.
        /// </summary>
        public static List<String> Sync(AudioSync window, DialogResult answer, int dialogs = 2)
        {
            List<String> seen = Answer(f => f is SyncReport ? answer : DialogResult.OK);
            Click(window, "sync");
            WaitFor(() => seen.Count >= dialogs && Get<Button>(window, "sync").Enabled);
            return seen;
        }

        public static String NewDir()
        {
            String dir = Path.Combine(Path.GetTempPath(), "audiosync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Makes a one-second tone (or a picture, for .jpg) at path with ffmpeg.</summary>
        public static String Make(String path, String args = "")
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            String input = path.EndsWith(".jpg") ? "color=red:s=16x16 -frames:v 1" : "sine=d=1";
            Tool("ffmpeg", "-nostdin -loglevel error -y -f lavfi -i " + input + " " + args + " \"" + path + "\"");
            return path;
        }

        /// <summary>Runs a tool and returns what it printed; fails on a non-zero exit.</summary>
        public static String Tool(String program, String args)
        {
            var info = new ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                String output = p.StandardOutput.ReadToEnd();
                String errors = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    throw new Exception(program + " " + args + ": " + errors);
                }
                return output.Trim();
            }
        }

        /// <summary>One value of the first audio stream (codec_name, sample_rate …) by ffprobe.</summary>
        public static String Probe(String path, String entry)
        {
            return Tool("ffprobe", "-v error -select_streams a:0 -show_entries stream=" + entry + " -of default=nw=1:nk=1 \"" + path + "\"");
        }
    }
}
