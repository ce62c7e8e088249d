/*
 * Keeps one static PageInfoData, created by the static constructor before GlobalUse's first use.
 */
using System.Windows;
using System.Windows.Controls;


namespace EduClientEx
{
    public class GlobalUse
    {
        public static PageInfoData _PageInfoData { get; set; }
        static GlobalUse()
        {
            _PageInfoData = new PageInfoData();
        }
    }
}
