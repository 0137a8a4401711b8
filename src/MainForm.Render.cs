/*
 * Draws one frame of the slide show with Direct3D and advances every per-frame animation that the
 * frame depends on. DXRender_local first returns if there is no device, the show is paused, a
 * resize is in progress or no slide exists for currentPage. It then updates shared MainForm state
 * in a fixed order: fade alphas, lights, eased background colours, counters and one or more mesh
 * animation steps. After that, everything between BeginScene and EndScene is drawn back to front:
 * background, background image, pictures, text meshes or tree buttons, particles, header, footer,
 * spotlight, index and cursor. Finally the frame is presented to the picture box or the mirror
 * target, and a lost device is passed to OnDeviceLostException.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Device = Microsoft.DirectX.Direct3D.Device;
using DX = Microsoft.DirectX;
using DXA = Microsoft.DirectX.AudioVideoPlayback;

namespace DXPresentation
{
    /// <summary>
    /// MainForm の概要の説明です。
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {
        //１フレーム分のスライド表示処理====================================================
        public void DXRender_local()
        {
            //--------------------------
            // 画面外とか(してないと初期化中に落ちる),非表示時,リサイズ中以外
            if (System.Object.Equals(device, null) == true || bPause == true) return;
            // A resize can leave the device and viewport in an in-between state, so the whole
            // frame is skipped; no counter below advances while resizing.
            if (bResizing == true) return;
            //--------------------------
            // 現在のスライド
            CSlideElement nowSlide = null;
            // GetSlideElement fills nowSlide through the ref argument. If it stays null, the
            // method returns before any state changes, clearing or presenting, so nothing else
            // runs this call.
            slide.GetSlideElement(currentPage, ref nowSlide);
            if (nowSlide == null)
            {
                return;
            }
            //--------------------------
            // 木モード
            bool bTreeMode = IsTreeRendering();
            // The effect switches are read once here and reused for the rest of the frame, so
            // every section sees the same flags even though later code calls IsEffectEnable again
            // for other indices.
            bool bFadeEffect = IsEffectEnable(6);
            bool bShadowEffect = IsEffectEnable(15);
            bool bSpreadTreeEffect = IsEffectEnable(14);
            // dissolveAlpha ramps toward 255 and is then used as the alpha of current-page
            // pictures and text. With both switches on it rises by 2 per frame, or 4 with the
            // mirror tool, so it goes from 0 to 255 in 128 frames (64 with mirror).
            if (bSpreadTreeEffect == true && bFadeEffect != false)
            {
                // The clamp below catches the overshoot of the last step, for example 254 + 2 =
                // 256 becomes 255.
                if (dissolveAlpha < 255) { dissolveAlpha += 2 * (bMirrorTool ? 2 : 1); }
                if (dissolveAlpha > 255) { dissolveAlpha = 255; }
            }
            else if (bSpreadTreeEffect == true)
            {
                // With only the spread-tree switch on, the step is 9, or 18 with mirror. From 0 it
                // takes 29 frames, because 28 × 9 = 252 and the 29th step gives 261, which is
                // clamped to 255.
                if (dissolveAlpha < 255) { dissolveAlpha += 9 * (bMirrorTool ? 2 : 1); }
                if (dissolveAlpha > 255) { dissolveAlpha = 255; }
            }
            else
            {
                // Without the spread-tree effect there is no ramp, and pictures and text use full
                // opacity straight away.
                dissolveAlpha = 255;
            }

            bool bFade = IsEffectEnable(0);
            bool bBlurEffect = IsEffectEnable(9);
            bool bPoint3Effect = IsEffectEnable(23);
            bool bBackLightEffect = IsEffectEnable(22);
            bool bDissolveEffect = IsEffectEnable(28);
            // oldRendPage remembers the last page drawn. Turning blur off for the first frame of a
            // new page makes the later clear also wipe the colour target, so trails from the
            // previous page do not carry over.
            if (oldRendPage != currentPage)
            {
                bBlurEffect = false;
                oldRendPage = currentPage;
            }
            //--------------------------
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.SourceBlend = Blend.SourceAlpha;
            device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            //--------------------------
            // 光源の位置
            Vector3 lightPos;
            Point pp;
            // Spotlight branch: the cursor is unprojected at the near and far depth to get a
            // picking ray. Light 1 sits at the near point and shines along the ray, and light 0
            // shares that direction.
            if (bSpotLight == true)
            {
                pp = nowCursorPos;
                // lightPos is the cursor unprojected at depth 0. The shadow section later compares
                // it with lookatPos to tilt the shadow direction.
                lightPos = Vector3.Unproject(new Vector3(pp.X, pp.Y, 0),
                        device.Viewport, device.Transform.Projection, device.Transform.View, Microsoft.DirectX.Matrix.Identity);
                Vector3 nearP = Vector3.Unproject(new Vector3(pp.X, pp.Y, device.Viewport.MinZ),
                    device.Viewport, device.Transform.Projection, device.Transform.View, Microsoft.DirectX.Matrix.Identity);
                Vector3 farP = Vector3.Unproject(new Vector3(pp.X, pp.Y, device.Viewport.MaxZ),
                    device.Viewport, device.Transform.Projection, device.Transform.View, Microsoft.DirectX.Matrix.Identity);
                // Normalising the far-minus-near difference gives a unit direction. Both lights
                // need only the direction, not the length of the ray.
                Vector3 dirV = Vector3.Normalize(farP - nearP);
                device.Lights[1].Position = nearP;
                device.Lights[1].Direction = dirV;
                // Both cone angles scale linearly with spotLightSize. With size 1 the inner cone
                // is 0.01 and the outer cone is 0.28, so the spot has a wide soft edge.
                device.Lights[1].InnerConeAngle = (float)(0.01f * spotLightSize);
                device.Lights[1].OuterConeAngle = (float)(0.28f * spotLightSize);
                device.Lights[1].Update();
                device.Lights[0].Direction = dirV;
                // spotLightCounterMax must be nonzero. Light 0 brightness is 80 + 170 ×
                // counter/max per channel: 250 at the maximum, 165 at half and 80 once the counter
                // reaches 0, because the counter is decremented further down every frame.
                float percent = spotLightCounter / (float)spotLightCounterMax;
                device.Lights[0].Diffuse = Color.FromArgb(255, (int)(80 + 170 * percent), (int)(80 + 170 * percent), (int)(80 + 170 * percent));
                device.Lights[0].Update();
            }
            else if (bPoint3Effect == true)
            {
                // In this branch lightPos is set to a fixed point only so the shadow code below
                // has a value. The visible light comes from light 1.
                lightPos.X = 0.0f;
                lightPos.Y = 0.0f;
                lightPos.Z = 2.0f;
                device.Lights[1].Type = LightType.Point;
                // point3Vector is a field, so its Z drops by 2 on every frame for as long as this
                // effect is active. The light keeps moving instead of resetting each frame.
                point3Vector.Z -= 2;
                device.Lights[1].Position = point3Vector;
                // Light 1 is a point light with range 3 that adds only white specular. Its black
                // diffuse and ambient leave the surface colour to light 0.
                device.Lights[1].Range = 3;
                device.Lights[1].Attenuation0 = 1.0f;
                device.Lights[1].Specular = Color.White;
                device.Lights[1].Diffuse = Color.Black;
                device.Lights[1].Ambient = Color.Black;
                device.Lights[1].Enabled = true;
                device.Lights[1].Update();
                int kou;
                kou = 0;
                // kou stays 0 until point3counter passes 0.9 and then rises linearly to 255 at
                // 1.0. For example 0.95 gives (0.05 / 0.1) × 255 = 127, and ambient gets half of
                // that, 63.
                if (point3counter > 0.9) kou = (int)((point3counter - 0.9) / 0.1 * 255);
                if (kou > 255) kou = 255;
                device.Lights[0].Diffuse = Color.FromArgb(255, kou, kou, kou);
                device.Lights[0].Ambient = Color.FromArgb(255, kou / 2, kou / 2, kou / 2);
                device.Lights[0].Specular = Color.FromArgb(255, kou, kou, kou);
                device.Lights[0].Update();
            }
            else if (bBackLightEffect == true)
            {
                // lightPos1 sweeps along X from lookatPos.X − 4 when backlightCounter is 0 to
                // lookatPos.X + 4 when it is 1, and is centred at 0.5.
                Vector3 lightPos1 = new Vector3(lookatPos.X + (float)(backlightCounter - 0.5) * 8.0f, 0, -0.8f);
                lightPos.X = 0.0f;
                lightPos.Y = 0.0f;
                lightPos.Z = 2.0f;
                device.Lights[1].Type = LightType.Point;
                device.Lights[1].Position = lightPos1;
                device.Lights[1].Range = 20;
                device.Lights[1].Attenuation0 = 1.5f;
                device.Lights[1].Specular = System.Drawing.Color.White;
                device.Lights[1].Diffuse = System.Drawing.Color.White;
                device.Lights[1].Ambient = System.Drawing.Color.Gray;
                device.Lights[1].Enabled = true;
                device.Lights[1].Update();
                int kou;
                kou = 0;
                // Same ramp as the point3 branch, driven by backlightCounter: black until 0.9,
                // full white at 1.0.
                if (backlightCounter > 0.9) kou = (int)((backlightCounter - 0.9) / 0.1 * 255);
                if (kou > 255) kou = 255;
                device.Lights[0].Diffuse = System.Drawing.Color.FromArgb(255, kou, kou, kou);
                device.Lights[0].Ambient = System.Drawing.Color.FromArgb(255, kou / 2, kou / 2, kou / 2);
                device.Lights[0].Specular = System.Drawing.Color.FromArgb(255, kou, kou, kou);
                device.Lights[0].Update();
            }
            else
            {
                // Default light: light 0 direction swings with cos(theta). theta grows by 0.01 per
                // frame further down, so one full swing takes about 628 frames.
                lightPos.X = (float)Math.Cos(theta);
                lightPos.Y = 0.0f;
                lightPos.Z = 2.0f;
                device.Lights[0].Direction = lightPos;
                device.Lights[0].Update();
            }
            //--------------------------
            // 背景の色(アニメーション処理は後で)
            int alpha = 255;
            // Blur: the background quad alpha starts at 32 and rises by 0.2 per frame through
            // blurCounter. This method only ever increases blurCounter, so the alpha reaches 255
            // after about 1115 frames of blur.
            if (bBlurEffect == true)
            {
                alpha = 32 + (int)blurCounter;
                blurCounter += 0.2f;
                if (alpha > 255) alpha = 255;
            }
            // The mirror tool doubles the easing rate of the background colour below, in step with
            // the doubled dissolve steps above.
            float fSpeed = 1.0f;
            if (bMirrorTool == true)
            {
                fSpeed = 2.0f;
            }
            // Point3 sets the background directly instead of easing it: 0 below a counter of 0.9,
            // then proportional. At 0.95 with a target red of 200, bgRed becomes 0.5 × 200 = 100.
            if (bPoint3Effect == true)
            {
                double percent;
                percent = point3counter;
                if (percent < 0.9) { percent = 0; }
                else
                {
                    percent = (percent - 0.9) / 0.1;
                }
                bgRed = percent * tgtBgColor.R;
                bgBlue = percent * tgtBgColor.B;
                bgGreen = percent * tgtBgColor.G;
                bgRed2 = percent * tgtBgColor2.R;
                bgBlue2 = percent * tgtBgColor2.B;
                bgGreen2 = percent * tgtBgColor2.G;
            }
            else if (bBackLightEffect == true)
            {
                double percent;
                percent = backlightCounter;
                if (percent < 0.9) { percent = 0; }
                else
                {
                    percent = (percent - 0.9) / 0.1;
                }
                bgRed = percent * tgtBgColor.R;
                bgBlue = percent * tgtBgColor.B;
                bgGreen = percent * tgtBgColor.G;
                bgRed2 = percent * tgtBgColor2.R;
                bgBlue2 = percent * tgtBgColor2.B;
                bgGreen2 = percent * tgtBgColor2.G;
            }
            else if (nowSlide.type != CSlideElement.TYPE.TYPE_IMAGE)
            {
                bgRed += (tgtBgColor.R - bgRed) * 0.05 * fSpeed;
                bgGreen += (tgtBgColor.G - bgGreen) * 0.05 * fSpeed;
                bgBlue += (tgtBgColor.B - bgBlue) * 0.05 * fSpeed;
                bgRed2 += (tgtBgColor2.R - bgRed2) * 0.05 * fSpeed;
                bgGreen2 += (tgtBgColor2.G - bgGreen2) * 0.05 * fSpeed;
                bgBlue2 += (tgtBgColor2.B - bgBlue2) * 0.05 * fSpeed;
            }
            else//写真ページの場合は背景色変更が速いね
            {
                // Image pages ease at 20%, or 40% with mirror. From 0 toward 200 the red value
                // becomes 40, then 72, then 97.6.
                bgRed += (tgtBgColor.R - bgRed) * 0.2 * fSpeed;
                bgGreen += (tgtBgColor.G - bgGreen) * 0.2 * fSpeed;
                bgBlue += (tgtBgColor.B - bgBlue) * 0.2 * fSpeed;
                bgRed2 += (tgtBgColor2.R - bgRed2) * 0.2 * fSpeed;
                bgGreen2 += (tgtBgColor2.G - bgGreen2) * 0.2 * fSpeed;
                bgBlue2 += (tgtBgColor2.B - bgBlue2) * 0.2 * fSpeed;
            }
            Color color1, color2;
            // The double channels are truncated to int here. The bgRed, bgGreen and bgBlue fields
            // keep their fractional parts, so the easing keeps converging.
            color1 = Color.FromArgb(alpha, (int)bgRed, (int)bgGreen, (int)bgBlue);
            color2 = Color.FromArgb(alpha, (int)bgRed2, (int)bgGreen2, (int)bgBlue2);
            //影エフェクトの時は背景色を反転する
            if (lensPos.Z > 0.0f)
            {
                if (bShadowEffect == true)
                {
                    color1 = Color.FromArgb(alpha, 255 - (int)bgRed, 255 - (int)bgGreen, 255 - (int)bgBlue);
                    color2 = Color.FromArgb(alpha, 255 - (int)bgRed2, 255 - (int)bgGreen2, 255 - (int)bgBlue2);
                }
            }
            //--------------------------
            if (spotLightCounter > 0) spotLightCounter--;
            float percent2 = 1.0f - spotLightCounter / (float)spotLightCounterMax;
            if (bSpotLight == true)
            {
                // With the spotlight on, the factor falls from 1 to 0.5, so the background dims to
                // half as the spotlight settles. At counter = max/2 it is 0.75.
                percent2 = 1.0f - (percent2 * 0.5f);
            }
            else
            {
                // With the spotlight off, the factor rises from 0.5 back to 1 as the counter runs
                // out, so the background brightens again.
                percent2 = 0.5f + (percent2 * 0.5f);
            }
            color1 = Color.FromArgb(color1.A, (int)(color1.R * percent2), (int)(color1.G * percent2), (int)(color1.B * percent2));
            color2 = Color.FromArgb(color2.A, (int)(color2.R * percent2), (int)(color2.G * percent2), (int)(color2.B * percent2));
            //--------------------------
            if (color1 != color2 || bBlurEffect == true)
            {
                MakeBackGroundMesh(color1, color2,
                    pictureBox.ClientSize.Width, pictureBox.ClientSize.Height);
            }
            //--------------------------
            // バック消去
            bool bsunFlash = IsEffectEnable(13);
            // Under blur or sun flash only the depth buffer is cleared. The previous image stays
            // under the translucent background quad, which gives the trail. Sun flash clears the
            // colour target itself inside the scene when it needs to.
            if (bBlurEffect == true || bsunFlash == true)
            {
                device.Clear(ClearFlags.ZBuffer, color1, 1.0f, 0);
            }
            else
            {
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, color1, 1.0f, 0);
            }
            //--------------------------
            // 湯けむり処理
            bool bDrawParticle = false;
            // Particles are spawned only if bit value 32 of nowSlide.effect is set and
            // particleTimer has not gone negative.
            if ((nowSlide.effect & 32) != 0 && particleTimer >= 0)
            {
                bDrawParticle = true;
            }

            bool bPanCamEffect = IsEffectEnable(11);
            //--------------------------
            // ちらつき(フラッシュ)
            int loopTimes = 1;//ループ回数
            // Tree buttons are advanced once per frame, outside the step loop below, so the
            // sun-flash step batching does not change their speed.
            if (bTreeMode == true)
            {
                for (int ff = 0; ff < TreeButtons.Count; ff++)
                {
                    TreeButton tb = (TreeButton)TreeButtons[ff];
                    tb.Drive();
                }
            }

            //---------------------------------------
            //※ここから
            flashCounter++;
            // flashCounter cycles through 0 to 4. Under sun flash, four frames out of five run no
            // animation step and no particles, and the fifth runs five steps. The average speed is
            // unchanged, but motion moves in jumps.
            if (flashCounter >= 5) flashCounter = 0;
            if (bsunFlash == true)
            {
                if (flashCounter != 0)
                {
                    loopTimes = 0;
                    bDrawParticle = false;
                }
                else
                {
                    loopTimes = 5;
                }
            }
            // When no particles are drawn this frame, the timer is set back to 0, and each
            // animation step below then decrements it once.
            if (bDrawParticle == false) particleTimer = 0;
            theta += 0.01;
            //※ここまでは半年前に作ったものだから、なんかキモくみえる(笑)

            //--------------------------
            //--------------------------
            // モジ座標処理(アニメーション)
            bool bAbduction = IsEffectEnable(16);
            bool bRandomWords = IsEffectEnable(20);
            bool bNimotu = IsEffectEnable(26);
            // loopTimes is 1 normally, and 0 or 5 under sun flash. Everything in this loop is one
            // animation step, so batching steps keeps the timing consistent.
            for (int ad = 0; ad < loopTimes; ad++)
            {
                ActionCamera();
                // masterAlpha is the alpha of the previous slide's text and of a picture from a
                // neighbouring page. It drops 12 per step, so from 255 it takes 22 steps to reach
                // 0 (21 steps leave 3, and the next step is clamped).
                if (bFade == true || bDissolveEffect == true)
                {
                    if (masterAlpha != 0) masterAlpha -= 12;
                    if (masterAlpha < 0) masterAlpha = 0;
                }
                else
                {
                    // Without fade or dissolve, the previous slide disappears at once, and the
                    // previous-text drive and draw sections below are skipped.
                    masterAlpha = 0;
                }
                if (particleTimer >= 0) particleTimer--;
                // FadeEffectCounter reveals meshes one by one: mesh i is processed only once
                // (int)FadeEffectCounter reaches i. At 0.2 per step a new mesh appears every 5
                // steps, or every 10 when pan-camera also runs at 0.1.
                if (bFadeEffect == true && bPanCamEffect != false)
                {
                    FadeEffectCounter += 0.1;
                    PanCamEffectCounter += 0.1;
                }
                else if (bFadeEffect == true)
                {
                    FadeEffectCounter += 0.2;
                }
                else if (bPanCamEffect == true)
                {
                    // PanCamEffectCounter picks which mesh the camera frames in the draw loop
                    // below, moving to the next mesh at the same rate.
                    PanCamEffectCounter += 0.2;
                }
                //--------------------------
                //--------------------------
                // ランダムワード
                if (bRandomWords == true)
                {
                    // Random-word mode drives only meshes already revealed by the fade counter.
                    // Their alpha is left alone in the draw loop because bRandomWords is set.
                    for (int i = 0; i < meshes.Count; i++)
                    {
                        if (bFadeEffect == true && i > (int)FadeEffectCounter) continue;
                        FMesh mesh = (FMesh)meshes[i];
                        mesh.DriveRandomWords(nowSlide.textSpeed);
                    }
                }
                //--------------------------
                //--------------------------
                // 3Dトリック１
                if (bAbduction == true)
                {
                    for (int i = 0; i < meshes.Count; i++)
                    {
                        if (bFadeEffect == true && i > (int)FadeEffectCounter)
                        {
                            continue;
                        }
                        FMesh mesh = (FMesh)meshes[i];
                        mesh.DriveTrick1(nowSlide.textSpeed);
                    }
                }
                //--------------------------

                // 拡縮
                if (bNimotu == true)
                {
                    for (int i = 1; i < meshes.Count; i++)
                    {
                        if (bFadeEffect == true && i > (int)FadeEffectCounter)
                        {
                            continue;
                        }
                        FMesh mesh = (FMesh)meshes[i - 1];
                        if (mesh.hidden == true)
                        {
                            continue;
                        }
                        if (i == 1)
                        {
                            mesh.Drive(nowSlide.textSpeed);
                        }
                        else
                        {
                            // A leader with appearCounter still above zero counts down and holds
                            // its follower back this step, so meshes join the chain one after
                            // another.
                            if (mesh.appearCounter >= 1)
                            {
                                mesh.appearCounter--;
                                continue;
                            }
                        }
                        FMesh mesh2 = (FMesh)meshes[i];
                        if (mesh2.hidden == true)
                        {
                            continue;
                        }
                        if (mesh2.appearCounter >= 1)
                        {
                            mesh2.appearCounter--;
                            continue;
                        }
                        // v1 is the follower's target offset from its leader, and v2 is the
                        // current offset. Lerp with 0.8 keeps 80% of the current offset. A current
                        // x offset of 1.0 with a target of 0.5 becomes 0.9, so the follower closes
                        // 20% of the gap each step.
                        Vector3 v1 = new Vector3(mesh2.tx - mesh.tx,
                                                 mesh2.ty - mesh.ty,
                                                 mesh2.tz - mesh.tz);
                        Vector3 v2 = new Vector3(mesh2.x - mesh.x,
                                                 mesh2.y - mesh.y,
                                                 mesh2.z - mesh.z);
                        Vector3 v3 = Vector3.Lerp(v1, v2, 0.8f);
                        mesh2.x = mesh.x + v3.X;
                        mesh2.y = mesh.y + v3.Y;
                        mesh2.z = mesh.z + v3.Z;
                        // A target Y gap over 1 means the two characters are on different lines,
                        // so the follower is laid flat instead of turning toward a leader on
                        // another line.
                        if (Math.Abs(mesh2.ty - mesh.ty) > 1)
                        {//すでに改行してるし...
                            mesh2.rz = mesh2.rx = mesh2.ry = 0.0f;
                        }
                        else
                        {
                            // The follower turns to face along the offset. For v3 = (1, 1, 0), rz
                            // = atan2(1, 1) = π/4 and ry = 0, while rx decays 10% per step toward
                            // 0.
                            mesh2.rz = (float)Math.Atan2(v3.Y, v3.X);
                            mesh2.rx *= 0.9f;
                            mesh2.ry = (float)Math.Atan2(v3.Z, v3.X);
                        }
                    }
                }
                //--------------------------
                //--------------------------
                // Drive処理
                if (bAbduction == false && bNimotu == false && bRandomWords == false)
                {
                    for (int j = 0; j < meshes.Count; j++)
                    {
                        if (bFadeEffect == true && j > (int)FadeEffectCounter)
                        {
                            continue;
                        }
                        FMesh mesh = (FMesh)meshes[j];
                        mesh.Drive(nowSlide.textSpeed);
                    }
                }
                //--------------------------
                //--------------------------
                // 前モジ
                if (masterAlpha != 0)
                {
                    for (int j = 0; j < prevMeshes.Count; j++)
                    {
                        FMesh mesh = (FMesh)prevMeshes[j];
                        mesh.Drive(nowSlide.textSpeed);
                    }
                }
                //--------------------------
                if (particles.Count != 0) DriveParticle();
                //--------------------------
            }
            //--------------------------
            //--------------------------
            // カウンタ
            if (bRandomWords == true)
            {
                // Random words are re-rolled once per frame, after the step loop, not once per
                // step.
                DoRandomizeWords(false);
            }
            //--------------------------
            if (flashTimer > 0) flashTimer--;
            if (bgCounter > 0) bgCounter--;
            if (footerCounter > 0) footerCounter--;
            if (headerCounter > 0) headerCounter--;
            if (penCounter > 0) penCounter--;
            //--------------------------
            bgImageColorCounter += nowSlide.bgImageColorSpeed;
            //--------------------------
            meshRotVal += meshRotSpeed;
            //--------------------------
            SetCameraMatrix();
            Vector3 lookatPosTgt2 = finalLookatPosTgt;
            Vector3 lensPosTgt2 = finalLensPosTgt;
            //--------------------------
            device.BeginScene();
            //--------------------------
            // 背景
            device.RenderState.ZBufferEnable = false;
            device.SetTexture(0, null);
            if (color1 != color2 || bBlurEffect == true)
            {
                // During sun flash the normal quad is skipped because the flash branch below
                // rebuilds and draws its own.
                if (bgVertexBuffer != null && bsunFlash == false)
                {
                    device.SetStreamSource(0, bgVertexBuffer, 0);
                    device.VertexFormat = CustomVertex.TransformedColored.Format;
                    device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                }
            }
            //--------------------------
            if (bsunFlash == true && flashCounter < 5 && flashTimer > 0)
            {
                float percent;
                percent = (float)flashTimer / (float)flashTimerMax * 1.0f;

                Color c1, c2;
                c1 = Color.FromArgb(40, (int)(color1.R * percent),
                    (int)(color1.G * percent), (int)(color1.B * percent));
                c2 = Color.FromArgb(40, (int)color2.R,
                    (int)color2.G, (int)color2.B);

                MakeBackGroundMesh(c1, c2, pictureBox.ClientSize.Width, pictureBox.ClientSize.Height);
                device.SetStreamSource(0, bgVertexBuffer, 0);
                device.VertexFormat = CustomVertex.TransformedColored.Format;
                device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            }
            else if (bsunFlash == true)
            {
                // Once the flash timer has run out, the target is cleared inside the scene and an
                // opaque gradient is drawn, because FromArgb with three channels gives alpha 255.
                // Particles are switched off for the rest of this frame.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, color1, 1.0f, 0);

                Color c1, c2;
                float percent = 1.0f;
                c1 = Color.FromArgb((int)(color1.R * percent),
                    (int)(color1.G * percent), (int)(color1.B * percent));
                c2 = Color.FromArgb((int)color2.R,
                    (int)color2.G, (int)color2.B);

                MakeBackGroundMesh(c1, c2, pictureBox.ClientSize.Width, pictureBox.ClientSize.Height);
                device.SetStreamSource(0, bgVertexBuffer, 0);
                device.VertexFormat = CustomVertex.TransformedColored.Format;
                device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                bDrawParticle = false;
                particleTimer = 0;
            }
            //--------------------------
            // BGイメージ
            if (bgTexture != null && nowSlide.bgImageFile != "" && bgSprite != null)
            {
                double percent = 1 - bgCounter / (double)bgCounterMax;
                Color color = new Color();
                if (nowSlide.bgImageColor == nowSlide.bgImageColor2)
                {
                    color = Color.FromArgb((int)(percent * 255), nowSlide.bgImageColor);
                }
                else
                {
                    // With two different colours, the tint moves between them with sin(counter /
                    // 10000) mapped to 0..1. It rests on the first colour at 0 and the second at
                    // 1.
                    color = Color.FromArgb((int)(percent * 255),
                        LerpColor(nowSlide.bgImageColor, nowSlide.bgImageColor2,
                        (float)(Math.Sin(bgImageColorCounter / 10000.0) * 0.5 + 0.5)));
                }
                // Under the spotlight the tint is halved per channel, so the lit area stands out.
                if (bSpotLight == true)
                {
                    float fDim = 0.5f;
                    color = Color.FromArgb(color.A, (int)(color.R * fDim),
                        (int)(color.G * fDim), (int)(color.B * fDim));
                }
                pp = new System.Drawing.Point(0, 0);

                int nWidth, nHeight;
                nWidth = pictureBox.ClientSize.Width;
                nHeight = pictureBox.ClientSize.Height;
                switch (nowSlide.bgMode)
                {
                    // TILE mode draws nothing in this method.
                    case CSlideElement.BGMODE.TILE:
                        break;
                    case CSlideElement.BGMODE.STRETCH:
                        {
                            // STRETCH maps the whole texture onto the whole client area and
                            // ignores the aspect ratio.
                            Rectangle rRc = new Rectangle(0, 0, bgTextureInfo.Width, bgTextureInfo.Height);
                            pp.X = pp.Y = 0;
                            bgSprite.Begin(SpriteFlags.AlphaBlend);
                            bgSprite.Draw2D(bgTexture, rRc, pictureBox.ClientRectangle, pp, color);
                            bgSprite.End();
                        }
                        break;
                    case CSlideElement.BGMODE.NORMAL:
                        {
                            // The zero-size check prevents a division by zero in the aspect ratio
                            // when the window is minimised or collapsed.
                            if (nWidth == 0 || nHeight == 0) { break; }
                            double dAspect;
                            dAspect = 1.0 * nWidth / nHeight;
                            Rectangle rRc = new Rectangle(0, 0, 0, 0);
                            // A texture at least as large as the window in both directions
                            // supplies a window-sized region from its top-left corner at one texel
                            // per pixel.
                            if (bgTextureInfo.Width >= nWidth && bgTextureInfo.Height >= nHeight)
                            {
                                rRc = pictureBox.ClientRectangle;
                            }
                            else
                            {
                                // Only the height is short, so the full texture height is used and
                                // the width follows the window aspect. A 1024×400 texture in an
                                // 800×600 window samples 533×400 and stretches it to fill the
                                // window.
                                if (bgTextureInfo.Width >= nWidth && bgTextureInfo.Height < nHeight)
                                {
                                    rRc.Height = bgTextureInfo.Height;
                                    rRc.Width = (int)((double)rRc.Height * dAspect);
                                }
                                else
                                {
                                    // Only the width is short, so the full texture width is used
                                    // and the height is width / aspect.
                                    if (bgTextureInfo.Width < nWidth && bgTextureInfo.Height >= nHeight)
                                    {
                                        rRc.Width = bgTextureInfo.Width;
                                        rRc.Height = (int)((double)rRc.Width / dAspect);
                                    }
                                    else
                                    {
                                        // Both sides are short, so the side with the bigger
                                        // shortfall is used in full. A 400×500 texture in 800×600
                                        // falls short by 400 and by 100, so it samples 400×300.
                                        if ((nWidth - bgTextureInfo.Width > nHeight - bgTextureInfo.Height))
                                        {
                                            rRc.Width = bgTextureInfo.Width;
                                            rRc.Height = (int)((double)rRc.Width / dAspect);
                                        }
                                        else
                                        {
                                            rRc.Height = bgTextureInfo.Height;
                                            rRc.Width = (int)((double)rRc.Height * dAspect);
                                        }
                                    }
                                }
                            }
                            bgSprite.Begin(SpriteFlags.AlphaBlend);
                            bgSprite.Draw2D(bgTexture, rRc, pictureBox.ClientRectangle, pp, color);
                            bgSprite.End();
                        }
                        break;
                    case CSlideElement.BGMODE.CYLINDER:
                    case CSlideElement.BGMODE.CYLINDER2:
                        {
                            // The cylinder is lit and textured with its own coordinates. It is
                            // stood upright by a 1.57 rad turn about X, spun about Y by
                            // theScrollTheta, and centred on lensPos so the camera sits inside it.
                            device.SetTextureStageState(0, TextureStageStates.TextureCoordinateIndex, 0);
                            device.SetTexture(0, bgTexture);
                            device.RenderState.SpecularEnable = true;
                            device.RenderState.Lighting = true;
                            Material mtrl = new Material();
                            mtrl.Diffuse = color;
                            mtrl.Ambient = System.Drawing.Color.Black;
                            device.Material = mtrl;
                            // theScrollTheta grows by 0.0005 per frame and wraps near 2π (6.283),
                            // which is about 12,566 frames per turn.
                            theScrollTheta += 0.0005f;
                            if (theScrollTheta >= 6.283f)
                            {
                                theScrollTheta = 0.0f;
                            }
                            device.SetTransform(TransformType.World,
                                Microsoft.DirectX.Matrix.RotationX(1.57f) *
                                Microsoft.DirectX.Matrix.RotationY(theScrollTheta) *
                                Microsoft.DirectX.Matrix.Translation(lensPos));
                            cylinderMesh.DrawSubset(0);
                            if (nowSlide.bgMode != CSlideElement.BGMODE.CYLINDER2)
                            {
                                break;
                            }
                            // CYLINDER2 adds a second layer at half alpha, turning at twice the
                            // speed.
                            mtrl.Diffuse = Color.FromArgb(128, color);
                            device.Material = mtrl;
                            device.SetTransform(TransformType.World,
                                Microsoft.DirectX.Matrix.RotationX(1.57f) *
                                Microsoft.DirectX.Matrix.RotationY(theScrollTheta * 2.0f) *
                                Microsoft.DirectX.Matrix.Translation(lensPos));
                            cylinderMesh.DrawSubset(0);
                        }
                        break;
                    case CSlideElement.BGMODE.SPHERE:
                    case CSlideElement.BGMODE.SPHERE2:
                        {
                            device.SetTextureStageState(0, TextureStageStates.TextureCoordinateIndex, 0);
                            device.SetTexture(0, bgTexture);
                            // The sphere is centred on the camera like the cylinder. Its first
                            // layer also tumbles about X at twice the scroll rate.
                            theScrollTheta += 0.0005f;
                            if (theScrollTheta >= 6.283f)
                            {
                                theScrollTheta = 0.0f;
                            }
                            device.RenderState.SpecularEnable = true;
                            device.RenderState.Lighting = true;
                            Material mtrl = new Material();
                            mtrl.Ambient = System.Drawing.Color.Black;
                            mtrl.Diffuse = color;
                            device.Material = mtrl;
                            device.SetTransform(TransformType.World,
                                Microsoft.DirectX.Matrix.RotationX(1.57f + theScrollTheta * 2.0f) *
                                Microsoft.DirectX.Matrix.RotationY(theScrollTheta) *
                                Microsoft.DirectX.Matrix.Translation(lensPos));
                            sphereMesh.DrawSubset(0);
                            if (nowSlide.bgMode != CSlideElement.BGMODE.SPHERE2)
                            {
                                break;
                            }
                            // SPHERE2 adds a half-alpha second layer that rotates at 4× about X
                            // and 2× about Y.
                            mtrl.Diffuse = Color.FromArgb(128, color);
                            device.Material = mtrl;
                            device.SetTransform(TransformType.World,
                                Microsoft.DirectX.Matrix.RotationX(theScrollTheta * 4.0f) *
                                Microsoft.DirectX.Matrix.RotationY(theScrollTheta * 2.0f) *
                                Microsoft.DirectX.Matrix.Translation(lensPos));
                            sphereMesh.DrawSubset(0);
                        }
                        break;
                }
            }
            //--------------------------
            if (bBgOnly == false)
            {
                //--------------------------
                // 前の写真(フェードアウト)
                if (bFade == true && bTreeMode == false && oldTexture != null &&
                    Math.Abs(oldTexturePage - currentPage) <= 1)
                {
                    // The old picture loses 13 alpha per frame, so from 255 it is gone after 20
                    // frames. It is drawn only within one page of the current page and outside
                    // tree mode.
                    if (oldTextureAlpha > 0) oldTextureAlpha -= 13;
                    if (oldTextureAlpha < 0) oldTextureAlpha = 0;
                    int picAlpha = oldTextureAlpha;
                    if (picAlpha != 0)
                    {
                        device.SamplerState[0].MagFilter = nowSlide.bilinearFilter ? TextureFilter.Linear : TextureFilter.None;
                        Material picMtrl = new Material();
                        picMtrl.Diffuse = Color.FromArgb(picAlpha, 255, 255, 255);
                        picMtrl.Ambient = Color.FromArgb(picAlpha, 0, 0, 0);
                        picMtrl.Specular = Color.FromArgb(picAlpha, 128, 128, 128);
                        picMtrl.SpecularSharpness = 100.0f;
                        device.Material = picMtrl;
                        device.SetTexture(0, oldTexture);
                        // The quad is scaled to a height of 5 units with the width following the
                        // texture. A 1600×1200 texture gives 6.67 × 5 before oldPicturePos places
                        // it.
                        float aspect = (float)oldTextureInfo.Width / (float)oldTextureInfo.Height;
                        Microsoft.DirectX.Matrix mPicScale = Microsoft.DirectX.Matrix.Scaling(aspect * 5.0f, 5.0f, 1.0f);
                        device.SetTransform(TransformType.World, mPicScale * oldPicturePos);
                        device.SetTextureStageState(0, TextureStageStates.TextureCoordinateIndex, 0);
                        device.SetStreamSource(0, pictureVertexBuffer, 0);
                        device.VertexFormat = CustomVertex.PositionNormalTextured.Format;
                        device.RenderState.SpecularEnable = true;
                        device.RenderState.Lighting = true;
                        // Drawing 9998 primitives as a strip means pictureVertexBuffer holds at
                        // least 10000 vertices, since a strip of n triangles uses n + 2 vertices.
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 9998);
                        device.SetTexture(0, null);
                        // Lighting, specular and linear magnification are restored because the
                        // text section expects them in that state.
                        device.RenderState.Lighting = true;
                        device.RenderState.SpecularEnable = true;
                        device.SamplerState[0].MagFilter = TextureFilter.Linear;
                    }
                }
                //--------------------------
                // 今の写真
                if (bTreeMode == false && nowTexture != null &&
                    Math.Abs(nowTexturePage - currentPage) <= 1)
                {
                    int picAlpha;
                    // A picture that belongs to the current page takes the dissolve alpha. A
                    // picture from a neighbouring page is the one fading out and takes
                    // masterAlpha.
                    if (nowTexturePage == currentPage)
                    {
                        picAlpha = dissolveAlpha;
                    }
                    else
                    {
                        picAlpha = masterAlpha;
                    }
                    if (picAlpha != 0)
                    {
                        device.SamplerState[0].MagFilter = nowSlide.bilinearFilter ? TextureFilter.Linear : TextureFilter.None;
                        Material picMtrl = new Material();
                        picMtrl.Diffuse = Color.FromArgb(picAlpha, 255, 255, 255);
                        picMtrl.Ambient = Color.FromArgb(picAlpha, 0, 0, 0);
                        picMtrl.Specular = Color.FromArgb(picAlpha, 128, 128, 128);
                        picMtrl.SpecularSharpness = 100.0f;
                        device.Material = picMtrl;
                        float aspect;
                        if (videoDrawMode == VideoDrawMode.TOTEXTURE && video != null)
                        {
                            device.SetTexture(0, nowTexture);
                            int videoWidth = video.DefaultSize.Width;
                            int videoHeight = video.DefaultSize.Height;
                            // A video reporting zero height falls back to a square aspect instead
                            // of dividing by zero.
                            if (videoHeight != 0)
                            {
                                aspect = (float)videoWidth / (float)videoHeight;
                            }
                            else
                            {
                                aspect = 1.0f;
                            }
                        }
                        else
                        {
                            device.SetTexture(0, nowTexture);
                            aspect = (float)nowTextureInfo.Width / (float)nowTextureInfo.Height;
                        }
                        Microsoft.DirectX.Matrix mPicScale = Microsoft.DirectX.Matrix.Scaling(aspect * 5.0f, 5.0f, 1.0f);
                        device.SetTransform(TransformType.World, mPicScale * nowPicturePos);
                        device.SetTextureStageState(0, TextureStageStates.TextureCoordinateIndex, 0);
                        device.SetStreamSource(0, pictureVertexBuffer, 0);
                        device.VertexFormat = CustomVertex.PositionNormalTextured.Format;
                        device.RenderState.SpecularEnable = false;
                        // The material, including picAlpha, affects the picture only with lighting
                        // on. At full alpha without the spotlight the picture is drawn unlit, in
                        // its texture colours.
                        device.RenderState.Lighting = bSpotLight || picAlpha != 255;
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 9998);
                        device.RenderState.Lighting = true;
                        device.RenderState.SpecularEnable = true;
                        device.SamplerState[0].MagFilter = TextureFilter.Linear;
                    }
                }
                //--------------------------
                // 爆発
                if (IsEffectEnable(21) == true)
                {
                    // Blasts use additive One/One blending with normalised normals. Alpha blending
                    // is then switched off and stays off for the text drawn later in this frame.
                    DriveBlast();
                    device.RenderState.AlphaBlendEnable = true;
                    device.RenderState.NormalizeNormals = true;
                    device.SetTexture(0, null);
                    device.RenderState.SourceBlend = Blend.One;
                    device.RenderState.DestinationBlend = Blend.One;
                    RenderBlasts(nowSlide);
                    device.RenderState.NormalizeNormals = false;
                    device.RenderState.AlphaBlendEnable = false;
                }
                if (bDisplayIndex == false)
                {
                    // The graph is drawn only when the slide index is not being shown.
                    RendTheGraf(nowSlide);
                }
                //--------------------------
                // モジ(アニメーション処理は後でにかいてる)
                device.RenderState.ZBufferEnable = true;
                device.RenderState.Lighting = true;
                device.RenderState.SpecularEnable = true;
                Material mtrl = new Material();
                mtrl.Diffuse = Color.FromArgb(255, 64, 64, 64);
                mtrl.Ambient = Color.FromArgb(255, 64, 64, 64);
                mtrl.Specular = Color.FromArgb(128, 128, 128, 128);
                mtrl.SpecularSharpness = 100.1f;
                Material prevMtrl = new Material();
                prevMtrl.Diffuse = Color.FromArgb(masterAlpha, 64, 64, 64);
                prevMtrl.Ambient = Color.FromArgb(masterAlpha, 64, 64, 64);
                prevMtrl.Specular = Color.FromArgb(masterAlpha, 255, 255, 255);
                prevMtrl.SpecularSharpness = 100.1f;
                device.Material = mtrl;
                device.SetTexture(0, null);
                Microsoft.DirectX.Matrix mPosXY = new Microsoft.DirectX.Matrix();
                Microsoft.DirectX.Matrix mPosXYBack = new Microsoft.DirectX.Matrix();
                Microsoft.DirectX.Matrix mLocalPosition = new Microsoft.DirectX.Matrix();
                Microsoft.DirectX.Matrix mLocalRotation = new Microsoft.DirectX.Matrix();
                Microsoft.DirectX.Matrix mLocalWorld = new Microsoft.DirectX.Matrix();
                // mPosXY and mPosXYBack make each character rotate about its local point (0.4,
                // 0.4) instead of its origin. The product applies the shift, rotation, placement
                // and shift back in that order.
                mPosXY.Translate(-0.4f, -0.4f, 0.0f);
                mPosXYBack.Translate(0.4f, 0.4f, 0.0f);
                if (nowSlide.fontTextureName != "" && fontTexture != null)
                {
                    device.SetTexture(0, fontTexture);
                    // SPHERE mapping generates texture coordinates from the view so the font
                    // texture looks reflected. Otherwise the mesh's own coordinates are used.
                    if (nowSlide.mappingMode == CSlideElement.MAPPINGMODE.SPHERE)
                    {
                        device.SetTextureStageState(0, TextureStageStates.TextureCoordinateIndex, (int)TextureCoordinateIndex.SphereMap);
                    }
                    else
                    {
                        device.SetTextureStageState(0, TextureStageStates.TextureCoordinateIndex, 0);
                    }
                }
                else
                {
                    device.SetTexture(0, null);
                }
                if (nowSlide.type == CSlideElement.TYPE.TYPE_MESH)
                {
                    //--------------------------
                    // メッシュ
                    Microsoft.DirectX.Matrix mMesh = new Microsoft.DirectX.Matrix();
                    // A single model is placed at theMeshPos. It turns about one axis by
                    // meshRotVal degrees, or stays unrotated for NONE.
                    switch (meshRotMode)
                    {
                        case CSlideElement.MeshRotMode.NONE:
                            mMesh = Microsoft.DirectX.Matrix.Translation(theMeshPos);
                            break;
                        case CSlideElement.MeshRotMode.X:
                            mMesh = Microsoft.DirectX.Matrix.RotationX((float)Math.PI * meshRotVal / 180.0f) * Microsoft.DirectX.Matrix.Translation(theMeshPos);
                            break;
                        case CSlideElement.MeshRotMode.Y:
                            mMesh = Microsoft.DirectX.Matrix.RotationY((float)Math.PI * meshRotVal / 180.0f) * Microsoft.DirectX.Matrix.Translation(theMeshPos);
                            break;
                        case CSlideElement.MeshRotMode.Z:
                            mMesh = Microsoft.DirectX.Matrix.RotationZ((float)Math.PI * meshRotVal / 180.0f) * Microsoft.DirectX.Matrix.Translation(theMeshPos);
                            break;
                    }
                    mtrl.Diffuse = Color.FromArgb(255, nowSlide.color);
                    mtrl.Ambient = Color.FromArgb(255, 64, 64, 64);
                    mtrl.Specular = Color.FromArgb(255, Color.White);
                    mtrl.SpecularSharpness = 100.1f;
                    device.Material = mtrl;
                    device.SetTransform(TransformType.World, mMesh);
                    if (theMesh != null)
                    {
                        theMesh.DrawSubset(0);
                    }
                }
                else if (bTreeMode == false)
                {
                    //--------------------------
                    // 影の準備
                    Material shadowMtrl = new Material();
                    Microsoft.DirectX.Matrix mShadow = new Microsoft.DirectX.Matrix();
                    // The shadow plane passes through z = 0.1 and faces −Z. With w = 0 the light
                    // vector is a direction, and Matrix.Shadow flattens geometry onto that plane.
                    if (bShadowEffect == true)
                    {
                        Vector3 point1 = new Vector3(0.0f, 0.0f, 0.1f);
                        Vector3 normal = new Vector3(0.0f, 0.0f, -1.0f);
                        normal.Normalize();
                        Plane normalPlane = Plane.FromPointNormal(point1, normal);
                        Vector4 lightDir;
                        if (bSpotLight == true)
                        {
                            // Under the spotlight the shadow leans away from the cursor. The X
                            // offset from lookatPos is multiplied by 4 and clamped to ±0.5, so an
                            // offset of 0.3 gives 1.2, which becomes 0.5.
                            float xFixX = (lightPos.X - lookatPos.X) * 4;
                            if (xFixX < -0.5f)
                            {
                                xFixX = -0.5f;
                            }
                            else if (xFixX > 0.5f)
                            {
                                xFixX = 0.5f;
                            }
                            float xFixY = (lightPos.Y - lookatPos.Y) * 4;
                            lightDir = new Vector4(xFixX, xFixY, -1f, 0f);
                        }
                        else
                        {
                            // Without the spotlight the shadow follows the default light's X,
                            // which swings with cos(theta), divided by 3.
                            lightDir = new Vector4(lightPos.X / 3, 0.5f, -1f, 0f);
                        }
                        lightDir.Normalize();
                        mShadow.Shadow(lightDir, normalPlane);
                    }
                    for (int i = 0; i < meshes.Count; i++)
                    {
                        if (bFadeEffect == true && i > (int)FadeEffectCounter)
                        {
                            continue;
                        }
                        FMesh mesh = (FMesh)meshes[i];
                        // 非表示モジ/強調表示の場合は出さない
                        if (mesh.hidden == true) { continue; }
                        // Characters still waiting on appearCounter, and hidden ones, are neither
                        // drawn nor given a chance to spawn particles or steer the camera.
                        if (mesh.appearCounter != 0) { continue; }
                        if (bFadeEffect == true && bSpreadTreeEffect == true)
                        {
                            mesh.mojiAlpha = dissolveAlpha;
                        }
                        else if (bFadeEffect == true)
                        {//フェードエフェクト
                            // Under fade alone each character gains 10 alpha per frame, so it goes
                            // from 0 to 255 in 26 frames. In random-word mode its alpha is left as
                            // it is.
                            if (mesh.mojiAlpha < 255) { mesh.mojiAlpha += 10; }
                            if (mesh.mojiAlpha > 255) { mesh.mojiAlpha = 255; }
                        }
                        else if (bRandomWords == false)
                        {
                            mesh.mojiAlpha = dissolveAlpha;
                        }
                        // Translate overwrites mLocalPosition with a fresh translation, so reusing
                        // the same matrix across the loop carries nothing over from the previous
                        // character.
                        mLocalPosition.Translate(mesh.x, mesh.y, mesh.z);
                        // With the shadow effect on, only rz is applied and rx and ry are ignored.
                        if (bShadowEffect == true)
                        {
                            mLocalRotation =
                                Microsoft.DirectX.Matrix.RotationZ(mesh.rz);
                        }
                        else
                        {
                            mLocalRotation =
                                Microsoft.DirectX.Matrix.RotationX(mesh.rx) *
                                Microsoft.DirectX.Matrix.RotationY(mesh.ry) *
                                Microsoft.DirectX.Matrix.RotationZ(mesh.rz);
                        }
                        mLocalWorld = mPosXY * mLocalRotation * mLocalPosition * mPosXYBack;
                        if (mesh.montaEnable == false)
                        {

                            mtrl.Diffuse = Color.FromArgb(
                                mesh.mojiAlpha,
                                (int)mesh.col.R, (int)mesh.col.G, (int)mesh.col.B);
                            mtrl.Ambient = mtrl.Diffuse;
                            // The shadow is a flattened black copy at half the character's alpha,
                            // drawn only for characters with z below the plane's 0.1 and without
                            // the texture.
                            if (bShadowEffect == true && mesh.z < 0.1f) //ワンポイントスポットライト
                            {
                                shadowMtrl.Diffuse = Color.FromArgb(mesh.mojiAlpha / 2, 0, 0, 0);
                                device.RenderState.NormalizeNormals = true;
                                device.Material = shadowMtrl;
                                device.SetTransform(TransformType.World, mLocalWorld * mShadow);
                                device.SetTexture(0, null);
                                mesh.mesh.DrawSubset(0);
                                device.RenderState.NormalizeNormals = false;
                            }
                            // The texture is set again because the shadow pass cleared it.
                            if (fontTexture != null)
                            {
                                device.SetTexture(0, fontTexture);
                            }
                            device.Material = mtrl;

                            device.SetTransform(TransformType.World, mLocalWorld); //ワールド行列
                            mesh.mesh.DrawSubset(0);
                        }
                        // The block is a flat box sized by mesh.incx and lineSpacing, offset by
                        // (0.5, 0.3) and drawn with depth testing off so it covers the character's
                        // position.
                        if (mesh.montaEnable == true)
                        {
                            Microsoft.DirectX.Matrix mm = new Microsoft.DirectX.Matrix();
                            Microsoft.DirectX.Direct3D.Material mtrl2 = new Microsoft.DirectX.Direct3D.Material();
                            mtrl2.Ambient = Color.FromArgb(mesh.mojiAlpha, nowSlide.montaBlockColor);
                            mtrl2.Diffuse = Color.FromArgb(mesh.mojiAlpha, nowSlide.montaBlockColor);
                            mtrl2.Specular = Color.FromArgb(128, nowSlide.montaBlockColor);
                            mtrl2.SpecularSharpness = 100.0f;
                            device.Material = mtrl2;
                            mm = Microsoft.DirectX.Matrix.Translation(0.5f, 0.3f, 0)
                                * Microsoft.DirectX.Matrix.Scaling(mesh.incx, lineSpacing, 0.001f) * mLocalWorld;
                            device.SetTransform(TransformType.World, mm);
                            device.RenderState.ZBufferEnable = false;
                            montaMesh.DrawSubset(0);
                            device.RenderState.ZBufferEnable = true;
                        }
                        // The character whose index matches PanCamEffectCounter steers the camera.
                        // For z = 2 and tz = 1, lookat Z is 2 + 0.9 = 2.9 and lens Z is 1.5, with
                        // both hovering at the character's x + 0.3 and y + 0.35.
                        if ((int)PanCamEffectCounter == i)
                        {
                            lensPosTgt2.X = lookatPosTgt2.X = mesh.x + 0.3f;
                            lensPosTgt2.Y = lookatPosTgt2.Y = mesh.y + 0.35f;
                            lookatPosTgt2.Z = mesh.z + (mesh.z - mesh.tz) * 0.9f;
                            lensPosTgt2.Z = lookatPosTgt2.Z - 1.4f;
                        }
                        if (bDrawParticle == true && rand.Next(1) == 0 && ((nowSlide.effect & 32) != 0))
                        {
                            Vector3 posV = new Vector3();
                            Vector3 velV = new Vector3();
                            // Each spawn is placed 0 to 1 units along X from the character with
                            // small Y and Z jitter, and moves in +X at 0.1 to 0.2 with small
                            // sideways drift.
                            posV.X = mesh.x + GetRand(0f, 1.0f);
                            posV.Y = mesh.y + GetRand(-0.1f, 0.1f);
                            posV.Z = mesh.z + GetRand(-0.1f, 0.1f);
                            velV.X = GetRand(0.1f, 0.2f);
                            velV.Y = GetRand(-0.1f, 0.1f);
                            velV.Z = GetRand(-0.1f, 0.1f);
                            AddParticle(posV, velV, mesh.col, ParticleMode.POINT, 0);
                        }
                    }
                    //--------------------------
                    // バックライト
                    if (bBackLightEffect == true)
                    {
                        // backlightCounter advances by 0.011 × cameraMagCamPos per frame. With a
                        // factor of 1 it reaches 1 after 91 frames, and from then on the glow pass
                        // stops.
                        backlightCounter += 0.011 * nowSlide.cameraMagCamPos;
                        if (backlightCounter >= 1)
                        {
                            backlightCounter = 1;
                        }
                        else
                        {
                            int drawCount2;
                            drawCount2 = meshes.Count;
                            // The glow light sweeps from 4 units left of lookat to 4 units right,
                            // at the opposite of lensPos.Y and half of lensPos.Z negated.
                            Vector3 lightPos1 = new Vector3(lookatPos.X + (float)(backlightCounter - 0.5) * 8.0f, -lensPos.Y, -lensPos.Z * 0.5f);
                            device.RenderState.ZBufferEnable = false;
                            device.RenderState.AlphaBlendEnable = true;
                            device.RenderState.NormalizeNormals = true;
                            device.SetTexture(0, null);
                            device.RenderState.SourceBlend = Blend.SourceAlpha;
                            device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
                            device.RenderState.SpecularEnable = true;
                            device.RenderState.Lighting = false;
                            for (int i = 0; i < drawCount2; i++)
                            {
                                FMesh mesh = (FMesh)meshes[i];
                                // Block characters, hidden characters and characters with no alpha
                                // get no glow. The rest are given dissolveAlpha before drawing.
                                if (mesh.hidden == true || mesh.montaEnable == true || mesh.mojiAlpha < 1) continue;
                                mesh.mojiAlpha = dissolveAlpha;
                                mLocalPosition.Translate(mesh.x, mesh.y, mesh.z);
                                if (bShadowEffect == true)
                                {
                                    mLocalRotation = Microsoft.DirectX.Matrix.RotationZ(mesh.rz);
                                }
                                else
                                {
                                    mLocalRotation = Microsoft.DirectX.Matrix.RotationX(mesh.rx) * Microsoft.DirectX.Matrix.RotationY(mesh.ry) * Microsoft.DirectX.Matrix.RotationZ(mesh.rz);
                                }
                                mLocalWorld = mPosXY * mLocalRotation * mLocalPosition * mPosXYBack;
                                // The glow strength is 1 − (2c − 1)²: 0 at both ends, 0.75 at c =
                                // 0.25 and 1 at the midpoint.
                                DrawBackLight(mesh.mesh, mLocalWorld, lightPos1, 1 - ((backlightCounter * 2 - 1) * (backlightCounter * 2 - 1)));
                            }
                            device.RenderState.NormalizeNormals = false;
                            device.RenderState.AlphaBlendEnable = false;
                            device.RenderState.ZBufferEnable = true;
                        }
                    }
                    // The pan-camera targets are written back here. When IsEffectEnable(10) is
                    // also on, only the lens X and Y follow and the lens Z target keeps its value.
                    if (IsEffectEnable(11) == true)
                    {
                        lookatPosTgt = lookatPosTgt2;
                        if (IsEffectEnable(10) == true)
                        {
                            lensPosTgt.X = lensPosTgt2.X;
                            lensPosTgt.Y = lensPosTgt2.Y;
                        }
                        else
                        {
                            lensPosTgt = lensPosTgt2;
                        }
                    }
                    //--------------------------
                    // モジ前回
                    if (masterAlpha != 0 && bTreeMode == false &&
                        IsEffectEnable(18) == false)
                    {
                        if (prevFontTextureName != "" && fontTexture != null)
                        {
                            device.SetTexture(0, fontTexture);
                        }
                        else
                        {
                            device.SetTexture(0, null);
                        }
                        device.Material = prevMtrl;
                        for (int i = 0; i < prevMeshes.Count; i++)
                        {
                            FMesh mesh = (FMesh)prevMeshes[i];
                            if (mesh.montaEnable) continue;
                            if (mesh.hidden) continue;
                            if (bDissolveEffect == true)
                            {
                                // Under dissolve, each previous character is steered by DriveStay
                                // using the lens X and Z, and this happens during drawing.
                                mesh.DriveStay(nowSlide.textSpeed, lensPos.X, lensPos.Z);
                            }
                            prevMtrl.Diffuse =
                                Color.FromArgb(masterAlpha,
                                (int)mesh.col.R, (int)mesh.col.G, (int)mesh.col.B);
                            prevMtrl.Ambient = prevMtrl.Diffuse;
                            device.Material = prevMtrl;
                            mLocalPosition.Translate(mesh.x, mesh.y, mesh.z);
                            mLocalRotation = Microsoft.DirectX.Matrix.RotationX(mesh.rx) * Microsoft.DirectX.Matrix.RotationY(mesh.ry) * Microsoft.DirectX.Matrix.RotationZ(mesh.rz);
                            device.SetTransform(TransformType.World, mPosXY * mLocalRotation * mLocalPosition * mPosXYBack);
                            mesh.mesh.DrawSubset(0);
                        }
                    }
                }
                else//ツリー
                {
                    // The blink lasts about 30 frames. Then TreeButtonBlinkIndex is cleared to −1
                    // and the counter restarts.
                    TreeButtonBlinkCounter++;
                    if (TreeButtonBlinkCounter > 30)
                    {
                        TreeButtonBlinkIndex = -1;
                        TreeButtonBlinkCounter = 0;
                    }
                    for (int i = 0; i < TreeButtons.Count; i++)
                    {
                        // ディレイ中は表示なし
                        TreeButton tb = (TreeButton)TreeButtons[i];
                        // A button still waiting is not drawn unless renderingWhileWait is set.
                        if (tb.waitTime != 0 && !tb.renderingWhileWait)
                        {
                            continue;
                        }
                        if (TreeButtonBlinkIndex == tb.pageIndex)
                        {
                            // During a blink, every sixth frame restores tgtAlpha, and the frame
                            // after it sets the alpha to counter × 3, which is 21 at count 7 and
                            // 75 at count 25. The other frames keep the last value.
                            int amari = (TreeButtonBlinkCounter % 6);
                            if (amari == 0)
                            {
                                tb.alpha = tb.tgtAlpha; //ボタンをブリンクさせる処理
                            }
                            else if (amari == 1)
                            {
                                tb.alpha = TreeButtonBlinkCounter * 3;//ボタンをブリンクさせる処理
                            }
                        }
                        if (tb.alpha == 0) continue;
                        Microsoft.DirectX.Matrix m44Curr = new Microsoft.DirectX.Matrix();
                        Microsoft.DirectX.Matrix m44Curr2 = new Microsoft.DirectX.Matrix();
                        CSlideElement oSlide = null;
                        slide.GetSlideElement(tb.pageIndex, ref oSlide);
                        Microsoft.DirectX.Direct3D.Material mtrl2 =
                            new Microsoft.DirectX.Direct3D.Material();
                        mtrl2.Ambient = Color.FromArgb(tb.alpha, Color.Black);
                        // Buttons whose page has been visited use that slide's visitedButtonColor
                        // instead of their own colour.
                        mtrl2.Diffuse = Color.FromArgb(tb.alpha, oSlide.bVisited ? oSlide.visitedButtonColor : tb.color);
                        mtrl2.Specular = Color.FromArgb(tb.alpha, Color.Gray);
                        mtrl2.SpecularSharpness = 1000.0f;
                        device.Material = mtrl2;
                        m44Curr2 = Microsoft.DirectX.Matrix.RotationX(tb.rot.X) * Microsoft.DirectX.Matrix.RotationY(tb.rot.Y) * Microsoft.DirectX.Matrix.RotationZ(tb.rot.Z);
                        // The cube is scaled to the button's text extent: width maxx − minx,
                        // height lineSpacing × (maxy − miny), depth 0.2. It is nudged down and
                        // back by 0.1, rotated, moved to the text's horizontal centre at miny,
                        // then to tb.pos.
                        m44Curr = Microsoft.DirectX.Matrix.Scaling(tb.scale, tb.scale, tb.scale) *
                            Microsoft.DirectX.Matrix.Scaling(tb.maxx - tb.minx, lineSpacing * (tb.maxy - tb.miny), 0.2f) *
                            Microsoft.DirectX.Matrix.Translation(0, -0.1f, 0.1f) * m44Curr2 *
                            Microsoft.DirectX.Matrix.Translation((tb.maxx + tb.minx) / 2, tb.miny, 0) *
                            Microsoft.DirectX.Matrix.Translation(tb.pos);
                        // Only buttons with children get a cube behind their text.
                        if (tb.childNumber != 0)
                        {
                            device.SetTransform(TransformType.World, m44Curr);
                            device.RenderState.NormalizeNormals = true;
                            cubeMesh.DrawSubset(0);
                            device.RenderState.NormalizeNormals = false;
                        }
                        Microsoft.DirectX.Matrix mtx = new Microsoft.DirectX.Matrix();
                        float oldMiny = tb.miny;
                        float widthHalf = (tb.maxx - tb.minx) / 2;
                        for (int j = 0; j < tb.meshArrayList.Count; j++)
                        {
                            FMesh mesh = (FMesh)tb.meshArrayList[j];
                            // Each character is shifted by (−widthHalf, −miny), scaled and rotated
                            // with the button, shifted back, then moved to tb.pos, so the label
                            // turns with its cube.
                            mtx = Microsoft.DirectX.Matrix.Translation(mesh.x, mesh.y, mesh.z)
                                * Microsoft.DirectX.Matrix.Translation(-widthHalf, -oldMiny, 0)// モジデル インデックスヘの移動
                                * Microsoft.DirectX.Matrix.Scaling(tb.scale, tb.scale, tb.scale)// モジ全体の回転
                                * m44Curr2 // モジ個別の回転
                                * Microsoft.DirectX.Matrix.Translation(widthHalf, oldMiny, 0)// 元の位置に戻す
                                * Microsoft.DirectX.Matrix.Translation(tb.pos);
                            mtrl.Diffuse = Color.FromArgb(tb.alpha, (int)mesh.col.R, (int)mesh.col.G, (int)mesh.col.B);
                            mtrl.Ambient = mtrl.Diffuse;
                            if (fontTexture != null)
                            {
                                device.SetTexture(0, fontTexture);
                            }
                            device.Material = mtrl;
                            device.SetTransform(TransformType.World, mtx);
                            mesh.mesh.DrawSubset(0);
                        }
                    }
                }
                // The texture is cleared so the particle section starts without the font texture.
                device.SetTexture(0, null);
                //--------------------------
                // 湯けむり
                if (particles.Count != 0 && particleTexture_point != null)
                {
                    device.SetTransform(TransformType.World, Microsoft.DirectX.Matrix.Identity);
                    device.RenderState.Lighting = false;
                    device.RenderState.ZBufferEnable = false;
                    device.RenderState.AlphaBlendEnable = true;
                    if (particles.Count != 0)
                    {
                        Particle par = null;
                        CustomVertex.PositionColored vertex =
                            new CustomVertex.PositionColored();
                        device.VertexFormat = CustomVertex.PositionColored.Format;
                        // Each particle is drawn as one point. Points of mode SMOKE are skipped,
                        // as are SPARK particles whose precount has not reached 0.
                        for (int i = 0; i < particles.Count; i++)
                        {
                            par = (Particle)particles[i];
                            if (par.mode == ParticleMode.SPARK && par.precount != 0)
                            {
                                continue;
                            }
                            vertex.X = par.pos.X;
                            vertex.Y = par.pos.Y;
                            vertex.Z = par.pos.Z;
                            switch (par.mode)
                            {
                                case ParticleMode.SMOKE:
                                    continue;
                                case ParticleMode.POINT3:
                                    {
                                        // The colour fades with remaining life over 60, so at life
                                        // 30 each channel is halved. It is packed as 0xRRGGBB with
                                        // a zero alpha byte, and the additive blend ignores alpha.
                                        int rPar = (int)((float)par.col.R * par.life / 60.0f);
                                        int gPar = (int)((float)par.col.G * par.life / 60.0f);
                                        int bPar = (int)((float)par.col.B * par.life / 60.0f);
                                        vertex.Color = (rPar << 16) | (gPar << 8) | bPar;
                                        device.RenderState.SourceBlend = Blend.One;
                                        device.RenderState.DestinationBlend = Blend.One;
                                        device.SetTexture(0, particleTexture_point);
                                        device.RenderState.PointSize = 0.85f;
                                    }
                                    break;
                                case ParticleMode.SPARK:
                                    {
                                        int rPar = (int)((float)par.col.R * par.life / 60.0f);
                                        int gPar = (int)((float)par.col.G * par.life / 60.0f);
                                        int bPar = (int)((float)par.col.B * par.life / 60.0f);
                                        vertex.Color = (rPar << 16) | (gPar << 8) | bPar;
                                        device.RenderState.SourceBlend = Blend.One;
                                        device.RenderState.DestinationBlend = Blend.One;
                                        device.SetTexture(0, particleTexture_point);
                                        device.RenderState.PointSize = 0.85f;
                                    }
                                    break;
                                case ParticleMode.POINT:
                                    {
                                        int rPar = (int)((float)par.col.R * par.life / 60.0f);
                                        int gPar = (int)((float)par.col.G * par.life / 60.0f);
                                        int bPar = (int)((float)par.col.B * par.life / 60.0f);
                                        vertex.Color = (rPar << 16) | (gPar << 8) | bPar;
                                        device.RenderState.SourceBlend = Blend.One;
                                        device.RenderState.DestinationBlend = Blend.One;
                                        device.SetTexture(0, particleTexture_point);
                                        // POINT particles are drawn at size 0.5, while POINT3 and
                                        // SPARK use 0.85.
                                        device.RenderState.PointSize = 0.5f;
                                    }
                                    break;
                            }
                            device.DrawUserPrimitives(PrimitiveType.PointList, 1, vertex);
                        }
                    }
                }
                //--------------------------
                // ヘッダ
                if (nowSlide.headerText != "" && headerFont != null)
                {
                    // The margin is a third of headerSize, so size 30 gives 10 pixels. Bottom
                    // alignments move the text box down to the bottom edge.
                    int margin = nowSlide.headerSize / 3;
                    Rectangle rect = new Rectangle(
                        margin,
                        margin,
                        pictureBox.ClientRectangle.Width - margin * 2,
                        pictureBox.ClientRectangle.Height - margin * 2);
                    DrawTextFormat fmt =
                        DrawTextFormat.None;
                    if (nowSlide.headerAlign == CSlideElement.ALIGN.ALIGN_BOTTOMCENTER ||
                        nowSlide.headerAlign == CSlideElement.ALIGN.ALIGN_BOTTOMLEFT ||
                        nowSlide.headerAlign == CSlideElement.ALIGN.ALIGN_BOTTOMRIGHT)
                    {
                        rect.Y = pictureBox.ClientRectangle.Height - nowSlide.headerSize - margin;
                        rect.Height = (nowSlide.headerSize + margin);
                    }
                    //影の位置
                    int shadowpos = 1;
                    // A black copy offset by one pixel is drawn first, and the coloured text is
                    // drawn over it to look like a drop shadow.
                    Rectangle rect2 = new Rectangle(rect.X + shadowpos, rect.Y + shadowpos, rect.Width, rect.Height);
                    switch (nowSlide.headerAlign)
                    {
                        case CSlideElement.ALIGN.ALIGN_LEFT:
                        case CSlideElement.ALIGN.ALIGN_TOPLEFT:
                        case CSlideElement.ALIGN.ALIGN_BOTTOMLEFT:
                        case CSlideElement.ALIGN.ALIGN_SCREENCENTER:
                            fmt = DrawTextFormat.None;
                            break;
                        case CSlideElement.ALIGN.ALIGN_RIGHT:
                        case CSlideElement.ALIGN.ALIGN_TOPRIGHT:
                        case CSlideElement.ALIGN.ALIGN_BOTTOMRIGHT:
                            fmt = DrawTextFormat.Right;
                            break;
                        case CSlideElement.ALIGN.ALIGN_CENTER:
                        case CSlideElement.ALIGN.ALIGN_TOPCENTER:
                        case CSlideElement.ALIGN.ALIGN_BOTTOMCENTER:
                            fmt = DrawTextFormat.Center;
                            break;
                    }
                    fmt |= DrawTextFormat.SingleLine;
                    //--------------------------
                    int textAlpha = 255;
                    if (headerCounter > 0 && nowSlide.subtextblink != 0)
                    {
                        // ブリンク
                        textAlpha = (int)(255 * Math.Abs(Math.Cos(Math.PI * 2.0 * headerCounter / headerCounterMax)));
                    }
                    Color kageColor = Color.FromArgb(textAlpha, 0, 0, 0);
                    //影を描く
                    headerFont.DrawText(null, nowSlide.headerText, rect2,
                        fmt, kageColor);
                    headerFont.DrawText(null, nowSlide.headerText, rect,
                        fmt, Color.FromArgb(textAlpha, nowSlide.headerColor));
                }
                //--------------------------
                // ヘッダ(残り時間)
                if (timeKeeper != null && timeKeeper.isStarted() == true)
                {
                    if (timeKeeper.ToScreenCheckBox.Checked == true)
                    {
                        TimeSpan ts = timeKeeper.GetRemainSpan();
                        int min = (int)ts.TotalMinutes;
                        // The remaining time is shown as minutes and two-digit seconds, so 125
                        // seconds reads 2:05. It sits 28 px from the right edge and 15 px above
                        // the bottom, raised by menuHeight outside screen mode.
                        SmallSizeFont.DrawText(null, "" + min + ":" + ts.Seconds.ToString("D2"), this.ClientRectangle.Right - 28, this.ClientRectangle.Bottom - 15 - (_bScreenMode ? 0 : menuHeight), nowSlide.color);
                    }
                }
                if (bDisplayNextWord) // 次次モードの時は次をスクリーン左下に表示する
                {
                    SmallSizeFont.DrawText(null, theNextWord, 2, this.ClientRectangle.Bottom - 15 - (_bScreenMode ? 0 : menuHeight), nowSlide.color);
                }
            }
            //--------------------------
            // フッタ
            if (footerTexture != null && footerTexture.Disposed == false &&
                nowSlide.footerImageFile != "" && footerSprite != null)
            {
                // The footer fades in and slides in together. With the counter at 0.75 of max, the
                // square root of 0.25 gives 0.5, so alpha is 127 and the footer is offset by half
                // its height.
                double percent = 1 - footerCounter / (double)footerCounterMax;
                percent = Math.Sqrt(percent);
                Color frcol = Color.FromArgb((int)(percent * 255), 255, 255, 255);
                int yOff = (int)(footerTextureInfo.Height * (1 - percent));
                pp = new Point();
                int nWidth, nHeight;
                nWidth = pictureBox.ClientSize.Width;
                nHeight = pictureBox.ClientSize.Height;
                switch (nowSlide.footerAlign)
                {
                    case CSlideElement.ALIGN.ALIGN_LEFT:
                    case CSlideElement.ALIGN.ALIGN_BOTTOMLEFT:
                        pp.X = 0;
                        // Bottom alignments start yOff below the final position and rise into
                        // place. Top alignments start yOff above. SCREENCENTER does not slide.
                        pp.Y = nHeight - footerTextureInfo.Height + yOff;
                        break;
                    case CSlideElement.ALIGN.ALIGN_RIGHT:
                    case CSlideElement.ALIGN.ALIGN_BOTTOMRIGHT:
                        pp.X = nWidth - footerTextureInfo.Width;
                        pp.Y = nHeight - footerTextureInfo.Height + yOff;
                        break;
                    case CSlideElement.ALIGN.ALIGN_CENTER:
                    case CSlideElement.ALIGN.ALIGN_BOTTOMCENTER:
                        pp.X = nWidth / 2 - footerTextureInfo.Width / 2;
                        pp.Y = nHeight - footerTextureInfo.Height + yOff;
                        break;
                    case CSlideElement.ALIGN.ALIGN_SCREENCENTER:
                        pp.X = nWidth / 2 - footerTextureInfo.Width / 2;
                        pp.Y = nHeight / 2 - footerTextureInfo.Height / 2;
                        break;
                    case CSlideElement.ALIGN.ALIGN_TOPCENTER:
                        pp.X = nWidth / 2 - footerTextureInfo.Width / 2;
                        pp.Y = -yOff;
                        break;
                    case CSlideElement.ALIGN.ALIGN_TOPLEFT:
                        pp.X = 0;
                        pp.Y = -yOff;
                        break;
                    case CSlideElement.ALIGN.ALIGN_TOPRIGHT:
                        pp.X = nWidth - footerTextureInfo.Width;
                        pp.Y = -yOff;
                        break;
                }
                footerSprite.Begin(SpriteFlags.AlphaBlend);
                // Empty source and destination rectangles draw the whole footer texture at its own
                // size.
                footerSprite.Draw2D(footerTexture, Rectangle.Empty,
                    Rectangle.Empty, pp, frcol);
                footerSprite.End();
            }
            //--------------------------
            // スポットライト
            if (bSpotLight == true && spotLightTexture != null && spotLightSprite != null)
            {
                device.RenderState.ZBufferEnable = true;
                pp = nowCursorPos;
                // The spotlight size scales with the window width relative to 750. A width of 1500
                // with size 1 gives 2, so the sprite covers twice the texture size.
                double dSpotSize = spotLightSize * (this.ClientSize.Width / 750.0);
                int mouseXSize = spotLightTextureInfo.Width;//Width;
                int mouseYSize = spotLightTextureInfo.Height;//Height;
                // The cursor position is divided by the scale and the half-texture is subtracted.
                // For x = 600, scale 2 and width 256, the result is 300 − 128 = 172.
                pp.X = (int)(pp.X / dSpotSize - mouseXSize / 2);
                pp.Y = (int)(pp.Y / dSpotSize - mouseYSize / 2);
                Rectangle rect = new Rectangle(0, 0, (int)(mouseXSize * dSpotSize), (int)(mouseYSize * dSpotSize));
                // The overlay is drawn with alpha 32 in close-up and 64 otherwise.
                int attr = (bCloseUp ? 32 : 64);
                spotLightSprite.Begin(SpriteFlags.AlphaBlend);
                spotLightSprite.Draw2D(spotLightTexture, Rectangle.Empty, rect, pp, Color.FromArgb(attr, Color.White));
                spotLightSprite.End();
                device.RenderState.ZBufferEnable = true;
            }
            //--------------------------
            //--------------------------
            // スライド番号表示
            if (bDisplayIndex == true)
            {
                RenderTheIndex(nowSlide);
            }
            //--------------------------
            // マウスカーソル
            if (cursorTexture != null && bExporting == false)
            {
                bool bDrawCursor = true;
                // Under the spotlight without close-up, the spotlight sprite stands in for the
                // cursor, so the cursor is not drawn.
                if (bSpotLight == true && bCloseUp == false)
                {
                    bDrawCursor = false;
                }
                if (bDrawCursor == true)
                {
                    if (cursorCounter > 0) cursorCounter--;
                    // Cursor alpha is 765 × counter/max + 32, capped at 192. It stays at 192 until
                    // the counter falls below about 21% of max, then fades down to 32 at 0.
                    int cursorAlpha = (int)((255 + 255 + 255) * (float)cursorCounter / cursorCounterMax) + 32;
                    if (cursorAlpha > 192)
                    {
                        cursorAlpha = 192;
                    }
                    device.RenderState.ZBufferEnable = false;
                    pp = nowCursorPos;
                    cursorSprite.Begin(SpriteFlags.AlphaBlend);
                    cursorSprite.Draw2D(cursorTexture, Rectangle.Empty, Rectangle.Empty, pp, Color.FromArgb(cursorAlpha, Color.White));
                    cursorSprite.End();
                    device.RenderState.ZBufferEnable = true;
                }
            }
            //--------------------------
            //--------------------------
            device.EndScene();
            //--------------------------
            try
            {
                //--------------------------
                if (videoDrawMode == VideoDrawMode.TOTEXTURE)
                {
                    // skipWhenMirror must be nonzero. With the mirror tool, the main view is
                    // presented only on frames where mirrorCounter is a multiple of it, so with 3
                    // that is frames 0, 3 and 6, while the mirror is presented every frame.
                    if (bMirrorTool == true)
                    {
                        if (mirrorCounter % skipWhenMirror == 0)
                        {
                            device.Present();
                        }
                        // In texture video mode the mirror copy goes to mirrorFormForVideo instead
                        // of the mirror form's picture box.
                        device.Present(mirrorFormForVideo);
                        mirrorCounter++;
                    }
                    else
                    {
                        device.Present();
                    }
                }
                else
                {
                    if (bMirrorTool == true)
                    {
                        if (mirrorCounter % skipWhenMirror == 0)
                        {
                            device.Present(pictureBox);
                        }
                        device.Present(mirrorForm.pictureBox1);
                        mirrorCounter++;
                    }
                    else
                    {
                        device.Present(pictureBox);
                    }
                }
                //--------------------------
            }
            catch (Microsoft.DirectX.Direct3D.DeviceLostException)
            {
                // A lost device during Present is handled by OnDeviceLostException, and this frame
                // is dropped without any error being passed up.
                OnDeviceLostException();
            }
        }
    }//end of class MainForm
}//end of namespace DXPresentation
