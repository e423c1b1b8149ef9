/*
 * Tests the main window's features other than the sync plan: the folder picker, the language menu,
 * the info and update-check messages, and saving the folders on close. Most tests run on Ui's
 * shared UI thread through Ui.Run. The language test instead runs the program's Main in its own
 * domain through Ui.Start, because switching language replaces the window. It reaches each window
 * with Invoke from a script thread.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using AudioSync.Properties;
using Xunit;

namespace AudioSync.Tests
{
    public class WindowTests
    {
        [Fact]
        public void FolderPickerFillsItsBoxOnOkOnly()
        {
            Ui.Run(() =>
            {
                var window = Ui.Open("/before");
                // Presetting SelectedPath fixes what an OK answer yields.
                Ui.Get<FolderBrowserDialog>(window, "folderBrowserDialog1").SelectedPath = Ui.Stubs;
                Ui.Answer(f => DialogResult.Cancel);
                Ui.Click(window, "opd_src");
                // Cancel keeps the text that Ui.Open put in the box.
                Assert.Equal("/before", Ui.Get<TextBox>(window, "src").Text);
                Ui.Answer(f => DialogResult.OK);
                Ui.Click(window, "opd_src");
                Assert.Equal(Ui.Stubs, Ui.Get<TextBox>(window, "src").Text);
            });
        }

        /// <summary>Clicks a language on window and returns the window that comes up in its place.</summary>
        private static AudioSync Switch(AudioSync window, String item)
        {
            // The script runs off the window's thread, so the click goes through Invoke. Ui.Window
            // then polls until a shown window other than the old one exists.
            window.Invoke(new Action(() => Ui.Click(window, item)));
            return Ui.Window(window);
        }

        private static String Texts(AudioSync window)
        {
            // Reads two texts that change with the language on the window's own thread and joins
            // them with "|".
            return (String)window.Invoke(new Func<String>(() => Ui.Get<ToolStripMenuItem>(window, "実行ToolStripMenuItem").Text + "|" + Ui.Get<GroupBox>(window, "groupBox3").Text));
        }

        [Fact]
        public void LanguageMenuRestartsTheWindowInThatLanguageWhereSyncRuns()
        {
            String root = Ui.NewDir();
            Ui.Make(Path.Combine(root, "src", "album", "a.flac"));
            Directory.CreateDirectory(Path.Combine(root, "dst"));
            // The script gets Main's first window, with root as dir. Its return value is the one
            // string checked below.
            String seen = Ui.Start(Ui.NewDir(), (window, dir) =>
            {
                var english = Switch(window, "英語ToolStripMenuItem");
                // Everything up to the next switch runs inside one Invoke on the English window's
                // thread, since Ui.Sync pumps messages and clicks controls there.
                String texts = Texts(english) + (String)english.Invoke(new Func<String>(() =>
                {
                    Ui.Click(english, "configue");
                    // The settings window opened by configue is owned by the English window. Its
                    // title is recorded after cancel.
                    Form form = english.OwnedForms[0];
                    Ui.Click(form, "cancel");
                    Ui.Get<TextBox>(english, "src").Text = Path.Combine(dir, "src");
                    Ui.Get<TextBox>(english, "dst").Text = Path.Combine(dir, "dst");
                    // Index 1 is the message shown after the report.
                    return "|" + form.Text + "|" + Ui.Sync(english, DialogResult.Yes)[1];
                }));
                var chinese = Switch(english, "简体中文ToolStripMenuItem");
                texts += "|" + Texts(chinese);
                var japanese = Switch(chinese, "日本語ToolStripMenuItem");
                texts += "|" + Texts(japanese);
                japanese.Invoke(new Action(japanese.Close));
                return texts;
            }, root);
            // The string holds the English pair, the settings title and the finished message, then
            // the Chinese and Japanese pairs. The last pair shows the window back in Japanese.
            Assert.Equal("Run|Source|Settings|Finished.|执行|源|実行|同期元", seen);
            // The sync run in English wrote the AAC target.
            Assert.True(File.Exists(Path.Combine(root, "dst", "album", "a.m4a")));
        }

        [Fact]
        public void InfoShowsTheVersion()
        {
            Ui.Run(() =>
            {
                var window = Ui.Open();
                var seen = Ui.Answer(f => DialogResult.OK);
                Ui.Click(window, "INFOToolStripMenuItem");
                // Exactly one message appears, holding the version and a byline.
                Assert.Equal("1.0.0.0" + Environment.NewLine + "By Welrano", Assert.Single(seen));
            });
        }

        [Fact]
        public void UpdateCheckComparesTheServedVersion()
        {
            // The upper bound of Next is exclusive, so the port falls between 20000 and 39999.
            int port = new Random().Next(20000, 40000);
            String served = null;
            using (var server = new HttpListener())
            {
                server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                server.Start();
                server.BeginGetContext(Serve, null);
                // Each request gets the value of served at that moment as its body, then the next
                // accept starts. Once Stop has been called, it returns without ending the context.
                void Serve(IAsyncResult r)
                {
                    if (!server.IsListening)
                    {
                        return;
                    }
                    HttpListenerContext context = server.EndGetContext(r);
                    byte[] body = Encoding.UTF8.GetBytes(served);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    server.BeginGetContext(Serve, null);
                }
                // Points the update check at this listener. The Reload after Ui.Run drops this
                // change from memory.
                Settings.Default["update_url"] = "http://127.0.0.1:" + port + "/AudioSync.txt";
                Ui.Run(() =>
                {
                    var window = Ui.Open();
                    // A served version equal to the running one gives msgbox_noupdate, and a
                    // higher one gives msgbox_haveupdate. Each message is answered No.
                    foreach (var (version, message) in new[] { ("1.0.0.0\n", Resources.msgbox_noupdate), ("1.0.1.0\n", Resources.msgbox_haveupdate) })
                    {
                        served = version;
                        var seen = Ui.Answer(f => DialogResult.No);
                        Ui.Click(window, "新バージョンの確認ToolStripMenuItem");
                        Ui.WaitFor(() => seen.Count == 1);
                        Assert.Equal(message, seen[0]);
                    }
                    // With the listener stopped, the request fails and an error message appears.
                    // The wait for it lasts up to 30 seconds.
                    server.Stop();
                    var failed = Ui.Answer(f => DialogResult.OK);
                    Ui.Click(window, "新バージョンの確認ToolStripMenuItem");
                    Ui.WaitFor(() => failed.Count == 1, 30);
                    Assert.StartsWith(Resources.msgbox_error, failed[0]);
                });
                Settings.Default.Reload();
            }
        }

        [Fact]
        public void ClosingSavesTheThreeFolders()
        {
            Ui.Run(() =>
            {
                Ui.Open("/music", "/player", "/hires").Close();
                // Reload re-reads the stored values, so the new window can show the folders only
                // if Close saved them.
                Settings.Default.Reload();
                var window = new AudioSync();
                window.Show();
                Assert.Equal("/music", Ui.Get<TextBox>(window, "src").Text);
                Assert.Equal("/player", Ui.Get<TextBox>(window, "dst").Text);
                Assert.Equal("/hires", Ui.Get<TextBox>(window, "hires_src").Text);
            });
            // Reset returns the settings to their defaults, so the saved folders don't carry over
            // into other tests.
            Settings.Default.Reset();
        }
    }
}
