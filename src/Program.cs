/*
 * Keeps a destination audio library (dst) in step with a source library (src), and uses a third
 * folder (hires_src) for FLAC versions of DSF files. A sync click plans first: Sync, or
 * HiresLimitedSync when HR_LTD is set, runs on a worker thread, walks src one directory at a time
 * and compares existence and last-write times against dst and hires_src. Each needed action goes
 * into one of the static path lists, and each conversion also adds a cmd.exe argument line to
 * TransCmd. sync_Click then fills the two list views and a SyncReport dialog from those lists. On
 * Yes it deletes, copies and runs the encoder commands, then clears every list, because planning
 * only ever appends to them. Cover copying and artwork embedding are separate menu actions; cover
 * copying reuses three of the same lists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Diagnostics;
using Microsoft.WindowsAPICodePack.Taskbar;
using System.Collections.Generic;
using System.Drawing;
using AudioSync.Properties;
using SharpFlac;

namespace AudioSync
{
    /// <summary>
    /// The main window. Its plan lists and options are static, so the window that a language switch
    /// creates reads the same option values and lists as the one it replaces.
    /// </summary>
    public class AudioSync : Form
    {
        /// <summary>
        /// Paths in dst of new files to copy from src. The copy step gets each source path by
        /// swapping the dst root back to the src root. CoverSyncing and CoverSync_Click use this
        /// list too, for Folder.jpg files.
        /// </summary>
        private static List<String> copy_src2dst = new List<String>();
        /// <summary>
        /// Paths in dst of new files whose source is the matching FLAC under hires_src; the copy
        /// step swaps the dst root for hires_src. Only DSF sources with FLAC output add to this
        /// list.
        /// </summary>
        private static List<String> copy_hires2dst = new List<String>();
        /// <summary>
        /// Paths under hires_src of DSF files to copy in from src. The copy overwrites, because a
        /// DSF can already be at that path when its FLAC is stale.
        /// </summary>
        private static List<String> copy_src2hires = new List<String>();
        /// <summary>
        /// Paths in dst that exist but are older than their src file. They are overwritten from
        /// src.
        /// </summary>
        private static List<String> update_src2dst = new List<String>();
        /// <summary>
        /// Paths in dst that are older than their source, where that source is the FLAC under
        /// hires_src. They are overwritten from there.
        /// </summary>
        private static List<String> update_hires2dst = new List<String>();
        /// <summary>
        /// Paths under hires_src whose DSF is older than the one in src. They are overwritten from
        /// src.
        /// </summary>
        private static List<String> update_src2hires = new List<String>();
        /// <summary>
        /// Paths in dst that an encoder command in TransCmd will create. Before the commands run,
        /// only their parent directories are created.
        /// </summary>
        private static List<String> convert_dst = new List<String>();
        /// <summary>
        /// Paths in dst whose output is stale. Each is deleted before the commands run, so the
        /// encoder writes a fresh file at that path.
        /// </summary>
        private static List<String> convertupdate_dst = new List<String>();
        /// <summary>
        /// Files in dst to delete. With FullSync these are files that have no source, or that have
        /// an extension outside the kept set. CoverSyncing adds Folder.jpg files that have no
        /// counterpart in src.
        /// </summary>
        private static List<String> delete_dst = new List<String>();
        /// <summary>
        /// FLAC files under hires_src that are older than their DSF in src. They are deleted, and
        /// the DSF is queued for copying into hires_src.
        /// </summary>
        private static List<String> delete_hires = new List<String>();
        /// <summary>
        /// Directories in dst that have no matching directory in src. Each is deleted together with
        /// everything inside it.
        /// </summary>
        private static List<String> deletefolder_dst = new List<String>();
        /// <summary>
        /// DSF paths under hires_src that have no FLAC beside them yet are at least as new as the
        /// src copy. They are only listed, with the warning icon, and nothing is done to them.
        /// </summary>
        private static List<String> highlight_hires = new List<String>();
        /// <summary>
        /// Argument strings for cmd.exe, one per conversion, each starting with "/c". Up to four of
        /// them run at once. Each string is added together with exactly one entry in convert_dst or
        /// convertupdate_dst.
        /// </summary>
        private static List<String> TransCmd = new List<String>();
        /// <summary>
        /// Options that AudioSync_Load copies from Settings. InFlac, InDsf and InWv choose which
        /// source formats are converted. CopyDsf and CopyLossy copy files unchanged. HR_LTD
        /// switches planning to HiresLimitedSync, Embed adds Folder.jpg artwork to encoder
        /// commands, and FullSync enables the deletion checks.
        /// </summary>
        public static bool InFlac, InDsf, InWv, CopyLossy, CopyDsf, HR_LTD, Embed, FullSync = false;
        /// <summary>
        /// Limits compared against the bits per sample and the sample rate in a FLAC's STREAMINFO
        /// block; a value equal to its limit is not over it. bit_limit also decides whether FLAC
        /// resampling forces 16-bit output.
        /// </summary>
        public static uint bit_limit = 24, freq_limit = 48000;
        /// <summary>
        /// Output format selected in the settings: 0 m4a, 1 ALAC, 2 FLAC, 3 MP3, as the branch
        /// comments in the planners say. Any other value makes the converting branches add nothing.
        /// </summary>
        public static int opt_format_index;
        /// <summary>
        /// Extension given to converted dst paths through Path.ChangeExtension. FLAC output copies
        /// its source from the dst path with the root swapped, so in that mode this has to name the
        /// FLAC extension.
        /// </summary>
        public static string optextension;
        /// <summary>
        /// Start of the encoder command used for m4a and ALAC output. File arguments are appended
        /// to it directly, so it has to end with a separator.
        /// </summary>
        public static string qaaccmd;
        /// <summary>
        /// Same role as qaaccmd, but used when a source is over the limits in HiresLimitedSync, and
        /// for every WV source there.
        /// </summary>
        public static string soxqaaccmd;
        /// <summary>
        /// The "/c" prefix that makes cmd.exe run the rest of the line and then exit. Only the
        /// metaflac removal command in embedflac uses it.
        /// </summary>
        private string encoderpath = "/c encoder\\";
        /// <summary>
        /// Progress maximum for the run step: the number of copy, update and conversion entries.
        /// Deletions are not counted.
        /// </summary>
        private static int total = 0;
        /// <summary>
        /// Number of finished copies and conversions, reported to the progress bar. It is reset to
        /// 0 after each run, or after the plan is declined.
        /// </summary>
        private static int current = 0;

        private System.Windows.Forms.Button sync;
        private System.Windows.Forms.Button opd_src;
        private System.Windows.Forms.Button opd_dst;
        private System.Windows.Forms.Button opd_hires;
        private System.Windows.Forms.ColumnHeader Change_hires;
        private System.Windows.Forms.Button configue;
        private System.Windows.Forms.ColumnHeader FullPath_hires;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ヘルプToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem INFOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 実行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem カバーをコピーToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 埋め込むToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 同期ToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Planned changes for dst. Column 0 carries only the status icon and column 1 the full
        /// path.
        /// </summary>
        private System.Windows.Forms.ListView listview_dst;
        private System.Windows.Forms.ColumnHeader FullPath;
        private System.Windows.Forms.ColumnHeader Change;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox src;
        private System.Windows.Forms.TextBox dst;
        private System.Windows.Forms.TextBox hires_src;
        /// <summary>
        /// Shows a marquee while planning or checking for a new version, and a count of completed
        /// items while the plan runs.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ToolStripMenuItem 言語ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 日本語ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 英語ToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Planned changes for the hires_src folder, using the same icon and colour scheme as
        /// listview_dst.
        /// </summary>
        private System.Windows.Forms.ListView listview_hires;
        /// <summary>
        /// One folder dialog serves all three folder buttons, so it opens at whichever path was
        /// picked last.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStripMenuItem 简体中文ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新バージョンの確認ToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;

        public AudioSync()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the persisted options into the statics that the planners read. First it installs
        /// this window's FormSynchronizationContext, so that its awaits resume on its own thread.
        /// </summary>
        private void AudioSync_Load(object sender, System.EventArgs e)
        {

            SynchronizationContext.SetSynchronizationContext(new FormSynchronizationContext(this));
            src.Text = Settings.Default.src;
            dst.Text = Settings.Default.dst;
            hires_src.Text = Settings.Default.hires_src;
            InFlac = Settings.Default.InFlac;
            InDsf = Settings.Default.InDsf;
            InWv = Settings.Default.InWv;
            CopyLossy = Settings.Default.CopyLossy;
            CopyDsf = Settings.Default.CopyDsf;
            HR_LTD = Settings.Default.HR_LTD;
            Embed = Settings.Default.Embed;
            FullSync = Settings.Default.FullSync;
            bit_limit = Settings.Default.bit_limit;
            freq_limit = Settings.Default.freq_limit;
            opt_format_index = Settings.Default.opt_format_index;
            optextension = Settings.Default.optextension;
            qaaccmd = Settings.Default.qaaccmd;
            soxqaaccmd = Settings.Default.soxqaaccmd;
        }
        /// <summary>
        /// Looks at every directory below outputfolder; GetDirectories with AllDirectories does not
        /// return outputfolder itself. A directory is handled only if it holds at least one .flac
        /// file and the matching directory under inputfolder, built with ReplaceFirst, holds a
        /// Folder.jpg. Those folders go to embedflac one at a time, each waiting for its process to
        /// exit.
        /// </summary>
        private void embedcompareflac(string inputfolder, string outputfolder)
        {
            //埋め込みのオーデォィオディレクトリが無い場合、スキップさせる
            string[] dstDirs = Directory.GetDirectories(outputfolder, "*", SearchOption.AllDirectories);
            foreach (string dstd in dstDirs)
            {
                var dstfiles = Directory.EnumerateFiles(dstd, "*.flac");
                bool dstfileExists = dstfiles.Any();
                if (dstfileExists)
                {
                    var covers = Directory.EnumerateFiles(dstd.ReplaceFirst(outputfolder, inputfolder), "Folder.jpg");
                    bool coversExists = covers.Any();
                    if (coversExists)
                    {
                        embedflac(dstd.ReplaceFirst(outputfolder, inputfolder), dstd);
                    }
                }
            }
        }
        /// <summary>
        /// Runs one cmd.exe whose line holds two metaflac calls joined by "&amp;". The first strips
        /// every PICTURE block from all .flac files in the folder, and the second imports
        /// Folder.jpg into them. The second call has no "/c" because it runs inside the same cmd
        /// line. "&amp;" runs it whatever the first call returns, and the exit code is not read.
        /// </summary>
        private void embedflac(String coverfolder, String flacfolder)
        {
            string removepicture = encoderpath + "metaflac.exe --remove --block-type=PICTURE --dont-use-padding " + Path.Combine(flacfolder, "*.flac").WQuotes();  //カバーアート削除用コマンド作成
            string importpicture = "encoder\\metaflac.exe --import-picture-from=" + Path.Combine(coverfolder, "Folder.jpg").WQuotes() + " " + Path.Combine(flacfolder, "*.flac").WQuotes();  //カバーアート挿入コマンド作成
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.Arguments = removepicture + "&" + importpicture;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.WaitForExit();
            p.Dispose();
        }


        /// <summary>
        /// Adds an encoder command built from qaaccmd. Artwork comes from the Folder.jpg next to
        /// coversrc, not next to sourcefile. For a DSF source, sourcefile is the FLAC under
        /// hires_src while coversrc is the DSF in src, so the cover is taken from the src folder.
        /// Example: coversrc "D:\M\A\01.dsf" gives cover "D:\M\A\Folder.jpg". The cover is added
        /// only when Embed is set and that file exists.
        /// </summary>
        private void TransCommandAdd(String sourcefile, String dstm4a, String coversrc)
        {
            String cover = Path.Combine(Directory.GetParent(coversrc).FullName, "Folder.jpg");
            if (Embed && System.IO.File.Exists(cover))
            {
                TransCmd.Add(qaaccmd + "--artwork " + cover.WQuotes() + " " + sourcefile.WQuotes() + " -o " + dstm4a.WQuotes()); //変換用コマンド追加
            }
            else
            {
                TransCmd.Add(qaaccmd + sourcefile.WQuotes() + " -o " + dstm4a.WQuotes()); //変換用コマンド追加
            }
        }
        /// <summary>
        /// Same as TransCommandAdd, but starts from soxqaaccmd, the command used when the source
        /// has to be resampled.
        /// </summary>
        private void ResampleTransCommandAdd(String sourcefile, String dstm4a, String coversrc)
        {
            String cover = Path.Combine(Directory.GetParent(coversrc).FullName, "Folder.jpg");
            if (Embed && System.IO.File.Exists(cover))
            {
                TransCmd.Add(soxqaaccmd + "--artwork " + cover.WQuotes() + " " + sourcefile.WQuotes() + " -o " + dstm4a.WQuotes()); //変換用コマンド追加
            }
            else
            {
                TransCmd.Add(soxqaaccmd + sourcefile.WQuotes() + " -o " + dstm4a.WQuotes()); //変換用コマンド追加
            }
        }
        /// <summary>
        /// MP3 output through ffmpeg, using the libmp3lame encoder at a constant 320 kbit/s.
        /// Artwork is not added on this path, even when Embed is set.
        /// </summary>
        private void Mp3TransCommandAdd(String sourcefile, String dstmp3)
        {
            string ffmpegcmd = "/c encoder\\ffmpeg.exe -i ";
            TransCmd.Add(ffmpegcmd + sourcefile.WQuotes() + " -codec:a libmp3lame -b:a 320k " + dstmp3.WQuotes()); //変換用コマンド追加
        }
        /// <summary>
        /// As Mp3TransCommandAdd, with an aresample filter that uses the soxr resampler at
        /// precision 28 and sets the output rate to freq_limit. Example: freq_limit 48000 puts
        /// "osr=48000" into the filter.
        /// </summary>
        private void ResampleMp3TransCommandAdd(String sourcefile, String dstmp3)
        {
            string ffmpegcmd = "/c encoder\\ffmpeg.exe -i ";
            TransCmd.Add(ffmpegcmd + sourcefile.WQuotes() + " -af aresample=resampler=soxr:precision=28:osr=" + freq_limit + " -codec:a libmp3lame -b:a 320k " + dstmp3.WQuotes()); //変換用コマンド追加
        }
        /// <summary>
        /// Plain ffmpeg conversion with no options. The output format follows from the extension of
        /// dstflac.
        /// </summary>
        private void FLACTransCommandAdd(String sourcefile, String dstflac)
        {
            string ffmpegcmd = "/c encoder\\ffmpeg.exe -i ";
            TransCmd.Add(ffmpegcmd + sourcefile.WQuotes() + " " + dstflac.WQuotes()); //変換用コマンド追加
        }
        /// <summary>
        /// Resampling conversion for FLAC output. When bit_limit is 16, "osf=s16" also sets 16-bit
        /// output. Example: 24-bit/96 kHz with limits 16 and 44100 becomes 16-bit/44.1 kHz. With
        /// any other bit_limit only the rate is set, so a 32-bit source over the limit keeps
        /// ffmpeg's default sample format.
        /// </summary>
        private void ResampleFLACTransCommandAdd(String sourcefile, String dstflac)
        {
            string ffmpegcmd = "/c encoder\\ffmpeg.exe -i ";
            if (bit_limit == 16)
            {
                TransCmd.Add(ffmpegcmd + sourcefile.WQuotes() + " -af aresample=resampler=soxr:precision=28:osf=s16:osr=" + freq_limit + " " + dstflac.WQuotes()); //変換用コマンド追加
            }
            else
            {
                TransCmd.Add(ffmpegcmd + sourcefile.WQuotes() + " -af aresample=resampler=soxr:precision=28:osr=" + freq_limit + " " + dstflac.WQuotes()); //変換用コマンド追加
            }
        }

        /// <summary>
        /// Plans cover-art copying for the whole tree in one pass. SearchOption.AllDirectories
        /// finds every Folder.jpg below each root, so this needs no recursion. It adds dst-side
        /// paths to the same lists that sync uses, so the lists should be empty when it is called.
        /// </summary>
        private static void CoverSyncing(String src, String dst)
        {
            String[] covers = Directory.GetFiles(src, "Folder.jpg", SearchOption.AllDirectories);
            foreach (String sf in covers)//コピー先に同じファイルがなかったらコピー
            {
                String df = sf.ReplaceFirst(src, dst);
                // A cover missing from dst is copied; one strictly older than the src copy is
                // overwritten. Equal timestamps leave it alone.
                if (!File.Exists(df))
                {
                    copy_src2dst.Add(df);
                }
                else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                {
                    update_src2dst.Add(df);
                }
            }
            // The second pass runs the other way: a Folder.jpg in dst with no counterpart in src
            // is queued for deletion.
            String[] delcovers = Directory.GetFiles(dst, "Folder.jpg", SearchOption.AllDirectories);
            foreach (String delcover in delcovers)
            {
                String srccover = delcover.ReplaceFirst(dst, src);
                if (!File.Exists(srccover))
                {
                    delete_dst.Add(delcover);
                }
            }
        }
        /// <summary>
        /// Reads the STREAMINFO block with SharpFlac and reports whether the bit depth or the
        /// sample rate is over its limit. Example with limits 24 and 48000: 24/96000 is true
        /// because of the rate, 16/44100 is false, and 24/48000 is false because equal values pass.
        /// </summary>
        private static bool over_HR_LTD(String flac_path)
        {
            FlacParser parser = new FlacParser();
            SharpFlac.DataModel.FlacMetaData metadata = parser.ReadMetadata(flac_path);
            uint bitdepth = metadata.StreamInfo.BitsPerSample;
            uint freq = metadata.StreamInfo.SampleRate;
            return (bitdepth > bit_limit || freq > freq_limit);
        }
        /// <summary>
        /// Checks the sample rate only. It is used for m4a and MP3 output, where HiresLimitedSync
        /// resamples on rate alone. Example: 32-bit/44100 with freq_limit 48000 gives false.
        /// </summary>
        private static bool over_Freq_LTD(String flac_path)
        {
            FlacParser parser = new FlacParser();
            SharpFlac.DataModel.FlacMetaData metadata = parser.ReadMetadata(flac_path);
            uint freq = metadata.StreamInfo.SampleRate;
            return (freq > freq_limit);
        }
        /// <summary>
        /// Plans the work for one src directory and its dst mirror, then calls itself for each
        /// subdirectory. srcRoot stays the top src folder at every depth, so a DSF can be mapped
        /// into hires_src, while src and dst move down together. Every decision compares existence
        /// and last-write times. Equal times count as up to date, so a file is planned only when it
        /// is missing or strictly older.
        /// </summary>
        private void Sync(String src, String dst, String hires_src, String srcRoot, String dstRoot)
        {
            if (InFlac)//InFlac時
            {
                String[] srcfiles = Directory.GetFiles(src, "*.flac");
                foreach (String sf in srcfiles)
                {
                    //コピー先のファイルパスをフルパスから作る
                    String df = Path.ChangeExtension(sf, optextension).ReplaceFirst(src, dst);
                    bool is_NewFile = !File.Exists(df);
                    // The timestamp is read only when the file exists, so inside the if block
                    // exactly one of the two flags is true.
                    bool is_UpdateFile = (is_NewFile) ? false : File.GetLastWriteTime(df) < File.GetLastWriteTime(sf);
                    if (is_NewFile || is_UpdateFile)//コピー先に同じファイルがなかったかつ、更新されていたらコピー
                    {
                        // Index 0 and index 1 queue the same command form through TransCommandAdd.
                        // What differs between them comes from the qaaccmd and optextension
                        // strings held in the settings.
                        if (opt_format_index == 0) //m4a出力だったら変換
                        {
                            if (is_NewFile)
                            {
                                convert_dst.Add(df);
                            }
                            else
                            {
                                convertupdate_dst.Add(df);
                            }
                            TransCommandAdd(sf, df, sf); //変換用コマンド追加
                        }
                        else if (opt_format_index == 1) //ALAC出力だったら変換
                        {
                            if (is_NewFile)
                            {
                                convert_dst.Add(df);
                            }
                            else
                            {
                                convertupdate_dst.Add(df);
                            }
                            TransCommandAdd(sf, df, sf); //変換用コマンド追加
                        }
                        else if (opt_format_index == 2) //FLAC出力だったらコピー
                        {
                            if (is_UpdateFile)
                            {
                                update_src2dst.Add(df);
                            }
                            else
                            {
                                copy_src2dst.Add(df);
                            }
                        }
                        else if (opt_format_index == 3) //MP3出力だったら変換
                        {
                            if (is_NewFile)
                            {
                                convert_dst.Add(df);
                            }
                            else
                            {
                                convertupdate_dst.Add(df);
                            }
                            Mp3TransCommandAdd(sf, df); //変換用コマンド追加
                        }
                    }
                }
            }
            // A DSF in src is never encoded directly. The encoder input is the FLAC at the same
            // relative path under hires_src. When that FLAC is missing or stale, the DSF is copied
            // into hires_src and dst is left for a later run. All of these checks run only when
            // the dst file is missing or older than the DSF.
            if (InDsf)
            {
                String[] srcfiles = Directory.GetFiles(src, "*.dsf");
                foreach (String sf in srcfiles)
                {
                    String df = Path.ChangeExtension(sf, optextension).ReplaceFirst(src, dst);
                    // Example: srcRoot "D:\M", hires_src "H:\R" and sf "D:\M\A\01.dsf" give
                    // "H:\R\A\01.dsf", and that gives "H:\R\A\01.flac".
                    string hires_converted = sf.ReplaceFirst(srcRoot, hires_src);
                    string hires_converted_flac = Path.ChangeExtension(hires_converted, ".flac");
                    bool is_NewFile = !File.Exists(df);
                    bool is_UpdateFile = (is_NewFile) ? false : File.GetLastWriteTime(df) < File.GetLastWriteTime(sf);
                    if (is_NewFile || is_UpdateFile)//コピー先に同じファイルがなかったかつ、更新されていたらコピー
                    {
                        if (File.Exists(hires_converted_flac)) //comparing flac with dsf
                        {
                            // A FLAC older than its DSF is out of date. It is queued for deletion
                            // and the DSF is copied over (with overwrite), in place of converting
                            // from the old FLAC.
                            if (File.GetLastWriteTime(hires_converted_flac) < File.GetLastWriteTime(sf))
                            {
                                delete_hires.Add(hires_converted_flac);
                                copy_src2hires.Add(hires_converted); //変換元をコピー先にコピー
                            }
                            else//変換を行う場合
                            {
                                if (opt_format_index == 0) //m4a出力だったら変換
                                {
                                    if (is_NewFile)
                                    {
                                        convert_dst.Add(df);
                                    }
                                    else
                                    {
                                        convertupdate_dst.Add(df);
                                    }
                                    // The hires FLAC is the encoder input, but sf is passed as the
                                    // cover source so that the artwork comes from the src folder.
                                    TransCommandAdd(hires_converted_flac, df, sf); //変換用コマンド追加
                                }
                                else if (opt_format_index == 1) //ALAC出力だったら変換
                                {
                                    if (is_NewFile)
                                    {
                                        convert_dst.Add(df);
                                    }
                                    else
                                    {
                                        convertupdate_dst.Add(df);
                                    }
                                    TransCommandAdd(hires_converted_flac, df, sf); //変換用コマンド追加
                                }
                                else if (opt_format_index == 2) //FLAC出力だったらコピー
                                {
                                    // With FLAC output, the hires FLAC itself is copied into dst.
                                    // The run step finds it by swapping the dst root for
                                    // hires_src.
                                    if (is_UpdateFile)
                                    {
                                        update_hires2dst.Add(df);
                                    }
                                    else
                                    {
                                        copy_hires2dst.Add(df);
                                    }
                                }
                                else if (opt_format_index == 3) //MP3出力だったら変換
                                {
                                    if (is_NewFile)
                                    {
                                        convert_dst.Add(df);
                                    }
                                    else
                                    {
                                        convertupdate_dst.Add(df);
                                    }
                                    Mp3TransCommandAdd(hires_converted_flac, df);
                                }
                            }
                        }
                        else if (!File.Exists(hires_converted)) //If there is no corresponding DSF.
                        {
                            copy_src2hires.Add(hires_converted); //変換元をコピー先にコピー
                        }
                        else if (File.GetLastWriteTime(hires_converted) < File.GetLastWriteTime(sf))
                        {
                            update_src2hires.Add(hires_converted); //変換元をコピー先にコピー
                        }
                        else//ターゲットフォルダ内にあるDSF対応FLACが新しい場合
                        {
                            highlight_hires.Add(hires_converted); //警告アイコン
                        }
                    }
                }
            }
            // WV is handled like FLAC, except that FLAC output also goes through ffmpeg instead of
            // a copy. The flag tests are in the opposite order from the FLAC block; the result is
            // the same because exactly one flag is true.
            if (InWv)
            {
                String[] srcfiles = Directory.GetFiles(src, "*.wv");
                foreach (String sf in srcfiles)
                {
                    String df = Path.ChangeExtension(sf, optextension).ReplaceFirst(src, dst);
                    bool is_NewFile = !File.Exists(df);
                    bool is_UpdateFile = (is_NewFile) ? false : File.GetLastWriteTime(df) < File.GetLastWriteTime(sf);
                    if (is_NewFile || is_UpdateFile)//コピー先に同じファイルがなかったかつ、更新されていたらコピー
                    {
                        if (opt_format_index == 0) //m4a出力だったら変換
                        {
                            if (is_UpdateFile)
                            {
                                convertupdate_dst.Add(df);
                            }
                            else
                            {
                                convert_dst.Add(df);
                            }
                            TransCommandAdd(sf, df, sf); //変換用コマンド追加
                        }
                        else if (opt_format_index == 1) //ALAC出力だったら変換
                        {
                            if (is_UpdateFile)
                            {
                                convertupdate_dst.Add(df);
                            }
                            else
                            {
                                convert_dst.Add(df);
                            }
                            TransCommandAdd(sf, df, sf); //変換用コマンド追加
                        }
                        else if (opt_format_index == 2) //FLAC出力だったら変換
                        {
                            if (is_UpdateFile)
                            {
                                convertupdate_dst.Add(df);
                            }
                            else
                            {
                                convert_dst.Add(df);
                            }
                            FLACTransCommandAdd(sf, df); //WVからFLACにffmpegで変換用コマンド追加
                        }
                        else if (opt_format_index == 3) //MP3出力だったら変換
                        {
                            if (is_UpdateFile)
                            {
                                convertupdate_dst.Add(df);
                            }
                            else
                            {
                                convert_dst.Add(df);
                            }
                            Mp3TransCommandAdd(sf, df); //変換用コマンド追加
                        }
                    }
                }
            }
            // DSF files copied unchanged keep their .dsf extension in dst. This is separate from
            // InDsf, so with both set a DSF can produce both a copy and a converted file.
            if (CopyDsf)//Copy dsf
            {
                String[] srcfiles = Directory.GetFiles(src, "*.dsf");
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }
            }
            // MP3, AAC and M4A files are copied unchanged, under their own names and extensions.
            if (CopyLossy)//Copy Lossy
            {
                String[] srcfiles;
                srcfiles = Directory.GetFiles(src, "*.mp3");//MP3をコピー先にコピー
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }

                srcfiles = Directory.GetFiles(src, "*.aac");//AACをコピー先にコピー
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }

                srcfiles = Directory.GetFiles(src, "*.m4a");//M4Aをコピー先にコピー
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }
            }

            // Looks only at the immediate contents of the current dst directory; deeper levels are
            // checked when the recursion reaches them. A dst directory that is queued for deletion
            // is not visited again, because the recursion follows only the directories that exist
            // in src.
            if (FullSync)
            {
                if (Directory.Exists(dst))
                {
                    foreach (string dstd in Directory.GetDirectories(dst))
                    {
                        // A dst directory with no counterpart in src is removed as a whole.
                        if (!Directory.Exists(dstd.ReplaceFirst(dst, src)))
                        {
                            deletefolder_dst.Add(dstd);
                        }
                    }
                    foreach (string dstf in Directory.GetFiles(dst))
                    {
                        string ext = Path.GetExtension(dstf);
                        // Files with any other extension are always deleted, including a
                        // Folder.jpg in dst. The comparison is exact, so a name ending in ".FLAC"
                        // counts as another extension.
                        if (ext != ".m4a" && ext != ".dsf" && ext != ".flac" && ext != ".mp3" && ext != ".aac")
                        {
                            delete_dst.Add(dstf);
                        }
                        else
                        {
                            string clearext = dstf.ReplaceFirst(dst, src);
                            string srcflac = Path.ChangeExtension(clearext, ".flac");
                            string srcdsf = Path.ChangeExtension(clearext, ".dsf");
                            string srcwv = Path.ChangeExtension(clearext, ".wv");
                            string srcm4a = Path.ChangeExtension(clearext, ".m4a");
                            string srcmp3 = Path.ChangeExtension(clearext, ".mp3");
                            string srcaac = Path.ChangeExtension(clearext, ".aac");
                            // A kept-extension file survives if src has the same base name with
                            // any of the six source extensions. Example: "E:\O\A\01.m4a" stays
                            // while "D:\M\A\01.flac" or "D:\M\A\01.wv" exists.
                            if (!File.Exists(srcflac) && !File.Exists(srcdsf) && !File.Exists(srcwv) && !File.Exists(srcm4a) && !File.Exists(srcmp3) && !File.Exists(srcaac))
                            {
                                delete_dst.Add(dstf);
                            }
                        }
                    }
                }
            }
            // Recursion goes depth-first through the src subdirectories only, with the dst path
            // built from each one.
            foreach (String sd in Directory.GetDirectories(src))
            {
                Sync(sd, sd.ReplaceFirst(src, dst), hires_src, srcRoot, dstRoot);
            }
        }
        /// <summary>
        /// Same walk and lists as Sync, but a source over the limits is resampled. m4a and MP3
        /// output test the sample rate only; ALAC and FLAC output test bit depth as well. For DSF
        /// sources the limits are read from the FLAC under hires_src. WV sources are never
        /// inspected, because FlacParser is only used on FLAC paths, and are always sent through
        /// the resampling commands.
        /// </summary>
        private void HiresLimitedSync(String src, String dst, String hires_src, String srcRoot, String dstRoot)
        {
            if (InFlac)//InFlac時
            {
                String[] srcfiles = Directory.GetFiles(src, "*.flac");
                foreach (String sf in srcfiles)
                {
                    //コピー先のファイルパスをフルパスから作る
                    String df = Path.ChangeExtension(sf, optextension).ReplaceFirst(src, dst);
                    bool is_NewFile = !File.Exists(df);
                    bool is_UpdateFile = (is_NewFile) ? false : File.GetLastWriteTime(df) < File.GetLastWriteTime(sf);
                    if (is_NewFile || is_UpdateFile)//コピー先に同じファイルがなかったかつ、更新されていたらコピー
                    {
                        switch (opt_format_index)
                        {
                            case 0: //m4a出力
                                if (is_UpdateFile)
                                {
                                    convertupdate_dst.Add(df);
                                }
                                else
                                {
                                    convert_dst.Add(df);
                                }
                                // Example: a 24-bit/96000 FLAC with freq_limit 48000 goes to
                                // soxqaaccmd. A 24-bit/48000 one uses the ordinary qaaccmd.
                                if (over_Freq_LTD(sf))
                                {
                                    ResampleTransCommandAdd(sf, df, sf);
                                }
                                else
                                {
                                    TransCommandAdd(sf, df, sf);
                                }
                                break;
                            case 1: //ALAC出力
                                if (is_UpdateFile)
                                {
                                    convertupdate_dst.Add(df);
                                }
                                else
                                {
                                    convert_dst.Add(df);
                                }
                                if (over_HR_LTD(sf))
                                {
                                    ResampleTransCommandAdd(sf, df, sf);
                                }
                                else
                                {
                                    TransCommandAdd(sf, df, sf);
                                }
                                break;
                            case 2: //FLAC出力
                                // FLAC output is copied when within limits, and re-encoded with
                                // ffmpeg when over. Example with limits 16 and 44100: a 16/44100
                                // file is copied, while a 24/96000 file is converted and lands in
                                // the convert lists.
                                if (over_HR_LTD(sf))
                                {
                                    if (is_UpdateFile)
                                    {
                                        convertupdate_dst.Add(df);
                                    }
                                    else
                                    {
                                        convert_dst.Add(df);
                                    }
                                    ResampleFLACTransCommandAdd(sf, df);
                                }
                                else
                                {
                                    if (is_UpdateFile)
                                    {
                                        update_src2dst.Add(df);
                                    }
                                    else
                                    {
                                        copy_src2dst.Add(df);
                                    }
                                }
                                break;
                            case 3: //MP3出力
                                if (is_UpdateFile)
                                {
                                    convertupdate_dst.Add(df);
                                }
                                else
                                {
                                    convert_dst.Add(df);
                                }
                                if (over_Freq_LTD(sf))
                                {
                                    ResampleMp3TransCommandAdd(sf, df);
                                }
                                else
                                {
                                    Mp3TransCommandAdd(sf, df);
                                }
                                break;
                        }
                    }
                }
            }
            if (InDsf)
            {
                String[] srcfiles = Directory.GetFiles(src, "*.dsf");
                foreach (String sf in srcfiles)
                {
                    String df = Path.ChangeExtension(sf, optextension).ReplaceFirst(src, dst);
                    string hires_converted = sf.ReplaceFirst(srcRoot, hires_src);
                    string hires_converted_flac = Path.ChangeExtension(hires_converted, ".flac");
                    bool is_NewFile = !File.Exists(df);
                    bool is_UpdateFile = (is_NewFile) ? false : File.GetLastWriteTime(df) < File.GetLastWriteTime(sf);
                    if (is_NewFile || is_UpdateFile)//コピー先に同じファイルがなかったかつ、更新されていたらコピー
                    {
                        // The hires FLAC freshness rules match Sync. Only the choice between
                        // normal and resampled commands is added, and it is made from the hires
                        // FLAC's own metadata.
                        if (File.Exists(hires_converted_flac)) //HIRES_SRCにFLACあり
                        {
                            if (File.GetLastWriteTime(hires_converted_flac) < File.GetLastWriteTime(sf))
                            {
                                delete_hires.Add(hires_converted_flac);
                                copy_src2hires.Add(hires_converted); //変換元をコピー先にコピー
                            }
                            else//変換を行う場合
                            {
                                switch (opt_format_index)
                                {
                                    case 0: //m4a出力時
                                        if (is_UpdateFile)
                                        {
                                            convertupdate_dst.Add(df);
                                        }
                                        else
                                        {
                                            convert_dst.Add(df);
                                        }
                                        if (over_Freq_LTD(hires_converted_flac))
                                        {
                                            ResampleTransCommandAdd(hires_converted_flac, df, sf); //変換用コマンド追加
                                        }
                                        else
                                        {
                                            TransCommandAdd(hires_converted_flac, df, sf);
                                        }
                                        break;
                                    case 1: //ALAC出力
                                        if (is_UpdateFile)
                                        {
                                            convertupdate_dst.Add(df);
                                        }
                                        else
                                        {
                                            convert_dst.Add(df);
                                        }
                                        if (over_HR_LTD(hires_converted_flac))
                                        {
                                            ResampleTransCommandAdd(hires_converted_flac, df, sf);
                                        }
                                        else
                                        {
                                            TransCommandAdd(hires_converted_flac, df, sf);
                                        }
                                        break;
                                    case 2: //FLAC出力
                                        // Over the limits, the hires FLAC is re-encoded into dst;
                                        // within them it is copied from hires_src as in Sync.
                                        if (over_HR_LTD(hires_converted_flac))
                                        {
                                            if (is_UpdateFile)
                                            {
                                                convertupdate_dst.Add(df);
                                            }
                                            else
                                            {
                                                convert_dst.Add(df);
                                            }
                                            ResampleFLACTransCommandAdd(hires_converted_flac, df);
                                        }
                                        else
                                        {
                                            if (is_UpdateFile)
                                            {
                                                update_hires2dst.Add(df);
                                            }
                                            else
                                            {
                                                copy_hires2dst.Add(df);
                                            }
                                        }
                                        break;
                                    case 3: //MP3出力
                                        if (is_UpdateFile)
                                        {
                                            convertupdate_dst.Add(df);
                                        }
                                        else
                                        {
                                            convert_dst.Add(df);
                                        }
                                        if (over_Freq_LTD(hires_converted_flac))
                                        {
                                            ResampleMp3TransCommandAdd(hires_converted_flac, df);
                                        }
                                        else
                                        {
                                            Mp3TransCommandAdd(hires_converted_flac, df); //変換用コマンド追加
                                        }
                                        break;
                                }
                            }
                        }
                        else if (!File.Exists(hires_converted)) //If there is no corresponding DSF.
                        {
                            copy_src2hires.Add(hires_converted); //変換元をコピー先にコピー
                        }
                        else if (File.GetLastWriteTime(hires_converted) < File.GetLastWriteTime(sf))
                        {
                            update_src2hires.Add(hires_converted); //変換元をコピー先にコピー
                        }
                        else//ターゲットフォルダ内にあるDSF対応FLACが新しい場合
                        {
                            highlight_hires.Add(hires_converted); //警告アイコン
                        }
                    }
                }
            }
            if (InWv)
            {
                String[] srcfiles = Directory.GetFiles(src, "*.wv");
                foreach (String sf in srcfiles)
                {
                    String df = Path.ChangeExtension(sf, optextension).ReplaceFirst(src, dst);
                    bool is_NewFile = !File.Exists(df);
                    bool is_UpdateFile = (is_NewFile) ? false : File.GetLastWriteTime(df) < File.GetLastWriteTime(sf);
                    if (is_NewFile || is_UpdateFile)//コピー先に同じファイルがなかったかつ、更新されていたらコピー
                    {
                        // No metadata is read for WV, so every branch uses a resampling command.
                        // Every WV output is therefore set to freq_limit, and with bit_limit 16
                        // the FLAC output is also 16-bit.
                        switch (opt_format_index)
                        {
                            case 0: //m4a出力
                                if (is_UpdateFile)
                                {
                                    convertupdate_dst.Add(df);
                                }
                                else
                                {
                                    convert_dst.Add(df);
                                }
                                ResampleTransCommandAdd(sf, df, sf);
                                break;
                            case 1: //ALAC出力
                                if (is_UpdateFile)
                                {
                                    convertupdate_dst.Add(df);
                                }
                                else
                                {
                                    convert_dst.Add(df);
                                }
                                ResampleTransCommandAdd(sf, df, sf);
                                break;
                            case 2: //FLAC出力
                                if (is_UpdateFile)
                                {
                                    convertupdate_dst.Add(df);
                                }
                                else
                                {
                                    convert_dst.Add(df);
                                }
                                ResampleFLACTransCommandAdd(sf, df); //WVからFLACにffmpegで変換用コマンド追加
                                break;
                            case 3: //MP3出力
                                if (is_UpdateFile)
                                {
                                    convertupdate_dst.Add(df);
                                }
                                else
                                {
                                    convert_dst.Add(df);
                                }
                                ResampleMp3TransCommandAdd(sf, df); //変換用コマンド追加
                                break;
                        }
                    }
                }
            }
            if (CopyDsf)//if copying dsfs
            {
                String[] srcfiles = Directory.GetFiles(src, "*.dsf");//dsfをコピー先にコピー
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }
            }
            if (CopyLossy)//if copying lossys
            {
                String[] srcfiles;
                srcfiles = Directory.GetFiles(src, "*.mp3");//MP3をコピー先にコピー
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }
                srcfiles = Directory.GetFiles(src, "*.aac");//AACをコピー先にコピー
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }
                srcfiles = Directory.GetFiles(src, "*.m4a");//M4Aをコピー先にコピー
                foreach (String sf in srcfiles)
                {
                    String df = sf.ReplaceFirst(src, dst);//コピー先のファイルパスをフルパスから作る
                    if (!File.Exists(df))//コピー先に同じファイルがなかったらコピー
                    {
                        copy_src2dst.Add(df);
                    }
                    else if (File.GetLastWriteTime(df) < File.GetLastWriteTime(sf))//タイムスタンプ比較で送信元が新しかったら更新
                    {
                        update_src2dst.Add(df);
                    }
                }
            }
            // The same deletion checks as in Sync, applied to the current dst directory only.
            if (FullSync)
            {
                if (Directory.Exists(dst))
                {
                    foreach (string dstd in Directory.GetDirectories(dst))
                    {
                        if (!Directory.Exists(dstd.ReplaceFirst(dst, src)))
                        {
                            deletefolder_dst.Add(dstd);
                        }
                    }
                    foreach (string dstf in Directory.GetFiles(dst))
                    {
                        string ext = Path.GetExtension(dstf);
                        if (ext != ".m4a" && ext != ".dsf" && ext != ".flac" && ext != ".mp3" && ext != ".aac")
                        {
                            delete_dst.Add(dstf);
                        }
                        else
                        {
                            string clearext = dstf.ReplaceFirst(dst, src);
                            string srcflac = Path.ChangeExtension(clearext, ".flac");
                            string srcdsf = Path.ChangeExtension(clearext, ".dsf");
                            string srcwv = Path.ChangeExtension(clearext, ".wv");
                            string srcm4a = Path.ChangeExtension(clearext, ".m4a");
                            string srcmp3 = Path.ChangeExtension(clearext, ".mp3");
                            string srcaac = Path.ChangeExtension(clearext, ".aac");
                            if (!File.Exists(srcflac) && !File.Exists(srcdsf) && !File.Exists(srcwv) && !File.Exists(srcm4a) && !File.Exists(srcmp3) && !File.Exists(srcaac))
                            {
                                delete_dst.Add(dstf);
                            }
                        }
                    }
                }
            }
            // Recursion into the src subdirectories, keeping the roots fixed, as in Sync.
            foreach (String sd in Directory.GetDirectories(src))
            {
                HiresLimitedSync(sd, sd.ReplaceFirst(src, dst), hires_src, srcRoot, dstRoot);
            }
        }
        /// <summary>
        /// Refits both list views' columns to their content whenever the window size changes.
        /// </summary>
        private void AudioSync_Resize(object sender, EventArgs e)
        {
            listview_hires.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            listview_dst.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }


        /// <summary>
        /// The downloaded text, trimmed of white space and line breaks, is compared with
        /// Application.ProductVersion as a plain string. Any difference leads to the download
        /// prompt. The download runs off the UI thread, and the code after await runs on it again;
        /// a failed download is reported there with msgbox_error.
        /// </summary>
        private async void 新バージョンの確認ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.MarqueeAnimationSpeed = 1;
            // Written by the worker lambda and read after the await, on the UI thread, once the
            // task has finished.
            string newversion = "";
            try
            {
                await Task.Run(() =>
                {
                    // Reads the whole response from Settings.Default.update_url as text. Any
                    // network or stream error ends up in the catch below.
                    using (System.Net.WebClient webClient = new System.Net.WebClient())
                    using (Stream getstream = webClient.OpenRead(Settings.Default.update_url))
                    using (StreamReader reader = new StreamReader(getstream))
                    {
                        newversion = reader.ReadToEnd();
                    }
                });
            }
            catch (Exception ex)
            {
                progressBar1.Style = ProgressBarStyle.Continuous;
                progressBar1.MarqueeAnimationSpeed = 0;
                MessageBox.Show(Resources.msgbox_error + ex.Message);
                return;
            }
            if (Application.ProductVersion != newversion.Trim())
            {
                progressBar1.Style = ProgressBarStyle.Continuous;
                progressBar1.MarqueeAnimationSpeed = 0;
                DialogResult Result = MessageBox.Show(Resources.msgbox_haveupdate, "AudioSync", MessageBoxButtons.YesNo);
                if (Result == DialogResult.Yes)
                {
                    // Starts the download page in the shell's default handler for the address.
                    Process.Start("https://downloads.example/AudioSync/latest/download");
                }
            }
            else
            {
                progressBar1.Style = ProgressBarStyle.Continuous;
                progressBar1.MarqueeAnimationSpeed = 0;
                MessageBox.Show(Resources.msgbox_noupdate);
            }
        }

        /// <summary>
        /// Shows the product version followed by a credit line.
        /// </summary>
        private void INFO_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Application.ProductVersion + Environment.NewLine + "By Welrano");
        }
        /// <summary>
        /// Sets the English culture as the default for new threads and for this one. It then starts
        /// a new STA thread with its own message loop and a new AudioSync, and disposes this
        /// window. The new form's InitializeComponent loads its localized resources under that
        /// culture. WinForms dialogs need an STA thread. The new thread is a foreground thread, so
        /// the process keeps running while its window is open.
        /// </summary>
        private void 英語ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CultureInfo ci = CultureInfo.CreateSpecificCulture("en-US");
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = ci;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
            var st = new Thread(
                    () => {
                        Application.Run(new AudioSync());
                    });
            st.SetApartmentState(ApartmentState.STA);
            st.Start();
            Dispose();
        }

        /// <summary>
        /// Same switch as the English item, with the ja-JP culture.
        /// </summary>
        private void 日本語ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CultureInfo ci = CultureInfo.CreateSpecificCulture("ja-JP");
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = ci;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
            var st = new Thread(
                    () => {
                        Application.Run(new AudioSync());
                    });
            st.SetApartmentState(ApartmentState.STA);
            st.Start();
            Dispose();
        }
        /// <summary>
        /// Same switch as the English item, with the zh-CN culture.
        /// </summary>
        private void 简体中文ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CultureInfo ci = CultureInfo.CreateSpecificCulture("zh-CN");
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = ci;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
            var st = new Thread(
                    () => {
                        Application.Run(new AudioSync());
                    });
            st.SetApartmentState(ApartmentState.STA);
            st.Start();
            Dispose();
        }


        /// <summary>
        /// Plan, preview, then run. The plan is built on a worker thread and shown in both list
        /// views and the SyncReport dialog; nothing on disk changes until the dialog returns Yes.
        /// The run then deletes, copies and converts in a fixed order, and both the Yes and No
        /// paths clear every plan list.
        /// </summary>
        private async void sync_Click(object sender, System.EventArgs e)
        {
            // At least one convert or copy option must be on, or there would be nothing to plan.
            if (!InFlac && !InDsf && !InWv && !CopyDsf && !CopyLossy)
            {
                System.Windows.Forms.MessageBox.Show(Resources.msgbox1);
                return;
            }
            if (!Directory.Exists(src.Text) || !Directory.Exists(dst.Text))
            {
                System.Windows.Forms.MessageBox.Show(Resources.msgbox2);
                return;
            }
            // hires_src has to exist only when DSF conversion is on, since only the InDsf blocks
            // map paths into it.
            if (!Directory.Exists(hires_src.Text) && InDsf)
            {
                System.Windows.Forms.MessageBox.Show(Resources.msgbox4);
                return;
            }
            // Planning has no known length, so the taskbar and the bar show indeterminate progress
            // until it ends.
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Indeterminate);
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.MarqueeAnimationSpeed = 15;
            progressBar1.UseWaitCursor = true;
            sync.Enabled = false;
            await Task.Run(() => {
                if (HR_LTD)
                {
                    // The src text is passed as both src and srcRoot. src moves down the tree
                    // during recursion while srcRoot stays the base for the hires_src mapping.
                    HiresLimitedSync(src.Text, dst.Text, hires_src.Text, src.Text, dst.Text);
                }
                else
                {
                    Sync(src.Text, dst.Text, hires_src.Text, src.Text, dst.Text);
                }
            });

            // BeginUpdate stops a redraw for every added row, and the finally block makes sure
            // EndUpdate runs even if filling fails.
            listview_dst.BeginUpdate();
            listview_hires.BeginUpdate();
            try
            {
                listview_dst.Items.Clear();
                listview_hires.Items.Clear();
                // arr[0] is never set, so column 0 shows only the icon. The image indexes follow
                // imageList1: 0 add (green), 1 update (blue), 2 remove (gray), 3 warning (red).
                string[] arr = new string[2];
                for (int i = 0; i < copy_src2dst.Count; i++)
                {
                    arr[1] = copy_src2dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 0;
                    itm.SubItems[1].ForeColor = Color.Green;
                    // Without this, the item's own style would override the sub-item colour just
                    // set.
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < copy_hires2dst.Count; i++)
                {
                    arr[1] = copy_hires2dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 0;
                    itm.SubItems[1].ForeColor = Color.Green;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < update_src2dst.Count; i++)
                {
                    arr[1] = update_src2dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 1;
                    itm.SubItems[1].ForeColor = Color.Blue;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < update_hires2dst.Count; i++)
                {
                    arr[1] = update_hires2dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 1;
                    itm.SubItems[1].ForeColor = Color.Blue;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < convert_dst.Count; i++)
                {
                    arr[1] = convert_dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 0;
                    itm.SubItems[1].ForeColor = Color.Green;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < convertupdate_dst.Count; i++)
                {
                    arr[1] = convertupdate_dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 1;
                    itm.SubItems[1].ForeColor = Color.Blue;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < delete_dst.Count; i++)
                {
                    arr[1] = delete_dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 2;
                    itm.SubItems[1].ForeColor = Color.Gray;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }

                for (int i = 0; i < deletefolder_dst.Count; i++)
                {
                    arr[1] = deletefolder_dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 2;
                    itm.SubItems[1].ForeColor = Color.Gray;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }

                // The second view lists only work inside hires_src: DSF copies and updates,
                // warnings, and stale FLAC deletions.
                for (int i = 0; i < copy_src2hires.Count; i++)
                {
                    arr[1] = copy_src2hires[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 0;
                    itm.SubItems[1].ForeColor = Color.Green;
                    itm.UseItemStyleForSubItems = false;
                    listview_hires.Items.Add(itm);
                }
                for (int i = 0; i < update_src2hires.Count; i++)
                {
                    arr[1] = update_src2hires[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 1;
                    itm.SubItems[1].ForeColor = Color.Blue;
                    itm.UseItemStyleForSubItems = false;
                    listview_hires.Items.Add(itm);
                }
                for (int i = 0; i < highlight_hires.Count; i++)
                {
                    arr[1] = highlight_hires[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 3;
                    itm.SubItems[1].ForeColor = Color.Red;
                    itm.UseItemStyleForSubItems = false;
                    listview_hires.Items.Add(itm);
                }
                for (int i = 0; i < delete_hires.Count; i++)
                {
                    arr[1] = delete_hires[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 2;
                    itm.SubItems[1].ForeColor = Color.Gray;
                    itm.UseItemStyleForSubItems = false;
                    listview_hires.Items.Add(itm);
                }
                listview_hires.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                listview_dst.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            finally
            {
                listview_dst.EndUpdate();
                listview_hires.EndUpdate();
            }
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.MarqueeAnimationSpeed = 0;
            progressBar1.UseWaitCursor = false;
            // Each label's text has its count appended. ADD sums all three kinds of new dst file;
            // for example 2 copies, 1 hires copy and 4 conversions show 7. Entries inside
            // hires_src are counted on separate labels.
            SyncReport SR_Dialog = new SyncReport();
            SR_Dialog.HR_LTD_ADD.Text = SR_Dialog.HR_LTD_ADD.Text + copy_src2hires.Count;
            SR_Dialog.HR_LTD_UPDATE.Text = SR_Dialog.HR_LTD_UPDATE.Text + update_src2hires.Count;
            SR_Dialog.HR_LTD_DELETE.Text = SR_Dialog.HR_LTD_DELETE.Text + delete_hires.Count;
            SR_Dialog.HR_LTD_HIGHLIGHT.Text = SR_Dialog.HR_LTD_HIGHLIGHT.Text + highlight_hires.Count;
            SR_Dialog.ADD.Text = SR_Dialog.ADD.Text + (copy_src2dst.Count + copy_hires2dst.Count + convert_dst.Count);
            SR_Dialog.UPDATE.Text = SR_Dialog.UPDATE.Text + (update_src2dst.Count + update_hires2dst.Count + convertupdate_dst.Count);
            SR_Dialog.DELETE.Text = SR_Dialog.DELETE.Text + delete_dst.Count;
            SR_Dialog.DELETEFOLDER.Text = SR_Dialog.DELETEFOLDER.Text + deletefolder_dst.Count;
            DialogResult Result = SR_Dialog.ShowDialog();

            if (Result == System.Windows.Forms.DialogResult.Yes)
            {
                SR_Dialog.Close();
                progressBar1.UseWaitCursor = true;
                // total equals the number of progress reports. One comes from each copy or update,
                // and one from each TransCmd entry, which matches convert_dst plus
                // convertupdate_dst one for one. Example: 3 copies and 2 conversions give 5; the
                // copies take the bar to 3 and the commands finish it at 5.
                total = (convert_dst.Count + convertupdate_dst.Count) + (copy_src2dst.Count + copy_hires2dst.Count + copy_src2hires.Count + update_src2dst.Count + update_hires2dst.Count + update_src2hires.Count);
                progressBar1.Maximum = total;
                // Progress<int> captures the synchronization context installed in AudioSync_Load
                // when it is created, so this handler runs on the UI thread even though the
                // reports come from worker threads.
                var progressHandler = new Progress<int>(value =>
                {
                    TaskbarManager.Instance.SetProgressValue(value, total);
                    progressBar1.Value = value;
                });
                IProgress<int> progress = progressHandler;
                try
                {
                    await Task.Run(() =>
                    {
                        // Deletions come first. Removing stale converted outputs before the
                        // encoders start means each command writes to a path that no longer
                        // exists.
                        for (int i = 0; i < delete_dst.Count; i++)
                        {
                            File.Delete(delete_dst[i]);
                        }
                        for (int i = 0; i < deletefolder_dst.Count; i++)
                        {
                            // The second argument makes the delete remove the folder's whole
                            // contents.
                            Directory.Delete(deletefolder_dst[i], true);
                        }
                        for (int i = 0; i < delete_hires.Count; i++)
                        {
                            File.Delete(delete_hires[i]);
                        }
                        for (int i = 0; i < convertupdate_dst.Count; i++)
                        {
                            File.Delete(convertupdate_dst[i]);
                        }
                        // New-file copies create their directory first and copy without overwrite,
                        // which matches the planner's finding that the target did not exist.
                        for (int i = 0; i < copy_src2dst.Count; i++)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(copy_src2dst[i]));
                            // The src source is found by swapping the dst root for the src root.
                            // Example: "E:\O\A\01.flac" becomes "D:\M\A\01.flac".
                            string sourcefile = copy_src2dst[i].ReplaceFirst(dst.Text, src.Text);
                            File.Copy(sourcefile, copy_src2dst[i]);
                            current++;
                            progress.Report(current);
                        }
                        for (int i = 0; i < copy_hires2dst.Count; i++)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(copy_hires2dst[i]));
                            string sourcefile = copy_hires2dst[i].ReplaceFirst(dst.Text, hires_src.Text);
                            File.Copy(sourcefile, copy_hires2dst[i]);
                            current++;
                            progress.Report(current);
                        }
                        for (int i = 0; i < copy_src2hires.Count; i++)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(copy_src2hires[i]));
                            // The source is the DSF found by swapping hires_src back to src.
                            // Overwrite is on because the DSF may already be there beside a stale
                            // FLAC.
                            string sourcefile = copy_src2hires[i].ReplaceFirst(hires_src.Text, src.Text);
                            File.Copy(sourcefile, copy_src2hires[i], true);
                            current++;
                            progress.Report(current);
                        }
                        // Updated files already have their directory, so the copy simply
                        // overwrites the existing file.
                        for (int i = 0; i < update_src2dst.Count; i++)
                        {
                            String sourcefile = update_src2dst[i].ReplaceFirst(dst.Text, src.Text);
                            File.Copy(sourcefile, update_src2dst[i], true);
                            current++;
                            progress.Report(current);
                        }
                        for (int i = 0; i < update_hires2dst.Count; i++)
                        {
                            String sourcefile = update_hires2dst[i].ReplaceFirst(dst.Text, hires_src.Text);
                            File.Copy(sourcefile, update_hires2dst[i], true);
                            current++;
                            progress.Report(current);
                        }
                        for (int i = 0; i < update_src2hires.Count; i++)
                        {
                            String sourcefile = update_src2hires[i].ReplaceFirst(hires_src.Text, src.Text);
                            File.Copy(sourcefile, update_src2hires[i], true);
                            current++;
                            progress.Report(current);
                        }
                        // Encoders write into these paths, so their folders must exist first.
                        // Stale outputs were deleted from folders that still exist.
                        for (int i = 0; i < convert_dst.Count; i++)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(convert_dst[i]));
                        }
                        // Runs at most four cmd.exe processes at a time and waits for each to
                        // exit. Exit codes are not read: progress counts finished processes, not
                        // successful conversions.
                        Parallel.ForEach(TransCmd, new ParallelOptions { MaxDegreeOfParallelism = 4 }, command => //並列処理
                        {
                            Process p = new Process();
                            p.StartInfo.FileName = "cmd.exe";
                            p.StartInfo.Arguments = command;
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.CreateNoWindow = true;
                            p.Start();
                            p.WaitForExit();
                            p.Dispose();
                            // Several workers finish at the same time here, so the shared counter
                            // needs an atomic increment; the copy loops above run on a single
                            // thread and use ++.
                            Interlocked.Increment(ref current);
                            progress.Report(current);
                        });
                    });
                    // Reached only when every step inside Task.Run completed. An exception in any
                    // step skips the steps after it and arrives through the await at the catch.
                    progressBar1.UseWaitCursor = false;
                    System.Media.SystemSounds.Asterisk.Play();
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
                    progressBar1.Value = 0;
                    System.Windows.Forms.MessageBox.Show(Resources.msgbox8);
                }
                catch (Exception ex)
                {
                    progressBar1.UseWaitCursor = false;
                    System.Media.SystemSounds.Hand.Play();
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Error);
                    System.Windows.Forms.MessageBox.Show(Resources.msgbox_error + ex.Message);
                }
                // Planning only appends, so every list must be emptied here, or the next plan
                // would repeat old entries.
                current = 0;
                copy_src2dst.Clear();
                copy_hires2dst.Clear();
                copy_src2hires.Clear();
                update_src2dst.Clear();
                update_hires2dst.Clear();
                update_src2hires.Clear();
                delete_dst.Clear();
                deletefolder_dst.Clear();
                delete_hires.Clear();
                convert_dst.Clear();
                convertupdate_dst.Clear();
                highlight_hires.Clear();
                TransCmd.Clear();
                listview_dst.Items.Clear();
                listview_hires.Items.Clear();
                sync.Enabled = true;
            }
            else if (Result == DialogResult.No)
            {
                // Declining the plan clears the lists but leaves both list views showing it.
                SR_Dialog.Close();
                current = 0;
                copy_src2dst.Clear();
                copy_hires2dst.Clear();
                copy_src2hires.Clear();
                update_src2dst.Clear();
                update_hires2dst.Clear();
                update_src2hires.Clear();
                delete_dst.Clear();
                deletefolder_dst.Clear();
                delete_hires.Clear();
                convert_dst.Clear();
                convertupdate_dst.Clear();
                highlight_hires.Clear();
                TransCmd.Clear();
                sync.Enabled = true;
            }
        }

        /// <summary>
        /// Allows only one settings window; a second click brings the open one forward. Other
        /// owned forms (Mono keeps a hidden one after each message box) are passed over.
        /// </summary>
        private void configue_Click(object sender, EventArgs e)
        {
            if (!OwnedForms.OfType<Configue>().Any())
            {
                var fg = new Configue();
                // Registering it as an owned form is what lets the OwnedForms check above find it
                // again.
                AddOwnedForm(fg);
                fg.Show();
            }
            else
            {
                OwnedForms.OfType<Configue>().First().Activate();
            }
        }
        /// <summary>
        /// Sets the hires_src folder text only when the dialog returns OK; cancelling leaves it
        /// unchanged.
        /// </summary>
        private void opd_hires_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                hires_src.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Same as the hires folder button, for the dst text box.
        /// </summary>
        private void opd_dst_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                dst.Text = folderBrowserDialog1.SelectedPath;
            }
        }



        /// <summary>
        /// Same as the hires folder button, for the src text box.
        /// </summary>
        private void opd_src_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                src.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Embedding art works only with FLAC output (index 2); other formats get a message
        /// instead. The folder walk and the metaflac runs happen on a worker thread.
        /// </summary>
        private async void embed_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(src.Text) || !Directory.Exists(dst.Text))
            {
                System.Windows.Forms.MessageBox.Show(Resources.msgbox2);
                return;
            }
            if (opt_format_index == 2)
            {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Indeterminate);
                await Task.Run(() => {
                    embedcompareflac(src.Text, dst.Text);
                });
                System.Media.SystemSounds.Asterisk.Play();
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
                // Setting Maximum and then 0 leaves the bar empty after the run.
                progressBar1.Value = progressBar1.Maximum;
                progressBar1.Value = 0;
                System.Windows.Forms.MessageBox.Show(Resources.msgbox6);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Resources.msgbox7);
            }


        }

        /// <summary>
        /// Plans and applies Folder.jpg copying in one step. The plan is built on the UI thread,
        /// then shown in listview_dst behind a Yes/No prompt. It uses copy_src2dst, update_src2dst
        /// and delete_dst, and clears only those three lists at the end, whatever the answer.
        /// </summary>
        private async void CoverSync_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(src.Text) || !Directory.Exists(dst.Text))
            {
                System.Windows.Forms.MessageBox.Show(Resources.msgbox2);
                return;
            }
            // The view is emptied before planning so that it shows only cover changes.
            listview_dst.Items.Clear();
            CoverSyncing(src.Text, dst.Text);
            listview_dst.BeginUpdate();
            try
            {
                string[] arr = new string[2];
                for (int i = 0; i < copy_src2dst.Count; i++)
                {
                    arr[1] = copy_src2dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 0;
                    itm.SubItems[1].ForeColor = Color.Green;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < update_src2dst.Count; i++)
                {
                    arr[1] = update_src2dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 1;
                    itm.SubItems[1].ForeColor = Color.Blue;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                for (int i = 0; i < delete_dst.Count; i++)
                {
                    arr[1] = delete_dst[i];
                    ListViewItem itm = new ListViewItem(arr);
                    itm.ImageIndex = 2;
                    itm.SubItems[1].ForeColor = Color.Gray;
                    itm.UseItemStyleForSubItems = false;
                    listview_dst.Items.Add(itm);
                }
                listview_dst.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            finally
            {
                listview_dst.EndUpdate();
            }

            DialogResult Result = System.Windows.Forms.MessageBox.Show(Resources.msgbox9, "AudioSync", MessageBoxButtons.YesNo);
            if (Result == DialogResult.Yes)
            {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Indeterminate);
                // Copies, then updates, then deletions, on a worker thread. None of them report
                // progress.
                await Task.Run(() =>
                {
                    for (int i = 0; i < copy_src2dst.Count; i++)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(copy_src2dst[i]));
                        string sourcefile = copy_src2dst[i].ReplaceFirst(dst.Text, src.Text);
                        File.Copy(sourcefile, copy_src2dst[i]);
                    }
                    for (int i = 0; i < update_src2dst.Count; i++)
                    {
                        String sourcefile = update_src2dst[i].ReplaceFirst(dst.Text, src.Text);
                        File.Copy(sourcefile, update_src2dst[i], true);
                    }
                    for (int i = 0; i < delete_dst.Count; i++)
                    {
                        File.Delete(delete_dst[i]);
                    }
                });
                System.Media.SystemSounds.Asterisk.Play();
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
                System.Windows.Forms.MessageBox.Show(Resources.msgbox8);
            }
            copy_src2dst.Clear();
            update_src2dst.Clear();
            delete_dst.Clear();
        }

        /// <summary>
        /// Writes only the three folder paths back to Settings on closing, so they are filled in
        /// again at the next start.
        /// </summary>
        private void AudioSync_Closed(object sender, FormClosedEventArgs e)
        {
            Settings.Default.src = src.Text;
            Settings.Default.dst = dst.Text;
            Settings.Default.hires_src = hires_src.Text;
            Settings.Default.Save();
        }

        /// <summary>
        /// The components container holds imageList1 and toolTip1, the two components created with
        /// it, so disposing the container releases them with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the window. ApplyResources reads the text and layout for each control under the
        /// current UI culture, which is how the language switch changes the new window. Both the
        /// sync button and the sync menu item are wired to sync_Click. imageList1 supplies the four
        /// icons whose indexes the list views use, and Load, Resize and FormClosed are connected
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioSync));
            this.FullPath_hires = new System.Windows.Forms.ColumnHeader();
            this.sync = new System.Windows.Forms.Button();
            this.opd_src = new System.Windows.Forms.Button();
            this.opd_dst = new System.Windows.Forms.Button();
            this.opd_hires = new System.Windows.Forms.Button();
            this.listview_hires = new System.Windows.Forms.ListView();
            this.Change_hires = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.configue = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.実行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.カバーをコピーToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.埋め込むToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.同期ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.言語ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.英語ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.日本語ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.简体中文ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ヘルプToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.INFOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新バージョンの確認ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dst = new System.Windows.Forms.TextBox();
            this.listview_dst = new System.Windows.Forms.ListView();
            this.Change = new System.Windows.Forms.ColumnHeader();
            this.FullPath = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.hires_src = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.src = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // FullPath_hires
            // 
            resources.ApplyResources(this.FullPath_hires, "FullPath_hires");
            // 
            // sync
            // 
            resources.ApplyResources(this.sync, "sync");
            this.sync.FlatAppearance.BorderSize = 0;
            this.sync.Name = "sync";
            this.toolTip1.SetToolTip(this.sync, resources.GetString("sync.ToolTip"));
            this.sync.UseVisualStyleBackColor = true;
            this.sync.Click += new System.EventHandler(this.sync_Click);
            // 
            // opd_src
            // 
            resources.ApplyResources(this.opd_src, "opd_src");
            this.opd_src.Name = "opd_src";
            this.opd_src.UseVisualStyleBackColor = true;
            this.opd_src.Click += new System.EventHandler(this.opd_src_Click);
            // 
            // opd_dst
            // 
            resources.ApplyResources(this.opd_dst, "opd_dst");
            this.opd_dst.Name = "opd_dst";
            this.opd_dst.UseVisualStyleBackColor = true;
            this.opd_dst.Click += new System.EventHandler(this.opd_dst_Click);
            // 
            // opd_hires
            // 
            resources.ApplyResources(this.opd_hires, "opd_hires");
            this.opd_hires.Name = "opd_hires";
            this.opd_hires.UseVisualStyleBackColor = true;
            this.opd_hires.Click += new System.EventHandler(this.opd_hires_Click);
            // 
            // listview_hires
            // 
            resources.ApplyResources(this.listview_hires, "listview_hires");
            this.listview_hires.BackColor = System.Drawing.SystemColors.Window;
            this.listview_hires.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Change_hires,
            this.FullPath_hires});
            this.listview_hires.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listview_hires.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listview_hires.Name = "listview_hires";
            this.listview_hires.SmallImageList = this.imageList1;
            this.listview_hires.UseCompatibleStateImageBehavior = false;
            this.listview_hires.View = System.Windows.Forms.View.Details;
            // 
            // Change_hires
            // 
            resources.ApplyResources(this.Change_hires, "Change_hires");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "item_add_small.png");
            this.imageList1.Images.SetKeyName(1, "so_update_right_small.png");
            this.imageList1.Images.SetKeyName(2, "item_remove.png");
            this.imageList1.Images.SetKeyName(3, "msg_warning_small.png");
            // 
            // configue
            // 
            resources.ApplyResources(this.configue, "configue");
            this.configue.FlatAppearance.BorderSize = 0;
            this.configue.Name = "configue";
            this.toolTip1.SetToolTip(this.configue, resources.GetString("configue.ToolTip"));
            this.configue.UseVisualStyleBackColor = true;
            this.configue.Click += new System.EventHandler(this.configue_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.実行ToolStripMenuItem,
            this.言語ToolStripMenuItem,
            this.ヘルプToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // 実行ToolStripMenuItem
            // 
            this.実行ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.カバーをコピーToolStripMenuItem,
            this.埋め込むToolStripMenuItem,
            this.同期ToolStripMenuItem});
            this.実行ToolStripMenuItem.Name = "実行ToolStripMenuItem";
            resources.ApplyResources(this.実行ToolStripMenuItem, "実行ToolStripMenuItem");
            // 
            // カバーをコピーToolStripMenuItem
            // 
            this.カバーをコピーToolStripMenuItem.Name = "カバーをコピーToolStripMenuItem";
            resources.ApplyResources(this.カバーをコピーToolStripMenuItem, "カバーをコピーToolStripMenuItem");
            this.カバーをコピーToolStripMenuItem.Click += new System.EventHandler(this.CoverSync_Click);
            // 
            // 埋め込むToolStripMenuItem
            // 
            this.埋め込むToolStripMenuItem.Name = "埋め込むToolStripMenuItem";
            resources.ApplyResources(this.埋め込むToolStripMenuItem, "埋め込むToolStripMenuItem");
            this.埋め込むToolStripMenuItem.Click += new System.EventHandler(this.embed_Click);
            // 
            // 同期ToolStripMenuItem
            // 
            this.同期ToolStripMenuItem.Name = "同期ToolStripMenuItem";
            resources.ApplyResources(this.同期ToolStripMenuItem, "同期ToolStripMenuItem");
            this.同期ToolStripMenuItem.Click += new System.EventHandler(this.sync_Click);
            // 
            // 言語ToolStripMenuItem
            // 
            this.言語ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.英語ToolStripMenuItem,
            this.日本語ToolStripMenuItem,
            this.简体中文ToolStripMenuItem});
            this.言語ToolStripMenuItem.Name = "言語ToolStripMenuItem";
            resources.ApplyResources(this.言語ToolStripMenuItem, "言語ToolStripMenuItem");
            // 
            // 英語ToolStripMenuItem
            // 
            resources.ApplyResources(this.英語ToolStripMenuItem, "英語ToolStripMenuItem");
            this.英語ToolStripMenuItem.Name = "英語ToolStripMenuItem";
            this.英語ToolStripMenuItem.Click += new System.EventHandler(this.英語ToolStripMenuItem_Click);
            // 
            // 日本語ToolStripMenuItem
            // 
            resources.ApplyResources(this.日本語ToolStripMenuItem, "日本語ToolStripMenuItem");
            this.日本語ToolStripMenuItem.Name = "日本語ToolStripMenuItem";
            this.日本語ToolStripMenuItem.Click += new System.EventHandler(this.日本語ToolStripMenuItem_Click);
            // 
            // 简体中文ToolStripMenuItem
            // 
            resources.ApplyResources(this.简体中文ToolStripMenuItem, "简体中文ToolStripMenuItem");
            this.简体中文ToolStripMenuItem.Name = "简体中文ToolStripMenuItem";
            this.简体中文ToolStripMenuItem.Click += new System.EventHandler(this.简体中文ToolStripMenuItem_Click);
            // 
            // ヘルプToolStripMenuItem
            // 
            this.ヘルプToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.INFOToolStripMenuItem,
            this.新バージョンの確認ToolStripMenuItem});
            this.ヘルプToolStripMenuItem.Name = "ヘルプToolStripMenuItem";
            resources.ApplyResources(this.ヘルプToolStripMenuItem, "ヘルプToolStripMenuItem");
            // 
            // INFOToolStripMenuItem
            // 
            this.INFOToolStripMenuItem.Name = "INFOToolStripMenuItem";
            resources.ApplyResources(this.INFOToolStripMenuItem, "INFOToolStripMenuItem");
            this.INFOToolStripMenuItem.Click += new System.EventHandler(this.INFO_Click);
            // 
            // 新バージョンの確認ToolStripMenuItem
            // 
            this.新バージョンの確認ToolStripMenuItem.Name = "新バージョンの確認ToolStripMenuItem";
            resources.ApplyResources(this.新バージョンの確認ToolStripMenuItem, "新バージョンの確認ToolStripMenuItem");
            this.新バージョンの確認ToolStripMenuItem.Click += new System.EventHandler(this.新バージョンの確認ToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.dst);
            this.groupBox1.Controls.Add(this.listview_dst);
            this.groupBox1.Controls.Add(this.opd_dst);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // dst
            // 
            resources.ApplyResources(this.dst, "dst");
            this.dst.Name = "dst";
            // 
            // listview_dst
            // 
            resources.ApplyResources(this.listview_dst, "listview_dst");
            this.listview_dst.BackColor = System.Drawing.SystemColors.Window;
            this.listview_dst.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Change,
            this.FullPath});
            this.listview_dst.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listview_dst.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listview_dst.Name = "listview_dst";
            this.listview_dst.SmallImageList = this.imageList1;
            this.listview_dst.UseCompatibleStateImageBehavior = false;
            this.listview_dst.View = System.Windows.Forms.View.Details;
            // 
            // Change
            // 
            resources.ApplyResources(this.Change, "Change");
            // 
            // FullPath
            // 
            resources.ApplyResources(this.FullPath, "FullPath");
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.hires_src);
            this.groupBox2.Controls.Add(this.listview_hires);
            this.groupBox2.Controls.Add(this.opd_hires);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // hires_src
            // 
            resources.ApplyResources(this.hires_src, "hires_src");
            this.hires_src.Name = "hires_src";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.src);
            this.groupBox3.Controls.Add(this.opd_src);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // src
            // 
            resources.ApplyResources(this.src, "src");
            this.src.Name = "src";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // AudioSync
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.configue);
            this.Controls.Add(this.sync);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AudioSync";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AudioSync_Closed);
            this.Load += new System.EventHandler(this.AudioSync_Load);
            this.Resize += new System.EventHandler(this.AudioSync_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
