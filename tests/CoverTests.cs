/*
 * Runs cover handling end to end on real files in two fresh folders. Copying covers must add,
 * replace and delete destination covers only after Yes. Embedding into the FLAC outputs of a sync
 * must give each file whose source folder has a cover exactly one picture, even when run twice.
 * Picture counts come from the metaflac tool's list output.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AudioSync.Properties;
using Xunit;

namespace AudioSync.Tests
{
    public class CoverTests
    {
        private readonly String src = Ui.NewDir(), dst = Ui.NewDir();

        /// <summary>
        /// Counts PICTURE block headers in metaflac's listing; the parentheses are escaped so
        /// "(PICTURE)" matches literally.
        /// </summary>
        private static int Pictures(String flac)
        {
            return Regex.Matches(Ui.Tool("metaflac", "--list --block-type=PICTURE \"" + flac + "\""), @"type: 6 \(PICTURE\)").Count;
        }

        [Fact]
        public void CoverCopyAddsUpdatesAndDeletesOnYesOnly()
        {
            String added = Ui.Make(Path.Combine(src, "A", "Folder.jpg"));
            String updated = Ui.Make(Path.Combine(src, "B", "Folder.jpg"), "-vf negate");
            String old = Ui.Make(Path.Combine(dst, "B", "Folder.jpg"));
            // Makes the destination cover an hour older than the source one, and the test expects
            // it to be replaced.
            File.SetLastWriteTime(old, File.GetLastWriteTime(updated).AddHours(-1));
            String orphan = Ui.Make(Path.Combine(dst, "C", "Folder.jpg"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst);
                var seen = Ui.Answer(f => DialogResult.No);
                Ui.Click(window, "カバーをコピーToolStripMenuItem");
                Assert.Equal(new[] { Resources.msgbox9 }, seen);
                // After No, three rows are listed but no file has changed: A's cover is absent and
                // the orphan still exists.
                Assert.Equal(3, Ui.Get<ListView>(window, "listview_dst").Items.Count);
                Assert.False(File.Exists(Path.Combine(dst, "A", "Folder.jpg")));
                Assert.True(File.Exists(orphan));
                seen = Ui.Answer(f => f.Text == "AudioSync" ? DialogResult.Yes : DialogResult.OK);
                Ui.Click(window, "カバーをコピーToolStripMenuItem");
                // The test waits until two messages have been seen before it checks the second
                // one.
                Ui.WaitFor(() => seen.Count == 2);
                Assert.Equal(Resources.msgbox8, seen[1]);
            });
            Assert.Equal(File.ReadAllBytes(added), File.ReadAllBytes(Path.Combine(dst, "A", "Folder.jpg")));
            Assert.Equal(File.ReadAllBytes(updated), File.ReadAllBytes(old));
            Assert.False(File.Exists(orphan));
        }

        [Fact]
        public void EmbeddingAfterASyncLeavesOnePictureWhereTheSourceHasACover()
        {
            Ui.Make(Path.Combine(src, "A", "Folder.jpg"));
            Ui.Make(Path.Combine(src, "A", "x.flac"));
            Ui.Make(Path.Combine(src, "B", "y.flac"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst);
                Ui.Format(2);
                Ui.Sync(window, DialogResult.Yes);
                // Two embedding runs must still leave one picture in A's file, and B, which has no
                // cover, must get none.
                for (int run = 0; run < 2; run++)
                {
                    var seen = Ui.Answer(f => DialogResult.OK);
                    Ui.Click(window, "埋め込むToolStripMenuItem");
                    Ui.WaitFor(() => seen.Count == 1);
                    Assert.Equal(Resources.msgbox6, seen[0]);
                }
                // With format 0 (".m4a" output), embedding is refused with msgbox7.
                Ui.Format(0);
                var refused = Ui.Answer(f => DialogResult.OK);
                Ui.Click(window, "埋め込むToolStripMenuItem");
                Assert.Equal(new[] { Resources.msgbox7 }, refused);
            });
            Assert.Equal(1, Pictures(Path.Combine(dst, "A", "x.flac")));
            Assert.Equal(0, Pictures(Path.Combine(dst, "B", "y.flac")));
        }
    }
}
