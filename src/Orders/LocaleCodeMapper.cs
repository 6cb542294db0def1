/// <summary>
/// Translates between three Chinese display phrases and their internal codes: ToLongCode maps a
/// phrase to its code, and ToShortCode maps a code back. Any other text, including null, comes back
/// unchanged, because each method starts from its input and only a matching case replaces it.
/// </summary>
public sealed class LocaleCodeMapper
{
    public LocaleCodeMapper()
    {
    }

    public static string ToLongCode(string Text)
    {
        string str = Text;
        switch (Text)
        {
            case "使用畫面商品":
                str = "UseSelectProduct";
                break;
            case "使用固定商品":
                str = "UseDefindProduct";
                break;
            case "只做本圖表商品":
                str = "OnlyCurrentChart";
                break;
        }
        return str;
    }

    public static string ToShortCode(string Text)
    {
        string str = Text;
        switch (Text)
        {
            case "UseSelectProduct":
                str = "使用畫面商品";
                break;
            case "UseDefindProduct":
                str = "使用固定商品";
                break;
            case "OnlyCurrentChart":
                str = "只做本圖表商品";
                break;
        }
        return str;
    }
}
