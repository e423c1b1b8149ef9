/*
 * Runs whole syncs in the real main window through Ui. Each test builds source, player and hi-res
 * folders from ffmpeg-made files or raw bytes, then sets the static AudioSync options after
 * Ui.Open has reset them. It clicks sync, answers the report, and checks the report text, the
 * message that follows and the files written, using ffprobe or byte comparison. Ui.Sync returns
 * the dialog texts in the order the dialogs opened. So where a report appears, seen[0] is its
 * labels joined by "|" and seen[1] is the next message.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AudioSync.Properties;
using Xunit;

namespace AudioSync.Tests
{
    public class SyncTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets three fresh, empty
        /// temporary folders.
        /// </summary>
        private readonly String src = Ui.NewDir(), dst = Ui.NewDir(), hires = Ui.NewDir();

        /// <summary>
        /// Sets path's modification time to one hour before than's, so path compares as the older
        /// of the two.
        /// </summary>
        private static void Older(String path, String than)
        {
            File.SetLastWriteTime(path, File.GetLastWriteTime(than).AddHours(-1));
        }

        /// <summary>
        /// The second sync is answered No and waits for only one dialog, because answering No
        /// brings no message after the report here. Its zero counts show that a target already
        /// written is not planned again.
        /// </summary>
        [Fact]
        public void FlacToAacCreatesTheTargetAndThenPlansNothing()
        {
            Ui.Make(Path.Combine(src, "A", "B", "x.flac"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                var seen = Ui.Sync(window, DialogResult.Yes);
                Assert.Contains("|追加: 1|", seen[0]);
                Assert.Equal(Resources.msgbox8, seen[1]);
                // The FLAC under A/B maps to the same relative path in dst, with .m4a for format
                // 0, which Ui.Open sets.
                Assert.Equal("aac", Ui.Probe(Path.Combine(dst, "A", "B", "x.m4a"), "codec_name"));
                seen = Ui.Sync(window, DialogResult.No, 1);
                Assert.Contains("|追加: 0|更新: 0|", seen[0]);
            });
        }

        [Fact]
        public void AlacFlacAndMp3Outputs()
        {
            String flac = Ui.Make(Path.Combine(src, "x.flac"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                Ui.Format(1);
                // Format 1 also writes .m4a, so the ALAC codec checked below comes from this
                // encoder command. Its -A switch replaces the -V 127 that Ui.Open sets.
                AudioSync.qaaccmd = "/c encoder\\qaac64.exe -A ";
                Ui.Sync(window, DialogResult.Yes);
                Assert.Equal("alac", Ui.Probe(Path.Combine(dst, "x.m4a"), "codec_name"));
                Ui.Format(2);
                Ui.Sync(window, DialogResult.Yes);
                // For FLAC output, a FLAC source comes through byte for byte.
                Assert.Equal(File.ReadAllBytes(flac), File.ReadAllBytes(Path.Combine(dst, "x.flac")));
                Ui.Format(3);
                Ui.Sync(window, DialogResult.Yes);
                Assert.Equal("mp3", Ui.Probe(Path.Combine(dst, "x.mp3"), "codec_name"));
            });
        }

        [Fact]
        public void EmbedPutsTheCoverIntoTheM4a()
        {
            // The cover image sits in the same folder as the track.
            Ui.Make(Path.Combine(src, "A", "Folder.jpg"));
            Ui.Make(Path.Combine(src, "A", "x.flac"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                AudioSync.Embed = true;
                Ui.Sync(window, DialogResult.Yes);
                String m4a = Path.Combine(dst, "A", "x.m4a");
                // Ui.Probe reads the first audio stream, but this selects video streams, where the
                // embedded cover shows up as mjpeg.
                Assert.Equal("mjpeg", Ui.Tool("ffprobe", "-v error -select_streams v -show_entries stream=codec_name -of default=nw=1:nk=1 \"" + m4a + "\""));
            });
        }

        [Fact]
        public void DsfInputGoesThroughTheHiresTree()
        {
            // Four source files go in folder A. The last byte is the loop index, so each file's
            // content differs and the byte comparisons below can tell them apart.
            String[] dsf = new String[4];
            foreach (var (i, name) in new[] { (0, "new"), (1, "stale"), (2, "current"), (3, "flagged") })
            {
                dsf[i] = Path.Combine(src, "A", name + ".dsf");
                Directory.CreateDirectory(Path.GetDirectoryName(dsf[i]));
                File.WriteAllBytes(dsf[i], new byte[] { 0x44, 0x53, 0x44, 0x20, (byte)i });
            }
            // Before the sync, the hi-res tree holds this: stale has a copy of its source plus a
            // FLAC one hour older than that source; current has only a FLAC; flagged has only a
            // copy of its source; new has nothing.
            Directory.CreateDirectory(Path.Combine(hires, "A"));
            File.Copy(dsf[1], Path.Combine(hires, "A", "stale.dsf"));
            String staleFlac = Ui.Make(Path.Combine(hires, "A", "stale.flac"));
            Older(staleFlac, dsf[1]);
            Ui.Make(Path.Combine(hires, "A", "current.flac"));
            File.Copy(dsf[3], Path.Combine(hires, "A", "flagged.dsf"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                // DSF becomes the only input type.
                AudioSync.InFlac = false;
                AudioSync.InDsf = true;
                var seen = Ui.Sync(window, DialogResult.Yes);
                // The hi-res counts come before the player counts in the report.
                Assert.Contains("ハイレゾ 追加: 2|ハイレゾ 更新: 0|ハイレゾ 削除: 1|ハイレゾ FLACなし: 1|追加: 1|", seen[0]);
                Assert.Equal(Resources.msgbox8, seen[1]);
            });
            Assert.Equal(File.ReadAllBytes(dsf[0]), File.ReadAllBytes(Path.Combine(hires, "A", "new.dsf")));
            // The FLAC that is older than its DSF is deleted, while the DSF copy beside it stays
            // unchanged.
            Assert.False(File.Exists(staleFlac));
            Assert.Equal(File.ReadAllBytes(dsf[1]), File.ReadAllBytes(Path.Combine(hires, "A", "stale.dsf")));
            Assert.Equal("aac", Ui.Probe(Path.Combine(dst, "A", "current.m4a"), "codec_name"));
            // Only the track that has a FLAC in the hi-res tree reaches the player folder, as AAC.
            Assert.Equal(new[] { Path.Combine(dst, "A", "current.m4a") }, Directory.GetFiles(dst, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void WvInputIsEncodedToFlac()
        {
            // The extra ffmpeg arguments make a WavPack file.
            Ui.Make(Path.Combine(src, "x.wv"), "-c:a wavpack");
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                AudioSync.InFlac = false;
                AudioSync.InWv = true;
                Ui.Format(2);
                Ui.Sync(window, DialogResult.Yes);
            });
            Assert.Equal("flac", Ui.Probe(Path.Combine(dst, "x.flac"), "codec_name"));
        }

        [Fact]
        public void DsfAndLossyFilesAreCopiedAsTheyAre()
        {
            // Arbitrary bytes are enough for a file that is only copied.
            File.WriteAllBytes(Path.Combine(src, "a.dsf"), new byte[] { 1, 2, 3 });
            Ui.Make(Path.Combine(src, "b.mp3"));
            Ui.Make(Path.Combine(src, "c.m4a"));
            Ui.Make(Path.Combine(src, "d.flac"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                AudioSync.InFlac = false;
                AudioSync.CopyDsf = AudioSync.CopyLossy = true;
                Ui.Sync(window, DialogResult.Yes);
            });
            foreach (String name in new[] { "a.dsf", "b.mp3", "c.m4a" })
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(src, name)), File.ReadAllBytes(Path.Combine(dst, name)));
            }
            // With FLAC input off, d.flac is neither copied nor encoded, so only the three copies
            // are in dst.
            Assert.Equal(3, Directory.GetFiles(dst).Length);
        }

        [Fact]
        public void FullSyncDeletesTargetsWithoutSource()
        {
            String flac = Ui.Make(Path.Combine(src, "A", "x.flac"));
            String kept = Ui.Make(Path.Combine(dst, "A", "x.m4a"));
            // old.m4a has no source track, and the Gone folder has no source folder.
            String orphan = Ui.Make(Path.Combine(dst, "A", "old.m4a"));
            String gone = Path.Combine(dst, "Gone");
            Ui.Make(Path.Combine(gone, "y.m4a"));
            // Makes the source older than its existing target, so x.m4a is neither added nor
            // updated.
            Older(flac, kept);
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                AudioSync.FullSync = true;
                var seen = Ui.Sync(window, DialogResult.Yes);
                // With FullSync on, the orphan counts as one delete and the folder without a
                // source as one folder delete.
                Assert.Contains("|追加: 0|更新: 0|削除: 1|フォルダ削除: 1|", seen[0]);
            });
            Assert.True(File.Exists(kept));
            Assert.False(File.Exists(orphan));
            Assert.False(Directory.Exists(gone));
        }

        [Fact]
        public void HiresLimitResamplesOnlyWhatIsOverIt()
        {
            // This 96 kHz, 24-bit source is over both limits; the 44.1 kHz, 16-bit one below is
            // under them.
            Ui.Make(Path.Combine(src, "hi.flac"), "-ar 96000 -sample_fmt s32 -bits_per_raw_sample 24");
            String cd = Ui.Make(Path.Combine(src, "cd.flac"), "-ar 44100 -sample_fmt s16");
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                // The 16-bit limit works together with the freq_limit of 48000 that Ui.Open sets.
                AudioSync.HR_LTD = true;
                AudioSync.bit_limit = 16;
                Ui.Format(2);
                var seen = Ui.Sync(window, DialogResult.Yes);
                Assert.Contains("|追加: 2|", seen[0]);
                // Switching to format 0 makes a second set of targets, with .m4a, beside the
                // FLACs.
                Ui.Format(0);
                Ui.Sync(window, DialogResult.Yes);
            });
            String hi = Path.Combine(dst, "hi.flac");
            // The source over the limits is resampled to 48000 and cut to 16-bit.
            Assert.Equal("48000", Ui.Probe(hi, "sample_rate"));
            Assert.Equal("s16", Ui.Probe(hi, "sample_fmt"));
            // A source under the limits comes through as its own bytes in FLAC output.
            Assert.Equal(File.ReadAllBytes(cd), File.ReadAllBytes(Path.Combine(dst, "cd.flac")));
            Assert.Equal("48000", Ui.Probe(Path.Combine(dst, "hi.m4a"), "sample_rate"));
            // The AAC encode keeps 44100 for the CD-rate source, while the hi-res source comes out
            // at 48000.
            Assert.Equal("44100", Ui.Probe(Path.Combine(dst, "cd.m4a"), "sample_rate"));
        }

        [Fact]
        public void NoChangesNothingAndEnablesSyncAgain()
        {
            Ui.Make(Path.Combine(src, "x.flac"));
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                // Answering No gives one dialog, writes nothing and enables the sync button again,
                // which the second click needs.
                Ui.Sync(window, DialogResult.No, 1);
                Assert.Empty(Directory.GetFileSystemEntries(dst));
                var seen = Ui.Sync(window, DialogResult.Yes);
                Assert.Contains("|追加: 1|", seen[0]);
            });
            Assert.True(File.Exists(Path.Combine(dst, "x.m4a")));
        }

        [Fact]
        public void AFailedApplyIsReportedAndSyncIsEnabledAgain()
        {
            Ui.Make(Path.Combine(src, "A", "x.mp3"));
            // A plain file named A sits where the sync needs folder A, so applying the plan fails.
            File.WriteAllText(Path.Combine(dst, "A"), "a file where the folder belongs");
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, hires);
                AudioSync.CopyLossy = true;
                var seen = Ui.Sync(window, DialogResult.Yes);
                // The error message is the dialog after the report.
                Assert.StartsWith(Resources.msgbox_error, seen[1]);
                // After the failure, the destination list is left empty.
                Assert.Empty(Ui.Get<ListView>(window, "listview_dst").Items);
            });
        }

        /// <summary>
        /// Each case shows only one message, answered OK, and no report.
        /// </summary>
        [Fact]
        public void MissingInputsAndFoldersAreReported()
        {
            Ui.Run(() =>
            {
                var window = Ui.Open(src, dst, Path.Combine(hires, "missing"));
                AudioSync.InFlac = false;
                // With every input type off, msgbox1 is shown.
                Assert.Equal(new[] { Resources.msgbox1 }, Ui.Sync(window, DialogResult.OK, 1));
                AudioSync.InDsf = true;
                // DSF input needs the hi-res folder, which is missing here, so msgbox4 is shown.
                Assert.Equal(new[] { Resources.msgbox4 }, Ui.Sync(window, DialogResult.OK, 1));
                Ui.Get<TextBox>(window, "dst").Text = Path.Combine(dst, "missing");
                // With both the destination and hi-res folders missing, msgbox2 is shown, so the
                // destination check comes first.
                Assert.Equal(new[] { Resources.msgbox2 }, Ui.Sync(window, DialogResult.OK, 1));
            });
        }
    }
}
