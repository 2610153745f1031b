/*
 * Maps a zero-based category index to a color resource id, with 0 giving headache_category_1
 * through 5 giving headache_category_6.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace EvraLio.UI.Droid
{
    public class EntryCategoryIndexToColorResource : MvxValueConverter<int, int>
    {
        protected override int Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case 0:
                    return Resource.Color.headache_category_1;
                case 1:
                    return Resource.Color.headache_category_2;
                case 2:
                    return Resource.Color.headache_category_3;
                case 3:
                    return Resource.Color.headache_category_4;
                case 4:
                    return Resource.Color.headache_category_5;
                case 5:
                    return Resource.Color.headache_category_6;
                // Any index outside 0 to 5, negative ones included, falls back to the first
                // category color, so 6 or -1 both give headache_category_1.
                default:
                    return Resource.Color.headache_category_1;
            }
        }
    }
}
