using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using LiteralLookup;
using DraraTix.Properties;

namespace SplashUi
{
    public class StartupSplash : SplashScreen
    {
        /// <summary>
        /// Command codes read by ProcessCommand; their numeric values are not in declaration order,
        /// so callers should use the names.
        /// </summary>
        public enum SplashCommand
        {
            ReleaseOfSoftware = 7,
            Default = 1,
            DesignFiX = 2,
            DesignFiXBeta = 3,
            JALTARIA_CS = 4,
            SST = 5,
            Solmelix = 6,
            PaintSkinOffice2013 = 8,
            PaintSkinOffice2016 = 9,
            PaintSkinOffice2019 = 10,
            PaintSkinMicrosoft365 = 11,
            PaintSkinWin81 = 12,
            SetProgressDescription = 13,
            NONE = 0
        }

        /// <summary>
        /// Holds designer components so that Dispose can release them; it stays null unless the
        /// designer adds any.
        /// </summary>
        private IContainer components;
        private MarqueeProgressBarControl pgbApplication;
        private LabelControl lblApplicationLoadingMessage;
        private LabelControl lblCopyright;
        private PictureEdit pictureBusyAnimate;
        private PictureEdit pictureLogo;

        #region Public Constructors

        public StartupSplash()
        {
            InitializeComponent();
        }

        #endregion // Public Constructors

        #region Public Overridden Functions

        /// <summary>
        /// The base handler runs first, and then the command is cast to SplashCommand and applied
        /// to one control or to the skin.
        /// </summary>
        public override void ProcessCommand(Enum cmd, Object arg)
        {
            base.ProcessCommand(cmd, arg);
            SplashCommand mCmd = (SplashCommand) cmd;
            switch (mCmd)
            {
                // The argument must be a string; any other type makes the cast throw.
                case SplashCommand.ReleaseOfSoftware:
                    lblCopyright.Text = (string) arg;
                    break;
                case SplashCommand.Default:
                    pictureLogo.Image = Resources.SplashScreen_Default;
                    break;
                case SplashCommand.DesignFiX:
                    pictureLogo.Image = Resources.SplashScreen_DesignFiX;
                    break;
                case SplashCommand.DesignFiXBeta:
                    pictureLogo.Image = Resources.SplashScreen_DesignFiX_Beta;
                    break;
                case SplashCommand.JALTARIA_CS:
                    pictureLogo.Image = Resources.SplashScreen_JALTARIA_CS;
                    break;
                case SplashCommand.SST:
                    pictureLogo.Image = Resources.SplashScreen_SST;
                    break;
                case SplashCommand.Solmelix:
                    pictureLogo.Image = Resources.SplashScreen_SOLMELIX;
                    break;
                // Replaces the text set in StartupSplash_Load, so later progress messages
                // overwrite the year text.
                case SplashCommand.SetProgressDescription:
                    lblApplicationLoadingMessage.Text = (string) arg;
                    break;
                // The enum member name itself is used as the skin name; for example,
                // PaintSkinOffice2013 passes the text "PaintSkinOffice2013" to SetSkinStyle, so
                // renaming a member changes the skin it asks for.
                case SplashCommand.PaintSkinOffice2013:
                case SplashCommand.PaintSkinOffice2016:
                case SplashCommand.PaintSkinOffice2019:
                case SplashCommand.PaintSkinMicrosoft365:
                case SplashCommand.PaintSkinWin81:
                    LookAndFeel.SetSkinStyle(mCmd.ToString());
                    break;
                // NONE leaves the form unchanged.
                case SplashCommand.NONE:
                    break;
                // Reached by any numeric value that has no named member, such as 14, and resets
                // the logo to the default image.
                default:
                    // There is no image associated with the current command.
                    pictureLogo.Image = Resources.SplashScreen_Default;
                    break;
            }
        }

        #endregion // Public Overridden Functions

        #region Private Functions

        /// <summary>
        /// Runs once on Load and builds the message by appending the current four-digit year to a
        /// looked-up string.
        /// </summary>
        private void StartupSplash_Load(object sender, EventArgs e)
        {
            lblApplicationLoadingMessage.Text = StringTable.be(7286) + DateTime.Now.Year.ToString();
        }

        #endregion //Private Functions

        #region [Region] IDisposable Members

        /// <summary>
        /// Releases the designer container only when called from Dispose(true), and then lets the
        /// base form dispose the controls.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // [Region] IDisposable Members

        #region [Region] Windows Form Designer generated code

        /// <summary>
        /// Creates the five controls, sets their positions on a 450 by 320 client area, and wires
        /// the Load handler; BeginInit and EndInit surround the property setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.pgbApplication = new MarqueeProgressBarControl();
            this.lblApplicationLoadingMessage = new LabelControl();
            this.lblCopyright = new LabelControl();
            this.pictureLogo = new PictureEdit();
            this.pictureBusyAnimate = new PictureEdit();
            ((ISupportInitialize)(this.pgbApplication.Properties)).BeginInit();
            ((ISupportInitialize)(this.pictureLogo.Properties)).BeginInit();
            ((ISupportInitialize)(this.pictureBusyAnimate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pgbApplication
            // 
            this.pgbApplication.EditValue = 0;
            this.pgbApplication.Location = new System.Drawing.Point(23, 231);
            this.pgbApplication.Name = "pgbApplication";
            this.pgbApplication.Properties.AllowFocused = false;
            this.pgbApplication.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.pgbApplication.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pgbApplication.Size = new System.Drawing.Size(404, 18);
            this.pgbApplication.TabIndex = 5;
            // 
            // lblApplicationLoadingMessage
            // 
            this.lblApplicationLoadingMessage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblApplicationLoadingMessage.Location = new System.Drawing.Point(23, 286);
            this.lblApplicationLoadingMessage.Name = "lblApplicationLoadingMessage";
            this.lblApplicationLoadingMessage.Size = new System.Drawing.Size(115, 13);
            this.lblApplicationLoadingMessage.TabIndex = 6;
            this.lblApplicationLoadingMessage.Text = "Application is loading...";
            // 
            // lblCopyright
            // 
            this.lblCopyright.Location = new System.Drawing.Point(23, 206);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(50, 13);
            this.lblCopyright.TabIndex = 7;
            this.lblCopyright.Text = "labelControl3";
            // 
            // pictureLogo
            // 
            this.pictureLogo.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictureLogo.EditValue = global::DraraTix.Properties.Resources.SplashScreen_Default;
            this.pictureLogo.Location = new System.Drawing.Point(12, 12);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Properties.AllowFocused = false;
            this.pictureLogo.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
            this.pictureLogo.Properties.Appearance.Options.UseBackColor = true;
            this.pictureLogo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureLogo.Properties.ShowMenu = false;
            this.pictureLogo.Size = new System.Drawing.Size(426, 180);
            this.pictureLogo.TabIndex = 9;
            // 
            // pictureBusyAnimate
            // 
            this.pictureBusyAnimate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBusyAnimate.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictureBusyAnimate.EditValue = global::DraraTix.Properties.Resources.Powered_by_BririLix;
            this.pictureBusyAnimate.Location = new System.Drawing.Point(297, 266);
            this.pictureBusyAnimate.Name = "pictureBusyAnimate";
            this.pictureBusyAnimate.Properties.AllowFocused = false;
            this.pictureBusyAnimate.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
            this.pictureBusyAnimate.Properties.Appearance.Options.UseBackColor = true;
            this.pictureBusyAnimate.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureBusyAnimate.Properties.ShowMenu = false;
            this.pictureBusyAnimate.Size = new System.Drawing.Size(130, 42);
            this.pictureBusyAnimate.TabIndex = 8;
            // 
            // SplashScreen1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 320);
            this.Controls.Add(this.pictureLogo);
            this.Controls.Add(this.pictureBusyAnimate);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblApplicationLoadingMessage);
            this.Controls.Add(this.pgbApplication);
            this.Name = "SplashScreen1";
            this.Text = "BiosPlusBlackBox";
            this.Load += new System.EventHandler(this.StartupSplash_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pgbApplication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBusyAnimate.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // [Region] Windows Form Designer generated code
    }
}
