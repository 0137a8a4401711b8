/*
 * Tests the video, web, mesh and sound slides of MainForm on the UI thread. Each test writes a
 * small script and media files, starts the form, then drives it with keys, clicks and direct
 * handler calls. Avi and Wav build minimal RIFF files byte by byte through Chunk, Concat and Ints,
 * so each test sets how long a medium claims to be. Messages and Errors read the form's two error
 * channels: message boxes raised while a slide opens, and the ErrorWin list filled while the
 * script is parsed. Every test closes the form at its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Microsoft.DirectX;
using Microsoft.DirectX.AudioVideoPlayback;
using Xunit;

namespace DXPresentation.Tests
{
    public class MediaTests
    {
        /// <summary>
        /// Turns a mix of strings and byte arrays into one array in argument order. Strings become
        /// their ASCII bytes and every other part is cast to byte[], so passing any other type
        /// throws InvalidCastException.
        /// </summary>
        static byte[] Concat(params object[] parts)
        {
            return parts.SelectMany(p => p is string ? Encoding.ASCII.GetBytes((string)p) : (byte[])p).ToArray();
        }

        /// <summary>
        /// Writes each int as the four bytes BitConverter gives, in argument order, so Ints(1, 2)
        /// yields eight bytes.
        /// </summary>
        static byte[] Ints(params int[] v)
        {
            return v.SelectMany(BitConverter.GetBytes).ToArray();
        }

        /// <summary>
        /// Builds one RIFF chunk: the id text, then the data length as a four-byte int, then the
        /// data. The length counts only the data, not the id or the length field. Nested chunks are
        /// passed in already built, as byte arrays.
        /// </summary>
        static byte[] Chunk(string id, params object[] data)
        {
            byte[] d = Concat(data);
            return Concat(id, BitConverter.GetBytes(d.Length), d);
        }

        // a 32x24 AVI with no frame data: its header says frames * usec long
        static void Avi(string path, int frames, int usec)
        {
            // With 2500 frames of 50000 usec, as in the toolbar test, the header claims 125
            // seconds; 20 frames of 100000 claim 2 seconds. The movi list is empty, so the file
            // has a length but no pictures.
            File.WriteAllBytes(path, Chunk("RIFF", "AVI ", Chunk("LIST", "hdrl", Chunk("avih", Ints(usec, 0, 0, 0x10, frames, 0, 1, 0, 32, 24, 0, 0, 0, 0)),
                Chunk("LIST", "strl", Chunk("strh", "vidsDIB ", Ints(0, 0, 0, 1, 1000000 / usec, 0, frames, 0, 0, 0, 0, 24 << 16 | 32)),
                Chunk("strf", Ints(40, 32, 24, 24 << 16 | 1, 0, 0, 0, 0, 0, 0)))), Chunk("LIST", "movi")));
        }

        // 8 kHz 8-bit mono silence
        static void Wav(string path, double seconds)
        {
            // n is the number of data bytes, one per sample at 8000 samples a second: 0.2 s gives
            // 1600 bytes and 5 s gives 40000.
            int n = (int)(seconds * 8000);
            File.WriteAllBytes(path, Chunk("RIFF", "WAVE", Chunk("fmt ", Ints(0x00010001, 8000, 8000, 0x00080001)), Chunk("data", new byte[n])));
        }

        // closes every message box while it lives, keeping their texts
        internal static Timer Messages(List<string> said)
        {
            // A Forms timer ticks on the UI thread, so it still fires while a modal box runs its
            // own message loop. The caller disposes it through using, which stops the ticks.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Boxes are matched by the type name MessageBoxForm and only while visible. The
                // ToList copy lets Close change OpenForms without breaking the loop.
                foreach (Form w in Application.OpenForms.Cast<Form>().Where(w => w.GetType().Name == "MessageBoxForm" && w.Visible).ToList())
                {
                    // The text comes from the box's msgbox_text field before it closes. Callers
                    // compare said.Distinct(), so a text recorded more than once counts once.
                    said.Add(App.Get<string>(w, "msgbox_text"));
                    w.Close();
                }
            };
            t.Start();
            return t;
        }

        internal static string Errors()
        {
            // Single throws unless exactly one ErrorWin is open, so any test calling this also
            // requires that parsing opened the error list.
            ErrorWin w = Application.OpenForms.OfType<ErrorWin>().Single();
            // Sub-item 1 of each row is the script line and sub-item 2 the message; each row reads
            // "line:message", and rows are joined with '|', e.g. "1:video is not exists".
            return string.Join("|", App.Get<ListView>(w, "listView1").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + ":" + i.SubItems[2].Text));
        }

        [Fact]
        public void Video_slide_shows_the_toolbar_whose_buttons_and_bar_seek()
        {
            App.Ui(() =>
            {
                // Files are written by relative name into the folder that holds startup.txt, which
                // is where the script's v.avi is looked up.
                App.Folder("Title\n.video v.avi\nAfter\n");
                Avi("v.avi", 2500, 50000);
                MainForm f = App.Start();
                // Entering the video slide starts playback, which the PLAY status below confirms.
                App.Key(f, Keys.Right);
                Assert.True(App.OnScreen(f, "toolStripVideo"));
                Assert.True(App.Get<Panel>(f, "videoPanel").Visible);
                Video v = App.Get<Video>(f, "video");
                Assert.Equal("PLAY", NavigationTests.Item(f, "toolStripTextBoxVideoStat"));
                // Minus first pauses the video. Every seek below then runs on a paused video, so
                // each position stays where the button left it.
                App.Click(f, "toolStripButtonMinus_Click");
                Assert.False(v.Playing);
                Assert.Equal("PAUSE", NavigationTests.Item(f, "toolStripTextBoxVideoStat"));
                // Expected seconds after each click: Rev2 from 0 stays 0, Foward2 goes to 10,
                // Forward adds 1 to 11, Minus takes 0.1 off to 10.9, Plus returns to 11, Rev takes
                // 1 off to 10, Rev2 goes to 0, Rev at 0 stays 0, and Foward2 ends at 10. The two
                // steps that stay at 0 check the lower bound.
                string[] steps = { "Rev2", "Foward2", "Forward", "Minus", "Plus", "Rev", "Rev2", "Rev", "Foward2" };
                double[] at = { 0, 10, 11, 10.9, 11, 10, 0, 0, 10 };
                for (int i = 0; i < steps.Length; i++)
                {
                    App.Click(f, "toolStripButton" + steps[i] + "_Click");
                    Assert.Equal(at[i], v.CurrentPosition, 3);
                }
                // The pump lets the toolbar refresh its time boxes from the paused position.
                App.Pump(250);
                Assert.Equal(" 0:00:10", NavigationTests.Item(f, "toolStripTextBoxVideoCurrentTime"));
                // Remaining time is 125 - 10 = 115 seconds, shown as -0:01:55 with a leading
                // minus. The current time has a leading space in that place instead.
                Assert.Equal("-0:01:55", NavigationTests.Item(f, "toolStripTextBoxVideoRemainTime"));
                foreach (string box in new[] { "Stat", "CurrentTime", "RemainTime" })
                    Assert.True(App.Readable(f, "toolStripTextBoxVideo" + box));
                ToolStripProgressBar bar = App.Get<ToolStripProgressBar>(f, "toolStripProgressBarVideo");
                // The end of a video reads 1000 on this bar, as the next test checks, so 10 of 125
                // seconds gives 10 / 125 * 1000 = 80.
                Assert.Equal(80, bar.Value);
                App.Click(f, "toolStripButtonPlay_Click");
                Assert.True(v.Playing);
                Assert.Equal("PLAY", NavigationTests.Item(f, "toolStripTextBoxVideoStat"));
                // Top returns near the start without pausing the video that Play resumed.
                App.Click(f, "toolStripButtonTop_Click");
                Assert.True(v.Playing);
                Assert.True(v.CurrentPosition < 1);
                // Calls the inner ProgressBar's protected OnMouseDown at half its width. The seek
                // lands at about half of 125 s, between 62 and 63, and pauses the video.
                App.Call(bar.ProgressBar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, bar.Width / 2, 5, 0));
                Assert.False(v.Playing);
                Assert.InRange(v.CurrentPosition, 62, 63);
                // Leaving the slide hides the video toolbar and leaves the video stopped.
                App.Key(f, Keys.Right);
                Assert.False(App.Get<ToolStrip>(f, "toolStripVideo").Visible);
                Assert.False(v.Playing);
                f.Close();
            });
        }

        [Fact]
        public void Video_end_stops_repeats_or_goes_on_and_video2_draws_to_a_texture()
        {
            App.Ui(() =>
            {
                // Slides 0 to 3 use the same 2-second AVI under the four video commands, and After
                // is slide 4.
                App.Folder(".video v.avi\n.videor v.avi\n.videoc v.avi\n.video2 v.avi\nAfter\n");
                Avi("v.avi", 20, 100000);
                MainForm f = App.Start();
                // Each pass seeks 10 s forward, past the 2-second end, and waits 300 ms for the
                // end handling. .video pauses with the bar full at 1000, and .videor starts over
                // near 0 and keeps playing. .videoc moves on by itself, so page 2 needs no key
                // press and the form is on page 3 once the loop ends.
                for (int page = 0; page < 3; page++)
                {
                    Assert.Equal(page, App.Page(f));
                    Video v = App.Get<Video>(f, "video");
                    App.Click(f, "toolStripButtonFoward2_Click");
                    App.Pump(300);
                    if (page == 0)
                    {
                        Assert.False(v.Playing);
                        Assert.Equal(1000, App.Get<ToolStripProgressBar>(f, "toolStripProgressBarVideo").Value);
                        Assert.Equal("PAUSE", NavigationTests.Item(f, "toolStripTextBoxVideoStat"));
                        App.Key(f, Keys.Right);
                    }
                    else if (page == 1)
                    {
                        Assert.True(v.Playing);
                        Assert.True(v.CurrentPosition < 1);
                        App.Key(f, Keys.Right);
                    }
                }
                Assert.Equal(3, App.Page(f));
                // .video2 draws into a texture instead of the video panel, so its toolbar shows
                // while the panel stays hidden.
                Assert.Equal("TOTEXTURE", App.Get(f, "videoDrawMode").ToString());
                Assert.True(App.Get<ToolStrip>(f, "toolStripVideo").Visible);
                Assert.False(App.Get<Panel>(f, "videoPanel").Visible);
                Assert.True(App.Get<Video>(f, "video").Playing);
                App.Key(f, Keys.Right);
                Assert.False(App.Get<ToolStrip>(f, "toolStripVideo").Visible);
                f.Close();
            });
        }

        [Fact]
        public void Missing_video_is_a_parse_error_and_an_unreadable_one_a_message()
        {
            App.Ui(() =>
            {
                // The first script line names a missing file, so parsing drops it and four slides
                // remain. bad.avi exists but is not a video, so its failure only shows once a
                // slide opens it.
                App.Folder(".video gone.avi\n.video bad.avi\n.video2 bad.avi\n.video2 v.avi\n.video2 bad.avi\n");
                File.WriteAllText("bad.avi", "not a video");
                Avi("v.avi", 20, 100000);
                List<string> said = new List<string>();
                // The timer closes each message box shown while the form starts or changes slides,
                // and collects its text in said.
                using (Messages(said))
                {
                    MainForm f = App.Start();
                    Assert.Equal("1:video is not exists", Errors());
                    Assert.Equal(4, App.Get<CSlide>(f, "slide").GetMaxPage());
                    // Slide 0 opened at start with VIDEO ERROR, and moving to slide 1 adds VIDEO2
                    // ERROR.
                    App.Key(f, Keys.Right);
                    Assert.Equal("VIDEO ERROR|VIDEO2 ERROR", string.Join("|", said.Distinct()));
                    // Slide 2 plays the good file. The texts are cleared before slide 3, the
                    // second bad .video2, so only its message is expected; the 200 ms pump gives
                    // the timer time to tick.
                    App.Key(f, Keys.Right);
                    said.Clear();
                    App.Key(f, Keys.Right);
                    App.Pump(200);
                    Assert.Equal(3, App.Page(f));
                    Assert.Equal("VIDEO2 ERROR", said.Distinct().Single());
                    Assert.False(App.Get<Panel>(f, "videoPanel").Visible);
                    f.Close();
                }
            });
        }

        [Fact]
        public void Web_slide_shows_the_browser_and_toolbar_with_the_url()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("Title\n.web http://example.com/a\nAfter\n");
                // Raises the browser's navigating handler by hand with the slide's address before
                // the slide is shown. The address box is then expected to hold that address.
                App.Call(f, "webBrowser_Navigating", f, new WebBrowserNavigatingEventArgs(new Uri("http://example.com/a"), ""));
                App.Key(f, Keys.Right);
                Assert.True(App.Get<WebBrowser>(f, "webBrowser").Visible);
                Assert.True(App.OnScreen(f, "webToolStrip"));
                ToolStripComboBox uri = App.Get<ToolStripComboBox>(f, "webToolStripComboBoxURI");
                Assert.Equal("http://example.com/a", uri.Text);
                uri.Text = "kittens";
                // A carriage return in the address box takes the typed text, which is expected as
                // the first item of the box's list.
                App.Call(f, "webToolStripComboBoxURI_KeyPress", uri, new KeyPressEventArgs('\r'));
                Assert.Equal("kittens", uri.Items[0]);
                // These handlers are clicked only so that they run. The last one, the 200 % menu
                // item, sets webPercentage, which the 50 % item then lowers.
                foreach (string h in new[] { "webToolStripButtonGoBack_Click", "webToolStripButtonGoForward_Click", "webToolStripButtonStop_Click", "webToolStripButtonUpdate_Click", "web200ToolStripMenuItem_Click" })
                    App.Click(f, h);
                Assert.Equal(200, App.Get<int>(f, "webPercentage"));
                App.Click(f, "web50ToolStripMenuItem_Click");
                Assert.Equal(50, App.Get<int>(f, "webPercentage"));
                // Slide forward leaves the web slide for slide 2 and hides both the browser and
                // its toolbar. Left comes back so that slide back can be checked; it lands on
                // slide 0.
                App.Click(f, "webToolStripButtonSlideForward_Click");
                Assert.Equal(2, App.Page(f));
                Assert.False(App.Get<WebBrowser>(f, "webBrowser").Visible);
                Assert.False(App.Get<ToolStrip>(f, "webToolStrip").Visible);
                App.Key(f, Keys.Left);
                App.Click(f, "webToolStripButtonSlideBack_Click");
                Assert.Equal(0, App.Page(f));
                f.Close();
            });
        }

        [Fact]
        public void Web_local_file_becomes_a_file_url_and_a_missing_one_an_error()
        {
            App.Ui(() =>
            {
                // The second script line names a missing file and is dropped, leaving one slide.
                string dir = App.Folder(".web page.html\n.web gone.html\n");
                File.WriteAllText("page.html", "<html></html>");
                MainForm f = App.Start();
                Assert.Equal("2:file is not exists", Errors());
                Assert.Equal(1, App.Get<CSlide>(f, "slide").GetMaxPage());
                string uri = App.Get<ToolStripComboBox>(f, "webToolStripComboBoxURI").Text;
                Assert.Equal("file:///" + dir.TrimStart('/') + "/page.html", uri);
                f.Close();
            });
        }

        [Fact]
        public void Mesh_slide_loads_frames_and_turns_the_mesh()
        {
            App.Ui(() =>
            {
                // .meshrot y 2 sets rotation about Y for the mesh slide that follows it, which is
                // slide 1 and the last of two.
                App.Folder("Title\n.meshrot y 2\n.mesh m.x\n");
                File.WriteAllText("m.x", "xof 0303txt 0032\n");
                MainForm f = App.Start();
                App.Key(f, Keys.Right);
                Assert.NotNull(App.Get(f, "theMesh"));
                // The title ends with the script name and the slide's line, page 2 of 2, an empty
                // label in brackets, and the mesh file.
                Assert.EndsWith("startup.txt:3 (2/2) [] m.x- DXPresentation", f.Text);
                // For this mesh slide the lens target is expected at x 16 and z -15, and the
                // look-at target shares x 16.
                Vector3 lens = App.Get<Vector3>(f, "lensPosTgt");
                Assert.Equal(16, lens.X);
                Assert.Equal(-15, lens.Z);
                Assert.Equal(16, App.Get<Vector3>(f, "lookatPosTgt").X);
                Assert.Equal("Y", App.Get(f, "meshRotMode").ToString());
                // After 200 ms of pumping, the rotation value has grown from 0.
                App.Pump(200);
                Assert.True(App.Get<float>(f, "meshRotVal") > 0);
                f.Close();
            });
        }

        [Fact]
        public void Bad_mesh_shows_MESH_ERROR_and_a_missing_one_is_a_parse_error()
        {
            App.Ui(() =>
            {
                // The missing gone.x is dropped at parse time. bad.x exists, so its load fails
                // only when its slide, the first one, is shown.
                App.Folder(".mesh gone.x\n.mesh bad.x\n");
                File.WriteAllText("bad.x", "not a mesh");
                MainForm f = App.Start();
                Assert.Equal("1:mesh is not exists", Errors());
                Assert.Null(App.Get(f, "theMesh"));
                // The failure is reported in the title, not in a box, as MESH ERROR with the full
                // script path, the script line and the file name.
                Assert.EndsWith("MESH ERROR: " + Path.Combine(Environment.CurrentDirectory, "startup.txt") + ":2:bad.x", f.Text);
                f.Close();
            });
        }

        [Fact]
        public void Sound_plays_on_its_slide_and_music_is_kept_then_stopped()
        {
            App.Ui(() =>
            {
                // The slides are Zero, One, Two, Three and Four. .sound belongs to One, .stopsound
                // and .startaudio to Two, and .stopaudio to Four.
                App.Folder("Zero\n.sound s.wav\nOne\n.stopsound\n.startaudio m.wav\nTwo\nThree\n.stopaudio\nFour\n");
                Wav("s.wav", 0.2);
                Wav("m.wav", 5);
                MainForm f = App.Start();
                App.Key(f, Keys.Right);
                Assert.Equal("s.wav", App.Get<System.Media.SoundPlayer>(f, "soundPlayer").SoundLocation);
                App.Key(f, Keys.Right);
                Audio music = App.Get<Audio>(f, "nowBGMAudio");
                Assert.Equal("m.wav", App.Get<string>(f, "nowPlayingBGMFileName"));
                // The 5-second music plays for 200 ms so that its position can be compared after
                // the next slide.
                App.Pump(200);
                double p = music.CurrentPosition;
                App.Key(f, Keys.Right);
                // Three has no audio command, so the same Audio object keeps playing and its
                // position has moved on.
                Assert.Same(music, App.Get<Audio>(f, "nowBGMAudio"));
                Assert.True(music.CurrentPosition > p);
                App.Key(f, Keys.Right);
                // .stopaudio clears the file name and rewinds the music to 0.
                Assert.Equal("", App.Get<string>(f, "nowPlayingBGMFileName"));
                Assert.Equal(0, music.CurrentPosition);
                f.Close();
            });
        }

        [Fact]
        public void Music_repeats_across_slides_or_ends_and_missing_sounds_are_errors()
        {
            App.Ui(() =>
            {
                // The slides are One, Two and Three. The last three script lines name missing
                // files, are listed as errors 6, 7 and 8, and make no slides.
                App.Folder(".startaudiorepeat r.wav\nOne\nTwo\n.startaudio n.wav\nThree\n.sound gone.wav\n.startaudio gone.wav\n.startaudiorepeat gone.wav\n");
                Wav("r.wav", 0.3);
                Wav("n.wav", 0.3);
                MainForm f = App.Start();
                Assert.Equal("6:sound is not exists|7:audio is not exists|8:audio is not exists", Errors());
                App.Key(f, Keys.Right);
                // 600 ms is twice the 0.3-second length. With the repeat command the music is
                // still r.wav and its position is back under its length.
                App.Pump(600);
                Assert.Equal("r.wav", App.Get<string>(f, "nowPlayingBGMFileName"));
                Assert.True(App.Get<Audio>(f, "nowBGMAudio").CurrentPosition < 0.3);
                // Three switches to n.wav, which plays once. After 600 ms it has ended and its
                // name is cleared to empty.
                App.Key(f, Keys.Right);
                Assert.Equal("n.wav", App.Get<string>(f, "nowPlayingBGMFileName"));
                App.Pump(600);
                Assert.Equal("", App.Get<string>(f, "nowPlayingBGMFileName"));
                f.Close();
            });
        }
    }
}
