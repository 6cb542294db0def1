// Stand-in for the Nevron UI suite: thin subclasses of the real WinForms controls, range slider and popup notification.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nevron.GraphicsCore;
using Nevron.UI;

namespace Nevron.UI.WinForm.Controls
{
    public class NForm : Form
    {
        /// <summary>
        /// The palette is kept but never applied to any control in these stubs, while Nevron takes
        /// its controls' colours from it.
        /// </summary>
        public NPalette Palette { get; set; } = new NPalette();

        public bool Sizable
        {
            get => FormBorderStyle == FormBorderStyle.Sizable;
            set => FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
        }
    }

    public class NButton : Button
    {
        public NButton() { Border = new NBorder(this); }
        public NPalette Palette { get; } = new NPalette();
        public NBorder Border { get; }
    }

    public class NBorder
    {
        readonly ButtonBase owner;

        internal NBorder(ButtonBase owner) { this.owner = owner; }

        public Color BaseColor { get; set; }
        public BorderStyle3D Style { get; set; }

        public void Update()
        {
            owner.FlatStyle = FlatStyle.Flat;
            owner.FlatAppearance.BorderColor = BaseColor;
            owner.FlatAppearance.BorderSize = Style == BorderStyle3D.Flat ? 1 : 2;
        }
    }

    public class NTextBox : TextBox
    {
        public NPalette Palette { get; } = new NPalette();
    }

    public class NCheckBox : CheckBox
    {
        public NPalette Palette { get; } = new NPalette();
        public NCheckBoxButtonProperties ButtonProperties { get; } = new NCheckBoxButtonProperties();
    }

    public class NNumericUpDown : NumericUpDown
    {
        public NPalette Palette { get; } = new NPalette();
    }

    public class NRichTextBox : RichTextBox { }

    public class NListBoxItem
    {
        /// <summary>
        /// Only the text and image index are kept in this stub; the other three arguments are
        /// dropped.
        /// </summary>
        public NListBoxItem(string text, int imageIndex, bool b, int i, Size size) { Text = text; ImageIndex = imageIndex; }
        public string Text { get; set; }
        public int ImageIndex { get; set; }
        public object Tag { get; set; }
        public override string ToString() => Text;
    }

    public class NListBoxItemCollection
    {
        readonly ComboBox.ObjectCollection items;

        internal NListBoxItemCollection(ComboBox.ObjectCollection items) { this.items = items; }

        public int Count => items.Count;
        public NListBoxItem this[int i] => (NListBoxItem)items[i];
        public int Add(object o) => items.Add(o as NListBoxItem ?? new NListBoxItem(Convert.ToString(o), -1, false, 0, Size.Empty));
        public void Clear() => items.Clear();

        public void AddRange(object[] list)
        {
            foreach (object o in list)
                Add(o);
        }
    }

    public class NComboBox : ComboBox
    {
        public NComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items = new NListBoxItemCollection(base.Items);
        }

        public new NListBoxItemCollection Items { get; }
        public NListProperties ListProperties { get; } = new NListProperties();
        public NPalette Palette { get; } = new NPalette();

        public new int SelectedIndex
        {
            get => base.SelectedIndex;
            // An index outside -1 to Count-1 is silently ignored here, whereas the WinForms
            // ComboBox setter this wraps throws ArgumentOutOfRangeException.
            set { if (value >= -1 && value < base.Items.Count) base.SelectedIndex = value; }
        }
    }

    public class NUIPanel : Panel
    {
        public NFillInfo FillInfo { get; } = new NFillInfo();
        public NPalette Palette { get; } = new NPalette();
    }

    public class NGrouper : GroupBox, ISupportInitialize
    {
        public NContentItem HeaderItem { get; } = new NContentItem();
        public NContentItem FooterItem { get; } = new NContentItem();
        public NPalette Palette { get; } = new NPalette();
        void ISupportInitialize.BeginInit() => SuspendLayout();
        void ISupportInitialize.EndInit() => ResumeLayout();
    }

    public class NExpander : Panel, ISupportInitialize
    {
        const int HeaderHeight = 22;
        ExpanderState state;
        int expandedHeight;

        public NExpander() { SetStyle(ControlStyles.ResizeRedraw, true); }

        public NPalette Palette { get; } = new NPalette();

        public ExpanderState State
        {
            get => state;
            set
            {
                if (value == state)
                    return;
                if (value == ExpanderState.Collapsed)
                    expandedHeight = Height;
                state = value;
                Height = value == ExpanderState.Collapsed ? HeaderHeight : expandedHeight;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Width - 1, HeaderHeight - 1);
            e.Graphics.FillRectangle(SystemBrushes.Control, r);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            TextRenderer.DrawText(e.Graphics, (state == ExpanderState.Collapsed ? "+ " : "- ") + Text, Font, r, ForeColor, TextFormatFlags.VerticalCenter);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < HeaderHeight)
                State = state == ExpanderState.Collapsed ? ExpanderState.Expanded : ExpanderState.Collapsed;
        }

        void ISupportInitialize.BeginInit() => SuspendLayout();
        void ISupportInitialize.EndInit() => ResumeLayout();
    }

    public class NProgressBar : ProgressBar
    {
        public NProgressBar() { Properties = new NProgressBarProperties(this); }
        public NProgressBarProperties Properties { get; }
    }

    public class NProgressBarProperties
    {
        readonly ProgressBar bar;

        internal NProgressBarProperties(ProgressBar bar) { this.bar = bar; }

        /// <summary>
        /// A negative maximum becomes 0 here, where WinForms ProgressBar.Maximum throws.
        /// </summary>
        public int Maximum { get => bar.Maximum; set => bar.Maximum = Math.Max(0, value); }
        /// <summary>
        /// The value is clamped into Minimum..Maximum, for example 150 with Maximum 100 gives 100.
        /// WinForms ProgressBar.Value would throw ArgumentOutOfRangeException instead.
        /// </summary>
        public int Value { get => bar.Value; set => bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value)); }
    }

    public class NRichTextLabel : Label, ISupportInitialize
    {
        public NFillInfo FillInfo { get; } = new NFillInfo();
        public NContentItem Item { get; } = new NContentItem();
        public NShadowInfo ShadowInfo { get; } = new NShadowInfo();
        public NStrokeInfo StrokeInfo { get; } = new NStrokeInfo();
        public bool SizeToContent { get => AutoSize; set => AutoSize = value; }
        void ISupportInitialize.BeginInit() => SuspendLayout();
        void ISupportInitialize.EndInit() => ResumeLayout();
    }

    public class NStatusBar : StatusBar { }

    public class NStatusBarPanel : StatusBarPanel
    {
        public new BorderStyle3D BorderStyle
        {
            get => base.BorderStyle == StatusBarPanelBorderStyle.Raised ? BorderStyle3D.Raised : BorderStyle3D.Flat;
            set => base.BorderStyle = value == BorderStyle3D.Raised ? StatusBarPanelBorderStyle.Raised : StatusBarPanelBorderStyle.None;
        }
    }

    /// <summary>
    /// In this stub the calculator is an empty panel with no keys or display, and ShowDisplay has
    /// no effect.
    /// </summary>
    public class NCalculator : Panel, ISupportInitialize
    {
        public bool ShowDisplay { get; set; }
        void ISupportInitialize.BeginInit() => SuspendLayout();
        void ISupportInitialize.EndInit() => ResumeLayout();
    }

    /// <summary>
    /// Calculator, Label and Popup are created but never added to or shown from this control in the
    /// stub, so it shows nothing when dropped down.
    /// </summary>
    public class NCalculatorDropDown : Control
    {
        public NCalculator Calculator { get; } = new NCalculator();
        public NContentItem Label { get; } = new NContentItem();
        public NPopupHost Popup { get; } = new NPopupHost();
    }

    public class NHRangeSlider : Control
    {
        NRange1DD range;
        int drag = -1;
        double grab;

        public NHRangeSlider() { SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true); }

        public NPalette Palette { get; } = new NPalette();
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
        public double SmallChange { get; set; } = 1;
        public double LargeChange { get; set; } = 10;
        public double Value { get; set; }
        public NRange1DD Range { get => range; set { range = value; Invalidate(); } }
        public event RangeSliderEventHandler ValueChanged;
        public event RangeSliderEventHandler RangeChanged;

        int ToX(double v) => (int)((v - Minimum) * (Width - 1) / Math.Max(1e-9, Maximum - Minimum));
        double ToValue(int x) => Minimum + Math.Max(0, Math.Min(Width - 1, x)) * (Maximum - Minimum) / Math.Max(1, Width - 1);

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.ControlLight);
            if (range != null)
            {
                int b = ToX(range.Begin);
                e.Graphics.FillRectangle(SystemBrushes.Highlight, b, 2, Math.Max(4, ToX(range.End) - b), Height - 4);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (range == null)
                return;
            int b = ToX(range.Begin), n = ToX(range.End);
            drag = Math.Abs(e.X - b) <= 4 ? 0 : Math.Abs(e.X - n) <= 4 ? 1 : e.X > b && e.X < n ? 2 : -1;
            grab = ToValue(e.X) - range.Begin;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (drag < 0)
                return;
            double v = ToValue(e.X), b = range.Begin, n = range.End, w = n - b;
            if (drag == 0)
                b = Math.Min(v, n - SmallChange);
            else if (drag == 1)
                n = Math.Max(v, b + SmallChange);
            else
            {
                b = Math.Max(Minimum, Math.Min(Maximum - w, v - grab));
                n = b + w;
                Value = b;
            }
            Range = new NRange1DD(b, n);
            (drag == 2 ? ValueChanged : RangeChanged)?.Invoke(this, new RangeSliderEventArgs());
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag = -1;
        }
    }

    public class NPopupNotify
    {
        public NPopupCaption Caption { get; } = new NPopupCaption();
        public NContentItem Content { get; } = new NContentItem();
        public NUIItemImageSet CloseButtonImageSet { get; } = new NUIItemImageSet();
        public NPalette Palette { get; } = new NPalette();
        public PopupAnimation Animation { get; set; }
        public PopupAnimationDirection AnimationDirection { get; set; }
        public int AnimationInterval { get; set; }
        public int AnimationSteps { get; set; }
        public bool AutoHide { get; set; } = true;
        public int VisibleSpan { get; set; } = 3000;
        public int Opacity { get; set; } = 255;
        public bool FullOpacityOnMouseOver { get; set; }
        public bool VisibleOnMouseOver { get; set; }
        public Rectangle CaptionBounds { get; set; }
        public Rectangle ContentBounds { get; set; }
        public Rectangle MoveableBounds { get; set; }
        public PredefinedPopupStyle PredefinedStyle { get; set; }
        public Bitmap Shape { get; set; }
        public Color ShapeTransparentColor { get; set; }

        /// <summary>
        /// This stub ignores Animation, AnimationDirection, AnimationSteps, AnimationInterval,
        /// Shape, Caption, the close button images and the mouse-over options. It shows a plain
        /// tool window at the bottom-right of the primary screen's working area. Opacity 0 to 255
        /// maps to 0.0 to 1.0, so 128 gives about 0.5. With AutoHide the window closes after
        /// VisibleSpan milliseconds.
        /// </summary>
        public void Show()
        {
            Form f = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                ClientSize = ContentBounds.IsEmpty ? new Size(300, 120) : ContentBounds.Size,
                Opacity = Opacity / 255.0
            };
            f.Controls.Add(new Label { Dock = DockStyle.Fill, Text = Content.Text, Padding = new Padding(4) });
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            f.Location = new Point(area.Right - f.Width, area.Bottom - f.Height);
            if (AutoHide)
            {
                Timer t = new Timer { Interval = Math.Max(1, VisibleSpan) };
                t.Tick += (s, e) => f.Close();
                f.FormClosed += (s, e) => t.Dispose();
                t.Start();
            }
            f.Show();
        }
    }
}
