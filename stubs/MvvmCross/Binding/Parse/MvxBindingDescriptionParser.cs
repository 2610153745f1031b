// Part of the MvvmCross replacement: reads the `MvxBind` text of a layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.Parse
{
    public static class MvxBindingDescriptionParser
    {
        public static IEnumerable<MvxBindingDescription> Parse(string text)
        {
            foreach (var part in Split(text, ';'))
            {
                var trimmed = part.Trim();
                if (trimmed.Length == 0)
                    continue;
                var space = trimmed.IndexOfAny(new[] { ' ', '\t', '\n', '\r' });
                var description = new MvxBindingDescription { TargetName = space < 0 ? trimmed : trimmed.Substring(0, space) };
                var items = Split(space < 0 ? "" : trimmed.Substring(space + 1), ',');
                description.SourcePath = items[0].Contains("=") ? "" : items[0].Trim();
                foreach (var item in items)
                {
                    var equals = item.IndexOf('=');
                    if (equals < 0)
                        continue;
                    var value = item.Substring(equals + 1).Trim();
                    switch (item.Substring(0, equals).Trim())
                    {
                        case "Converter":
                            description.ConverterName = value;
                            break;
                        case "ConverterParameter":
                            description.ConverterParameter = Value(value);
                            break;
                        case "Mode":
                            description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value, true);
                            break;
                        case "CommandParameter":
                            description.Converter = new MvxCommandParameterValueConverter();
                            description.ConverterParameter = Value(value);
                            break;
                        default:
                            // Any other key, FallbackValue among them, throws here, whereas the
                            // MvvmCross Swiss parser accepts FallbackValue.
                            throw new FormatException("Unknown binding key in: " + part);
                    }
                }
                yield return description;
            }
        }

        // A quoted text, true/false, null, an int, a double, or else the bare text.
        static object Value(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"') && text[text.Length - 1] == text[0])
                return text.Substring(1, text.Length - 2);
            if (bool.TryParse(text, out var flag))
                return flag;
            if (text == "null")
                return null;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                return number;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var real))
                return real;
            return text;
        }

        // Splits at the separator outside quotes and brackets.
        static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            var depth = 0;
            char quote = '\0';
            foreach (var c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '[')
                    depth++;
                else if (c == ']')
                    depth--;
                else if (c == separator && depth == 0)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }
    }
}
