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
    }
}
