/*
 * Startup and device setup for the main presentation window: window geometry and feature flags are
 * loaded from and saved to an ini file in the executable's folder, the Direct3D device is created
 * and its resources rebuilt on every reset, and lights, fonts and a randomized camera are
 * prepared. Form1_Load drives the order: it resolves exePath, calls LoadSettings, initializes
 * DirectX, creates the slide, opens a file given on the command line or startup.txt, and then
 * restores the recorded tool windows and screen modes before the slide's own full-screen mode is
 * applied. SaveSettings reads positions back from whichever tool windows are open before writing
 * them. The many fields below are state shared with the rendering code of the same partial class.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using System.IO;		//for file reading

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;
using taldevia;

using System.Media;		//for playing sound

namespace DXPresentation {
	public partial class MainForm : System.Windows.Forms.Form {
		/// <summary>
		/// Settings store; every read or write is bracketed by beginRead/endRead or
		/// beginWrite/endWrite with exePath as the folder.
		/// </summary>
		taldeviaIni theIni = new taldeviaIni();

		//view related
		float thePageWidth = 16.0f;

		//object for random motion
		float GetRand(float min, float max) {
			// Scales NextDouble's [0,1) onto [min,max): for min 2, max 6 and a draw of 0.25 the
			// result is 4*0.25+2 = 3. Needs rand, which the constructor creates.
			return (max - min) * (float) rand.NextDouble() + min;
		}

		//ini edit
		void LoadSettings() {
			// exePath must already be set, which Form1_Load does before calling this.
			theIni.beginRead(exePath);

			// Holding Ctrl and Shift during launch ends the read before any key is read, and the
			// message tells the user that default settings will be used.
			if ( ((Control.ModifierKeys & Keys.Control) == Keys.Control) &&
				((Control.ModifierKeys & Keys.Shift) == Keys.Shift) ) {
				MessageBox.Show("Ctrl + Shift キーが起動時に押されていたので、デフォルト設定で起動します");
				theIni.endRead();
			}

			// The rectangle arguments form a 1024-wide layout: main window 800x600 at the origin,
			// the next-slide window right below it at y=600, and the jump window (y 0..400)
			// stacked above the time keeper (y 400..600), both at x=664 so their right edge is
			// 664+360 = 1024.
			theIni.readRect("mainFormRect", new Rectangle(0, 0, 800, 600), ref mainFormRect);
			theIni.readRect("mirrorFormRect", new Rectangle(152, 152, 800, 576), ref mirrorFormRect);
			theIni.readRect("timeKeeperRect", new Rectangle(664, 400, 360, 200), ref timeKeeperRect);
			theIni.readRect("nextWindowRect", new Rectangle(0, 600, 1024, 150), ref nextWindowRect);
			theIni.readRect("jumpWinRect", new Rectangle(664, 0, 360, 400), ref jumpWinRect);

			_bScreenMode = theIni.readBool("_bScreenMode", false);
			mirror_IsFullScreenMode = theIni.readBool("mirror_IsFullScreenMode", false);
			bMirrorTool = theIni.readBool("bMirrorTool", false);
			bTimeKeeper = theIni.readBool("bTimeKeeper", false);
			bNextWindow = theIni.readBool("bNextWindow", false);
			bJumpWin = theIni.readBool("bJumpWin", false);
			bAntiAlias = theIni.readBool("bAntiAlias", false);
			bSideShow = theIni.readBool("bSideShow", false);

			// The key name differs from the field: "bDisplayRemainTime" holds the time keeper's
			// to-screen checkbox state.
			bToScreenCheckBox = theIni.readBool("bDisplayRemainTime", false);

			bDisplayNextWord = theIni.readBool("bDisplayNextWord", false);

			textEditorPath = theIni.readString("textEditorPath", "notepad.exe");
			textEditorArg = theIni.readString("textEditorArg", "%F");

			// The second argument depends on the OS; this flag later decides whether light 1 is
			// enabled in SetLightNormal.
			bIntel950 = theIni.readBool("bIntel950", ConfigForm.IsVista());

			theIni.endRead();

		}
		/// <summary>
		/// For each tool window that currently exists, its stored rectangle is refreshed from the
		/// live window first; for a closed window the rectangle loaded at startup is written back
		/// unchanged, so its last known place survives.
		/// </summary>
		void SaveSettings() {
			theIni.beginWrite(exePath);

			// Form1_Load applies this location and size on the next start.
			mainFormRect = new Rectangle(this.Location, this.Size);
			theIni.writeRect("mainFormRect", mainFormRect);

			theIni.write("_bScreenMode", _bScreenMode);

			//mirrorFormとmirror_IsFullScenModeに関してだけ、ツール側で制御してある場合に限り、
			//位置やフルスクリーンフラグをツール側から拾ってくる
			if (mirrorForm != null) {
				mirrorFormRect = new Rectangle(mirrorForm.Location, mirrorForm.Size);
				// The full-screen flag is also taken from the live mirror window, overriding the
				// value loaded at startup.
				mirror_IsFullScreenMode = mirrorForm.IsFullScreenMode();
			}
			theIni.write("mirror_IsFullScreenMode", mirror_IsFullScreenMode);
			theIni.write("bMirrorTool", bMirrorTool);
			theIni.writeRect("mirrorFormRect", mirrorFormRect);

			if (timeKeeper != null) {
				timeKeeperRect = new Rectangle(timeKeeper.Location, timeKeeper.Size);
			}
			theIni.write("bTimeKeeper", bTimeKeeper);
			theIni.writeRect("timeKeeperRect", timeKeeperRect);

			if (nextWindow != null)
				nextWindowRect = new Rectangle(nextWindow.Location, nextWindow.Size);
			theIni.write("bNextWindow", bNextWindow);
			theIni.writeRect("nextWindowRect", nextWindowRect);

			if (jumpWin != null)
				jumpWinRect = new Rectangle(jumpWin.Location, jumpWin.Size);
			theIni.write("bJumpWin", bJumpWin);
			theIni.writeRect("jumpWinRect", jumpWinRect);

			theIni.write("bAntiAlias", bAntiAlias);
			theIni.write("bSideShow", bSideShow);

			// The checkbox can only be read while the time keeper window exists; otherwise the
			// loaded value is kept.
			if (timeKeeper != null)
				bToScreenCheckBox = timeKeeper.ToScreenCheckBox.Checked;
			theIni.write("bDisplayRemainTime", bToScreenCheckBox);

			theIni.write("bDisplayNextWord", bDisplayNextWord);

			theIni.write("textEditorPath", textEditorPath);
			theIni.write("textEditorArg", textEditorArg);

			theIni.write("bIntel950", bIntel950);

			theIni.endWrite();

		}

		//for rendering
        Point3Path point3Path = new Point3Path();
        /// <summary>
        /// Camera state: lensPos/lookatPos are the current eye and target, the *Tgt pair is where
        /// they head, and the final* pair is the resting position DoRandomizeCam restarts from.
        /// </summary>
        Vector3 lensPos = new Vector3(0f, 0f, -10.0f);
        Vector3 lookatPos = new Vector3(0f, 0f, 0f);
        Vector3 lensPosTgt = new Vector3(0f, 0f, -5.0f);
        Vector3 lookatPosTgt = new Vector3(0f, 0f, 0f);
        Vector3 finalLensPosTgt = new Vector3(0f, 0f, -5.0f);
        Vector3 finalLookatPosTgt = new Vector3(0f, 0f, 0f);
		Vector3 upVector = new Vector3(0.0f, 1.0f, 0.0f);

		private float lineSpacing = 1.2f;
		int masterAlpha = 255;
		Color tgtBgColor, tgtBgColor2;

		//for meshes
		string loadedFontTextureName = "";
        int oldRendPage = -1;
		string fullFrameExportFolder = "";

		string prevFontTextureName = "";
		string loadedFooterImageFileName = "";
		string loadedBgImageFileName = "";
		string nowHeaderText = "";

		int flashTimerMax = 90;
		int headerCounterMax = 110;
		int penCounterMax = 20;
		string nowHeaderFontName = "";

		int nowTexturePage = -1;
		Matrix nowPicturePos = new Matrix();
		int oldTexturePage = -1;
		Matrix oldPicturePos = new Matrix();

		string nowLoadedMeshFileName = "";

        float theScrollTheta = 0.7f;//for scrollview, the maximum slope

        double point3counterDelta = 0.003;
        Vector3 point3Vector = new Vector3(0f, 0f, 0f);
		Vector3 theMeshPos = new Vector3(0,0,0);

		ArrayList videoDisposeList = new ArrayList();
		public int skipWhenMirror = 4;

        string nextTextureName = "";

		Point nowCursorPos = new Point();

		PresentParameters presentParameters = new PresentParameters();

		ArrayList TreeButtons = new ArrayList();
		ArrayList OldTreeButtons = new ArrayList();
		int TreeButtonBlinkIndex = -1;

		string lastOpenedFileName = "";
		DateTime lastOpenedFileModified = DateTime.MinValue;
		public ArrayList TheIndexTextList = new ArrayList();
		double oldSpotLightSize = 1.0;

		private Point oldPenPoint = new Point(-1, -1);
		private Point oldCursorPoint = new Point(-1, -1);

		int AutoPlayInterval = 5;
		string theNextWord = "";
		double spotLightSize = 1.0;
		/// <summary>
		/// Initialized from a constant declared further down; constants can be used here regardless
		/// of declaration order.
		/// </summary>
		int cursorCounter = cursorCounterMax;

		bool bIntel950 = true;
		private int webPercentage = 100;

		private string nowPlayingBGMFileName = "";

		private string SideShowDirectory = "";

		DateTime CountDownDateTime = DateTime.Now;
		string CountDownText = "";

		/// <summary>
		/// Frame-count limits for the various fade and display counters.
		/// </summary>
		const int bgCounterMax = 10;
		const int footerCounterMax = 30;
		const int spotLightCounterMax = 20;
		const int pictureMeshDiv = 50;
		const int cursorCounterMax = 300;
		const int indexBgMargin = 40;
		const int MAX_BLASTS = 256;
		/// <summary>
		/// Difference between the main form height and the mirror form height; the two resize
		/// handlers add or subtract it.
		/// </summary>
		int menuHeight { get { return menuStrip1.Height; } }

		bool _bScreenMode;
		double backlightCounter;
		bool bAntiAlias;
		bool bAutoPlay;
		bool bBgmRepeat;
		bool bBgOnly;
		bool bCloseUp;
		bool bCountDown;
		bool bDisplayIndex;
		bool bDisplayNextWord;
		bool bExporting;
		bool bFullFrameExport;
		double bgBlue;
		double bgBlue2;
		int bgCounter;
		double bgGreen;
		double bgGreen2;
		int bgImageColorCounter;
		double bgRed;
		double bgRed2;
		Sprite bgSprite;
		Texture bgTexture;
		ImageInformation bgTextureInfo;
		VertexBuffer bgVertexBuffer;
		double birdCounter;
		bool bJumpWin;
		Blast[] Blasts;
		bool bLoadingImage;
		float blurCounter;
		bool bMirrorTool;
		bool bMouseMove;
		bool bNextWindow;
		bool bPause;
		bool bResizing;
		bool bSideShow;
		bool bSpotLight;
		bool bTimeKeeper;
		bool bToScreenCheckBox;
		bool bWebBrowser;
		bool bWebLoading;
		CSpline CamSpline;
		Microsoft.DirectX.Direct3D.Font CountDownFont;
		Mesh cubeMesh;
		int currentPage;
		Sprite cursorSprite;
		Texture cursorTexture;
		int cutCamCounter;
		Mesh cylinderMesh;
		Line d3dline;
		Device device;
		int dissolveAlpha;
		string exePath;
		double FadeEffectCounter;
		int flashCounter;
		int flashTimer;
		Texture fontTexture;
		int footerCounter;
		Sprite footerSprite;
		Texture footerTexture;
		ImageInformation footerTextureInfo;
		int fullFrameExportCounter;
		int gotoHops;
		int headerCounter;
		Microsoft.DirectX.Direct3D.Font headerFont;
		int indexBgHeight;
		double indexBgProgress;
		int indexBgTx;
		int indexBgX;
		double indexBlinkFact;
		Microsoft.DirectX.Direct3D.Font indexFont;
		int indexFontHeight;
		int indexFontLine;
		int indexFontWidth;
		JumpWin jumpWin;
		Rectangle jumpWinRect;
		Rectangle mainFormRect;
		ArrayList meshes;
		CSlideElement.MeshRotMode meshRotMode;
		float meshRotSpeed;
		float meshRotVal;
		bool mirror_IsFullScreenMode;
		int mirrorCounter;
		MirrorForm mirrorForm;
		Rectangle mirrorFormRect;
		Mesh montaMesh;
		MouseModes MouseMode;
		Texture nextTexture;
		ImageInformation nextTextureInfo;
		NextWindow nextWindow;
		Rectangle nextWindowRect;
		Audio nowBGMAudio;
		CSlideElement.ALIGN nowFooterAlign;
		int nowHeaderSize;
		Texture nowTexture;
		ImageInformation nowTextureInfo;
		Vector3 oldCloseupLens;
		Vector3 oldCloseupLookat;
		Texture oldTexture;
		int oldTextureAlpha;
		ImageInformation oldTextureInfo;
		Cursor orgCursor;
		double PanCamEffectCounter;
		ArrayList particles;
		Texture particleTexture_point;
		int particleTimer;
		int penCounter;
		VertexBuffer pictureVertexBuffer;
		double point3counter;
		Size prevFormSize;
		FormWindowState prevFormState;
		FormBorderStyle prevFormStyle;
		ArrayList prevMeshes;
		System.Diagnostics.Process pSideShow;
		Random rand;
		int rCamCounter;
		bool rCamSwitcher;
		public bool RequestCloseMirror;
		CSlide slide;
		Microsoft.DirectX.Direct3D.Font SmallSizeFont;
		System.Media.SoundPlayer soundPlayer;
		Mesh sphereMesh;
		int spotLightCounter;
		Sprite spotLightSprite;
		Texture spotLightTexture;
		ImageInformation spotLightTextureInfo;
		Effect theEffect;
		Mesh theMesh;
		double theta;
		TimeKeeper timeKeeper;
		Rectangle timeKeeperRect;
		int TreeButtonBlinkCounter;
		Video video;
		VideoDrawMode videoDrawMode;
		CSlideElement.VideoRepeatModes videoRepeatMode;

		public MainForm() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// MouseWheel is subscribed in code here; the random generator is created right after,
			// so GetRand and DoRandomizeCam can be used from Form1_Load onward.
			this.MouseWheel += new MouseEventHandler(MainForm_MouseWheel);

			//random engine 初期化
			rand = new System.Random();
		}


		private void Form1_Load(object sender, System.EventArgs e) {
			//check folders
			string[] cl = Environment.GetCommandLineArgs();
			string exeFullPath = null, pgPath = null;
			try {
				// GetFullPath throws on a malformed path, in which case the raw first argument is
				// used as the executable path.
				exeFullPath = Path.GetFullPath(cl[0]);
			} catch {
				exeFullPath = cl[0];
			}
			exePath = Path.GetDirectoryName(exeFullPath);
			// The working directory, not the exe folder, is where startup.txt is looked for and
			// where the export dialog starts.
			pgPath = Directory.GetCurrentDirectory();
			this.exportFolderBrowserDialog.SelectedPath = pgPath;

			// Reset before LoadSettings so that only a stored value can turn screen mode on.
			_bScreenMode = false;
			LoadSettings();		//ここで_bScreenMode が ini から読み込まれる

			//恐らくビスタじゃない
			if (bSideShow) {
				// SideShow stays enabled only when ConfigForm.IsVista reports true.
				if (!ConfigForm.IsVista()) bSideShow = false;
			}

			makeDirForSideShow();
			DoLaunchSideShow();
			bool bStartupFrag = false;

			// DXInit has already shown the DirectX error; without a device there is nothing to
			// render, so the application quits.
			if (DXInit() == false) {
				this.Close();
				Application.Exit();
				return;
			}

			//create slide
			slide = new CSlide();
			// -1 marks that no page is shown yet.
			currentPage = -1;

			//initialize
			timer_Rendering.Enabled = true;

			//for meshes
			meshes = new System.Collections.ArrayList();
			prevMeshes = new System.Collections.ArrayList();

			bgRed = bgBlue = bgGreen = 0.0;
			bgRed2 = bgBlue2 = bgGreen2 = 0.0;
			tgtBgColor = Color.Black;
			tgtBgColor2 = Color.FromArgb(10, 10, 50);

			//ファイルを開く
			if (cl.Length >= 2) {
                //パスを投げられている
				string path2;
				// An argument that GetFullPath rejects is passed to DoOpen as given rather than
				// dropped.
				path2 = null;
				try { path2 = Path.GetFullPath(cl[1]); } catch { path2 = null; }
				if (path2 != null) {
					bStartupFrag = DoOpen(path2, false);
				} else {
					// Without a command-line path, startup.txt in the working directory is opened,
					// and if that fails too the application closes below.
					bStartupFrag = DoOpen(cl[1], false);
				}
			} else {
                //パスが投げられていない
				//親フォルダに startup.txt を投げておけば、それを読み込む
				bStartupFrag = DoOpen(Path.Combine(pgPath, "startup.txt"), false);	//勝手に開く
			}

			if (bStartupFrag == false) {
				//スライドの読み込みに失敗した
				this.Close();//pictureBoxにフォーカスが与えられないため、cボタンによる終了を無効にする
				Application.Exit();
				return;
			}

			SetAutoPlayMenu();

			//カーソル初期化
			LoadCustomCursor();
			this.Cursor = orgCursor;

			// A failure to create the player is tolerated; soundPlayer is left null.
			try {
				soundPlayer = new System.Media.SoundPlayer();
			} catch {
				soundPlayer = null;
			}

			// Each tool window recorded as open is reset to closed, and its menu handler is
			// called, so the window opens through the same code as a user click.
			if (bTimeKeeper) {
				//タイマー表示
				bTimeKeeper = false;
				this.timeKeeperToolStripMenuItem_Click(this, null);
			}

			// Same pattern for the jump window.
			if (bJumpWin) {
				//ジャンプウィンドウ
				bJumpWin = false;
				this.navigateToolStripMenuItem_Click(this, null);
			}

			// Same pattern for the next-slide window.
			if (bNextWindow) {
				//ネクストウィンドウ
				bNextWindow = false;
				this.nextSlideToolStripMenuItem_Click(this, null);
			}

			this.Location = mainFormRect.Location;
			this.Size = mainFormRect.Size;

			// A slide that declares its own full-screen mode overrides the ini's screen and mirror
			// flags; SetScreenModeBesidesSlide applies the slide's mode at the end.
			if (slide.getFullScreenModes() != CSlide.FullScreenModes.OFF) {
				_bScreenMode = false;
				this.bMirrorTool = false;
			}

			if (_bScreenMode) {
				//フルスクリーンに移行
				_bScreenMode = false;
				// Same clear-then-switch pattern as the tool windows, so DoSwitchFullScreen starts
				// from windowed state.
				DoSwitchFullScreen();
			}

			//ここで、さいごに記録された状態に移行する
			//必ず、_bScreenMode で簡易スクリーン状態復旧を行なった後に入れる
			if (bMirrorTool == true) {
				// Per the comment above, this must run after the full-screen restore; the main
				// form size is applied again once the mirror handler has run.
				bMirrorTool = false;
				this.secondDisplayToolStripMenuItem_Click(this, null);
				this.Size = mainFormRect.Size;
			}

			// Baseline client size for later size comparisons.
			this.prevFormSize = this.ClientSize;

			SetScreenModeBesidesSlide();
		}

		/// <summary>
		/// Each menu handler call is guarded by the current bMirrorTool or _bScreenMode value, so
		/// it only runs when the state differs from the one wanted. AUTO enables the mirror when a
		/// secondary display is found, and otherwise turns the mirror off and goes full screen on
		/// the primary display; MIRROR and PRIMARY force one of those two outcomes.
		/// </summary>
		private void SetScreenModeBesidesSlide() {
			//Slide にもっている FullScreenMode 情報を読み込んで、その条件でウィンドウを構成する
			if (slide == null) return;
			switch (slide.getFullScreenModes()) {
				case CSlide.FullScreenModes.AUTO:
					System.Drawing.Rectangle r;
					r = new Rectangle();
					if (nyklib.GetSecondaryDisplayInfo(ref r)) {
						if (this.bMirrorTool == false) {
							this.secondDisplayToolStripMenuItem_Click(this, null);
						}
					} else {
						if (this.bMirrorTool == true) {
							this.secondDisplayToolStripMenuItem_Click(this, null);
						}
						if (this._bScreenMode == false) {
							DoSwitchFullScreen();
						}
					}

					break;
				case CSlide.FullScreenModes.MIRROR:
					if (this.bMirrorTool == false) {
						this.secondDisplayToolStripMenuItem_Click(this, null);
					}
					break;
				case CSlide.FullScreenModes.PRIMARY:
					if (this.bMirrorTool == true) {
						this.secondDisplayToolStripMenuItem_Click(this, null);
					}
					if (this._bScreenMode == false) {
						DoSwitchFullScreen();
					}
					break;
				case CSlide.FullScreenModes.OFF:
					//何もしない
					break;
			}
		}


		/// <summary>
		/// When the main window is minimized, the tool windows that are both flagged and created
		/// are hidden, and they are shown again on restore or maximize.
		/// </summary>
		private void MainForm_LocationChanged(object sender, System.EventArgs e) {
			switch (this.WindowState) {
				case FormWindowState.Minimized:
					if (bNextWindow && nextWindow != null) nextWindow.Hide();
					if (bTimeKeeper && timeKeeper != null) timeKeeper.Hide();
					if (bJumpWin && jumpWin != null) jumpWin.Hide();
					break;
				case FormWindowState.Normal:
				case FormWindowState.Maximized:
					if (bNextWindow && nextWindow != null) nextWindow.Show();
					if (bTimeKeeper && timeKeeper != null) timeKeeper.Show();
					if (bJumpWin && jumpWin != null) jumpWin.Show();
					break;
			}
		}
		private void MainForm_ResizeBegin(object sender, System.EventArgs e) {}
		private void Form1_Resize(object sender, System.EventArgs e) {
			MainForm_ResizeEnd(null, null);
		}
		private void MainForm_ResizeEnd(object sender, System.EventArgs e) {
			// Rendering is paused while minimized or invisible.
			this.bPause = WindowState == FormWindowState.Minimized || this.Visible == false;
			if ((this.bMirrorTool == true) && (this.mirrorForm != null)) {
				if (bPause) {
					mirrorForm.Hide();
				} else {
					// The mirror is sized to the main window minus the menu strip: with an 800x600
					// main window and a 24-pixel menu it becomes 800x576.
					mirrorForm.Size = new System.Drawing.Size(Size.Width, Size.Height - menuHeight);
					mirrorForm.Show();
				}
			}
			bResizing = false;
		}

		private void mirrorForm_ResizeBegin(object sender, System.EventArgs e) {}
		private void mirrorForm_Resize(object sender, System.EventArgs e) {
			mirrorForm_ResizeEnd(null, null);
		}
		private void mirrorForm_ResizeEnd(object sender, System.EventArgs e) {
			// Inverse of the main form's rule (mirror height plus menu height), so resizing either
			// window keeps both in step.
			this.Size = new System.Drawing.Size(mirrorForm.Size.Width, mirrorForm.Size.Height + menuHeight);
		}


		private void CreateCountDownFont() {
			// Previous fonts are disposed because this runs again on every device reset.
			if (this.CountDownFont != null) this.CountDownFont.Dispose();
			if (this.SmallSizeFont != null) this.SmallSizeFont.Dispose();
			FontDescription fd = new FontDescription();
			fd.Height = 255;
			fd.Weight = FontWeight.Heavy;
			fd.FaceName = "Arial Narrow";
			this.CountDownFont = new Microsoft.DirectX.Direct3D.Font(this.device, fd);

			// The same description object is reused, so each field that differs for the small font
			// is set again.
			fd.Height = 12;
			fd.Weight = FontWeight.Normal;
			fd.FaceName = "Tahoma";
			this.SmallSizeFont = new Microsoft.DirectX.Direct3D.Font(this.device, fd);
		}

		private void CreateHeaderFont(string fontName, int size) {
			//Create Font for Header to be drawn on the screen
			//requested size and fontname are given by slide file

			Microsoft.DirectX.Direct3D.FontDescription fd;

			// The font is rebuilt only if none exists or the requested size or face differs from
			// nowHeaderSize / nowHeaderFontName.
			bool bRebuildFlag = false;
			if (headerFont == null) {
				bRebuildFlag = true;
			} else {
				if ((this.nowHeaderSize != size) || (this.nowHeaderFontName != fontName)) {
					bRebuildFlag = true;
				}
			}
			if (!bRebuildFlag) return;

			fd = new Microsoft.DirectX.Direct3D.FontDescription();
			fd.Height = size;
			fd.FaceName = fontName;
			fd.Weight = Microsoft.DirectX.Direct3D.FontWeight.Normal;

			// The character set comes from the current language setting, so that header text in
			// that language can be drawn.
			fd.CharSet = taldeviaLanguage.GetDXCharacterSet();

			if (headerFont != null) headerFont.Dispose();
			headerFont = new Microsoft.DirectX.Direct3D.Font(this.device, fd);
		}

		private bool DXInit() {
			try {
				// The reset handler is called directly because CreateDirect3D attaches it only
				// after the device exists, so the initial meshes, lights, fonts and textures are
				// built here. Only DirectXException is caught and turned into a false result.
				this.CreateDirect3D();
				device_DeviceReset(this, null);		//これ呼んだ後に、即時にヴィーディオをロードできないといけない
				this.bPause = false;
			} catch (DirectXException e) {
				MessageBox.Show(e.Message, "DIRECTX ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		private void device_DeviceReset(object sender, System.EventArgs e) {
			//Renewal Device
			device_DeviceReset_local(this, null);
		}

		/// <summary>
		/// Rebuilds everything tied to the device, both on the first call from DXInit and after
		/// each device reset: meshes, lights, cull mode, fonts, the line object, texture stage
		/// state, auxiliary textures and point sprite settings.
		/// </summary>
		private void device_DeviceReset_local(object sender, System.EventArgs e) {

			//to create mesh
			MakeCubeMesh();
			MakePictureMesh();
			MakeMontaMesh();
			MakeCylinderMesh();
			MakeSphereMesh();
			SetLight();

			//cull mode
			device.RenderState.CullMode = Cull.Clockwise;

			//to clear buffered image
			if (nowTexture != null) nowTexture.Dispose();
			// The cached page texture is dropped, which the comment above ties to clearing the
			// buffered image.
			nowTexture = null;

			//for Fonts
			this.CreateCountDownFont();
			if (d3dline != null) d3dline.Dispose();
			d3dline = new Line(device);

			//for texture reload
			device.TextureState[0].ColorOperation = TextureOperation.Modulate;
			// Stage 0 multiplies both the texture's colour and its alpha with the stage's second
			// argument, which for stage 0 defaults to the diffuse vertex colour.
			device.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
			device.TextureState[0].AlphaOperation = TextureOperation.Modulate;
			device.SamplerState[0].MagFilter = TextureFilter.Linear;
			device.SamplerState[0].MinFilter = TextureFilter.Linear;
			this.LoadParticleTexture();
			this.LoadSpotLightTexture();
			this.LoadCursorTexture();

			if (fontTexture != null) fontTexture.Dispose();
			// The name is emptied together with the texture, so the cached name no longer refers
			// to a loaded font texture.
			fontTexture = null;
			loadedFontTextureName = "";

			//for point texture
			this.device.RenderState.PointSpriteEnable = true;
			// With scale factors A=0, B=0, C=1, Direct3D's point size formula reduces to
			// size/distance, so sprites shrink in proportion to distance from the camera.
			this.device.RenderState.PointScaleEnable = true;
			this.device.RenderState.PointSize = 0.5f;
			this.device.RenderState.PointScaleA = 0f;
			this.device.RenderState.PointScaleB = 0f;
			this.device.RenderState.PointScaleC = 1f;

			//resume video rendering
			if ((this.videoDrawMode == VideoDrawMode.TOTEXTURE) &&
				(video != null)) {
				// A video drawn to a texture is stopped and bound to the current device again.
				video.Stop();
				video.RenderToTexture(this.device);
			}
		}

		private void SetPresentParams() {
			presentParameters.Windowed = true;
			presentParameters.DeviceWindowHandle = pictureBox.Handle;
			// In windowed mode Unknown means the back buffer uses the current desktop format;
			// multisampling requires the Discard swap effect set next.
			presentParameters.BackBufferFormat = Format.Unknown;
			presentParameters.SwapEffect = SwapEffect.Discard;
			presentParameters.BackBufferCount = 0;
			presentParameters.EnableAutoDepthStencil = true;
			presentParameters.AutoDepthStencilFormat = DepthFormat.D16;
			// 4x antialiasing only when enabled in settings; CreateDirect3D may drop it if the
			// device cannot be created with it.
			presentParameters.MultiSample = bAntiAlias ? MultiSampleType.FourSamples : MultiSampleType.None;
			presentParameters.MultiSampleQuality = 0;
			presentParameters.FullScreenRefreshRateInHz = 0;
			presentParameters.PresentationInterval = PresentInterval.Default;
		}

		private void CreateDirect3D() {
			SetPresentParams();
			// Tries hardware vertex processing, then software vertex processing, then software
			// without multisampling, and finally the reference rasterizer; a failure of the last
			// attempt propagates to DXInit.
			try {
				//hardware vertex processing
				this.device = new Device(0, DeviceType.Hardware, pictureBox, CreateFlags.HardwareVertexProcessing, presentParameters);
			} catch (DirectXException) {
				try {
					//software vertex processing
					this.device = new Device(0, DeviceType.Hardware, pictureBox, CreateFlags.SoftwareVertexProcessing, presentParameters);
				} catch (DirectXException) {
					//without antialias
					presentParameters.MultiSample = MultiSampleType.None;
					try {
						this.device = new Device(0, DeviceType.Hardware, pictureBox, CreateFlags.SoftwareVertexProcessing, presentParameters);
					} catch (DirectXException) {
						//reference rasterizer
						this.device = new Device(0, DeviceType.Reference, pictureBox, CreateFlags.SoftwareVertexProcessing, presentParameters);
					}
				}
			}
			// Later device resets rebuild resources through device_DeviceReset.
			device.DeviceReset += new System.EventHandler(device_DeviceReset);
		}

		private void SetLightNormal() {
			device.Lights[0].Type = LightType.Directional;
			device.Lights[0].Range = 30f;
			device.Lights[0].Direction = new Vector3(1f, 0f, 2f);
			device.Lights[0].Diffuse = Color.White;
			device.Lights[0].Ambient = Color.FromArgb(255, 128, 128, 128);
			device.Lights[0].Specular = Color.White;
			device.Lights[0].Enabled = true;
			device.Lights[0].Update();

			// Light 1 keeps whatever type and colours it last had; here only its enabled state is
			// changed.
			device.Lights[1].Enabled = false;
			device.Lights[1].Update();
			if (bIntel950) {
				device.Lights[1].Enabled = true;
			}
		}

		private void SetLightSpotLight() {
			device.Lights[0].Type = LightType.Directional;
			device.Lights[0].Range = 30f;
			device.Lights[0].Direction = new Vector3(0f, 0f, 1f);
			device.Lights[0].Diffuse = Color.FromArgb(255, 80, 80, 80);
			device.Lights[0].Ambient = Color.Black;
			device.Lights[0].Specular = Color.Black;
			device.Lights[0].Enabled = true;
			device.Lights[0].Update();

			device.Lights[1].Type = LightType.Spot;
			device.Lights[1].Diffuse = Color.White;
			device.Lights[1].Ambient = Color.FromArgb(255, 128, 128, 128);
			device.Lights[1].Specular = Color.White;
			device.Lights[1].Enabled = true;
			// Constant attenuation of 1 with no linear or squared terms means the spot light does
			// not dim with distance within its 10000 range.
			device.Lights[1].Attenuation0 = 1f;
			device.Lights[1].Attenuation1 = 0f;
			device.Lights[1].Attenuation2 = 0f;
			device.Lights[1].Range = 10000f;
			device.Lights[1].Falloff = 1f;
			device.Lights[1].Update();
		}

		private void SetLight() {
			if (bSpotLight) {
				SetLightSpotLight();
			} else {
				SetLightNormal();
			}
		}

		private bool IsEffectEnable(int effectBitShift) {
			if (slide == null) return false;
			int effects = slide.GetSlideEffect(currentPage);
			// Tests one bit of the page's effect mask: for a mask of 5 (binary 101), shift 2 gives
			// 4&5 = 4 (enabled) and shift 1 gives 0 (disabled). Uses currentPage; the overload
			// below takes an explicit page.
			return (effects & (1 << effectBitShift)) != 0;
		}

		private bool IsEffectEnable(int page, int effectBitShift) {
			if (slide == null) return false;
			int effects = slide.GetSlideEffect(page);
			return (effects & (1 << effectBitShift)) != 0;
		}

		private void SetupDeviceDependedWithSlide() {
			if (this.slide == null) return;
			if (this.slide.HasFxEffect()) {
				string fxFileName = "_effect_shader.fx";
				// The shader file name is relative, so it is looked up in the current working
				// directory; when the slide has no effect, or the file is missing, theEffect is
				// null.
				if (File.Exists(fxFileName)) {
					string errString;
					theEffect = Effect.FromFile(device, fxFileName, null, ShaderFlags.None, null, out errString);
					if (theEffect == null) {
						System.Windows.Forms.MessageBox.Show(errString);
					} else {
						theEffect.Technique = "Phong";
					}
				} else {
					theEffect = null;
					System.Windows.Forms.MessageBox.Show(fxFileName + " load error");
				}
			} else {
				theEffect = null;
			}
		}

        private void DoRandomizeCam() {
            this.rCamSwitcher = !this.rCamSwitcher;
            this.lensPos = this.lensPosTgt = this.finalLensPosTgt;
            this.lookatPos = this.lookatPosTgt = this.finalLookatPosTgt;
            //ビジュアル要素に合わせて、初期位置を変動させるとよいかも
            double lensXDist = this.thePageWidth * 0.7;//画面領域に収まるかどうかを考慮に入れている
            // lensXDist is 70% of the page width: with a width of 16 it is 11.2, so the X offsets
            // below fall in [-5.6, 5.6).
            double lensYDist = 2.0;
            double lensZDist = 0.3;

            this.lensPosTgt.X += (float)(lensXDist * (this.rand.NextDouble() - 0.5));
            this.lensPosTgt.Y += (float)(lensYDist * (this.rand.NextDouble() - 0.5));
            // Z is replaced rather than offset: -0.3*(r+1) with r in [0,1) puts the lens between
            // -0.6 (exclusive) and -0.3, much closer than the -5 resting distance.
            this.lensPosTgt.Z = (float)(-lensZDist * (this.rand.NextDouble()+1.0));
            this.lensPos.X += (float)(lensXDist * (this.rand.NextDouble() - 0.5));
            this.lensPos.Y += (float)(lensYDist * (this.rand.NextDouble() - 0.5));
            this.lensPos.Z = (float)(-lensZDist * (this.rand.NextDouble() + 1.0));

            //横移動を強めながらランダム発火
            if (rCamSwitcher == true) {
                // rCamSwitcher flips on every call, so successive calls shift the look-at target
                // right and then left, by up to half of lensXDist (5.6 for a 16-wide page).
                this.lookatPosTgt.X += (float)(0.5*lensXDist * (this.rand.NextDouble()));
            } else {
                this.lookatPosTgt.X -= (float)(0.5 * lensXDist * (this.rand.NextDouble()));
            }
            this.lookatPos.X += (float)(lensXDist * (this.rand.NextDouble() - 0.5));

            double upSlope = 0.7;//0..1//高くなればなるほど垂直方向へのパニングが強くなる
            // X and Z tilt fall in [0,0.7) and Y in [0.3,1.0) before normalizing, so the up vector
            // always keeps a positive upward component.
            this.upVector.X = (float) (this.rand.NextDouble() *upSlope);
            this.upVector.Y = (float) (this.rand.NextDouble() * upSlope + 1.0-upSlope);
            this.upVector.Z = (float) (this.rand.NextDouble() * upSlope);
            this.upVector.Normalize();

            // Next's upper bound is exclusive, so the counter gets a value from 30 to 179.
            this.rCamCounter = this.rand.Next(30, 180);
        }
	}
}
