// Stand-in for the Nevron UI suite: commands and command bars, shown as a real MenuStrip / ToolStrip / ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    public class NCommandProperties
    {
        internal NCommand Owner;
        string text, tooltip;
        int imageIndex = -1;
        ImageList imageList;
        bool visible = true;

        public string Text { get => text; set { text = value; Owner?.Refresh(); } }
        public string TooltipText { get => tooltip; set { tooltip = value; Owner?.Refresh(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; Owner?.Refresh(); } }
        public ImageList ImageList { get => imageList; set { imageList = value; Owner?.Refresh(); } }
        public bool Visible { get => visible; set { visible = value; Owner?.Refresh(); } }
        /// <summary>
        /// BeginGroup is the only one of these seven that the stub reads: it puts a separator
        /// before the item. Style, ShowArrowStyle, Selectable's menu form and the three tooltip
        /// flags are stored but have no effect on menus here, whereas Nevron uses them when it
        /// draws the command.
        /// </summary>
        public bool BeginGroup { get; set; }
        public bool Selectable { get; set; } = true;
        public ShowArrowStyle ShowArrowStyle { get; set; }
        public CommandStyle Style { get; set; }
        public bool TooltipHeading { get; set; }
        public bool TooltipImage { get; set; }
        public bool TooltipShortcut { get; set; }
    }

    public class NCommandCollection : Collection<NCommand>
    {
        readonly Action<NCommand> added;

        internal NCommandCollection(Action<NCommand> added) { this.added = added; }

        public void AddRange(NCommand[] commands)
        {
            foreach (NCommand c in commands)
                Add(c);
        }

        protected override void InsertItem(int index, NCommand item)
        {
            base.InsertItem(index, item);
            added(item);
        }
    }

    /// <summary>
    /// This stub builds real WinForms ToolStrip items for each command. It keeps every item it made
    /// so that later changes to Text, Enabled, Checked or the image reach each copy. Nevron command
    /// bars draw their commands themselves rather than through ToolStrip items.
    /// </summary>
    public class NCommand
    {
        readonly List<ToolStripItem> items = new List<ToolStripItem>();
        bool isChecked, enabled = true;

        public NCommand() : this(new NCommandProperties()) { }

        public NCommand(NCommandProperties p)
        {
            Properties = p;
            p.Owner = this;
            Commands = new NCommandCollection(c =>
            {
                foreach (ToolStripDropDownItem d in items.OfType<ToolStripDropDownItem>().ToList())
                    Append(d.DropDownItems, c, false, d.Tag as ImageList);
            });
        }

        public NCommandProperties Properties { get; }
        public NCommandCollection Commands { get; }
        public bool Checked { get => isChecked; set { isChecked = value; Refresh(); } }
        public bool Enabled { get => enabled; set { enabled = value; Refresh(); } }
        public event CommandEventHandler Click;

        internal void OnClick() => Click?.Invoke(this, new CommandEventArgs());

        internal static void Append(ToolStripItemCollection to, NCommand c, bool bar, ImageList il)
        {
            if (c.Properties.BeginGroup && to.Count > 0)
                to.Add(c.Track(new ToolStripSeparator(), il, false));
            to.Add(c.CreateItem(bar, il));
        }

        internal virtual ToolStripItem CreateItem(bool bar, ImageList il)
        {
            ToolStripItem item = bar && !Properties.Selectable ? new ToolStripLabel()
                : bar && Commands.Count == 0 ? new ToolStripButton()
                : bar ? new ToolStripDropDownButton() : (ToolStripItem)new ToolStripMenuItem();
            if (item is ToolStripDropDownItem d)
                foreach (NCommand c in Commands)
                    Append(d.DropDownItems, c, false, il);
            return Track(item, il, true);
        }

        protected ToolStripItem Track(ToolStripItem item, ImageList il, bool click)
        {
            item.Tag = il;
            if (click)
                item.Click += (s, e) => { if (Commands.Count == 0) OnClick(); };
            items.Add(item);
            Refresh(item);
            return item;
        }

        internal void Refresh()
        {
            foreach (ToolStripItem item in items)
                Refresh(item);
        }

        void Refresh(ToolStripItem item)
        {
            item.Available = Properties.Visible;
            if (item is ToolStripSeparator)
                return;
            if (!(item is ToolStripControlHost))
                item.Text = Properties.Text;
            item.ToolTipText = Properties.TooltipText;
            item.Enabled = enabled;
            ImageList il = Properties.ImageList ?? item.Tag as ImageList;
            if (il != null && Properties.ImageIndex >= 0 && Properties.ImageIndex < il.Images.Count)
                item.Image = il.Images[Properties.ImageIndex];
            if (item is ToolStripMenuItem m)
                m.Checked = isChecked;
            else if (item is ToolStripButton b)
                b.Checked = isChecked;
        }
    }

    public class NComboBoxCommand : NCommand
    {
        readonly NComboBox combo = new NComboBox();

        public NComboBoxCommand()
        {
            combo.SelectionChangeCommitted += (s, e) => OnClick();
        }

        public Control HostedControl => combo;
        public NListBoxItemCollection Items => combo.Items;
        public NListProperties ListProperties => combo.ListProperties;
        public string ControlText { get => combo.Text; set => combo.Text = value; }
        public int PrefferedWidth { get => combo.Width; set => combo.Width = value; }

        internal override ToolStripItem CreateItem(bool bar, ImageList il) => Track(new ToolStripControlHost(combo), il, false);
    }

    public class NToolbarCollection : List<ToolStrip> { }

    public class NCommandBarsManager : Component, ISupportInitialize
    {
        bool initializing;

        public NCommandBarsManager(IContainer c) { c.Add(this); }

        public ImageList ImageList { get; set; }
        public Control ParentControl { get; set; }
        public NToolbarCollection Toolbars { get; } = new NToolbarCollection();

        void ISupportInitialize.BeginInit() => initializing = true;

        void ISupportInitialize.EndInit()
        {
            if (!initializing)
                return;
            initializing = false;
            for (int i = Toolbars.Count - 1; i >= 0; i--)
            {
                if (Toolbars[i] is NMenuBar m)
                    m.Build(ImageList);
                else
                    ((NDockingToolbar)Toolbars[i]).Build(ImageList);
                ParentControl.Controls.Add(Toolbars[i]);
            }
        }
    }

    public class NMenuBar : MenuStrip
    {
        bool built;

        public NMenuBar()
        {
            Commands = new NCommandCollection(c => { if (built) NCommand.Append(Items, c, false, ImageList); });
        }

        public NCommandCollection Commands { get; }
        public NPalette Palette { get; } = new NPalette();
        /// <summary>
        /// AutoDropDownDelay, BackgroundType, DefaultCommandStyle, DefaultLocation,
        /// HasPendantCommand and the row indexes are only stored in this stub. Unlike Nevron, they
        /// do not place the bar or change how it looks.
        /// </summary>
        public bool AutoDropDownDelay { get; set; }
        public BackgroundType BackgroundType { get; set; }
        public CommandStyle DefaultCommandStyle { get; set; }
        public Point DefaultLocation { get; set; }
        public bool HasPendantCommand { get; set; }
        public int PrefferedRowIndex { get; set; }
        public int RowIndex { get; set; }
        public bool ShowTooltips { get => ShowItemToolTips; set => ShowItemToolTips = value; }

        internal void Build(ImageList il)
        {
            built = true;
            ImageList = ImageList ?? il;
            foreach (NCommand c in Commands)
                NCommand.Append(Items, c, false, ImageList);
        }
    }

    public class NDockingToolbar : ToolStrip
    {
        bool built;

        public NDockingToolbar()
        {
            Commands = new NCommandCollection(c => { if (built) NCommand.Append(Items, c, true, ImageList); });
        }

        public NCommandCollection Commands { get; }
        public NPalette Palette { get; } = new NPalette();
        public Point DefaultLocation { get; set; }
        public int PrefferedRowIndex { get; set; }
        public int RowIndex { get; set; }

        internal void Build(ImageList il)
        {
            built = true;
            ImageList = ImageList ?? il;
            foreach (NCommand c in Commands)
                NCommand.Append(Items, c, true, ImageList);
        }
    }

    public class NContextMenu : ContextMenuStrip
    {
        bool built;

        public NContextMenu()
        {
            Commands = new NCommandCollection(c => { if (built) NCommand.Append(Items, c, false, null); });
        }

        public NCommandCollection Commands { get; }
        public NMenuOptions MenuOptions { get; } = new NMenuOptions();

        public new void Show(Control c, Point screenPoint)
        {
            if (!built)
            {
                built = true;
                foreach (NCommand k in Commands)
                    NCommand.Append(Items, k, false, null);
            }
            base.Show(c, c.PointToClient(screenPoint));
        }
    }
}
