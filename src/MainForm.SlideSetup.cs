/*
 * Prepares each slide page for the Direct3D scene: image pages get a texture, mesh pages get a
 * model, video pages get a video, and text pages get their character meshes placed and arranged.
 * Pages sit side by side along X, thePageWidth apart. Each setup method writes a camera target
 * (lensPosTgt, lookatPosTgt), copies it into finalLensPosTgt and finalLookatPosTgt, and may then
 * call DoRandomizeCam. Image loading can be sped up by SetupNextImage, which starts a background
 * worker to prefetch the next image into nextTexture. loadNowTexture takes that prefetched texture
 * when the file name matches. When a page changes, the current image texture becomes oldTexture.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;

namespace DXPresentation
{
    public partial class MainForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Makes page p's image the current texture and aims the camera at it. The previous current
        /// texture is kept as oldTexture, and the bitmap comes from the prefetch slot when
        /// possible. nowTexturePage stays -1 unless the whole path succeeds.
        /// </summary>
        private void loadNowTexture(int p)
        {
            CSlideElement s = null;
            slide.GetSlideElement(p, ref s);

            // Only one previous texture is kept. The one already in oldTexture is disposed before
            // the current texture takes its place, at full alpha (255).
            if (this.nowTexture != null)
            {
                if (this.oldTexture != null)
                {
                    this.oldTexture.Dispose();
                    this.oldTexture = null;
                }
                this.oldTexture = this.nowTexture;
                this.oldTextureInfo = this.nowTextureInfo;
                this.oldTexturePage = this.nowTexturePage;
                this.oldPicturePos = this.nowPicturePos;
                this.oldTextureAlpha = 255;
            }
            // These are cleared before any early return. So a missing or unreadable file leaves no
            // current texture and page -1, while the background colours still switch to the new
            // page's colours.
            this.nowTexture = null;
            this.nowTexturePage = -1;
            this.tgtBgColor = s.bgcolor;
            this.tgtBgColor2 = s.bgcolor2;

            // A missing file ends setup here, before the camera target is touched, so the camera
            // keeps aiming where it did.
            if (File.Exists(s.text) == false)
            {
                return;
            }

            // The prefetched texture is reused only when its file name matches this page. No new
            // load is made, and nextTexture still refers to the same object afterwards.
            if (this.nextTextureName == s.text && this.nextTexture != null)
            {
                this.nowTexture = this.nextTexture;
                nowTextureInfo = nextTextureInfo;
            }
            else
            {
                try
                {
                    // The header is read first, for the width and height used in the camera
                    // distance below. If it cannot be read, the method returns with no texture.
                    this.nowTextureInfo = TextureLoader.ImageInformationFromFile(s.text);
                }
                catch
                {
                    return;
                }
                this.Cursor = Cursors.WaitCursor;
                this.bLoadingImage = true;
                // Width and height 0 take the sizes from the file. One mip level is built, and
                // Pool.Managed lets Direct3D restore the texture itself after a device reset.
                // bLoadingImage is raised only while this call runs.
                this.nowTexture = TextureLoader.FromFile(device, s.text, 0, 0, 1, Usage.None, Format.Unknown, Pool.Managed, Filter.Linear, Filter.None, 0);
                this.bLoadingImage = false;
                SetCursorByMode();
            }

            {
                float posX = p * this.thePageWidth;
                this.nowPicturePos = Matrix.Translation(posX, 0, 0);
                float cw, ch, nw;
                Size sz = this.pictureBox.ClientSize;
                cw = (float)sz.Width / (float) this.pictureBox.ClientSize.Height;
                ch = 1;
                // nw becomes the image aspect relative to the control aspect. For example, an
                // 800x600 control gives cw = 1.333; a 1920x1080 image gives nw = 1.778 / 1.333 =
                // 1.333, while a square image gives 0.75.
                nw = (float)this.nowTextureInfo.Width / (float)this.nowTextureInfo.Height;

                nw /= cw; // ピクチャボックスの比率をキャンセルする。
                float r = 0;
                // r is the larger of 1 and nw. An image wider than the control pushes the camera
                // back in proportion, and narrower images use the base distance of 7.
                if (ch > nw)
                {
                    r = ch;
                }
                else
                {
                    r = nw;
                }
                // The camera sits on the negative Z side, looking at the page centre. With r =
                // 1.333 and cameraOz = 0, Z is -9.33.
                this.lensPosTgt.Z = -r * 7 + s.cameraOz;
                this.lensPosTgt.X = posX;
                this.lensPosTgt.Y = 0;

                this.lookatPosTgt.X = posX;
                this.lookatPosTgt.Y = 0;
                this.lookatPosTgt.Z = 0;

                // The final targets are copied before any randomizing, so DoRandomizeCam can vary
                // lensPosTgt and lookatPosTgt while the unrandomized values stay in the final
                // fields.
                this.finalLensPosTgt = this.lensPosTgt;
                this.finalLookatPosTgt = this.lookatPosTgt;
                if (IsEffectEnable((int)CSlideElement.E2_EFFECT.E_RANDOMIZE_CAM))
                {
                    DoRandomizeCam();
                }
                // Set only after a texture exists and the camera is aimed. Code that checks
                // nowTexturePage against the current page can rely on both being done.
                this.nowTexturePage = p;
            }
        }

        /// <summary>
        /// Image pages need nothing beyond loadNowTexture.
        /// </summary>
        private void SetupImage(int page)
        {
            loadNowTexture(page);
        }

        /// <summary>
        /// Sets up a 3D model page. The font texture and the mesh are each reused while their file
        /// names stay the same. The rotation is restarted, and the camera is placed at a fixed
        /// distance from the page.
        /// </summary>
        private void SetupMesh(int page)
        {
            CSlideElement s = new CSlideElement();
            slide.GetSlideElement(page, ref s);

            if (File.Exists(s.text) == false)
            {
                return;
            }

            // An empty font texture name drops any loaded font texture. Otherwise the texture is
            // reloaded only when the name differs from loadedFontTextureName.
            if (s.fontTextureName == "")
            {
                if (fontTexture != null)
                {
                    fontTexture.Dispose();
                }
                this.fontTexture = null;
                this.loadedFontTextureName = "";
            }
            else 
                if(s.fontTextureName != this.loadedFontTextureName)
                {
                    // The name is recorded before the existence check. A missing file is therefore
                    // not checked again until the slide names a different font texture.
                    loadedFontTextureName = s.fontTextureName;
                    if(File.Exists(s.fontTextureName))
                    {
                        if(fontTexture != null)
                        {
                            fontTexture.Dispose();
                        }
                        fontTexture = TextureLoader.FromFile(device, s.fontTextureName, 0, 0, 1, Usage.None, Format.Unknown, Pool.Managed, Filter.None, Filter.None, 0);
                    }
                    else
                    {
                        if(fontTexture != null)
                        {
                            fontTexture.Dispose();
                        }
                        this.fontTexture = null;
                    }
                }

            this.tgtBgColor = s.bgcolor;
            this.tgtBgColor2 = s.bgcolor2;

            this.meshRotMode = s.meshRotMode;
            this.meshRotSpeed = s.meshRotSpeed;
            this.meshRotVal = 0;

            // If the mesh is gone (never loaded, or a load failed), the cached name is cleared so
            // the comparison below forces a reload. This also retries a file that failed earlier.
            if (this.theMesh == null)
            {
                this.nowLoadedMeshFileName = "";
            }
            if (this.nowLoadedMeshFileName != s.text)
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.theMesh != null)
                {
                    this.theMesh.Dispose();
                    this.theMesh = null;
                }
                // A file Mesh.FromFile cannot read leaves theMesh null rather than ending the
                // method. The camera target is still set for the page.
                try
                {
                    this.theMesh = Mesh.FromFile(s.text, MeshFlags.Managed, device);
                }
                catch
                {
                    this.theMesh = null;
                }
                SetCursorByMode();
            }
            // The name is recorded even after a failed load. The null-mesh check above is what
            // makes the retry happen.
            this.nowLoadedMeshFileName = s.text;
            this.theMeshPos.X = this.thePageWidth * page;

            {
                // Unlike images, models do not scale the distance by aspect. The camera sits 15
                // units in front of the page, plus the slide's cameraOz.
                this.lensPosTgt.Z = -15 + s.cameraOz;
                this.lensPosTgt.X = this.thePageWidth * page;
                this.lensPosTgt.Y = 0;

                this.lookatPosTgt.X = this.thePageWidth * page;
                this.lookatPosTgt.Y = 0;
                this.lookatPosTgt.Z = 0;

                this.finalLensPosTgt = this.lensPosTgt;
                this.finalLookatPosTgt = this.lookatPosTgt;

                if (IsEffectEnable(page, (int)CSlideElement.E2_EFFECT.E_RANDOMIZE_CAM))
                {
                    DoRandomizeCam();
                }
            }
        }

        // ビデオを止める（全ビデオ）
        private void StopTheVideo()
        {
            // The stop path is chosen by how the current video is shown. OFF means no video is
            // playing, so there is nothing to do.
            switch (this.videoDrawMode)
            {
                case VideoDrawMode.OFF:
                    break;
                case VideoDrawMode.TOTEXTURE:
                    StopTheVideo_TextureMode();
                    break;
                case VideoDrawMode.TOCONTROL:
                    StopTheVideo_ControlMode();
                    break;
            }
        }

        // ビデオを止める（ビデオをテクスチャーに入れた場合）
        private void StopTheVideo_TextureMode()
        {
            // With no video object, the mode is left unchanged.
            if (this.video == null)
            {
                return;
            }
            this.videoDrawMode = VideoDrawMode.OFF;
            this.timer_VideoCounter.Stop();
            this.video.Stop();
            // In texture mode the current texture slot is disposed and cleared, so after stopping,
            // no image is left for the page.
            if (nowTexture != null)
            {
                nowTexture.Dispose();
                nowTexture = null;
            }
            toolStripVideo.Visible = false;
        }

        // ビデオを止める（ピクチャボックス上に表示した場合）
        private void StopTheVideo_ControlMode()
        {
            // The mode is turned off even when no video exists. The mirror window's video is
            // stopped separately because it has its own Video object.
            this.videoDrawMode = VideoDrawMode.OFF;
            if (video != null)
            {
                timer_VideoCounter.Stop();
                video.Stop();
                videoPanel.Visible = false;
                toolStripVideo.Visible = false;
            }
            // The mirror's video is only stopped and hidden here. Disposing it is left to the next
            // SetupVideo_ControlMode.
            if (this.mirrorForm != null && this.mirrorForm.video != null)
            {
                this.mirrorForm.video.Stop();
                this.mirrorForm.videoPanel.Visible = false;
                this.mirrorForm.toolStripVideo.Visible = false;
            }
        }
        // ビデオの準備（ピクチャボックス上に表示する場合）
        private void SetupVideo_ControlMode(int page)
        {
            // Plays the page's video file in videoPanel, and in the mirror form's panel when the
            // mirror tool is on. Both Video objects are created fresh, and the progress bar and
            // playback timer start for this page.
            CSlideElement s = new CSlideElement();
            slide.GetSlideElement(page, ref s);

           if (File.Exists(s.text) == false)
            {
                return;
            }
            videoRepeatMode = s.videoRepeatMode;
            // Previous videos on both forms are stopped and disposed first, so the panels never
            // hold two videos at once.
            if (this.video != null)
            {
                this.video.Stop();
                this.video.Dispose();
                this.video = null;
            }
            if (this.mirrorForm != null && this.mirrorForm.video != null)
            {
                this.mirrorForm.video.Stop();
                this.mirrorForm.video.Dispose();
                this.mirrorForm.video = null;
            }
            try
            {
                // The false argument means the video does not start on creation. Play is called
                // only after it has been attached to its panel.
                this.video = new Video(s.text, false);
                if ((this.bMirrorTool)&&(this.mirrorForm != null))
                {
                    this.mirrorForm.video = new Video(s.text, false);
                    // When the mirror plays its own copy, the main copy is muted (-10000 is the
                    // DirectX minimum volume), so the sound is heard once.
                    this.video.Audio.Volume = -10000;
                }
            }
            catch
            {
                // On a load failure the mode is OFF and both video references are null, so stop
                // and resize handlers find nothing to act on.
                this.videoDrawMode = VideoDrawMode.OFF;
                this.video = null;
                if(this.mirrorForm != null)
                {
                    this.mirrorForm.video = null;
                }
                MessageBox.Show("VIDEO ERROR");
                return;
            }

            // The progress bar takes the form width minus 550, with a floor of 120. A 1024-wide
            // form gives 474, and a 600-wide form gives 120.
            int w = this.Width - 550;
            if(w < 120)
            {
                w = 120;
            }
            toolStripProgressBarVideo.Value = 0;
            toolStripVideo.Visible = true;
            toolStripProgressBarVideo.Size = new Size(w, 20);

            // The video draws into the panel through its Owner. It is sized to the panel here, and
            // MainForm_SizeChanged keeps that size in step afterwards.
            this.video.Owner = this.videoPanel;
            this.video.Size = this.videoPanel.Size;
            this.videoPanel.Visible = true;
            this.video.Play();
            this.videoDrawMode = VideoDrawMode.TOCONTROL;

            if ((this.bMirrorTool)&&(this.mirrorForm != null))
            {
                this.mirrorForm.video.Owner = this.mirrorForm.videoPanel;
                // The mirror's caption shows the slide's header text while the video plays there.
                this.mirrorForm.captionToolStripLabel.Text = s.headerText;
                this.mirrorForm.video.Size = this.mirrorForm.videoPanel.Size;
                this.mirrorForm.toolStripVideo.Visible = true;
                this.mirrorForm.videoPanel.Visible = true;
                this.mirrorForm.video.Play();
            }

            // The counter timer starts only after both videos play, so the progress updates begin
            // from a running video.
            this.timer_VideoCounter.Start();

            SetUpVideoControl();
        }

        private void MainForm_SizeChanged(object sender, System.EventArgs e)
        {
            // Only panel-mode video follows the window size. Texture mode draws through Direct3D
            // and is not resized here.
            if (this.videoDrawMode == VideoDrawMode.TOCONTROL && this.video != null)
            {
                this.video.Size = this.videoPanel.Size;
            }
        }

        /// <summary>
        /// Plays the page's video into a Direct3D texture, raising RenderIt for each frame, and
        /// aims the camera at the page as for an image. A 4:3 frame shape is assumed for the
        /// distance.
        /// </summary>
        private void SetupVideo_TextureMode(int page)
        {
            CSlideElement s = new CSlideElement();
            slide.GetSlideElement(page, ref s);

            if (File.Exists(s.text) == false)
            {
                return;
            }
            this.videoRepeatMode = s.videoRepeatMode;
            // When a video already exists, it is queued in videoDisposeList instead of being
            // disposed right away, and a new Video replaces it.
            if (this.video != null)
            {
                toolStripVideo.Visible = true;
                this.videoDisposeList.Add(this.video);
                try
                {
                    // This branch uses the one-argument constructor, while the first-video branch
                    // below passes false.
                    this.video = new Video(s.text);
                }
                catch
                {
                    MessageBox.Show("VIDEO2 ERROR");
                    return;
                }
                this.video.RenderToTexture(device);
                this.video.TextureReadyToRender += new TextureRenderEventHandler(RenderIt);
            }
            else
            {
                try
                {
                    this.videoDrawMode = VideoDrawMode.TOTEXTURE;
                    toolStripVideo.Visible = true;
                    toolStripProgressBarVideo.Value = 0;

                    // In windowed mode, the first texture video fixes the border and removes the
                    // maximize and minimize boxes, so the window size cannot change while video
                    // frames go to the texture.
                    if (this._bScreenMode == false)
                    {
                        if (this.FormBorderStyle != FormBorderStyle.FixedSingle)
                        {
                            this.FormBorderStyle = FormBorderStyle.FixedSingle;
                            this.MaximizeBox = false;
                            this.MinimizeBox = false;
                        }
                    }

                    this.video = new Video(s.text, false);
                    this.video.RenderToTexture(device);
                    this.video.TextureReadyToRender += new TextureRenderEventHandler(RenderIt);
                }
                catch
                {
                    MessageBox.Show("VIDEO2 ERROR");
                    return;
                }
            }
            
            {
                float posX = page * this.thePageWidth;
                this.nowPicturePos = Matrix.Translation(posX, 0, 0);
                float cw, ch, nw;
                Size sz = this.pictureBox.ClientSize;
                cw = (float)sz.Width / (float) this.pictureBox.ClientSize.Height;
                ch = 1;
                // The frame aspect is taken as 4:3 rather than read from the file. In an 800x600
                // control nw becomes 1, so r = 1 and the camera Z is -7 plus cameraOz.
                nw = 1.3333334f;

                nw /= cw; // ピクチャボックスの比率をキャンセルする。
                float r = 0;
                if (ch > nw)
                {
                    r = ch;
                }
                else
                {
                    r = nw;
                }
                this.lensPosTgt.Z = -r * 7 + s.cameraOz;
                this.lensPosTgt.X = posX;
                this.lensPosTgt.Y = 0;

                this.lookatPosTgt.X = posX;
                this.lookatPosTgt.Y = 0;
                this.lookatPosTgt.Z = 0;
                // The page is recorded before the camera randomizing, as the target of the texture
                // the video frames are drawn for.
                this.nowTexturePage = page;

                this.finalLensPosTgt = this.lensPosTgt;
                this.finalLookatPosTgt = this.lookatPosTgt;
                if (IsEffectEnable(page, (int)CSlideElement.E2_EFFECT.E_RANDOMIZE_CAM))
                {
                    DoRandomizeCam();
                }
            }

            // Playback and the counter start only after the camera is set. The mode is set to
            // TOTEXTURE again here because the replace branch above does not set it.
            this.video.Play();
            this.videoDrawMode = VideoDrawMode.TOTEXTURE;

            this.timer_VideoCounter.Start();
            SetUpVideoControl();


        }

        /// <summary>
        /// Background prefetch. Starting at page + dir, it walks in the direction dir to the first
        /// image page whose file exists, and loads that image into the nextTexture slot. With dir 0
        /// only the given page itself is tried.
        /// </summary>
        private void backgroundWorker_fileLoad_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MainForm f = this;

            // The worker holds the form's monitor for the whole load, and releases it in finally
            // even if an exception escapes.
            System.Threading.Monitor.Enter(f);
            try
            {
                {
                    this.bLoadingImage = true;
                    fileLoadArg arg = (fileLoadArg)(e.Argument);
                    int p = arg.page;
                    int d = arg.dir;
                    // For example, page 3 with dir 1 checks 4, 5, 6, and so on, while page 3 with
                    // dir -1 checks 2, 1 and 0. The loop ends at either edge of the slide.
                    int q = p + d;
                    CSlideElement s = null;
                    while (q >= 0 && q < slide.GetMaxPage())
                    {
                        // With dir 0 the first step moves q to p + 1, and this test then stops the
                        // search, so only page p is considered.
                        if (d == 0 && q != p)
                        {
                            break;
                        }
                        slide.GetSlideElement(q, ref s);
                        // Text, mesh and video pages are skipped; they are not taken from the
                        // prefetch slot.
                        if (s.type != CSlideElement.TYPE.TYPE_IMAGE)
                        {
                            q += (d == 0) ? 1 : d;
                            continue;
                        }
                        // If the nearest image is already prefetched, the search stops without
                        // reloading.
                        if (this.nextTextureName == s.text)
                        {
                            break;
                        }
                        if (File.Exists(s.text) == false)
                        {
                            q += (d == 0) ? 1 : d;
                            continue;
                        }
                        try
                        {
                            // Info and texture are both stored before the name, and the method
                            // returns at once, so a single image is prefetched per run.
                            this.nextTextureInfo = TextureLoader.ImageInformationFromFile(s.text);
                            this.nextTexture = TextureLoader.FromFile(device, s.text);
                            this.nextTextureName = s.text;
                            this.bLoadingImage = false;
                            return;
                        }
                        catch
                        {
                            // A load failure empties the slot and ends the search. Images further
                            // along are not tried.
                            this.nextTexture = null;
                            this.nextTextureName = "";
                            this.bLoadingImage = false;
                            break;
                        }
                    }
                }
                this.bLoadingImage = false;
            }
            finally
            {
                System.Threading.Monitor.Exit(f);
            }
        }

        /// <summary>
        /// Starts the prefetch worker unless it is still running. A false return means the request
        /// was dropped, not queued.
        /// </summary>
        private bool SetupNextImage(int page, int dir)
        {
            if (this.backgroundWorker_fileLoad.IsBusy == true)
            {
                return false;
            }
            fileLoadArg arg = new fileLoadArg();
            arg.page = page;
            arg.dir = dir;
            this.backgroundWorker_fileLoad.RunWorkerAsync(arg);
            return true;
        }

        /// <summary>
        /// Builds a four-vertex unit quad centred on the origin, top-left UV 0,0, with normals
        /// along -Z, toward the camera at negative Z.
        /// </summary>
        private void MakePictureMesh_old()
        {
            try
            {
                if (this.pictureVertexBuffer != null)
                {
                    this.pictureVertexBuffer.Dispose();
                }
            }
            catch
            {
            }
            //頂点バッファーの作成
            pictureVertexBuffer = new VertexBuffer(
                typeof(CustomVertex.PositionNormalTextured),
                4, device, 0, CustomVertex.PositionNormalTextured.Format, Pool.Managed);
            {
                CustomVertex.PositionNormalTextured[] verts
                    = new CustomVertex.PositionNormalTextured[4];
                verts[0].Position = new Vector3(-0.5f, 0.5f, 0.0f);
                verts[0].Tu = 0;
                verts[0].Tv = 0;
                verts[0].Nx = 0;
                verts[0].Ny = 0;
                verts[0].Nz = -1;

                verts[1].Position = new Vector3(0.5f, 0.5f, 0.0f);
                verts[1].Tu = 1;
                verts[1].Tv = 0;
                verts[1].Nx = 0;
                verts[1].Ny = 0;
                verts[1].Nz = -1;

                verts[2].Position = new Vector3(0.5f, -0.5f, 0.0f);
                verts[2].Tu = 1;
                verts[2].Tv = 1;
                verts[2].Nx = 0;
                verts[2].Ny = 0;
                verts[2].Nz = -1;

                verts[3].Position = new Vector3(-0.5f, -0.5f, 0.0f);
                verts[3].Tu = 0;
                verts[3].Tv = 1;
                verts[3].Nx = 0;
                verts[3].Ny = 0;
                verts[3].Nz = -1;

                // Lock offsets and sizes of 0 lock the whole buffer. The array is copied in, then
                // the buffer is unlocked before the stream is disposed.
                GraphicsStream vertsData = pictureVertexBuffer.Lock(0, 0, 0);
                vertsData.Write(verts);
                pictureVertexBuffer.Unlock();
                vertsData.Dispose();
            }
        }


        /// <summary>
        /// Fills pictureVertexBuffer with a grid-subdivided version of the same unit quad: a
        /// pictureMeshDiv by pictureMeshDiv grid of cells, written column by column.
        /// </summary>
        private void MakePictureMesh() // 新しい版
        {
            #region 2012年版

            #region 10000の多面体の図形作成
    try
            {
                if (this.pictureVertexBuffer != null)
                {
                    this.pictureVertexBuffer.Dispose();
                }
            }
            catch
            {
            }

            // Buffer and array both hold 10000 vertices. Four are written per cell, so
            // pictureMeshDiv squared times four must stay at or below 10000; a division of 50
            // fills it exactly.
            int MyMeshTriangleNumber = 10000;
             
            pictureVertexBuffer = new VertexBuffer(
                typeof(CustomVertex.PositionNormalTextured),
                MyMeshTriangleNumber, device, 0, CustomVertex.PositionNormalTextured.Format, Pool.Managed);
            
    CustomVertex.PositionNormalTextured[] myMesh
        = new CustomVertex.PositionNormalTextured[MyMeshTriangleNumber];  
            
    for (int i = 0; i < MyMeshTriangleNumber; i++) // 法線ベクトルは、全て共通.
    {
        myMesh[i].Nx = 0;
        myMesh[i].Ny = 0;
        myMesh[i].Nz = -1;
    }

    int meshCounter = 0;
    float xTmp, xTmp2, yTmp, yTmp2;
                   
    // Column i spans x from i/div to (i+1)/div. Subtracting 0.5 centres the grid, so positions run
    // from -0.5 to 0.5 like the single quad.
    for (int i = 0; i < pictureMeshDiv; i++)
    {
        xTmp = i / (float)pictureMeshDiv; // 配列iは0から始める
        xTmp2 = (i + 1) / (float)pictureMeshDiv;

        // Even columns walk rows upward. Each cell emits bottom-left, bottom-right, top-left,
        // top-right, so each pair of vertices is one row edge.
        if (i % 2 == 0) // ijケースの場合.
        {
            for (int j = 0; j < pictureMeshDiv; j++)
            {
                yTmp = j / (float)pictureMeshDiv; // 配列jは0から始める
                yTmp2 = (j + 1) / (float)pictureMeshDiv;

                    myMesh[meshCounter].Position 
                        = new Vector3( xTmp - 0.5f, yTmp - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp;
                    // V is flipped (1 - y) because texture rows run downward while y runs upward.
                    // The top of the grid maps to V = 0, as in the old quad.
                    myMesh[meshCounter].Tv = 1 - yTmp;
                    meshCounter++;

                    myMesh[meshCounter].Position
                        = new Vector3(xTmp2 - 0.5f, yTmp - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp2;
                    myMesh[meshCounter].Tv = 1 - yTmp;
                    meshCounter++;

                    myMesh[meshCounter].Position
                        = new Vector3( xTmp - 0.5f, yTmp2 - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp;
                    myMesh[meshCounter].Tv = 1 - yTmp2;
                    meshCounter++;

                    myMesh[meshCounter].Position
                        = new Vector3( xTmp2 - 0.5f, yTmp2 - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp2;
                    myMesh[meshCounter].Tv = 1 - yTmp2;
                    meshCounter++;
            }
        }
        else // jiケースの場合.
        {
            // Odd columns walk rows downward and emit the top pair before the bottom pair, so each
            // column starts at the row where the previous column ended.
            for (int j = pictureMeshDiv - 1; j >= 0; j--)
            {
                yTmp = j / (float)pictureMeshDiv;
                yTmp2 = (j + 1) / (float)pictureMeshDiv;

                {
                    myMesh[meshCounter].Position 
                        = new Vector3(xTmp - 0.5f, yTmp2 - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp;
                    myMesh[meshCounter].Tv = 1 - yTmp2;
                    meshCounter++;

                    myMesh[meshCounter].Position 
                        = new Vector3(xTmp2 - 0.5f, yTmp2 - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp2;
                    myMesh[meshCounter].Tv = 1 - yTmp2;
                    meshCounter++;

                    myMesh[meshCounter].Position 
                        = new Vector3(xTmp - 0.5f, yTmp - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp;
                    myMesh[meshCounter].Tv = 1- yTmp;
                    meshCounter++;

                    myMesh[meshCounter].Position 
                        = new Vector3(xTmp2 - 0.5f, yTmp - 0.5f, 0.0f);
                    myMesh[meshCounter].Tu = xTmp2;
                    myMesh[meshCounter].Tv = 1 - yTmp;
                    meshCounter++;
                }
            }
        }
    }
    
    // カスタム頂点バッファの座標設定.
    GraphicsStream pMeshData
        = pictureVertexBuffer.Lock(0, 0, 0);
    
    // 頂点データを書き込む.
    pMeshData.Write(myMesh);
    
    // 多面体メッシュ頂点の設定が終わったら, Unlock().
    this.pictureVertexBuffer.Unlock();

    // メモリの解放
    pMeshData.Dispose();
            #endregion
            #endregion
        }

        /// <summary>
        /// Scatters each word of the text: every character mesh of a word gets the same random
        /// offset from its target position, plus the same alpha and alpha step. With bAll false,
        /// words already showing (nonzero mojiAlpha) keep their place.
        /// </summary>
        void DoRandomizeWords(bool bAll)
        {
            int prevWordIndex = -1;
            float randValueX = 0;
            float randValueY = 0;
            float randValueZ = 0;

            float rand_xy_scale = 6;
            float rand_z_scale = 4;
            float rand_z_leanForward = 20;

            float randValueRX = 0;
            float randValueRY = 0;
            float randValueRZ = 0;

            // The rotation range is 0, so the three rotation values are drawn from an empty range.
            float randValueR_MAX = 0;
            int skipWordIndex = -1;
            int alpha = 255;
            int alphaDelta = 5;

            for(int i=0;i<this.meshes.Count;i++)
            {
                FMesh fm = (FMesh)meshes[i];
                
                // Words are detected as runs of equal wordIndex in list order. New random values
                // are drawn only when the index changes, so a word index that reappears later gets
                // a new set.
                if(fm.wordIndex != prevWordIndex)
                {
                    // X uses ±6 and Y ±4. Z ranges from -20 to +6, so words are pushed mostly
                    // toward the negative Z side.
                    randValueX = GetRand(-rand_xy_scale,rand_xy_scale);
                    randValueY = GetRand(-rand_z_scale,rand_z_scale);
                    randValueZ = GetRand(-rand_z_leanForward,rand_z_leanForward*0.3f);

                    randValueRX = GetRand(-randValueR_MAX,randValueR_MAX);
                    randValueRY = GetRand(-randValueR_MAX,randValueR_MAX);
                    randValueRZ = GetRand(-randValueR_MAX,randValueR_MAX);
                    // alphaDelta is 3 to 22 and alpha is 20 to 254, from Next's exclusive upper
                    // bounds.
                    alphaDelta = rand.Next(20) + 3;
                    alpha = rand.Next(235) + 20;
                    // Whether a word is skipped is decided from its first mesh only. Every mesh in
                    // that run follows the same choice.
                    if(bAll == false
                        && fm.mojiAlpha != 0)
                    {
                        skipWordIndex = fm.wordIndex;
                    }
                    else
                    {
                        skipWordIndex = -1;
                    }
                }
                prevWordIndex = fm.wordIndex;

                // Only the current position is moved; tx, ty and tz are left as they were.
                if(fm.wordIndex != skipWordIndex)
                {
                    fm.x = fm.tx + randValueX;
                    fm.y = fm.ty + randValueY;
                    fm.z = fm.tz + randValueZ;
                    fm.rx = randValueRX;
                    fm.ry = randValueRY;
                    fm.rz = randValueRZ;
                    fm.mojiAlpha = alpha;
                    fm.mojiAlphaDelta = alphaDelta;
                }
            }
        }

        /// <summary>
        /// Rebuilds CamSpline as a camera path from the current lens position to the page's lens
        /// target, with one or two random waypoints between. Returns false when the page has no
        /// element or no spline exists. It uses lensPosTgt as the end point, so the page's target
        /// must be set first.
        /// </summary>
        private bool SetupCamSpline(int page)
        {
            this.birdCounter = 0;

            CSlideElement s = null;
            // birdCounter is reset before these checks, so it is zeroed even when the method
            // returns false.
            if (slide.GetSlideElement(page, ref s) == false)
            {
                return false;
            }
            if (this.CamSpline == null)
            {
                return false;
            }

            bool tpi = IsEffectEnable((int)CSlideElement.E2_EFFECT.E_TEXT_POSITION_INTABLE);



            // The start point is the current lens position shifted by the slide's cameraT offsets.
            this.CamSpline.Clear();
            this.CamSpline.Add(
                this.lensPos.X + s.cameraTx, 
                this.lensPos.Y + s.cameraTy, 
                this.lensPos.Z + s.cameraTz,
                0, 0, 0);

            if (s.type == CSlideElement.TYPE.TYPE_TEXT)
            {
                FMesh leftMesh = null;
                FMesh rightMesh = null;
                {
                    // The first and last meshes in the list stand for the left and right ends of
                    // the text. This requires meshes to hold at least one entry.
                    leftMesh = (FMesh)this.meshes[0];
                    rightMesh = (FMesh)this.meshes[this.meshes.Count - 1];
                }
                {
                    float devp = 0.5f;
                    float devp2 = 2.5f;
                    if (tpi)
                    {
                        devp2 = 1.5f;
                        // Both waypoints use the last mesh's Y and sit 0.5 to 1.5 (table mode) or
                        // 0.5 to 2.5 units outside the ends. In table mode Z is a random -1.5 to
                        // 0.5 instead of depth from the text.
                        this.CamSpline.Add(leftMesh.tx - GetRand(devp, devp2), rightMesh.ty - GetRand(devp, devp2), GetRand(-1.5f, 0.5f));
                        this.CamSpline.Add(rightMesh.tx + GetRand(devp, devp2), rightMesh.ty - GetRand(devp, devp2), GetRand(-1.5f, 0.5f));
                    }
                    else
                    {
                        this.CamSpline.Add(leftMesh.tx - GetRand(devp, devp2), rightMesh.ty - GetRand(devp, devp2), rightMesh.tz - GetRand(devp, devp2));
                        this.CamSpline.Add(rightMesh.tx + GetRand(devp, devp2), rightMesh.ty - GetRand(devp, devp2), rightMesh.tz - GetRand(devp, devp2));
                    }
                }
            }
            else
            {
                float devp = 1.5f;
                float devp2 = 2.5f;
                float thisPicturePosY;
                float thisPicturePosZ;
                {
                    thisPicturePosY = 0;
                    thisPicturePosZ = 0;
                }
                // Non-text pages get a single waypoint, 1.5 to 2.5 units to the left of, below and
                // in front of a point one unit right of the page centre.
                float thisPicturePosX = this.thePageWidth * page + 1;
                this.CamSpline.Add(thisPicturePosX - GetRand(devp, devp2), thisPicturePosY - GetRand(devp, devp2), thisPicturePosZ - GetRand(devp, devp2));
            }
            // The path ends exactly at the lens target, so the camera arrives where setup placed
            // it.
            this.CamSpline.Add(this.lensPosTgt.X, this.lensPosTgt.Y, this.lensPosTgt.Z, 0, 0, 0);

            return true;
        }

        /// <summary>
        /// Lays out the current page's text. SetupText_local builds the character meshes and their
        /// bounding box, then the effect bits adjust positions and appearance order, and the camera
        /// target is set to frame the box.
        /// </summary>
        private void SetupText()
        {
            CSlideElement s = null;
            slide.GetSlideElement(this.currentPage, ref s);
            if (s == null)
            {
                return;
            }

            float r = 0;
            float maxX;
            float minX;
            float maxY;
            float minY;
            // The box limits start at 0, and SetupText_local updates them through ref.
            maxY = minY = r;
            minX = r;
            maxX = r;

            SetupText_local(this.meshes, s, this.currentPage * this.thePageWidth, ref minX, ref maxX, ref minY, ref maxY, true);

            // For each previous mesh, every current mesh with the same character takes its
            // position. If a character occurs twice before, the later match wins. With
            // E_LEFT_POSITON the depth is reset to 10 units beyond the current lens Z.
            if ((s.effect & (int)CSlideElement.E2_EFFECT.E_INHERIT_TEXT_POSITION) != 0)
            {
                // フォントの配置位置継承
                for (int i = 0; i < this.prevMeshes.Count; i++)
                {
                    FMesh prevm = (FMesh)prevMeshes[i];
                    for (int j = 0; j < this.meshes.Count; j++)
                    {
                        FMesh m = (FMesh)meshes[j];
                        if(m.moji == prevm.moji)
                        {
                            m.x = prevm.x;
                            m.y = prevm.y;
                            if((s.effect & (int)CSlideElement.E2_EFFECT.E_LEFT_POSITON) != 0)
                            {
                                m.z = lensPos.Z - 10;
                            }
                            else
                            {
                                m.z = prevm.z;
                            }
                        }
                    }
                }
            }
            // The word scatter runs after inheritance, so it can override inherited positions for
            // every word.
            if ((s.effect & (int)CSlideElement.E2_EFFECT.E_DELIVE_WORD) != 0)
            {
                DoRandomizeWords(true);
            }
            if ((s.effect & (int)CSlideElement.E2_EFFECT.E_POS_INTABLE2) != 0)
            {
                // 一文字ごとの位置をランダム化する
                for (int i = 0; i < this.meshes.Count; i++)
                {
                    FMesh ami = (FMesh)this.meshes[i];
                    // The scatter grows with list position: mesh 0 moves up to ±1 and mesh 9 up to
                    // ±10. Each mesh also gets a small velocity of up to ±0.1 per axis.
                    float randPostionX = (i + 1) * 1;
                    ami.x += GetRand(-randPostionX, randPostionX);
                    ami.y += GetRand(-randPostionX, randPostionX);
                    if((s.effect & (int)CSlideElement.E2_EFFECT.E_AS_DOWN_INSTEAD_OF_APEAR) != 0)
                    {
                        ami.z += GetRand(-randPostionX, 0);         // oz側にくる場合
                    }
                    else
                    {
                        ami.z += GetRand(-randPostionX, randPostionX);      // oz奥にいく場合：g_viewTrans2に追加でzpushしてあるので。
                    }
                    ami.vx = GetRand(-0.1f, 0.1f);
                    ami.vy = GetRand(-0.1f, 0.1f);
                    ami.vz = GetRand(-0.1f, 0.1f);
                }
            }
            // The order of appearance is shuffled by 2n random swaps of an index array, then
            // counters are staggered along it.
            if ((s.effect & (int)CSlideElement.E2_EFFECT.E_APEAR_CHR_ORDER) != 0)
            {
                int[] iArr = new int[this.meshes.Count];
                for (int ai = 0; ai < this.meshes.Count; ai++)
                {
                    iArr[ai] = ai;
                }
                for (int ai = 0; ai < this.meshes.Count * 2; ai++)
                {
                    int i = this.rand.Next(this.meshes.Count);
                    int j = this.rand.Next(this.meshes.Count);
                    int dt = iArr[i];
                    iArr[i] = iArr[j];
                    iArr[j] = dt;
                }
                // The gap is 50/(n+1), at least 0.5. For example, 9 characters give 5.0 (counters
                // 0, 5, ..., 40); 200 characters give 0.5 (counters 0 to 99).
                double apCounts = 50.0 / (this.meshes.Count + 1);
                if (apCounts < 0.5)
                {
                    apCounts = 0.5;
                }
                for (int ai = 0; ai < this.meshes.Count; ai++)
                {
                    FMesh ami = (FMesh)this.meshes[iArr[ai]];
                    ami.appearCounter = (int)(ai * apCounts);
                }
            }
            // A uniform ±0.5 jitter, applied after any of the earlier adjustments.
            if ((s.effect & (int)CSlideElement.E2_EFFECT.E_POS_INTABLE) != 0)
            {
                // 一文字ごとの位置をランダム化する
                for (int i = 0; i < this.meshes.Count; i++)
                {
                    FMesh ami = (FMesh)this.meshes[i];
                    float randPostionX = 0.5f;
                    ami.x += GetRand(-randPostionX, randPostionX);
                    ami.y += GetRand(-randPostionX, randPostionX);
                    if((s.effect & (int)CSlideElement.E2_EFFECT.E_AS_DOWN_INSTEAD_OF_APEAR) != 0)
                    {
                        ami.z += GetRand(-randPostionX, 0);         // oz側にくる場合
                    }
                    else
                    {
                        ami.z += GetRand(-randPostionX, randPostionX);      // oz奥にいく場合：g_viewTrans2に追加でzpushしてあるので。
                    }
                }
            }
            // Hidden meshes are moved one page width to the right, off this page.
            if ((s.effect & (int)CSlideElement.E2_EFFECT.E_USE_FRESH_COLOR) != 0)
            {
                for (int i = 0; i < this.meshes.Count; i++)
                {
                    FMesh ami = (FMesh)this.meshes[i];
                    // 残像を渡さない。
                    if(ami.hidden)
                    {
                        ami.x += thePageWidth;
                    }
                }
            }
            {
                float reductScaleX = 0;

                Size sz = this.pictureBox.ClientSize;
                // The control aspect is used to bring the text width into the same terms as its
                // height.
                reductScaleX = (float)sz.Width / (float) this.pictureBox.ClientSize.Height;

                float thisPicturePosY;
                float thisPicturePosZ;
                {
                    thisPicturePosY = 0;
                    thisPicturePosZ = 0;
                }
                this.lensPosTgt.X = (minX + maxX) / 2;
                this.lensPosTgt.Y = thisPicturePosY;

                float cw = System.Math.Abs(maxX - minX) / reductScaleX; // コントロールの横幅
                float ch = System.Math.Abs(maxY - minY); // コントロールの縦幅
                float realZ = 0;

                // The larger of normalized width and height sets the distance. Text 8 wide and 2
                // high in a 4:3 control gives cw = 6 and ch = 2, so Z = -9.6 plus cameraOz.
                if (cw > ch)
                {
                    realZ = cw;
                }
                else
                {
                    realZ = ch;
                }
                this.lensPosTgt.Z = thisPicturePosZ - realZ * 1.6f + s.cameraOz;

                this.lookatPosTgt.X = (minX + maxX) / 2;
                this.lookatPosTgt.Y = thisPicturePosY;
                this.lookatPosTgt.Z = thisPicturePosZ;

                // The final copies are taken before randomizing, as in the image and mesh setups.
                this.finalLensPosTgt = this.lensPosTgt;
                this.finalLookatPosTgt = this.lookatPosTgt;
                if (IsEffectEnable((int)CSlideElement.E2_EFFECT.E_RANDOMIZE_CAM))
                {
                    DoRandomizeCam();
                }
                // These effects move the live camera, not only the target. E_LEFT_POSITON snaps
                // the look-at X at once.
                if ((s.effect & (int)CSlideElement.E2_EFFECT.E_LEFT_POSITON) != 0)
                {
                    this.lookatPos.X = this.lookatPosTgt.X;
                }
                // E_LEFT_POSITON2 jumps the lens to the target's X and Y, 20 units on the positive
                // Z side of the look-at point, opposite the usual viewing side.
                if ((s.effect & (int)CSlideElement.E2_EFFECT.E_LEFT_POSITON2) != 0)
                {
                    this.lensPos.X = this.lensPosTgt.X;
                    this.lensPos.Y = this.lensPosTgt.Y;
                    this.lensPos.Z = this.lookatPosTgt.Z + 20;
                }
            }
        }
    }
}
