// Stand-in for the TradeScript COM library (Modulus FE): Alert keeps a script and the bar records it runs on,
// Validate checks a script's syntax (balanced brackets and quotes); no script is evaluated.
using System;
using System.Collections.Generic;

namespace TradeScriptLib
{
    public interface Alert
    {
        string License { set; }
        string AlertName { get; set; }
        string AlertScript { get; set; }
        string ScriptHelp { get; }
        int RecordCount { get; }
        void AppendRecord(double jdate, double open, double high, double low, double close, int volume);
        void EditRecord(double jdate, double open, double high, double low, double close, int volume);
        bool GetRecordByIndex(int index, ref double jdate, ref double open, ref double high, ref double low, ref double close, ref int volume);
        double ToJulianDate(int y, int mo, int d, int h, int mi, int s, int ms);
    }

    public interface Validate
    {
        string License { set; }
        string ScriptHelp { get; }
        string Validate(string script);
    }

    internal static class Syntax
    {
        internal const string Help =
            "TradeScript: one condition per line, e.g. CLOSE > SMA(CLOSE, 20) AND VOLUME > 100000.\n" +
            "Parentheses ( ) and brackets [ ] must be balanced; text is written in double quotes.";

        internal static string Check(string script)
        {
            if (string.IsNullOrWhiteSpace(script))
            {
                return "The script is empty.";
            }
            Stack<char> open = new Stack<char>();
            bool quoted = false;
            for (int i = 0; i < script.Length; i++)
            {
                char c = script[i];
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (c == '(' || c == '['))
                {
                    open.Push(c);
                }
                else if (!quoted && (c == ')' || c == ']') && (open.Count == 0 || open.Pop() != (c == ')' ? '(' : '[')))
                {
                    return "Unexpected '" + c + "' at position " + (i + 1) + ".";
                }
            }
            return quoted ? "A text in double quotes is not closed." :
                open.Count > 0 ? "'" + open.Peek() + "' is not closed." : string.Empty;
        }
    }

    public class AlertClass : Alert
    {
        private readonly List<double[]> records = new List<double[]>();
        private string license;

        public string License { set => license = value; }
        public string AlertName { get; set; } = string.Empty;
        public string AlertScript { get; set; } = string.Empty;
        public int RecordCount => records.Count;

        public string ScriptHelp
        {
            get
            {
                string script = string.IsNullOrEmpty(AlertScript) ? AlertName : AlertScript;
                string error = string.IsNullOrEmpty(script) ? string.Empty : Syntax.Check(script);
                return error.Length == 0 ? Syntax.Help : error + "\n\n" + Syntax.Help;
            }
        }

        public void AppendRecord(double jdate, double open, double high, double low, double close, int volume) =>
            records.Add(new[] { jdate, open, high, low, close, volume });

        public void EditRecord(double jdate, double open, double high, double low, double close, int volume)
        {
            int i = records.FindLastIndex(r => r[0] == jdate);
            if (i >= 0)
            {
                records[i] = new[] { jdate, open, high, low, close, volume };
            }
        }

        public bool GetRecordByIndex(int index, ref double jdate, ref double open, ref double high, ref double low, ref double close, ref int volume)
        {
            if (index < 1 || index > records.Count)
            {
                return false;
            }
            double[] r = records[index - 1];
            jdate = r[0];
            open = r[1];
            high = r[2];
            low = r[3];
            close = r[4];
            volume = (int)r[5];
            return true;
        }

        public double ToJulianDate(int y, int mo, int d, int h, int mi, int s, int ms) =>
            new DateTime(y, mo, d, h, mi, s, ms).ToOADate() + 2415018.5;
    }

    public class ValidateClass : Validate
    {
        private string license, lastError = string.Empty;

        public string License { set => license = value; }
        public string ScriptHelp => lastError.Length == 0 ? string.Empty : lastError + "\n\n" + Syntax.Help;

        public string Validate(string script) => lastError = Syntax.Check(script);
    }
}
