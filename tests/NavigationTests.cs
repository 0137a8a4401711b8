/*
 * Tests how MainForm moves between slides: keys, mouse handlers, the upcoming-slide menu items,
 * the web toolbar's slide buttons, label jumps and the label index. Tests build short scripts,
 * mostly the shared Labels script, start the form through App, and read the page and the title.
 * Mouse, Press, Item and On are thin wrappers over App calls. RealKey sends a key the way the
 * message loop would, so the focused control sees it first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DXPresentation.Tests
{
    public class NavigationTests
    {
        const string Labels = ".label alpha\none\ntwo\n.label beta\nthree\nfour\n.label gamma\nfive\n";

        internal static void Mouse(MainForm f, string handler, MouseButtons b, int x = 100, int y = 100)
        {
            // Calls the handler directly with the form as sender and one click. The 50 ms pump
            // lets any follow-up work run before the test reads state.
            App.Call(f, handler, f, new MouseEventArgs(b, 1, x, y, 0));
            App.Pump(50);
        }

        internal static bool On(MainForm f, string name)
        {
            // Reads a bool field of the form, such as bBgOnly or bDisplayIndex.
            return App.Get<bool>(f, name);
        }

        internal static void Press(MainForm f, params Keys[] keys)
        {
            // Each key is a separate press, in order, so a modifier is combined into the Keys
            // value itself, e.g. Keys.Right | Keys.Shift.
            foreach (Keys k in keys) App.Key(f, k);
        }

        internal static string Item(MainForm f, string name)
        {
            return App.Get<ToolStripItem>(f, name).Text;
        }

        // as the message loop does: the focused control (on Mono a panel of theContainer) gets the key first
        internal static void RealKey(MainForm f, Keys k)
        {
            // Walks down from the form, at each level taking the last child found that contains
            // focus, until a control has no such child; that control gets the message.
            Control c = f, next = f;
            while (next != null)
            {
                c = next;
                next = null;
                foreach (Control x in c.Controls) if (x.ContainsFocus) next = x;
            }
            // 0x100 is the Win32 WM_KEYDOWN message, carrying the key code as wParam.
            // PreProcessControlMessage runs that control's pre-dispatch key handling, which can
            // pass the key up to its parents.
            Message m = Message.Create(c.Handle, 0x100, (IntPtr)k, IntPtr.Zero);
            c.PreProcessControlMessage(ref m);
            App.Pump(100);
        }

        [Fact]
        public void Keys_move_the_page_as_named_and_the_title_follows()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start(Labels);
                RealKey(f, Keys.Right);
                Press(f, Keys.Space, Keys.PageDown);
                Assert.Equal(3, App.Page(f));
                Assert.EndsWith("startup.txt:6 (4/5) [] - DXPresentation", f.Text);
                Press(f, Keys.Left, Keys.Back, Keys.PageUp);
                Assert.Equal(0, App.Page(f));
                // Shift with an arrow jumps to the last or first page. Control moves to the next
                // or previous label; here that is beta on page 2, shown as 3/5 with its label
                // upper-cased.
                Press(f, Keys.Right | Keys.Shift);
                Assert.Equal(4, App.Page(f));
                Press(f, Keys.Left | Keys.Shift);
                Assert.Equal(0, App.Page(f));
                Press(f, Keys.Right | Keys.Control);
                Assert.EndsWith("(3/5) [BETA] - DXPresentation", f.Text);
                Press(f, Keys.Left | Keys.Control);
                Assert.Equal(0, App.Page(f));
                Press(f, Keys.End);
                Assert.Equal(4, App.Page(f));
                Press(f, Keys.Home);
                Assert.Equal(0, App.Page(f));
                // A letter key jumps to the label starting with that letter. Tab flips the
                // background-only flag on and then off.
                Press(f, Keys.G);
                Assert.EndsWith("[GAMMA] - DXPresentation", f.Text);
                Press(f, Keys.Tab);
                Assert.True(On(f, "bBgOnly"));
                Press(f, Keys.Tab);
                Assert.False(On(f, "bBgOnly"));
                f.Close();
            });
        }

        [Fact]
        public void Return_and_Escape_toggle_the_index_and_Up_Down_walk_it()
        {
            App.Ui(() =>
            {
                // Pages 0 to 3, with labels on pages 0, 2 and 3.
                MainForm f = App.Start(".label a Intro\none\ntwo\n.label b Body\nthree\n.label c End\nfour\n");
                // With the index open, Down moves to the next label's page and Up to the previous
                // one, staying put at either end. From page 1, Down reaches 2, two more reach 3,
                // and three Ups reach 0.
                Press(f, Keys.Right, Keys.Return);
                Assert.True(On(f, "bDisplayIndex"));
                Press(f, Keys.Down);
                Assert.Equal(2, App.Page(f));
                Press(f, Keys.Down, Keys.Down);
                Assert.Equal(3, App.Page(f));
                Press(f, Keys.Up, Keys.Up, Keys.Up);
                Assert.Equal(0, App.Page(f));
                // Once Escape closes the index, Down no longer moves the page.
                Press(f, Keys.Escape);
                Assert.False(On(f, "bDisplayIndex"));
                Press(f, Keys.Down);
                Assert.Equal(0, App.Page(f));
                f.Close();
            });
        }

        [Fact]
        public void Clicks_and_bar_buttons_move_the_page_and_the_buttons_show_upcoming_slides()
        {
            App.Ui(() =>
            {
                // The pages are one, two, three (after a .w line), the web slide and five.
                MainForm f = App.Start("one\ntwo\n.w\nthree\n.web http://example.com/\nfive\n");
                Assert.Equal("two", Item(f, "next1ToolStripMenuItem"));
                // From page 0 the first upcoming item is Gray and the second, the slide after .w,
                // is White. Only four slides lie ahead, so the fifth item reads END.
                Assert.Equal(Color.Gray, App.Get<ToolStripItem>(f, "next1ToolStripMenuItem").BackColor);
                Assert.Equal(Color.White, App.Get<ToolStripItem>(f, "next2ToolStripMenuItem").BackColor);
                Assert.Equal("END", Item(f, "next5ToolStripMenuItem"));
                // Pressing the right button goes forward; pressing and releasing the left button
                // goes back.
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Right);
                Assert.Equal(1, App.Page(f));
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Left);
                Mouse(f, "pictureBox_MouseUp", MouseButtons.Left);
                Assert.Equal(0, App.Page(f));
                // next3 jumps three pages to the web slide, whose toolbar then shows, and the
                // upcoming items now start from five.
                App.Click(f, "next3ToolStripMenuItem_Click");
                Assert.Equal(3, App.Page(f));
                Assert.True(App.Get<ToolStrip>(f, "webToolStrip").Visible);
                Assert.Equal("five", Item(f, "next1ToolStripMenuItem"));
                App.Click(f, "webToolStripButtonSlideBack_Click");
                Assert.Equal(2, App.Page(f));
                App.Click(f, "webToolStripButtonSlideForward_Click");
                App.Click(f, "webToolStripButtonSlideForward_Click");
                Assert.Equal(4, App.Page(f));
                // The previous menu item goes back one page.
                App.Click(f, "prevToolStripMenuItem_Click_1");
                Assert.Equal(3, App.Page(f));
                f.Close();
            });
        }

        [Fact]
        public void Page_bounds_hold_at_the_first_and_last_slide()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("one\ntwo\nthree\n");
                // On page 0 every backward action is ignored. next15 is ignored too, because it
                // would pass the last page rather than stop there.
                Press(f, Keys.Left);
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Left);
                Mouse(f, "pictureBox_MouseUp", MouseButtons.Left);
                App.Click(f, "prevToolStripMenuItem_Click_1");
                Assert.Equal(0, App.Page(f));
                App.Click(f, "next15ToolStripMenuItem_Click");
                Assert.Equal(0, App.Page(f));
                // From the last page every forward action stays put. The upcoming list shows END
                // first and blanks after it.
                Press(f, Keys.End, Keys.Right, Keys.Right | Keys.Shift);
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Right);
                App.Click(f, "next1ToolStripMenuItem_Click");
                Assert.Equal(2, App.Page(f));
                Assert.Equal("END", Item(f, "next1ToolStripMenuItem"));
                Assert.Equal("", Item(f, "next2ToolStripMenuItem"));
                f.Close();
            });
        }

        [Fact]
        public void Labels_not_found_leave_the_page_and_a_letter_search_wraps()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start(Labels);
                // At page 0 there is no earlier label, Z matches no label, and A finds alpha on
                // the current page, so the page stays 0.
                Press(f, Keys.Left | Keys.Control, Keys.Z, Keys.A);
                Assert.Equal(0, App.Page(f));
                // No label follows gamma, so Control+Right from the last page stays on 4.
                Press(f, Keys.End, Keys.Right | Keys.Control);
                Assert.Equal(4, App.Page(f));
                // B searches on from page 4 and wraps round to beta on page 2.
                Press(f, Keys.B);
                Assert.Equal(2, App.Page(f));
                // Down without the index open does not open it.
                Press(f, Keys.Down);
                Assert.False(On(f, "bDisplayIndex"));
                f.Close();
            });
        }
    }
}
