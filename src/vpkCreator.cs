/*
 * Packs a folder dropped onto the picture into multi-part VPK archives by running the selected
 * game's vpk.exe, found under the Steam path read from the registry. The two combo boxes supply
 * the game folder name and the size per part. The drop handler reads both, checks that the tool
 * exists, starts it without waiting, and plays one of three random sound resources. If the tool is
 * missing, it shows an error message instead.
 */
using System;
using System.Media;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace WindowsFormsApplication1
{
	public class vpkCreator : Form
	{
		private System.ComponentModel.IContainer components;

		private PictureBox victor_the_monster;

		private GroupBox groupBox1;

		private ComboBox chunkSize_CB;

		private Label label2;

		private RichTextBox richTextBox1;

		private ComboBox gameSelect_CB;

		private Label label1;

		private Button vpk_btn;

		public vpkCreator()
		{
			this.InitializeComponent();
			// Items exist only after InitializeComponent, so the defaults are set here; index 1 is
			// "100" MB.
			this.chunkSize_CB.SelectedIndex = 1;
			// The list is sorted, so index 7 counts in sorted order, here "Source SDK Base 2013
			// Multiplayer".
			this.gameSelect_CB.SelectedIndex = 7;
		}

		private string grabSteamRegistry()
		{
			string name = "Software\\Valve\\Steam";
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(name);
			string steamPath = registryKey.GetValue("SteamPath").ToString();
			// The registry value uses forward slashes; converting them keeps one separator style
			// when paths are joined later.
			return steamPath.Replace("/", "\\");
		}

		private void pictureBox_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				e.Effect = DragDropEffects.All;
				return;
			}
			e.Effect = DragDropEffects.None;
		}

		private void pictureBox_DragDrop(object sender, DragEventArgs e)
		{
			string steamPath = this.grabSteamRegistry();
			string chunkSize = this.chunkSize_CB.SelectedItem.ToString();
			string game = this.gameSelect_CB.SelectedItem.ToString();
			string[] dropped = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			// Only the first dropped item is used; any others are ignored.
			string folder = dropped[0];
			if (File.Exists(steamPath + "\\steamapps\\common\\" + game + "\\bin\\vpk.exe"))
			{
				Random random = new Random();
				// Next(0, 3) returns 0, 1 or 2, so the default case below is never reached.
				int clip = random.Next(0, 3);
				Process process = new Process();
				process.StartInfo.FileName = steamPath + "\\steamapps\\common\\" + game + "\\bin\\vpk.exe";
				// With 100 and C:\mod this gives -M -c 100 "C:\mod"; the quotes keep a path with
				// spaces as one argument.
				process.StartInfo.Arguments = "-M -c " + chunkSize + " \"" + folder + "\"";
				process.Start();
				// This releases only the local handle; vpk.exe keeps running and its result is
				// never checked.
				process.Dispose();
				switch (clip)
				{
				case 0:
				{
					SoundPlayer soundPlayer = new SoundPlayer(WindowsFormsApplication1.Properties.Resources.Heavy_sandwichtaunt01);
					soundPlayer.Play();
					break;
				}
				case 1:
				{
					SoundPlayer soundPlayer2 = new SoundPlayer(WindowsFormsApplication1.Properties.Resources.Heavy_sandwichtaunt02);
					soundPlayer2.Play();
					break;
				}
				case 2:
				{
					SoundPlayer soundPlayer3 = new SoundPlayer(WindowsFormsApplication1.Properties.Resources.Heavy_sandwichtaunt17);
					soundPlayer3.Play();
					break;
				}
				default:
				{
					SoundPlayer soundPlayer4 = new SoundPlayer(WindowsFormsApplication1.Properties.Resources.Heavy_sandwichtaunt01);
					soundPlayer4.Play();
					break;
				}
				}
				return;
			}
			MessageBox.Show("You do not have this game correctly installed, install again or select a different game");
		}

		private void vpk_btn_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("https://developer.valvesoftware.com/wiki/Vpk");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the picture's drag events and the button's click.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsFormsApplication1.vpkCreator));
			this.victor_the_monster = new PictureBox();
			this.groupBox1 = new GroupBox();
			this.gameSelect_CB = new ComboBox();
			this.chunkSize_CB = new ComboBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.richTextBox1 = new RichTextBox();
			this.vpk_btn = new Button();
			((System.ComponentModel.ISupportInitialize)this.victor_the_monster).BeginInit();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.victor_the_monster.AllowDrop = true;
			this.victor_the_monster.Image = WindowsFormsApplication1.Properties.Resources.vpk_monster;
			this.victor_the_monster.InitialImage = WindowsFormsApplication1.Properties.Resources.vpk_monster;
			this.victor_the_monster.Location = new Point(13, 98);
			this.victor_the_monster.Name = "victor_the_monster";
			this.victor_the_monster.Size = new Size(256, 256);
			this.victor_the_monster.TabIndex = 0;
			this.victor_the_monster.TabStop = false;
			this.victor_the_monster.DragDrop += new DragEventHandler(this.pictureBox_DragDrop);
			this.victor_the_monster.DragEnter += new DragEventHandler(this.pictureBox_DragEnter);
			this.groupBox1.Controls.Add(this.gameSelect_CB);
			this.groupBox1.Controls.Add(this.chunkSize_CB);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.ForeColor = Color.White;
			this.groupBox1.Location = new Point(11, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(374, 76);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Settings";
			this.gameSelect_CB.DropDownStyle = ComboBoxStyle.DropDownList;
			this.gameSelect_CB.FormattingEnabled = true;
			this.gameSelect_CB.Items.AddRange(new object[]
			{
				"alien swarm",
				"Counter-Strike Source",
				"Day of Defeat Source",
				"Half-Life 2",
				"Half-Life 2 Deathmatch",
				"left 4 dead 2",
				"Portal Portal 2",
				"Source SDK Base 2013 Multiplayer",
				"Source SDK Base 2013 Singleplayer",
				"SourceFilmmaker",
				"Team Fortress 2"
			});
			this.gameSelect_CB.Location = new Point(121, 18);
			this.gameSelect_CB.Name = "gameSelect_CB";
			this.gameSelect_CB.Size = new Size(247, 21);
			this.gameSelect_CB.Sorted = true;
			this.gameSelect_CB.TabIndex = 8;
			this.chunkSize_CB.DropDownStyle = ComboBoxStyle.DropDownList;
			this.chunkSize_CB.FormattingEnabled = true;
			this.chunkSize_CB.Items.AddRange(new object[]
			{
				"50",
				"100",
				"150",
				"200",
				"250",
				"300",
				"350",
				"400",
				"450",
				"500"
			});
			this.chunkSize_CB.Location = new Point(121, 40);
			this.chunkSize_CB.Name = "chunkSize_CB";
			this.chunkSize_CB.Size = new Size(247, 21);
			this.chunkSize_CB.TabIndex = 3;
			this.label1.AutoSize = true;
			this.label1.ForeColor = Color.White;
			this.label1.Location = new Point(6, 21);
			this.label1.Name = "label1";
			this.label1.Size = new Size(112, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = "What game is this for?";
			this.label2.AutoSize = true;
			this.label2.ForeColor = Color.White;
			this.label2.Location = new Point(6, 40);
			this.label2.Name = "label2";
			this.label2.Size = new Size(108, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Size per part? (in MB)";
			this.richTextBox1.BackColor = Color.FromArgb(76, 88, 68);
			this.richTextBox1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.richTextBox1.ForeColor = Color.White;
			this.richTextBox1.Location = new Point(275, 98);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new Size(252, 256);
			this.richTextBox1.TabIndex = 5;
			this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
			this.vpk_btn.Location = new Point(391, 23);
			this.vpk_btn.Name = "vpk_btn";
			this.vpk_btn.Size = new Size(136, 23);
			this.vpk_btn.TabIndex = 6;
			this.vpk_btn.Text = "What's a VPK?";
			this.vpk_btn.UseVisualStyleBackColor = true;
			this.vpk_btn.Click += new EventHandler(this.vpk_btn_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(76, 88, 68);
			base.ClientSize = new Size(539, 364);
			base.Controls.Add(this.vpk_btn);
			base.Controls.Add(this.richTextBox1);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.victor_the_monster);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "vpkCreator";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Victor the VPK Monster";
			((System.ComponentModel.ISupportInitialize)this.victor_the_monster).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
