// Stand-in for the DevExpress WinForms suite (not served by NuGet): the editors this program uses,
// each a System.Windows.Forms control with the DevExpress members the files set.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, HotFlat }

    public enum ProgressViewStyle { Broken, Solid }
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraForm : Form
    {
        private bool closed;

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            closed = true;
            base.OnFormClosed(e);
        }

        /// <summary>As on Windows, a form closed while it loads is not shown (Mono raises Shown anyway).</summary>
        protected override void OnShown(EventArgs e)
        {
            if (!closed && !IsDisposed)
                base.OnShown(e);
        }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // A plain system message box, unlike the skinned DevExpress dialog.
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>The Properties object of an editor; the settings that change the control reach it.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        private readonly Control owner;

        public RepositoryItem(Control owner)
        {
            this.owner = owner;
            Appearance = new AppearanceObject(owner);
        }

        public AppearanceObject Appearance { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public bool AllowFocused { get; set; }
        public bool ShowMenu { get; set; }
        public bool ShowTitle { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public ProgressViewStyle ProgressViewStyle { get; set; }

        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        public int Maximum
        {
            get { return ((ProgressBar)owner).Maximum; }
            set { ((ProgressBar)owner).Maximum = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance = new AppearanceObject(this);
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; }
        public bool AllowHtmlString { get; set; }
        public new BorderStyles BorderStyle { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; }
            set { AutoSize = value != LabelAutoSizeMode.None; }
        }
    }

    public class MemoEdit : TextBox
    {
        public MemoEdit()
        {
            Multiline = true;
            // Every memo is read-only with both scroll bars and no word wrap, unlike DevExpress,
            // where a memo is editable and wraps by default.
            ReadOnly = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
            Properties = new RepositoryItem(this);
        }

        public RepositoryItem Properties { get; }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItem(this);
        }

        public RepositoryItem Properties { get; }
        public DefaultBoolean AllowHtmlTextInToolTip { get; set; }

        public object EditValue
        {
            get { return Checked; }
            // A null or non-bool value throws here, unlike DevExpress, where EditValue accepts any
            // object.
            set { Checked = (bool)value; }
        }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new RepositoryItem(this);
        }

        public RepositoryItem Properties { get; }
        public bool ShowProgressInTaskBar { get; set; }

        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public new void Increment(int value)
        {
            Position = Position + value;
        }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            Properties = new RepositoryItem(this);
        }

        public RepositoryItem Properties { get; }
        public object EditValue { get; set; }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
            Properties = new RepositoryItem(this);
        }

        public RepositoryItem Properties { get; }

        public object EditValue
        {
            get { return Image; }
            set { Image = value as Image; }
        }
    }
}
