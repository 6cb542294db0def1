// Stand-in for the Nevron UI suite: document manager (a TabControl) and docking zones/panels (panels, tabs and splitters).
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;

namespace Nevron.UI.WinForm.Controls
{
    public class NUIDocument : TabPage
    {
        public NUIDocument(string text, int imageIndex, Control client) : base(text)
        {
            ImageIndex = imageIndex;
            Client = client;
            client.Dock = DockStyle.Fill;
            Controls.Add(client);
        }

        public Control Client { get; }
    }

    public class NDocumentManager : TabControl
    {
        NUIDocument activated;
        bool adding;

        public event DocumentEventHandler ActiveDocumentChanged;
        public event DocumentEventHandler DocumentActivated;
        public event DocumentEventHandler DocumentInserted;
        public event DocumentCancelEventHandler DocumentClosing;

        public NUIDocument[] Documents => TabPages.OfType<NUIDocument>().ToArray();
        public Control DocumentViewHost => this;

        public NUIDocument ActiveDocument
        {
            get => SelectedTab as NUIDocument;
            set { SelectedTab = value; Activate(); }
        }

        public void AddDocument(NUIDocument d)
        {
            adding = true;
            TabPages.Add(d);
            adding = false;
            DocumentInserted?.Invoke(this, new DocumentEventArgs(d));
            ActiveDocument = d;
        }

        public void RemoveDocument(NUIDocument d)
        {
            DocumentCancelEventArgs e = new DocumentCancelEventArgs(d);
            DocumentClosing?.Invoke(this, e);
            if (e.Cancel)
                return;
            TabPages.Remove(d);
            d.Dispose();
            Activate();
        }

        public NUIDocument GetDocumentByText(string t) => Documents.FirstOrDefault(d => d.Text == t);

        void Activate()
        {
            NUIDocument d = ActiveDocument;
            if (d == null || d == activated)
                return;
            activated = d;
            ActiveDocumentChanged?.Invoke(this, new DocumentEventArgs(d));
            DocumentActivated?.Invoke(this, new DocumentEventArgs(d));
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!adding)
                Activate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Middle)
                return;
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(e.Location) && TabPages[i] is NUIDocument d)
                {
                    RemoveDocument(d);
                    break;
                }
        }
    }
}

namespace Nevron.UI.WinForm.Docking
{
    /// <summary>
    /// Docking is imitated with nested panels, tab controls and splitters. There is no floating,
    /// auto-hide or drag-to-dock in this stub, so GroupBorderStyle, UndockToleranceSize and the
    /// panel permissions have no effect.
    /// </summary>
    public class NDockManager : Component, ISupportInitialize
    {
        Form form;
        bool initializing;

        public NDockManager(IContainer c)
        {
            c.Add(this);
            DocumentStyle = new NDocumentStyle(DocumentManager);
        }

        public NDocumentManager DocumentManager { get; } = new NDocumentManager();
        public NDocumentStyle DocumentStyle { get; }
        public NRootContainer RootContainer { get; } = new NRootContainer();
        public NPalette Palette { get; } = new NPalette();
        public BorderStyle3D GroupBorderStyle { get; set; }
        public int RootContainerZIndex { get; set; }
        public int UndockToleranceSize { get; set; }

        public Form Form
        {
            get => form;
            set
            {
                form = value;
                RootContainer.RootZone.Dock = DockStyle.Fill;
                form.Controls.Add(RootContainer.RootZone);
            }
        }

        void ISupportInitialize.BeginInit() => initializing = true;

        void ISupportInitialize.EndInit()
        {
            if (initializing && form != null)
                form.Controls.SetChildIndex(RootContainer.RootZone, RootContainerZIndex);
            initializing = false;
        }
    }

    public class NDocumentStyle
    {
        readonly TabControl tabs;

        internal NDocumentStyle(TabControl tabs) { this.tabs = tabs; }

        public TabAlign TabAlign { get => (TabAlign)tabs.Alignment; set => tabs.Alignment = (TabAlignment)value; }
        public DocumentStripButtons StripButtons { get; set; }
    }

    public class NRootContainer
    {
        public NDockZone RootZone { get; } = new NDockZone();
    }

    public class NDockZone : Panel
    {
        readonly List<Control> children = new List<Control>();
        Orientation orientation;

        public int Index { get; set; }
        public Orientation Orientation { get => orientation; set { orientation = value; Arrange(); } }

        public void AddChild(Control c)
        {
            children.Add(c);
            Arrange();
        }

        bool HoldsDocuments(Control c) => c is NDocumentManager || c is NDockZone z && z.children.Exists(z.HoldsDocuments);

        void Arrange()
        {
            if (children.Count == 0)
                return;
            int fill = children.FindIndex(HoldsDocuments);
            if (fill < 0)
                fill = children.Count - 1;
            bool h = orientation == Orientation.Horizontal;
            List<Control> order = new List<Control>();
            foreach (int i in Enumerable.Range(0, fill).Concat(Enumerable.Range(fill + 1, children.Count - fill - 1).Reverse()))
            {
                DockStyle dock = i < fill ? (h ? DockStyle.Left : DockStyle.Top) : (h ? DockStyle.Right : DockStyle.Bottom);
                children[i].Dock = dock;
                order.Add(children[i]);
                order.Add(new Splitter { Dock = dock });
            }
            children[fill].Dock = DockStyle.Fill;
            order.Add(children[fill]);
            order.Reverse();
            SuspendLayout();
            Controls.Clear();
            Controls.AddRange(order.ToArray());
            ResumeLayout();
            (Parent as NDockZone)?.Arrange();
        }
    }

    public class NDockingPanelHost : TabControl
    {
        public int Index { get; set; }
        public Orientation Orientation { get; set; }

        public void AddChild(NDockingPanel p)
        {
            TabPages.Add(p);
        }
    }

    public class NDockingPanel : TabPage
    {
        public NDockingPanel() { SizeInfo = new NSizeInfo(this); }

        public string Key { get; set; }
        public NPermissions Permissions { get; } = new NPermissions();
        public NSizeInfo SizeInfo { get; }
    }

    public class NSizeInfo
    {
        readonly Control panel;
        Size size;

        internal NSizeInfo(Control panel) { this.panel = panel; }

        public Size PrefferedSize
        {
            get => size;
            set
            {
                size = value;
                if (panel.Parent != null)
                    panel.Parent.Size = value;
            }
        }
    }

    public class NPermissions
    {
        /// <summary>
        /// These flags are stored only; nothing in the stub checks them before a panel is hidden or
        /// moved.
        /// </summary>
        public bool AllowAutoHide { get; set; } = true;
        public bool AllowHide { get; set; } = true;
        public bool AllowFloat { get; set; } = true;
        public bool Editable { get; set; } = true;
    }

    public class NDockingFrameworkState
    {
        readonly NDockManager manager;

        public NDockingFrameworkState(NDockManager m) { manager = m; }

        public Nevron.Serialization.PersistencyFormat Format { get; set; }
        public bool PersistDocuments { get; set; }
        public bool PersistStyles { get; set; }

        static IEnumerable<NDockingPanelHost> Hosts(Control c)
        {
            foreach (Control k in c.Controls)
            {
                if (k is NDockingPanelHost h)
                    yield return h;
                else if (k is NDockZone)
                    foreach (NDockingPanelHost x in Hosts(k))
                        yield return x;
            }
        }

        /// <summary>
        /// Format, PersistDocuments and PersistStyles are ignored here. Each docking panel host
        /// becomes one text line of name, width, height and selected tab joined by semicolons, for
        /// example "tools;200;300;1". This is unlike the real state object, which writes in the
        /// chosen persistency format.
        /// </summary>
        public void Save(string f)
        {
            File.WriteAllLines(f, Hosts(manager.RootContainer.RootZone).Select(h => string.Join(";", h.Name, h.Width, h.Height, h.SelectedIndex)));
        }

        /// <summary>
        /// Lines whose first field matches no host name are skipped, and a host that appears on
        /// several lines takes its last line's values. A line with fewer than four fields, or a
        /// non-numeric size or index, makes the load throw partway through.
        /// </summary>
        public void Load(string f)
        {
            List<NDockingPanelHost> hosts = Hosts(manager.RootContainer.RootZone).ToList();
            foreach (string line in File.ReadAllLines(f))
            {
                string[] p = line.Split(';');
                NDockingPanelHost h = hosts.Find(x => x.Name == p[0]);
                if (h == null)
                    continue;
                h.Size = new Size(int.Parse(p[1]), int.Parse(p[2]));
                h.SelectedIndex = int.Parse(p[3]);
            }
        }
    }
}
