/*
 * Drives the drawing and view tools of the main form by calling its private event handlers
 * directly and reading its private fields back. Each test covers one tool: pen strokes, spotlight
 * and close-up, autorun timing, full screen, background-only mode, or the express bar for adding
 * slides. Mouse and key helpers come from NavigationTests. Held forces Mono's X11 backend to
 * report chosen buttons as held.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Xunit;
using static DXPresentation.Tests.NavigationTests;

namespace DXPresentation.Tests
{
    public class ToolTests
    {
        static void Wheel(MainForm f, int delta)
        {
            // The tests vary only the delta; button, clicks and position stay zero.
            App.Call(f, "MainForm_MouseWheel", f, new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta));
        }

        static System.Collections.ArrayList Graf(MainForm f)
        {
            return ScriptTests.Se(f, App.Page(f)).graf;
        }

        static bool Checked(MainForm f, string name)
        {
            return App.Get<ToolStripMenuItem>(f, name).Checked;
        }

        static bool Shown(MainForm f, string name)
        {
            return App.Get<Control>(f, name).Visible;
        }

        [Fact]
        public void Pen_strokes_are_recorded_on_the_slide_and_left_right_click_clears_them()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("one\ntwo\n");
                // These four mouse events make one stroke, and the assertion after them expects
                // four entries.
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Left, 10, 10);
                Mouse(f, "pictureBox_MouseMove", MouseButtons.Left, 60, 10);
                Mouse(f, "pictureBox_MouseMove", MouseButtons.Left, 60, 60);
                Mouse(f, "pictureBox_MouseUp", MouseButtons.Left, 61, 61);
                Assert.Equal(4, Graf(f).Count);
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Left, 80, 80);
                Mouse(f, "pictureBox_MouseMove", MouseButtons.Left, 120, 80);
                Mouse(f, "pictureBox_MouseUp", MouseButtons.Left, 120, 80);
                // The second stroke begins with a (-1,-1) marker at index 4, right after the first
                // stroke's four entries. This keeps strokes apart in one list.
                Assert.Equal(new Point(-1, -1), Graf(f)[4]);
                Assert.Equal(0, App.Page(f));
                // Mono reports both held buttons in e.Button when the second one goes down
                Held(MouseButtons.Left | MouseButtons.Right);
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Left | MouseButtons.Right);
                // This resets the state to None so later input does not look as if both buttons
                // are still held.
                Held(MouseButtons.None);
                Assert.Equal(0, Graf(f).Count);
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Middle);
                Assert.True(On(f, "bSpotLight"));
                f.Close();
            });
        }

        [Fact]
        public void Spotlight_size_follows_the_wheel_and_a_click_closes_up_on_that_point()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("one\ntwo\n");
                App.Click(f, "spotLightToolStripMenuItem_Click");
                Assert.True(Checked(f, "spotLightToolStripMenuItem"));
                // One +120 notch sets the spotlight size to 0.88, checked to three decimals.
                Wheel(f, 120);
                Assert.Equal(0.88, App.Get<double>(f, "spotLightSize"), 3);
                Vector3 look = App.Get<Vector3>(f, "lookatPosTgt");
                Control pb = App.Get<Control>(f, "pictureBox");
                // This point is a quarter in from the top left, so it lies up and left of the
                // centre. The short pump lets the cursor move take effect before the click.
                Cursor.Position = pb.PointToScreen(new Point(pb.Width / 4, pb.Height / 4));
                App.Pump(100);
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Left);
                Mouse(f, "pictureBox_MouseUp", MouseButtons.Left);
                Assert.True(On(f, "bCloseUp"));
                Vector3 at = App.Get<Vector3>(f, "lookatPosTgt");
                // Clicking up and left of the centre moves the look-at target to a smaller X and a
                // larger Y.
                Assert.True(at.X < look.X && at.Y > look.Y);
                // w is one tenth of the lens distance; a lens target Z of -20 gives w = 2.
                // Pressing Right must then move the look-at target that far past the current
                // look-at X.
                float w = -App.Get<Vector3>(f, "lensPosTgt").Z / 10.0f;
                App.Call(f, "MainForm_PreviewKeyDown", f, new PreviewKeyDownEventArgs(Keys.Right));
                Assert.Equal(App.Get<Vector3>(f, "lookatPos").X + w, App.Get<Vector3>(f, "lookatPosTgt").X, 3);
                // Escape ends both modes and puts the look-at target X back to the value read
                // before the click.
                Press(f, Keys.Escape);
                Assert.False(On(f, "bCloseUp") || On(f, "bSpotLight"));
                Assert.Equal(look.X, App.Get<Vector3>(f, "lookatPosTgt").X);
                f.Close();
            });
        }

        [Fact]
        public void Wheel_turns_the_spotlight_on_and_off_at_its_size_limits()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("one\n");
                // With the spotlight off, a positive delta leaves it off, while a negative delta
                // turns it on.
                Wheel(f, 120);
                Assert.False(On(f, "bSpotLight"));
                Wheel(f, -120);
                Assert.True(On(f, "bSpotLight"));
                // Negative deltas grow the size, and -9000 stops at the upper limit of 4.0.
                Wheel(f, -9000);
                Assert.Equal(4.0, App.Get<double>(f, "spotLightSize"));
                // From 4.0, a +3995 delta shrinks the size past its lower limit, which turns the
                // spotlight off.
                Wheel(f, 3995);
                Assert.False(On(f, "bSpotLight"));
                Mouse(f, "pictureBox_MouseDown", MouseButtons.Middle);
                Assert.Equal(1.0, App.Get<double>(f, "spotLightSize"));
                f.Close();
            });
        }

        [Fact]
        public void Autorun_advances_every_interval_and_wraps_to_the_first_slide()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("one\ntwo\nthree\n");
                // The one-second interval is chosen before Start; after 1250 ms, one tick has
                // moved to slide 2.
                App.Click(f, "sec1ToolStripMenuItem_Click");
                App.Click(f, "startToolStripMenuItem_Click");
                Assert.True(Checked(f, "sec1ToolStripMenuItem"));
                App.Pump(1250);
                Assert.Equal(1, App.Page(f));
                // From the last slide, the next tick wraps back to slide 1.
                Press(f, Keys.End);
                App.Pump(1000);
                Assert.Equal(0, App.Page(f));
                App.Click(f, "stopToolStripMenuItem_Click");
                // Choosing 30 seconds after Stop sets the interval without restarting. So 1100 ms
                // later the page is unchanged and Stop stays checked.
                App.Click(f, "sec30ToolStripMenuItem_Click");
                App.Pump(1100);
                Assert.Equal(0, App.Page(f));
                Assert.Equal(30000, App.Get<Timer>(f, "timer_Autoplay").Interval);
                Assert.True(Checked(f, "stopToolStripMenuItem"));
                f.Close();
            });
        }

        [Fact]
        public void Full_screen_and_background_only_toggle_and_come_back()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("one\n.web http://example.com/\n");
                // Each click flips between a borderless window with the menu hidden and a sizable
                // window with the menu shown.
                App.Click(f, "fullscreenToolStripMenuItem_Click_1");
                Assert.Equal(FormBorderStyle.None, f.FormBorderStyle);
                Assert.False(Shown(f, "menuStrip1"));
                App.Click(f, "fullscreenToolStripMenuItem_Click_1");
                Assert.Equal(FormBorderStyle.Sizable, f.FormBorderStyle);
                Assert.True(Shown(f, "menuStrip1"));
                App.Click(f, "bgonlyToolStripMenuItem_Click");
                Assert.True(On(f, "bBgOnly") && Checked(f, "bgonlyToolStripMenuItem"));
                App.Click(f, "bgonlyToolStripMenuItem_Click");
                // On the web slide, Tab hides the browser and a second Tab shows it again.
                Press(f, Keys.Right, Keys.Tab);
                Assert.False(Shown(f, "webBrowser"));
                Press(f, Keys.Tab);
                Assert.True(Shown(f, "webBrowser"));
                App.Click(f, "fullscreenoffToolStripMenuItem_Click");
                Assert.Equal(FormBorderStyle.None, f.FormBorderStyle);
                App.Click(f, "fullscreenoffToolStripMenuItem_Click");
                Assert.Equal(FormBorderStyle.Sizable, f.FormBorderStyle);
                f.Close();
            });
        }

        [Fact]
        public void Added_slides_go_after_the_current_one_and_the_page_moves_to_the_first()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("one\ntwo\n");
                ToolStripItem box = App.Get<ToolStripItem>(f, "expressBar_toolStripTextBox");
                App.Click(f, "addSlideToolStripMenuItem_Click");
                Assert.True(App.OnScreen(f, "toolStripExpressBar"));
                // The C# text holds literal backslash-r pairs, not carriage returns. The expected
                // count of four slides shows these pairs split the text into exactly two slides,
                // new a and new b.
                box.Text = "new a\\r\\rnew b";
                Assert.True(App.Readable(f, "expressBar_toolStripTextBox"));
                // Enter inserts the slides after slide 1 and moves to the first new one, shown as
                // (2/4). The bar is hidden once the pump has run.
                App.Call(f, "expressBar_toolStripTextBox_KeyPress", f, new KeyPressEventArgs('\r'));
                App.Pump(100);
                Assert.False(Shown(f, "toolStripExpressBar"));
                Assert.EndsWith("(2/4) [] - DXPresentation", f.Text);
                Assert.Equal("new b", Item(f, "next1ToolStripMenuItem"));
                Assert.Equal("two", Item(f, "next2ToolStripMenuItem"));
                RealKey(f, Keys.Left);
                Assert.Equal(0, App.Page(f));
                App.Click(f, "addSlideToolStripMenuItem_Click");
                box.Text = "x";
                // The Add button acts like Enter: from slide 1, the single slide x goes in at
                // position 2 of 5.
                App.ClickItem(f, "expressBar_toolStripButtonAdd");
                Assert.EndsWith("(2/5) [] - DXPresentation", f.Text);
                App.Click(f, "addSlideToolStripMenuItem_Click");
                box.Text = "y";
                // Cancel and Escape both close the bar without adding, so the count stays at 5.
                App.ClickItem(f, "expressBar_toolStripButtonCancel");
                App.Click(f, "addSlideToolStripMenuItem_Click");
                Press(f, Keys.Escape);
                Assert.False(Shown(f, "toolStripExpressBar"));
                Assert.EndsWith("(2/5) [] - DXPresentation", f.Text);
                f.Close();
            });
        }

        static void Held(MouseButtons b)
        {
            // This sets the private static MouseState field of Mono's XplatUIX11 type by
            // reflection. On a runtime without that type, GetType returns null and the call
            // throws.
            typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11")
                .GetField("MouseState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, b);
        }
    }
}
