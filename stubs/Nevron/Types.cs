// Stand-in for the Nevron UI suite: enums, event types and the small value/style classes (stored values).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.GraphicsCore
{
    public enum FontStyleEx { Regular }

    [Serializable]
    public class NRange1DD
    {
        public NRange1DD(double b, double e) { Begin = b; End = e; }
        public double Begin { get; }
        public double End { get; }
    }

    public class NSize
    {
        public NSize(int w, int h) { Width = w; Height = h; }
        public int Width { get; }
        public int Height { get; }
    }
}

namespace Nevron.Serialization
{
    public enum PersistencyFormat { Binary }
}

namespace Nevron.UI
{
    public enum BlendStyle { OfficeFlat, Glossy }
    public enum BorderStyle3D { Flat = 1, Raised = 2 }
    public enum PopupSizeStyle { Both }
    public enum TextRenderMode { Default }

    public class NPadding
    {
        public NPadding(int all) : this(all, all, all, all) { }
        public NPadding(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; }
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }

    public class NThemeFontInfo
    {
        public NThemeFontInfo(string name, float size, Nevron.GraphicsCore.FontStyleEx style) { Name = name; Size = size; Style = style; }
        public string Name { get; }
        public float Size { get; }
        public Nevron.GraphicsCore.FontStyleEx Style { get; }
    }
}

namespace Nevron.UI.WinForm.Controls
{
    using Nevron.UI;
    using Nevron.GraphicsCore;

    public enum BackgroundType { Transparent }
    public enum ColorScheme { Default, WindowsDefault, Office2013, Office2007Blue, Office2007Black, VS, Windows7, GlossyBlue, Orange, XP }
    public enum CommandStyle { Text }
    [Flags] public enum DocumentStripButtons { Maximize = 1, List = 2 }
    public enum ExpanderState { Expanded, Collapsed }
    public enum FillStyle { Solid, Gradient }
    [Flags] public enum PopupAnimation { None = 0, Slide = 1, Fade = 2 }
    public enum PopupAnimationDirection { Automatic }
    public enum PredefinedFrame { Default, Windows7, Office2007Blue, Office2007Black }
    public enum PredefinedPopupStyle { Skinned }
    public enum ShowArrowStyle { Never }
    public enum TabAlign { Top }

    public class CommandEventArgs : EventArgs { }
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
    public class RangeSliderEventArgs : EventArgs { }
    public delegate void RangeSliderEventHandler(object sender, RangeSliderEventArgs e);

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(NUIDocument d) { Document = d; }
        public NUIDocument Document { get; }
    }
    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public class DocumentCancelEventArgs : CancelEventArgs
    {
        public DocumentCancelEventArgs(NUIDocument d) { Document = d; }
        public NUIDocument Document { get; }
    }
    public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);

    public class NPalette
    {
        public ColorScheme Scheme { get; set; }
        public ColorScheme BaseScheme { get; set; }
        public BlendStyle BlendStyle { get; set; }
        public Color Window { get; set; } = SystemColors.Window;

        public void Copy(NPalette p)
        {
            Scheme = p.Scheme;
            BaseScheme = p.BaseScheme;
            BlendStyle = p.BlendStyle;
            Window = p.Window;
        }
    }

    public static class NUIManager
    {
        static PredefinedFrame frame;
        public static NPalette Palette { get; } = new NPalette();
        public static void SetPredefinedFrame(PredefinedFrame f) => frame = f;

        public static void ApplyPalette()
        {
            foreach (Form f in Application.OpenForms)
                if (f is NForm n && n.Palette != Palette)
                    n.Palette.Copy(Palette);
        }
    }

    public class NContentItem
    {
        public ContentAlignment ContentAlign { get; set; }
        public string Text { get; set; } = string.Empty;
        public bool Visible { get; set; } = true;
        public NPadding Padding { get; set; }
        public NLabelStyle Style { get; } = new NLabelStyle();
    }

    public class NLabelStyle
    {
        public NThemeFontInfo FontInfo { get; set; }
        public TextRenderMode TextRenderMode { get; set; }
    }

    public class NFillInfo
    {
        public Color Color { get; set; }
        public FillStyle FillStyle { get; set; }
    }

    public class NShadowInfo { public bool Draw { get; set; } }
    public class NStrokeInfo { public int PenWidth { get; set; } public int Rounding { get; set; } }
    public class NListProperties { public bool ColumnOnLeft { get; set; } }
    public class NMenuOptions { public bool ColumnOnLeft { get; set; } }
    public class NCheckBoxButtonProperties { public int BorderOffset { get; set; } }
    public class NPopupCaption { public NSize ButtonSize { get; set; } public NPadding ButtonsMargins { get; set; } }

    public class NUIItemImageSet
    {
        public Image NormalImage { get; set; }
        public Image HotImage { get; set; }
        public Image PressedImage { get; set; }
    }

    public class NPopupHost
    {
        public bool ActivateOnDisplay { get; set; }
        public Control HostedControl { get; set; }
        public Point Location { get; set; }
        public NPadding Padding { get; set; }
        public NSize Size { get; set; }
        public PopupSizeStyle SizeStyle { get; set; }
    }
}
