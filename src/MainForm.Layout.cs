/*
 * Lays out the tree of buttons for the current page and its child pages as 3D text, and aims the
 * camera so the whole tree fits in view. SetupTreeButtons keeps the previous generation in
 * OldTreeButtons. A page that stays in the tree inherits its old position, scale and rotation, and
 * a button that leaves is re-added so it can fade out. SetupText_local turns a slide element's
 * text into one extruded glyph mesh per character and reports the text bounds. It also updates the
 * shared font texture cache and the spark and point-path effects. The rest of the file releases
 * Direct3D resources, resets per-slide state when a file is opened, searches pages by label,
 * routes key previews to theInputFromKeyboard and reveals hidden text groups in meshes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.IO;


namespace DXPresentation
{
    /// <summary>
    /// メインのForm
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// ----------------------------------------------------
        /// ここから図処理
        /// </summary>
        private void SetupTreeButtons() {
            // currentPage is captured once so every lookup below refers to the same page, even if
            // currentPage changes during the rebuild.
            int targetPage = currentPage;

            CSlideElement currentSE = null;
            // When the current page has no element, nothing is rebuilt and the existing buttons
            // stay as they are.
            if (!slide.GetSlideElement(targetPage, ref currentSE)) {
                return;
            }

            // The meshes of the generation before last are released first, because OldTreeButtons
            // is about to be replaced. ArrayList.Clone is shallow, so the new OldTreeButtons
            // shares its TreeButton objects with TreeButtons.
            DisposeTreeButtonMeshes(OldTreeButtons);
            OldTreeButtons = (ArrayList)TreeButtons.Clone();

            // The walk runs backwards so RemoveAt does not shift entries not yet visited. Fully
            // transparent buttons are disposed and dropped here, so they can never be matched or
            // kept as fading copies below.
            for (int i = OldTreeButtons.Count - 1; i >= 0; i--) {
                TreeButton tb = (TreeButton)OldTreeButtons[i];
                if (tb.alpha == 0) {
                    for (int m = 0; m < tb.meshArrayList.Count; m++) {
                        FMesh fm = (FMesh)tb.meshArrayList[m];
                        fm.mesh.Dispose();
                    }
                    tb.meshArrayList.Clear();
                    OldTreeButtons.RemoveAt(i);
                }
            }

            // Clearing TreeButtons does not lose the objects, because the matching loops below
            // still read them through OldTreeButtons.
            TreeButtons.Clear();
            float x0 = 0;
            // The first button stands for the current page itself. SetupText_local builds its
            // glyphs at x0 = 0 without a y offset and fills its bounding box.
            TreeButton nTb = new TreeButton();
            TreeButtons.Add(nTb);
            SetupText_local(nTb.meshArrayList, currentSE, x0, ref nTb.minx, ref nTb.maxx, ref nTb.miny, ref nTb.maxy, false);
            bool bTreeButtonOrphan = true;
            // If the old generation already had a button for this page, the new one starts where
            // that button was drawn and fully opaque, so the change of page shows as a continuous
            // move.
            for (int j = 0; j < OldTreeButtons.Count; j++) {
                TreeButton otb = (TreeButton)OldTreeButtons[j];
                if (otb.pageIndex == targetPage) {
                    nTb.pos = otb.pos;
                    nTb.scale = otb.scale;
                    nTb.alpha = nTb.tgtAlpha = 255;
                    nTb.rot = otb.rot;
                    bTreeButtonOrphan = false;
                    break;
                }
            }
            // The parent button is placed at the upper left, at (-3.5, 3.5, 0), and grows to scale
            // 1.5.
            nTb.posTgt.X = -3.5f;
            nTb.posTgt.Y = 3.5f;
            nTb.posTgt.Z = 0;
            // A newly shown parent appears at its target at once. A reused parent keeps its old
            // position and waits 7 before it moves to the corner.
            if (bTreeButtonOrphan) {
                nTb.pos = nTb.posTgt;
                nTb.waitTime = 0;
            }
            else {
                nTb.waitTime = 7;
            }
            nTb.pageIndex = targetPage;
            nTb.color = currentSE.buttonColor;
            nTb.tgtScale = 1.5f;
            nTb.renderingWhileWait = true;


            // One button is made per entry in childrenIndex. A child whose element cannot be
            // fetched is skipped, but c still advances, so its row in the column stays empty.
            for (int c = 0; c < currentSE.childrenIndex.Count; c++) {
                int targetPage2 = (int)currentSE.childrenIndex[c];
                CSlideElement childSE = null;
                if (slide.GetSlideElement(targetPage2, ref childSE)) {
                    TreeButton tb = new TreeButton();
                    TreeButtons.Add(tb);
                    SetupText_local(tb.meshArrayList, childSE, x0, ref tb.minx, ref tb.maxx, ref tb.miny, ref tb.maxy, false);
                    bTreeButtonOrphan = true;
                    for (int j = 0; j < OldTreeButtons.Count; j++) {
                        TreeButton otb = (TreeButton)OldTreeButtons[j];
                        if (otb.pageIndex == targetPage2) {
                            tb.pos = otb.pos;
                            tb.alpha = tb.tgtAlpha = 255;
                            tb.scale = otb.scale;
                            tb.rot = otb.rot;
                            bTreeButtonOrphan = false;
                            break;
                        }
                    }
                    tb.posTgt.X = -3;
                    // Children stack down from x = -3 in steps of s = lineSpacing + 0.3, with Y =
                    // s - c*s. With lineSpacing 1 the rows sit at 1.3, 0, -1.3 and -2.6.
                    tb.posTgt.Y = lineSpacing + 0.3f - c * (lineSpacing + 0.3f);
                    tb.posTgt.Z = 0;

                    // A new child starts at the parent's target, pushed back 2 in Z per index, and
                    // waits 20 + c, so the children fan out one after another. A reused child
                    // starts moving at once.
                    if (bTreeButtonOrphan) {
                        tb.pos = nTb.posTgt;
                        tb.pos.Z += c * 2.0f;
                        tb.waitTime = 20 + c;
                    }
                    else {
                        tb.waitTime = 0;
                    }
                    // Alpha is set to 0 after the matching step, so even a reused child fades in
                    // from transparent while it keeps its old position.
                    tb.alpha = 0;
                    tb.tgtAlpha = 255;
                    tb.pageIndex = targetPage2;
                    tb.color = childSE.buttonColor;
                }
            }


            // This builds the bounding box of all button targets in scaled space, starting from
            // sentinels of ±1000. Despite the names, topY ends as the smallest Y and bottomY as
            // the largest.
            float topY = 1000, bottomY, leftX = 1000;
            bottomY = -1000;
            float rightX = -1000;
            for (int j = 0; j < TreeButtons.Count; j++) {
                TreeButton tb = (TreeButton)TreeButtons[j];
                // The right edge gets a margin of +1, and the Y terms subtract miny. For the
                // parent (tgtScale 1.5, posTgt.Y 3.5, miny -0.4, maxy 0.4) this gives localY1 =
                // 1.5*(3.5-1) = 3.75 and localY2 = 1.5*3.3 = 4.95.
                float localX1 = tb.tgtScale * (tb.minx + tb.posTgt.X);
                float localX2 = tb.tgtScale * (tb.maxx + tb.posTgt.X + 1);
                float localY1 = tb.tgtScale * (tb.miny + tb.posTgt.Y - tb.miny - 1);
                float localY2 = tb.tgtScale * (tb.maxy + tb.posTgt.Y - tb.miny - 1);

                if (localX1 < leftX) leftX = localX1;
                if (localX2 > rightX) rightX = localX2;
                if (localY1 < topY) topY = localY1;
                if (localY2 > bottomY) bottomY = localY2;
            }

            // When not exporting, buttons that are still visible but no longer belong to the new
            // tree are recreated as copies that fade out.
            if (!bExporting) {
                for (int j = 0; j < OldTreeButtons.Count; j++) {
                    TreeButton otb = (TreeButton)OldTreeButtons[j];
                    // Buttons that are already invisible, or shrunk below 0.01, are left to
                    // disappear.
                    if (otb.alpha == 0 || otb.scale < 0.01f)
                        continue;

                    bool bFound = false;
                    for (int i = 0; i < TreeButtons.Count; i++) {
                        TreeButton tb = (TreeButton)TreeButtons[i];
                        if (tb.pageIndex == otb.pageIndex) {
                            bFound = true;
                            break;
                        }
                    }
                    // Text meshes are rebuilt instead of borrowing those of otb. The meshes of otb
                    // belong to OldTreeButtons, which the next call disposes.
                    if (!bFound) {
                        TreeButton tb = new TreeButton();
                        TreeButtons.Add(tb);
                        CSlideElement childSE = null;
                        if (slide.GetSlideElement(otb.pageIndex, ref childSE)) {
                            SetupText_local(tb.meshArrayList, childSE, x0, ref tb.minx, ref tb.maxx, ref tb.miny, ref tb.maxy, false);
                            tb.pos = otb.pos;
                            // The leaving button keeps its place and scale, fades to alpha 0 while
                            // it rotates toward (-π/2, 0.7, 0.2), and waits j so the departures
                            // are staggered. Once its alpha reaches 0, the pruning loop at the top
                            // of the next call removes it.
                            tb.posTgt = otb.pos;
                            tb.scale = otb.scale;
                            tb.tgtScale = tb.scale;
                            tb.alpha = otb.alpha;
                            tb.tgtAlpha = 0;
                            tb.pageIndex = otb.pageIndex;
                            tb.color = childSE.buttonColor;
                            tb.waitTime = j;
                            tb.rot = otb.rot;
                            tb.rotTgt.X = (float)Math.PI / -2;
                            tb.rotTgt.Y = 0.7f;
                            tb.rotTgt.Z = 0.2f;
                            tb.renderingWhileWait = true;
                        }
                    }
                }
            }


            // Each button records how many child pages its page has.
            for (int i = 0; i < TreeButtons.Count; i++) {
                TreeButton tb = (TreeButton)TreeButtons[i];
                int targetPage2 = tb.pageIndex;
                CSlideElement childSE = null;
                slide.GetSlideElement(targetPage2, ref childSE);
                tb.childNumber = childSE.childrenIndex.Count;
            }

            {
                // The camera looks at the centre of the box. Its Z is pulled back by 1.6 times the
                // larger of the box height and the box width divided by the aspect ratio, plus
                // cameraOz. For a box 8 wide and 5 high at aspect 1.6, both factors are 5, so Z =
                // -8 + cameraOz.
                int width = pictureBox.ClientSize.Width;
                float aspectRatio = (float)width / (float)pictureBox.ClientSize.Height;
                lensPosTgt.X = (leftX + rightX) / 2;
                lensPosTgt.Y = (topY + bottomY) / 2;

                float widthFactor = Math.Abs(rightX - leftX) / aspectRatio;
                float heightFactor = Math.Abs(bottomY - topY);
                float maxFactor = 0;
                if (widthFactor > heightFactor) {
                    maxFactor = widthFactor;
                }
                else {
                    maxFactor = heightFactor;
                }

                lensPosTgt.Z = -maxFactor * 1.6f + currentSE.cameraOz;

                lookatPosTgt.X = (leftX + rightX) / 2;
                lookatPosTgt.Y = (topY + bottomY) / 2;
                lookatPosTgt.Z = 0f;
                // The final targets keep a copy of the framing computed here.
                finalLensPosTgt = lensPosTgt;
                finalLookatPosTgt = lookatPosTgt;
                // When the camera is more than 30 away in X, it jumps straight to the target
                // instead of travelling there.
                if (Math.Abs(lensPos.X - lensPosTgt.X) > 30) {
                    lensPos = lensPosTgt;
                    lookatPos = lookatPosTgt;
                }
            }
        }
        /// <summary>
        /// Builds one FMesh per drawn character of se.text into destMeshes and returns the text
        /// bounds through the ref parameters. The pen starts at (x0, 0) and moves by each glyph's
        /// advance. After the loop the glyphs are centred vertically, optionally shifted by
        /// se.offsety and centred line by line for CENTER alignment. The method also resets the
        /// fade and pan counters and sets the background colour targets as a side effect.
        /// </summary>
        private void SetupText_local(ArrayList destMeshes, CSlideElement se, float x0, ref float minx, ref float maxx, ref float miny, ref float maxy, bool bOffsetY) {
            // This is the delay for each spark particle. It grows by 0.02 per emitted vertex and
            // is cast to int when passed on.
            double particlePrecount = 0;

            FadeEffectCounter = 0;
            PanCamEffectCounter = 0;

            tgtBgColor = se.bgcolor;
            tgtBgColor2 = se.bgcolor2;

            bool bExplodingTextEnable = IsEffectEnable(3);
            bool bPoint3Effect = IsEffectEnable(23);

            // The font texture is cached by file name. An empty name releases it, a new name loads
            // it once (or releases it if the file is missing), and an unchanged name reuses it.
            // Because loadedFontTextureName is updated even when the file is missing, a missing
            // file is not checked again until the name changes.
            if (se.fontTextureName == "") {
                if (fontTexture != null) fontTexture.Dispose();
                fontTexture = null;
                loadedFontTextureName = "";
            }
            else if (se.fontTextureName != loadedFontTextureName) {
                loadedFontTextureName = se.fontTextureName;
                if (File.Exists(se.fontTextureName)) {
                    if (fontTexture != null) fontTexture.Dispose();
                    fontTexture = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(device, se.fontTextureName, 0, 0, 1, 0, Microsoft.DirectX.Direct3D.Format.Unknown, Microsoft.DirectX.Direct3D.Pool.Managed, Microsoft.DirectX.Direct3D.Filter.None, Microsoft.DirectX.Direct3D.Filter.None, 0);
                }
                else {

                    if (fontTexture != null) fontTexture.Dispose();
                    fontTexture = null;
                }
            }

            string text = se.text;
            System.Drawing.Font font = null;
            if (se.fontBold) {
                // The font size is 1.0, so the glyph meshes and metrics below are in units of one
                // em.
                font = new System.Drawing.Font(se.fontName, 1.0f, FontStyle.Bold);
            }
            else {
                font = new System.Drawing.Font(se.fontName, 1.0f, FontStyle.Regular);
            }
            float x = x0;
            float y = 0;
            // These are random starting rotations in [-7, 7) for effect bit 4. Each following
            // glyph adds 2 on every axis.
            float mx0 = (float)(rand.NextDouble() - 0.5) * 14;
            float my0 = (float)(rand.NextDouble() - 0.5) * 14;
            float mz0 = (float)(rand.NextDouble() - 0.5) * 14;
            float dx0 = 2;
            float dy0 = 2;
            float dz0 = 2;
            // The bounds start at minx = x0, maxx = 1 and miny = maxy = 0, so they always include
            // the first baseline.
            minx = x0;
            miny = 0;
            maxx = 1;
            maxy = 0;
            // Parser state: a pending backslash escape, whether a [[...]] span is open, where its
            // "]]" closes, and counters for the monta and hide groups. The counters start at -1
            // and rise by one for each span.
            bool bEscapeToken = false;
            int bColoring = 0;
            int coloringEndIndex = 0;
            bool bMonta = false;
            int montaCounter = -1;
            bool bHide = false;
            int hideCounter = -1;
            Color color = Color.Gray;
            int wordIndex = 0;

            for (int i = 0; i < text.Length; i++) {
                char c = text[i];
                string str = c.ToString();
                // After a backslash, only "n" has a meaning: x returns to x0 and y drops by
                // lineSpacing. Any other escaped character is handled as a normal character, and
                // the backslash itself is never drawn.
                if (bEscapeToken) {
                    bEscapeToken = false;
                    if (str == "n") {
                        x = x0;
                        y -= lineSpacing;
                        wordIndex++;
                        continue;
                    }
                }
                // An ASCII space advances by the language's space width and a full-width space by
                // 0.8. Both, like line breaks, increase wordIndex, so the glyphs of one word share
                // an index.
                if (str == " ") {
                    x += taldeviaLanguage.GetSpaceWidth();
                    wordIndex++;
                    continue;
                }
                if (str == "　") {
                    x += 0.8f;
                    wordIndex++;
                    continue;
                }
                if (str == "\\") {
                    bEscapeToken = true;
                    continue;
                }
                // "[[name text]]" colours a span. After "[[" is skipped, name runs up to the next
                // space. "monta" and "hide" use montaColor and open a new numbered group, except
                // while exporting. Any other name is resolved by color2color. Setting i to the
                // space makes the loop's increment resume right after it, so "[[red ab]]" colours
                // a and b.
                if (str == "[") {
                    if (i != text.Length - 1) {
                        char c2 = text[i + 1];
                        string str2 = c2.ToString();
                        if (str2 == "[") {
                            bColoring = 1;
                            i += 2;
                            int spaceIndex = text.IndexOf(" ", i);
                            coloringEndIndex = text.IndexOf("]]", i);
                            if (spaceIndex != -1) {
                                string str3 = text.Substring(i, spaceIndex - i);
                                if (str3 == "monta") {
                                    color = se.montaColor;
                                    if (!bExporting) {
                                        bMonta = true;
                                        montaCounter++;
                                    }
                                }
                                else if (str3 == "hide") {
                                    color = se.montaColor;
                                    if (!bExporting) {
                                        bHide = true;
                                        hideCounter++;
                                    }
                                }
                                else {
                                    color = slide.color2color(str3);
                                    bMonta = false;
                                    bHide = false;
                                }
                                i = spaceIndex;
                                continue;
                            }
                            else {
                                //--------------. error
                                bColoring = 0;
                                bMonta = false;
                                bHide = false;
                            }
                        }
                    }

                }

                // At the first "]" of "]]" the span ends. The i++ here plus the loop increment
                // skip both brackets.
                if (bColoring == 1) {
                    if (i == coloringEndIndex) {
                        i++;
                        bColoring = 0;
                        bMonta = false;
                        bHide = false;
                        continue;
                    }
                }

                // Each glyph takes the current monta or hide group number, so a whole group can
                // later be revealed together.
                FMesh fm = new FMesh();
                if (bMonta && montaCounter != -1) {
                    fm.montaIndex = montaCounter;
                    fm.montaEnable = true;
                }
                else {
                    fm.montaEnable = false;
                }
                if (bHide && hideCounter != -1) {
                    fm.hideIndex = hideCounter;
                    fm.hidden = true;
                }
                else {
                    fm.hidden = false;
                }

                if (bColoring == 1) {
                    fm.col = color;
                }
                else {
                    fm.col = se.color;
                }
                GlyphMetricsFloat[] result;

                // The character is extruded with deviation 0.003 and depth 0.09. The returned
                // glyph metrics supply the width, height and advance used below.
                Mesh mesh = Mesh.TextFromFont(device, font, str, 0.003f, 0.09f, out result);
                // When a font texture is set or effect 3, 22 or 23 is on, the mesh is replaced by
                // a clone with texture coordinates. U and V are projected from X and Y scaled by
                // 1.1, with V flipped. The later vertex-buffer locks as PositionNormalTextured
                // depend on this format.
                if (se.fontTextureName != "" || bExplodingTextEnable || bPoint3Effect || IsEffectEnable(22)) {
                    Mesh mesh2 = mesh.Clone(mesh.Options.Value, VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1, device);
                    mesh.Dispose();
                    mesh = mesh2;
                    CustomVertex.PositionNormalTextured[] vs2 = (CustomVertex.PositionNormalTextured[])mesh2.LockVertexBuffer(typeof(CustomVertex.PositionNormalTextured), 0, new int[] { mesh2.NumberVertices });
                    for (int j = 0; j < vs2.Length; j++) {
                        vs2[j].Tu = Math.Abs(vs2[j].X * 1.1f);
                        vs2[j].Tv = 1.0f - Math.Abs(vs2[j].Y * 1.1f);
                    }
                    mesh2.UnlockVertexBuffer();
                }

                fm.mesh = mesh;
                fm.moji = str;
                fm.width = result[0].BlackBoxX;
                fm.height = result[0].BlackBoxY;
                fm.incx = result[0].CellIncX;
                fm.wordIndex = wordIndex;

                // The target and current positions both start at the pen position, and mojiAlpha 0
                // makes the glyph start invisible.
                fm.tx = x;
                fm.ty = y;
                fm.tz = 0;

                fm.x = x;
                fm.y = y;
                fm.z = 0;

                fm.t_rx = fm.t_ry = fm.t_rz = 0;

                fm.mojiAlpha = 0;

                fm.rx = fm.ry = fm.rz = 0;
                // Effect bit 4 gives each glyph the running random rotation. Bit 134217728 turns
                // it -π/2 about Y. E_LEFT_POSITON starts it at lensPos.Z - 10. Bit 33554432 starts
                // every glyph at x0 while its target stays at the pen position.
                if ((se.effect & 4) != 0) {
                    fm.rx = mx0;
                    fm.ry = my0;
                    fm.rz = mz0;
                    mx0 += dx0;
                    my0 += dy0;
                    mz0 += dz0;
                }
                if ((se.effect & 134217728) != 0) {
                    fm.ry = -1.570796f;
                    my0 += dy0;
                }
                if ((se.effect & (int)CSlideElement.E2_EFFECT.E_LEFT_POSITON) != 0) {
                    fm.z = lensPos.Z - 10;
                }
                if ((se.effect & 33554432) != 0) {
                    fm.x = x0;
                }



                destMeshes.Add(fm);


                // The pen moves by the glyph's advance. maxy grows with the glyph's height above
                // the baseline, and miny grows with lower lines.
                x += fm.incx;
                if (maxx < x) maxx = x;
                if (maxy < y + fm.height) maxy = y + fm.height;
                if (miny > y) miny = y;
            }
            font.Dispose();
            // The text is centred vertically. With miny -1 and maxy 0.8, gcy is -0.1 and every
            // glyph moves up 0.1. The returned bounds are not shifted.
            float gcy = (miny + maxy) / 2;
            for (int i = 0; i < destMeshes.Count; i++) {
                FMesh fm = (FMesh)destMeshes[i];
                fm.y -= gcy;
                fm.ty -= gcy;
            }

            // Every glyph moves by offsety, and miny is lowered by twice that amount.
            if (bOffsetY) {
                float dy = se.offsety;
                miny = miny - dy * 2;
                for (int i = 0; i < destMeshes.Count; i++) {
                    FMesh fm = (FMesh)destMeshes[i];
                    fm.y += dy;
                    fm.ty += dy;
                }
            }

            // A new line is detected when the Y of consecutive glyphs differs by more than 0.2.
            // Each finished line, spanning x1 to x2, is shifted so its middle lands on gcx, the
            // middle of the whole text's bounds.
            if (se.textAlign == CSlideElement.TextAligns.CENTER) {
                if (destMeshes.Count > 0) {
                    float gcx = (maxx + minx) / 2;
                    float oldy = ((FMesh)destMeshes[0]).ty;



                    {
                        int startIndex = 0;
                        float x1 = ((FMesh)destMeshes[0]).tx;
                        float x2 = ((FMesh)destMeshes[0]).tx;
                        for (int i = 0; i < destMeshes.Count; i++) {
                            FMesh fm = ((FMesh)destMeshes[i]);
                            bool bLineFinish = false;
                            int endIndex = 0;
                            bool bProcessEnd = (i == destMeshes.Count - 1);
                            bool bNewLine = (Math.Abs(oldy - fm.ty) > 0.2);
                            // When the last glyph begins a line of its own, the previous line is
                            // closed, and this glyph is centred on gcx by half its advance.
                            if (bProcessEnd && bNewLine) {
                                bLineFinish = true;
                                endIndex = i - 1;
                                float lastOffset = gcx - fm.incx / 2f - fm.tx;
                                fm.tx += lastOffset;
                                fm.x += lastOffset;
                            }
                            else if (bProcessEnd) {
                                x2 = fm.tx + fm.incx;
                                bLineFinish = true;
                                endIndex = i;
                            }
                            else if (bNewLine) {
                                bLineFinish = true;
                                endIndex = i - 1;
                            }
                            if (bLineFinish) {
                                // With gcx 5 and a line spanning 0 to 4, offset = 5 - 2 - 0 = 3,
                                // so the line then spans 3 to 7.
                                float offset = gcx - (x2 - x1) / 2f;
                                offset = offset - x1;
                                for (int j = startIndex; j <= endIndex; j++) {
                                    FMesh fm2 = ((FMesh)destMeshes[j]);
                                    fm2.tx += offset;
                                    fm2.x += offset;
                                    x1 = x2 = fm.tx;
                                }
                                // The next line starts at glyph i, which is already on the new
                                // line.
                                startIndex = i;
                            }
                            if (fm.tx < x1) x1 = fm.tx;
                            if ((fm.tx + fm.incx) > x2) x2 = fm.tx + fm.incx;
                            oldy = fm.ty;
                        }
                    }
                }
            }

            // otx holds each glyph's x relative to the horizontal centre of the text, and otz is
            // always 10.
            float centerX = (maxx + minx) / 2;
            for (int i = 0; i < destMeshes.Count; i++) {
                FMesh fm = (FMesh)destMeshes[i];
                fm.otx = fm.x - centerX;
                fm.otz = 10;
            }

            // Exploding text makes every side vertex, whose normal is not mostly along Z, spawn a
            // spark at the glyph's target position. The spark moves along that normal scaled to
            // 0.00001, and each spark is delayed a little more than the one before.
            if (bExplodingTextEnable) {
                for (int i = 0; i < destMeshes.Count; i++) {
                    FMesh fm = (FMesh)destMeshes[i];
                    Mesh mesh = fm.mesh;
                    CustomVertex.PositionNormalTextured[] vs2 = (CustomVertex.PositionNormalTextured[])mesh.LockVertexBuffer(typeof(CustomVertex.PositionNormalTextured), 0, new int[] { mesh.NumberVertices });

                    Vector3 normal = new Vector3();
                    Vector3 vertPos = new Vector3();

                    for (int j = 0; j < vs2.Length; j++) {
                        normal.X = vs2[j].Nx;
                        normal.Y = vs2[j].Ny;
                        normal.Z = vs2[j].Nz;
                        normal.Normalize();
                        if (Math.Abs(normal.Z) > 0.9f) {
                            //前面からのデコボコだけ
                        }
                        else {
                            normal.Scale(0.00001f);
                            vertPos.X = vs2[j].X + fm.tx;
                            vertPos.Y = vs2[j].Y + fm.ty;
                            vertPos.Z = vs2[j].Z + fm.tz;
                            AddParticle(vertPos, normal, fm.col, ParticleMode.SPARK, (int)particlePrecount);
                            particlePrecount += 0.02;
                        }
                    }
                    mesh.UnlockVertexBuffer();
                }
            }
            // The point path and its counter are reset on every call, even when effect 23 is off.
            point3Path.Clear();
            point3counter = 0;
            // Side vertices, with |normal.Z| at most 0.5, become path points, and the gaps between
            // them are filled at 0.1 spacing. A gap of 0.35 gives loopCount 3 and adds two points
            // in between. vertPosOld then becomes the last filled point, not the vertex.
            if (IsEffectEnable(23)) {
                for (int i = 0; i < destMeshes.Count; i++) {
                    FMesh fm = (FMesh)destMeshes[i];
                    Mesh mesh = fm.mesh;
                    CustomVertex.PositionNormalTextured[] vs2 = (CustomVertex.PositionNormalTextured[])mesh.LockVertexBuffer(typeof(CustomVertex.PositionNormalTextured), 0, new int[] { mesh.NumberVertices });

                    Vector3 normal = new Vector3();
                    Vector3 vertPos = new Vector3();
                    Vector3 vertPosOld = new Vector3();

                    for (int j = 0; j < vs2.Length; j++) {
                        normal.X = vs2[j].Nx;
                        normal.Y = vs2[j].Ny;
                        normal.Z = vs2[j].Nz;
                        normal.Normalize();
                        if (Math.Abs(normal.Z) > 0.5f) {
                            //前面からのデコボコだけ
                        }
                        else {
                            vertPos.X = vs2[j].X + fm.tx;
                            vertPos.Y = vs2[j].Y + fm.ty;
                            vertPos.Z = vs2[j].Z + fm.tz;
                            if (j == 0) {
                                point3Path.AddPoint(vertPos, fm.col);
                                vertPosOld = vertPos;
                            }
                            else {
                                point3Path.AddPoint(vertPos, fm.col);
                                Vector3 vert = (vertPos - vertPosOld);
                                float length = vert.Length();
                                Vector3 stepBy = vert;
                                stepBy.Normalize();
                                stepBy *= 0.1f;
                                vertPos = vertPosOld;
                                int loopCount = (int)(length / 0.1f);
                                for (int k = 1; k < loopCount; k++) {
                                    vertPos += stepBy;
                                    point3Path.AddPoint(vertPos, fm.col);
                                }
                                vertPosOld = vertPos;
                            }
                        }
                    }
                    mesh.UnlockVertexBuffer();
                }
                // This spreads 10 over the path. With 200 points the step is 0.05, and an empty
                // path gives double infinity instead of an exception.
                point3counterDelta = 10d / point3Path.GetPointCount();
            }
        }

        /// <summary>
        /// Disposes every texture, font and mesh field that is set and nulls it, so later code
        /// treats it as not loaded. The four shape meshes also check Disposed, so a mesh that is
        /// already released is not disposed again.
        /// </summary>
        private void ClearAllD3DResources() {
            if (nextTexture != null) nextTexture.Dispose();
            nextTexture = null;
            if (nowTexture != null) nowTexture.Dispose();
            nowTexture = null;
            if (fontTexture != null) fontTexture.Dispose();
            fontTexture = null;
            if (footerTexture != null) footerTexture.Dispose();
            footerTexture = null;
            if (bgTexture != null) bgTexture.Dispose();
            bgTexture = null;
            if (headerFont != null) headerFont.Dispose();
            headerFont = null;
            if (theMesh != null) theMesh.Dispose();
            theMesh = null;
            if (particleTexture_point != null) particleTexture_point.Dispose();
            particleTexture_point = null;
            if (spotLightTexture != null) spotLightTexture.Dispose();
            spotLightTexture = null;
            if (cursorTexture != null) cursorTexture.Dispose();
            cursorTexture = null;
            if (indexFont != null) indexFont.Dispose();
            indexFont = null;

            if (cylinderMesh != null && !cylinderMesh.Disposed) {
                cylinderMesh.Dispose();
            }

            cylinderMesh = null;
            if (sphereMesh != null && !sphereMesh.Disposed) {
                sphereMesh.Dispose();
            }
            sphereMesh = null;
            if (cubeMesh != null && !cubeMesh.Disposed) {
                cubeMesh.Dispose();
            }
            cubeMesh = null;
            if (montaMesh != null && !montaMesh.Disposed) {
                montaMesh.Dispose();
            }
            montaMesh = null;
        }

        /// <summary>
        /// Resets per-slide state for a newly loaded file. The resources are cleared first. The
        /// cached file names are emptied, so the name checks, such as the one for the font texture,
        /// load again instead of reusing disposed objects. Device-dependent resources are then
        /// rebuilt through device_DeviceReset and, if a slide exists, SetupDeviceDependedWithSlide.
        /// </summary>
        private void InitSlideStat() {
            ClearAllD3DResources();

            nextTextureName = "";

            footerCounter = footerCounterMax;
            nowFooterAlign = CSlideElement.ALIGN.ALIGN_NONE;

            bgCounter = bgCounterMax;
            penCounter = penCounterMax;

            loadedBgImageFileName = "";
            loadedFontTextureName = "";

            headerCounter = headerCounterMax;
            loadedFooterImageFileName = "";
            nowHeaderText = "";
            bgImageColorCounter = 0;

            if (this.CamSpline != null) {
                this.CamSpline.Clear();
            }
            this.CamSpline = new CSpline();
            ClearTreeButtons();
            nowLoadedMeshFileName = "";

            device_DeviceReset(this, null);
            if (slide != null) {
                SetupDeviceDependedWithSlide();
            }

            // -1 matches no real page index.
            oldRendPage = -1;
        }

        /// <summary>
        /// Disposes the glyph meshes in both generations and replaces each list with a new empty
        /// ArrayList.
        /// </summary>
        private void ClearTreeButtons() {
            if (OldTreeButtons != null) {
                DisposeTreeButtonMeshes(OldTreeButtons);
                OldTreeButtons.Clear();
                OldTreeButtons = new ArrayList();
            }
            if (TreeButtons != null) {
                DisposeTreeButtonMeshes(TreeButtons);
                TreeButtons.Clear();
                TreeButtons = new ArrayList();
            }
        }
        /// <summary>
        /// Only the meshes are disposed. The buttons and their mesh lists stay in place, and the
        /// callers clear or replace them.
        /// </summary>
        private void DisposeTreeButtonMeshes(ArrayList buttons) {
            for (int i = 0; i < buttons.Count; i++) {
                TreeButton tb = (TreeButton)buttons[i];
                for (int m = 0; m < tb.meshArrayList.Count; m++) {
                    FMesh fm = (FMesh)tb.meshArrayList[m];
                    fm.mesh.Dispose();
                }
            }
        }
        /// <summary>
        /// Opens a slide file and returns false only when the file does not exist. The working
        /// directory is switched to the file's folder so that relative paths, such as font texture
        /// names, resolve there. Loading comes before InitSlideStat so the reset can rebuild
        /// resources for the new slide, and the view then starts at page 0.
        /// </summary>
        private bool DoOpen(string name, bool bFullScreenControl) {
            if (!bLoadingImage) {
                GC.Collect();
            }
            if (File.Exists(name)) {
                this.lastOpenedFileName = name;
                this.lastOpenedFileModified = File.GetLastWriteTime(lastOpenedFileName);
                string currentDir = Path.GetDirectoryName(name);
                if (!string.IsNullOrEmpty(currentDir)) {
                    Directory.SetCurrentDirectory(currentDir);
                }
                slide.DoLoad(ref name, this.TheIndexTextList);
                InitSlideStat();
                DoReopenJumpWindow();
                SetPage(0);
                skipWhenMirror = slide.GetMirrorWait();

                if (slide != null) slide.ShowError();
            }
            else {
                MessageBox.Show("Can't Open '" + name + "'");
                return false;
            }
            if (bFullScreenControl) {
               SetScreenModeBesidesSlide();
            }
            return true;
        }



        private void quitToolStripMenuItem_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void openFileDialog1_FileOk(object sender, CancelEventArgs e) {
        }

        /// <summary>
        /// Next goes through SetPageWithDir with direction -1, while previous uses plain SetPage.
        /// </summary>
        private void nextToolStripMenuItem_Click(object sender, EventArgs e) {
            SetPageWithDir(currentPage + 1, -1);
        }

        private void prevToolStripMenuItem_Click(object sender, EventArgs e) {
            SetPage(currentPage - 1);
        }

        /// <summary>
        /// Jumps to the next page whose label starts with the key's character. The search runs
        /// forward from the page after the current one, then wraps from 0 up to the page before it,
        /// so the current page is never chosen. With current page 5 of 10, the order is 6 to 9,
        /// then 0 to 4.
        /// </summary>
        private bool GotoLabel(int keyValue) {
            if (slide == null)
                return false;

            CSlideElement se = null;
            int start = currentPage + 1;

            for (int i = start; i < slide.GetMaxPage(); i++) {
                if (slide.GetSlideElement(i, ref se)) {
                    if (se.label != "" && se.label.Length > 0 && se.label[0] == keyValue) {
                        SetPage(i);
                        return true;
                    }
                }
            }

            for (int i = 0; i < start - 1; i++) {
                if (slide.GetSlideElement(i, ref se)) {
                    if (se.label != "" && se.label.Length > 0 && se.label[0] == keyValue) {
                        SetPage(i);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first page whose label equals gotoLabel exactly, or -1. An empty label never
        /// matches.
        /// </summary>
        private int SearchLabel(string gotoLabel) {
            if (slide == null)
                return -1;

            CSlideElement se = null;
            for (int i = 0; i < slide.GetMaxPage(); i++) {
                if (slide.GetSlideElement(i, ref se)) {
                    if (se.label != "" && se.label == gotoLabel) {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Steps from the current page in the given direction until it finds a page whose label is
        /// not empty and differs from the current one. It returns -1 if it runs off either end or
        /// an element is missing. With labels A, A, "", B and page 0 as the start, going forward
        /// gives 3.
        /// </summary>
        private int NextLabel(bool bNext) {
            int next = bNext ? 1 : -1;
            int page = currentPage;
            CSlideElement nowSE = null;
            if (!slide.GetSlideElement(page, ref nowSE)) {
                return -1;
            }
            string nowLabel = nowSE.label;
            do {
                page += next;
                if (page < 0 || page >= slide.GetMaxPage()) {
                    return -1;
                }
                if (!slide.GetSlideElement(page, ref nowSE)) {
                    return -1;
                }
            } while (!(nowSE.label != nowLabel && nowSE.label != ""));
            return page;
        }

        private void theContainer_KeyDown(object sender, KeyEventArgs e) {

        }

        /// <summary>
        /// Both key previews pass the key text, its value and the Alt, Control and Shift states to
        /// the same handler.
        /// </summary>
        private void theContainer_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            theInputFromKeyboard(e.KeyData.ToString(), e.KeyValue, e.Alt, e.Control, e.Shift);
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e) {
        }

        private void MainForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            theInputFromKeyboard(e.KeyData.ToString(), e.KeyValue, e.Alt, e.Control, e.Shift);
        }


        /// <summary>
        /// Returns the index in meshes of the first glyph still marked hidden, or -1 if there is
        /// none.
        /// </summary>
        private int GetFirstHiddenItem() {
            for (int i = 0; i < meshes.Count; i++) {
                FMesh fm = (FMesh)meshes[i];
                if (fm.hidden) return i;
            }
            return -1;
        }
        /// <summary>
        /// Reveals the next hidden group. Starting at the first hidden glyph, it unhides the
        /// following glyphs while they share its hideIndex and stops at the first that differs. It
        /// returns true when a hidden glyph was found.
        /// </summary>
        private bool IsThereHiddenItems() {
            if (slide == null)
                return false;

            FMesh fm;
            int targetIndex = GetFirstHiddenItem();
            if (targetIndex == -1) {
                return false;
            }
            fm = (FMesh)meshes[targetIndex];
            int hiddenIndex = fm.hideIndex;
            for (int i = targetIndex; i < meshes.Count; i++) {
                fm = (FMesh)meshes[i];
                if (fm.hideIndex != hiddenIndex) {
                    break;
                }
                else {
                    fm.hidden = false;
                }
            }
            return true;
        }
    }
}
