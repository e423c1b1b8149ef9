using System.IO;
using System.Windows.Forms;
using AudioSync.Properties;
using Xunit;

namespace AudioSync.Tests
{
    public class SyncTests
    {
        private readonly string src = Ui.NewDir(), dst = Ui.NewDir(), hires = Ui.NewDir();

        [Fact]
        public void FlacToAacCreatesTheTargetAndThenPlansNothing()
        {
            Ui.Make(Path.Combine(src, "A", "B", "x.flac"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                var seen = Ui.Sync(window, DialogResult.Yes);
                Assert.Contains(Resources.msgbox8, seen[1]);
                string target = Path.Combine(dst, "A", "B", "x.m4a");
                Assert.Equal("aac", Ui.Probe(target, "codec_name"));
                seen = Ui.Sync(window, DialogResult.Yes);
                Assert.Contains("追加: 0", seen[0]);
                Assert.Contains("更新: 0", seen[0]);
            });
        }
    }
}
