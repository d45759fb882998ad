// Stand-in for the DevExpress WinForms suite (not served by NuGet): a wizard that shows one page at
// a time under its title and description, with Back, Next, Cancel, Finish and Help on a button bar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraWizard
{
    public enum Direction { Forward, Backward }

    public enum NavigationMode { Sequential, Stacked }

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        public BaseWizardPage PrevPage { get; }
        public BaseWizardPage Page { get; }
        public Direction Direction { get; }
    }

    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public class CustomizeCommandButtonsEventArgs : EventArgs
    {
        public CustomizeCommandButtonsEventArgs(WizardControl wizard)
        {
            Page = wizard.SelectedPage;
            PrevButton = wizard.PrevButton;
            NextButton = wizard.NextButton;
            CancelButton = wizard.CancelButton;
            FinishButton = wizard.FinishButton;
            HelpButton = wizard.HelpButton;
        }

        public BaseWizardPage Page { get; }
        public WizardButton PrevButton { get; }
        public WizardButton NextButton { get; }
        public WizardButton CancelButton { get; }
        public WizardButton FinishButton { get; }
        public WizardButton HelpButton { get; }
    }

    public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);

    /// <summary>A button on the wizard's button bar.</summary>
    public class WizardButton : SimpleButton
    {
        public WizardButton(WizardControl wizard)
        {
            Size = new Size(75, 23);
            wizard.Controls.Add(this);
            BringToFront();
        }

        public void SetText(string text)
        {
            Text = text;
        }
    }

    /// <summary>
    /// A page of the wizard. Visible says whether navigation stops at the page, not whether it is
    /// shown now; the Allow* settings enable the wizard's buttons while the page is shown.
    /// </summary>
    public class BaseWizardPage : Panel
    {
        private bool pageVisible = true;
        private bool allowBack = true;
        private bool allowNext = true;
        private bool allowCancel = true;
        private bool allowFinish = true;

        public event EventHandler PageInit;

        public new bool Visible
        {
            get { return pageVisible; }
            set { pageVisible = value; }
        }

        public bool AllowBack { get { return allowBack; } set { allowBack = value; Wizard?.UpdateButtons(); } }
        public bool AllowNext { get { return allowNext; } set { allowNext = value; Wizard?.UpdateButtons(); } }
        public bool AllowCancel { get { return allowCancel; } set { allowCancel = value; Wizard?.UpdateButtons(); } }
        public bool AllowFinish { get { return allowFinish; } set { allowFinish = value; Wizard?.UpdateButtons(); } }

        public string DescriptionText { get; set; } = string.Empty;

        internal WizardControl Wizard => Parent as WizardControl;

        internal virtual bool IsExterior => false;

        internal virtual string TopText => string.Empty;

        internal void RaisePageInit()
        {
            PageInit?.Invoke(this, EventArgs.Empty);
        }
    }

    public class WizardPage : BaseWizardPage
    {
    }

    public class WelcomeWizardPage : BaseWizardPage
    {
        public string IntroductionText { get; set; } = string.Empty;
        public string ProceedText { get; set; } = string.Empty;

        internal override bool IsExterior => true;

        internal override string TopText => IntroductionText;
    }

    public class CompletionWizardPage : BaseWizardPage
    {
        public string FinishText { get; set; } = string.Empty;
        public string ProceedText { get; set; } = string.Empty;

        internal override bool IsExterior => true;

        internal override string TopText => FinishText;
    }

    public class WizardAppearanceCollection
    {
        public AppearanceObject ExteriorPageTitle { get; } = new AppearanceObject();
    }

    public class WizardPageCollection : List<BaseWizardPage>
    {
    }

    /// <summary>
    /// Shows the selected page: an exterior page (welcome, completion) beside the image column with
    /// its title, top text and proceed text; an interior page under a header with its title and
    /// description. The first page is shown once the form has loaded.
    /// </summary>
    public class WizardControl : Control, ISupportInitialize
    {
        private const int ButtonBarHeight = 46;
        private BaseWizardPage selectedPage;
        private readonly Label titleLabel = new Label { AutoSize = false, Font = new Font(Control.DefaultFont.FontFamily, 12f, FontStyle.Bold) };
        private readonly Label descriptionLabel = new Label { AutoSize = false };
        private readonly Label topTextLabel = new Label { AutoSize = false };
        private readonly Label proceedLabel = new Label { AutoSize = false };
        private readonly Panel imagePanel = new Panel { BackColor = Color.SteelBlue };
        private readonly Panel headerPanel = new Panel { BackColor = Color.White };
        private Form form;

        public WizardControl()
        {
            headerPanel.Controls.Add(titleLabel);
            headerPanel.Controls.Add(descriptionLabel);
            Controls.Add(imagePanel);
            Controls.Add(headerPanel);
            Controls.Add(topTextLabel);
            Controls.Add(proceedLabel);
            PrevButton = NewButton(Direction.Backward);
            NextButton = NewButton(Direction.Forward);
            CancelButton = new WizardButton(this);
            CancelButton.Click += (sender, e) => Raise(CancelClick);
            FinishButton = new WizardButton(this);
            FinishButton.Click += (sender, e) => Raise(FinishClick);
            HelpButton = new WizardButton(this);
        }

        public event WizardPageChangedEventHandler SelectedPageChanged;
        public event CancelEventHandler CancelClick;
        public event CancelEventHandler FinishClick;
        public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;

        public WizardButton PrevButton { get; }
        public WizardButton NextButton { get; }
        public WizardButton CancelButton { get; }
        public WizardButton FinishButton { get; }
        public WizardButton HelpButton { get; }

        public WizardPageCollection Pages { get; } = new WizardPageCollection();
        public WizardAppearanceCollection Appearance { get; } = new WizardAppearanceCollection();
        /// <summary>
        /// Stored only: page texts are never parsed for HTML tags, unlike DevExpress, where this
        /// turns on HTML formatting.
        /// </summary>
        public bool AllowHtmlText { get; set; }
        public bool HelpVisible { get; set; }
        /// <summary>
        /// HeaderImage, Image and ImageLayout are only stored; the image column is a plain colored
        /// panel, unlike DevExpress, which draws these images.
        /// </summary>
        public Image HeaderImage { get; set; }
        public Image Image { get; set; }
        public ImageLayout ImageLayout { get; set; }
        public int ImageWidth { get; set; } = 163;
        public NavigationMode NavigationMode { get; set; }

        public string PreviousText { get { return PrevButton.Text; } set { PrevButton.Text = value; } }
        public string NextText { get { return NextButton.Text; } set { NextButton.Text = value; } }
        public string CancelText { get { return CancelButton.Text; } set { CancelButton.Text = value; } }
        public string FinishText { get { return FinishButton.Text; } set { FinishButton.Text = value; } }
        public string HelpText { get { return HelpButton.Text; } set { HelpButton.Text = value; } }

        public BaseWizardPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value == null || value == selectedPage) return;
                BaseWizardPage prevPage = selectedPage;
                Direction direction = Pages.IndexOf(value) < Pages.IndexOf(prevPage) ? Direction.Backward : Direction.Forward;
                selectedPage = value;
                value.RaisePageInit();
                ShowSelectedPage();
                SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(prevPage, value, direction));
                if (selectedPage == value) ShowSelectedPage();
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (form != null || FindForm() == null) return;
            form = FindForm();
            // The form's own Load handler is attached later, so the first page waits for Shown.
            form.Shown += (sender, args) => SelectedPage = Pages.FirstOrDefault(page => page.Visible);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ShowSelectedPage();
        }

        private WizardButton NewButton(Direction direction)
        {
            var button = new WizardButton(this);
            button.Click += (sender, e) => Navigate(direction);
            return button;
        }

        /// <summary>
        /// Back and Next both step to the nearest page in list order whose Visible is true;
        /// NavigationMode is never read, unlike DevExpress, where Stacked mode makes Back return to
        /// the page last shown before.
        /// </summary>
        private void Navigate(Direction direction)
        {
            int step = direction == Direction.Forward ? 1 : -1;
            for (int i = Pages.IndexOf(selectedPage) + step; i >= 0 && i < Pages.Count; i += step)
            {
                if (Pages[i].Visible)
                {
                    SelectedPage = Pages[i];
                    return;
                }
            }
        }

        private void Raise(CancelEventHandler handler)
        {
            handler?.Invoke(this, new CancelEventArgs());
        }

        private void ShowSelectedPage()
        {
            if (selectedPage == null || IsDisposed) return;
            bool exterior = selectedPage.IsExterior;
            int left = exterior ? ImageWidth + 12 : 16;
            int top = exterior ? 50 : 76;
            int bottom = Height - ButtonBarHeight;
            imagePanel.Visible = exterior;
            imagePanel.Bounds = new Rectangle(0, 0, ImageWidth, bottom);
            headerPanel.Bounds = exterior ? new Rectangle(left, 0, Width - left, top) : new Rectangle(0, 0, Width, 64);
            titleLabel.Bounds = new Rectangle(exterior ? 0 : 12, 10, headerPanel.Width - 12, 24);
            titleLabel.Text = selectedPage.Text;
            descriptionLabel.Bounds = new Rectangle(24, 36, headerPanel.Width - 30, 26);
            descriptionLabel.Text = exterior ? string.Empty : selectedPage.DescriptionText;
            topTextLabel.Visible = exterior;
            topTextLabel.Bounds = new Rectangle(left, top, Width - left - 8, 44);
            topTextLabel.Text = selectedPage.TopText;
            proceedLabel.Visible = exterior;
            proceedLabel.Bounds = new Rectangle(left, bottom - 24, Width - left - 8, 20);
            proceedLabel.Text = (selectedPage as WelcomeWizardPage)?.ProceedText ?? (selectedPage as CompletionWizardPage)?.ProceedText;
            foreach (BaseWizardPage page in Pages)
            {
                ((Panel)page).Visible = page == selectedPage;
            }
            selectedPage.Bounds = exterior
                ? new Rectangle(left, top + 46, Width - left - 8, bottom - top - 72)
                : new Rectangle(left, top, Width - 2 * left, bottom - top - 8);
            selectedPage.BringToFront();
            UpdateButtons();
        }

        /// <summary>
        /// Lays the buttons out, lets CustomizeCommandButtons change them, then enables them from
        /// the shown page's Allow* settings.
        /// </summary>
        internal void UpdateButtons()
        {
            if (selectedPage == null || IsDisposed) return;
            int y = Height - ButtonBarHeight + 12;
            int index = Pages.Where(page => page.Visible).ToList().IndexOf(selectedPage);
            bool last = selectedPage == Pages.LastOrDefault(page => page.Visible);
            WizardButton[] bar = { HelpButton, PrevButton, NextButton, FinishButton, CancelButton };
            for (int i = 0; i < bar.Length; i++)
            {
                bar[i].Location = new Point(Width - (bar.Length - i) * 80 - 8, y);
            }
            HelpButton.Visible = HelpVisible;
            PrevButton.Visible = index > 0;
            NextButton.Visible = !last;
            FinishButton.Visible = last;
            CancelButton.Visible = true;
            CustomizeCommandButtons?.Invoke(this, new CustomizeCommandButtonsEventArgs(this));
            PrevButton.Enabled = selectedPage.AllowBack;
            NextButton.Enabled = selectedPage.AllowNext;
            CancelButton.Enabled = selectedPage.AllowCancel;
            FinishButton.Enabled = selectedPage.AllowFinish;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
