// Stand-in for the DevExpress WinForms suite (not served by NuGet): tree list, rich edit, wait panel
// and splash screen, each on System.Windows.Forms with only the members this program uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public int MinWidth { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
    }
}

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; }
    }

    public class TreeListOptionsView
    {
        private readonly TreeView owner;

        public TreeListOptionsView(TreeView owner)
        {
            this.owner = owner;
        }

        public bool ShowCheckBoxes { get { return owner.CheckBoxes; } set { owner.CheckBoxes = value; } }
        public bool ShowColumns { get; set; }
        public bool ShowIndicator { get; set; }
    }

    /// <summary>A tree of nodes appended in order; a node's parent is given by its index.</summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        private readonly List<TreeNode> appended = new List<TreeNode>();

        public TreeList()
        {
            OptionsView = new TreeListOptionsView(this);
        }

        public List<TreeListColumn> Columns { get; } = new List<TreeListColumn>();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; }
        public object DataSource { get; set; }

        public void BeginUnboundLoad()
        {
            BeginUpdate();
        }

        public void EndUnboundLoad()
        {
            EndUpdate();
            // Every node is expanded once loading ends, which DevExpress does not do: its nodes
            // stay collapsed until expanded.
            ExpandAll();
        }

        public TreeNode AppendNode(object[] values, int parentNodeId, CheckState checkState)
        {
            // Only values[0] becomes the node's text; the other values are dropped, unlike
            // DevExpress, which keeps one value per column.
            var node = new TreeNode(Convert.ToString(values[0])) { Checked = checkState == CheckState.Checked };
            (parentNodeId < 0 ? Nodes : appended[parentNodeId].Nodes).Add(node);
            appended.Add(node);
            return node;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { Simple, Draft, PrintLayout }

    public enum RichEditRulerVisibility { Auto, Visible, Hidden }

    public class RichEditRulerOptions
    {
        public RichEditRulerVisibility Visibility { get; set; }
    }

    public class RichEditControlOptions
    {
        public RichEditRulerOptions HorizontalRuler { get; } = new RichEditRulerOptions();
        public RichEditRulerOptions VerticalRuler { get; } = new RichEditRulerOptions();
    }

    public class RichEditControl : RichTextBox
    {
        public RichEditControl()
        {
            // Read-only from the start, unlike DevExpress, whose rich edit control is editable by
            // default.
            ReadOnly = true;
        }

        public RichEditViewType ActiveViewType { get; set; }
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();

        /// <summary>Shows an RTF file as formatted text and any other file as plain text.</summary>
        public void LoadDocument(string path)
        {
            string content = File.ReadAllText(path);
            if (content.StartsWith(@"{\rtf", StringComparison.Ordinal))
                Rtf = content;
            else
                Text = content;
        }
    }
}

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : ProgressBar
    {
        public ProgressPanel()
        {
            Style = ProgressBarStyle.Marquee;
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }
        public int BarAnimationElementThickness { get; set; }
        public int LineAnimationElementHeight { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public WaitingAnimatorType WaitAnimationType { get; set; }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreen : XtraForm
    {
        public virtual void ProcessCommand(Enum cmd, object arg)
        {
        }
    }

    /// <summary>
    /// Shows one splash screen at a time on the calling thread without blocking it; commands sent
    /// through Default reach the shown splash and are painted at once.
    /// </summary>
    public class SplashScreenManager : Component
    {
        private static SplashScreen splash;

        /// <summary>
        /// All four arguments are ignored, unlike DevExpress, which uses them for the owner form,
        /// the splash type and fading.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
        }

        private SplashScreenManager()
        {
        }

        public static SplashScreenManager Default { get; } = new SplashScreenManager();

        public int ClosingDelay { get; set; }

        public static void ShowForm(Type splashFormType)
        {
            CloseForm();
            splash = (SplashScreen)Activator.CreateInstance(splashFormType);
            splash.FormBorderStyle = FormBorderStyle.None;
            splash.StartPosition = FormStartPosition.CenterScreen;
            splash.ShowInTaskbar = false;
            splash.TopMost = true;
            splash.Show();
            // DoEvents lets the splash paint before control returns; DevExpress runs its splash on
            // a separate thread.
            Application.DoEvents();
        }

        public static void CloseForm()
        {
            splash?.Close();
            splash = null;
        }

        public void SendCommand(Enum cmd, object arg)
        {
            if (splash == null) return;
            splash.ProcessCommand(cmd, arg);
            splash.Refresh();
        }
    }
}
