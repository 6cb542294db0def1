// Wire form of the order-server protocol: one message per line, "KIND key=value key=value ..." (values URL-escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MOMS.Comm.Common
{
    public class WireMessage
    {
        /// <summary>
        /// Holds one value per key, so setting a key twice keeps only the last value.
        /// </summary>
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public WireMessage(string kind)
        {
            Kind = kind;
        }

        public string Kind { get; private set; }

        /// <summary>
        /// The getter returns an empty string for a missing key, and the setter stores null as an
        /// empty string, so readers never get null.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                return fields.TryGetValue(key, out value) ? value : string.Empty;
            }
            set
            {
                fields[key] = value ?? string.Empty;
            }
        }

        /// <summary>
        /// TryParse leaves 0 when the field is missing or not a whole number, and 0 is returned.
        /// Decimal below handles its values the same way.
        /// </summary>
        public int Int(string key)
        {
            int value;
            int.TryParse(this[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public decimal Decimal(string key)
        {
            decimal value;
            decimal.TryParse(this[key], NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Values are escaped, so a space inside a value cannot split the line. Keys are written as
        /// they are, so a key must not contain a space or '='.
        /// </summary>
        public override string ToString()
        {
            StringBuilder line = new StringBuilder(Kind);
            foreach (KeyValuePair<string, string> field in fields)
                line.Append(' ').Append(field.Key).Append('=').Append(Uri.EscapeDataString(field.Value));
            return line.ToString();
        }

        /// <summary>
        /// Example: "ANSWER id=3 text=a%20b" gives Kind "ANSWER", id "3" and text "a b". Parts with
        /// no '=' or a leading '=' are skipped, and a repeated key keeps its last value. A blank
        /// line gives an empty Kind.
        /// </summary>
        public static WireMessage Parse(string line)
        {
            string[] parts = line.Trim().Split(' ');
            WireMessage m = new WireMessage(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                int eq = parts[i].IndexOf('=');
                if (eq > 0)
                    m[parts[i].Substring(0, eq)] = Uri.UnescapeDataString(parts[i].Substring(eq + 1));
            }
            return m;
        }
    }
}
