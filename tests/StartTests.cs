using System.Windows.Forms;
using AudioSync.Properties;
using Xunit;

namespace AudioSync.Tests
{
    public class StartTests
    {
        [Fact]
        public void WindowShowsTheSavedFoldersAndOptions()
        {
            Settings.Default.src = "/music";
            Settings.Default.dst = "/player";
            Settings.Default.hires_src = "/hires";
            Settings.Default.InFlac = false;
            Settings.Default.InWv = true;
            Settings.Default.opt_format_index = 3;
            Settings.Default.optextension = ".mp3";
            Settings.Default.freq_limit = 44100;
            Ui.Run(() =>
            {
                var window = new AudioSync();
                window.Show();
                Assert.Equal("/music", Ui.Get<TextBox>(window, "src").Text);
                Assert.Equal("/player", Ui.Get<TextBox>(window, "dst").Text);
                Assert.Equal("/hires", Ui.Get<TextBox>(window, "hires_src").Text);
                Assert.False(AudioSync.InFlac);
                Assert.True(AudioSync.InWv);
                Assert.Equal(3, AudioSync.opt_format_index);
                Assert.Equal(".mp3", AudioSync.optextension);
                Assert.Equal(44100u, AudioSync.freq_limit);
                Assert.Equal("/c encoder\\qaac64.exe -V 127 ", AudioSync.qaaccmd);
            });
            Settings.Default.Reset();
        }
    }
}
