/*
 * Starts the presentation form from script text and checks the title, the first page, paging, and
 * what happens when the startup script is missing.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DXPresentation.Tests
{
    public class StartTests
    {
        [Fact]
        public void Starts_on_startup_txt_and_shows_slide_1_in_the_title()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start(".label intro\nFirst slide\nSecond slide\n");
                Assert.Equal(0, App.Page(f));
                Assert.EndsWith("startup.txt:2 (1/2) [INTRO] - DXPresentation", f.Text);
                App.Key(f, Keys.Right);
                Assert.Equal(1, App.Page(f));
                f.Close();
            });
        }

        [Fact]
        public void Missing_script_says_cant_open_and_closes()
        {
            App.Ui(() =>
            {
                string dir = App.Folder("");
                File.Delete(Path.Combine(dir, "startup.txt"));
                string said = null;
                // This is registered before App.Start because the message box appears while Start
                // runs.
                App.WhenShown("MessageBoxForm", w => { said = App.Get<string>(w, "msgbox_text"); w.Close(); });
                MainForm f = App.Start();
                Assert.Contains("Can't Open", said);
                Assert.True(f.IsDisposed || !f.Visible);
            });
        }
    }
}
