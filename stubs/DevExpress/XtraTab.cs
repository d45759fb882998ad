// Stand-in for the DevExpress WinForms suite (not served by NuGet): a tab control whose pages can
// be hidden, built on System.Windows.Forms.TabControl.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage page)
        {
            Page = page;
        }

        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;

        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                pageVisible = value;
                (Parent as XtraTabControl)?.ShowVisiblePages();
            }
        }
    }

    /// <summary>
    /// Only AddRange refreshes the shown tabs; Add, Remove and the other List members change the
    /// list alone, unlike DevExpress, whose page collection updates the control on each change.
    /// </summary>
    public class XtraTabPageCollection : List<XtraTabPage>
    {
        private readonly XtraTabControl owner;

        public XtraTabPageCollection(XtraTabControl owner)
        {
            this.owner = owner;
        }

        public new void AddRange(IEnumerable<XtraTabPage> pages)
        {
            base.AddRange(pages);
            owner.ShowVisiblePages();
        }
    }

    /// <summary>
    /// Shows the pages whose PageVisible is true, in the order they were added; SelectedTabPage
    /// may be set before the pages are added.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage selectedPage;
        private bool showingPages;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return selectedPage; }
            set
            {
                selectedPage = value;
                if (base.TabPages.Contains(value)) SelectedTab = value;
            }
        }

        internal void ShowVisiblePages()
        {
            XtraTabPage keep = selectedPage;
            showingPages = true;
            base.TabPages.Clear();
            base.TabPages.AddRange(TabPages.Where(page => page.PageVisible).ToArray());
            showingPages = false;
            SelectedTabPage = base.TabPages.Contains(keep) ? keep : (XtraTabPage)(base.TabPages.Count > 0 ? base.TabPages[0] : null);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var page = SelectedTab as XtraTabPage;
            if (showingPages || page == null || page == selectedPage) return;
            selectedPage = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(page));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
