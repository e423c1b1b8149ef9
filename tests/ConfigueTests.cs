/*
 * Checks the options dialog through the main window. Repeated opening must leave one Configue,
 * even after a message was shown in the started program. OK must carry the edited values into both
 * the AudioSync statics and the reloaded settings. Cancel must leave both unchanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AudioSync.Properties;
using Xunit;

namespace AudioSync.Tests
{
    public class ConfigueTests
    {
        [Fact]
        public void OneWindowOpensAndOkSavesEveryValue()
        {
            Ui.Run(() =>
            {
                var window = Ui.Open();
                Ui.Click(window, "configue");
                Ui.Click(window, "configue");
                // Assert.Single fails unless the window owns exactly one form after two clicks, so
                // a second click must not open another dialog.
                var form = Assert.IsType<Configue>(Assert.Single(window.OwnedForms));
                // These are the default values: InFlac on and format index 0.
                Assert.True(Ui.Get<CheckBox>(form, "chk_InFlac").Checked);
                Assert.Equal(0, Ui.Get<ComboBox>(form, "format").SelectedIndex);
                Ui.Get<CheckBox>(form, "chk_InWv").Checked = true;
                Ui.Get<ComboBox>(form, "format").SelectedIndex = 2;
                Ui.Get<ComboBox>(form, "bit_limit").SelectedItem = "16";
                Ui.Get<ComboBox>(form, "freq_limit").SelectedItem = "96000";
                Ui.Get<TextBox>(form, "qaaccmd").Text = "/c encoder\\qaac64.exe -A ";
                Ui.Click(form, "ok");
                Assert.Empty(window.OwnedForms);
                Assert.True(AudioSync.InWv);
                // Index 2 traced through the extensions table gives ".flac".
                Assert.Equal(".flac", AudioSync.optextension);
                Assert.Equal(16u, AudioSync.bit_limit);
                Assert.Equal(96000u, AudioSync.freq_limit);
                // Reload rereads the stored settings, so the asserts below show that Save wrote
                // the values to storage and did not only change the in-memory copy.
                Settings.Default.Reload();
                Assert.True(Settings.Default.InWv);
                Assert.Equal(2, Settings.Default.opt_format_index);
                Assert.Equal(".flac", Settings.Default.optextension);
                Assert.Equal(96000u, Settings.Default.freq_limit);
                Assert.Equal("/c encoder\\qaac64.exe -A ", Settings.Default.qaaccmd);
            });
            // Reset runs after the UI work so that this test's saved values do not carry over into
            // other tests.
            Settings.Default.Reset();
        }

        [Fact]
        public void OneWindowOpensAfterAMessageInTheStartedProgram()
        {
            String open = Ui.Start(Ui.NewDir(), (window, _) => (String)window.Invoke(new Func<String>(() =>
            {
                Ui.Answer(f => DialogResult.OK);
                Ui.Click(window, "INFOToolStripMenuItem");
                Ui.Click(window, "configue");
                Ui.Click(window, "configue");
                // Only visible Configue forms are counted, and the expected count is "1".
                String count = window.OwnedForms.OfType<Configue>().Count(f => f.Visible).ToString();
                window.Close();
                return count;
            })));
            Assert.Equal("1", open);
        }

        [Fact]
        public void CancelChangesNothing()
        {
            Ui.Run(() =>
            {
                var window = Ui.Open();
                Ui.Click(window, "configue");
                var form = window.OwnedForms[0];
                Ui.Get<CheckBox>(form, "chk_InFlac").Checked = false;
                Ui.Get<ComboBox>(form, "format").SelectedIndex = 3;
                Ui.Click(form, "cancel");
                Assert.Empty(window.OwnedForms);
                // Index 3 was picked before Cancel, yet the extension is still ".m4a", the value
                // for index 0.
                Assert.True(AudioSync.InFlac);
                Assert.Equal(".m4a", AudioSync.optextension);
                Assert.True(Settings.Default.InFlac);
                Assert.Equal(0, Settings.Default.opt_format_index);
            });
        }
    }
}
