using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DXPresentation.Tests
{
    public class FileTests
    {
        // runs a UI body with settings.ini beside the program set to text
        static void WithSettings(string text, Action body)
        {
            // written after Ui has deleted settings.ini, so the file is there when the program
            // starts
            App.Ui(() => { File.WriteAllText(App.Settings, text); body(); });
        }

        // holds Ctrl+Shift down as Mono's X11 keyboard state sees it
        static void CtrlShift(bool down)
        {
            // only works where XplatUI keeps these private fields; 0x10 and 0x11 are the
            // virtual-key codes of Shift and Control, and the high bit 0x80 marks a key as down
            object driver = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetField("driver", App.All).GetValue(null);
            object keyboard = driver.GetType().GetField("Keyboard", App.All).GetValue(driver);
            byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", App.All).GetValue(keyboard);
            keys[0x10] = keys[0x11] = (byte)(down ? 0x80 : 0);
        }

        static void ChooseFolder(MainForm f, string path)
        {
            // SelectedPath is set on the program's own dialog component, then the shown window is
            // closed with OK
            App.WhenShown("DialogForm", w => { App.Get<FolderBrowserDialog>(f, "exportFolderBrowserDialog").SelectedPath = path; w.DialogResult = DialogResult.OK; });
        }

        static void ChooseFile(string name)
        {
            App.WhenShown("DialogForm", w =>
            {
                // exactly one combo box must hold a .txt name without a wildcard, or Single
                // throws; a box whose text holds '*' is passed over
                w.Controls.OfType<ComboBox>().Single(c => c.Text.EndsWith(".txt") && !c.Text.Contains("*")).Text = name;
                w.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            });
        }

        static void Drop(MainForm f, string path)
        {
            // the drop handler is called directly with one path in FileDrop format
            App.Call(f, "Form1_DragDrop", f, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        [Fact]
        public void Export_writes_one_png_per_slide_of_the_window()
        {
            App.Ui(() =>
            {
                string dir = App.Folder(".effect spin\nOne\n.begintree\nTwo\n Leaf\n.endtree\nThree\n");
                MainForm f = App.Start();
                string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
                ChooseFolder(f, outDir);
                App.Click(f, "exportToolStripMenuItem_Click_1");
                // sorted because GetFiles gives no order; slide export names are five digits and
                // start at 1
                Assert.Equal(new[] { "slide_00001.png", "slide_00002.png", "slide_00003.png" }, Directory.GetFiles(outDir).Select(Path.GetFileName).OrderBy(n => n));
                Size window = App.Get<Control>(f, "theContainer").ClientSize;
                // each image is the size of the container's client area, not of the whole form
                using (Bitmap b = new Bitmap(Path.Combine(outDir, "slide_00003.png"))) Assert.Equal(window, b.Size);
                Assert.True(App.OnScreen(f, "menuStrip1"));
                App.ClickItem(f, "fileToolStripMenuItem");
                ToolStripMenuItem file = App.Get<ToolStripMenuItem>(f, "fileToolStripMenuItem");
                Assert.True(file.DropDown.Visible);
                file.HideDropDown();
                Assert.EndsWith("(4/4) [] - DXPresentation", f.Text);
                Assert.Equal(1 << 2, ScriptTests.Se(f, 2).effect);
                f.Close();
            });
        }

        [Fact]
        public void All_frames_export_writes_jpgs_until_ctrl_shift_and_cancel_writes_none()
        {
            App.Ui(() =>
            {
                string dir = App.Folder("One\nTwo\n");
                MainForm f = App.Start();
                // cancelling the folder dialog must write no PNG
                App.WhenShown("DialogForm", w => w.DialogResult = DialogResult.Cancel);
                App.Click(f, "exportToolStripMenuItem_Click_1");
                Assert.Empty(Directory.GetFiles(dir, "*.png"));
                ChooseFolder(f, dir);
                App.Click(f, "allFramesToolStripMenuItem_Click");
                // the export goes on from the message loop, so the title shows the abort hint
                // while it runs
                Assert.StartsWith("Exporting...| CTRL+SHIFT to Abort |", f.Text);
                App.Pump(300);
                // all-frames names are six digits and start at 0, unlike the five-digit, one-based
                // slide export
                Assert.True(File.Exists(Path.Combine(dir, "slide_000000.jpg")));
                Assert.True(File.Exists(Path.Combine(dir, "slide_000001.jpg")));
                List<string> said = new List<string>();
                using (MediaTests.Messages(said))
                {
                    try
                    {
                        // keys are released in finally so no later test starts with Ctrl+Shift
                        // held, which would make the program take its defaults
                        CtrlShift(true);
                        App.Pump(300);
                    }
                    finally
                    {
                        CtrlShift(false);
                    }
                    // after the abort a further pump must add no JPG
                    int n = Directory.GetFiles(dir, "*.jpg").Length;
                    App.Pump(200);
                    Assert.Equal(n, Directory.GetFiles(dir, "*.jpg").Length);
                    Assert.Equal("Aborted.", said.Single());
                    Assert.True(App.OnScreen(f, "menuStrip1"));
                    Assert.EndsWith("(1/2) [] - DXPresentation", f.Text);
                    f.Close();
                }
            });
        }

        [Fact]
        public void Open_reload_drop_and_edit_load_the_script()
        {
            App.Ui(() =>
            {
                string dir = App.Folder("One\nTwo\n");
                string other = Path.Combine(dir, "other.txt");
                File.WriteAllText(other, "A\nB\nC\n");
                MainForm f = App.Start();
                // set up before the click, since the open dialog is modal and the timer acts
                // inside it
                ChooseFile("other.txt");
                App.Click(f, "openToolStripMenuItem_Click");
                // the title holds path:line (page/count)
                Assert.Equal(other + ":1 (1/3) [] - DXPresentation", f.Text);
                App.Key(f, Keys.Right);
                File.WriteAllText(other, "A\nB2\nC\nD\n");
                App.Click(f, "reloadToolStripMenuItem_Click");
                Assert.Equal(other + ":2 (2/4) [] - DXPresentation", f.Text);
                // after the reload the page stays at 2 of the new text, and the next-slide item
                // shows its successor
                Assert.Equal("C", App.Get<ToolStripMenuItem>(f, "next1ToolStripMenuItem").Text);
                string start = Path.Combine(dir, "startup.txt");
                Drop(f, start);
                Assert.Equal(start + ":1 (1/2) [] - DXPresentation", f.Text);
                App.Key(f, Keys.Right);
                File.WriteAllText(start, "One\nTwo\nThree\n");
                // moved a minute ahead so the activation check surely sees the file as newer than
                // when it was loaded
                File.SetLastWriteTime(start, DateTime.Now.AddMinutes(1));
                // calling the Activated handler stands for the window regaining focus
                App.Click(f, "MainForm_Activated");
                Assert.Equal(start + ":2 (2/3) [] - DXPresentation", f.Text);
                f.Close();
            });
        }

        [Fact]
        public void Missing_script_is_not_opened_and_cancel_keeps_the_script()
        {
            App.Ui(() =>
            {
                string dir = App.Folder("One\nTwo\n");
                MainForm f = App.Start();
                App.Key(f, Keys.Right);
                string title = f.Text;
                App.WhenShown("DialogForm", w => w.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick());
                App.Click(f, "openToolStripMenuItem_Click");
                List<string> said = new List<string>();
                using (MediaTests.Messages(said))
                {
                    Drop(f, Path.Combine(dir, "gone.txt"));
                    // a drop of text instead of files must give no message, so only the missing
                    // file is said
                    App.Call(f, "Form1_DragDrop", f, new DragEventArgs(new DataObject(DataFormats.Text, "words"), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    App.Pump(200);
                    Assert.Equal("Can't Open '" + Path.Combine(dir, "gone.txt") + "'", said.Single());
                    File.Delete(Path.Combine(dir, "startup.txt"));
                    App.Click(f, "reloadToolStripMenuItem_Click");
                    // with startup.txt gone, neither reload nor activation may change the loaded
                    // script or title
                    App.Click(f, "MainForm_Activated");
                    Assert.Equal(title, f.Text);
                    f.Close();
                }
            });
        }

        [Fact]
        public void Launch_editor_starts_the_editor_on_the_file_and_line()
        {
            // called on the test thread; the working directory is process-wide, so the UI thread
            // sees it too
            string dir = App.Folder("One\n\nTwo\n");
            string editor = Path.Combine(dir, "ed.sh");
            File.WriteAllText(editor, "#!/bin/sh\necho \"$@\" > \"" + dir + "/args.txt\"\n");
            Process.Start("chmod", "+x " + editor).WaitForExit();
            WithSettings("textEditorPath=" + editor + "\ntextEditorArg=%F +%L\n", () =>
            {
                MainForm f = App.Start();
                App.Key(f, Keys.Right);
                App.Click(f, "launchEditorToolStripMenuItem_Click");
                string args = Path.Combine(dir, "args.txt");
                // the editor is a separate process, so this waits up to 50 × 100 ms = 5 s for its
                // output
                for (int i = 0; i < 50 && !File.Exists(args); i++) App.Pump(100);
                // echo ends its output with a newline
                Assert.Equal(Path.Combine(dir, "startup.txt") + " +3\n", File.ReadAllText(args));
                f.Close();
            });
        }

        [Fact]
        public void Launch_editor_that_cannot_start_says_so()
        {
            App.Folder("One\n");
            WithSettings("textEditorPath=/nonexistent/editor\ntextEditorArg=-l%L %F\n", () =>
            {
                MainForm f = App.Start();
                List<string> said = new List<string>();
                using (MediaTests.Messages(said))
                {
                    App.Click(f, "launchEditorToolStripMenuItem_Click");
                    App.Pump(200);
                    // the message shows the command as it would run, with %L replaced by 1 and %F
                    // by the full path, in the order textEditorArg gives
                    Assert.Equal("Can't Execute /nonexistent/editor -l1 " + Path.Combine(Environment.CurrentDirectory, "startup.txt"), said.Single());
                    f.Close();
                }
            });
        }

        [Fact]
        public void Settings_are_read_at_start_and_written_at_close()
        {
            App.Folder("One\n");
            // settings are key=value lines; mainFormRect is x,y,width,height
            WithSettings("mainFormRect=30,40,640,480\nbDisplayNextWord=TRUE\ntextEditorArg=-x %F\n", () =>
            {
                MainForm f = App.Start();
                Assert.Equal(new Rectangle(30, 40, 640, 480), new Rectangle(f.Location, f.Size));
                Assert.True(App.Get<bool>(f, "bDisplayNextWord"));
                f.Size = new Size(700, 500);
                f.Close();
                string[] saved = File.ReadAllLines(App.Settings);
                Assert.Contains("mainFormRect=30,40,700,500", saved);
                Assert.Contains("bDisplayNextWord=TRUE", saved);
                Assert.Contains("textEditorArg=-x %F", saved);
                // a key missing from the file is written back with its default
                Assert.Contains("textEditorPath=notepad.exe", saved);
            });
        }

        [Fact]
        public void Ctrl_shift_at_start_takes_the_defaults()
        {
            App.Folder("One\n");
            WithSettings("mainFormRect=30,40,640,480\ntextEditorPath=vi\n", () =>
            {
                List<string> said = new List<string>();
                MainForm f;
                using (MediaTests.Messages(said))
                {
                    try
                    {
                        // the keys are held only while the program starts, and released in finally
                        CtrlShift(true);
                        f = App.Start();
                    }
                    finally
                    {
                        CtrlShift(false);
                    }
                }
                Assert.Single(said);
                // the defaults are 0,0,800,600 and notepad.exe, whatever the file says
                Assert.Equal(new Rectangle(0, 0, 800, 600), new Rectangle(f.Location, f.Size));
                Assert.Equal("notepad.exe", App.Get<string>(f, "textEditorPath"));
                f.Close();
            });
        }

        [Fact]
        public void Side_show_writes_the_next_slide_preview_and_starts_the_helper()
        {
            // the helper's folder beside the program; removed in finally so later runs start
            // without it
            string tmp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DXP_SIDESHOW_TMP");
            App.Folder(".bgcolor red\nOne\n.bgcolor blue\nTwo\nThree\n");
            try
            {
            WithSettings("bSideShow=TRUE\n", () =>
            {
                MainForm f = App.Start();
                // the setting read at start does not turn side show on; the config dialog does,
                // and the setting is still written back at close
                Assert.False(App.Get<bool>(f, "bSideShow"));
                Assert.False(Directory.Exists(tmp));
                App.WhenShown("ConfigForm", w => { ((ConfigForm)w).sideShowCheckBox.Checked = true; w.DialogResult = DialogResult.OK; });
                App.Click(f, "configToolStripMenuItem_Click");
                Assert.True(Directory.Exists(tmp));
                App.Key(f, Keys.Home);
                using (Bitmap b = new Bitmap(Path.Combine(tmp, "_out.bmp")))
                {
                    // after Home the first slide, red, shows, so the preview is of the second,
                    // blue one
                    Assert.Equal(new Size(308, 208), b.Size);
                    Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(300, 200).ToArgb());
                }
                Process p = App.Get<Process>(f, "pSideShow");
                Assert.Equal("start", p.StartInfo.Arguments);
                Assert.True(p.WaitForExit(10000));
                Assert.Equal(0, p.ExitCode);
                File.Delete(Path.Combine(tmp, "_out.bmp"));
                // the last slide has no next one, so no preview is written
                App.Key(f, Keys.End);
                Assert.False(File.Exists(Path.Combine(tmp, "_out.bmp")));
                f.Close();
                Assert.Contains("bSideShow=TRUE", File.ReadAllLines(App.Settings));
            });
            }
            finally
            {
                if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
            }
        }

        [Fact]
        public void Nyklib_clamps_magnified_colours_and_finds_no_second_display()
        {
            // each colour channel is multiplied and capped at 255 with alpha kept: 200 × 2 = 400
            // becomes 255 and 100 × 2 = 200; then 20, 30, 40 × 1.5 give 30, 45, 60
            Assert.Equal(Color.FromArgb(7, 255, 200, 0), taldevia.nyklib.MagColor(Color.FromArgb(7, 200, 100, 0), 2.0));
            Assert.Equal(Color.FromArgb(255, 30, 45, 60), taldevia.nyklib.MagColor(Color.FromArgb(20, 30, 40), 1.5));
            Rectangle r = new Rectangle(1, 2, 3, 4);
            // on a single display this must fail and leave r untouched
            Assert.False(taldevia.nyklib.GetSecondaryDisplayInfo(ref r));
            Assert.Equal(new Rectangle(1, 2, 3, 4), r);
            Assert.True(taldevia.nyklib.GetPrimaryDisplayInfo(ref r));
            Assert.Equal(Screen.PrimaryScreen.Bounds, r);
        }
    }
}
