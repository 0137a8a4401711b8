/*
 * Turns keyboard and mouse input on the presentation form into page changes, tree navigation,
 * close-up camera moves, freehand pen strokes and updates to the index overlay, and also holds
 * menu handlers for full screen, autoplay and page skipping. Key strings are first rewritten into
 * a small shared vocabulary (PRRight, PRLeft, Return, PageUp) and then handled by mode: close-up
 * pans the camera targets, tree rendering moves within or out of a tree, and otherwise pages
 * change with a direction. The current slide element's graf point list is shared state: mouse
 * handlers append to it and ClearGraf empties it. The index overlay needs DoSetTheIndex to lay out
 * TheIndexTextList and build indexFont before RenderTheIndex draws it each frame.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.IO;
// Direct3D
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
// AudioVideoPlayback
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.Win32;

namespace DXPresentation
{
    public partial class MainForm : System.Windows.Forms.Form
    {
	/// <summary>
	/// s is a key description such as "Left, Shift". Three stages run in order: navigation that
	/// depends on the mode, index line moves while the index is shown, then global keys. Any key
	/// not matched as Home, End, Tab, PRLeft, PRRight or Return reaches GotoLabel with keyValue
	/// unless Alt or Control is held, and that includes arrows already handled above.
	/// </summary>
	private void theInputFromKeyboard( string s, int keyValue,
					   bool bAlt, bool bControl, bool bShift )
	{
	    // Presenter
	    if ( s == "F5, Shift" || s == "Escape" ) {
		// "F5, Shift" and "Escape" both become PRRight, so they share the close-up branch and the
		// cancel/index branch at the end.
		s = "PRRight";
	    }
	    else if ( s == "B, Shift" ) {
		// "B, Shift" becomes PRLeft, which later toggles background-only the same way Tab does.
		s = "PRLeft";
	    }
	    else if ( s == "Enter" || s == "Prior" ) {
		// Enter and Prior are renamed so they match the "Return" and "PageUp" checks below.
		s = ( s == "Enter" ) ? "Return" : "PageUp";
	    }
	    
	    if ( bCloseUp ) {
		float w;
		// The pan step grows with lens distance. For example, lensPosTgt.Z = -50 gives w = 5, and
		// Shift multiplies it by ten to 50. Lens and look-at targets move by the same amount from
		// the current look-at, so the view shifts without tilting. Pen points are picture-box
		// positions, so they are cleared.
		w = -lensPosTgt.Z/10.0f;
		
		if ( s == "Left" ) {
		    lookatPosTgt.X = lensPosTgt.X = lookatPos.X - w;
		    ClearGraf();
		}
		else
		    if ( s == "Right" ) {
			lookatPosTgt.X = lensPosTgt.X = lookatPos.X + w;
			ClearGraf();
		    }
		    else
			if ( s == "Up" ) {
			    lookatPosTgt.Y = lensPosTgt.Y = lookatPos.Y+ w;
			    ClearGraf();
			}
			else
			    if ( s == "Down" ) {
				lookatPosTgt.Y = lensPosTgt.Y = lookatPos.Y - w;
				ClearGraf();;
			    }
			    else
				if ( s == "Left, Shift" ) {
				    lookatPosTgt.X = lensPosTgt.X = lookatPos.X - w*10.0f;
				    ClearGraf();
				}
				else
				    if ( s == "Right, Shift" ) {
					lookatPosTgt.X = lensPosTgt.X = lookatPos.X + w*10.0f;
					ClearGraf();
				    }
				    else
					if ( s == "Up, Shift" ) {
					    lookatPosTgt.Y = lensPosTgt.Y = lookatPos.Y + w*10.0f;
					    ClearGraf();
					}
					else
					    if ( s == "Down, Shift" ) {
						lookatPosTgt.Y = lensPosTgt.Y = lookatPos.Y - w*10.0f;
						ClearGraf();
					    }
					    else
						if ( s == "PRRight" ) {
						    // In close-up, PRRight goes through the spotlight menu handler. Flow
						    // then continues, so the PRRight branch at the end of the method runs
						    // as well.
						    spotLightToolStripMenuItem_Click( null, null );
						    ClearGraf();
						}
	    }
	    else
		if ( IsTreeRendering() ) {
		    // At a tree's top level (treeDepth 0), backward keys leave for the previous page.
		    // Deeper in the tree, they return to the parent page.
		    if ( s == "Left" || s == "Back" || s == "PageUp" ) {
			// escape the tree
			CSlideElement se = null;
			slide.GetSlideElement( currentPage, ref se );

			if ( se.treeDepth == 0 ) {
			    SetPageWithDir( currentPage - 1, -1 );
			}
			else {
			    EscapeTreeRoot();
			}
		    }
		    else
			if ( s == "Left, Shift" || s == "Left, Control" ) {
			    // Walks backwards to the nearest page that is outside any tree.
			    EscapeTreePrev();
			}
			else
			    if ( s == "Right" || s == "Space" || s == "Next" ||
				 s == "Right, Shift" || s == "Right, Control" ) {

				CSlideElement se = null;
				slide.GetSlideElement( currentPage, ref se );

				// Forward keys leave the tree only from its top level. At deeper levels they do
				// nothing here.
				if ( se.treeDepth == 0 ) {
				    EscapeTree();
				}
			    }
		}
		else {
		    // not tree rendering
		    int newpage = -1; // invalid page number
		    // dir stays 0 when no navigation key matched, and that skips the page change below.
		    int dir = 0;

		    if ( s == "Left" || s == "Back" || s == "PageUp" ) {
			newpage = currentPage - 1;
			dir = -1;
		    }
		    else
			if ( s == "Right" || s == "Space" || s == "Next" ) {
			    // Forward moves are blocked while IsThereHiddenItems reports true, which leaves
			    // dir at 0.
			    if ( ! IsThereHiddenItems() ) {
				newpage = currentPage + 1;
				dir = 1;
			    }
			}
			else
			    if ( s == "Right, Shift" ) {
				newpage = currentPage + 10;
				dir = 1;
			    }
			    else
				if ( s == "Left, Shift" ) {
				    newpage = currentPage - 10; 
				    dir = -1;
				}
				else
				    if ( s == "Right, Control" ) {
					// NextLabel returns -1 when there is no label in that direction, and then the
					// whole method returns.
					newpage = NextLabel( true );
					if ( newpage == -1 )
					    return;
					dir = 1;
				    }
				    else
					if ( s == "Left, Control" ) {
					    newpage = NextLabel( false );
					    if ( newpage == -1 )
						return;
					    dir = -1;
					}

		    if ( dir != 0 ) {

			if ( bDisplayIndex ) {
			    bDisplayIndex = false;
 			}

			// The target is clamped to the valid range. For example, page 3 with Shift+Left gives
			// -7 and becomes 0. Page 95 with Shift+Right in a 100-page slide gives 105 and becomes
			// 99.
			if ( newpage < 0 )
			    newpage = 0;
			if ( newpage >= slide.GetMaxPage() )
			    newpage = slide.GetMaxPage() - 1;

			CSlideElement se = null;
			slide.GetSlideElement( newpage, ref se );
			
			if ( se.treeMode == CSlideElement.TREEMODE.NONE ) {
			    SetPageWithDir( newpage, dir );
			}
			else {
			    // tree version
			    currentPage = newpage;
			    if ( dir == -1 ) {
				// left key pressed
				EscapeTreeTopRoot();
			    }
			    else {
				if ( se.treeMode == CSlideElement.TREEMODE.STARTTREE ) {
				    SetPageWithDir( newpage, dir );
				}
				else {
				    EscapeTreeTopRoot();
				}
			    }
			}
		    }
		}

	    // Up and Down select the previous or next index line only while the index is shown.
	    if ( bDisplayIndex ) {
		if ( s == "Up" ) {
		    DoKeyInputForDisplayIndex( true );
		}
		else
		    if ( s == "Down") {
			DoKeyInputForDisplayIndex( false );
		    }
	    }

	    // Home and End return early so they never reach GotoLabel.
	    if ( s == "Home" ) {
		SetPage( 0 );
		return;
	    }

	    if ( s == "End" ) {
		SetPage( slide.GetMaxPage() - 1 );
		return;
	    }

	    // The web browser and the video panel are separate controls drawn over the picture, so
	    // background-only mode has to hide them itself. The video panel is touched only in
	    // TOCONTROL mode.
	    if ( s == "Tab" || s == "PRLeft" ) {
		// Toggle Background Only
		bBgOnly = ! bBgOnly;
		bgonlyToolStripMenuItem.Checked = bBgOnly;

		if ( bWebBrowser ) {
		    webBrowser.Visible = ! bBgOnly;
		    webBrowser.Update();
		}

		if ( videoDrawMode == VideoDrawMode.TOCONTROL ) {
		    videoPanel.Visible = ! bBgOnly;
		}
	    }
	    else
		if ( s == "PRRight" ) {
		    // PRRight works in order of priority: it cancels the express bar first, otherwise the
		    // countdown, and only then toggles the index.
		    if ( toolStripExpressBar.Visible ) {
			expressBar_toolStripButtonCancel_Click( this, null );
			return;
		    }

		    if ( bCountDown ) {
			setCountDown( false );
			return;
		    }

		    DoSwitchDisplayIndex();
		}
		else
		    if ( s == "Return" ) {
			DoSwitchDisplayIndex();
		    }
		    else {
			if ( ! bAlt &&  ! bControl ) {
			    GotoLabel( keyValue );
			}
		    }

	}

	/// <summary>
	/// Does nothing on video pages. Pen strokes are cleared before the toggle, and turning the
	/// index on rebuilds its layout with the slide-in animation reset.
	/// </summary>
	private void DoSwitchDisplayIndex()
	{
	    if ( slide == null )
		return;

	    CSlideElement se = null;
	    slide.GetSlideElement( currentPage, ref se );

	    if ( se.type == CSlideElement.TYPE.TYPE_VIDEO )
		return;

	    ClearGraf();

	    bDisplayIndex = ! bDisplayIndex;
	    if ( bDisplayIndex ) {
		DoSetTheIndex( true );
	    }
	}
	
	/// <summary>
	/// Draws a screen-space quad as a two-triangle fan (0-1-2, 0-2-3) of pre-transformed vertices
	/// (Rhw 1), so X and Y are pixels. The right edge leans outward by indexBgMargin towards Y = 0.
	/// The vertex buffer is created and disposed on every call.
	/// </summary>
	private void RendIndexBg( System.Drawing.Color upper, System.Drawing.Color upper2,
				  System.Drawing.Color lower, System.Drawing.Color lower2,
				  int width, int height )
	{
	    VertexBuffer vbuf = new VertexBuffer( typeof( CustomVertex.TransformedColored ),
						  4,
						  device,
						  0,
						  CustomVertex.TransformedColored.Format,
						  Pool.Managed );

	    CustomVertex.TransformedColored[] verts = new CustomVertex.TransformedColored[4];

	    verts[0].X = 0;
	    verts[0].Y = height;
	    verts[0].Z = 0;
	    verts[0].Rhw = 1.0f;
	    verts[0].Color = upper.ToArgb();

	    verts[1].X = width;
	    verts[1].Y = height - indexBgMargin;;
	    verts[1].Z = 0;
	    verts[1].Rhw = 1.0f;
	    verts[1].Color = upper2.ToArgb();

	    verts[2].X = width + indexBgMargin;
	    verts[2].Y = 0;
	    verts[2].Z = 0;
	    verts[2].Rhw = 1.0f;
	    verts[2].Color = lower2.ToArgb();

	    verts[3].X = 0;
	    verts[3].Y = 0;
	    verts[3].Z = 0;
	    verts[3].Rhw = 1.0f;
	    verts[3].Color = lower.ToArgb();

	    // Locking with offset and size 0 maps the whole four-vertex buffer.
	    GraphicsStream stm = vbuf.Lock( 0, 0, 0 );
	    stm.Write( verts );
	    vbuf.Unlock();
	    
	    stm.Dispose();

            device.SetStreamSource( 0, vbuf, 0 );

            device.VertexFormat = CustomVertex.TransformedColored.Format;
            device.DrawPrimitives( PrimitiveType.TriangleFan, 0, 2 );

	    vbuf.Dispose();
	}

	/// <summary>
	/// Runs once per frame while the index is shown. It returns quietly until DoSetTheIndex has
	/// built indexFont and the list has entries.
	/// </summary>
	private void RenderTheIndex( CSlideElement se )
	{
	    if ( slide == null )
		return;

	    if ( indexFont == null )
		return;

	    if ( TheIndexTextList == null )
		return;
	    if ( TheIndexTextList.Count == 0 )
		return;

	    device.SetTexture( 0, null );
	    device.RenderState.AlphaBlendEnable = true;
	    device.RenderState.SourceBlend = Blend.SourceAlpha;
	    device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
	    device.RenderState.ZBufferEnable = false;
	    
	    // Eases the background width towards indexBgTx by 15% of the remaining gap each frame. For
	    // example, starting at 0 with a target of 400 gives 60, then 111.
	    indexBgX = (int)( indexBgX + ( indexBgTx - indexBgX )*0.15f );

	    // Fade-in progress covers 5% of the remaining distance to 1 each frame (0, 0.05, 0.0975,
	    // ...). It scales both alpha values.
	    indexBgProgress = indexBgProgress + ( 1.0d - indexBgProgress )*0.05d;
	    if ( indexBgProgress > 1.0d )
		indexBgProgress = 1.0d;

	    int alpha_upper = (int)(254.0f*indexBgProgress);
	    int alpha_lower = (int)(190.0f*indexBgProgress);

	    RendIndexBg( System.Drawing.Color.FromArgb( alpha_upper,   0, 0, 0 ),
			 System.Drawing.Color.FromArgb( alpha_lower,   se.bgcolor2.R, se.bgcolor2.G, se.bgcolor2.B ),
			 System.Drawing.Color.FromArgb( alpha_upper,   0, 0, 0 ),
			 System.Drawing.Color.FromArgb( alpha_lower,   0, 0, 0 ),
			 indexBgX, indexBgHeight );

	    // Pen strokes are drawn over the background and under the index text.
	    RendTheGraf( se );

	    int i;

	    for ( i = 0 ; i < TheIndexTextList.Count ; i++ ) {
		IndexElement ie = (IndexElement)TheIndexTextList[i];
		ie.Drive( 1.0f );

		// A line is drawn only while its waitCounter is 0. DoSetTheIndex sets this to 0 for the
		// current line and to 10 + i for the others when it resets.
		if ( ie.waitCounter == 0 ) {
		    System.Drawing.Color tcolor;
		    tcolor = new System.Drawing.Color();

		    if ( i == indexFontLine ) {
			// The blink factor steps by 0.05 and wraps after passing 1, so alpha = (1 - f³)·254
			// cycles about every 21 frames. For example, f = 0.5 gives 222.
			indexBlinkFact = indexBlinkFact + 0.05d;
			if ( indexBlinkFact > 1.0d )
			    indexBlinkFact = 0.0d;

			int tcol = (int)((1.0d-(indexBlinkFact*indexBlinkFact*indexBlinkFact))*254.0d);
			tcolor = System.Drawing.Color.FromArgb( tcol, 255, 255, 64 );
		    }
		    else {
			tcolor = System.Drawing.Color.FromArgb( alpha_lower, 235, 235, 235 );
		    }
	    
		    System.Drawing.Rectangle rect =
			new System.Drawing.Rectangle( (int)(ie.x),
						      (int)(ie.y),
						      indexFontWidth,
						      indexFontHeight );
	    
		    indexFont.DrawText( null, ie.indexText,
					rect,
					DrawTextFormat.SingleLine, tcolor );
		}
	    }

	    device.RenderState.AlphaBlendEnable = false;
	}
	
	/// <summary>
	/// While the index is hidden, the first press only shows it. A move changes the page to the
	/// neighbouring entry's page and leaves indexFontLine as it is. With indexFontLine at -1, Up
	/// does nothing and Down goes to entry 0.
	/// </summary>
	private void DoKeyInputForDisplayIndex( bool bUp )
	{
	    if ( bDisplayIndex == false ) {
		DoSwitchDisplayIndex();
		return;
	    }

	    if ( TheIndexTextList.Count <= 1 ) {
		return;
	    }

	    if ( bUp ) {
		if ( indexFontLine >= 1 ) {
		    int newLine = indexFontLine - 1;
		    IndexElement iex = (IndexElement)TheIndexTextList[ newLine ];
		    SetPage( iex.page );
		}
	    }
	    else {
		if ( indexFontLine <= TheIndexTextList.Count - 2 ) {
		    int newLine = indexFontLine + 1;
		    IndexElement iex = (IndexElement)TheIndexTextList[ newLine ];
		    SetPage( iex.page );
		}
	    }
	}

	private void DoSetTheIndex( bool bReset )
	{
	    if ( slide == null )
		return;

	    if ( TheIndexTextList == null )
		return;
	    if ( TheIndexTextList.Count == 0 )
		return;

	    indexFontLine = -1;
		
	    int i;
	    for ( i = 0 ; i < TheIndexTextList.Count - 1 ; i++ ) {
		IndexElement iex0 = (IndexElement)TheIndexTextList[ i ];
		IndexElement iex1 = (IndexElement)TheIndexTextList[ i + 1 ];

		if ( iex0.page <= currentPage && currentPage < iex1.page ) {
		    indexFontLine = i;
		    break;
		}
	    }
		
	    if ( indexFontLine == -1 ) {
		IndexElement iex = (IndexElement)TheIndexTextList[ TheIndexTextList.Count - 1 ];
		if ( iex.page <= currentPage ) {
		    indexFontLine = TheIndexTextList.Count - 1;
		}
	    }

	    indexBgHeight = pictureBox.ClientSize.Height;
	    // Line height is (client height - 80) / entry count, capped at 96. For example, 600 px
	    // with 10 entries gives 52, and the font height is 80% of that, which is 41.
	    indexFontHeight = ( pictureBox.ClientSize.Height - 80 )/TheIndexTextList.Count;
	    indexFontWidth = pictureBox.ClientSize.Width;

	    if ( indexFontHeight > 96 ) {
		indexFontHeight = 96;
	    }

	    // The font is rebuilt on every call because its height depends on window size and entry
	    // count. The previous font is disposed first.
	    if ( indexFont != null ) {
		indexFont.Dispose();;
	    }

	    CSlideElement se = null;
	    
	    slide.GetSlideElement( currentPage, ref se );

	    FontDescription descr = new FontDescription();
	    descr.Height = (int)( indexFontHeight*0.8f );
	    descr.Weight = FontWeight.Normal;
	    descr.FaceName = se.headerFont;
	    descr.CharSet = taldeviaLanguage.GetDXCharacterSet();

	    indexFont = new Microsoft.DirectX.Direct3D.Font( device, descr );

	    int maxWidth = 0;

	    for ( i = 0 ; i < TheIndexTextList.Count ; i++ ) {
		IndexElement ie = (IndexElement)TheIndexTextList[ i ];

		// Rows sit at fixed Y positions. The current line's target is indented by a fifth of the
		// line height and starts nearly in place. The other lines start 240 px left of their
		// target.
		ie.y = ie.ty = i*indexFontHeight + indexBgMargin;

		if ( i == indexFontLine ) {
		    ie.tx = 20 + indexFontHeight/5;
		    ie.x = -20.0f;
		    ie.waitCounter = 0;
		    ie.counter = 0.0d;
		}
		else {
		    ie.tx = 20.0f;
		    ie.x = -220.0f;
		    ie.waitCounter = 10 + i;
		    ie.counter = 0.0d;
		}

		System.Drawing.Rectangle rect = new System.Drawing.Rectangle();

		// CalculateRect measures the text without drawing it. The widest line plus 100 becomes the
		// target width of the background.
		indexFont.DrawText( null, ie.indexText, ref rect, DrawTextFormat.CalculateRect, System.Drawing.Color.White );
		if ( maxWidth < rect.Width )
		    maxWidth = rect.Width;
		
		// Without a reset, the slide-in is skipped: lines snap to their targets and are visible at
		// once.
		if ( bReset == false ) {
		    ie.x = ie.tx;
		    ie.waitCounter = 0;
		}
	    }

	    indexBgTx = maxWidth + 100;

	    // A reset makes the background grow from width 0 and fade in. Otherwise it takes its full
	    // width at once.
	    if ( bReset ) {
		indexBgX = 0;
		indexBgProgress = 0.0d;
	    }
	    else {
		indexBgX = indexBgTx;
	    }
	}

	/// <summary>
	/// Reloads the last opened file and then returns to the same page number. Any relative paths
	/// opened during DoLoad resolve against the file's folder.
	/// </summary>
	private void reloadToolStripMenuItem_Click( object sender, EventArgs e )
	{
	    int p = currentPage;
	    if ( System.IO.File.Exists( lastOpenedFileName ) ) {
		lastOpenedFileModified = System.IO.File.GetLastWriteTime( lastOpenedFileName );
		System.IO.Directory.SetCurrentDirectory( System.IO.Path.GetDirectoryName( lastOpenedFileName ) );

		slide.DoLoad( ref lastOpenedFileName, TheIndexTextList );
		InitSlideStat();

		DoReopenJumpWindow();

		skipWhenMirror = slide.GetMirrorWait();

		SetPage( p );
	    }
	}
	
	/// <summary>
	/// Ignores indices out of range and meshes with montaIndex -1. Every mesh in the clicked mesh's
	/// group gets the opposite of the clicked mesh's previous state, so the group stays in step
	/// even if its members differed.
	/// </summary>
	private void DoMontaClick( int idx )
	{
	    if ( idx < 0 || idx >= meshes.Count )
		return;

	    FMesh m = (FMesh)meshes[ idx ];
	    int montaIdx = m.montaIndex;

	    if ( montaIdx == -1 )
		return;

	    bool bPrevMontaEnable = m.montaEnable;

	    for ( int i = 0 ; i < meshes.Count ; i++ ) {
		FMesh mi = (FMesh)meshes[i];
		if ( mi.montaIndex == montaIdx ) {
		    mi.montaEnable = ! bPrevMontaEnable;
		}
	    }
	}

	/// <summary>
	/// Button 0 returns to the parent page. Any other button jumps to its own page. Either way, the
	/// button for that page starts blinking from counter 0.
	/// </summary>
	private void DoTreeButtonClick( int treeBtnidx )
	{
	    TreeButton tb = (TreeButton)TreeButtons[ treeBtnidx ];

	    if ( treeBtnidx == 0 ) {
		EscapeTreeRoot();

		TreeButtonBlinkIndex = tb.pageIndex;
	    }
	    else {
		SetPage( tb.pageIndex );
		TreeButtonBlinkIndex = tb.pageIndex;
	    }
	    TreeButtonBlinkCounter = 0;
	}

	/// <summary>
	/// Scans forward from the current page to the first page with treeMode NONE. If no such page
	/// exists, j ends at GetMaxPage() and that value is passed to SetPage.
	/// </summary>
	private void EscapeTree()
	{
	    int j = 0;
	    j = currentPage;

	    while ( j < slide.GetMaxPage() ) {
		CSlideElement se = null;
		slide.GetSlideElement( j, ref se );

		if ( se.treeMode == CSlideElement.TREEMODE.NONE )
		    break;

		j++;
	    }
	    SetPage( j );
	}

	/// <summary>
	/// Scans backward, including the current page, for a page outside any tree. It falls back to
	/// page 0.
	/// </summary>
	private void EscapeTreePrev()
	{
	    int j = 0;
	    j = currentPage;

	    while ( j >= 0 ) {
		CSlideElement se = null;
		slide.GetSlideElement( j, ref se );

		if ( se.treeMode == CSlideElement.TREEMODE.NONE )
		    break;

		j--;
	    }
	    if ( j < 0 )
		j = 0;

	    SetPage( j );
	}

	// return to the parent page
	private void EscapeTreeRoot()
	{
	    CSlideElement se = null;
	    if ( slide.GetSlideElement( currentPage, ref se ) ) {
		SetPage( se.parentIndex );
	    }
	}

	/// <summary>
	/// Scans backward, including the current page, for the nearest STARTTREE page. It falls back to
	/// page 0 if none is found.
	/// </summary>
	private void EscapeTreeTopRoot()
	{
	    int j = 0;
	    j = currentPage;

	    while ( j >= 0 ) {
		CSlideElement se = null;
		slide.GetSlideElement( j, ref se );

		if ( se.treeMode == CSlideElement.TREEMODE.STARTTREE )
		    break;

		j--;
	    }
	    if ( j < 0 )
		j = 0;

	    SetPage( j );
	}

	/// <summary>
	/// Returns the point where the line from v0 towards v1 meets Z = 0, because s scales the unit
	/// direction until -v0.Z has been covered. For example, v0 = (0,0,-10) with direction (0,0,1)
	/// gives s = 10 and the origin. A direction with Z = 0 gives a zero divisor.
	/// </summary>
	private Microsoft.DirectX.Vector3 CalcIntersectPos( Microsoft.DirectX.Vector3 v0,
							    Microsoft.DirectX.Vector3 v1,
							    float z )
	{
	    Microsoft.DirectX.Vector3 newv = v1 - v0;
	    Microsoft.DirectX.Vector3 newnv = Vector3.Normalize( newv );
	    float s = -v0.Z/newnv.Z;
	    return v0 + newnv*s;
	}

	/// <summary>
	/// A toggle. Entering close-up casts a ray under the mouse through the near and far planes,
	/// aims at its hit point on Z = 0, and saves the old targets and spotlight size so leaving can
	/// restore them.
	/// </summary>
	private void DoCloseUp()
	{
	    if ( bCloseUp == false ) {
		bCloseUp = true;

		// close up

		System.Drawing.Point ps = this.PointToClient( System.Windows.Forms.Cursor.Position );
		
		Vector3 v0 = Vector3.Unproject( new Vector3( (float)ps.X, (float)ps.Y, device.Viewport.MinZ ),
						device.Viewport, 
						device.Transform.Projection,
						device.Transform.View, 
						Matrix.Identity );

		Vector3 v1 = Vector3.Unproject( new Vector3( (float)ps.X, (float)ps.Y, device.Viewport.MaxZ ),
						device.Viewport, 
						device.Transform.Projection,
						device.Transform.View, 
						Matrix.Identity );

		// calculate the interesection pos
		// with z=0 plane
		Vector3 inters = CalcIntersectPos( v0, v1, 0 );
		oldCloseupLens = lensPosTgt;
		oldCloseupLookat = lookatPosTgt;

		lookatPosTgt = inters;
		
		lensPosTgt = inters;
		// The lens Z is scaled by spotLightSize / 4. For example, lensPos.Z = -40 with size 2
		// gives -20, which is half the distance.
		lensPosTgt.Z = lensPos.Z / (4.0f/(float)spotLightSize);

		oldSpotLightSize = spotLightSize;
	    }
	    else {
		// open to normal
		lensPosTgt = oldCloseupLens;
		lookatPosTgt = oldCloseupLookat;
		bCloseUp = false;
		spotLightSize = oldSpotLightSize;
	    }

	    MouseMode = MouseModes.NONE;
	    ClearGraf();
	}

	/// <summary>
	/// Any press first cancels a running countdown. actidx is 0 for left alone, 1 for right alone,
	/// and 2 for both buttons together or for middle.
	/// </summary>
	void pictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	    cursorCounter = 0;
	    
	    if ( bCountDown ) {
		setCountDown( false );
		return;
	    }

	    int actidx;

	    if ( ( e.Button & System.Windows.Forms.MouseButtons.Left ) == System.Windows.Forms.MouseButtons.Left ) {
		if ( ( System.Windows.Forms.Control.MouseButtons &
		       System.Windows.Forms.MouseButtons.Right ) == System.Windows.Forms.MouseButtons.Right ) {
		    actidx = 2;
		}
		else {
		    actidx = 0;
		}
	    }
	    else
		if ( e.Button == System.Windows.Forms.MouseButtons.Right ) {
		    if ( ( System.Windows.Forms.Control.MouseButtons &
			   System.Windows.Forms.MouseButtons.Left ) == System.Windows.Forms.MouseButtons.Left ) {
			actidx = 2;
		    }
		    else {
			actidx = 1;
		    }
		}
		else
		    if ( e.Button == System.Windows.Forms.MouseButtons.Middle ) {
			actidx = 2;
		    }
	            else {
			return;
		    }

	    switch ( actidx ) {
		case 0:	// Left
		    // A left press checks in order: a monta mesh, then a tree button, and otherwise starts
		    // a pen stroke.
		    int montaIdx = IsMontaPick( e.X, e.Y );
		    if ( montaIdx != -1 ) {
			DoMontaClick( montaIdx );
			return;
		    }

		    if ( IsTreeRendering() ) {
			// Find the Tree Buttons
			int x = IsTreeButtonPick( e.X, e.Y );
			if ( x != -1 ) {
			    DoTreeButtonClick( x );
			    return;
			}
		    }

		    MouseMode = MouseModes.PAINT;
		    bMouseMove = false;
		    oldPenPoint = e.Location;

		    CSlideElement se = null ;
		    if ( slide.GetSlideElement( currentPage, ref se ) == true ) {
			if ( se.graf.Count > 0 ) {
			    // The (-1,-1) point separates this stroke from the previous ones in the same list.
			    System.Drawing.Point invp = new System.Drawing.Point( -1, -1 );
			    se.graf.Add( invp );
			    se.graf.Add( e.Location );
			}
			else {
			    se.graf.Add( e.Location );
			}
		    }
		    break;

		// A right press leaves a tree only from its top level. Outside trees it advances a page
		// unless hidden items remain.
		case 1: // Right
		    if ( IsTreeRendering() ) {
			CSlideElement ser = null;
			slide.GetSlideElement( currentPage, ref ser );

			if ( ser.treeDepth == 0 ) {
			    EscapeTree();
			    return;
			}
		    }
		    else {
			if ( IsThereHiddenItems() ) {
			    // no rendered yet
			    return;
			}

			bDisplayIndex = false;
			
			SetPage( currentPage + 1 );
		    }
		    break;

		// If there is a stroke (two or more points), only the strokes are cleared. A single point
		// is what a left press leaves when right is added, so it is cleared and the spotlight is
		// toggled. An empty list only toggles the spotlight.
		case 2: // Left + Right
		    CSlideElement sed = null;
		    if ( slide.GetSlideElement( currentPage, ref sed ) ) {
			if ( sed.graf.Count >= 2 ) {
			    sed.graf.Clear();
			}
			else
			    if ( sed.graf.Count == 1 ) {
				sed.graf.Clear();
				spotLightToolStripMenuItem_Click( null, null );
			    }
		        	else {
				    spotLightToolStripMenuItem_Click( null, null );
				}
		    }
		    break;
	    }
	}

	private void ClearGraf()
	{
	    if ( slide == null )
		return;

	    CSlideElement se = null ;
	    if ( slide.GetSlideElement( currentPage, ref se ) == true ) {
		if ( se.graf.Count != 0 ) {
		    se.graf.Clear();
		}
	    }
	}

	/// <summary>
	/// A left release in paint mode without movement acts as a click: close-up while the spotlight
	/// is on, otherwise a step back. With movement, it ends the stroke with a final point.
	/// </summary>
	void pictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	    switch ( e.Button ) {
		case MouseButtons.Left:
		    if ( MouseMode == MouseModes.PAINT ) {
			if ( bMouseMove == false ) {
			    if ( bSpotLight == true ) {
				// Closeup Mode
				DoCloseUp();
			    }
			    else if ( IsTreeRendering() ) {
				// The next page should be escaped this tree
				CSlideElement se = null;
				slide.GetSlideElement( currentPage, ref se );

				if ( se.treeDepth == 0 ) {
				    bDisplayIndex = false;
				    SetPageWithDir( currentPage - 1, -1 );
				}
			    }
			    else {
				// The same clamping and tree rules as a backward key press outside tree rendering.
				int newPage = currentPage - 1;
				if ( newPage < 0 )
				    newPage = 0;
				if ( newPage >= slide.GetMaxPage() ) {
				    newPage = slide.GetMaxPage() - 1;
				}

				CSlideElement se = null;
				slide.GetSlideElement( newPage, ref se );

				if ( se.treeMode == CSlideElement.TREEMODE.NONE ) {
				    bDisplayIndex = false;
				    SetPageWithDir( newPage, -1 );
				}
				else {
				    currentPage = newPage;
				    bDisplayIndex = false;
				    EscapeTreeTopRoot();
				}
			    }
			}
			else {
			    // mouse has moved
			    CSlideElement se = null ;
			    if ( slide.GetSlideElement( currentPage, ref se ) == true ) {
				se.graf.Add( e.Location );
			    }
			}
			MouseMode = MouseModes.NONE;
		    }

		    break;
	    }
	}

	void pictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	    // Any real movement sets cursorCounter back to its maximum.
	    if ( oldCursorPoint != e.Location )
		cursorCounter = cursorCounterMax;
	    oldCursorPoint = e.Location;

	    switch ( MouseMode ) {
		case MouseModes.PAINT:
		    bMouseMove = true;
	        
		    // Uses the squared distance, so no square root is needed. For example, a move of (3,4)
		    // gives 25, and a point is added only if penSize is at most 25. This thins the
		    // stroke's points.
		    int distx = ( ( e.Location.X - oldPenPoint.X ) ) *
			( ( e.Location.X - oldPenPoint.X ) );
		    int disty = ( ( e.Location.Y - oldPenPoint.Y ) ) *
			( ( e.Location.Y - oldPenPoint.Y ) );
		    int distance = distx + disty;

		    CSlideElement se = null ;
		    if ( slide.GetSlideElement( currentPage, ref se ) == true ) {
			if ( distance >= se.penSize ) {
			    se.graf.Add( e.Location );
			    oldPenPoint = e.Location;
			}
		    }
		    break;
	    }
	}

	void pictureBox_MouseEnter(object sender, EventArgs e)
	{
	    SetCursorByMode();
	}

	void pictureBox_MouseHover(object sender, EventArgs e)
	{
	}

	void pictureBox_MouseLeave(object sender, EventArgs e)
	{
	}

	void fullscreenToolStripMenuItem_Click_1(object sender, EventArgs e)
	{
	    if ( videoDrawMode == VideoDrawMode.TOTEXTURE ) {
		return;
	    }
	    
	    DoSwitchFullScreen();

	    // The current page is applied again after the window size changes.
	    SetPage( currentPage );
	}

	/// <summary>
	/// Skipped in TOTEXTURE mode and for forms with a FixedSingle border. Entering switches off the
	/// mirror tool and saves the window state and style. It un-maximizes before reading ClientSize
	/// so the size saved for restoring is the normal one.
	/// </summary>
	private void DoSwitchFullScreen()
	{
	    // Key may be pressed in VIDEONG mode
	    if ( videoDrawMode == VideoDrawMode.TOTEXTURE ) {
		return;
	    }

	    if ( FormBorderStyle == FormBorderStyle.FixedSingle ) {
		return;
	    }

	    if ( _bScreenMode == false ) {

		if ( bMirrorTool ) {
		    secondDisplayToolStripMenuItem_Click(this, null);
		}

		prevFormState = WindowState;
		prevFormStyle = FormBorderStyle;

		if ( WindowState == FormWindowState.Maximized ) {
		    WindowState = FormWindowState.Normal;
		}

		prevFormSize = ClientSize;

		menuStrip1.Visible = false;
		FormBorderStyle = FormBorderStyle.None;
		WindowState = FormWindowState.Maximized;
		
		_bScreenMode = true;
	    }
	    else {
		menuStrip1.Visible = true;
		ClientSize = prevFormSize;


		// Leaving goes through Normal first when the saved state was Maximized. The border style
		// is restored before the state is reapplied.
		if ( prevFormState == FormWindowState.Maximized ) {
		    WindowState = FormWindowState.Normal;
		}
		FormBorderStyle = prevFormStyle;
		WindowState = prevFormState;

		_bScreenMode = false;
	    }

	    fullscreenToolStripMenuItem.Checked = _bScreenMode;
	    fullscreenoffToolStripMenuItem.Checked = _bScreenMode;
	}

	void aboutToolStripMenuItem_Click_1(object sender, EventArgs e)
	{
	    AboutBox1 ab = new AboutBox1();
	    ab.ShowDialog();
	}

	void prevToolStripMenuItem_Click_1(object sender, EventArgs e)
	{
	    SetPage( currentPage - 1 );
	}

	/// <summary>
	/// Each of these handlers asks SetPage for an offset from the current page. Range handling is
	/// left to SetPage.
	/// </summary>
	void next1ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 1 );
	}

	void next2ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 2 );
	}

	void next3ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 3 );
	}

	void next4ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 4 );
	}

	void next5ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 5 );
	}

	void next6ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 6 );
	}

	void next7ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 7 );
	}

	void next8ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 8 );
	}

	void next9ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 9 );
	}

	void next10ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 10 );
	}

	void next11ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 11 );
	}

	void next12ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 12 );
	}

	void next13ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 13 );
	}

	void next14ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 14 );
	}

	void next15ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    SetPage( currentPage + 15 );
	}
	
	/// <summary>
	/// The texture is loaded from the executable's folder. On failure it stays null and a message
	/// is shown. The particle list is always recreated, which drops any existing particles.
	/// </summary>
	private void LoadParticleTexture()
	{
	    try {
		particleTexture_point = TextureLoader.FromFile( device, Path.Combine(exePath, "_effect_point.png") );
	    }
	    catch {
		particleTexture_point = null;
		MessageBox.Show( "particle image '_effect_point.png' is not exists.");
	    }

	    particles = new ArrayList();
	}

	private void AddParticle( Vector3 pos, Vector3 vel, System.Drawing.Color col, ParticleMode mode, int precount_in )
	{
	    Particle p = new Particle();

	    p.vel = vel;
	    p.pos = pos;
	    // Random.Next(30) returns 0–29, so life is 30–59 steps.
	    p.life = rand.Next( 30 ) + 30 ;
	    p.col = col;
	    p.mode = mode;
	    p.precount = precount_in;

	    particles.Add( p );
	}


	/// <summary>
	/// A particle waits out its precount before it moves and ages. Removal runs backwards so
	/// RemoveAt does not shift entries that have not been checked yet.
	/// </summary>
	private void DriveParticle()
	{
	    Particle p = null;
	    int i;

	    for ( i = 0 ; i < particles.Count ; i++ ) {
		p = (Particle)particles[i];
		if ( p.precount != 0 ) {
		    p.precount--;
		}
		else {
		    p.Drive();

		    if ( p.life > 0 )
			p.life--;
		}
	    }

	    for ( i = particles.Count - 1 ; i >= 0 ; i-- ) {
		p = (Particle)particles[i];

		if ( p.life == 0 ) {
		    particles.RemoveAt( i );
		}
	    }
	}

	/// <summary>
	/// Only the menu item that matches the interval is checked, and an interval outside the listed
	/// values leaves all of them unchecked. The timer interval is in milliseconds, so 5 seconds
	/// gives 5000.
	/// </summary>
	private void SetAutoPlayMenu()
	{
	    startToolStripMenuItem.Checked = bAutoPlay;
	    stopToolStripMenuItem.Checked = ! bAutoPlay;

	    sec1ToolStripMenuItem.Checked = ( AutoPlayInterval == 1 );
	    sec2ToolStripMenuItem.Checked = ( AutoPlayInterval == 2 );
	    sec3ToolStripMenuItem.Checked = ( AutoPlayInterval == 3 );
	    sec4ToolStripMenuItem.Checked = ( AutoPlayInterval == 4 );
	    sec5ToolStripMenuItem.Checked = ( AutoPlayInterval == 5 );
	    sec10ToolStripMenuItem.Checked = ( AutoPlayInterval == 10 );
	    sec20ToolStripMenuItem.Checked = ( AutoPlayInterval == 20 );
	    sec30ToolStripMenuItem.Checked = ( AutoPlayInterval == 30 );

	    timer_Autoplay.Interval = AutoPlayInterval*1000;
	    timer_Autoplay.Enabled = bAutoPlay;
	}

	private void startToolStripMenuItem_Click( object sender, EventArgs e )
	{
	    bAutoPlay = true;
	    SetAutoPlayMenu();
	}

	private void stopToolStripMenuItem_Click( object sender, EventArgs e )
	{
	    bAutoPlay = false;
	    SetAutoPlayMenu();
	}

	private void sec1ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    AutoPlayInterval = 1;
	    SetAutoPlayMenu();
	}

	private void sec2ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    AutoPlayInterval = 2;
	    SetAutoPlayMenu();
	}

	private void sec3ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    AutoPlayInterval = 3;
	    SetAutoPlayMenu();
	}

	private void sec4ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    AutoPlayInterval = 4;
	    SetAutoPlayMenu();
	}

	private void sec5ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    AutoPlayInterval = 5;
	    SetAutoPlayMenu();
	}

	private void sec10ToolStripMenuItem_Click(object sender, EventArgs e)
	{
	    AutoPlayInterval = 10;
	    SetAutoPlayMenu();
	}
    }
}
