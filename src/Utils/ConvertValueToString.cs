/*
 * Turns the English colour names used by the pen colour list into Chinese display labels. It is a
 * one-way converter: a name outside the twelve cases gives an empty string, and ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MyDraw.Utils
{
    public class ConvertValueToString : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matching is exact and case-sensitive against value.ToString(); a null value would
            // throw there.
            switch (value.ToString())
            {
                case "White":
                    return "白色";
                case "Black":
                    return "黑色";
                case "Magenta":
                    return "洋红";
                case "Purple":
                    return "紫色";
                case "Teal":
                    return "蓝绿色";
                case "Lime":
                    return "绿黄色";
                case "Brown":
                    return "褐色";
                case "Pink":
                    return "粉红色";
                case "Orange":
                    return "橙色";
                case "Blue":
                    return "蓝色";
                case "Red":
                    return "红色";
                case "Green":
                    return "绿色";
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only display is supported, so a two-way binding through this converter fails when
            // writing back.
            throw new NotSupportedException();
        }
    }
}
