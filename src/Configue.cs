/*
 * Lets the user edit the sync options in a fixed dialog. Load copies the current AudioSync static
 * values into the controls. OK parses them back, writes each one into both the AudioSync static
 * and Settings.Default, saves and closes, while Cancel closes without writing anything. The format
 * combo's selected index also picks the output extension from a fixed table, so the two stay
 * paired. The bit and frequency combos hold strings that OK parses as unsigned integers.
 */
using System;
using System.Windows.Forms;
using AudioSync.Properties;

namespace AudioSync
{
    /// <summary>
    /// Edits every option except the three folders. It shows the values the planners use now; OK
    /// writes them into the AudioSync statics and the saved settings, Cancel only closes.
    /// </summary>
    public class Configue : Form
    {
        /// <summary>
        /// The output extension of each format index: 0 AAC and 1 ALAC (qaac), 2 FLAC, 3 MP3.
        /// </summary>
        private static readonly String[] extensions = { ".m4a", ".m4a", ".flac", ".mp3" };

        private System.Windows.Forms.GroupBox groupBox_input;
        private System.Windows.Forms.CheckBox chk_InFlac;
        private System.Windows.Forms.CheckBox chk_InDsf;
        private System.Windows.Forms.CheckBox chk_InWv;
        private System.Windows.Forms.CheckBox chk_CopyDsf;
        private System.Windows.Forms.CheckBox chk_CopyLossy;
        private System.Windows.Forms.GroupBox groupBox_output;
        private System.Windows.Forms.Label label_format;
        private System.Windows.Forms.ComboBox format;
        private System.Windows.Forms.CheckBox chk_Embed;
        private System.Windows.Forms.CheckBox chk_FullSync;
        private System.Windows.Forms.CheckBox chk_HR_LTD;
        private System.Windows.Forms.Label label_bit;
        /// <summary>
        /// Holds the strings "16" and "24"; Load matches the stored limit by its string form (24
        /// selects "24") and OK parses the chosen string back, so items must stay plain decimal
        /// digits.
        /// </summary>
        private System.Windows.Forms.ComboBox bit_limit;
        private System.Windows.Forms.Label label_freq;
        /// <summary>
        /// Six rates from "44100" to "192000", matched and parsed the same way as bit_limit.
        /// </summary>
        private System.Windows.Forms.ComboBox freq_limit;
        private System.Windows.Forms.Label label_qaaccmd;
        private System.Windows.Forms.TextBox qaaccmd;
        private System.Windows.Forms.Label label_soxqaaccmd;
        private System.Windows.Forms.TextBox soxqaaccmd;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        private System.ComponentModel.IContainer components = null;

        public Configue()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs before the dialog first shows, so the controls open on the values in use now.
        /// </summary>
        private void Configue_Load(object sender, EventArgs e)
        {
            chk_InFlac.Checked = AudioSync.InFlac;
            chk_InDsf.Checked = AudioSync.InDsf;
            chk_InWv.Checked = AudioSync.InWv;
            chk_CopyDsf.Checked = AudioSync.CopyDsf;
            chk_CopyLossy.Checked = AudioSync.CopyLossy;
            chk_HR_LTD.Checked = AudioSync.HR_LTD;
            chk_Embed.Checked = AudioSync.Embed;
            chk_FullSync.Checked = AudioSync.FullSync;
            // The list has four items, so a stored index outside 0..3 throws here.
            format.SelectedIndex = AudioSync.opt_format_index;
            bit_limit.SelectedItem = AudioSync.bit_limit.ToString();
            freq_limit.SelectedItem = AudioSync.freq_limit.ToString();
            qaaccmd.Text = AudioSync.qaaccmd;
            soxqaaccmd.Text = AudioSync.soxqaaccmd;
        }

        /// <summary>
        /// Each chained assignment gives the static and the setting the same value, so the planners
        /// and the saved file agree.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            Settings.Default.InFlac = AudioSync.InFlac = chk_InFlac.Checked;
            Settings.Default.InDsf = AudioSync.InDsf = chk_InDsf.Checked;
            Settings.Default.InWv = AudioSync.InWv = chk_InWv.Checked;
            Settings.Default.CopyDsf = AudioSync.CopyDsf = chk_CopyDsf.Checked;
            Settings.Default.CopyLossy = AudioSync.CopyLossy = chk_CopyLossy.Checked;
            Settings.Default.HR_LTD = AudioSync.HR_LTD = chk_HR_LTD.Checked;
            Settings.Default.Embed = AudioSync.Embed = chk_Embed.Checked;
            Settings.Default.FullSync = AudioSync.FullSync = chk_FullSync.Checked;
            Settings.Default.opt_format_index = AudioSync.opt_format_index = format.SelectedIndex;
            // Index 2 gives ".flac", and 0 or 1 both give ".m4a"; the form has no control of its
            // own for the extension.
            Settings.Default.optextension = AudioSync.optextension = extensions[format.SelectedIndex];
            // The cast holds because the designer adds only strings to this list.
            Settings.Default.bit_limit = AudioSync.bit_limit = uint.Parse((String)bit_limit.SelectedItem);
            Settings.Default.freq_limit = AudioSync.freq_limit = uint.Parse((String)freq_limit.SelectedItem);
            Settings.Default.qaaccmd = AudioSync.qaaccmd = qaaccmd.Text;
            Settings.Default.soxqaaccmd = AudioSync.soxqaaccmd = soxqaaccmd.Text;
            // Save comes after every property is assigned, so one write stores them all; the
            // settings' saving handler reassigns each property before that write.
            Settings.Default.Save();
            Close();
        }

        /// <summary>
        /// Drops any edits made in the controls; Escape also lands here, since this button is the
        /// CancelButton.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// components stays null here, so only the base form's disposal runs.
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
        /// Builds the controls, adds the format items from resources in index order, and wires
        /// Load, OK and Cancel; texts and positions come from the resource file through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Configue));
            this.groupBox_input = new System.Windows.Forms.GroupBox();
            this.chk_InFlac = new System.Windows.Forms.CheckBox();
            this.chk_InDsf = new System.Windows.Forms.CheckBox();
            this.chk_InWv = new System.Windows.Forms.CheckBox();
            this.chk_CopyDsf = new System.Windows.Forms.CheckBox();
            this.chk_CopyLossy = new System.Windows.Forms.CheckBox();
            this.groupBox_output = new System.Windows.Forms.GroupBox();
            this.label_format = new System.Windows.Forms.Label();
            this.format = new System.Windows.Forms.ComboBox();
            this.chk_Embed = new System.Windows.Forms.CheckBox();
            this.chk_FullSync = new System.Windows.Forms.CheckBox();
            this.chk_HR_LTD = new System.Windows.Forms.CheckBox();
            this.label_bit = new System.Windows.Forms.Label();
            this.bit_limit = new System.Windows.Forms.ComboBox();
            this.label_freq = new System.Windows.Forms.Label();
            this.freq_limit = new System.Windows.Forms.ComboBox();
            this.label_qaaccmd = new System.Windows.Forms.Label();
            this.qaaccmd = new System.Windows.Forms.TextBox();
            this.label_soxqaaccmd = new System.Windows.Forms.Label();
            this.soxqaaccmd = new System.Windows.Forms.TextBox();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.groupBox_input.SuspendLayout();
            this.groupBox_output.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_input
            // 
            resources.ApplyResources(this.groupBox_input, "groupBox_input");
            this.groupBox_input.Controls.Add(this.chk_InFlac);
            this.groupBox_input.Controls.Add(this.chk_InDsf);
            this.groupBox_input.Controls.Add(this.chk_InWv);
            this.groupBox_input.Controls.Add(this.chk_CopyDsf);
            this.groupBox_input.Controls.Add(this.chk_CopyLossy);
            this.groupBox_input.Name = "groupBox_input";
            this.groupBox_input.TabStop = false;
            // 
            // chk_InFlac
            // 
            resources.ApplyResources(this.chk_InFlac, "chk_InFlac");
            this.chk_InFlac.Name = "chk_InFlac";
            this.chk_InFlac.UseVisualStyleBackColor = true;
            // 
            // chk_InDsf
            // 
            resources.ApplyResources(this.chk_InDsf, "chk_InDsf");
            this.chk_InDsf.Name = "chk_InDsf";
            this.chk_InDsf.UseVisualStyleBackColor = true;
            // 
            // chk_InWv
            // 
            resources.ApplyResources(this.chk_InWv, "chk_InWv");
            this.chk_InWv.Name = "chk_InWv";
            this.chk_InWv.UseVisualStyleBackColor = true;
            // 
            // chk_CopyDsf
            // 
            resources.ApplyResources(this.chk_CopyDsf, "chk_CopyDsf");
            this.chk_CopyDsf.Name = "chk_CopyDsf";
            this.chk_CopyDsf.UseVisualStyleBackColor = true;
            // 
            // chk_CopyLossy
            // 
            resources.ApplyResources(this.chk_CopyLossy, "chk_CopyLossy");
            this.chk_CopyLossy.Name = "chk_CopyLossy";
            this.chk_CopyLossy.UseVisualStyleBackColor = true;
            // 
            // groupBox_output
            // 
            resources.ApplyResources(this.groupBox_output, "groupBox_output");
            this.groupBox_output.Controls.Add(this.label_format);
            this.groupBox_output.Controls.Add(this.format);
            this.groupBox_output.Controls.Add(this.chk_Embed);
            this.groupBox_output.Controls.Add(this.chk_FullSync);
            this.groupBox_output.Controls.Add(this.chk_HR_LTD);
            this.groupBox_output.Controls.Add(this.label_bit);
            this.groupBox_output.Controls.Add(this.bit_limit);
            this.groupBox_output.Controls.Add(this.label_freq);
            this.groupBox_output.Controls.Add(this.freq_limit);
            this.groupBox_output.Name = "groupBox_output";
            this.groupBox_output.TabStop = false;
            // 
            // label_format
            // 
            resources.ApplyResources(this.label_format, "label_format");
            this.label_format.Name = "label_format";
            // 
            // format
            // 
            resources.ApplyResources(this.format, "format");
            this.format.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.format.Items.AddRange(new object[] {
            resources.GetString("format.Items"),
            resources.GetString("format.Items1"),
            resources.GetString("format.Items2"),
            resources.GetString("format.Items3")});
            this.format.Name = "format";
            // 
            // chk_Embed
            // 
            resources.ApplyResources(this.chk_Embed, "chk_Embed");
            this.chk_Embed.Name = "chk_Embed";
            this.chk_Embed.UseVisualStyleBackColor = true;
            // 
            // chk_FullSync
            // 
            resources.ApplyResources(this.chk_FullSync, "chk_FullSync");
            this.chk_FullSync.Name = "chk_FullSync";
            this.chk_FullSync.UseVisualStyleBackColor = true;
            // 
            // chk_HR_LTD
            // 
            resources.ApplyResources(this.chk_HR_LTD, "chk_HR_LTD");
            this.chk_HR_LTD.Name = "chk_HR_LTD";
            this.chk_HR_LTD.UseVisualStyleBackColor = true;
            // 
            // label_bit
            // 
            resources.ApplyResources(this.label_bit, "label_bit");
            this.label_bit.Name = "label_bit";
            // 
            // bit_limit
            // 
            resources.ApplyResources(this.bit_limit, "bit_limit");
            this.bit_limit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bit_limit.Items.AddRange(new object[] {
            "16",
            "24"});
            this.bit_limit.Name = "bit_limit";
            // 
            // label_freq
            // 
            resources.ApplyResources(this.label_freq, "label_freq");
            this.label_freq.Name = "label_freq";
            // 
            // freq_limit
            // 
            resources.ApplyResources(this.freq_limit, "freq_limit");
            this.freq_limit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.freq_limit.Items.AddRange(new object[] {
            "44100",
            "48000",
            "88200",
            "96000",
            "176400",
            "192000"});
            this.freq_limit.Name = "freq_limit";
            // 
            // label_qaaccmd
            // 
            resources.ApplyResources(this.label_qaaccmd, "label_qaaccmd");
            this.label_qaaccmd.Name = "label_qaaccmd";
            // 
            // qaaccmd
            // 
            resources.ApplyResources(this.qaaccmd, "qaaccmd");
            this.qaaccmd.Name = "qaaccmd";
            // 
            // label_soxqaaccmd
            // 
            resources.ApplyResources(this.label_soxqaaccmd, "label_soxqaaccmd");
            this.label_soxqaaccmd.Name = "label_soxqaaccmd";
            // 
            // soxqaaccmd
            // 
            resources.ApplyResources(this.soxqaaccmd, "soxqaaccmd");
            this.soxqaaccmd.Name = "soxqaaccmd";
            // 
            // ok
            // 
            resources.ApplyResources(this.ok, "ok");
            this.ok.Name = "ok";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.Name = "cancel";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // Configue
            // 
            this.AcceptButton = this.ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.Controls.Add(this.groupBox_input);
            this.Controls.Add(this.groupBox_output);
            this.Controls.Add(this.label_qaaccmd);
            this.Controls.Add(this.qaaccmd);
            this.Controls.Add(this.label_soxqaaccmd);
            this.Controls.Add(this.soxqaaccmd);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Configue";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Configue_Load);
            this.groupBox_input.ResumeLayout(false);
            this.groupBox_input.PerformLayout();
            this.groupBox_output.ResumeLayout(false);
            this.groupBox_output.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
