/*
 * Runs the slide show's per-frame Direct3D drawing and its page changes. A timer tick calls
 * TheRend, which reads the cursor and then either draws the countdown or goes through DXRender.
 * DXRender skips drawing while video or web content is shown; otherwise it advances an optional
 * particle path and renders. In texture video mode, RenderIt renders from each decoded frame
 * instead. SetPageWithDir moves between pages: it rotates mesh lists, loads header, footer and
 * background resources, resets per-page counters, runs setup by slide type, places the camera and
 * updates menus, side windows, sound and the time keeper.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Net.Sockets;
using System.Security.Cryptography;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using taldevia;

namespace DXPresentation
{
	/// <summary>
	/// MainForm.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only acts when CheckCooperativeLevel reports failure. One result code resets slide state
		/// and then the device with the stored presentParameters. The other only sleeps 100 ms, so
		/// the caller must try again later.
		/// </summary>
		void OnDeviceLostException()
		{
			int result;
			if (device.CheckCooperativeLevel( out result ) == false){
				if (result == -2005530519){
					InitSlideStat();
					device.Reset(presentParameters);
				}else
				if (result == -2005530520){
					System.Threading.Thread.Sleep(100);
				}
			}
		}
		/// <summary>
		/// Draws the pen strokes stored in se.graf as antialiased solid lines, revealed in
		/// proportion to the pen counter.
		/// </summary>
		void RendTheGraf(CSlideElement se)
		{
			if (se == null){
				return;
			}
			if (se.graf.Count == 0){
				return;
			}
			d3dline.Antialias = true;
			d3dline.Pattern   = -1;
			d3dline.PatternScale = 1.0f;
			d3dline.Width = se.penSize; 

			// SetPageWithDir sets penCounter to penCounterMax, so right after a page change ratio
			// is 0 and nothing is drawn. A lower penCounter raises both the alpha and the number
			// of segments drawn.
			float ratio = 1.0f - (float)penCounter / (float)penCounterMax;
			Vector2[] pv = new Vector2[2];
			d3dline.Begin();
			System.Drawing.Color color = Color.FromArgb((int)(255*ratio),(int)se.pencolor.R,(int)se.pencolor.G,(int)se.pencolor.B);
			// Segment count is scaled by ratio. For example, 11 points with ratio 0.5 give ii =
			// (int)(10*0.5) = 5 segments, drawn at alpha 127.
			int ii = se.graf.Count -1;
			ii = (int)(ii*ratio);
			if (ii > se.graf.Count - 1){
				ii = se.graf.Count - 1;
			}
			if (ii < 0){
				ii = 0;
			}
			for(int i=0;i<ii;i++){
				Point srcPoint  = (Point)se.graf[i];
				Point destpoint = (Point)se.graf[i+1];
				// An X of -1 marks a break between strokes, so no segment is drawn into or out of
				// it.
				if (srcPoint.X == -1 || destpoint.X == -1){
					continue;
				}
				pv[0].X = srcPoint.X;
				pv[0].Y = srcPoint.Y;
				float diffx;
				if (srcPoint.X == destpoint.X){
					diffx = 0;
				}else{
				 	diffx = (srcPoint.X - destpoint.X < 0) ?  1 : -1;   //気持ち長くしないと最後の線が短く見える
				}
				float diffy;
				if (srcPoint.Y == destpoint.Y){
					diffy = 0;
				}else{
				 	diffy = (srcPoint.Y - destpoint.Y < 0) ?  1 : -1;   //気持ち長くしないと最後の線が短く見える
				}
				// The end point is pushed one pixel further along each axis of travel; an axis
				// that does not change gets no offset.
				pv[1].X = destpoint.X+diffx*1.0f;
				pv[1].Y = destpoint.Y+diffy*1.0f;
				d3dline.Draw(pv,color);
			}
			d3dline.End();
		}

		//
		// DX rendering
		//
		/// <summary>
		/// DX rendering
		/// </summary>
		public void DXRender()
		{
			// In texture video mode RenderIt draws each frame, so a timer-driven render here would
			// duplicate it.
			if (videoDrawMode  == VideoDrawMode.TOTEXTURE){
				return;   //ビデオテクスチャで書き込みをするときは自分で呼ばれるので
			}
			if (videoDrawMode  == VideoDrawMode.TOCONTROL){
				return;
			}
			if (bWebBrowser){
				return;
			}
			
			// While effect 23 is on and the path has points, each frame advances the path
			// parameter and emits one particle at that path position. The colour is passed through
			// MagColor with factor 1.5.
			if (IsEffectEnable(23) && point3Path != null && point3Path.GetPointCount() != 0){
				point3counter += point3counterDelta;
				if (point3counter < 1){
					System.Drawing.Color   color   = System.Drawing.Color.White;
					Vector3 vec = new Vector3(0,0,0);
					Vector3 pos = point3Path.GetPoint(point3counter, ref color, ref vec);
					color = taldevia.nyklib.MagColor(color,1.5);
					AddParticle(pos, vec, color, ParticleMode.POINT3,0);
					point3Vector = pos;
				}else{
					point3counter = 1;
					point3Path.Clear();
					SetLight();
				}
			}
			
			DXRender_local();
		}
		
		public void SetMouseCursorPos()
		{
			//---------------------------
			//マウスカーソル位置取得
			//---------------------------
			nowCursorPos = this.PointToClient(Cursor.Position);
			// In mirror mode, both video modes make the mirror form's picture box the video
			// target.
			if (bMirrorTool){
				if (videoDrawMode  == VideoDrawMode.TOTEXTURE){
					mirrorFormForVideo = mirrorForm.pictureBox1;
				}else
				if (videoDrawMode  == VideoDrawMode.TOCONTROL){
					mirrorFormForVideo = mirrorForm.pictureBox1;
				}
			}
		}
		/// <summary>
		/// Video frame callback; it only renders in texture mode. lock(this) keeps nowTexture from
		/// being replaced while DXRender_local is using it.
		/// </summary>
		private void RenderIt(object sender, Microsoft.DirectX.AudioVideoPlayback.TextureRenderEventArgs e)
		{
			if (videoDrawMode  != VideoDrawMode.TOTEXTURE){
				return;
			}
			lock(this){
				nowTexture = e.Texture;
				DXRender_local();
			}
		}
		/// <summary>
		/// Returns the index of the first mesh in list order whose box is under screen point (x,y),
		/// or -1 if none is. Only meshes with montaIndex other than -1 are tested.
		/// </summary>
		int IsMontaPick(int x,int y)
		{
			for(int i=0;i<meshes.Count;i++){
				FMesh sm = (FMesh)meshes[i];
				if (sm.montaIndex != -1){
					Matrix matWorld  = Matrix.Translation(sm.x,sm.y,sm.z);
				    Matrix transform = Matrix.Translation(+0.5f,0.3f,0) * Matrix.Scaling(sm.incx,lineSpacing,0.001f) * matWorld ;
					// Unprojecting the near and far depths with the object's own transform gives
					// the mouse ray in that object's model space. The ray can then be tested
					// against the shared unit box without transforming the box.
					Vector3 o = Vector3.Unproject(new Vector3(x,y,device.Viewport.MinZ),device.Viewport,device.Transform.Projection,device.Transform.View,transform);
					Vector3 t = Vector3.Unproject(new Vector3(x,y,device.Viewport.MaxZ),device.Viewport,device.Transform.Projection,device.Transform.View,transform);
					Vector3 dir   = Vector3.Normalize(t-o);
					if (montaMesh.Intersect(o,dir)){
						return i;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Same ray test as IsMontaPick, against each button's scaled and rotated cube. Buttons
		/// with no children or zero alpha are never hit.
		/// </summary>
		int IsTreeButtonPick(int x,int y)
		{
			for(int i=0;i<TreeButtons.Count;i++){
				TreeButton tb = (TreeButton)TreeButtons[i];
				if (tb.childNumber != 0 && tb.alpha != 0){
					Matrix rotateQ   = Matrix.RotationX(tb.rot.X) * Matrix.RotationY(tb.rot.Y) * Matrix.RotationZ(tb.rot.Z);
					Matrix matWorld = 
							Matrix.Scaling(tb.scale,tb.scale,tb.scale) * 
							Matrix.Scaling(tb.maxx - tb.minx,lineSpacing * (tb.maxy - tb.miny),0.2f) * Matrix.Translation(0,-0.1f,0.1f) *
							rotateQ * Matrix.Translation((tb.maxx + tb.minx)/2,tb.miny,0) * Matrix.Translation(tb.pos); 
					Vector3 o = Vector3.Unproject(new Vector3(x,y,device.Viewport.MinZ),device.Viewport,device.Transform.Projection,device.Transform.View,matWorld);
					Vector3 t = Vector3.Unproject(new Vector3(x,y,device.Viewport.MaxZ),device.Viewport,device.Transform.Projection,device.Transform.View,matWorld);
					Vector3 dir   = Vector3.Normalize(t-o);
					if (cubeMesh.Intersect(o,dir)){
						return i;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Rebuilds the full-window gradient quad. Lower is the colour at the bottom edge (Y =
		/// height) and upper at the top (Y = 0).
		/// </summary>
		void MakeBackGroundMesh(Color upper,Color lower,int width,int height)
		{
			try{
				if (bgVertexBuffer != null){
					bgVertexBuffer.Dispose();
				}
			}catch{
				MessageBox.Show("THR:");
			}
			// The previous buffer is disposed above before this one replaces it.
			bgVertexBuffer = new VertexBuffer(typeof(CustomVertex.TransformedColored),4,device,Usage.None,CustomVertex.TransformedColored.Format,Pool.Managed);

			CustomVertex.TransformedColored[] bgArray = new CustomVertex.TransformedColored[4];
			bgArray[0].X     = 0;
			bgArray[0].Y     = height;
			bgArray[0].Z     = 0;
			// Rhw 1 with TransformedColored means the X and Y values are screen pixels and bypass
			// the world, view and projection transforms.
			bgArray[0].Rhw   = 1;
			bgArray[0].Color = lower.ToArgb();

			bgArray[1].X     = width;
			bgArray[1].Y     = height;
			bgArray[1].Z     = 0;
			bgArray[1].Rhw   = 1;
			bgArray[1].Color = lower.ToArgb();

			bgArray[2].X     = width;
			bgArray[2].Y     = 0;
			bgArray[2].Z     = 0;
			bgArray[2].Rhw   = 1;
			bgArray[2].Color = upper.ToArgb();

			bgArray[3].X     = 0;
			bgArray[3].Y     = 0;
			bgArray[3].Z     = 0;
			bgArray[3].Rhw   = 1;
			bgArray[3].Color = upper.ToArgb();

			// Lock(0,0) locks the whole buffer, and all four vertices are written in one call.
			GraphicsStream stm = bgVertexBuffer.Lock(0,0,LockFlags.None);
			stm.Write(bgArray);
			bgVertexBuffer.Unlock();
			stm.Dispose();
		}
		/// <summary>
		/// The unit box is shared by every tree-button pick and draw, so it is rebuilt whenever the
		/// device changes.
		/// </summary>
		void MakeCubeMesh()
		{
			if (cubeMesh != null){
				cubeMesh.Dispose();
			}
			cubeMesh  = Mesh.Box(device,1f,1f,1f);
		}
		void MakeMontaMesh()
		{
			if (montaMesh != null){
				montaMesh.Dispose();
			}
			montaMesh  = Mesh.Box(device,1f,1f,1f);
		}
		/// <summary>
		/// Builds a cylinder of radius 0.5 and height h, then clones it to add texture coordinates.
		/// </summary>
		void MakeCylinderMesh()
		{
			if (cylinderMesh != null){
				cylinderMesh.Dispose();
			}
			float h = 0.4f;
			cylinderMesh = Mesh.Cylinder(device,0.5f,0.5f,h,100,20);
			cylinderMesh.ComputeNormals();
			Mesh newMesh = cylinderMesh.Clone(cylinderMesh.Options.Value,VertexFormats.PositionNormal |VertexFormats.Texture1,device);
			CustomVertex.PositionNormalTextured[] data = (CustomVertex.PositionNormalTextured[])newMesh.LockVertexBuffer(typeof(CustomVertex.PositionNormalTextured),LockFlags.None,newMesh.NumberVertices);
			for(int i=0;i<data.Length;i++){
				// Atan2(X,Y) gives the angle around the Z axis measured from Y. Both branches
				// reduce to Tu = |f|/π, so the texture runs 0 to 1 and back once around. For
				// example, f = ±π/2 gives 0.5.
				double f = System.Math.Atan2(data[i].X,data[i].Y);
				if (f < 0){
					data[i].Tu = 1f- (float)((f + System.Math.PI)/ System.Math.PI);
				}else{
					data[i].Tu = (float)((f)/ System.Math.PI);
				}
				// Z runs from -h/2 to h/2, so Tv = Z/h + 0.5 maps the height onto 0..1.
				data[i].Tv = data[i].Z/h + 0.5f;

				// Negated normals make lighting treat the inner surface as the front.
				data[i].Nx *= -1;
				data[i].Ny *= -1;
				data[i].Nz *= -1;

			}
			newMesh.UnlockVertexBuffer();
			// The data now lives in the clone, so the untextured source is disposed and replaced.
			cylinderMesh.Dispose();
			cylinderMesh = newMesh;
		}
		void MakeSphereMesh()
		{
			if (sphereMesh != null){
				sphereMesh.Dispose();
			}
			float r = 1;
			sphereMesh = Mesh.Sphere(device,r,50,40);
			sphereMesh.ComputeNormals();
			Mesh newMesh = sphereMesh.Clone(sphereMesh.Options.Value,VertexFormats.PositionNormal |VertexFormats.Texture1,device);
			CustomVertex.PositionNormalTextured[] data = (CustomVertex.PositionNormalTextured[])newMesh.LockVertexBuffer(typeof(CustomVertex.PositionNormalTextured),LockFlags.None,newMesh.NumberVertices);
			for(int i=0;i<data.Length;i++){
				double f = System.Math.Atan2(data[i].X,data[i].Y);
				if (f < 0){
					data[i].Tu = 1f- (float)((f + System.Math.PI)/ System.Math.PI);
				}else{
					data[i].Tu = (float)((f)/ System.Math.PI);
				}
				// Z runs from -r to r, so Z/r*0.5 + 0.5 maps the poles to 0 and 1.
				data[i].Tv = data[i].Z/r*0.5f + 0.5f;

				data[i].Nx *= -1;
				data[i].Ny *= -1;
				data[i].Nz *= -1;

			}
			newMesh.UnlockVertexBuffer();
			sphereMesh.Dispose();
			sphereMesh= newMesh;
		}
		
		
		/// <summary>
		/// Renderの頂点
		/// </summary>
		public void TheRend()
		{
			SetMouseCursorPos();
			if (bCountDown){
				RenderCountDown();
			}else{
				DXRender();
			}
			
			// A mirror close requested elsewhere is handled here, after the frame is drawn, by
			// calling the menu handler.
			if (RequestCloseMirror){
				RequestCloseMirror = false;
				secondDisplayToolStripMenuItem_Click(null,null);
			}
		}
		/// <summary>
		/// Saves the current window as a numbered JPEG, for example slide_000042.jpg.
		/// </summary>
		void DoFrameExport()
		{
			Bitmap capture = taldevia.nyklib.CaptureWindow(theContainer.Handle);
			
			string fileName = Path.Combine(fullFrameExportFolder, "slide_"+fullFrameExportCounter.ToString().PadLeft(6,'0')+".jpg");
			capture.Save(fileName,System.Drawing.Imaging.ImageFormat.Jpeg);
			capture.Dispose();
			fullFrameExportCounter++;
			// Holding Ctrl+Shift during export stops it and brings back the menu bar and title.
			if ((ModifierKeys & Keys.Control) == Keys.Control && (ModifierKeys & Keys.Shift) == Keys.Shift){
				bFullFrameExport = false;
				MessageBox.Show("Aborted.");
				menuStrip1.Visible = true;
				theContainer.PerformLayout();
				SetTitleBar();
			}
		}
		
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			TheRend();
			// The export runs after TheRend, so the captured image is the frame just drawn.
			if (bFullFrameExport){
				DoFrameExport();
			}
		}

	    private void openToolStripMenuItem_Click(object sender, System.EventArgs e)
	    {
			openFileDialog1.FileName = lastOpenedFileName;
	        DialogResult status = openFileDialog1.ShowDialog();
	        if (status == DialogResult.OK)
	        {
				DoOpen(openFileDialog1.FileName,true);
	        }
	    }

		/// <summary>
		/// Returns a page's text for previews. Page == GetMaxPage gives "END"; negative or later
		/// pages give "".
		/// </summary>
		string GetText(int page,bool bCut)
		{
			string s = "";
			if (page < 0){
				return s;
			}
			if (page == slide.GetMaxPage()){
				s = "END";
				return s;
			}
			if (page >= slide.GetMaxPage()){
				return "";
			}
			CSlideElement se = null;
			slide.GetSlideElement(page,ref se);
			s = se.text;
			s = s.Replace("\\n",""); //Tab対応
			s = s.Replace("]]",""); //Wiki対応

			//Wiki対応
			int n=0;
			// Each "[[" is removed together with everything up to the next space, keeping the
			// space. After "]]" is removed, "see [[Page1 Intro" becomes "see  Intro". A "[[" with
			// no space after it ends the loop and is left as is.
			while(true){
				n = s.IndexOf("[[",0);
				if (n == -1){
					break;
				}
				int m = s.IndexOf(" ",n);
				if (m == -1){
					break;
				}
				s = s.Remove(n,m-n);
			}
			
			// With bCut, text longer than 48 characters becomes its first 48 plus "...".
			if (bCut && s.Length > 48){
				s = s.Remove(48) + "...";
			}
			return s;
		}
		/// <summary>
		/// Out-of-range pages and the END pseudo-page get white.
		/// </summary>
		Color GetColor(int page)
		{
			Color c = System.Drawing.Color.White;
			if (page < 0){
				return c;
			}
			if (page == slide.GetMaxPage()){
				return c;
			}
			if (page >= slide.GetMaxPage()){
				return c;
			}
			CSlideElement se = null;
			slide.GetSlideElement(page,ref se);
			return se.color;
		}
		Color GetBgColor(int page)
		{
			Color c = System.Drawing.Color.Black;
			if (page < 0){
				return c;
			}
			if (page == slide.GetMaxPage()){
				return c;
			}
			if (page >= slide.GetMaxPage()){
				return c;
			}
			CSlideElement se = null;
			slide.GetSlideElement(page,ref se);
			// A pure black background is returned as RGB(1,1,1), which differs from the
			// Color.Black returned for out-of-range pages.
			if (se.bgcolor2  == System.Drawing.Color.Black){
				return Color.FromArgb(1,1,1);
			}
			return se.bgcolor2;
		}
		
		/// <summary>
		/// Loads a footer texture and sprite unless the same file is already loaded. A new load
		/// restarts footerCounter.
		/// </summary>
		bool DoLoadFooterImage(string name)
		{
			if (name == loadedFooterImageFileName && footerTexture != null){
				return true;
			}
			if (System.IO.File.Exists(name)==false){
				return false;
			}
			if (device == null){
				return false;
			}
			loadedFooterImageFileName = name;
			try{
				if (footerTexture != null) footerTexture.Dispose();
				if (footerSprite != null) footerSprite.Dispose();
				footerTextureInfo = TextureLoader.ImageInformationFromFile(name);
				// Width and height of 0 take the image's own size; one mip level and no filtering
				// are used.
				footerTexture = TextureLoader.FromFile(device,name,0,0,
					1,Usage.None,Format.Unknown,Pool.Managed,Filter.None,Filter.None,0);
				footerSprite = new Sprite(device);
				footerCounter = footerCounterMax;
			}catch{
				// The name is cleared on failure so the next call tries the file again.
				loadedFooterImageFileName = "";
				footerTexture = null;
				MessageBox.Show("DoLoadFooter "+name);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Splits at the first ".exe", matched without regard to case. For example, "Tool.EXE -a"
		/// gives file "Tool.EXE" and args "-a", skipping the one character after ".exe". The
		/// command runs only if the user confirms it. The result is false when there is no ".exe",
		/// the user declines, or the process fails to start.
		/// </summary>
		bool ExecuteCmd(string _cmd)
		{
			string cmd = _cmd.ToLower();
			int n = cmd.IndexOf(".exe");
			if(n == -1){
				return false;
			}
			n += 4;
			string filename = _cmd.Substring(0,n);
			string arg      = cmd.Length > n ? _cmd.Substring(n+1) : "";
			if (MessageBox.Show("Execute "+filename + " " + arg + " ?", "EXECUTE", MessageBoxButtons.YesNo) != DialogResult.Yes){
				return false;
			}

			Process p;
			p = new Process();
			try{
				p.StartInfo.FileName         = filename;
				p.StartInfo.Arguments        = arg;
				p.StartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
				p.StartInfo.WindowStyle      = ProcessWindowStyle.Maximized;
				p.Start();
				p.Dispose();
			}catch{
				MessageBox.Show("Can't Execute "+filename + " " + arg);
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Same caching and loading as DoLoadFooterImage, for the background, without a failure
		/// message.
		/// </summary>
		bool DoLoadBgImage(string name)
		{
			if (name == loadedBgImageFileName && bgTexture != null){
				return true;
			}
			if (System.IO.File.Exists(name)==false){
				return false;
			}
			if (device == null){
				return false;
			}
			loadedBgImageFileName = name;
			try{
				if (bgTexture != null) bgTexture.Dispose();
				if (bgSprite != null) bgSprite.Dispose();
				bgTextureInfo = TextureLoader.ImageInformationFromFile(name);
				bgTexture = TextureLoader.FromFile(device,name,0,0,
					1,Usage.None,Format.Unknown,Pool.Managed,Filter.None,Filter.None,0);
				bgSprite = new Sprite(device);
				bgCounter = bgCounterMax;
			}catch{
				loadedBgImageFileName = "";
				bgTexture = null;
				return false;
			}
			return true;
			
		}
		/// <summary>
		/// Central page change. dir below 0 marks backward movement, which suppresses the timed
		/// advance. It returns false when the page is out of range, the element is missing, or
		/// image loading does not finish.
		/// </summary>
		bool SetPageWithDir(int page,int dir)
		{
			// While the countdown shows, any page request only ends the countdown.
			if(bCountDown){
				setCountDown(false);
				return true;
			}
            if (timeKeeper != null)
            {
                timeKeeper.RecSlideEnd(currentPage, slide.GetMaxPage());
            }
			if (bCloseUp){
				DoCloseUp();
			}
			bCloseUp = false;
			TreeButtonBlinkIndex   = -1;
			TreeButtonBlinkCounter = 0;
			  
			int ii=0;
			// Polls every 200 ms and gives up after 101 waits, about 20 seconds.
			while(bLoadingImage){
				Thread.Sleep(200);
				ii++;
				if (ii>100){
					return false;
				}
			}
			if (slide.GetMaxPage() == 0){
				SetMenuItems(); //最初のページ番報でもセットしなくちゃ
			}
			
			if (page < 0){
				return false;
			}
			if (page >= slide.GetMaxPage()){
				return false;
			}
			
			// currentPage still holds the page being left here, so this reads that page's font
			// texture name.
			CSlideElement se = null;
			if (slide.GetSlideElement(currentPage,ref se)){
				prevFontTextureName = se.fontTextureName;
			}
			
			currentPage = page;

			if (slide.GetSlideElement(currentPage,ref se)==false){
				return false;
			}
			if (se == null){
				return false;
			}
			// For execute pages, currentPage has already moved, but no rendering state is rebuilt.
			if (se.type ==  CSlideElement.TYPE.TYPE_EXECUTE){
				ExecuteCmd(se.text);
				return true;
			}
			if (se.type ==  CSlideElement.TYPE.TYPE_TOC){
				if (!bDisplayIndex){
					bDisplayIndex = true;
					DoSetTheIndex(true);
				}
			}else
			if (bDisplayIndex){
				DoSetTheIndex(false);
			}
			
			lineSpacing = se.textHeight;
			thePageWidth = se.pageWidth;
			se.bVisited = true; //訪問したよマーク
			int i;
			// Meshes from the page before last are freed. Deep copies of the outgoing page's
			// meshes go into prevMeshes before the originals are disposed and meshes is cleared.
			for(i=0;i<prevMeshes.Count;i++){
				FMesh sm = (FMesh)prevMeshes[i];
				sm.mesh.Dispose();
			}
			prevMeshes.Clear();
			
			for(i=0;i<meshes.Count;i++){
				FMesh sm1 = (FMesh)meshes[i];
				FMesh sm2 = sm1.deepCopy(device);
				prevMeshes.Add(sm2);
				sm1.mesh.Dispose();
			}
			meshes.Clear();

			//ヘッダー
			if (se.headerText !=""){
				CreateHeaderFont(se.headerFont,se.headerSize);
			}
			// The header animation restarts only when the header text changes, not on every page.
			if (nowHeaderText != se.headerText){
				headerCounter = headerCounterMax;
				nowHeaderText = se.headerText;
			}
			//フッター
			if (se.footerImageFile != ""){
				// A footer alignment change restarts the footer animation even when the image is
				// unchanged.
				if (se.footerAlign != nowFooterAlign){
					footerCounter = footerCounterMax;
				}
				nowFooterAlign = se.footerAlign;
				DoLoadFooterImage(se.footerImageFile);
			}
			//背景イメージ
			if (se.bgImageFile != ""){
				DoLoadBgImage(se.bgImageFile);
			}
			//ゴトー
			if (se.type ==  CSlideElement.TYPE.TYPE_GOTO){
				int a = SearchLabel(se.text);
				if (a != -1 && a != page && gotoHops < slide.GetMaxPage()){
					gotoHops++;
					SetPageWithDir(a,dir);
					gotoHops = 0;
					return true;
				}
			}
			//時間ならば
			if (se.waitTime != 0 && dir >= 0){
				timer_Slideshow.Enabled = true;
				timer_Slideshow.Interval = se.waitTime;
				timer_Slideshow.Start();
			}else{
				timer_Slideshow.Stop();
				timer_Slideshow.Enabled = false;
			}
			StopTheVideo();
			if (se.type != CSlideElement.TYPE.TYPE_WEB){
				StopWeb(currentPage);
			}
			if (IsEffectEnable(21)){
				SetupBlast();
			}
			if (IsEffectEnable(12)){
				upVector.X = 3;
			}
			// Resets the per-page animation state that the render loop counts down from.
			videoDrawMode  = VideoDrawMode.OFF;
			particleTimer = 60;
			flashTimer  = flashTimerMax;
			dissolveAlpha = 0;
			masterAlpha   = 255;
			blurCounter = 0;
			penCounter = penCounterMax;
            backlightCounter = 0;
			bool bTree = IsTreeRendering();
			if (bTree){
				SetupTreeButtons();
			}else{
				ClearTreeButtons();
				switch(se.type){
					// A load page opens another file, relative to the current directory, and skips
					// the rest of this setup.
					case CSlideElement.TYPE.TYPE_LOAD:
						DoOpen(Path.Combine(Directory.GetCurrentDirectory(),se.text),true);
						return true;   //ショートカット終了
					case CSlideElement.TYPE.TYPE_TEXT:
						SetupText();
						break;
					case CSlideElement.TYPE.TYPE_IMAGE:
						SetupImage(currentPage);
						break;
					case CSlideElement.TYPE.TYPE_VIDEO_USETEXTURE:
						SetupVideo_TextureMode(currentPage);
						break;
					case CSlideElement.TYPE.TYPE_VIDEO:
						SetupVideo_ControlMode(currentPage);
						break;
					case CSlideElement.TYPE.TYPE_MESH:
						SetupMesh(currentPage);
						break;
					case CSlideElement.TYPE.TYPE_WEB:
						SetupWeb(currentPage);
						break;
				}
			}
			// Effects 17 and 19 both use the camera spline. Effect 18 puts the lens 10 units
			// behind its target on Z. The slide's camera offsets below are added in every case.
			if (IsEffectEnable(17)){
				SetupCamSpline(currentPage);
			}else
			if (IsEffectEnable(19)){
				SetupCamSpline(currentPage);
			}else
			if (IsEffectEnable(18)){
				lensPos = lensPosTgt;
				lensPos.Z -= 10;
			}
			lensPos.X += se.cameraTx;
			lensPos.Y += se.cameraTy;
			lensPos.Z += se.cameraTz;
			
			SetupNextImage(currentPage,dir);
			SetMenuItems();
			// Side windows are refreshed only when the show has pages.
			if (slide.GetMaxPage() != 0 && bNextWindow && nextWindow != null){
				SetNextWindow(page);
			}
			if (slide.GetMaxPage() != 0 && bSideShow){
				SetNextWindowSideShow(page);
			}
			if (slide.GetMaxPage() != 0 && bDisplayNextWord){
				SetNextWord(page);
			}
			bgImageColorCounter = 0;

			SetTitleBar();
			if (bJumpWin && jumpWin != null){
				jumpWin.SetPage(currentPage);
			}
			if (se.wavFileName != ""){
				PlaySound(se.wavFileName);
			}
			// A page without BGM stops any music still playing.
			if (se.bgmFileName != ""){
				PlayBGM(se.bgmFileName,se.bgmRepeat);
			}else{
				StopBGM();
			}
			if (se.isTimeKeeperStart){
				// bTimeKeeper is cleared before calling the menu handler, and the keeper is
				// started only if not already running.
				if (bTimeKeeper == false || timeKeeper == null){
					bTimeKeeper = false;
					timeKeeperToolStripMenuItem_Click(this,null);
				}
				if (timeKeeper != null && timeKeeper.isStarted() == false){
					timeKeeper.Start();
					this.Focus();  //timerpanelのボタンにフォーカスがいくと、スペース押下で停止しちゃう
				}
			}
            if (timeKeeper != null)
            {
                timeKeeper.RecSlideStart(currentPage, slide.GetMaxPage());
            }
			SetLight();
			return true;
		}
		void PlaySound(string wavFileName)
		{
			if (soundPlayer != null && System.IO.File.Exists(wavFileName)){
				soundPlayer.SoundLocation = wavFileName;
				soundPlayer.Play();
			}
		}
		
		/// <summary>
		/// Fills the 15 "next" menu items with previews of the next 15 pages. Text is always black;
		/// a background within 40 of black on every channel becomes gray. The RGB(1,1,1) and
		/// out-of-range black backgrounds both turn gray.
		/// </summary>
		private void SetMenuItems()
		{
			for(int i=1;i<=15;i++){
				ToolStripMenuItem ss = null;
				switch(i){
				case 1:
					ss = next1ToolStripMenuItem;
					break;
				case 2:
					ss = next2ToolStripMenuItem;
					break;
				case 3:
					ss = next3ToolStripMenuItem;
					break;
				case 4:
					ss = next4ToolStripMenuItem;
					break;
				case 5:
					ss = next5ToolStripMenuItem;
					break;
				case 6:
					ss = next6ToolStripMenuItem;
					break;
				case 7:
					ss = next7ToolStripMenuItem;
					break;
				case 8:
					ss = next8ToolStripMenuItem;
					break;
				case 9:
					ss = next9ToolStripMenuItem;
					break;
				case 10:
					ss = next10ToolStripMenuItem;
					break;
				case 11:
					ss = next11ToolStripMenuItem;
					break;
				case 12:
					ss = next12ToolStripMenuItem;
					break;
				case 13:
					ss = next13ToolStripMenuItem;
					break;
				case 14:
					ss = next14ToolStripMenuItem;
					break;
				case 15:
					ss = next15ToolStripMenuItem;
					break;
				}
				ss.Text = GetText(currentPage+i,true);
				Color c  = GetBgColor(currentPage+i);
				Color c2 = Color.Black;
				if (IsColorNear(c,c2,40)){
					c = Color.Gray;
				}
				ss.ForeColor = c2;
				ss.BackColor = c;
			}
		}
		/// <summary>
		/// Strict per-channel test, ignoring alpha. With diff 40, (39,0,0) is near black but
		/// (40,0,0) is not.
		/// </summary>
		private bool IsColorNear(Color c1,Color c2,int diff)
		{
			if (System.Math.Abs(c1.R - c2.R) < diff &&
				System.Math.Abs(c1.G - c2.G) < diff &&
				System.Math.Abs(c1.B - c2.B) < diff){
				return true;
			}
			return false;
		}
		/// <summary>
		/// Treats the move as forward (dir 1), so a page's wait time can start the slideshow timer.
		/// </summary>
		private bool SetPage(int page)
		{
			return SetPageWithDir(page,1);
		}
	}
}
