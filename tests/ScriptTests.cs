/*
 * Tests how the script parser turns lines into CSlideElement slides and lists bad lines in
 * ErrorWin, and how the form then shows them. Covered are text meshes with hidden and monta parts,
 * tree buttons, image framing, centred text, the label index, load and execute, and the timed
 * slideshow. Se reads a parsed slide through CSlide. ClickAt projects a 3D point through the
 * device's current view and projection, so a click lands where the camera shows that point. Three
 * tests use types directly without starting the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace DXPresentation.Tests
{
    public class ScriptTests
    {
        /// <summary>
        /// GetSlideElement fills se by ref and returns whether the page exists. The assert makes a
        /// missing page fail here rather than as a null later.
        /// </summary>
        internal static CSlideElement Se(MainForm f, int page)
        {
            CSlideElement se = null;
            Assert.True(App.Get<CSlide>(f, "slide").GetSlideElement(page, ref se));
            return se;
        }

        static ArrayList Meshes(MainForm f) { return App.Get<ArrayList>(f, "meshes"); }

        /// <summary>
        /// Reads a field and converts it to float, whatever its numeric type.
        /// </summary>
        static float F(object o, string name) { return Convert.ToSingle(App.Get(o, name)); }

        // left click on the slide at the screen point of p, as the current camera shows it
        static void ClickAt(MainForm f, Vector3 p)
        {
            Device d = App.Get<Device>(f, "device");
            // Projects p to normalised device coordinates, where x and y run from -1 to 1 with y
            // pointing up.
            Vector3 c = Vector3.TransformCoordinate(p, d.Transform.View * d.Transform.Projection);
            Viewport vp = d.Viewport;
            // Maps those coordinates to pixels with y flipped. (0, 0) becomes the centre, e.g.
            // (400, 300) on an 800 by 600 viewport, and (-1, 1) becomes the top left corner.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)((c.X + 1) / 2 * vp.Width), (int)((1 - c.Y) / 2 * vp.Height), 0);
            // Down and up share one point, so the form sees a click rather than a drag.
            App.Call(f, "pictureBox_MouseDown", f, e);
            App.Call(f, "pictureBox_MouseUp", f, e);
            App.Pump(50);
        }

        [Fact]
        public void Script_lines_give_slides_and_bad_lines_are_listed_with_their_line()
        {
            App.Ui(() =>
            {
                string dir = App.Folder(".color red; .bgcolor #102030\n.header My header\n.effect spin\n.label intro\nHello\n" +
                    ".image missing.png\n.effect nosuch\n.bogus\n\n# comment\n.w\n.effect  fxphong\n.submesh part\n.image pic.png\n");
                // Only pic.png and an empty _effect_shader.fx are written; theEffect is expected
                // to be loaded after fxphong.
                App.Image(Path.Combine(dir, "pic.png"), 20, 10);
                File.WriteAllText(Path.Combine(dir, "_effect_shader.fx"), "");
                MainForm f = App.Start();
                Assert.Equal(2, App.Get<CSlide>(f, "slide").GetMaxPage());
                CSlideElement a = Se(f, 0), b = Se(f, 1);
                // The text slide keeps the settings given before it: the label upper-cased as
                // INTRO, red text, a #102030 background, the header, and spin as effect bit 1 <<
                // 2.
                Assert.Equal(new object[] { CSlideElement.TYPE.TYPE_TEXT, "Hello", 5, "INTRO", Color.Red.ToArgb(), Color.FromArgb(0x10, 0x20, 0x30), "My header", 1 << 2 },
                    new object[] { a.type, a.text, a.line, a.label, a.color.ToArgb(), a.bgcolor, a.headerText, a.effect });
                // The image slide after .w has no label, black text and a white background. It
                // keeps the header and the effect, and carries the earlier red as color2 along
                // with the .submesh name.
                Assert.Equal(new object[] { CSlideElement.TYPE.TYPE_IMAGE, "pic.png", 14, "", Color.Black, Color.White, "My header", 1 << 2, Color.Red.ToArgb(), "part" },
                    new object[] { b.type, b.text, b.line, b.label, b.color, b.bgcolor, b.headerText, b.effect, b.color2.ToArgb(), b.subMeshName });
                Assert.NotNull(App.Get(f, "theEffect"));

                Form w = Application.OpenForms.Cast<Form>().Single(x => x is ErrorWin);
                Assert.True(w.Visible);
                ListView list = App.Get<ListView>(w, "listView1");
                // Each error row holds the script line, the message and the offending argument,
                // and its first column holds the full script path.
                Assert.Equal(new[] { "6 image is not exists missing.png", "7 unknown effect nosuch", "8 invalid command .bogus" },
                    list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + " " + i.SubItems[2].Text + " " + i.SubItems[3].Text));
                Assert.Equal(Path.Combine(dir, "startup.txt"), list.Items[0].Text);
                f.Close();
            });
        }

        [Fact]
        public void Text_slide_joins_continued_lines_reveals_hidden_parts_one_by_one_and_toggles_monta_on_click()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start("One \\\ntwo [[hide A]] [[hide B]] [[monta M]]\nNext\n");
                Assert.Equal("One \\ntwo [[hide A]] [[hide B]] [[monta M]]", Se(f, 0).text);
                Assert.Equal(3, Se(f, 1).line);
                // There is one mesh per character, with the markup removed: O, n, e, t, w, o, A,
                // B, M, nine in all. The first line sits above the second.
                ArrayList m = Meshes(f);
                Assert.Equal("OnetwoABM", string.Concat(m.Cast<object>().Select(x => App.Get(x, "moji"))));
                Assert.True(F(m[0], "ty") > F(m[3], "ty"));
                // The camera is centred at half the widest right edge, within three decimals.
                Assert.Equal(m.Cast<object>().Max(x => F(x, "tx") + F(x, "incx")) / 2, App.Get<Vector3>(f, "lensPosTgt").X, 3);
                Func<string> hidden = () => string.Concat(m.Cast<object>().Select(x => App.Get<bool>(x, "hidden") ? "h" : "-"));
                // Both hide parts start hidden and the monta part starts visible.
                Assert.Equal("------hh-", hidden());

                object monta = m[8];
                // Clicks the middle of M, 0.3 line spacings above its base. This turns its monta
                // off without changing the page.
                ClickAt(f, new Vector3(F(monta, "x") + F(monta, "incx") / 2, F(monta, "y") + 0.3f * F(f, "lineSpacing"), F(monta, "z")));
                Assert.False(App.Get<bool>(monta, "montaEnable"));
                Assert.Equal(0, App.Page(f));

                // Each forward key first reveals the next hidden part, in order, and stays on the
                // page. Only when no hidden part is left does Right move on.
                App.Key(f, Keys.Right);
                Assert.Equal("-------h-", hidden());
                App.Key(f, Keys.Space);
                Assert.Equal("---------", hidden());
                Assert.Equal(0, App.Page(f));
                App.Key(f, Keys.Right);
                Assert.Equal(1, App.Page(f));
                f.Close();
            });
        }

        [Fact]
        public void Tree_block_links_parents_and_children_a_click_enters_a_child_Left_goes_back_Right_leaves()
        {
            App.Ui(() =>
            {
                // Leading spaces or tabs set the depth: Child A and Child B sit under Root, and
                // Grand under Child A. After leaves the tree with parent -1.
                MainForm f = App.Start(".begintree\nRoot\n Child A\n\t Grand\n Child B\n.endtree\nAfter\n");
                Assert.Equal(new[] { -1, 0, 1, 0, -1 }, Enumerable.Range(0, 5).Select(i => Se(f, i).parentIndex));
                Assert.Equal(new object[] { 1, 3 }, Se(f, 0).childrenIndex.ToArray());
                Assert.Equal(new object[] { 2 }, Se(f, 1).childrenIndex.ToArray());
                // The buttons shown on the root slide point at pages 0, 1 and 3.
                ArrayList buttons = App.Get<ArrayList>(f, "TreeButtons");
                Assert.Equal(new[] { 0, 1, 3 }, buttons.Cast<object>().Select(b => App.Get<int>(b, "pageIndex")));

                object a = buttons[1];
                // Buttons fade in, so the test waits up to 150 steps of 20 ms for full alpha
                // before clicking.
                for (int i = 0; i < 150 && App.Get<int>(a, "alpha") < 255; i++) App.Pump(20);
                Vector3 pos = App.Get<Vector3>(a, "pos");
                // Aims at the button's horizontal centre, just below its lowest y, shifted by its
                // position.
                ClickAt(f, new Vector3((F(a, "maxx") + F(a, "minx")) / 2 + pos.X, F(a, "miny") - 0.1f + pos.Y, 0.1f + pos.Z));
                Assert.Equal(1, App.Page(f));
                // Left returns to the parent slide. Right from the root goes past the tree to
                // After on page 4.
                App.Key(f, Keys.Left);
                Assert.Equal(0, App.Page(f));
                App.Key(f, Keys.Right);
                Assert.Equal(4, App.Page(f));
                f.Close();
            });
        }

        [Fact]
        public void Image_slide_is_framed_by_its_size_and_background_header_footer_are_loaded()
        {
            App.Ui(() =>
            {
                // The .ii line gives its image slide a red background; the other slides keep the
                // default black.
                string dir = App.Folder(".bgimage bg.png\n.bgimagemode stretch\n.header Title\n.footerimage foot.png\n.image pic.png\n.ii red pic.png\n.image pic.png\n");
                App.Image(Path.Combine(dir, "pic.png"), 300, 100);
                App.Image(Path.Combine(dir, "bg.png"), 64, 64);
                App.Image(Path.Combine(dir, "foot.png"), 32, 16);
                MainForm f = App.Start();
                Assert.Equal(CSlideElement.BGMODE.STRETCH, Se(f, 0).bgMode);
                Assert.Equal(new object[] { Color.Black, Color.Red, Color.Black }, Enumerable.Range(0, 3).Select(i => (object)Se(f, i).bgcolor));
                App.Key(f, Keys.Right);
                Assert.Equal(300, App.Get<ImageInformation>(f, "nowTextureInfo").Width);
                Size sz = App.Get<PictureBox>(f, "pictureBox").ClientSize;
                Vector3 lens = App.Get<Vector3>(f, "lensPosTgt");
                Assert.Equal(16f, lens.X);
                // The lens distance follows the 3 to 1 ratio of the 300 by 100 image against the
                // picture box: z = -7 * max(1, 3 / width * height). For example, an 800 by 600 box
                // gives 3 / 800 * 600 = 2.25 and z = -15.75.
                Assert.Equal(-7 * Math.Max(1, 3.0 / sz.Width * sz.Height), lens.Z, 4);
                // Background, footer and header are loaded for the shown slide.
                Assert.Equal("bg.png", App.Get(f, "loadedBgImageFileName"));
                Assert.NotNull(App.Get(f, "bgTexture"));
                Assert.Equal(16, App.Get<ImageInformation>(f, "footerTextureInfo").Height);
                Assert.Equal("Title", App.Get(f, "nowHeaderText"));
                Assert.NotNull(App.Get(f, "headerFont"));
                f.Close();
            });
        }

        [Fact]
        public void Centred_lines_share_the_text_centre()
        {
            App.Ui(() =>
            {
                // The script's \n escapes split abc, d and e onto three lines.
                MainForm f = App.Start(".textalign center\nabc\\nd\\ne\n");
                ArrayList m = Meshes(f);
                // The whole text's centre is the middle of its leftmost start and rightmost end.
                // Each line, grouped by its ty, must have the same middle within three decimals.
                float centre = (m.Cast<object>().Min(x => F(x, "tx")) + m.Cast<object>().Max(x => F(x, "tx") + F(x, "incx"))) / 2;
                foreach (var line in m.Cast<object>().GroupBy(x => F(x, "ty")))
                    Assert.Equal(centre, (line.Min(x => F(x, "tx")) + line.Max(x => F(x, "tx") + F(x, "incx"))) / 2, 3);
                f.Close();
            });
        }

        [Fact]
        public void Random_words_fade_one_step_at_a_time()
        {
            // Creates the private nested FMesh directly, without a form.
            object word = Activator.CreateInstance(typeof(MainForm).GetNestedType("FMesh", System.Reflection.BindingFlags.NonPublic), true);
            App.Set(word, "mojiAlpha", 25);
            // One call with 1 lowers mojiAlpha by one, from 25 to 24.
            App.Call(word, "DriveRandomWords", 1f);
            Assert.Equal(24, App.Get(word, "mojiAlpha"));
        }

        [Fact]
        public void Camera_spline_ends_on_its_last_point()
        {
            CSpline s = new CSpline();
            s.Add(0, 0, 0);
            s.Add(2, 4, 6);
            float x, y, z;
            // Calc at 1 gives the end of the two-point curve, (2, 4, 6), and returns true.
            Assert.True(s.Calc(1, out x, out y, out z, CSpline.Mode.SPLINE));
            Assert.Equal(new[] { 2f, 4f, 6f }, new[] { x, y, z });
        }

        [Fact]
        public void Goto_jumps_to_its_label_and_toc_shows_the_index_of_labels_at_the_current_part()
        {
            App.Ui(() =>
            {
                // Pages: One is 0, the .goto 1, Skipped 2, Two 3, and the .toc slide 4, which
                // label zed names.
                MainForm f = App.Start(".label a Alpha\nOne\n.goto zed\nSkipped\n.label b Beta\nTwo\n.label zed\n.toc\n");
                // The index lists labelled pages with a running number and the upper-cased title.
                // zed, which has no title, is not listed.
                Assert.Equal(new[] { "0 1 ALPHA", "3 2 BETA" }, App.Get<ArrayList>(f, "TheIndexTextList").Cast<MainForm.IndexElement>().Select(i => i.page + " " + i.indexText));
                Assert.False(App.Get<bool>(f, "bDisplayIndex"));
                // Right reaches the .goto slide, which jumps straight to zed's page 4. The .toc
                // slide there opens the index with entry 1, BETA, marked.
                App.Key(f, Keys.Right);
                Assert.Equal(4, App.Page(f));
                Assert.True(App.Get<bool>(f, "bDisplayIndex"));
                Assert.Equal(1, App.Get<int>(f, "indexFontLine"));
                // Left from page 4 goes to page 3 and closes the index.
                App.Key(f, Keys.Left);
                Assert.Equal(3, App.Page(f));
                Assert.False(App.Get<bool>(f, "bDisplayIndex"));
                f.Close();
            });
        }

        [Fact]
        public void Load_opens_the_other_script_and_execute_starts_the_program()
        {
            App.Ui(() =>
            {
                string dir = App.Folder("First\n.execute run.exe done\n.load other.txt\n");
                // run.exe is a shell script that creates the file named by its argument; chmod
                // makes it executable.
                File.WriteAllText(Path.Combine(dir, "run.exe"), "#!/bin/sh\ntouch \"$1\"\n");
                File.WriteAllText(Path.Combine(dir, "other.txt"), "Other slide\n");
                System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "run.exe")).WaitForExit();
                MainForm f = App.Start();
                string asked = null;
                // WhenShown answers the next box with No here, so the program must not run.
                App.WhenShown("MessageBoxForm", w => { asked = App.Get<string>(w, "msgbox_text"); w.DialogResult = DialogResult.No; });
                App.Key(f, Keys.Right);
                Assert.Equal("Execute run.exe done ?", asked);
                App.Pump(300);
                Assert.False(File.Exists(Path.Combine(dir, "done")));
                App.Key(f, Keys.Left);
                // Going back and forth shows the slide again. This time Yes starts run.exe, and
                // the test waits up to 50 steps of 20 ms for done to appear.
                App.WhenShown("MessageBoxForm", w => w.DialogResult = DialogResult.Yes);
                App.Key(f, Keys.Right);
                for (int i = 0; i < 50 && !File.Exists(Path.Combine(dir, "done")); i++) App.Pump(20);
                Assert.True(File.Exists(Path.Combine(dir, "done")));
                // .load replaces the script with other.txt and starts at its first slide.
                App.Key(f, Keys.Right);
                Assert.Equal(Path.Combine(dir, "other.txt"), App.Get(f, "lastOpenedFileName"));
                Assert.Equal(0, App.Page(f));
                Assert.Equal("Other slide", Se(f, 0).text);
                f.Close();
            });
        }

        [Fact]
        public void Startslideshow_advances_on_its_own_to_the_last_slide_and_blank_is_an_empty_text_slide()
        {
            App.Ui(() =>
            {
                MainForm f = App.Start(".blank\n.startslideshow 50\nA\nB\nC\n");
                // .blank makes an empty text slide with no meshes.
                Assert.Equal(new object[] { CSlideElement.TYPE.TYPE_TEXT, "", 0 }, new object[] { Se(f, 0).type, Se(f, 0).text, Meshes(f).Count });
                // While the form stays on page 0, nothing advances. After one Right, the form
                // moves on by itself within 500 ms and stops at C, the last page.
                App.Pump(500);
                Assert.Equal(0, App.Page(f));
                App.Key(f, Keys.Right);
                App.Pump(500);
                Assert.Equal(3, App.Page(f));
                f.Close();
            });
        }
    }
}
