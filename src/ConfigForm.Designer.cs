namespace DXPresentation
{
    partial class ConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fsaaCheckBox = new System.Windows.Forms.CheckBox();
            this.sideShowCheckBox = new System.Windows.Forms.CheckBox();
            this.nextWordCheckBox = new System.Windows.Forms.CheckBox();
            this.Intel950CheckBox = new System.Windows.Forms.CheckBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.labelEditor = new System.Windows.Forms.Label();
            this.textEditorPathTextBox = new System.Windows.Forms.TextBox();
            this.labelEditorArg = new System.Windows.Forms.Label();
            this.textEditorArgTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fsaaCheckBox
            // 
            this.fsaaCheckBox.AutoSize = true;
            this.fsaaCheckBox.Location = new System.Drawing.Point(12, 12);
            this.fsaaCheckBox.Name = "fsaaCheckBox";
            this.fsaaCheckBox.Size = new System.Drawing.Size(113, 17);
            this.fsaaCheckBox.TabIndex = 0;
            this.fsaaCheckBox.Text = "Anti-alias (FSAA)";
            this.fsaaCheckBox.UseVisualStyleBackColor = true;
            // 
            // sideShowCheckBox
            // 
            this.sideShowCheckBox.AutoSize = true;
            this.sideShowCheckBox.Location = new System.Drawing.Point(12, 35);
            this.sideShowCheckBox.Name = "sideShowCheckBox";
            this.sideShowCheckBox.Size = new System.Drawing.Size(74, 17);
            this.sideShowCheckBox.TabIndex = 1;
            this.sideShowCheckBox.Text = "Side show";
            this.sideShowCheckBox.UseVisualStyleBackColor = true;
            // 
            // nextWordCheckBox
            // 
            this.nextWordCheckBox.AutoSize = true;
            this.nextWordCheckBox.Location = new System.Drawing.Point(12, 58);
            this.nextWordCheckBox.Name = "nextWordCheckBox";
            this.nextWordCheckBox.Size = new System.Drawing.Size(75, 17);
            this.nextWordCheckBox.TabIndex = 2;
            this.nextWordCheckBox.Text = "Next word";
            this.nextWordCheckBox.UseVisualStyleBackColor = true;
            // 
            // Intel950CheckBox
            // 
            this.Intel950CheckBox.AutoSize = true;
            this.Intel950CheckBox.Location = new System.Drawing.Point(12, 81);
            this.Intel950CheckBox.Name = "Intel950CheckBox";
            this.Intel950CheckBox.Size = new System.Drawing.Size(68, 17);
            this.Intel950CheckBox.TabIndex = 3;
            this.Intel950CheckBox.Text = "Intel 950";
            this.Intel950CheckBox.UseVisualStyleBackColor = true;
            // 
            // labelLanguage
            // 
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Location = new System.Drawing.Point(200, 15);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(55, 13);
            this.labelLanguage.TabIndex = 4;
            this.labelLanguage.Text = "Language";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Japanese",
            "English"});
            this.comboBox1.Location = new System.Drawing.Point(264, 12);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(108, 21);
            this.comboBox1.TabIndex = 5;
            // 
            // labelEditor
            // 
            this.labelEditor.AutoSize = true;
            this.labelEditor.Location = new System.Drawing.Point(9, 110);
            this.labelEditor.Name = "labelEditor";
            this.labelEditor.Size = new System.Drawing.Size(34, 13);
            this.labelEditor.TabIndex = 6;
            this.labelEditor.Text = "Editor";
            // 
            // textEditorPathTextBox
            // 
            this.textEditorPathTextBox.Location = new System.Drawing.Point(12, 126);
            this.textEditorPathTextBox.Name = "textEditorPathTextBox";
            this.textEditorPathTextBox.Size = new System.Drawing.Size(360, 20);
            this.textEditorPathTextBox.TabIndex = 7;
            // 
            // labelEditorArg
            // 
            this.labelEditorArg.AutoSize = true;
            this.labelEditorArg.Location = new System.Drawing.Point(9, 153);
            this.labelEditorArg.Name = "labelEditorArg";
            this.labelEditorArg.Size = new System.Drawing.Size(146, 13);
            this.labelEditorArg.TabIndex = 8;
            this.labelEditorArg.Text = "Arguments (%F file, %L line)";
            // 
            // textEditorArgTextBox
            // 
            this.textEditorArgTextBox.Location = new System.Drawing.Point(12, 169);
            this.textEditorArgTextBox.Name = "textEditorArgTextBox";
            this.textEditorArgTextBox.Size = new System.Drawing.Size(360, 20);
            this.textEditorArgTextBox.TabIndex = 9;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(216, 204);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 204);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 239);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.textEditorArgTextBox);
            this.Controls.Add(this.labelEditorArg);
            this.Controls.Add(this.textEditorPathTextBox);
            this.Controls.Add(this.labelEditor);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.Intel950CheckBox);
            this.Controls.Add(this.nextWordCheckBox);
            this.Controls.Add(this.sideShowCheckBox);
            this.Controls.Add(this.fsaaCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Config";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckBox fsaaCheckBox;
        public System.Windows.Forms.CheckBox sideShowCheckBox;
        public System.Windows.Forms.CheckBox nextWordCheckBox;
        public System.Windows.Forms.CheckBox Intel950CheckBox;
        private System.Windows.Forms.Label labelLanguage;
        public System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label labelEditor;
        public System.Windows.Forms.TextBox textEditorPathTextBox;
        private System.Windows.Forms.Label labelEditorArg;
        public System.Windows.Forms.TextBox textEditorArgTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
