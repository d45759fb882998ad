using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LiveUpdateInfo
{
    public partial class LiveUpdateInfoForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTab.XtraTabControl tabControl;
        private DevExpress.XtraTab.XtraTabPage tabPageVersionInfo;
        private DevExpress.XtraEditors.MemoEdit memoVersionInfo;
        private DevExpress.XtraTab.XtraTabPage tabPageWorkScript;
        private DevExpress.XtraEditors.SimpleButton buttonClose;
        private DevExpress.XtraEditors.MemoEdit memoWorkScript;
        private DevExpress.XtraTab.XtraTabPage tabPageLogScript;
        private DevExpress.XtraEditors.MemoEdit memoLogScript;
        private DevExpress.XtraTab.XtraTabPage tabPageUpdateLog;
        private DevExpress.XtraEditors.MemoEdit memoUpdateLog;
        private DevExpress.XtraEditors.SimpleButton buttonRefresh;
        private DevExpress.XtraEditors.LabelControl labelFilePath;
        private DevExpress.XtraTab.XtraTabPage tabPageSftpLog;
        private DevExpress.XtraEditors.MemoEdit memoSftpLog;
        private DevExpress.XtraTab.XtraTabPage tabPageServiceLog;
        private DevExpress.XtraEditors.MemoEdit memoServiceLog;
        private DevExpress.XtraEditors.LabelControl labelFileAttributes;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            tabControl = new DevExpress.XtraTab.XtraTabControl();
            tabPageVersionInfo = new DevExpress.XtraTab.XtraTabPage();
            memoVersionInfo = new DevExpress.XtraEditors.MemoEdit();
            tabPageWorkScript = new DevExpress.XtraTab.XtraTabPage();
            memoWorkScript = new DevExpress.XtraEditors.MemoEdit();
            tabPageLogScript = new DevExpress.XtraTab.XtraTabPage();
            memoLogScript = new DevExpress.XtraEditors.MemoEdit();
            tabPageUpdateLog = new DevExpress.XtraTab.XtraTabPage();
            memoUpdateLog = new DevExpress.XtraEditors.MemoEdit();
            tabPageSftpLog = new DevExpress.XtraTab.XtraTabPage();
            memoSftpLog = new DevExpress.XtraEditors.MemoEdit();
            tabPageServiceLog = new DevExpress.XtraTab.XtraTabPage();
            memoServiceLog = new DevExpress.XtraEditors.MemoEdit();
            buttonClose = new DevExpress.XtraEditors.SimpleButton();
            buttonRefresh = new DevExpress.XtraEditors.SimpleButton();
            labelFilePath = new DevExpress.XtraEditors.LabelControl();
            labelFileAttributes = new DevExpress.XtraEditors.LabelControl();
            ((ISupportInitialize)(tabControl)).BeginInit();
            tabControl.SuspendLayout();
            tabPageVersionInfo.SuspendLayout();
            ((ISupportInitialize)(memoVersionInfo.Properties)).BeginInit();
            tabPageWorkScript.SuspendLayout();
            ((ISupportInitialize)(memoWorkScript.Properties)).BeginInit();
            tabPageLogScript.SuspendLayout();
            ((ISupportInitialize)(memoLogScript.Properties)).BeginInit();
            tabPageUpdateLog.SuspendLayout();
            ((ISupportInitialize)(memoUpdateLog.Properties)).BeginInit();
            tabPageSftpLog.SuspendLayout();
            ((ISupportInitialize)(memoSftpLog.Properties)).BeginInit();
            tabPageServiceLog.SuspendLayout();
            ((ISupportInitialize)(memoServiceLog.Properties)).BeginInit();
            SuspendLayout();
            tabControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            tabControl.Location = new Point(12, 12);
            tabControl.Name = "tabControl";
            tabControl.SelectedTabPage = tabPageVersionInfo;
            tabControl.Size = new Size(959, 550);
            tabControl.TabIndex = 1;
            tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            tabPageVersionInfo,
            tabPageWorkScript,
            tabPageLogScript,
            tabPageUpdateLog,
            tabPageSftpLog,
            tabPageServiceLog});
            tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(OnSelectedPageChanged);
            tabPageVersionInfo.Controls.Add(memoVersionInfo);
            tabPageVersionInfo.Name = "tabPageVersionInfo";
            tabPageVersionInfo.Padding = new Padding(5);
            tabPageVersionInfo.Size = new Size(953, 522);
            tabPageVersionInfo.Text = "Version information";
            memoVersionInfo.Dock = DockStyle.Fill;
            memoVersionInfo.Location = new Point(5, 5);
            memoVersionInfo.Name = "memoVersionInfo";
            memoVersionInfo.Properties.Appearance.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            memoVersionInfo.Properties.Appearance.Options.UseFont = true;
            memoVersionInfo.Size = new Size(943, 512);
            memoVersionInfo.TabIndex = 0;
            tabPageWorkScript.Controls.Add(memoWorkScript);
            tabPageWorkScript.Name = "tabPageWorkScript";
            tabPageWorkScript.Padding = new Padding(5);
            tabPageWorkScript.Size = new Size(953, 522);
            tabPageWorkScript.Text = "Work script";
            memoWorkScript.Dock = DockStyle.Fill;
            memoWorkScript.Location = new Point(5, 5);
            memoWorkScript.Name = "memoWorkScript";
            memoWorkScript.Properties.Appearance.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            memoWorkScript.Properties.Appearance.Options.UseFont = true;
            memoWorkScript.Size = new Size(943, 512);
            memoWorkScript.TabIndex = 1;
            tabPageLogScript.Controls.Add(memoLogScript);
            tabPageLogScript.Name = "tabPageLogScript";
            tabPageLogScript.Padding = new Padding(5);
            tabPageLogScript.PageVisible = false;
            tabPageLogScript.Size = new Size(953, 522);
            tabPageLogScript.Text = "Log script";
            memoLogScript.Dock = DockStyle.Fill;
            memoLogScript.Location = new Point(5, 5);
            memoLogScript.Name = "memoLogScript";
            memoLogScript.Properties.Appearance.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            memoLogScript.Properties.Appearance.Options.UseFont = true;
            memoLogScript.Size = new Size(943, 512);
            memoLogScript.TabIndex = 2;
            memoLogScript.Visible = false;
            tabPageUpdateLog.Controls.Add(memoUpdateLog);
            tabPageUpdateLog.Name = "tabPageUpdateLog";
            tabPageUpdateLog.Padding = new Padding(5);
            tabPageUpdateLog.Size = new Size(953, 522);
            tabPageUpdateLog.Text = "Update log";
            memoUpdateLog.Dock = DockStyle.Fill;
            memoUpdateLog.Location = new Point(5, 5);
            memoUpdateLog.Name = "memoUpdateLog";
            memoUpdateLog.Properties.Appearance.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            memoUpdateLog.Properties.Appearance.Options.UseFont = true;
            memoUpdateLog.Size = new Size(943, 512);
            memoUpdateLog.TabIndex = 2;
            tabPageSftpLog.Controls.Add(memoSftpLog);
            tabPageSftpLog.Name = "tabPageSftpLog";
            tabPageSftpLog.Padding = new Padding(5);
            tabPageSftpLog.Size = new Size(953, 522);
            tabPageSftpLog.Text = "SFTP log";
            memoSftpLog.Dock = DockStyle.Fill;
            memoSftpLog.Location = new Point(5, 5);
            memoSftpLog.Name = "memoSftpLog";
            memoSftpLog.Properties.Appearance.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            memoSftpLog.Properties.Appearance.Options.UseFont = true;
            memoSftpLog.Size = new Size(943, 512);
            memoSftpLog.TabIndex = 2;
            tabPageServiceLog.Controls.Add(memoServiceLog);
            tabPageServiceLog.Name = "tabPageServiceLog";
            tabPageServiceLog.Padding = new Padding(5);
            tabPageServiceLog.Size = new Size(953, 522);
            tabPageServiceLog.Text = "Service log";
            memoServiceLog.Dock = DockStyle.Fill;
            memoServiceLog.Location = new Point(5, 5);
            memoServiceLog.Name = "memoServiceLog";
            memoServiceLog.Properties.Appearance.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            memoServiceLog.Properties.Appearance.Options.UseFont = true;
            memoServiceLog.Size = new Size(943, 512);
            memoServiceLog.TabIndex = 2;
            buttonClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            buttonClose.Location = new Point(893, 596);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 2;
            buttonClose.Text = "Close";
            buttonClose.Click += new EventHandler(OnCloseClick);
            buttonRefresh.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            buttonRefresh.Location = new Point(812, 596);
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new Size(75, 23);
            buttonRefresh.TabIndex = 3;
            buttonRefresh.Text = "Refresh";
            buttonRefresh.Click += new EventHandler(OnRefreshClick);
            labelFilePath.AllowHtmlString = true;
            labelFilePath.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            labelFilePath.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelFilePath.Location = new Point(12, 575);
            labelFilePath.Name = "labelFilePath";
            labelFilePath.Size = new Size(793, 20);
            labelFilePath.TabIndex = 4;
            labelFilePath.Text = "?";
            labelFileAttributes.AllowHtmlString = true;
            labelFileAttributes.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            labelFileAttributes.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelFileAttributes.Location = new Point(12, 596);
            labelFileAttributes.Name = "labelFileAttributes";
            labelFileAttributes.Size = new Size(793, 20);
            labelFileAttributes.TabIndex = 5;
            labelFileAttributes.Text = "LABEL FILE ATTRIBUTES";
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(984, 630);
            Controls.Add(labelFileAttributes);
            Controls.Add(labelFilePath);
            Controls.Add(buttonRefresh);
            Controls.Add(buttonClose);
            Controls.Add(tabControl);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LiveUpdateInfoForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Live Update Diagnostics";
            Load += new EventHandler(OnFormLoad);
            Shown += new EventHandler(OnFormShown);
            ((ISupportInitialize)(tabControl)).EndInit();
            tabControl.ResumeLayout(false);
            tabPageVersionInfo.ResumeLayout(false);
            ((ISupportInitialize)(memoVersionInfo.Properties)).EndInit();
            tabPageWorkScript.ResumeLayout(false);
            ((ISupportInitialize)(memoWorkScript.Properties)).EndInit();
            tabPageLogScript.ResumeLayout(false);
            ((ISupportInitialize)(memoLogScript.Properties)).EndInit();
            tabPageUpdateLog.ResumeLayout(false);
            ((ISupportInitialize)(memoUpdateLog.Properties)).EndInit();
            tabPageSftpLog.ResumeLayout(false);
            ((ISupportInitialize)(memoSftpLog.Properties)).EndInit();
            tabPageServiceLog.ResumeLayout(false);
            ((ISupportInitialize)(memoServiceLog.Properties)).EndInit();
            ResumeLayout(false);
        }
    }
}
