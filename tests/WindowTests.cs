/*
 * Opens each presenter window and dialog of the main form through its menu handlers, then checks
 * what it shows and how it follows the main form. Dialog handlers are passed to App.WhenShown
 * before the menu click that opens them, because each assertion right after the click needs the
 * handler to have already run. Settings are checked in the file at App.Settings, which the form
 * writes when it closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DXPresentation.Tests
{
    // Presenter windows and dialogs
    public class WindowTests
    {
        static string Text(Form w, string label)
        {
            return App.Get<Control>(w, label).Text;
        }

        [Fact]
        public void Time_keeper_counts_down_from_the_script_minutes()
        {
            App.Ui(() =>
            {
                // The time keeper is set to 3 minutes but starts only at the .starttimekeeper
                // line, which comes before the second slide.
                MainForm f = App.Start(".settimekeeper 3\nFirst\n.starttimekeeper\nSecond\n");
                App.Click(f, "timeKeeperToolStripMenuItem_Click");
                TimeKeeper t = App.Get<TimeKeeper>(f, "timeKeeper");
                Assert.True(t.Visible);
                Assert.False(t.isStarted());
                Assert.Equal("3:00", Text(t, "remainLabel"));
                // Moving onto the second slide starts it; the range allows for seconds already
                // counted down from 180.
                App.Key(f, Keys.Right);
                Assert.True(t.isStarted());
                Assert.InRange(t.GetRemainSeconds(), 170, 180);
                App.Click(f, "timeKeeperToolStripMenuItem_Click");
                Assert.False(t.Visible);
                f.Close();
            });
        }

        [Fact]
        public void Start_time_keeper_on_slide_1_with_the_time_keeper_left_on_opens_it()
        {
            App.Ui(() =>
            {
                App.Folder(".starttimekeeper\nFirst\n");
                // This is written before App.Start so the time keeper opens with the form. With no
                // .settimekeeper line, the count is expected to start from 300 seconds.
                File.WriteAllText(App.Settings, "bTimeKeeper=TRUE\n");
                MainForm f = App.Start();
                TimeKeeper t = App.Get<TimeKeeper>(f, "timeKeeper");
                Assert.True(t.Visible && t.isStarted());
                Assert.InRange(t.GetRemainSeconds(), 290, 300);
                f.Close();
            });
        }

        [Fact]
        public void Next_slide_window_shows_the_next_text_in_its_colours_and_END_at_the_last()
        {
            App.Ui(() =>
            {
                // The .color and .bgcolor lines sit before Second, so they colour Second as shown
                // in the next-slide label.
                MainForm f = App.Start("First\n.color red\n.bgcolor blue\nSecond\nThird\n");
                App.Click(f, "nextSlideToolStripMenuItem_Click");
                NextWindow n = App.Get<NextWindow>(f, "nextWindow");
                Label l = App.Get<Label>(n, "textLabel");
                Assert.True(n.Visible);
                Assert.Equal("Second", l.Text);
                // ToArgb compares only the colour values; Color equality would also compare how
                // each colour was named.
                Assert.Equal(Color.Red.ToArgb(), l.ForeColor.ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), l.BackColor.ToArgb());
                App.Key(f, Keys.End);
                // On the last slide there is no next text, so the window shows END.
                Assert.Equal("END", l.Text);
                f.Close();
            });
        }

        [Fact]
        public void Next_slide_text_drops_markup_and_skips_tree_children()
        {
            App.Ui(() =>
            {
                // The pages are First, the markup line, the tree and Last; the indented Child line
                // is not a page of its own.
                MainForm f = App.Start("First\nSee [[red this]] word\n.begintree\nTopics\n Child\n.endtree\nLast\n");
                App.Click(f, "nextSlideToolStripMenuItem_Click");
                NextWindow n = App.Get<NextWindow>(f, "nextWindow");
                Assert.Equal("See this word", Text(n, "textLabel"));
                // On page 2, the tree, the next text is Last rather than the child line.
                App.Call(f, "SetPage", 2);
                Assert.Equal("Last", Text(n, "textLabel"));
                f.Close();
            });
        }

        [Fact]
        public void Navigate_window_lists_the_slides_jumps_to_the_chosen_one_and_follows_the_page()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\nSecond\n.label three\nThird\n");
                App.Click(f, "navigateToolStripMenuItem_Click");
                JumpWin j = App.Get<JumpWin>(f, "jumpWin");
                ListView list = App.Get<ListView>(j, "listView1");
                Assert.True(j.Visible);
                // Three slides give three list items, and each Tag holds its page index.
                Assert.Equal(3, list.Items.Count);
                Assert.Equal(0, (int)list.SelectedItems[0].Tag);
                // The selection follows the page as it changes.
                App.Key(f, Keys.Right);
                Assert.Equal(1, (int)list.SelectedItems[0].Tag);
                // Typing into the query filters the list down to the one matching slide, and Enter
                // jumps to it, page 2.
                App.Get<TextBox>(j, "queryTextBox").Text = "THI";
                Assert.Single(list.Items);
                App.Call(j, "queryTextBox_KeyDown", j, new KeyEventArgs(Keys.Enter));
                Assert.Equal(2, App.Page(f));
                // Clearing the query brings all items back so that item 0 can be selected; a
                // double-click then jumps to page 0.
                App.Get<TextBox>(j, "queryTextBox").Text = "";
                list.Items[0].Selected = true;
                App.Call(j, "listView1_DoubleClick", j, EventArgs.Empty);
                Assert.Equal(0, App.Page(f));
                f.Close();
            });
        }

        [Fact]
        public void Mirror_window_opens_follows_the_size_and_closing_it_turns_mirroring_off()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\nSecond\n");
                App.Click(f, "secondDisplayToolStripMenuItem_Click");
                MirrorForm m = App.Get<MirrorForm>(f, "mirrorForm");
                int menu = App.Get<int>(f, "menuHeight");
                Assert.True(m.Visible && App.Get<bool>(f, "bMirrorTool"));
                // The mirror takes the main form's size less the menu height. It keeps doing so
                // after a resize, so 500 by 400 gives 500 by 400 - menuHeight.
                Assert.Equal(new Size(f.Width, f.Height - menu), m.Size);
                f.Size = new Size(500, 400);
                App.Pump(100);
                Assert.Equal(new Size(500, 400 - menu), m.Size);
                ((Form)m).Close();
                // After the pump lets the close finish, closing the mirror itself has turned
                // bMirrorTool off and disposed the form.
                App.Pump(300);
                Assert.False(App.Get<bool>(f, "bMirrorTool"));
                Assert.True(m.IsDisposed);
                f.Close();
            });
        }

        [Fact]
        public void Make_same_size_gives_the_slide_the_size_of_a_full_screen_mirror_which_keeps_the_screen()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\n");
                App.Click(f, "mirror2ToolStripMenuItem_Click_1");
                MirrorForm m = App.Get<MirrorForm>(f, "mirrorForm");
                // Switching to full screen first means make-same-size copies the mirror's
                // screen-sized bounds to the picture box.
                m.DoSwitchFullScreen();
                App.Click(f, "makeSameSizeToolStripMenuItem_Click");
                // While in full screen, the mirror keeps the whole screen instead of following the
                // main form.
                Assert.Equal(Screen.FromControl(m).Bounds, m.Bounds);
                Assert.Equal(m.Size, App.Get<Control>(f, "pictureBox").Size);
                // Back in a window, the mirror follows the main form's size again.
                m.DoSwitchFullScreen();
                f.Size = new Size(500, 400);
                App.Pump(100);
                Assert.Equal(new Size(500, 400 - App.Get<int>(f, "menuHeight")), m.Size);
                f.Close();
            });
        }

        [Fact]
        public void Intermission_ok_starts_the_count_down_and_a_click_or_Escape_ends_it()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\nSecond\n");
                // This answers the dialog while the click is in progress, with the header Break
                // and 5 minutes.
                App.WhenShown("Intermisson", d =>
                {
                    ((Intermisson)d).headerComboBox.Text = "Break";
                    App.Get<NumericUpDown>(d, "minutesNumericUpDown").Value = 5;
                    App.Get<Button>(d, "okButton").PerformClick();
                });
                App.Click(f, "intermissionToolStripMenuItem_Click");
                Assert.True(App.Get<bool>(f, "bCountDown"));
                Assert.Equal("Break", App.Get(f, "CountDownText"));
                // Five minutes give an end time about 300 seconds ahead; the range allows for the
                // time spent since OK.
                Assert.InRange((App.Get<DateTime>(f, "CountDownDateTime") - DateTime.Now).TotalSeconds, 290, 300);
                // A left click ends the count-down without turning the page.
                App.Call(f, "pictureBox_MouseDown", f, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Assert.False(App.Get<bool>(f, "bCountDown"));
                Assert.Equal(0, App.Page(f));
                // The second time, OK is pressed with the dialog's defaults, and Escape ends the
                // count-down.
                App.WhenShown("Intermisson", d => App.Get<Button>(d, "okButton").PerformClick());
                App.Click(f, "intermissionToolStripMenuItem_Click");
                Assert.True(App.Get<bool>(f, "bCountDown"));
                App.Key(f, Keys.Escape);
                Assert.False(App.Get<bool>(f, "bCountDown"));
                f.Close();
            });
        }

        [Fact]
        public void Intermission_is_refused_on_a_web_slide_and_Cancel_starts_nothing()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\n.web http://example.com/\n");
                App.WhenShown("Intermisson", d => App.Get<Button>(d, "cancelButton").PerformClick());
                App.Click(f, "intermissionToolStripMenuItem_Click");
                Assert.False(App.Get<bool>(f, "bCountDown"));
                App.Key(f, Keys.Right);
                bool refused = false;
                // On the web slide, a message box appears in place of the dialog; the handler
                // notes it and closes it.
                App.WhenShown("MessageBoxForm", d => { refused = true; d.Close(); });
                App.Click(f, "intermissionToolStripMenuItem_Click");
                Assert.True(refused);
                Assert.False(App.Get<bool>(f, "bCountDown"));
                f.Close();
            });
        }

        [Fact]
        public void Config_ok_changes_the_settings_and_they_are_saved()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\n");
                App.WhenShown("ConfigForm", d =>
                {
                    ConfigForm c = (ConfigForm)d;
                    Assert.Equal("%F", c.textEditorArgTextBox.Text);
                    c.fsaaCheckBox.Checked = c.nextWordCheckBox.Checked = c.Intel950CheckBox.Checked = true;
                    c.textEditorPathTextBox.Text = "ed";
                    c.textEditorArgTextBox.Text = "+%L %F";
                    App.Get<Button>(c, "okButton").PerformClick();
                });
                // OK applies the choices to the form's fields at once, as the next assertion
                // checks.
                App.Click(f, "configToolStripMenuItem_Click");
                Assert.True(App.Get<bool>(f, "bAntiAlias") && App.Get<bool>(f, "bDisplayNextWord"));
                // Reopening shows the applied choices. Unchecking anti-aliasing and then pressing
                // Cancel leaves bAntiAlias on.
                App.WhenShown("ConfigForm", d =>
                {
                    ConfigForm c = (ConfigForm)d;
                    Assert.True(c.fsaaCheckBox.Checked && c.Intel950CheckBox.Checked);
                    Assert.Equal("ed", c.textEditorPathTextBox.Text);
                    c.fsaaCheckBox.Checked = false;
                    App.Get<Button>(c, "cancelButton").PerformClick();
                });
                App.Click(f, "configToolStripMenuItem_Click");
                Assert.True(App.Get<bool>(f, "bAntiAlias"));
                f.Close();
                // The settings file is written when the form closes, so each changed value is read
                // back as a name=value line.
                string saved = File.ReadAllText(App.Settings);
                foreach (string line in new[] { "bAntiAlias=TRUE", "bDisplayNextWord=TRUE", "bIntel950=TRUE", "textEditorPath=ed", "textEditorArg=+%L %F" })
                    Assert.Contains(line, saved);
            });
        }

        [Fact]
        public void About_shows_the_about_box()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\n");
                string product = null;
                // Reads the product label and presses OK so the click can return.
                App.WhenShown("AboutBox1", d => { product = Text(d, "labelProductName"); App.Get<Button>(d, "okButton").PerformClick(); });
                App.Click(f, "aboutToolStripMenuItem_Click_1");
                Assert.Equal("DXPresentation", product);
                f.Close();
            });
        }

        [Fact]
        public void Quit_closes_the_program_and_saves_the_settings()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("First\n");
                App.Click(f, "quitToolStripMenuItem_Click");
                // Quit disposes the form and writes the settings, including the window rectangle.
                Assert.True(f.IsDisposed);
                Assert.Contains("mainFormRect=", File.ReadAllText(App.Settings));
            });
        }
    }
}
