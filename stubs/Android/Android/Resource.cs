// Part of the Android stand-in: the phone's own resources (android.R).
using System.Collections.Generic;

namespace Android
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int Home = 0x0102002c;
            public const int Content = 0x01020002;
        }

        public partial class Color
        {
            public const int DarkerGray = 0x01060000;

            internal static readonly Dictionary<string, int> Values = new Dictionary<string, int> { { nameof(DarkerGray), unchecked((int)0xFFAAAAAA) } };
        }
    }
}
