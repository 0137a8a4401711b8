/*
 * Tracks a talk's remaining time against a budget in minutes, and the time spent on the current
 * slide against an even share of that budget. Callers record slide entries and exits with
 * RecSlideStart and RecSlideEnd, which resize the per-slide arrays to the slide count. Each setter
 * and timer1's tick redraws both labels through UpdateDisplay. The button toggles Start and Stop;
 * Start resets startTime, so time counted before a stop is lost.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// Presentation timer: remaining time of the talk and the pace of the current slide.
    /// </summary>
    public partial class TimeKeeper : Form
    {
        private int minutes;
        private int slidesNumber;
        private bool started;
        private DateTime startTime;
        private DateTime stopTime;
        private int currentSlide = -1;
        /// <summary>
        /// Indexed by zero-based page; an entry of default(DateTime) means the time was never
        /// recorded.
        /// </summary>
        private DateTime[] slideStartTimes = new DateTime[0];
        private DateTime[] slideEndTimes = new DateTime[0];

        public TimeKeeper()
        {
            InitializeComponent();
            UpdateDisplay();
        }

        public void SetMinutes(int minutes)
        {
            this.minutes = minutes;
            UpdateDisplay();
        }

        public void SetSlidesNumber(int n)
        {
            slidesNumber = n;
            UpdateDisplay();
        }

        public void Start()
        {
            // Restarting discards earlier elapsed time, because only the newest start is kept.
            startTime = DateTime.Now;
            started = true;
            this.startStopButton.Text = "Stop";
            UpdateDisplay();
        }

        private void Stop()
        {
            stopTime = DateTime.Now;
            started = false;
            this.startStopButton.Text = "Start";
            UpdateDisplay();
        }

        public bool isStarted()
        {
            return started;
        }

        public TimeSpan GetRemainSpan()
        {
            // When stopped, elapsed freezes at stopTime - startTime. Before the first Start both
            // are default(DateTime), so elapsed is zero and the full budget shows; with 20 minutes
            // and 5 elapsed, the result is 15 minutes.
            TimeSpan elapsed = (started ? DateTime.Now : stopTime) - startTime;
            return TimeSpan.FromMinutes(minutes) - elapsed;
        }

        public int GetRemainSeconds()
        {
            // The cast truncates toward zero: 90.9 s gives 90, and -0.5 s gives 0.
            return (int)GetRemainSpan().TotalSeconds;
        }

        public void RecSlideStart(int page, int maxPage)
        {
            SetRecordSize(maxPage);
            // page must lie in [0, maxPage), or the index throws.
            slideStartTimes[page] = DateTime.Now;
            currentSlide = page;
            UpdateDisplay();
        }

        public void RecSlideEnd(int page, int maxPage)
        {
            SetRecordSize(maxPage);
            slideEndTimes[page] = DateTime.Now;
            UpdateDisplay();
        }

        private void SetRecordSize(int maxPage)
        {
            // the script may have been reloaded with another number of slides
            slidesNumber = maxPage;
            if (slideStartTimes.Length != maxPage)
            {
                // Array.Resize keeps existing entries up to the new length; new entries are
                // default, and entries past a shrink are lost.
                Array.Resize(ref slideStartTimes, maxPage);
                Array.Resize(ref slideEndTimes, maxPage);
            }
        }

        private static string FormatSeconds(int seconds)
        {
            string sign = seconds < 0 ? "-" : "";
            seconds = Math.Abs(seconds);
            // A negative value, meaning time over budget, keeps its sign: -75 gives "-1:15", and 5
            // gives "0:05".
            return sign + (seconds / 60) + ":" + (seconds % 60).ToString("D2");
        }

        private void UpdateDisplay()
        {
            this.remainLabel.Text = FormatSeconds(GetRemainSeconds());

            // Uses integer division: 20 minutes over 7 slides gives 1200 / 7 = 171 s, shown as
            // "2:51"; zero slides gives 0 and avoids dividing by zero.
            int plannedSeconds = slidesNumber > 0 ? minutes * 60 / slidesNumber : 0;
            // Covers the state before any RecSlideStart, and a resize that dropped the current
            // slide.
            if (currentSlide < 0 || currentSlide >= slideStartTimes.Length)
            {
                this.paceLabel.Text = "Slide -/" + slidesNumber + "   -:-- / " + FormatSeconds(plannedSeconds);
                this.paceLabel.ForeColor = SystemColors.ControlText;
                return;
            }
            DateTime enter = slideStartTimes[currentSlide];
            // The end time counts only if it is later than the entry. A slide entered at t=0, left
            // at t=120 and entered again at t=300 is timed from 300 up to now.
            DateTime leave = slideEndTimes[currentSlide] > enter ? slideEndTimes[currentSlide] : DateTime.Now;
            int spentSeconds = (int)(leave - enter).TotalSeconds;
            this.paceLabel.Text = "Slide " + (currentSlide + 1) + "/" + slidesNumber + "   "
                + FormatSeconds(spentSeconds) + " / " + FormatSeconds(plannedSeconds);
            // Turns red only when the time spent strictly exceeds the share; equal time is not
            // red.
            this.paceLabel.ForeColor = spentSeconds > plannedSeconds ? Color.Red : SystemColors.ControlText;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        private void startStopButton_Click(object sender, EventArgs e)
        {
            if (started)
            {
                Stop();
            }
            else
            {
                Start();
            }
        }
    }
}
