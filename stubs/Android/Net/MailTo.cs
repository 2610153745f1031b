// Part of the Android stand-in: android.net.MailTo, the address, subject and body of a mailto: link.
using System;
using System.Linq;

namespace Android.Net
{
    public class MailTo : Java.Lang.Object
    {
        public string To { get; private set; }

        public string Subject { get; private set; }

        public string Body { get; private set; }

        /// <summary>
        /// Skips the scheme check; Android throws ParseException for text that is not a mailto
        /// link.
        /// </summary>
        public static MailTo Parse(string url)
        {
            var parts = url.Substring("mailto:".Length).Split('?', 2);
            var query = parts.Length < 2 ? new string[0] : parts[1].Split('&');
            string Field(string name) => query.Select(p => p.Split('=', 2)).Where(p => p.Length == 2 && p[0].Equals(name, StringComparison.OrdinalIgnoreCase))
                .Select(p => System.Uri.UnescapeDataString(p[1])).FirstOrDefault();
            return new MailTo { To = System.Uri.UnescapeDataString(parts[0]), Subject = Field("subject"), Body = Field("body") };
        }
    }
}
