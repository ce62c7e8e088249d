/*
 * Binding converter that shows a value as its string and passes null through as null. Converting
 * back ignores its inputs and returns -1 every time.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace GraphicBoardLib.Converter
{
    class ProgressConverter : IValueConverter
    {
        #region IValueConverter 成员

        /// <summary>
        /// 转换为字符串
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        /// <summary>
        /// 反向转换，忽略此转换器
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return -1;
        }

        #endregion
    }
}
