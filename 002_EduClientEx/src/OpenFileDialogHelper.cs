/*
 * Shows the given dialog with the filter applied and returns the chosen path, or null when the
 * dialog closes with any result other than OK.
 */
namespace EduClientEx
{
    public static class OpenFileDialogHelper
    {
        /// <summary>
        /// 选择文件, 取消返回null
        /// </summary>
        public static string OFDialog(System.Windows.Forms.OpenFileDialog dialog, string filter)
        {
            dialog.Filter = filter;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return null;
            }
            return dialog.FileName;
        }
    }
}
