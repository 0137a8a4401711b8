// Stand-in for Managed DirectX 1.1, namespace Microsoft.DirectX.AudioVideoPlayback (this host has no DirectShow).
// Plain: nothing is heard or shown.
// Real: a file opens only if TagLib# reads it as audio or video, its Duration and DefaultSize are the file's, and
// the playing position is a clock (Stopwatch) driven by Play, Pause and Stop. Audio raises Ending when the clock
// reaches the end; a Video rendering to a texture raises TextureReadyToRender about 30 times a second while it plays.
// Both events come from a WinForms timer on the thread that created the object.

using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    public delegate void TextureRenderEventHandler(object sender, TextureRenderEventArgs e);

    public class TextureRenderEventArgs : EventArgs
    {
        internal TextureRenderEventArgs(Texture texture)
        {
            Texture = texture;
        }

        public Texture Texture { get; }
    }

    public sealed class Video : IDisposable
    {
        private readonly PlaybackClock clock = new PlaybackClock();
        private readonly Size videoSize;
        private Audio audio;
        private Timer frameTimer;
        private Texture frame;

        public Video(string fileName)
            : this(fileName, false)
        {
        }

        public Video(string fileName, bool autoRun)
        {
            clock.Duration = PlaybackClock.ReadDuration(fileName, out videoSize);
            if (autoRun)
            {
                clock.Play();
            }
        }

        public event TextureRenderEventHandler TextureReadyToRender;

        public bool Playing => clock.Running;
        public bool Disposed { get; private set; }
        public double Duration => clock.Duration;
        /// <summary>
        /// Owner and Size are only stored in this stub; in Managed DirectX, Owner is the control
        /// the video is drawn into, and Size is its size there.
        /// </summary>
        public Control Owner { get; set; }
        public Size Size { get; set; }
        public Size DefaultSize => videoSize;

        public double CurrentPosition
        {
            get { return clock.Position; }
            set { clock.Position = value; }
        }

        // Shares the video's file; it has no clock of its own and raises no Ending.
        public Audio Audio
        {
            get { return audio ?? (audio = new Audio(clock.Duration)); }
        }

        /// <summary>
        /// The device is not used and no frame is decoded; Managed DirectX renders the video's
        /// frames into textures on that device.
        /// </summary>
        public void RenderToTexture(Device device)
        {
            if (frameTimer == null)
            {
                frameTimer = new Timer { Interval = 33 };
                frameTimer.Tick += OnFrame;
                frameTimer.Start();
            }
        }

        public void Play()
        {
            clock.Play();
        }

        public void Pause()
        {
            clock.Pause();
        }

        public void Stop()
        {
            clock.Stop();
        }

        public void Dispose()
        {
            clock.Stop();
            frameTimer?.Dispose();
            frameTimer = null;
            audio?.Dispose();
            Disposed = true;
        }

        private void OnFrame(object sender, EventArgs e)
        {
            if (!clock.Running || clock.Position >= clock.Duration)
            {
                return;
            }
            if (frame == null || frame.Disposed)
            {
                frame = new Texture();
            }
            TextureReadyToRender?.Invoke(this, new TextureRenderEventArgs(frame));
        }
    }

    public sealed class Audio : IDisposable
    {
        private readonly PlaybackClock clock = new PlaybackClock();
        private Timer endTimer;

        public Audio(string fileName, bool autoRun)
        {
            Size unused;
            clock.Duration = PlaybackClock.ReadDuration(fileName, out unused);
            endTimer = new Timer { Interval = 100 };
            endTimer.Tick += OnTick;
            endTimer.Start();
            if (autoRun)
            {
                clock.Play();
            }
        }

        internal Audio(double duration)
        {
            clock.Duration = duration;
        }

        public event EventHandler Ending;

        /// <summary>
        /// Volume is only stored in this stub; in Managed DirectX it sets the playback level.
        /// </summary>
        public int Volume { get; set; }

        public double CurrentPosition
        {
            get { return clock.Position; }
            set { clock.Position = value; }
        }

        public void Open(string fileName, bool autoRun)
        {
            Size unused;
            double duration = PlaybackClock.ReadDuration(fileName, out unused);
            clock.Stop();
            clock.Duration = duration;
            if (autoRun)
            {
                clock.Play();
            }
        }

        public void Play()
        {
            clock.Play();
        }

        public void Stop()
        {
            clock.Stop();
        }

        public void Dispose()
        {
            clock.Stop();
            endTimer?.Dispose();
            endTimer = null;
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (clock.Running && clock.Position >= clock.Duration)
            {
                clock.Pause();
                Ending?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    // Playing position in seconds, clamped to [0, Duration].
    internal sealed class PlaybackClock
    {
        private readonly Stopwatch watch = new Stopwatch();
        private double start;

        public double Duration { get; set; }
        public bool Running => watch.IsRunning;

        public double Position
        {
            get { return Clamp(start + watch.Elapsed.TotalSeconds); }
            set
            {
                start = Clamp(value);
                if (watch.IsRunning)
                {
                    watch.Restart();
                }
                else
                {
                    watch.Reset();
                }
            }
        }

        public void Play()
        {
            watch.Start();
        }

        public void Pause()
        {
            start = Position;
            watch.Reset();
        }

        public void Stop()
        {
            start = 0;
            watch.Reset();
        }

        // Throws unless TagLib# reads the file as audio or video.
        public static double ReadDuration(string fileName, out Size videoSize)
        {
            try
            {
                using (TagLib.File file = TagLib.File.Create(fileName))
                {
                    TagLib.Properties properties = file.Properties;
                    if (properties == null || (properties.MediaTypes & (TagLib.MediaTypes.Audio | TagLib.MediaTypes.Video)) == 0)
                    {
                        throw new DirectXException("'" + fileName + "' has no audio or video.");
                    }
                    videoSize = new Size(properties.VideoWidth, properties.VideoHeight);
                    return properties.Duration.TotalSeconds;
                }
            }
            catch (Exception e) when (!(e is DirectXException))
            {
                throw new DirectXException("Cannot open media file '" + fileName + "'.", e);
            }
        }

        private double Clamp(double seconds)
        {
            return Math.Max(0, Math.Min(Duration, seconds));
        }
    }
}
