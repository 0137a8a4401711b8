/*
 * Moves the camera a step toward its targets on each call and builds the view and projection from
 * the result. ActionCamera reads the current slide element and the enabled effects, and picks
 * per-axis easing rates for the lens and the look-at point. It then moves lensPos and lookatPos
 * either with a fixed-step walk (LinearTranslation) or with proportional easing, and
 * SetCameraMatrix turns lensPos, lookatPos and upVector into the device matrices. The file also
 * runs the Blasts particle array (SetupBlast fills it, DriveBlast advances it, RenderBlasts draws
 * it around lookatPosTgt), handles resize, and draws a fading glow shell extruded from a mesh's
 * side faces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using System.Xml.XPath;
using System.Xml.Serialization;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.Win32;

namespace DXPresentation
{
    /// <summary>
    /// Direct3D Demonstration.
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each call advances the camera one step, so the counters and easing below accumulate
        /// across calls.
        /// </summary>
        void ActionCamera()
        {
            CSlideElement se = null;
            // With no slide element for the current page the camera, up vector and counters are
            // left exactly as they are.
            if (!slide.GetSlideElement(currentPage, ref se))
            {
                return;
            }
            // These slide-supplied factors scale every easing rate; in linear mode cameraFactor
            // also sets the step length.
            float cameraFactor = se.cameraMagCamPos;
            float targetFactor = se.cameraMagLookAtPos;

            bool bCamMouseRotate = IsEffectEnable(0);
            bool bScanVertical = IsEffectEnable(11);
            bool isRoulette = IsEffectEnable((int)CSlideElement.E2_EFFECT.E_RANDOMIZE_CAM);
            // A spline effect only counts when CamSpline.IsOK() returns true, so CamSpline.Calc
            // below is only reached for a spline that reports itself ready.
            bool isBirdSpline = (IsEffectEnable(17) || IsEffectEnable(19)) && CamSpline.IsOK();

            // Starting rates; every branch of the chain below overwrites them except the spline
            // branch, which returns before they are used.
            float transition_x = 0.1f;
            float transition_y = 0.1f;
            float transition_z = 0.1f;
            float targetTransition_x = 0.1f;
            float targetTransition_y = 0.1f;
            float targetTransition_z = 0.1f;

            // This roulette block runs even when an earlier branch of the chain below wins. It
            // eases the up vector 0.5% per call toward (0,1,0) and renormalizes; for example, X=1
            // becomes 0.995 before normalizing.
            if (isRoulette)
            {
                rCamCounter--;
                if (rCamCounter <= 0)
                {
                    // DoRandomizeCam runs once rCamCounter has counted down to zero or below.
                    DoRandomizeCam();
                }
                upVector.X += (0 - upVector.X) * 0.005f;
                upVector.Y += (1 - upVector.Y) * 0.005f;
                upVector.Z += (0 - upVector.Z) * 0.005f;
                upVector.Normalize();
            }
            else if (!isBirdSpline)
            {
                // Outside roulette and spline modes, any sideways tilt decays by 9% per call while
                // Y is pinned to 1; the vector is not renormalized here.
                upVector.X *= 0.91f;
                upVector.Y = 1f;
                upVector.Z *= 0.91f;
            }

            // The first matching case wins, so tree rendering outranks close-up, effect 18, the
            // spline, and so on down the chain.
            if (IsTreeRendering())
            {
                targetTransition_z =
                    targetTransition_y =
                    targetTransition_x =
                    transition_z =
                    transition_y =
                    transition_x = 0.1f;
            }
            else if (bCloseUp)
            {
                targetTransition_z =
                    targetTransition_y =
                    targetTransition_x =
                    transition_z =
                    transition_y =
                    transition_x = 0.1f;
            }
            else if (IsEffectEnable(18))
            {
                // Z creeps at 1% per call while X, Y and the look-at point use rate 1, which is
                // above both snap thresholds, so they jump straight to their targets.
                transition_z = 0.01f;
                transition_x =
                    transition_y = 1;
                targetTransition_x =
                    targetTransition_y =
                    targetTransition_z = 1;
            }
            else if (isBirdSpline)
            {
                // One spline step per call normally; with effect 19 the counter passes 10 on every
                // 11th call, and that call jumps 50 steps at once.
                int steps = 1;
                if (IsEffectEnable(19))
                {
                    cutCamCounter++;
                    if (cutCamCounter > 10)
                    {
                        cutCamCounter = 0;
                        steps = 50;
                    }
                }
                for (int i = 0; i < steps; i++)
                {
                    // Each step adds 0.002, so a full flight from 0 to 1 takes 500 steps. Past 1
                    // the counter is clamped, the lens and look-at point ease 10% toward their
                    // targets, the up vector is reset upright, and the loop stops.
                    birdCounter += 0.002;
                    if (birdCounter > 1.0f)
                    {
                        lensPos.X += (lensPosTgt.X - lensPos.X) * 0.1f * cameraFactor;
                        lensPos.Y += (lensPosTgt.Y - lensPos.Y) * 0.1f * cameraFactor;
                        lensPos.Z += (lensPosTgt.Z - lensPos.Z) * 0.1f * cameraFactor;
                        lookatPos.X += (lookatPosTgt.X - lookatPos.X) * 0.1f * targetFactor;
                        lookatPos.Y += (lookatPosTgt.Y - lookatPos.Y) * 0.1f * targetFactor;
                        lookatPos.Z += (lookatPosTgt.Z - lookatPos.Z) * 0.1f * targetFactor;
                        birdCounter = 1.0f;

                        upVector.X = 0;
                        upVector.Y = 1;
                        upVector.Z = 0;
                        break;
                    }

                    // The lens position is taken directly from the spline at parameter
                    // birdCounter, replacing any earlier easing.
                    CamSpline.Calc(birdCounter,
                        out this.lensPos.X, out this.lensPos.Y, out this.lensPos.Z, CSpline.Mode.SPLINE);

                    //背景をぐぐっとして。
                    if (this.lensPos.Z > 0 && steps != 1)
                    {
                        this.lensPos.Z = 0;
                    }

                    // The look-at point trails its target at 1% per step, scaled by targetFactor.
                    lookatPos.X += (lookatPosTgt.X - lookatPos.X) * 0.01f * targetFactor;
                    lookatPos.Y += (lookatPosTgt.Y - lookatPos.Y) * 0.01f * targetFactor;
                    lookatPos.Z += (lookatPosTgt.Z - lookatPos.Z) * 0.01f * targetFactor;

                    // The bank is sqrt(sin(pi*t)): 0 at both ends and 1 at t=0.5. At t=0.25, sin
                    // is 0.707 and the bank is 0.841, so up is (0, 0.159, -0.841) before
                    // normalizing; at t=0.5 up points along -Z.
                    float bankVal = (float)Math.Sqrt(Math.Sin(birdCounter * Math.PI));
                    upVector.X = 0;
                    upVector.Y = 1 - bankVal;
                    upVector.Z = -bankVal;
                    upVector.Normalize();
                }
            }
            else if (bScanVertical)
            {
                // Vertical scan moves X and Y slowly and Z faster, and the look-at point a little
                // faster than the lens.
                transition_x = 0.15f;
                transition_y = 0.15f;
                transition_z = 0.5f;

                targetTransition_x = 0.2f;
                targetTransition_y = 0.2f;
                targetTransition_z = 0.5f;
            }
            else if (isRoulette)
            {
                // Roulette drifts very slowly toward the randomized targets, except look-at Y at
                // 5%.
                transition_y = 0.01f;
                transition_x = 0.01f;
                transition_z = 0.01f;
                targetTransition_y = 0.05f;
                targetTransition_x = 0.01f;
                targetTransition_z = 0.01f;
            }
            else if (bCamMouseRotate)
            {
                // The Y rates stay at the 0.1 default. Z approaches more slowly (0.04) while the
                // lens must move toward a larger Z, and at 0.15 otherwise.
                transition_x =
                    targetTransition_x = 0.15f;
                if (lensPos.Z < lensPosTgt.Z)
                {
                    transition_z = 0.04f;
                }
                else
                {
                    transition_z = 0.15f;
                }
                targetTransition_z = transition_z;
            }
            else if (se.cameraTx != 0 || se.cameraTy != 0 || se.cameraTz != 0) // 移動が指定されていたら、ぱぱっと移動する。
            {
                // Axes the slide asks to move ease at 0.5 per call; axes without a requested move
                // snap at rate 1.
                if (se.cameraTx != 0)
                {
                    transition_x =
                        targetTransition_x = 0.5f;
                }
                else
                {
                    transition_x =
                        targetTransition_x = 1f;
                }
                if (se.cameraTy != 0)
                {
                    transition_y =
                        targetTransition_y = 0.5f;
                }
                else
                {
                    transition_y =
                        targetTransition_y = 1f;
                }
                if (se.cameraTz != 0)
                {
                    transition_z =
                        targetTransition_z = 0.5f;
                }
                else
                {
                    transition_z =
                        targetTransition_z = 1f;
                }
            }
            else
            {
                // With no special mode every axis snaps straight to its target.
                transition_z = 1;
                transition_y = 1;
                transition_x = 1;
                targetTransition_z = 1;
                targetTransition_y = 1;
                targetTransition_x = 1;
            }
            if (bCloseUp)
            {
                // Close-up also widens spotLightSize by 0.15 per call until it is at least 8; from
                // 7.9 it ends at 8.05.
                if (spotLightSize < 8)
                {
                    spotLightSize += 0.15f;
                }
            }

            // The spline branch has already placed the camera, so the generic easing below must
            // not run over it.
            if (isBirdSpline)
            {
                return;
            }
            switch (se.cameraMode)
            {
                // An unrecognized cameraMode falls through to LINEAR.
                default:
                case CSlideElement.CameraModes.LINEAR:
                    LinearTranslation(ref lensPos,
                                      lensPosTgt,
                                      transition_x,
                                      transition_y,
                                      transition_z,
                                      cameraFactor);

                    LinearTranslation(ref lookatPos,
                                      lookatPosTgt,
                                      targetTransition_x,
                                      targetTransition_y,
                                      targetTransition_z,
                                      targetFactor);
                    break;
                case CSlideElement.CameraModes.SPLINE:
                    // Proportional easing per axis: a rate above 0.99 snaps, otherwise the axis
                    // covers rate*factor of the remaining gap. For example, rate 0.1, factor 1 and
                    // a gap of 10 moves 1, then 0.9, and so on, never quite arriving.
                    if (transition_x > 0.99f)
                    {
                        lensPos.X = lensPosTgt.X;
                    }
                    else
                    {
                        lensPos.X += (lensPosTgt.X - lensPos.X) * transition_x * cameraFactor;
                    }
                    if (transition_y > 0.99f)
                    {
                        lensPos.Y = lensPosTgt.Y;
                    }
                    else
                    {
                        lensPos.Y += (lensPosTgt.Y - lensPos.Y) * transition_y * cameraFactor;
                    }
                    if (transition_z > 0.99f)
                    {
                        lensPos.Z = lensPosTgt.Z;
                    }
                    else
                    {
                        lensPos.Z += (lensPosTgt.Z - lensPos.Z) * transition_z * cameraFactor;
                    }

                    if (targetTransition_x > 0.99f)
                    {
                        lookatPos.X = lookatPosTgt.X;
                    }
                    else
                    {
                        lookatPos.X += (lookatPosTgt.X - lookatPos.X) * targetTransition_x * targetFactor;
                    }
                    if (targetTransition_y > 0.99f)
                    {
                        lookatPos.Y = lookatPosTgt.Y;
                    }
                    else
                    {
                        lookatPos.Y += (lookatPosTgt.Y - lookatPos.Y) * targetTransition_y * targetFactor;
                    }
                    if (targetTransition_z > 0.99f)
                    {
                        lookatPos.Z = lookatPosTgt.Z;
                    }
                    else
                    {
                        lookatPos.Z += (lookatPosTgt.Z - lookatPos.Z) * targetTransition_z * targetFactor;
                    }
                    break;
            }
        }

        // vector base linear transition
        private void LinearTranslation(ref Vector3 p0,
                                       Vector3 p1,
                                       float x,
                                       float y,
                                       float z,
                                       float mag)
        {
            // Snaps each axis whose rate exceeds 0.9, then walks the rest of the gap in fixed
            // steps of mag*0.5 along the straight line, so rates below 0.9 never change the speed.
            // For example, with mag 1 and a 3-unit gap it moves 0.5 per call. A remaining gap
            // under half a step, or beyond 32*mag, is closed in one jump.
            if (x > 0.9f)
            {
                p0.X = p1.X;
            }
            if (y > 0.9f)
            {
                p0.Y = p1.Y;
            }
            if (z > 0.9f)
            {
                p0.Z = p1.Z;
            }
            // The gap is measured after the per-axis snaps, so snapped axes no longer add to the
            // length or the direction.
            Vector3 vec = p1 - p0;
            float len = vec.Length();
            if (len < mag * 0.5f)
            {
                p0 = p1;
                return; // 十分近づいた。
            }
            if (len > mag * 32)
            {
                // 遠い場所
                p0 = p1;
                return;
            }
            vec.Normalize();
            vec.Scale(mag * 0.5f);
            p0 = p0 + vec;
        }

        /// <summary>
        /// Reads the fields ActionCamera updates: the view comes from lensPos, lookatPos and
        /// upVector, and the projection uses a 40-degree field of view, the picture box's aspect
        /// ratio, and near and far planes of 0.1 and 100.
        /// </summary>
        void SetCameraMatrix()
        {
            device.Transform.View = Matrix.LookAtLH(lensPos, lookatPos, upVector);
            device.Transform.Projection =
                Matrix.PerspectiveFovLH(Geometry.DegreeToRadian(40.0f),
                                        (float)pictureBox.ClientSize.Width / (float)pictureBox.ClientSize.Height, 
                                        0.1f, 
                                        100.0f);
        }

        private void initBlast(int i)
        {
            // Picks new random parameters: speed in [0.05, 0.07), three angles in [0, 6.28), len
            // in [0.1, 1.1), and a start delay of 0 to 9 calls.
            Blasts[i].t = 0;
            Blasts[i].speed = (float)rand.NextDouble() / 50f + 0.05f;
            Blasts[i].rz = (float)rand.NextDouble() * 6.28f;
            Blasts[i].ry = (float)rand.NextDouble() * 6.28f;
            Blasts[i].rx = (float)rand.NextDouble() * 6.28f;
            Blasts[i].len = (float)rand.NextDouble() + 0.1f;

            Blasts[i].waitTime = rand.Next(10);
        }
        void SetupBlast()
        {
            // The array is allocated only once, but every call restarts every entry.
            if (Blasts == null)
            {
                Blasts = new Blast[MAX_BLASTS];
            }
            for (int i = 0; i < MAX_BLASTS; i++)
            {
                initBlast(i);
            }
        }

        /// <summary>
        /// Each live entry first counts down its delay, then advances t by its speed and spins
        /// about Z and X. Past t=1 it is restarted, so the burst loops; at speed 0.06 one pass
        /// takes about 17 calls.
        /// </summary>
        void DriveBlast()
        {
            if (Blasts == null)
            {
                return;
            }
            for (int i = 0; i < MAX_BLASTS; i++)
            {
                if (Blasts[i].t < 0)
                {
                    continue;
                }
                if (Blasts[i].waitTime > 0)
                {
                    Blasts[i].waitTime--;
                    continue;
                }
                Blasts[i].t += Blasts[i].speed;
                Blasts[i].rz += 0.01f;
                Blasts[i].rx += 0.01f;

                //粒
                if (Blasts[i].t > 1)
                {
                    initBlast(i);
                }
            }
        }

        /// <summary>
        /// Help rendering callstack. Called by Render().
        /// </summary>
        private void RenderBlasts(CSlideElement se)
        {
            // Draws each started entry, one whose delay has run out, as a thin stretched cube
            // centred on lookatPosTgt, fading with t.
            if (Blasts == null)
            {
                return;
            }

            //榴弾
            Material mtrl = new Material();
            mtrl.SpecularSharpness = 10000;
            Matrix matS, matRx, matRz;
            matRx = new Matrix();
            matS = new Matrix();
            matRz = new Matrix();
            Matrix matWorld = new Matrix();
            Matrix matWTrans1, matWTrans2;
            matWTrans1 = new Matrix();
            matWTrans2 = new Matrix();

            // The whole burst is centred on the look-at target, not on the current look-at
            // position.
            matWorld.Translate(lookatPosTgt);

            int ColorR = se.montaBlockColor.R;
            int ColorG = se.montaBlockColor.G;
            int ColorB = se.montaBlockColor.B;


            for (int i = 0; i < MAX_BLASTS; i++)
            {
                if (Blasts[i].t < 0 || Blasts[i].waitTime > 0)
                {
                    continue;
                }

                // Goes from 1 to 0 as t runs from 0 to 1 and dims both colour and thickness; for
                // example, a red of 200 at t=0.25 becomes 150.
                float a1 = 1 - Blasts[i].t; //消える係数

                if (i % 32 == 0)
                {
                    mtrl.Ambient = mtrl.Diffuse = mtrl.Specular = Color.FromArgb(255, (int)(ColorR * a1), (int)(ColorG * a1), (int)(ColorB * a1));
                    device.Material = mtrl;
                }
                else
                {
                    mtrl.Ambient = mtrl.Diffuse = mtrl.Specular = Color.FromArgb(255, (int)(ColorR * a1), (int)(ColorG * a1), (int)(ColorB * a1));
                    device.Material = mtrl;
                }

                // In Direct3D's row-vector order the offsets are applied before the scale, so both
                // Y offsets are stretched tenfold along with the cube. The rotations come next and
                // the move to the centre last.
                matRz.RotateZ(Blasts[i].rz);
                matRx.RotateX(Blasts[i].rx);
                matWTrans2.Translate(0, Blasts[i].t * 0.5f, 0);

                matS.Scale(0.05f * a1, 10, 0.05f * a1);
                matWTrans1.Translate(0, 0.5f, 0);
                matWTrans1 *= matWTrans2;
                matWTrans1 *= matS;
                device.SetTransform(TransformType.World, matWTrans1 * matRz * matRx * matWorld);
                cubeMesh.DrawSubset(0);
            }
        }


        bool IsTreeMode()
        {
            CSlideElement se = null;
            // The return value is ignored; a missing element is detected by se staying null.
            slide.GetSlideElement(currentPage, ref se);
            if (se == null)
            {
                return false;
            }
            if (se.treeMode == CSlideElement.TREEMODE.NONE)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns 0 both when there is no element and when tree mode is off; otherwise returns the
        /// count of childrenIndex.
        /// </summary>
        int GetNumberOfChildren()
        {
            CSlideElement se = null;
            slide.GetSlideElement(currentPage, ref se);
            if (se == null)
            {
                return 0;
            }
            if (se.treeMode == CSlideElement.TREEMODE.NONE)
            {
                return 0;
            }
            return se.childrenIndex.Count;
        }

        /// <summary>
        /// Interpolates each channel separately and drops alpha, so the result is opaque. For
        /// example, R from 0 to 200 at val 0.25 gives 50. val should stay within 0..1, or a channel
        /// can leave 0..255 and Color.FromArgb throws.
        /// </summary>
        public System.Drawing.Color LerpColor(System.Drawing.Color c1, System.Drawing.Color c2, float val)
        {
            int R = (int)(c1.R + ((c2.R - c1.R) * val));
            int G = (int)(c1.G + ((c2.G - c1.G) * val));
            int B = (int)(c1.B + ((c2.B - c1.B) * val));

            return System.Drawing.Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// True only when the page is in tree mode and has at least one child.
        /// </summary>
        public bool IsTreeRendering()
        {
            bool result = false;
            if (IsTreeMode() && GetNumberOfChildren() != 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }


        protected override void OnResize(EventArgs e)
        {
            // In texture mode resizing is ignored completely, including the base handler and the
            // pause flag.
            if (videoDrawMode == VideoDrawMode.TOTEXTURE)
            {
                return; //このモードはサイズを無視
            }

            // Minimizing or hiding the form pauses it, and the base resize handling is skipped
            // while paused.
            bPause = ((WindowState == FormWindowState.Minimized) || (!Visible));

            if (!bPause)
            {
                base.OnResize(e);
            }

            if (bMirrorTool && mirrorForm != null)
            {
                if (bPause)
                {
                    mirrorForm.Hide();
                }
                else
                {
                    // The mirror window takes the form's size less the menu height.
                    mirrorForm.Size = new Size(Size.Width, Size.Height - menuHeight);
                    mirrorForm.Show();
                }
            }

            // Control video mode, the web browser view, and having no slide all stop before the
            // current page is set again.
            if (videoDrawMode == VideoDrawMode.TOCONTROL)
            {
                return;
            }

            if (bWebBrowser)
            {
                return;
            }

            if (slide == null)
            {
                return;
            }

            // Re-applies the current page so it picks up the new size.
            SetPage(currentPage);

        }
        /// <summary>
        /// Builds a temporary coloured vertex buffer from the mesh's side faces, pushes each edge
        /// outward from vcent, and draws quads that fade from translucent white at the mesh to
        /// fully transparent at the pushed edge. It expects PositionNormalTextured vertices and
        /// 16-bit indices.
        /// </summary>
        void DrawBackLight(Mesh mesh, Matrix mat, Vector3 vcent, double alpha)
        {
            CustomVertex.PositionNormalTextured[] meshVertices 
                = (CustomVertex.PositionNormalTextured[])
                mesh.LockVertexBuffer(typeof(CustomVertex.PositionNormalTextured), 
                                      LockFlags.None, 
                                      mesh.NumberVertices);
            short[] meshIndices
                = (short[])mesh.LockIndexBuffer(typeof(short), 
                                                LockFlags.None, 
                                                mesh.NumberFaces * 3);

            // 18 vertices are reserved per face: three edges, each a quad of two triangles.
            int nVertices = mesh.NumberFaces * 18;
            VertexBuffer backLightVB = new VertexBuffer(typeof(CustomVertex.PositionColored), 
                                                        nVertices, 
                                                        device, 
                                                        0, 
                                                        VertexFormats.Position | VertexFormats.Diffuse,
                                                        Pool.Managed);
            CustomVertex.PositionColored[] backLightVertices = new CustomVertex.PositionColored[nVertices];

            // Inner edge alpha is alpha*60, so alpha 1 gives 60 of 255; outer edge alpha is 0.
            int colori = Color.FromArgb((int)(alpha * 60), 255, 255, 255).ToArgb();
            int trans0i = Color.FromArgb(0, 255, 255, 255).ToArgb();

            // Mesh vertices are in local space while mat positions them in the world, so the
            // centre is mapped back into local space through the inverse.
            Matrix mat2 = mat;
            mat2.Invert();
            vcent = Vector3.TransformCoordinate(vcent, mat2);

            //face
            int nv = 0;
            for (int i = 0; i < mesh.NumberFaces; i++)
            {
                // Faces 0, 3, 6 and so on are skipped, so two of every three faces get a glow.
                if (i % 3 == 0)
                {
                    continue;
                }
                short i0 = meshIndices[i * 3];
                // A face is skipped if any vertex normal points more than 0.6 along Z, which keeps
                // only faces that mostly face sideways.
                if (Math.Abs(meshVertices[i0].Nz) > 0.6f)
                {
                    continue;
                }
                short i1 = meshIndices[i * 3 + 1];
                if (Math.Abs(meshVertices[i1].Nz) > 0.6f)
                {
                    continue;
                }
                short i2 = meshIndices[i * 3 + 2];
                if (Math.Abs(meshVertices[i2].Nz) > 0.6f)
                {
                    continue;
                }

                Vector3 v0 = meshVertices[i0].Position;
                Vector3 v1 = meshVertices[i1].Position;
                Vector3 v2 = meshVertices[i2].Position;

                // Each pushed vertex sits at twice its distance from the centre; for example,
                // v=(1,0,0) with the centre at the origin gives (2,0,0).
                Vector3 v0t = v0 + (v0 - vcent);
                Vector3 v1t = v1 + (v1 - vcent);
                Vector3 v2t = v2 + (v2 - vcent);

                // nv counts triangles: each kept face adds 6, and vi = nv*3 is its first vertex.
                // The quads follow the edges v0-v1, v1-v2 and v2-v0.
                int vi = nv * 3;
                backLightVertices[vi + 0].X = v0.X; backLightVertices[vi + 0].Y = v0.Y; backLightVertices[vi + 0].Z = v0.Z; 
                    backLightVertices[vi + 0].Color = colori;
                backLightVertices[vi + 1].X = v1.X; backLightVertices[vi + 1].Y = v1.Y; backLightVertices[vi + 1].Z = v1.Z;
                    backLightVertices[vi + 1].Color = colori;
                backLightVertices[vi + 2].X = v1t.X; backLightVertices[vi + 2].Y = v1t.Y; backLightVertices[vi + 2].Z = v1t.Z;
                    backLightVertices[vi + 2].Color = trans0i;
                backLightVertices[vi + 3].X = v0t.X; backLightVertices[vi + 3].Y = v0t.Y; backLightVertices[vi + 3].Z = v0t.Z;
                    backLightVertices[vi + 3].Color = trans0i;
                backLightVertices[vi + 4].X = v1t.X; backLightVertices[vi + 4].Y = v1t.Y; backLightVertices[vi + 4].Z = v1t.Z;
                    backLightVertices[vi + 4].Color = trans0i;
                backLightVertices[vi + 5].X = v0.X; backLightVertices[vi + 5].Y = v0.Y; backLightVertices[vi + 5].Z = v0.Z;
                    backLightVertices[vi + 5].Color = colori;

                backLightVertices[vi + 6].X = v1.X; backLightVertices[vi + 6].Y = v1.Y; backLightVertices[vi + 6].Z = v1.Z;
                    backLightVertices[vi + 6].Color = colori;
                backLightVertices[vi + 7].X = v2.X; backLightVertices[vi + 7].Y = v2.Y; backLightVertices[vi + 7].Z = v2.Z;
                    backLightVertices[vi + 7].Color = colori;
                backLightVertices[vi + 8].X = v2t.X; backLightVertices[vi + 8].Y = v2t.Y; backLightVertices[vi + 8].Z = v2t.Z;
                    backLightVertices[vi + 8].Color = trans0i;
                backLightVertices[vi + 9].X = v1t.X; backLightVertices[vi + 9].Y = v1t.Y; backLightVertices[vi + 9].Z = v1t.Z;
                    backLightVertices[vi + 9].Color = trans0i;
                backLightVertices[vi + 10].X = v2t.X; backLightVertices[vi + 10].Y = v2t.Y; backLightVertices[vi + 10].Z = v2t.Z;
                    backLightVertices[vi + 10].Color = trans0i;
                backLightVertices[vi + 11].X = v1.X; backLightVertices[vi + 11].Y = v1.Y; backLightVertices[vi + 11].Z = v1.Z;
                    backLightVertices[vi + 11].Color = colori;

                backLightVertices[vi + 12].X = v2.X; backLightVertices[vi + 12].Y = v2.Y; backLightVertices[vi + 12].Z = v2.Z;
                    backLightVertices[vi + 12].Color = colori;
                backLightVertices[vi + 13].X = v0.X; backLightVertices[vi + 13].Y = v0.Y; backLightVertices[vi + 13].Z = v0.Z;
                    backLightVertices[vi + 13].Color = colori;
                backLightVertices[vi + 14].X = v0t.X; backLightVertices[vi + 14].Y = v0t.Y; backLightVertices[vi + 14].Z = v0t.Z;
                    backLightVertices[vi + 14].Color = trans0i;
                backLightVertices[vi + 15].X = v2t.X; backLightVertices[vi + 15].Y = v2t.Y; backLightVertices[vi + 15].Z = v2t.Z;
                    backLightVertices[vi + 15].Color = trans0i;
                backLightVertices[vi + 16].X = v0t.X; backLightVertices[vi + 16].Y = v0t.Y; backLightVertices[vi + 16].Z = v0t.Z;
                    backLightVertices[vi + 16].Color = trans0i;
                backLightVertices[vi + 17].X = v2.X; backLightVertices[vi + 17].Y = v2.Y; backLightVertices[vi + 17].Z = v2.Z;
                    backLightVertices[vi + 17].Color = colori;
                nv += 6;
            }

            // Both mesh buffers are unlocked before any drawing happens.
            mesh.UnlockIndexBuffer();
            mesh.UnlockVertexBuffer();

            // Copies the whole array, including unused slots past nv triangles, which are never
            // drawn.
            GraphicsStream gps = backLightVB.Lock(0, 0, 0);
            gps.Write(backLightVertices);
            backLightVB.Unlock();
            gps.Dispose();

            // World is set to mat so the local-space shell lands on the mesh, and the stream and
            // vertex format switch to the coloured layout.
            device.SetTransform(TransformType.World, mat);
            device.SetStreamSource(0, backLightVB, 0);
            device.VertexFormat = VertexFormats.Position | VertexFormats.Diffuse;

            device.DrawPrimitives(PrimitiveType.TriangleList, 0, nv);

            // The buffer is created and released on every call, so nothing persists between draws.
            backLightVB.Dispose();

        }
    }
}
