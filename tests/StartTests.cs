/*
 * Starts the program twice on one home folder and checks what the second start shows. Folders and
 * options set in the first run must come back. Options never set must keep their defaults. Each
 * run does its work on the window's thread through Invoke and then closes the window itself.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AudioSync.Tests
{
    public class StartTests
    {
        [Fact]
        public void FoldersAndOptionsSetBeforeARestartAreBack()
        {
            String home = Ui.NewDir();
            Ui.Start(home, (window, _) => (String)window.Invoke(new Func<String>(() =>
            {
                Ui.Get<TextBox>(window, "src").Text = "/music";
                Ui.Get<TextBox>(window, "dst").Text = "/player";
                Ui.Get<TextBox>(window, "hires_src").Text = "/hires";
                Ui.Click(window, "configue");
                Form form = window.OwnedForms.OfType<Configue>().Single();
                Ui.Get<CheckBox>(form, "chk_InFlac").Checked = false;
                Ui.Get<CheckBox>(form, "chk_InWv").Checked = true;
                // Index 3 should be saved with ".mp3" from the extensions table; qaaccmd is left
                // untouched so it must keep its default.
                Ui.Get<ComboBox>(form, "format").SelectedIndex = 3;
                Ui.Get<ComboBox>(form, "freq_limit").SelectedItem = "44100";
                Ui.Click(form, "ok");
                window.Close();
                return "";
            })));
            String seen = Ui.Start(home, (window, _) => (String)window.Invoke(new Func<String>(() =>
            {
                String values = String.Join("|", Ui.Get<TextBox>(window, "src").Text, Ui.Get<TextBox>(window, "dst").Text, Ui.Get<TextBox>(window, "hires_src").Text,
                    AudioSync.InFlac, AudioSync.InWv, AudioSync.opt_format_index, AudioSync.optextension, AudioSync.freq_limit, AudioSync.qaaccmd);
                window.Close();
                return values;
            })));
            // Nine values joined with "|": the booleans render as False and True, and the default
            // qaaccmd ends in a space.
            Assert.Equal("/music|/player|/hires|False|True|3|.mp3|44100|/c encoder\\qaac64.exe -V 127 ", seen);
        }

        [Fact]
        public void OptionsNotSetBeforeARestartKeepTheirDefaults()
        {
            String home = Ui.NewDir();
            Ui.Start(home, (window, _) => (String)window.Invoke(new Func<String>(() =>
            {
                Ui.Get<TextBox>(window, "src").Text = "/music";
                window.Close();
                return "";
            })));
            String seen = Ui.Start(home, (window, _) => (String)window.Invoke(new Func<String>(() =>
            {
                String values = String.Join("|", Ui.Get<TextBox>(window, "src").Text, AudioSync.InFlac, AudioSync.optextension, AudioSync.qaaccmd);
                window.Close();
                return values;
            })));
            // Only src was set, so the other three values must be the defaults: InFlac on, ".m4a"
            // and the default qaaccmd.
            Assert.Equal("/music|True|.m4a|/c encoder\\qaac64.exe -V 127 ", seen);
        }
    }
}
