using System.Windows.Forms;

namespace DXPresentation
{
    public partial class MainForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.theContainer = new System.Windows.Forms.ToolStripContainer();
            this.webToolStrip = new System.Windows.Forms.ToolStrip();
            this.webToolStripButtonSlideBack = new System.Windows.Forms.ToolStripButton();
            this.webToolStripButtonSlideForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.webToolStripComboBoxURI = new System.Windows.Forms.ToolStripComboBox();
            this.webToolStripButtonGo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.webToolStripButtonGoBack = new System.Windows.Forms.ToolStripButton();
            this.webToolStripButtonGoForward = new System.Windows.Forms.ToolStripButton();
            this.webToolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.webToolStripButtonUpdate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.webToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.fullscreenoffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.web400ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.web200ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.web175ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.web150ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.web125ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.web100ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.web75ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.web50ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.web25ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.webToolStripLabelProgress = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripVideo = new System.Windows.Forms.ToolStrip();
            this.toolStripTextBoxVideoStat = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripTextBoxVideoCurrentTime = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripTextBoxVideoRemainTime = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonTop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMinus = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPlus = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPlay = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRev2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRev = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFoward2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripProgressBarVideo = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripExpressBar = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.expressBar_toolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.expressBar_toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.expressBar_toolStripButtonCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.launchEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allFramesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.spotLightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.autorunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.sec1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sec2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sec3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sec4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sec5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sec10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sec20ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sec30ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.intermissionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.fullscreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bgonlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.timeKeeperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextSlideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.navigateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otherToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mirror2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeSameSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.addSlideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.configToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prevToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next11ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next12ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next13ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next14ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.next15ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoPanel = new System.Windows.Forms.Panel();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.timer_Rendering = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorker_fileLoad = new System.ComponentModel.BackgroundWorker();
            this.timer_Autoplay = new System.Windows.Forms.Timer(this.components);
            this.timer_Slideshow = new System.Windows.Forms.Timer(this.components);
            this.timer_VideoCounter = new System.Windows.Forms.Timer(this.components);
            this.timer_webMirror = new System.Windows.Forms.Timer(this.components);
            this.exportFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.theContainer.BottomToolStripPanel.SuspendLayout();
            this.theContainer.ContentPanel.SuspendLayout();
            this.theContainer.SuspendLayout();
            this.webToolStrip.SuspendLayout();
            this.toolStripVideo.SuspendLayout();
            this.toolStripExpressBar.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // theContainer.BottomToolStripPanel
            // 
            this.theContainer.BottomToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // theContainer.ContentPanel
            // 
            resources.ApplyResources(this.theContainer.ContentPanel, "theContainer.ContentPanel");
            this.theContainer.ContentPanel.Controls.Add(this.videoPanel);
            this.theContainer.ContentPanel.Controls.Add(this.webBrowser);
            this.theContainer.ContentPanel.Controls.Add(this.pictureBox);
            this.theContainer.ContentPanel.Controls.Add(this.toolStripExpressBar);
            this.theContainer.ContentPanel.Controls.Add(this.webToolStrip);
            this.theContainer.ContentPanel.Controls.Add(this.toolStripVideo);
            resources.ApplyResources(this.theContainer, "theContainer");
            this.theContainer.LeftToolStripPanelVisible = false;
            this.theContainer.Name = "theContainer";
            this.theContainer.RightToolStripPanelVisible = false;
            this.theContainer.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.theContainer_PreviewKeyDown);
            this.theContainer.TopToolStripPanel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.theContainer_PreviewKeyDown);
            this.theContainer.BottomToolStripPanel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.theContainer_PreviewKeyDown);
            this.theContainer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.theContainer_KeyDown);
            // 
            // webToolStrip
            // 
            resources.ApplyResources(this.webToolStrip, "webToolStrip");
            this.webToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.webToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.webToolStripButtonSlideBack,
            this.webToolStripButtonSlideForward,
            this.toolStripSeparator18,
            this.webToolStripComboBoxURI,
            this.webToolStripButtonGo,
            this.toolStripSeparator19,
            this.webToolStripButtonGoBack,
            this.webToolStripButtonGoForward,
            this.webToolStripButtonStop,
            this.webToolStripButtonUpdate,
            this.toolStripSeparator20,
            this.webToolStripSplitButton,
            this.toolStripSeparator21,
            this.webToolStripLabelProgress,
            this.toolStripSeparator22,
            this.toolStripLabel4,
            this.toolStripLabel5});
            this.webToolStrip.Name = "webToolStrip";
            this.webToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.webToolStrip.Stretch = true;
            this.webToolStrip.MouseEnter += new System.EventHandler(this.webToolStrip_MouseEnter);
            // 
            // webToolStripButtonSlideBack
            // 
            resources.ApplyResources(this.webToolStripButtonSlideBack, "webToolStripButtonSlideBack");
            this.webToolStripButtonSlideBack.Name = "webToolStripButtonSlideBack";
            this.webToolStripButtonSlideBack.Click += new System.EventHandler(this.webToolStripButtonSlideBack_Click);
            // 
            // webToolStripButtonSlideForward
            // 
            resources.ApplyResources(this.webToolStripButtonSlideForward, "webToolStripButtonSlideForward");
            this.webToolStripButtonSlideForward.ForeColor = System.Drawing.Color.Navy;
            this.webToolStripButtonSlideForward.Name = "webToolStripButtonSlideForward";
            this.webToolStripButtonSlideForward.Click += new System.EventHandler(this.webToolStripButtonSlideForward_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            resources.ApplyResources(this.toolStripSeparator18, "toolStripSeparator18");
            // 
            // webToolStripComboBoxURI
            // 
            this.webToolStripComboBoxURI.DropDownHeight = 200;
            resources.ApplyResources(this.webToolStripComboBoxURI, "webToolStripComboBoxURI");
            this.webToolStripComboBoxURI.Name = "webToolStripComboBoxURI";
            this.webToolStripComboBoxURI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.webToolStripComboBoxURI_KeyPress);
            // 
            // webToolStripButtonGo
            // 
            this.webToolStripButtonGo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.webToolStripButtonGo, "webToolStripButtonGo");
            this.webToolStripButtonGo.Name = "webToolStripButtonGo";
            this.webToolStripButtonGo.Click += new System.EventHandler(this.webToolStripButtonGo_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            resources.ApplyResources(this.toolStripSeparator19, "toolStripSeparator19");
            // 
            // webToolStripButtonGoBack
            // 
            this.webToolStripButtonGoBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.webToolStripButtonGoBack, "webToolStripButtonGoBack");
            this.webToolStripButtonGoBack.Name = "webToolStripButtonGoBack";
            this.webToolStripButtonGoBack.Click += new System.EventHandler(this.webToolStripButtonGoBack_Click);
            // 
            // webToolStripButtonGoForward
            // 
            this.webToolStripButtonGoForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.webToolStripButtonGoForward, "webToolStripButtonGoForward");
            this.webToolStripButtonGoForward.Name = "webToolStripButtonGoForward";
            this.webToolStripButtonGoForward.Click += new System.EventHandler(this.webToolStripButtonGoForward_Click);
            // 
            // webToolStripButtonStop
            // 
            this.webToolStripButtonStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.webToolStripButtonStop, "webToolStripButtonStop");
            this.webToolStripButtonStop.Name = "webToolStripButtonStop";
            this.webToolStripButtonStop.Click += new System.EventHandler(this.webToolStripButtonStop_Click);
            // 
            // webToolStripButtonUpdate
            // 
            this.webToolStripButtonUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.webToolStripButtonUpdate, "webToolStripButtonUpdate");
            this.webToolStripButtonUpdate.Name = "webToolStripButtonUpdate";
            this.webToolStripButtonUpdate.Click += new System.EventHandler(this.webToolStripButtonUpdate_Click);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            resources.ApplyResources(this.toolStripSeparator20, "toolStripSeparator20");
            // 
            // webToolStripSplitButton
            // 
            this.webToolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.webToolStripSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullscreenoffToolStripMenuItem,
            this.toolStripSeparator13,
            this.web400ToolStripMenuItem,
            this.web200ToolStripMenuItem,
            this.web175ToolStripMenuItem,
            this.web150ToolStripMenuItem,
            this.web125ToolStripMenuItem,
            this.toolStripSeparator24,
            this.web100ToolStripMenuItem,
            this.toolStripSeparator23,
            this.web75ToolStripMenuItem,
            this.web50ToolStripMenuItem,
            this.web25ToolStripMenuItem});
            resources.ApplyResources(this.webToolStripSplitButton, "webToolStripSplitButton");
            this.webToolStripSplitButton.Name = "webToolStripSplitButton";
            this.webToolStripSplitButton.ButtonClick += new System.EventHandler(this.webToolStripSplitButton_ButtonClick);
            // 
            // fullscreenoffToolStripMenuItem
            // 
            this.fullscreenoffToolStripMenuItem.Name = "fullscreenoffToolStripMenuItem";
            resources.ApplyResources(this.fullscreenoffToolStripMenuItem, "fullscreenoffToolStripMenuItem");
            this.fullscreenoffToolStripMenuItem.Click += new System.EventHandler(this.fullscreenoffToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // web400ToolStripMenuItem
            // 
            this.web400ToolStripMenuItem.Name = "web400ToolStripMenuItem";
            resources.ApplyResources(this.web400ToolStripMenuItem, "web400ToolStripMenuItem");
            this.web400ToolStripMenuItem.Click += new System.EventHandler(this.web400ToolStripMenuItem_Click);
            // 
            // web200ToolStripMenuItem
            // 
            this.web200ToolStripMenuItem.Name = "web200ToolStripMenuItem";
            resources.ApplyResources(this.web200ToolStripMenuItem, "web200ToolStripMenuItem");
            this.web200ToolStripMenuItem.Click += new System.EventHandler(this.web200ToolStripMenuItem_Click);
            // 
            // web175ToolStripMenuItem
            // 
            this.web175ToolStripMenuItem.Name = "web175ToolStripMenuItem";
            resources.ApplyResources(this.web175ToolStripMenuItem, "web175ToolStripMenuItem");
            this.web175ToolStripMenuItem.Click += new System.EventHandler(this.web175ToolStripMenuItem_Click);
            // 
            // web150ToolStripMenuItem
            // 
            this.web150ToolStripMenuItem.Name = "web150ToolStripMenuItem";
            resources.ApplyResources(this.web150ToolStripMenuItem, "web150ToolStripMenuItem");
            this.web150ToolStripMenuItem.Click += new System.EventHandler(this.web150ToolStripMenuItem_Click);
            // 
            // web125ToolStripMenuItem
            // 
            this.web125ToolStripMenuItem.Name = "web125ToolStripMenuItem";
            resources.ApplyResources(this.web125ToolStripMenuItem, "web125ToolStripMenuItem");
            this.web125ToolStripMenuItem.Click += new System.EventHandler(this.web125ToolStripMenuItem_Click);
            // 
            // toolStripSeparator24
            // 
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            resources.ApplyResources(this.toolStripSeparator24, "toolStripSeparator24");
            // 
            // web100ToolStripMenuItem
            // 
            this.web100ToolStripMenuItem.Name = "web100ToolStripMenuItem";
            resources.ApplyResources(this.web100ToolStripMenuItem, "web100ToolStripMenuItem");
            this.web100ToolStripMenuItem.Click += new System.EventHandler(this.web100ToolStripMenuItem_Click);
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            resources.ApplyResources(this.toolStripSeparator23, "toolStripSeparator23");
            // 
            // web75ToolStripMenuItem
            // 
            this.web75ToolStripMenuItem.Name = "web75ToolStripMenuItem";
            resources.ApplyResources(this.web75ToolStripMenuItem, "web75ToolStripMenuItem");
            this.web75ToolStripMenuItem.Click += new System.EventHandler(this.web75ToolStripMenuItem_Click);
            // 
            // web50ToolStripMenuItem
            // 
            this.web50ToolStripMenuItem.Name = "web50ToolStripMenuItem";
            resources.ApplyResources(this.web50ToolStripMenuItem, "web50ToolStripMenuItem");
            this.web50ToolStripMenuItem.Click += new System.EventHandler(this.web50ToolStripMenuItem_Click);
            // 
            // web25ToolStripMenuItem
            // 
            this.web25ToolStripMenuItem.Name = "web25ToolStripMenuItem";
            resources.ApplyResources(this.web25ToolStripMenuItem, "web25ToolStripMenuItem");
            this.web25ToolStripMenuItem.Click += new System.EventHandler(this.web25ToolStripMenuItem_Click);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            resources.ApplyResources(this.toolStripSeparator21, "toolStripSeparator21");
            // 
            // webToolStripLabelProgress
            // 
            resources.ApplyResources(this.webToolStripLabelProgress, "webToolStripLabelProgress");
            this.webToolStripLabelProgress.Name = "webToolStripLabelProgress";
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            resources.ApplyResources(this.toolStripSeparator22, "toolStripSeparator22");
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripLabel4, "toolStripLabel4");
            this.toolStripLabel4.Name = "toolStripLabel4";
            // 
            // toolStripLabel5
            // 
            this.toolStripLabel5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripLabel5, "toolStripLabel5");
            this.toolStripLabel5.Name = "toolStripLabel5";
            // 
            // toolStripVideo
            // 
            resources.ApplyResources(this.toolStripVideo, "toolStripVideo");
            this.toolStripVideo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripVideo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxVideoStat,
            this.toolStripTextBoxVideoCurrentTime,
            this.toolStripTextBoxVideoRemainTime,
            this.toolStripButtonTop,
            this.toolStripSeparator14,
            this.toolStripButtonMinus,
            this.toolStripButtonPlus,
            this.toolStripSeparator11,
            this.toolStripButtonPlay,
            this.toolStripSeparator12,
            this.toolStripButtonRev2,
            this.toolStripButtonRev,
            this.toolStripButtonForward,
            this.toolStripButtonFoward2,
            this.toolStripSeparator9,
            this.toolStripProgressBarVideo});
            this.toolStripVideo.Name = "toolStripVideo";
            this.toolStripVideo.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStripVideo.Stretch = true;
            this.toolStripVideo.MouseEnter += new System.EventHandler(this.toolStripVideo_MouseEnter);
            this.toolStripVideo.MouseLeave += new System.EventHandler(this.toolStripVideo_MouseLeave);
            // 
            // toolStripTextBoxVideoStat
            // 
            this.toolStripTextBoxVideoStat.BackColor = System.Drawing.Color.Black;
            this.toolStripTextBoxVideoStat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.toolStripTextBoxVideoStat, "toolStripTextBoxVideoStat");
            this.toolStripTextBoxVideoStat.TextBox.MinimumSize = this.toolStripTextBoxVideoStat.Size;
            this.toolStripTextBoxVideoStat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.toolStripTextBoxVideoStat.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.toolStripTextBoxVideoStat.Name = "toolStripTextBoxVideoStat";
            this.toolStripTextBoxVideoStat.ReadOnly = true;
            // 
            // toolStripTextBoxVideoCurrentTime
            // 
            this.toolStripTextBoxVideoCurrentTime.BackColor = System.Drawing.Color.Black;
            this.toolStripTextBoxVideoCurrentTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.toolStripTextBoxVideoCurrentTime, "toolStripTextBoxVideoCurrentTime");
            this.toolStripTextBoxVideoCurrentTime.TextBox.MinimumSize = this.toolStripTextBoxVideoCurrentTime.Size;
            this.toolStripTextBoxVideoCurrentTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.toolStripTextBoxVideoCurrentTime.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.toolStripTextBoxVideoCurrentTime.Name = "toolStripTextBoxVideoCurrentTime";
            this.toolStripTextBoxVideoCurrentTime.ReadOnly = true;
            // 
            // toolStripTextBoxVideoRemainTime
            // 
            this.toolStripTextBoxVideoRemainTime.BackColor = System.Drawing.Color.Black;
            this.toolStripTextBoxVideoRemainTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.toolStripTextBoxVideoRemainTime, "toolStripTextBoxVideoRemainTime");
            this.toolStripTextBoxVideoRemainTime.TextBox.MinimumSize = this.toolStripTextBoxVideoRemainTime.Size;
            this.toolStripTextBoxVideoRemainTime.ForeColor = System.Drawing.Color.Silver;
            this.toolStripTextBoxVideoRemainTime.Margin = new System.Windows.Forms.Padding(1, 0, 2, 1);
            this.toolStripTextBoxVideoRemainTime.Name = "toolStripTextBoxVideoRemainTime";
            this.toolStripTextBoxVideoRemainTime.ReadOnly = true;
            // 
            // toolStripButtonTop
            // 
            this.toolStripButtonTop.AutoToolTip = false;
            this.toolStripButtonTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonTop, "toolStripButtonTop");
            this.toolStripButtonTop.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonTop.Name = "toolStripButtonTop";
            this.toolStripButtonTop.Click += new System.EventHandler(this.toolStripButtonTop_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // toolStripButtonMinus
            // 
            this.toolStripButtonMinus.AutoToolTip = false;
            this.toolStripButtonMinus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMinus, "toolStripButtonMinus");
            this.toolStripButtonMinus.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonMinus.Name = "toolStripButtonMinus";
            this.toolStripButtonMinus.Click += new System.EventHandler(this.toolStripButtonMinus_Click);
            // 
            // toolStripButtonPlus
            // 
            this.toolStripButtonPlus.AutoToolTip = false;
            this.toolStripButtonPlus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPlus, "toolStripButtonPlus");
            this.toolStripButtonPlus.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonPlus.Name = "toolStripButtonPlus";
            this.toolStripButtonPlus.Click += new System.EventHandler(this.toolStripButtonPlus_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // toolStripButtonPlay
            // 
            this.toolStripButtonPlay.AutoToolTip = false;
            this.toolStripButtonPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPlay, "toolStripButtonPlay");
            this.toolStripButtonPlay.ForeColor = System.Drawing.Color.Black;
            this.toolStripButtonPlay.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonPlay.Name = "toolStripButtonPlay";
            this.toolStripButtonPlay.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.toolStripButtonPlay.Click += new System.EventHandler(this.toolStripButtonPlay_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // toolStripButtonRev2
            // 
            this.toolStripButtonRev2.AutoToolTip = false;
            this.toolStripButtonRev2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRev2, "toolStripButtonRev2");
            this.toolStripButtonRev2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonRev2.Name = "toolStripButtonRev2";
            this.toolStripButtonRev2.Click += new System.EventHandler(this.toolStripButtonRev2_Click);
            // 
            // toolStripButtonRev
            // 
            this.toolStripButtonRev.AutoToolTip = false;
            this.toolStripButtonRev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRev, "toolStripButtonRev");
            this.toolStripButtonRev.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonRev.Name = "toolStripButtonRev";
            this.toolStripButtonRev.Click += new System.EventHandler(this.toolStripButtonRev_Click);
            // 
            // toolStripButtonForward
            // 
            this.toolStripButtonForward.AutoToolTip = false;
            this.toolStripButtonForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonForward, "toolStripButtonForward");
            this.toolStripButtonForward.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonForward.Name = "toolStripButtonForward";
            this.toolStripButtonForward.Click += new System.EventHandler(this.toolStripButtonForward_Click);
            // 
            // toolStripButtonFoward2
            // 
            this.toolStripButtonFoward2.AutoToolTip = false;
            this.toolStripButtonFoward2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFoward2, "toolStripButtonFoward2");
            this.toolStripButtonFoward2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripButtonFoward2.Name = "toolStripButtonFoward2";
            this.toolStripButtonFoward2.Click += new System.EventHandler(this.toolStripButtonFoward2_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolStripProgressBarVideo
            // 
            resources.ApplyResources(this.toolStripProgressBarVideo, "toolStripProgressBarVideo");
            this.toolStripProgressBarVideo.BackColor = System.Drawing.Color.Black;
            this.toolStripProgressBarVideo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.toolStripProgressBarVideo.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripProgressBarVideo.Maximum = 1000;
            this.toolStripProgressBarVideo.Name = "toolStripProgressBarVideo";
            this.toolStripProgressBarVideo.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripProgressBarVideo.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.toolStripProgressBarVideo.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgressBarVideo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolStripProgressBarVideo_MouseUp);
            this.toolStripProgressBarVideo.ProgressBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStripProgressBarVideo_MouseDown);
            this.toolStripProgressBarVideo.MouseLeave += new System.EventHandler(this.toolStripProgressBarVideo_MouseLeave);
            this.toolStripProgressBarVideo.ProgressBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStripProgressBarVideo_MouseMove);
            this.toolStripProgressBarVideo.MouseEnter += new System.EventHandler(this.toolStripProgressBarVideo_MouseEnter);
            this.toolStripProgressBarVideo.Click += new System.EventHandler(this.toolStripProgressBarVideo_Click);
            // 
            // toolStripExpressBar
            // 
            resources.ApplyResources(this.toolStripExpressBar, "toolStripExpressBar");
            this.toolStripExpressBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExpressBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripSeparator10,
            this.expressBar_toolStripTextBox,
            this.expressBar_toolStripButtonAdd,
            this.expressBar_toolStripButtonCancel,
            this.toolStripSeparator15,
            this.toolStripLabel3,
            this.toolStripSeparator17});
            this.toolStripExpressBar.Name = "toolStripExpressBar";
            this.toolStripExpressBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStripExpressBar.Stretch = true;
            this.toolStripExpressBar.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.toolStripExpressBar_PreviewKeyDown);
            this.toolStripExpressBar.MouseEnter += new System.EventHandler(this.toolStripExpressBar_MouseEnter);
            // 
            // toolStripLabel2
            // 
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // expressBar_toolStripTextBox
            // 
            this.expressBar_toolStripTextBox.Name = "expressBar_toolStripTextBox";
            resources.ApplyResources(this.expressBar_toolStripTextBox, "expressBar_toolStripTextBox");
            this.expressBar_toolStripTextBox.TextBox.MinimumSize = this.expressBar_toolStripTextBox.Size;
            this.expressBar_toolStripTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.expressBar_toolStripTextBox_KeyPress);
            // 
            // expressBar_toolStripButtonAdd
            // 
            this.expressBar_toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.expressBar_toolStripButtonAdd, "expressBar_toolStripButtonAdd");
            this.expressBar_toolStripButtonAdd.Name = "expressBar_toolStripButtonAdd";
            this.expressBar_toolStripButtonAdd.Click += new System.EventHandler(this.expressBar_toolStripButtonAdd_Click);
            // 
            // expressBar_toolStripButtonCancel
            // 
            this.expressBar_toolStripButtonCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.expressBar_toolStripButtonCancel, "expressBar_toolStripButtonCancel");
            this.expressBar_toolStripButtonCancel.Name = "expressBar_toolStripButtonCancel";
            this.expressBar_toolStripButtonCancel.Click += new System.EventHandler(this.expressBar_toolStripButtonCancel_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            // 
            // toolStripLabel3
            // 
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            this.toolStripLabel3.Name = "toolStripLabel3";
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.prevToolStripMenuItem,
            this.next1ToolStripMenuItem,
            this.next2ToolStripMenuItem,
            this.next3ToolStripMenuItem,
            this.next4ToolStripMenuItem,
            this.next5ToolStripMenuItem,
            this.next6ToolStripMenuItem,
            this.next7ToolStripMenuItem,
            this.next8ToolStripMenuItem,
            this.next9ToolStripMenuItem,
            this.next10ToolStripMenuItem,
            this.next11ToolStripMenuItem,
            this.next12ToolStripMenuItem,
            this.next13ToolStripMenuItem,
            this.next14ToolStripMenuItem,
            this.next15ToolStripMenuItem});
            this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.MouseEnter += new System.EventHandler(this.menuStrip1_MouseEnter);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.AutoToolTip = true;
            this.fileToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.reloadToolStripMenuItem,
            this.launchEditorToolStripMenuItem,
            this.exportToolStripMenuItem1,
            this.toolStripSeparator8,
            this.spotLightToolStripMenuItem,
            this.toolStripSeparator7,
            this.autorunToolStripMenuItem,
            this.intermissionToolStripMenuItem,
            this.toolStripSeparator2,
            this.fullscreenToolStripMenuItem,
            this.bgonlyToolStripMenuItem,
            this.toolStripSeparator3,
            this.timeKeeperToolStripMenuItem,
            this.nextSlideToolStripMenuItem,
            this.navigateToolStripMenuItem,
            this.secondDisplayToolStripMenuItem,
            this.otherToolStripMenuItem,
            this.toolStripSeparator16,
            this.addSlideToolStripMenuItem,
            this.toolStripSeparator6,
            this.configToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.toolStripSeparator1,
            this.quitToolStripMenuItem});
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            // 
            // openToolStripMenuItem
            // 
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // reloadToolStripMenuItem
            // 
            resources.ApplyResources(this.reloadToolStripMenuItem, "reloadToolStripMenuItem");
            this.reloadToolStripMenuItem.Name = "reloadToolStripMenuItem";
            this.reloadToolStripMenuItem.Click += new System.EventHandler(this.reloadToolStripMenuItem_Click);
            // 
            // launchEditorToolStripMenuItem
            // 
            resources.ApplyResources(this.launchEditorToolStripMenuItem, "launchEditorToolStripMenuItem");
            this.launchEditorToolStripMenuItem.Name = "launchEditorToolStripMenuItem";
            this.launchEditorToolStripMenuItem.Click += new System.EventHandler(this.launchEditorToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem1
            // 
            this.exportToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToolStripMenuItem,
            this.allFramesToolStripMenuItem});
            this.exportToolStripMenuItem1.Name = "exportToolStripMenuItem1";
            resources.ApplyResources(this.exportToolStripMenuItem1, "exportToolStripMenuItem1");
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click_1);
            // 
            // allFramesToolStripMenuItem
            // 
            this.allFramesToolStripMenuItem.Name = "allFramesToolStripMenuItem";
            resources.ApplyResources(this.allFramesToolStripMenuItem, "allFramesToolStripMenuItem");
            this.allFramesToolStripMenuItem.Click += new System.EventHandler(this.allFramesToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // spotLightToolStripMenuItem
            // 
            resources.ApplyResources(this.spotLightToolStripMenuItem, "spotLightToolStripMenuItem");
            this.spotLightToolStripMenuItem.Name = "spotLightToolStripMenuItem";
            this.spotLightToolStripMenuItem.Click += new System.EventHandler(this.spotLightToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // autorunToolStripMenuItem
            // 
            this.autorunToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.toolStripSeparator5,
            this.sec1ToolStripMenuItem,
            this.sec2ToolStripMenuItem,
            this.sec3ToolStripMenuItem,
            this.sec4ToolStripMenuItem,
            this.sec5ToolStripMenuItem,
            this.sec10ToolStripMenuItem,
            this.sec20ToolStripMenuItem,
            this.sec30ToolStripMenuItem});
            resources.ApplyResources(this.autorunToolStripMenuItem, "autorunToolStripMenuItem");
            this.autorunToolStripMenuItem.Name = "autorunToolStripMenuItem";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            resources.ApplyResources(this.startToolStripMenuItem, "startToolStripMenuItem");
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            resources.ApplyResources(this.stopToolStripMenuItem, "stopToolStripMenuItem");
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // sec1ToolStripMenuItem
            // 
            this.sec1ToolStripMenuItem.Name = "sec1ToolStripMenuItem";
            resources.ApplyResources(this.sec1ToolStripMenuItem, "sec1ToolStripMenuItem");
            this.sec1ToolStripMenuItem.Click += new System.EventHandler(this.sec1ToolStripMenuItem_Click);
            // 
            // sec2ToolStripMenuItem
            // 
            this.sec2ToolStripMenuItem.Name = "sec2ToolStripMenuItem";
            resources.ApplyResources(this.sec2ToolStripMenuItem, "sec2ToolStripMenuItem");
            this.sec2ToolStripMenuItem.Click += new System.EventHandler(this.sec2ToolStripMenuItem_Click);
            // 
            // sec3ToolStripMenuItem
            // 
            this.sec3ToolStripMenuItem.Name = "sec3ToolStripMenuItem";
            resources.ApplyResources(this.sec3ToolStripMenuItem, "sec3ToolStripMenuItem");
            this.sec3ToolStripMenuItem.Click += new System.EventHandler(this.sec3ToolStripMenuItem_Click);
            // 
            // sec4ToolStripMenuItem
            // 
            this.sec4ToolStripMenuItem.Name = "sec4ToolStripMenuItem";
            resources.ApplyResources(this.sec4ToolStripMenuItem, "sec4ToolStripMenuItem");
            this.sec4ToolStripMenuItem.Click += new System.EventHandler(this.sec4ToolStripMenuItem_Click);
            // 
            // sec5ToolStripMenuItem
            // 
            this.sec5ToolStripMenuItem.Name = "sec5ToolStripMenuItem";
            resources.ApplyResources(this.sec5ToolStripMenuItem, "sec5ToolStripMenuItem");
            this.sec5ToolStripMenuItem.Click += new System.EventHandler(this.sec5ToolStripMenuItem_Click);
            // 
            // sec10ToolStripMenuItem
            // 
            this.sec10ToolStripMenuItem.Name = "sec10ToolStripMenuItem";
            resources.ApplyResources(this.sec10ToolStripMenuItem, "sec10ToolStripMenuItem");
            this.sec10ToolStripMenuItem.Click += new System.EventHandler(this.sec10ToolStripMenuItem_Click);
            // 
            // sec20ToolStripMenuItem
            // 
            this.sec20ToolStripMenuItem.Name = "sec20ToolStripMenuItem";
            resources.ApplyResources(this.sec20ToolStripMenuItem, "sec20ToolStripMenuItem");
            this.sec20ToolStripMenuItem.Click += new System.EventHandler(this.sec20ToolStripMenuItem_Click);
            // 
            // sec30ToolStripMenuItem
            // 
            this.sec30ToolStripMenuItem.Name = "sec30ToolStripMenuItem";
            resources.ApplyResources(this.sec30ToolStripMenuItem, "sec30ToolStripMenuItem");
            this.sec30ToolStripMenuItem.Click += new System.EventHandler(this.sec30ToolStripMenuItem_Click);
            // 
            // intermissionToolStripMenuItem
            // 
            resources.ApplyResources(this.intermissionToolStripMenuItem, "intermissionToolStripMenuItem");
            this.intermissionToolStripMenuItem.Name = "intermissionToolStripMenuItem";
            this.intermissionToolStripMenuItem.Click += new System.EventHandler(this.intermissionToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // fullscreenToolStripMenuItem
            // 
            resources.ApplyResources(this.fullscreenToolStripMenuItem, "fullscreenToolStripMenuItem");
            this.fullscreenToolStripMenuItem.Name = "fullscreenToolStripMenuItem";
            this.fullscreenToolStripMenuItem.Click += new System.EventHandler(this.fullscreenToolStripMenuItem_Click_1);
            // 
            // bgonlyToolStripMenuItem
            // 
            resources.ApplyResources(this.bgonlyToolStripMenuItem, "bgonlyToolStripMenuItem");
            this.bgonlyToolStripMenuItem.Name = "bgonlyToolStripMenuItem";
            this.bgonlyToolStripMenuItem.Click += new System.EventHandler(this.bgonlyToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // timeKeeperToolStripMenuItem
            // 
            resources.ApplyResources(this.timeKeeperToolStripMenuItem, "timeKeeperToolStripMenuItem");
            this.timeKeeperToolStripMenuItem.Name = "timeKeeperToolStripMenuItem";
            this.timeKeeperToolStripMenuItem.Click += new System.EventHandler(this.timeKeeperToolStripMenuItem_Click);
            // 
            // nextSlideToolStripMenuItem
            // 
            resources.ApplyResources(this.nextSlideToolStripMenuItem, "nextSlideToolStripMenuItem");
            this.nextSlideToolStripMenuItem.Name = "nextSlideToolStripMenuItem";
            this.nextSlideToolStripMenuItem.Click += new System.EventHandler(this.nextSlideToolStripMenuItem_Click);
            // 
            // navigateToolStripMenuItem
            // 
            resources.ApplyResources(this.navigateToolStripMenuItem, "navigateToolStripMenuItem");
            this.navigateToolStripMenuItem.Name = "navigateToolStripMenuItem";
            this.navigateToolStripMenuItem.Click += new System.EventHandler(this.navigateToolStripMenuItem_Click);
            // 
            // secondDisplayToolStripMenuItem
            // 
            resources.ApplyResources(this.secondDisplayToolStripMenuItem, "secondDisplayToolStripMenuItem");
            this.secondDisplayToolStripMenuItem.Name = "secondDisplayToolStripMenuItem";
            this.secondDisplayToolStripMenuItem.Click += new System.EventHandler(this.secondDisplayToolStripMenuItem_Click);
            // 
            // otherToolStripMenuItem
            // 
            this.otherToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mirror2ToolStripMenuItem,
            this.makeSameSizeToolStripMenuItem});
            resources.ApplyResources(this.otherToolStripMenuItem, "otherToolStripMenuItem");
            this.otherToolStripMenuItem.Name = "otherToolStripMenuItem";
            // 
            // mirror2ToolStripMenuItem
            // 
            this.mirror2ToolStripMenuItem.Name = "mirror2ToolStripMenuItem";
            resources.ApplyResources(this.mirror2ToolStripMenuItem, "mirror2ToolStripMenuItem");
            this.mirror2ToolStripMenuItem.Click += new System.EventHandler(this.mirror2ToolStripMenuItem_Click_1);
            // 
            // makeSameSizeToolStripMenuItem
            // 
            this.makeSameSizeToolStripMenuItem.Name = "makeSameSizeToolStripMenuItem";
            resources.ApplyResources(this.makeSameSizeToolStripMenuItem, "makeSameSizeToolStripMenuItem");
            this.makeSameSizeToolStripMenuItem.Click += new System.EventHandler(this.makeSameSizeToolStripMenuItem_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
            // 
            // addSlideToolStripMenuItem
            // 
            resources.ApplyResources(this.addSlideToolStripMenuItem, "addSlideToolStripMenuItem");
            this.addSlideToolStripMenuItem.Name = "addSlideToolStripMenuItem";
            this.addSlideToolStripMenuItem.Click += new System.EventHandler(this.addSlideToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // configToolStripMenuItem
            // 
            resources.ApplyResources(this.configToolStripMenuItem, "configToolStripMenuItem");
            this.configToolStripMenuItem.Name = "configToolStripMenuItem";
            this.configToolStripMenuItem.Click += new System.EventHandler(this.configToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click_1);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // quitToolStripMenuItem
            // 
            resources.ApplyResources(this.quitToolStripMenuItem, "quitToolStripMenuItem");
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // prevToolStripMenuItem
            // 
            this.prevToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.prevToolStripMenuItem, "prevToolStripMenuItem");
            this.prevToolStripMenuItem.Name = "prevToolStripMenuItem";
            this.prevToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.prevToolStripMenuItem.Click += new System.EventHandler(this.prevToolStripMenuItem_Click_1);
            // 
            // next1ToolStripMenuItem
            // 
            this.next1ToolStripMenuItem.AutoToolTip = true;
            resources.ApplyResources(this.next1ToolStripMenuItem, "next1ToolStripMenuItem");
            this.next1ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(2, 0, 1, 0);
            this.next1ToolStripMenuItem.Name = "next1ToolStripMenuItem";
            this.next1ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next1ToolStripMenuItem.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.next1ToolStripMenuItem.Click += new System.EventHandler(this.next1ToolStripMenuItem_Click);
            // 
            // next2ToolStripMenuItem
            // 
            resources.ApplyResources(this.next2ToolStripMenuItem, "next2ToolStripMenuItem");
            this.next2ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next2ToolStripMenuItem.Name = "next2ToolStripMenuItem";
            this.next2ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next2ToolStripMenuItem.Click += new System.EventHandler(this.next2ToolStripMenuItem_Click);
            // 
            // next3ToolStripMenuItem
            // 
            resources.ApplyResources(this.next3ToolStripMenuItem, "next3ToolStripMenuItem");
            this.next3ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next3ToolStripMenuItem.Name = "next3ToolStripMenuItem";
            this.next3ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next3ToolStripMenuItem.Click += new System.EventHandler(this.next3ToolStripMenuItem_Click);
            // 
            // next4ToolStripMenuItem
            // 
            resources.ApplyResources(this.next4ToolStripMenuItem, "next4ToolStripMenuItem");
            this.next4ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next4ToolStripMenuItem.Name = "next4ToolStripMenuItem";
            this.next4ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next4ToolStripMenuItem.Click += new System.EventHandler(this.next4ToolStripMenuItem_Click);
            // 
            // next5ToolStripMenuItem
            // 
            resources.ApplyResources(this.next5ToolStripMenuItem, "next5ToolStripMenuItem");
            this.next5ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next5ToolStripMenuItem.Name = "next5ToolStripMenuItem";
            this.next5ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next5ToolStripMenuItem.Click += new System.EventHandler(this.next5ToolStripMenuItem_Click);
            // 
            // next6ToolStripMenuItem
            // 
            resources.ApplyResources(this.next6ToolStripMenuItem, "next6ToolStripMenuItem");
            this.next6ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next6ToolStripMenuItem.Name = "next6ToolStripMenuItem";
            this.next6ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next6ToolStripMenuItem.Click += new System.EventHandler(this.next6ToolStripMenuItem_Click);
            // 
            // next7ToolStripMenuItem
            // 
            resources.ApplyResources(this.next7ToolStripMenuItem, "next7ToolStripMenuItem");
            this.next7ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next7ToolStripMenuItem.Name = "next7ToolStripMenuItem";
            this.next7ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next7ToolStripMenuItem.Click += new System.EventHandler(this.next7ToolStripMenuItem_Click);
            // 
            // next8ToolStripMenuItem
            // 
            resources.ApplyResources(this.next8ToolStripMenuItem, "next8ToolStripMenuItem");
            this.next8ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next8ToolStripMenuItem.Name = "next8ToolStripMenuItem";
            this.next8ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next8ToolStripMenuItem.Click += new System.EventHandler(this.next8ToolStripMenuItem_Click);
            // 
            // next9ToolStripMenuItem
            // 
            resources.ApplyResources(this.next9ToolStripMenuItem, "next9ToolStripMenuItem");
            this.next9ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next9ToolStripMenuItem.Name = "next9ToolStripMenuItem";
            this.next9ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next9ToolStripMenuItem.Click += new System.EventHandler(this.next9ToolStripMenuItem_Click);
            // 
            // next10ToolStripMenuItem
            // 
            resources.ApplyResources(this.next10ToolStripMenuItem, "next10ToolStripMenuItem");
            this.next10ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next10ToolStripMenuItem.Name = "next10ToolStripMenuItem";
            this.next10ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next10ToolStripMenuItem.Click += new System.EventHandler(this.next10ToolStripMenuItem_Click);
            // 
            // next11ToolStripMenuItem
            // 
            resources.ApplyResources(this.next11ToolStripMenuItem, "next11ToolStripMenuItem");
            this.next11ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next11ToolStripMenuItem.Name = "next11ToolStripMenuItem";
            this.next11ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next11ToolStripMenuItem.Click += new System.EventHandler(this.next11ToolStripMenuItem_Click);
            // 
            // next12ToolStripMenuItem
            // 
            resources.ApplyResources(this.next12ToolStripMenuItem, "next12ToolStripMenuItem");
            this.next12ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next12ToolStripMenuItem.Name = "next12ToolStripMenuItem";
            this.next12ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next12ToolStripMenuItem.Click += new System.EventHandler(this.next12ToolStripMenuItem_Click);
            // 
            // next13ToolStripMenuItem
            // 
            resources.ApplyResources(this.next13ToolStripMenuItem, "next13ToolStripMenuItem");
            this.next13ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next13ToolStripMenuItem.Name = "next13ToolStripMenuItem";
            this.next13ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next13ToolStripMenuItem.Click += new System.EventHandler(this.next13ToolStripMenuItem_Click);
            // 
            // next14ToolStripMenuItem
            // 
            resources.ApplyResources(this.next14ToolStripMenuItem, "next14ToolStripMenuItem");
            this.next14ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next14ToolStripMenuItem.Name = "next14ToolStripMenuItem";
            this.next14ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next14ToolStripMenuItem.Click += new System.EventHandler(this.next14ToolStripMenuItem_Click);
            // 
            // next15ToolStripMenuItem
            // 
            resources.ApplyResources(this.next15ToolStripMenuItem, "next15ToolStripMenuItem");
            this.next15ToolStripMenuItem.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.next15ToolStripMenuItem.Name = "next15ToolStripMenuItem";
            this.next15ToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.next15ToolStripMenuItem.Click += new System.EventHandler(this.next15ToolStripMenuItem_Click);
            // 
            // videoPanel
            // 
            this.videoPanel.BackColor = System.Drawing.Color.Black;
            this.videoPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.videoPanel, "videoPanel");
            this.videoPanel.Name = "videoPanel";
            this.videoPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.videoPanel_MouseDown);
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
            this.webBrowser.ProgressChanged += new System.Windows.Forms.WebBrowserProgressChangedEventHandler(this.webBrowser_ProgressChanged);
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            this.webBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser_PreviewKeyDown);
            this.webBrowser.NewWindow += new System.ComponentModel.CancelEventHandler(this.webBrowser_NewWindow);
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.InitialImage = null;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
            this.pictureBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pictureBox_PreviewKeyDown);
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
            this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseMove);
            this.pictureBox.MouseHover += new System.EventHandler(this.pictureBox_MouseHover);
            this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            this.pictureBox.MouseEnter += new System.EventHandler(this.pictureBox_MouseEnter);
            // 
            // timer_Rendering
            // 
            this.timer_Rendering.Interval = 1;
            this.timer_Rendering.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "txt";
            this.openFileDialog1.FileName = "startup.txt";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // backgroundWorker_fileLoad
            // 
            this.backgroundWorker_fileLoad.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_fileLoad_DoWork);
            // 
            // timer_Autoplay
            // 
            this.timer_Autoplay.Tick += new System.EventHandler(this.timer_Autoplay_Tick);
            // 
            // timer_Slideshow
            // 
            this.timer_Slideshow.Tick += new System.EventHandler(this.timer_Slideshow_Tick);
            // 
            // timer_VideoCounter
            // 
            this.timer_VideoCounter.Tick += new System.EventHandler(this.timer_VideoCounter_Tick);
            // 
            // timer_webMirror
            // 
            this.timer_webMirror.Tick += new System.EventHandler(this.timer_webMirror_Tick);
            // 
            // exportFolderBrowserDialog
            // 
            resources.ApplyResources(this.exportFolderBrowserDialog, "exportFolderBrowserDialog");
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.theContainer);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResizeBegin += new System.EventHandler(this.MainForm_ResizeBegin);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.MainForm_PreviewKeyDown);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.theContainer.BottomToolStripPanel.ResumeLayout(false);
            this.theContainer.BottomToolStripPanel.PerformLayout();
            this.theContainer.ContentPanel.ResumeLayout(false);
            this.theContainer.ResumeLayout(false);
            this.theContainer.PerformLayout();
            this.webToolStrip.ResumeLayout(false);
            this.webToolStrip.PerformLayout();
            this.toolStripVideo.ResumeLayout(false);
            this.toolStripVideo.PerformLayout();
            this.toolStripExpressBar.ResumeLayout(false);
            this.toolStripExpressBar.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolStripContainer theContainer;
        private System.Windows.Forms.ToolStrip webToolStrip;
        private System.Windows.Forms.ToolStripButton webToolStripButtonSlideBack;
        private System.Windows.Forms.ToolStripButton webToolStripButtonSlideForward;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripComboBox webToolStripComboBoxURI;
        private System.Windows.Forms.ToolStripButton webToolStripButtonGo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripButton webToolStripButtonGoBack;
        private System.Windows.Forms.ToolStripButton webToolStripButtonGoForward;
        private System.Windows.Forms.ToolStripButton webToolStripButtonStop;
        private System.Windows.Forms.ToolStripButton webToolStripButtonUpdate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        private System.Windows.Forms.ToolStripSplitButton webToolStripSplitButton;
        private System.Windows.Forms.ToolStripMenuItem fullscreenoffToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem web400ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem web200ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem web175ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem web150ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem web125ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
        private System.Windows.Forms.ToolStripMenuItem web100ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        private System.Windows.Forms.ToolStripMenuItem web75ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem web50ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem web25ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripLabel webToolStripLabelProgress;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripLabel toolStripLabel5;
        private System.Windows.Forms.ToolStrip toolStripVideo;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxVideoStat;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxVideoCurrentTime;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxVideoRemainTime;
        private System.Windows.Forms.ToolStripButton toolStripButtonTop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripButton toolStripButtonMinus;
        private System.Windows.Forms.ToolStripButton toolStripButtonPlus;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton toolStripButtonPlay;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripButton toolStripButtonRev2;
        private System.Windows.Forms.ToolStripButton toolStripButtonRev;
        private System.Windows.Forms.ToolStripButton toolStripButtonForward;
        private System.Windows.Forms.ToolStripButton toolStripButtonFoward2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBarVideo;
        private System.Windows.Forms.ToolStrip toolStripExpressBar;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripTextBox expressBar_toolStripTextBox;
        private System.Windows.Forms.ToolStripButton expressBar_toolStripButtonAdd;
        private System.Windows.Forms.ToolStripButton expressBar_toolStripButtonCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reloadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem launchEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allFramesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem spotLightToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem autorunToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem sec1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sec2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sec3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sec4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sec5ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sec10ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sec20ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sec30ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem intermissionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem fullscreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bgonlyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem timeKeeperToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextSlideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem navigateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem secondDisplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem otherToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mirror2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem makeSameSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem addSlideToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem configToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prevToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next5ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next6ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next7ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next8ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next9ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next10ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next11ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next12ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next13ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next14ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem next15ToolStripMenuItem;
        private System.Windows.Forms.Panel videoPanel;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Timer timer_Rendering;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.ComponentModel.BackgroundWorker backgroundWorker_fileLoad;
        private System.Windows.Forms.Timer timer_Autoplay;
        private System.Windows.Forms.Timer timer_Slideshow;
        private System.Windows.Forms.Timer timer_VideoCounter;
        private System.Windows.Forms.Timer timer_webMirror;
        private System.Windows.Forms.FolderBrowserDialog exportFolderBrowserDialog;
    }
}
