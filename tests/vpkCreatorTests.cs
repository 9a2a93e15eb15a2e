/*
 * Exercises the vpkCreator form without user input: it builds the form, selects combo box items by
 * control name, and calls its drag handlers through reflection. Dropped points the registry
 * SteamPath at a stub Steam directory and deletes the log under it. Each test then decides from
 * that log whether a run happened and with which arguments. The tests share the registry value and
 * the log file, which is why parallel execution is turned off.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	public class vpkCreatorTests
	{
		/// <summary>
		/// Resolved four directories up from the test binaries, so it depends on the build output
		/// layout.
		/// </summary>
		private static readonly string Steam = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/steam"));

		private static readonly string Log = Steam + "/steamapps/common/Source SDK Base 2013 Multiplayer/bin/vpk.log";

		private static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		private static DragEventArgs Raise(Form form, string handler, DataObject data)
		{
			DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			// OnDragEnter and OnDragDrop are protected, so reflection invokes them on the picture
			// box; the caller reads the Effect that the handler sets on the returned args.
			typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<PictureBox>(form, "victor_the_monster"), new object[] { e });
			return e;
		}

		private static void Dropped(string game, string size, params string[] folders)
		{
			// Writes to the real current-user registry so the form resolves the stub Steam tree.
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Valve\\Steam").SetValue("SteamPath", Steam);
			// Removing the old log means its existence afterwards proves a new run.
			File.Delete(Log);
			vpkCreator form = new vpkCreator();
			Find<ComboBox>(form, "gameSelect_CB").SelectedItem = game;
			Find<ComboBox>(form, "chunkSize_CB").SelectedItem = size;
			DataObject data = new DataObject();
			data.SetData(DataFormats.FileDrop, folders);
			Raise(form, "OnDragDrop", data);
		}

		private static string Folder(string name, int files)
		{
			// The GUID parent keeps folders unique while preserving the chosen last segment, such
			// as "my mod" with its space.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), name);
			Directory.CreateDirectory(folder);
			for (int i = 0; i < files; i++)
			{
				File.WriteAllText(Path.Combine(folder, i + ".txt"), "x");
			}
			return folder;
		}

		[Fact]
		public void StartsWithDefaultsPictureHelpAndIcon()
		{
			vpkCreator form = new vpkCreator();
			Assert.Equal("Source SDK Base 2013 Multiplayer", Find<ComboBox>(form, "gameSelect_CB").SelectedItem);
			Assert.Equal("100", Find<ComboBox>(form, "chunkSize_CB").SelectedItem);
			Assert.Equal(256, Find<PictureBox>(form, "victor_the_monster").Image.Width);
			Assert.Contains("vpk.exe", Find<RichTextBox>(form, "richTextBox1").Text);
			Assert.NotSame(new Form().Icon, form.Icon);
		}

		[Fact]
		public void DropPacksFirstFolderWithChosenSize()
		{
			string first = Folder("my mod", 3);
			string second = Folder("other", 1);
			Dropped("Source SDK Base 2013 Multiplayer", "250", first, second);
			// Polls for up to 50 × 100 ms = 5 s, then waits another 300 ms so the writer has
			// finished before the file is read.
			for (int i = 0; i < 50 && !File.Exists(Log); i++)
			{
				System.Threading.Thread.Sleep(100);
			}
			System.Threading.Thread.Sleep(300);
			// Only the first dropped folder is expected; the trailing 3 matches the three files
			// created in it.
			Assert.Equal(new[] { "-M -c 250 " + first + " 3" }, File.ReadAllLines(Log));
		}

		[Fact]
		public void DropForMissingGameShowsMessageAndRunsNothing()
		{
			Form shown = null;
			Timer timer = new Timer { Interval = 200 };
			// A modal form blocks Dropped, but this timer still ticks inside its message loop and
			// closes it so the test can continue.
			timer.Tick += delegate
			{
				shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (shown != null)
				{
					timer.Stop();
					shown.Close();
				}
			};
			timer.Start();
			Dropped("Team Fortress 2", "100", Folder("mod", 1));
			timer.Stop();
			// Gives any wrongly started process time to write the log before its absence is
			// asserted.
			System.Threading.Thread.Sleep(500);
			Assert.NotNull(shown);
			Assert.False(File.Exists(Log));
		}

		[Fact]
		public void DragEnterAcceptsOnlyFileDrops()
		{
			vpkCreator form = new vpkCreator();
			DataObject files = new DataObject();
			files.SetData(DataFormats.FileDrop, new[] { "/tmp" });
			Assert.Equal(DragDropEffects.All, Raise(form, "OnDragEnter", files).Effect);
			Assert.Equal(DragDropEffects.None, Raise(form, "OnDragEnter", new DataObject(DataFormats.Text, "x")).Effect);
		}
	}
}
