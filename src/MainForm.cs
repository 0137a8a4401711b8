/*
 * Partial MainForm code that runs the embedded web browser's toolbar, zoom and mirrored capture,
 * background music, slide export to PNG files, the side-show preview bitmap, the intermission
 * countdown screen and launching an external text editor. Nested helper classes hold animation
 * state: FMesh, TreeButton and IndexElement move position, rotation or scale a fraction of the way
 * toward target values on each Drive call once a wait counter runs out, and Point3Path
 * interpolates along a list of colored points. Form fields tie the handlers together: currentPage
 * with SetPage drives paging and export, nowBGMAudio with nowPlayingBGMFileName and bBgmRepeat
 * tracks music, bMirrorTool with mirrorForm gates mirroring, and bCountDown with CountDownDateTime
 * controls the countdown. Export stops timer_Rendering, snaps background colors, camera and tree
 * buttons to their targets, renders the page or waits for the web page to load, captures
 * theContainer, and restarts the timer afterwards.
 */
namespace DXPresentation {
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Collections;
	using System.Windows.Forms;
	using System.IO;
	using System.Threading;
	using System.Diagnostics;

	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;

	using Microsoft.DirectX.AudioVideoPlayback;
	using Font = System.Drawing.Font;

	public partial class MainForm : System.Windows.Forms.Form {
		private void webToolStripButtonUpdate_Click(object sender, System.EventArgs e) {
			webBrowser.Refresh();
		}

		/// <summary>
		/// Resolves the combo box text into a navigation target. Empty text opens the current
		/// working directory. Text with no backslash, slash, colon or dot is treated as a search
		/// term and appended to a search URL, so "hello" becomes a search while "example.com" or
		/// "C:\docs" is navigated to as typed.
		/// </summary>
		private void webToolStripButtonGo_Click(object sender, System.EventArgs e) {
			string tgtText = webToolStripComboBoxURI.Text.Trim();

			if(tgtText == "") {
				tgtText = System.Environment.CurrentDirectory;
			} else if (tgtText.IndexOf('\\') == -1 && tgtText.IndexOf('/') == -1 && tgtText.IndexOf(':') == -1 && tgtText.IndexOf('.') == -1) {

				
				// Holding Shift while going picks the alternative search URL. Without Shift, the
				// plain search URL is used.
				if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
					tgtText = "http://www.google.co.jp/search?hl=ja&btnI=I&q=" + tgtText;
				} else {
					tgtText = "http://www.google.co.jp/search?hl=ja&lr=lang_ja&q=" + tgtText;
				}
				
				
			}
			webBrowser.Navigate(tgtText);
		}

		/// <summary>
		/// Enter is marked handled so the combo box does no further processing of the key. The
		/// navigation then runs, and the typed text is inserted at the top of the drop-down list.
		/// The same text is inserted again on every Enter, so repeated entries pile up in the list.
		/// </summary>
		private void webToolStripComboBoxURI_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			if(e.KeyChar == '\r') {
				e.Handled = true;
				webToolStripButtonGo_Click(this, null);
				webToolStripComboBoxURI.Items.Insert(0, webToolStripComboBoxURI.Text);

			}
		}

		private void webToolStrip_MouseEnter(object sender, System.EventArgs e) {
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Stores the percentage and converts it to a scale factor, so 125 becomes 1.25. The factor
		/// is then applied by navigating the browser to a javascript: URL that sets the page body's
		/// zoom style. The page itself is not reloaded; only its zoom changes.
		/// </summary>
		void webPercentageUpdate(int p) {
			this.webPercentage = p;
			double a = p;
			a = a / 100;
			string javascript_text = "javascript:(function(){document.body.style.zoom=" + a.ToString() + ";eval();})()";
			webBrowser.Navigate(javascript_text);
		}

		private void web50ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(50);
		}

		private void web75ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(75);
		}

		private void web100ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(100);
		}

		private void web125ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(125);
		}

		private void web150ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(150);
		}

		private void web175ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(175);
		}

		private void web200ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(200);
		}

		private void web400ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(400);
		}

		private void web25ToolStripMenuItem_Click(object sender, System.EventArgs e) {
			webPercentageUpdate(25);
		}

		private void webToolStripSplitButton_ButtonClick(object sender, System.EventArgs e) {
			webPercentageUpdate(100);
		}

		/// <summary>
		/// The timer is stopped on entry and started again only at the end, so the next tick is
		/// counted from after the capture finishes. The early returns for a disabled mirror tool or
		/// a non-web slide leave the timer stopped, and mirroring stays off until something starts
		/// timer_webMirror again.
		/// </summary>
		private void DoMirroringWeb() {
			timer_webMirror.Stop();
			if(!bMirrorTool) {
				return;
			}
			if(!bWebBrowser) {
				return;
			}

			// The form is raised before the window capture so theContainer is in front while its
			// image is grabbed. The bitmap is then handed to the mirror form, which is switched to
			// web mode and told to redraw.
			this.BringToFront();

			System.Drawing.Bitmap bmp;
			bmp = taldevia.nyklib.CaptureWindow(theContainer.Handle);
			if(mirrorForm != null) {
				mirrorForm.WebOn();
				mirrorForm.SetWebBitMap(bmp);
				mirrorForm.WebUpdate();
			}
			timer_webMirror.Start();
		}

		private void timer_webMirror_Tick(object sender, System.EventArgs e) {
			DoMirroringWeb();
		}

		private void fullscreenoffToolStripMenuItem_Click(object sender, System.EventArgs e) {
			DoSwitchFullScreen();
		}

		private void webBrowser_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e) {
		}

		/// <summary>
		/// Animation state for one mesh, usually a text glyph. Current position and rotation (x, y,
		/// z, rx, ry, rz) chase targets (tx..tz, t_rx..t_rz) through one of the Drive methods,
		/// called once per frame. While hidden is set, every Drive method does nothing. While
		/// appearCounter is positive, each call only counts it down, which delays the start of the
		/// motion.
		/// </summary>
		private class FMesh {
			public Mesh mesh;
			public float width;
			public float height;
			public float incx;
			public Color col;
			public float x;
			public float y;
			public float z;

			public float tx;
			public float ty;
			public float tz;
			public float rx;
			public float ry;
			public float rz;
			public float t_rx;
			public float t_ry;
			public float t_rz;
			public float vx;
			public float vy;
			public float vz;
			public float otx;
			public float otz;
			public string moji;
			public int mojiAlpha;
			public int montaIndex;
			public bool montaEnable;
			public int wordIndex;
			private System.Random rand;
			public int mojiAlphaDelta;
			public bool hidden;
			public int hideIndex;
			public int appearCounter;
			/// <summary>
			/// Builds a new FMesh with the mesh cloned onto device_in and every public field
			/// copied. The Random is not copied; the new object's constructor creates its own.
			/// </summary>
			public FMesh deepCopy(Microsoft.DirectX.Direct3D.Device device_in) {
				FMesh ret = new FMesh();
				ret.mesh = mesh.Clone(mesh.Options.Value, mesh.VertexFormat, device_in);
				ret.width = width;
				ret.height = height;
				ret.incx = incx;
				ret.col = col;
				ret.x = x;
				ret.y = y;
				ret.z = z;
				ret.tx = tx;
				ret.ty = ty;
				ret.tz = tz;
				ret.otx = otx;
				ret.otz = otz;
				ret.rx = rx;
				ret.ry = ry;
				ret.rz = rz;
				ret.t_rx = t_rx;
				ret.t_ry = t_ry;
				ret.t_rz = t_rz;
				ret.vx = vx;
				ret.vy = vy;
				ret.vz = vz;
				ret.moji = string.Copy(moji);
				ret.mojiAlpha = mojiAlpha;
				ret.montaIndex = montaIndex;
				ret.montaEnable = montaEnable;
				ret.wordIndex = wordIndex;
				ret.mojiAlphaDelta = mojiAlphaDelta;
				ret.hidden = hidden;
				ret.hideIndex = hideIndex;
				ret.appearCounter = appearCounter;

				return ret;
			}
			/// <summary>
			/// Starts at the origin with no rotation, white color, unit width, height and incx,
			/// alpha 0, and -1 for montaIndex and hideIndex.
			/// </summary>
			public FMesh() {
				x = y = z = 0;
				tx = ty = tz = 0;
				otx = 0;
				otz = 0;
				rx = ry = rz = 0;
				vx = vy = vz = 0;
				t_rx = t_ry = t_rz = 0;
				mojiAlpha = 0;
				wordIndex = 0;
				appearCounter = 0;
				col = System.Drawing.Color.White;
				height = width = incx = 1;
				mesh = null;
				moji = null;
				montaIndex = -1;
				montaEnable = false;
				rand = new Random();
				mojiAlphaDelta = 1;
				hidden = false;
				hideIndex = -1;
			}
			/// <summary>
			/// Exponential easing: each call moves every value 0.1*speedMag of the remaining
			/// distance. With speedMag 1, x = 0 and tx = 10, x goes 1, 1.9, 2.71, and so on,
			/// approaching 10 without overshooting while coef stays below 1.
			/// </summary>
			public void Drive(float speedMag) {
				if (hidden) {
					return;
				}
				if (appearCounter > 0) {
					appearCounter--;
					return;
				}
				float coef = 0.1f * speedMag;
				x += (tx - x) * coef;
				y += (ty - y) * coef;
				z += (tz - z) * coef;
				rx += (t_rx - rx) * coef;
				ry += (t_ry - ry) * coef;
				rz += (t_rz - rz) * coef;
			}
			/// <summary>
			/// x is pinned to centerx + otx each call instead of easing, and z eases toward camz +
			/// otz. This keeps the mesh at a fixed offset from a moving center and camera depth,
			/// while y and rotation ease as in Drive.
			/// </summary>
			public void DriveStay(float speedMag, float centerx, float camz) {
				if (hidden) {
					return;
				}
				if (appearCounter > 0) {
					appearCounter--;
					return;
				}
				float coef = 0.1f * speedMag;
				x = centerx + otx;
				y += (ty - y) * coef;
				z += ((camz + otz) - z) * coef;
				rx += (t_rx - rx) * (coef);
				ry += (t_ry - ry) * (coef);
				rz += (t_rz - rz) * (coef);
			}
			/// <summary>
			/// x and y ease very slowly (0.003 per unit of speedMag) while z eases at 0.1. Rotation
			/// eases at a fixed 0.2 that ignores speedMag. Alpha drops by mojiAlphaDelta on each
			/// call and is clamped at 0, so a glyph at alpha 255 with delta 1 fades out over 255
			/// calls.
			/// </summary>
			public void DriveRandomWords(float speedMag) {
				if (hidden) {
					return;
				}
				if (appearCounter > 0) {
					appearCounter--;
					return;
				}
				x += (tx - x) * 0.003f * speedMag;
				y += (ty - y) * 0.003f * speedMag;
				z += (tz - z) * 0.1f * speedMag;
				rx += (t_rx - rx) * 0.2f;
				ry += (t_ry - ry) * 0.2f;
				rz += (t_rz - rz) * 0.2f;

				mojiAlpha -= mojiAlphaDelta;
				if (mojiAlpha < 0) {
					mojiAlpha = 0;
				}
			}
			/// <summary>
			/// Within 0.5 units of the target, the position snaps onto it and only rotation keeps
			/// easing. Farther away, an acceleration of length 0.005 along the unit direction to
			/// the target is added to a velocity that is never damped. A 0.04*speedMag easing step
			/// is then applied on top. For example, at distance 10 along x, vx grows by 0.005 per
			/// call.
			/// </summary>
			public void DriveTrick1(float speedMag) {
				if (hidden) {
					return;
				}
				if (appearCounter > 0) {
					appearCounter--;
					return;
				}

				float dx = tx - x;
				float dy = ty - y;
				float dz = tz - z;
				float norm_d = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
				if (Math.Abs(norm_d) < 0.5f) {
					x = tx;
					y = ty;
					z = tz;
					rx += (t_rx - rx) * 0.1f;
					ry += (t_ry - ry) * 0.1f;
					rz += (t_rz - rz) * 0.1f;
				} else {
					float scaler = 1.0f / norm_d;
					scaler *= 0.005f;
					vx += dx * scaler;
					vy += dy * scaler;
					vz += dz * scaler;
					x += vx;
					y += vy;
					z += vz;
					x += (tx - x) * 0.04f * speedMag;
					y += (ty - y) * 0.04f * speedMag;
					z += (tz - z) * 0.04f * speedMag;
					rx += (t_rx - rx) * 0.01f;
					ry += (t_ry - ry) * 0.01f;
					rz += (t_rz - rz) * 0.01f;
				}
			}
		}

		private static Control mirrorFormForVideo = new Control();

		/// <summary>
		/// Holds a page and a direction, both defaulting to -1.
		/// </summary>
		private class fileLoadArg {
			public int page;
			public int dir;
			public fileLoadArg() {
				this.page = -1;
				dir = -1;
			}
		}
		public static string textEditorPath = "notepad.exe";
		/// <summary>
		/// Argument template for the external editor. launchEditorToolStripMenuItem_Click replaces
		/// %F with the last opened file name and %L with the slide's line number.
		/// </summary>
		public static string textEditorArg = "%F";
		/// <summary>
		/// Animated button state with its own list of meshes, a bounding box and a page index.
		/// Drive eases the button from its starting state toward its targets, and DriveEnd jumps
		/// straight to the final state.
		/// </summary>
		private class TreeButton {
			public ArrayList meshArrayList;
			public float minx;
			public float maxx;
			public float miny;
			public float maxy;
			public int pageIndex;
			public Vector3 pos, posTgt;
			public Vector3 rot, rotTgt;
			public Color color;
			public float scale, tgtScale;
			public int alpha;
			public int tgtAlpha;
			public int waitTime;
			public bool renderingWhileWait;
			public int childNumber;
			public TreeButton() {
				meshArrayList = new ArrayList();
				this.minx = maxx = miny = maxy = 0;
				pageIndex = -1;
				pos.X = pos.Y = pos.Z = 0;
				color = System.Drawing.Color.Green;
				scale = 0.5f;
				tgtScale = 1.0f;
				posTgt.X = posTgt.Y = posTgt.Z = 0;
				alpha = 0;
				tgtAlpha = 255;
				waitTime = 0;
				renderingWhileWait = false;
				childNumber = 0;
				// The button starts a quarter turn about X at half scale and fully transparent,
				// then eases to no rotation, full scale and alpha 255.
				rot.X = (float)Math.PI / 2;
				rot.Y = rot.Z = 0;
				rotTgt.X = rotTgt.Y = rotTgt.Z = 0;
			}
			/// <summary>
			/// After waitTime calls have passed, each axis eases at its own rate: X at 0.3, Y at
			/// 0.16, Z at 0.05, so the button settles sideways first and in depth last. Alpha moves
			/// in fixed steps, 15 down or 5 up, and is clamped to 0..255. From 0 to 255 it takes 51
			/// calls, and from 255 to 0 it takes 17.
			/// </summary>
			public void Drive() {
				if (waitTime > 0) {
					waitTime--;
					return;
				}
				pos.X += (posTgt.X - pos.X) * 0.3f;
				pos.Y += (posTgt.Y - pos.Y) * 0.16f;
				pos.Z += (posTgt.Z - pos.Z) * 0.05f;

				rot.X += (rotTgt.X - rot.X) * 0.05f;
				rot.Y += (rotTgt.Y - rot.Y) * 0.05f;
				rot.Z += (rotTgt.Z - rot.Z) * 0.05f;

				scale += (tgtScale - scale) * 0.05f;

				if (alpha != tgtAlpha) {
					if (alpha > tgtAlpha) {
						alpha -= 15;
					} else if (alpha < tgtAlpha) {
						alpha += 5;
					}
				}
				if (alpha < 0) {
					alpha = 0;
				} else if (alpha > 255) {
					alpha = 255;
				}
			}
			/// <summary>
			/// Sets every animated value to its target and alpha to 255 at once, and clears the
			/// wait. DoExport calls this so a captured frame shows the finished layout.
			/// </summary>
			public void DriveEnd() {
				waitTime = 0;
				pos = posTgt;
				rot = rotTgt;
				scale = tgtScale;
				alpha = 255;
				renderingWhileWait = true;
			}
		}

		public class Point3Path {
			private struct Ele {
				public Vector3 pos;
				public System.Drawing.Color col;
			}
			/// <summary>
			/// Holds boxed Ele structs; GetPoint casts each one back to Ele when reading it.
			/// </summary>
			private System.Collections.ArrayList Points;
			public Point3Path() {
				Points = new System.Collections.ArrayList();
			}

			public void Clear() {
				Points.Clear();
			}

			/// <summary>
			/// Reverses ten random sub-ranges of the list. start is drawn from [0, Count-3), or is
			/// 0 when there are three points or fewer. len is drawn below Count-start, so each
			/// reversed range stays inside the list. With 10 points, start is 0..6, and a len of 0
			/// or 1 leaves the order unchanged.
			/// </summary>
			public void Shuffle() {
				Random ra = new Random();


				for (int i = 0; i < 10; i++) {
					int start = ra.Next(Math.Max(Points.Count - 3, 0));
					if (start < 0) {
						start = 0;
					}
					int len = Points.Count - start;
					if (len > 0) {
						len = ra.Next(len);
						Points.Reverse(start, len);
					}
				}
			}
			public void AddPoint(Vector3 v, Color c)
			{
				Ele e;
				e.pos = v;
				e.col = c;
				Points.Add(e);
			}
			public int GetPointCount() {
				return Points.Count;
			}
			/// <summary>
			/// val runs from 0 to 1 along the whole path. tVal = (Count-1)*val selects segment p
			/// and the fraction within it. With 5 points and val 0.6, tVal is 2.4, so the result
			/// lies 40% of the way from point 2 to point 3. col is set to the color of point 2, and
			/// vel to the segment direction scaled to length 0.00001. At val &gt;= 1 the last point
			/// is returned and col and vel are left unchanged.
			/// </summary>
			public Vector3 GetPoint(
				double val,
				ref System.Drawing.Color col,
				ref Vector3 vel) {
				if (Points.Count == 0) {
					return new Vector3(0, 0, 0);
				}
				double tVal = (Points.Count - 1) * val;
				if (tVal > Points.Count - 1) {
					tVal = Points.Count - 1;
				}
				int p = (int)tVal;
				if (p >= Points.Count - 1) {
					return ((Ele)Points[Points.Count - 1]).pos;
				}
				double borderVal = tVal - p;
				Vector3 v1;
				Vector3 v2;
				v1 = ((Ele)Points[p]).pos;
				v2 = ((Ele)Points[p + 1]).pos;
				col = ((Ele)Points[p]).col;
				vel = v2 - v1;
				vel.Normalize();
				vel *= 0.00001f;
				return Vector3.Lerp(v1, v2, (float)borderVal);
			}
		}

		/// <summary>
		/// Calling again with the file that is already playing only updates the repeat flag and
		/// returns true. The first successful call creates the Audio object, which starts playing,
		/// and attaches the Ending handler once. Later calls reuse that object through Open. On any
		/// load failure the stored file name is cleared and false is returned.
		/// </summary>
		private bool PlayBGM(string fileName, bool repeat) {
			bBgmRepeat = repeat;
			if (fileName == nowPlayingBGMFileName) {
				//同ファイルなので、何もせず終了
				return true;
			}
			if (nowBGMAudio == null) {
				try {
					nowBGMAudio = new Audio(fileName, true);
				} catch {
					nowPlayingBGMFileName = "";
					nowBGMAudio = null;
				}
				if (nowBGMAudio == null) {
					//読み込み失敗
					return false;
				}
				bBgmRepeat = repeat;
				nowBGMAudio.Ending += new System.EventHandler(this.nowBGMAudio_Ending);
				nowPlayingBGMFileName = fileName;
			} else {
				try {
					nowBGMAudio.Open(fileName, true);
				} catch {
					nowPlayingBGMFileName = "";
					return false;
				}
				nowPlayingBGMFileName = fileName;
				bBgmRepeat = repeat;
			}
			return true;
		}
		/// <summary>
		/// At the end of the track, a repeating track is rewound and played again. Otherwise the
		/// file name is cleared, so a later PlayBGM with the same file reopens it instead of
		/// returning early.
		/// </summary>
		private void nowBGMAudio_Ending(object sender, System.EventArgs e) {
			nowBGMAudio.Stop();
			if (bBgmRepeat) {
				nowBGMAudio.CurrentPosition = 0;
				nowBGMAudio.Play();
			} else {
				nowPlayingBGMFileName = "";
				//停止
			}
		}
		/// <summary>
		/// The repeat flag is cleared before stopping so the Ending handler cannot restart
		/// playback. The file name is also cleared so the same file can be started again.
		/// </summary>
		private void StopBGM() {
			if (nowBGMAudio == null) {
				return;
			}
			bBgmRepeat = false;
			nowBGMAudio.Stop();
			nowPlayingBGMFileName = "";
		}
		private void videoPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			// A right click advances one page and a left click goes back one. Other buttons are
			// ignored.
			switch (e.Button) {
				case MouseButtons.Right:
					SetPage(currentPage + 1);
					break;
				case MouseButtons.Left:
					SetPage(currentPage - 1);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// An index label whose x and y ease toward tx and ty at 0.1*mag per call, after
		/// waitCounter calls have passed.
		/// </summary>
		public class IndexElement {
			public int page;
			public string indexText;
			public float x, y, tx, ty;
			public double counter;
			public int waitCounter;
			public IndexElement() {
				counter = 0;
				x = y = tx = ty = 0;
				page = -1;
				this.indexText = "";
				waitCounter = 0;
			}
			public void Drive(float mag) {
				if (waitCounter > 0) {
					waitCounter--;
					return;
				}
				x += (tx - x) * 0.1f * mag;
				y += (ty - y) * 0.1f * mag;
			}
		}

		private void pictureBox_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e) {
		}

		private void toolStripExpressBar_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e) {
		}
		/// <summary>
		/// Resizes the main form by the size difference between the mirror form and pictureBox so
		/// pictureBox ends up matching the mirror. For example, a 1024x768 mirror with an 800x600
		/// pictureBox grows the form by 168 in height. The width grows by 224 only when the mirror
		/// is in full-screen mode; otherwise the width is left as it is.
		/// </summary>
		private void makeSameSizeMirror2Main() {
			int dw;
			int dh;
			dw = mirrorForm.Size.Width - pictureBox.Size.Width;
			dh = mirrorForm.Size.Height - pictureBox.Size.Height;
			if (!mirrorForm.IsFullScreenMode()) {
				dw = 0;
			}
			this.Size = new System.Drawing.Size(this.Size.Width + dw, this.Size.Height + dh);
		}
		private void makeSameSizeToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (bMirrorTool) {
				if (mirrorForm != null) {
					System.Drawing.Rectangle r;
					r = new Rectangle();
					// The form is first moved to the primary display's origin and then resized.
					taldevia.nyklib.GetPrimaryDisplayInfo(ref r);
					this.Location = r.Location;
					makeSameSizeMirror2Main();
				}
			}
		}

		/// <summary>
		/// Writes one PNG per page into path and returns false only when there is no slide or no
		/// pages. The render timer is stopped so timer frames don't draw during capture, and
		/// TopMost keeps the form above other windows while its container is grabbed. Holding
		/// Ctrl+Shift between pages stops the loop, and true is still returned.
		/// </summary>
		private bool DoExport(string path) {
			if (slide == null) {
				return false;
			}
			if (slide.GetMaxPage() == 0) {
				return false;
			}
			timer_Rendering.Stop();
			this.bExporting = true;
			CSlideElement se = null;
			bool wasTopMost = this.TopMost;
			this.TopMost = true;
			int fileCounter = 1;
			for (int i = 0; i < slide.GetMaxPage(); i++) {
				slide.GetSlideElement(i, ref se);
				// The original effect value is kept and put back after each capture, or before the
				// page is skipped, so exporting leaves the slide data unchanged.
				int seEffect = se.effect;
				se.effect &= 32768;
				SetPage(i);
				// Background colors and camera positions are snapped to their targets so the
				// capture shows the settled page, not a transition.
				this.bgRed = tgtBgColor.R;
				this.bgGreen = tgtBgColor.G;
				this.bgBlue = tgtBgColor.B;
				this.bgRed2 = this.tgtBgColor2.R;
				this.bgGreen2 = this.tgtBgColor2.G;
				this.bgBlue2 = this.tgtBgColor2.B;
				lensPos = lensPosTgt;
				lookatPos = lookatPosTgt;

				if (se.treeMode != CSlideElement.TREEMODE.NONE) {
					int totalChildNumber = 0;
					int counter = 0;
					for (counter = 0; counter < TreeButtons.Count; counter++) {
						TreeButton btn = (TreeButton)TreeButtons[counter];
						btn.DriveEnd();
						totalChildNumber += btn.childNumber;
					}
					// A tree page whose buttons have no children at all is skipped. fileCounter is
					// not advanced for it, so the file numbers stay contiguous.
					if (totalChildNumber == 0) {
						se.effect = seEffect;
						continue;
					}
				}
				footerCounter = 0;
				if (bWebBrowser) {
					// For a web page the loop pumps messages every 100 ms until the load flag
					// clears, so the page is loaded before capture. Any other page is rendered
					// once directly.
					while (this.bWebLoading) {
						Application.DoEvents();
						System.Threading.Thread.Sleep(100);
					}
				} else {
					DXRender();
				}
				this.Focus();
				System.Drawing.Bitmap bmp = taldevia.nyklib.CaptureWindow(theContainer.Handle);
				// The counter is zero-padded to five digits, so page files are named
				// slide_00001.png, slide_00002.png and so on, and sort in order by name.
				string outPath = Path.Combine(path, "slide_" + fileCounter.ToString().PadLeft(5, '0') + @".png");
				bmp.Save(outPath, System.Drawing.Imaging.ImageFormat.Png);
				bmp.Dispose();
				se.effect = seEffect;
				Application.DoEvents();
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control) {
					if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
						MessageBox.Show("中断しました");
						break;
					}
				}
				fileCounter++;
			}
			this.bExporting = false;
			SetTitleBar();
			this.TopMost = wasTopMost;
			timer_Rendering.Start();
			return true;
		}

		/// <summary>
		/// The dialog is filled from the current settings. The new values are applied only when the
		/// dialog returns OK.
		/// </summary>
		private void configToolStripMenuItem_Click(object sender, System.EventArgs e) {
			ConfigForm cForm = new ConfigForm();
			cForm.fsaaCheckBox.Checked = this.bAntiAlias;
			cForm.sideShowCheckBox.Checked = this.bSideShow;
			cForm.nextWordCheckBox.Checked = this.bDisplayNextWord;
			cForm.textEditorArgTextBox.Text = textEditorArg;
			cForm.textEditorPathTextBox.Text = textEditorPath;

			if (taldeviaLanguage.GetLang() == taldeviaLanguage.Langs.SJIS) {
				cForm.comboBox1.Text = "Japanese";
			} else {
				cForm.comboBox1.Text = "English";
			}
			cForm.Intel950CheckBox.Checked = bIntel950;

			DialogResult result = cForm.ShowDialog();
			if (result == DialogResult.OK) {
				bAntiAlias = cForm.fsaaCheckBox.Checked;
				this.bSideShow = cForm.sideShowCheckBox.Checked;
				this.bDisplayNextWord = cForm.nextWordCheckBox.Checked;
				makeDirForSideShow();	//フォルダつくっておかないと、コメントでエラーが出てしまう
				DoLaunchSideShow();
				textEditorArg = cForm.textEditorArgTextBox.Text;
				textEditorPath = cForm.textEditorPathTextBox.Text;
				this.bIntel950 = cForm.Intel950CheckBox.Checked;
			}
		}

		/// <summary>
		/// Does nothing when side show is off. Otherwise it sets SideShowDirectory under exePath
		/// and creates the folder if it is missing.
		/// </summary>
		void makeDirForSideShow() {
			if (!bSideShow) {
				return;
			}
			this.SideShowDirectory = Path.Combine(this.exePath, "DXP_SIDESHOW_TMP");
			if (Directory.Exists(SideShowDirectory)) {
				return;
			} else {
				Directory.CreateDirectory(SideShowDirectory);
			}
		}

		/// <summary>
		/// Deletes the quit-request file and returns false. File.Delete does nothing when the file
		/// is absent.
		/// </summary>
		bool DoLaunchSideShow() {
			RemoveSideShowExitFile();
			return false;
		}
		bool DoKillSideShow() {
			return false;
		}
		void RemoveSideShowExitFile() {
			string qName = Path.Combine(this.exePath, "_REQUEST_SIDESHOW_QUIT");
			File.Delete(qName);
		}

		/// <summary>
		/// Renders a 308x208 preview of slide element se and saves it as _out.bmp in
		/// SideShowDirectory, then starts DXPSideShow.exe with the argument start. Any earlier
		/// Process object is disposed first. Disposing it does not end a process that is already
		/// running.
		/// </summary>
		public void WriteToSideShow(CSlideElement se, string text_in, CSlideElement se_current) {
			if (!bSideShow) {
				return;
			}

			string text = "";
			Color fontColor;
			Color bgColor1;
			Color bgColor2;
			Font baseFont = null;
			SS_MODE mode = SS_MODE.NONE;
			Bitmap bmp = null;

			text = text_in;
			fontColor = se.color;
			bgColor1 = se.bgcolor;
			bgColor2 = se.bgcolor2;

			int baseY = 208;
			mode = SS_MODE.NONE;

			if (se.type == CSlideElement.TYPE.TYPE_IMAGE) {
				Bitmap img;
				String path;
				path = text;
				img = null;
				try {
					img = new Bitmap(path);
				} catch {
					return;
				}
				// The image is scaled to a height of 208 with its aspect ratio kept, so a 400x300
				// image becomes 277x208.
				if (img.Width != 0 || img.Height != 0) {
					double img_w_h;
					img_w_h = (double)img.Width / (double)img.Height;
					int scaled_w;
					scaled_w = (int)(baseY * img_w_h);
					bmp = new Bitmap(scaled_w, baseY);
					Graphics ig;
					ig = Graphics.FromImage(bmp);
					ig.InterpolationMode = InterpolationMode.HighQualityBicubic;
					ig.DrawImage(img, new Rectangle(0, 0, scaled_w, baseY));
					ig.Dispose();
					mode = SS_MODE.IMAGE;
				}
				img.Dispose();
			} else {
				// Text uses the element's font at 208/7, which is 29 by integer division.
				baseFont = new System.Drawing.Font(se.fontName, (float)(baseY / 7));
				mode = SS_MODE.TEXT;
			}

			int width = 308;
			int height = 208;
			int header_height;

			// The header is 14 pixels tall when the current page has no note, where it shows the
			// page count and timer. It is 53 pixels tall when it shows the note. The content
			// rectangle starts 3 pixels below the header.
			if (se_current.note == "") {
				header_height = 14;
			} else {
				header_height = 53;
			}
			Rectangle rect4 = new System.Drawing.Rectangle(0, header_height + 3, width, height);
			Rectangle rectHeader = new System.Drawing.Rectangle(0, 0, width, header_height);
			Bitmap bmp2 = new System.Drawing.Bitmap(width, height);
			Graphics ig2 = System.Drawing.Graphics.FromImage(bmp2);

			ig2.InterpolationMode = InterpolationMode.HighQualityBicubic;
			LinearGradientBrush brushgg = new System.Drawing.Drawing2D.LinearGradientBrush(rect4, bgColor1, bgColor2, 90.0f);

			ig2.FillRectangle(brushgg, rect4);
			brushgg.Dispose();
			switch (mode) {
				case SS_MODE.IMAGE:
					if (bmp != null) {
						ig2.DrawImage(bmp, 0, 0);
						bmp.Dispose();
					}
					break;
				case SS_MODE.TEXT:
					StringFormat sf = new StringFormat();

					SolidBrush brush = new SolidBrush(fontColor);
					ig2.DrawString(text, baseFont, brush, rect4, sf);
					brush.Dispose();

					break;
				default:
					break;
			}
			if (baseFont != null) {
				baseFont.Dispose();
			}
			Font headerFont = new System.Drawing.Font("Meiryo", 9.0f);

			// The page string reads like "3/20". While the time keeper runs, the remaining time is
			// appended as minutes and seconds, so 125 seconds shows as 2 and 5.
			if (se_current.note == "") {
				string pageString = "" + currentPage + "/" + slide.GetMaxPage();
				if (this.timeKeeper != null) {
					if (timeKeeper.isStarted()) {
						int TotalRemainSeconds;
						int TotalRemainMinutes;
						int Seconds;
						TotalRemainSeconds = timeKeeper.GetRemainSeconds();
						TotalRemainMinutes = TotalRemainSeconds / 60;
						Seconds = TotalRemainSeconds % 60;
						pageString += " 残" + TotalRemainMinutes + "分" + Seconds + "秒";
					}
				}
				ig2.DrawString(pageString, headerFont, Brushes.White, rectHeader);
			} else {
				ig2.DrawString(se_current.note, headerFont, Brushes.White, rectHeader);
			}
			headerFont.Dispose();

			bmp2.Save(Path.Combine(this.SideShowDirectory, "_out.bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
			bmp2.Dispose();
			ig2.Dispose();

			if (pSideShow != null) {
				pSideShow.Dispose();
			}
			pSideShow = new System.Diagnostics.Process();
			try {
				pSideShow.StartInfo.FileName = Path.Combine(exePath, "DXPSideShow.exe");
				pSideShow.StartInfo.Arguments = "start";
				pSideShow.StartInfo.CreateNoWindow = true;
				pSideShow.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				pSideShow.EnableRaisingEvents = true;
				pSideShow.Start();
			} catch {
				MessageBox.Show("Can't Execute " + Path.Combine(exePath, "DXPSideShow.exe"));
			}
		}
		/// <summary>
		/// Keeps the flag, the menu check mark and the cursor in step with each other.
		/// </summary>
		void setCountDown(bool val) {
			bCountDown = val;
			this.intermissionToolStripMenuItem.Checked = bCountDown;
			SetCursorByMode();
		}
		/// <summary>
		/// A countdown is refused while the current slide is a video or web page. The dialog is
		/// seeded with the previous text and end time, and the menu check mark shows the resulting
		/// state whether or not OK was pressed.
		/// </summary>
		private void intermissionToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (slide != null) {
				CSlideElement se;
				se = null;
				slide.GetSlideElement(currentPage, ref se);
				if ((se.type == CSlideElement.TYPE.TYPE_VIDEO) || se.type == CSlideElement.TYPE.TYPE_WEB) {
					setCountDown(false);
					MessageBox.Show("現在のスライドがビデオやWEBの場合は、カウントダウンできません");
					return;
				}
			}
			Intermisson inm = new Intermisson();

			inm.headerComboBox.Text = CountDownText;
			inm.endDateTime = CountDownDateTime;
			DialogResult result = inm.ShowDialog();
			if (result == DialogResult.OK) {
				bCountDown = true;
				CountDownDateTime = inm.endDateTime;
				CountDownText = inm.headerComboBox.Text;
				SetCursorByMode();
			}
			this.intermissionToolStripMenuItem.Checked = bCountDown;
		}
		/// <summary>
		/// Draws the remaining time centered on black. When the end time has passed, it turns the
		/// countdown off instead of drawing.
		/// </summary>
		public void RenderCountDown() {
			if (this.device == null || bPause) {
				return;
			}
			if (bResizing) {
				return;
			}
			TimeSpan t;
			t = CountDownDateTime - DateTime.Now;
			if (t.Ticks < 0) {
				setCountDown(false);
				return;
			}
			string remainText;
			int mmm;
			// Precision rises as time runs down. At one minute or more it shows tenths, so 2 min
			// 5.37 s is "2:05.3". From 10 to 59 seconds it shows hundredths, as in "15.37". Under
			// 10 seconds it shows milliseconds, as in "5.370".
			if (t.Minutes >= 1) {
				mmm = t.Milliseconds / 100;
				remainText = t.Minutes.ToString()
					+ ":" + t.Seconds.ToString("D2")
					+ "." + mmm.ToString();
			} else if (t.Seconds >= 10) {
				int mm;
				mm = t.Milliseconds / 10;
				remainText = t.Seconds.ToString()
					+ "." + mm.ToString("D2");
			} else {
				remainText = t.Seconds.ToString()
					+ "." + t.Milliseconds.ToString("D3");
			}
			device.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
				System.Drawing.Color.Black, 1.0f, 0);
			device.BeginScene();
			CountDownFont.DrawText(null, remainText,
				pictureBox.ClientRectangle, DrawTextFormat.Center | DrawTextFormat.VerticalCenter | DrawTextFormat.SingleLine,
				System.Drawing.Color.White);
			device.EndScene();
			try {
				// With the mirror tool on, the same frame is presented to both picture boxes.
				if (bMirrorTool) {
					device.Present(pictureBox);
					device.Present(mirrorForm.pictureBox1);
				} else {
					device.Present(pictureBox);
				}
			} catch (DeviceLostException) {
				OnDeviceLostException();
			}
		}

		private void launchEditorToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (slide == null) {
				return;
			}
			CSlideElement se = null;
			slide.GetSlideElement(currentPage, ref se);
			Process p = new Process();
			string editArgs;
			editArgs = textEditorArg.Replace("%F", this.lastOpenedFileName);
			editArgs = editArgs.Replace("%L", se.line.ToString());
			try {
				p.StartInfo.FileName = textEditorPath;
				p.StartInfo.Arguments = editArgs;
				p.Start();
				p.Dispose();
			} catch {
				MessageBox.Show("Can't Execute " + textEditorPath + " " + editArgs);
			}
		}

		/// <summary>
		/// When the form is activated, reloads the file if its last write time differs from the
		/// stored time.
		/// </summary>
		private void MainForm_Activated(object sender, System.EventArgs e) {
			if (this.lastOpenedFileModified == DateTime.MinValue) {
				return;
			}
			if (this.lastOpenedFileName == "") {
				return;
			}
			if (File.Exists(this.lastOpenedFileName)) {
				System.DateTime dt = File.GetLastWriteTime(this.lastOpenedFileName);
				Console.WriteLine("ACT4");
				if (lastOpenedFileModified != dt) {
					Console.WriteLine("ACT5");
					// The stored time is cleared before reloading, so any Activated raised before
					// it is set again returns at the first check.
					lastOpenedFileModified = DateTime.MinValue;
					reloadToolStripMenuItem_Click(this, null);
				}
			}
		}

		private void exportToolStripMenuItem_Click_1(object sender, System.EventArgs e) {
			DialogResult result = this.exportFolderBrowserDialog.ShowDialog();
			if (result == DialogResult.Cancel) {
				return;
			}

			// The menu strip is hidden during export and its earlier visibility is restored
			// afterwards. The container is then laid out again to account for the menu strip.
			bool menuStripWasVisible = this.menuStrip1.Visible;
			menuStrip1.Visible = false;
			DoExport(this.exportFolderBrowserDialog.SelectedPath);
			menuStrip1.Visible = menuStripWasVisible;
			theContainer.PerformLayout();
		}

		/// <summary>
		/// Only arms the full-frame export: the counter is reset, the folder is stored, the flag is
		/// set and the title bar is updated. The menu strip stays hidden.
		/// </summary>
		private void allFramesToolStripMenuItem_Click(object sender, System.EventArgs e) {
			DialogResult result = this.exportFolderBrowserDialog.ShowDialog();
			if (result == DialogResult.Cancel) {
				return;
			}
			menuStrip1.Visible = false;
			this.fullFrameExportCounter = 0;
			this.fullFrameExportFolder = this.exportFolderBrowserDialog.SelectedPath;
			this.bFullFrameExport = true;
			this.SetTitleBar();
		}
	}
}
