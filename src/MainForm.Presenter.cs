/*
 * Runs the presenter side of the main window. Menu toggles switch auto-play, the mirror window,
 * the time keeper, the next-slide window, the jump window and the spotlight; most of them flip a
 * bool flag, copy it into the menu item's Checked state, and show or hide a child form that is
 * created on first use. Page moves from the timers, the jump window callback, the video counter
 * and the web toolbar all go through SetPage. Each video toolbar button checks videoDrawMode and
 * video, changes the play position or state, then calls DoSyncMirrorVideoByControl to copy it to
 * the mirror and SetUpVideoControl to refresh the toolbar. On shutdown, FormClosing stops the
 * videos and saves settings, and FormClosed then disposes the media and the Direct3D resources.
 */
namespace DXPresentation
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using Microsoft.DirectX.AudioVideoPlayback;
    using Font = System.Drawing.Font;

    /// <summary>
    /// DirectPowerPoint : 再生・描画リソース管理
    /// </summary>

    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Auto再生メニュー20秒
        /// </summary>
        private void sec20ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // AutoPlayInterval is set before SetAutoPlayMenu runs, so that call sees the new
            // value.
            AutoPlayInterval = 20; 
            this.SetAutoPlayMenu();
        }


        /// <summary>
        /// Auto再生メニュー30秒
        /// </summary>
        private void sec30ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AutoPlayInterval = 30;
            this.SetAutoPlayMenu();
        }

        /// <summary>
        /// Auto再生
        /// </summary>
        private void timer_Autoplay_Tick(object sender, System.EventArgs e)
        {
            // Auto-play does nothing while the slideshow timer is running, so the two timers do
            // not both advance the page.
            if (timer_Slideshow.Enabled)
                return;

            // On the last page (index GetMaxPage()-1), auto-play wraps around to the first page.
            // With 10 pages, page 9 goes back to 0. timer_Slideshow_Tick stops at the last page
            // instead.
            if (currentPage >= slide.GetMaxPage() - 1)
            {
                this.SetPage(0);
                return;
            }

            this.SetPage(currentPage + 1);
        }

        /// <summary>
        /// マルチ画面分離型：Backgroundのみ映すかどうか
        /// </summary>
        private void bgonlyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The menu check mark follows the flag after every toggle.
            this.bBgOnly = !this.bBgOnly;
            this.bgonlyToolStripMenuItem.Checked = this.bBgOnly;
        }

        /// <summary>
        /// ExNote起動指定分間隔でスライドショー送りするタイマー
        /// </summary>
        private void timer_Slideshow_Tick(object sender, System.EventArgs e)
        {
            // The slideshow timer does not wrap and is not stopped here: once the last page is
            // reached, each later tick just returns.
            if (currentPage >= slide.GetMaxPage() - 1)
                return;
            this.SetPage(currentPage+1);
        }

        /// <summary>
        /// ドラッグドロップ受付開始  (初回のみ)
        /// </summary>
        private void Form1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // ファイル名のみ
            string[] sflist = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // GetData gives null when no file list was dropped. If several files are dropped, only
            // the first is opened.
            if (sflist == null || sflist.Length == 0)
                return;
            this.DoOpen(sflist[0], true);
        }

        /// <summary>
        /// Text or file lists get the copy cursor, but Form1_DragDrop reads only the FileDrop
        /// format, so a drop that has no file list is ignored there.
        /// </summary>
        private void Form1_DragEnter(object sender, DragEventArgs e)
        {
            // ドラッグ中のファイルやディレクトリの取得
            if (e.Data.GetDataPresent(DataFormats.Text) || e.Data.GetDataPresent(DataFormats.FileDrop) == true)
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None; // ドロップ禁止(カーソル変更)
        }

        /// <summary>
        ///  ミラーウィンドウ開始 2nd
        /// </summary>
        private void secondDisplayToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // true asks for a full-screen mirror on the secondary display.
            this.DoMirrorTool(true);
        }

        /// <summary>
        /// ミラーウィンドウ開始
        /// </summary>
        private void mirror2ToolStripMenuItem_Click_1(object sender, System.EventArgs e)
        {
            // false opens the mirror as a normal window at (100,100).
            this.DoMirrorTool(false);
        }

        /// <summary>
        /// Toggles the mirror window on or off. Turning it on builds a new MirrorForm, places it,
        /// and, if the mirror ends up full screen, moves and shrinks the main window to fit the
        /// primary display.
        /// </summary>
        private void DoMirrorTool(bool bRequire2ndFullScreen)
        {
            // If the main window is full screen, it leaves full screen before the mirror is
            // toggled.
            if (this._bScreenMode)
                this.DoSwitchFullScreen();
            // Opening a mirror is refused while video is drawn to a control. Closing an existing
            // mirror is still allowed, because this check applies only when bMirrorTool is false.
            if (videoDrawMode == VideoDrawMode.TOCONTROL && bMirrorTool == false)
            {
                MessageBox.Show("ビデオのスライド再生中は、ミラーウィンドウを出現させることできません");
                return;
            }

            // An open mirror is closed and disposed before the flag flips. mirrorForm keeps
            // pointing at the disposed form, so code that uses it also tests bMirrorTool.
            if (bMirrorTool && mirrorForm != null)
            {
                mirrorForm.Close();
                mirrorForm.Dispose();
                
            }
            bMirrorTool = !bMirrorTool;
            if (bMirrorTool)
            {
                // Each time the mirror is turned on, a new form is created. RequestCloseMirror is
                // reset for it.
                mirrorForm = new MirrorForm();
                RequestCloseMirror = false;
                    
                Rectangle wrect;
                // The mirror takes the main window's size minus the menu height.
                mirrorForm.Size = new Size(Size.Width, Size.Height - menuHeight);
                // The resize handlers are attached before Show, so resizes during and after
                // display are seen.
                mirrorForm.ResizeEnd += new EventHandler(mirrorForm_ResizeEnd);
                mirrorForm.Resize += new EventHandler(mirrorForm_Resize);                
                mirrorForm.ResizeBegin += new EventHandler(mirrorForm_ResizeBegin);                
                
                mirrorForm.Show();
                mirrorForm.parentForm = this;
                wrect = new Rectangle();
                // There are three placements: windowed at (100,100) when no second display is
                // asked for, full screen at the secondary display's location when
                // GetSecondaryDisplayInfo returns true, and windowed at (100,100) as the fallback.
                if (bRequire2ndFullScreen == false)
                {
                    mirror_IsFullScreenMode = false;
                    mirrorFormRect.Location = new Point(100,100);
                }else if (taldevia.nyklib.GetSecondaryDisplayInfo(ref wrect))
                {
                    mirror_IsFullScreenMode = true;
                    mirrorFormRect.Location = wrect.Location;
                }
                else
                {
                    mirror_IsFullScreenMode = false;
                    mirrorFormRect.Location = new Point(100,100);
                }

                mirrorForm.Location =mirrorFormRect.Location;
                if (mirror_IsFullScreenMode == true)
                    mirrorForm.DoSwitchFullScreen();

                // With a full-screen mirror, the main window moves to the primary display's origin
                // and is shrunk to 90% of that display's height if it is taller, keeping its
                // aspect ratio. Example: a 1600x1000 window on a 1080-high display gives 1000/1080
                // ≈ 0.926 > 0.9, so h = 972 and w = (int)(972 × 1.6) = 1555.
                if (mirrorForm.IsFullScreenMode() == true)
                {
                    wrect = new Rectangle();
                    taldevia.nyklib.GetPrimaryDisplayInfo(ref wrect);
                    this.Location = wrect.Location;
                    double ratio;
                    ratio = 0.9;
                    if ((double)Height / (double)wrect.Height > ratio)
                    {
                        double ar = (double)this.Size.Width / (double)this.Size.Height;
                        int h = (int)(wrect.Height * ratio);
                        int w = (int)(h * ar);
                        this.Size = new Size(w,h);
                    }
                    // This is called after the main window has its final size.
                    makeSameSizeMirror2Main();
                }
            }

            // The menu check mark follows the mirror state in every path through the method.
            this.secondDisplayToolStripMenuItem.Checked = bMirrorTool;

            // Focus goes back to the main window, so keys reach the presenter after the mirror is
            // shown.
            this.Focus();
        }

        /// <summary>
        /// タイトルバーに現在スライドの文字列を転記
        /// </summary>
        private void SetTitleBar()
        {
            // Chooses the title in this order: export status, mesh error, the slide summary when
            // there is no note, and otherwise the note.
            CSlideElement element = null;

            // The title stays unchanged when no slide is loaded or the element lookup fails.
            if (slide != null && slide.GetSlideElement(currentPage, ref element) == true)
            {
                // While exporting, the title shows the abort key hint, the source line, the page
                // number out of the page count, the label and the BGM file name.
                if (bExporting || bFullFrameExport)
                {
                    this.Text =
                        "Exporting...| CTRL+SHIFT to Abort |"
                        + lastOpenedFileName + ":"
                        + element.line.ToString() + " ("
                        + (currentPage + 1).ToString() + "/" + slide.GetMaxPage().ToString() + ") ["
                        + element.label + "] "
                        + element.bgmFileName
                        + "- DXPresentation";
                    return;
                }
                // A mesh slide whose mesh did not load shows the error with the source line and
                // the slide text.
                if ((element.type == CSlideElement.TYPE.TYPE_MESH) && (theMesh == null))
                {
                    this.Text =
                        "MESH ERROR: "
                        + lastOpenedFileName + ":"
                        + element.line.ToString() + ":"
                        + element.text
                        + "";
                    return;
                }
                // With no note, a non-text slide shows its text in the title and a text slide
                // shows its BGM file name.
                if (element.note == "")
                {
                    if (element.type != CSlideElement.TYPE.TYPE_TEXT)
                    {
                        this.Text =
                            lastOpenedFileName + ":"
                            + element.line.ToString() + " ("
                            + (currentPage + 1).ToString() + "/" + slide.GetMaxPage().ToString() + ") ["
                            + element.label + "] "
                            + element.text
                            + "- DXPresentation";

                    }
                    else
                    {
                        this.Text =
                            lastOpenedFileName + ":"
                            + element.line.ToString() + " ("
                            + (currentPage + 1).ToString() + "/" + slide.GetMaxPage().ToString() + ") ["
                            + element.label + "] "
                            + element.bgmFileName
                            + "- DXPresentation";
                    }
                    return;
                }
                // A note replaces the whole title and is followed only by the source line number.
                this.Text = element.note + " :" + element.line.ToString();
            }
        }

        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// タイムキーパー(経過時間表示窓)表示切り替え
        /// </summary>
        private void timeKeeperToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Toggles the time keeper. The window is created only once. The slide count and
            // minutes are passed to it only at creation, and only if a slide is loaded at that
            // moment.
            bTimeKeeper = !bTimeKeeper;
            if (bTimeKeeper == true)
            {
                if (timeKeeper == null)
                {
                    timeKeeper = new TimeKeeper();
                    timeKeeper.FormClosing += new FormClosingEventHandler(timeKeeper_FormClosing);
                    timeKeeper.Location = timeKeeperRect.Location;
                    timeKeeper.ToScreenCheckBox.Checked = bToScreenCheckBox;
                    if (slide != null)
                    {
                        timeKeeper.SetSlidesNumber(slide.GetMaxPage());
                        timeKeeper.SetMinutes(slide.GetTimekeeperMinutes());
                    }
                }
                timeKeeper.Show();
            }
            else
            {
                // Turning the time keeper off hides it and keeps the instance.
                timeKeeper.Hide();
            }

            this.timeKeeperToolStripMenuItem.Checked = bTimeKeeper;
        }

        /// <summary>
        /// When the user closes the time keeper while it is on, the close is cancelled and the
        /// window is hidden, so the same instance can be shown again. If the flag is already false,
        /// the close goes ahead.
        /// </summary>
        private void timeKeeper_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bTimeKeeper == true)
            {
                e.Cancel = true;
                bTimeKeeper = false;
                this.timeKeeperToolStripMenuItem.Checked = bTimeKeeper;
                timeKeeper.Hide();
            }
        }


        /// <summary>
        /// 次スライド表示窓表示切り替え
        /// </summary>
        private void nextSlideToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Toggles the next-slide window. It is created on first use with the saved location
            // and size.
            bNextWindow = !bNextWindow;
            if (bNextWindow)
            {
                if (nextWindow == null)
                {
                    nextWindow = new NextWindow();
                    nextWindow.FormClosing += new FormClosingEventHandler(nextWindow_FormClosing);
                    nextWindow.Location = nextWindowRect.Location;
                    nextWindow.Size = nextWindowRect.Size;
                }
                // SetPage is called again with the unchanged currentPage before the window is
                // shown.
                this.SetPage(currentPage);
                nextWindow.Show();
            }
            else
            {
                nextWindow.Hide();
            }

            this.nextSlideToolStripMenuItem.Checked = bNextWindow;
        }

        /// <summary>
        /// Hides the window instead of closing it while the flag is on, the same way as the time
        /// keeper.
        /// </summary>
        private void nextWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bNextWindow == true)
            {
                e.Cancel = true;
                bNextWindow = false;
                this.nextSlideToolStripMenuItem.Checked = bNextWindow;
                nextWindow.Hide();
            }
        }

        /// <summary>
        /// 次スライドの要素の更新
        /// </summary>
        void SetNextWindow(int page)
        {
            // Uses slide without a null check, so a slide must be loaded. Pages outside
            // 0..GetMaxPage()-1 are ignored.
            if (page < 0 || (page >= slide.GetMaxPage()))
                return;

            // On the last page, the window gets its end marker instead of a preview.
            if (page == slide.GetMaxPage() - 1)
            {
                nextWindow.WriteEnd();
                return;
            }

            CSlideElement element = null;
            // Scans forward for the first page whose treeMode is NONE or STARTTREE, skipping steps
            // inside a tree. Example: from page 2, with pages 3 and 4 inside a tree and page 5
            // NONE, page 5 is shown. If nothing qualifies, the window is left as it was.
            int i = page+1;
            while (i < slide.GetMaxPage())
            {
                if (slide.GetSlideElement(i, ref element) == true)
                {
                    if (element.treeMode == CSlideElement.TREEMODE.NONE || element.treeMode == CSlideElement.TREEMODE.STARTTREE)
                    {
                        nextWindow.Write(element, GetPreviewText(i));
                        return;
                    }
                }
                i++;
            }
        }


        /// <summary>
        /// thenewword更新
        /// </summary>
        void SetNextWord(int page)
        {
            // Same range check and forward scan as SetNextWindow, but the result is stored in
            // theNextWord.
            if (page < 0 || (page >= slide.GetMaxPage()))
                return;

            if (page == slide.GetMaxPage() - 1)
            {
                // The last page gets the word "end".
                theNextWord = "end";
                return;
            }

            CSlideElement element = null;
            int i = page + 1;
            while (i < slide.GetMaxPage())
            {
                if (slide.GetSlideElement(i, ref element) == true)
                {
                    if (element.treeMode == CSlideElement.TREEMODE.NONE || element.treeMode == CSlideElement.TREEMODE.STARTTREE)
                    {
                        theNextWord = GetPreviewText(i);
                        return;
                    }
                }
                i++;
            }
            // Unlike SetNextWindow, a scan that finds no qualifying page sets "-" instead of
            // keeping the old value.
            theNextWord = "-";
        }

        /// <summary>
        /// Sends the next-slide preview to the side show. This version checks for a null slide. On
        /// the last page it does nothing, and no end marker is written.
        /// </summary>
        void SetNextWindowSideShow(int page)
        {
            if (slide == null)
                return;

            if (page < 0 || (page >= slide.GetMaxPage()))
                return;

            if (page == slide.GetMaxPage() - 1)
                return;

            CSlideElement curElement = null;

            // The current element is looked up from currentPage, not from page. The lookup result
            // is not checked, so curElement can stay null.
            slide.GetSlideElement(currentPage, ref curElement);

            CSlideElement element = null;
            int i = page + 1;
            while (i < slide.GetMaxPage())
            {
                if (slide.GetSlideElement(i, ref element) == true)
                {
                    if (element.treeMode == CSlideElement.TREEMODE.NONE || element.treeMode == CSlideElement.TREEMODE.STARTTREE)
                    {
                        // The side show gets the next element, its preview text and the current
                        // element together.
                        WriteToSideShow(element, GetPreviewText(i),  curElement);
                        return;
                    }
                }
                i++;
            }
        }
        /// <summary>
        /// 次スライド表示のテキスト整備 (ページ番号付き)
        /// </summary>
        private string GetPreviewText(int page)
        {
            // Returns "" for negative pages and for pages past the end. Exactly GetMaxPage(), one
            // past the last index, gives "END".
            String text = "";
            if (page < 0)
                return text;
            if (page == slide.GetMaxPage())
            {
                text = "END";
                return text;
            }
            if (page >= slide.GetMaxPage())
                return "";
            CSlideElement element=null;
            // The lookup result is not checked; a page inside the range is expected to have an
            // element.
            slide.GetSlideElement(page, ref element);
            text = element.text;
            // Replaces the two-character sequence backslash-n with a space, not real newline
            // characters.
            text = text.Replace("\\n", " ");
            // 命令文を削除する
            text = text.Replace("]]", "");
            // Every "]]" is removed first, then each "[[" up to and including the next space is
            // deleted. Example: "[[red Hello]] world" becomes "[[red Hello world" and then "Hello
            // world". The loop stops at a "[[" with no space after it, leaving it in the text.
            int ii = 0;
            while (true)
            {
                ii = text.IndexOf("[[", 0);
                if (ii == -1)
                    break;
                int jj = text.IndexOf(" ", ii);
                if (jj == -1)
                    break;
                text = text.Remove(ii, jj - ii + 1);
            }
            return text;
        }

        /// <summary>
        /// スポットライトのテクスチャ
        /// </summary>
        void LoadSpotLightTexture()
        {
            // Loads the spotlight image from the executable's folder and needs a created device.
            // On any failure, the texture and sprite are both set to null and a message names the
            // file.
            String fname = System.IO.Path.Combine(exePath, "_effect_spotlight.png");
            try
            {
                this.spotLightTextureInfo = TextureLoader.ImageInformationFromFile(fname);
                this.spotLightTexture = TextureLoader.FromFile(device, fname);
                this.spotLightSprite = new Sprite(device);
            }
            catch
            {
                spotLightTexture = null;
                this.spotLightSprite = null;
                MessageBox.Show("spotlight image '"+fname+"' is invalid.");
            }
        }

        /// <summary>
        /// スポットライトモード切り替え
        /// </summary>
        private void spotLightToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Toggles the spotlight, its menu check mark and the cursor.
            bSpotLight=!bSpotLight;
            this.spotLightToolStripMenuItem.Checked=bSpotLight;
            // Turning the spotlight on sets a size of at least 1.0. This matters after the wheel
            // has shrunk it below 0.01 and switched it off.
            if (bSpotLight == true && this.spotLightSize < 1.0)
                spotLightSize = 1.0;
            this.SetCursorByMode();
            // Lighting is updated only once a Direct3D device exists.
            if (device != null)
                this.SetLight();

            // A counter of zero is reset to spotLightCounterMax, so every toggle starts from a
            // full count.
            if (this.spotLightCounter == 0)
                spotLightCounter = spotLightCounterMax;

            // Any toggle made while close-up is active also calls DoCloseUp.
            if (bCloseUp == true)
                DoCloseUp();
        }

        /// <summary>
        /// マウスホイールでのズームイン・ズームアウト
        /// </summary>
        private void MainForm_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // In close-up, each wheel notch moves the target lens Z by Delta × 0.003. One notch of
            // 120 gives 0.36; scrolling up makes Z more negative. Z is capped at -0.3.
            if (bCloseUp == true)
            {
                ClearGraf();
                lensPosTgt.Z -= (float)(e.Delta * 0.003);
                if (lensPosTgt.Z > -0.3f)
                    lensPosTgt.Z = -0.3f;

                // Only when the lens has moved back past its stored close-up Z is the spotlight
                // switched off, and handling continues. Otherwise the wheel affects only the
                // close-up.
                if (lensPos.Z < oldCloseupLens.Z)
                {
                    if (bSpotLight == true)
                        spotLightToolStripMenuItem_Click(null, null);
                }
                else
                {
                    return; // closeupのみ
                }
            }
            // Without the spotlight, scrolling down switches it on, and nothing more happens for
            // this notch.
            if (!bSpotLight)
            {
                if (e.Delta < 0) // up only
                    this.spotLightToolStripMenuItem_Click(null, null);
                return;
            }
            // Scrolling up shrinks the spotlight by 0.12 per 120-unit notch and scrolling down
            // grows it. It is capped at 4.0 and switches off below 0.01.
            this.spotLightSize-=e.Delta*0.001;
            if (this.spotLightSize > 4.0)
                this.spotLightSize = 4.0;
            if (this.spotLightSize < 0.01)
            {
                this.spotLightToolStripMenuItem_Click(null, null);
                return;
            }

        }

        /// <summary>
        /// Chooses the cursor in this order: arrow during a countdown, cross for the spotlight,
        /// otherwise the cursor from LoadCustomCursor.
        /// </summary>
        private void SetCursorByMode()
        {
            if (bCountDown == true)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            if (bSpotLight == true)
            {
                this.Cursor = Cursors.Cross;
                return;
            }

            this.Cursor = this.orgCursor;
            return;
        }


        /// <summary>
        /// カーソルイメージ読み込み
        /// </summary>
        void LoadCursorTexture()
        {
            // Loads the cursor image from the executable's folder. On failure, the texture and
            // sprite are both null and a message is shown.
            String fname = System.IO.Path.Combine(exePath, "_effect_cursor.png");
            try
            {
                this.cursorTexture = TextureLoader.FromFile(device, fname);
                this.cursorSprite = new Sprite(device);
            }
            catch
            {
                cursorTexture = null;
                this.cursorSprite = null;
                MessageBox.Show("cursor image '" + fname + "' is invalid.");
            }
        }

        /// <summary>
        /// カーソルイメージ読み込み  (default)
        /// </summary>
        void LoadCustomCursor()
        {
            // Falls back to Cursors.Default when the .cur file is missing or invalid, so orgCursor
            // is set after this call.
            String fname = System.IO.Path.Combine(exePath, "_effect_cursor.cur");
            try
            {
                this.orgCursor = new Cursor(fname);
            }
            catch
            {
                this.orgCursor = Cursors.Default;
            }
        }

        /// <summary>
        /// jump制御ウィンドウ
        /// </summary>
        private void navigateToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // With no slide loaded, the menu does nothing and the flag stays unchanged.
            if (slide == null)
                return;
            this.bJumpWin=!this.bJumpWin;
            this.navigateToolStripMenuItem.Checked=this.bJumpWin;

            if (bJumpWin == true)
            {
                // The jump window is built once, with every page added using a 1-based number.
                if (jumpWin == null)
                {
                    this.jumpWin=new JumpWin();
                    for (int i = 0; i < slide.GetMaxPage(); i++)
                    {
                        CSlideElement element = null;
                        slide.GetSlideElement(i, ref element);
                        this.jumpWin.AddData(element, (i + 1));
                    }
                    this.jumpWin.FormClosing+=new FormClosingEventHandler(jumpWin_FormClosing);
                    // Pages chosen in the jump window go through SetPage, like every other page
                    // move.
                    this.jumpWin.pageCallBack += new JumpWin.PageCallback(jumpWin_PageChange);
                    this.jumpWin.Location=this.jumpWinRect.Location;
                    this.jumpWin.Size=this.jumpWinRect.Size;
                }
                this.jumpWin.Show();
                // The current page is selected after Show, then focus moves to the query box.
                this.jumpWin.SetPage(currentPage);
                jumpWin.DoFocusToQuery();
            }
            else
            {
                this.jumpWin.Hide();
            }
        }

        /// <summary>
        /// jumpwindow再作成
        /// </summary>
        private void DoReopenJumpWindow()
        {
            // Called after slides change. If the jump window is off, the reference is dropped so
            // the next open rebuilds it from the new slide list.
            if (!this.bJumpWin)
            {
                jumpWin = null;
                return;
            }
            // If it is on but was never built, the flag is cleared so the toggle handler flips it
            // back on and creates the window.
            if (jumpWin == null)
            {
                this.bJumpWin = false;
                this.navigateToolStripMenuItem_Click(null, null);
                return;
            }
            // Otherwise the existing window is emptied and refilled with every page in place.
            this.jumpWin.Clear();
            for (int i = 0; i < slide.GetMaxPage(); i++)
            {
                CSlideElement element = null;
                slide.GetSlideElement(i, ref element);
                this.jumpWin.AddData(element, (i + 1));
            }
            this.jumpWin.SetPage(currentPage);
            this.jumpWin.Show();
        }

        /// <summary>
        /// Hides the window instead of closing it while the flag is on, keeping the instance for
        /// reuse.
        /// </summary>
        private void jumpWin_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bJumpWin == true)
            {
                e.Cancel = true;
                bJumpWin = false;
                this.navigateToolStripMenuItem.Checked = bJumpWin;
                jumpWin.Hide();
            }
        }

        /// <summary>
        /// Forwards the page from the jump window's callback.
        /// </summary>
        private void jumpWin_PageChange(int page)
        {
            SetPage(page);
        }

        /// <summary>
        /// 終端処理
        /// </summary>
        private void MainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Disposes the video only if it is not already disposed. Exceptions during dispose are
            // swallowed so shutdown continues.
            if (video != null)
            {
                if (video.Disposed == false)
                {
                    try
                    {
                        video.Dispose();
                    }
                    catch
                    {
                    }
                }
            }

            if (nowBGMAudio != null)
            {
                nowBGMAudio.Dispose();
            }
            // The Direct3D resources are cleared last, after the media objects.
            this.ClearAllD3DResources();  // あった方が安全。のはずだが。。
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The video counter timer is stopped before the video, so its tick no longer reads the
            // video. A 100 ms pause follows the stop.
            if (video != null)
            {
                this.timer_VideoCounter.Stop();
                video.Stop();
                Thread.Sleep(100);
            }

            try
            {
                // Earlier videos are stopped and disposed from the end of the list backward. Any
                // exception ends the loop without a message.
                for (int i = videoDisposeList.Count - 1; i >= 0; i--)
                {
                    Video v = (Video)videoDisposeList[i];
                    if (v != null)
                    {
                        v.Stop();
                        if (v.Disposed == false)
                            v.Dispose();
                    }
                }
            }
            catch
            {
            }
            // Settings are saved before the side show is shut down.
            SaveSettings();

            DoKillSideShow();
        }

        /// <summary>
        /// ビデオの状態表示のためのスライドコントロールを再描画
        /// </summary>
        private void SetUpVideoControl()
        {
            // Shows PLAY or PAUSE and the button's checked state according to video.Playing, then
            // repaints both controls.
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;
            if( video.Playing)
            {
                this.toolStripButtonPlay.Checked = true;
                this.toolStripTextBoxVideoStat.Text = "PLAY";
            }
            else
            {
                this.toolStripButtonPlay.Checked = false;
                this.toolStripTextBoxVideoStat.Text = "PAUSE";
            }
            toolStripButtonPlay.Invalidate();
            toolStripTextBoxVideoStat.Invalidate();
        }

        /// <summary>
        /// Copies the main video's play state and then its position to the mirror's video. This
        /// happens only when video is drawn and a mirror with its own video is open.
        /// </summary>
        private void DoSyncMirrorVideoByControl()
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;
            if (bMirrorTool == false)
                return;
            if (mirrorForm == null)
                return;
            if (mirrorForm.video == null)
                return;

            if( video.Playing == true)
                mirrorForm.video.Play();
            else
                mirrorForm.video.Pause();

            mirrorForm.video.CurrentPosition = video.CurrentPosition;
        }


        /// <summary>
        /// Steps back 0.1 second and pauses, for fine positioning.
        /// </summary>
        private void toolStripButtonMinus_Click(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            video.CurrentPosition -=  0.1;
            video.Pause();
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        /// <summary>
        /// Steps forward 0.1 second and pauses.
        /// </summary>
        private void toolStripButtonPlus_Click(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            video.CurrentPosition += 0.1;
            video.Pause();
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        /// <summary>
        /// ビデオ再生・一時停止切り替え
        /// </summary>
        private void toolStripButtonPlay_Click(object sender, System.EventArgs e)
        {
            // Toggles between play and pause, then syncs the mirror.
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            if (video.Playing)
                video.Pause();
            else
                video.Play();
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        private void toolStripButtonRev_Click(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            // Steps back 1 second, clamped at 0. From 0.6 it goes to 0.0; from 5.3 it goes to 4.3.
            if (video.CurrentPosition < 1.0)
                video.CurrentPosition = 0.0;
            else
                video.CurrentPosition -= 1.0;
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        private void toolStripButtonForward_Click(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            // Steps forward 1 second with no clamp at the end of the video.
            video.CurrentPosition += 1.0;
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        private void toolStripButtonRev2_Click(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            // Steps back 10 seconds, clamped at 0. From 7.5 it goes to 0.0.
            if (video.CurrentPosition < 10.0)
                video.CurrentPosition = 0.0;
            else
                video.CurrentPosition -= 10.0;
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        private void toolStripButtonFoward2_Click(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            // Steps forward 10 seconds without a clamp.
            video.CurrentPosition += 10.0;
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        private void toolStripButtonTop_Click(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            // Rewinds to the start and plays.
            video.CurrentPosition = 0.0;
            video.Play();
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        /// <summary>
        /// ビデオ時間を h:mm:ss 形式の文字列にする
        /// </summary>
        private void videoTime2String(double td, ref string str, bool bMinus)
        {
            // Drops the fraction of a second and splits the rest into hours, minutes and seconds.
            // 3725.8 gives hour 1, then 125 left, minute 2, second 5, so " 1:02:05". The sign slot
            // is a space or "-", so both strings have the same width.
            int t = (int)td;
            int hour = t / 3600;
            t -= hour * 3600;
            int min = t / 60;
            t -= min * 60;
            int sec = t;
            if (bMinus)
            {
                str = "-" + hour.ToString("D1") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
                return;
            }
            str = " " + hour.ToString("D1") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
        }

        /// <summary>
        /// ビデオ経過時間・残り時間・進捗バーの更新
        /// </summary>
        private void timer_VideoCounter_Tick(object sender, System.EventArgs e)
        {
            if (videoDrawMode == VideoDrawMode.NONE)
                return;
            if (video == null)
                return;

            string str = "";
            videoTime2String(video.CurrentPosition, ref str, false);
            toolStripTextBoxVideoCurrentTime.Text = str;
            videoTime2String(video.Duration - video.CurrentPosition, ref str, true);
            toolStripTextBoxVideoRemainTime.Text = str;

            bool bNextPage = false;
            // Progress is measured in thousandths of the duration: 45 s of 90 s gives 500.
            int progress = (int)(video.CurrentPosition / video.Duration * 1000.0);
            // At the end: REPEAT restarts the video and resets the bar, OFF pauses it with the bar
            // full, and CONTINUE resets the bar and marks the page to advance.
            if (progress >= 1000)
            {
                switch (videoRepeatMode)
                {
                    case CSlideElement.VideoRepeatModes.REPEAT:
                        video.Stop();
                        video.Play();
                        progress = 0;
                        break;
                    case CSlideElement.VideoRepeatModes.OFF:
                        progress = 1000;
                        video.Pause();
                        break;
                    case CSlideElement.VideoRepeatModes.CONTINUE:
                        bNextPage = true;
                        progress = 0;
                        break;
                }
                DoSyncMirrorVideoByControl();
                SetUpVideoControl();
            }
            else if (progress < 0)
            {
                progress = 0;
            }
            toolStripProgressBarVideo.Value = progress;
            // The page advances only after the bar has been updated.
            if (bNextPage)
                SetPage(currentPage + 1);
        }

        private void toolStripProgressBarVideo_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// 進捗バー上のマウス位置へシーク
        /// </summary>
        private void SeekVideoByMouseOnProgressBar(int x)
        {
            // Maps the mouse x to a fraction of the bar's width, clamped to 0..1. x = 150 on a
            // 300-pixel bar seeks to half the duration; dragging past either edge stops at the
            // start or the end.
            double ratio = (double)x / (double)toolStripProgressBarVideo.Width;
            if (ratio > 1.0)
                ratio = 1.0;
            else if (ratio < 0.0)
                ratio = 0.0;
            video.CurrentPosition = video.Duration * ratio;
            DoSyncMirrorVideoByControl();
            SetUpVideoControl();
        }

        private void toolStripProgressBarVideo_MouseDown(object sender, MouseEventArgs e)
        {
            // A left click pauses and seeks to the mouse position. A right click toggles play and
            // pause.
            if (e.Button == MouseButtons.Left)
            {
                video.Pause();
                SeekVideoByMouseOnProgressBar(e.X);
                return;
            }
            if (e.Button == MouseButtons.Right)
                toolStripButtonPlay_Click(this, null);
        }

        private void toolStripProgressBarVideo_MouseEnter(object sender, System.EventArgs e)
        {
            // The hand cursor shows that the bar can be clicked.
            this.Cursor = Cursors.Hand;
        }

        private void toolStripProgressBarVideo_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging with the left button keeps seeking as the mouse moves.
            if (e.Button == MouseButtons.Left)
                SeekVideoByMouseOnProgressBar(e.X);
        }

        private void toolStripProgressBarVideo_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void toolStripProgressBarVideo_MouseLeave(object sender, System.EventArgs e)
        {
        }

        private void toolStripVideo_MouseEnter(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void toolStripVideo_MouseLeave(object sender, System.EventArgs e)
        {
            // Leaving the video toolbar restores the cursor for the current mode.
            this.SetCursorByMode();
        }

        private void menuStrip1_MouseEnter(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// エクスプレスバー：入力テキストをスライドとして追加
        /// </summary>
        private void expressBar_toolStripButtonAdd_Click(object sender, System.EventArgs e)
        {
            // Splits the input on the two-character sequence backslash-r, dropping empty pieces,
            // and inserts one text slide per piece. Example: from page 4, two pieces are inserted
            // at 4 and 5 while SetPage moves to 5 and then 6.
            string text = expressBar_toolStripTextBox.Text;
            string[] lines = text.Split(new string[] { "\\r" }, StringSplitOptions.RemoveEmptyEntries);
            int startPage = currentPage;
            int page = currentPage;
            int count = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                slide.InsertTextSlide(page, lines[i]);
                slide.UpdateTheIndexText(TheIndexTextList);
                SetPage(page + 1);
                page++;
                count++;
            }
            // Shows the page after the starting page, the first inserted slide in the example
            // above. With no pieces, this still moves one page forward.
            SetPage(startPage + 1);
            // Tree button indices are shifted by the number of inserted slides, starting from the
            // start page.
            slide.DoOffsetTreeButtonIndex(startPage, count);

            // Only the next-page views that are enabled are refreshed, and only when pages exist.
            if (slide.GetMaxPage() != 0 && bNextWindow && nextWindow != null)
                SetNextWindow(currentPage);
            if (slide.GetMaxPage() != 0 && bSideShow)
                SetNextWindowSideShow(currentPage);
            if (slide.GetMaxPage() != 0 && bDisplayNextWord)
                SetNextWord(currentPage);

            DoReopenJumpWindow();
            // The bar is visible here, so toggling it hides it after the add.
            addSlideToolStripMenuItem_Click(this, null);
        }

        private void expressBar_toolStripButtonCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel closes the bar by toggling it.
            addSlideToolStripMenuItem_Click(this, null);
        }

        /// <summary>
        /// エクスプレスバー表示切り替え
        /// </summary>
        private void addSlideToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Toggles the bar. Enabled and the menu check mark follow its visibility.
            toolStripExpressBar.Visible = !toolStripExpressBar.Visible;
            toolStripExpressBar.Enabled = toolStripExpressBar.Visible;
            addSlideToolStripMenuItem.Checked = toolStripExpressBar.Visible;
            if (toolStripExpressBar.Visible)
            {
                CSlideElement element = null;
                // The text box uses the current slide's background and text colours. If
                // IsColorNear finds them within 20, it uses black and white instead so the text
                // stays readable.
                if (slide.GetSlideElement(currentPage, ref element))
                {
                    Color backColor = element.bgcolor2;
                    Color foreColor = element.color;
                    if (IsColorNear(backColor, foreColor, 20))
                    {
                        backColor = Color.Black;
                        foreColor = Color.White;
                    }
                    expressBar_toolStripTextBox.BackColor = backColor;
                    expressBar_toolStripTextBox.ForeColor = foreColor;
                    Font font = null;
                    // Uses the slide's font name at 9 points, bold when the slide is bold.
                    if (element.fontBold)
                        font = new Font(element.fontName, 9f, FontStyle.Bold);
                    else
                        font = new Font(element.fontName, 9f, FontStyle.Regular);
                    expressBar_toolStripTextBox.Font = font;
                }
                // Opening the bar clears the text box and focuses it. Closing the bar focuses the
                // main window.
                expressBar_toolStripTextBox.Text = "";
                expressBar_toolStripTextBox.Focus();
            }
            else
                this.Focus();
        }

        private void toolStripExpressBar_MouseEnter(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void expressBar_toolStripTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter submits the text, and Handled stops the text box from handling the key itself.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                expressBar_toolStripButtonAdd_Click(this, null);
            }
        }

        /// <summary>
        /// Web表示を準備
        /// </summary>

        void SetupWeb(int page)
        {
            // Treats the slide's text as the URL and shows the browser and its toolbar.
            if (slide == null)
                return;

            CSlideElement element = null;
            if (slide.GetSlideElement(page, ref element) == false)
                return;


            bWebBrowser= true;
            webBrowser.Navigate(element.text);
            // bWebLoading stays true until DocumentCompleted clears it.
            bWebLoading = true;
            webBrowser.Visible = true;
            webToolStrip.Visible = true;
            webToolStripComboBoxURI.Text = element.text;
            // Starts the timer used to keep the mirror's web view updated.
            timer_webMirror.Enabled = true;
            timer_webMirror.Start();
        }

        /// <summary>
        /// Web表示を終了
        /// </summary>

        void StopWeb(int page)
        {
            // Does nothing unless a web page is showing.
            if (!bWebBrowser)
                return;

            timer_webMirror.Enabled = false;
            bWebBrowser = false;
            webBrowser.Stop();
            webBrowser.Visible = false;
            webToolStrip.Visible = false;
            this.Focus();
            this.SetCursorByMode();

            // The mirror's web view is turned off as well.
            if(mirrorForm!=null)
                mirrorForm.WebOff();

            // Loads about:blank so the old page is not left in the hidden control.
            webBrowser.Navigate("about:blank");
            timer_webMirror.Stop();
            bWebLoading = false;
        }

        /// <summary>
        /// Web表示制御
        /// </summary>

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // The address box shows the final URL after navigation, including redirects.
            this.DoMirroringWeb();
            webToolStripComboBoxURI.Text = webBrowser.Url.AbsoluteUri;
            bWebLoading = true;
        }

        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            this.DoMirroringWeb();
            // Url can be null before the first page loads.
            if (webBrowser.Url != null)
                webToolStripComboBoxURI.Text = webBrowser.Url.AbsoluteUri;
            bWebLoading = true;
        }

        private void webBrowser_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Pop-up windows are cancelled, so all browsing stays in the embedded browser.
            e.Cancel = true;
        }

        private void webBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            // Skips updates with a zero maximum to avoid dividing by zero. 512 of 1024 shows
            // "50%"; 100 shows the completed label.
            if (e.MaximumProgress == 0)
                return;
            int i = (int)(100.0 * e.CurrentProgress / e.MaximumProgress);
            if (i == 100)
                webToolStripLabelProgress.Text = "完了";
            else
                webToolStripLabelProgress.Text = i.ToString() + "%";
            DoMirroringWeb();
        }
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // If webPercentage is not 100 when the page completes, webPercentageUpdate is called
            // with it before mirroring.
            if (webPercentage != 100)
            {
                webPercentageUpdate(webPercentage);
            }
            DoMirroringWeb();
            webToolStripLabelProgress.Text = "完了";
            bWebLoading = false;
        }

        /// <summary>
        /// Webメニュー
        /// </summary>
        private void webToolStripButtonSlideBack_Click(object sender, EventArgs e)
        {
            // The web toolbar changes slides through SetPage, like the keyboard path.
            SetPage(currentPage - 1);
        }

        private void webToolStripButtonSlideForward_Click(object sender, EventArgs e)
        {
            SetPage(currentPage + 1);
        }

        private void webToolStripButtonGoBack_Click(object sender, EventArgs e)
        {
            // These buttons move through the browser's own history, not through slides.
            webBrowser.GoBack();
        }

        private void webToolStripButtonGoForward_Click(object sender, EventArgs e)
        {
            webBrowser.GoForward();
        }

        private void webToolStripButtonStop_Click(object sender, EventArgs e)
        {
            webBrowser.Stop();
        }
    }
}
