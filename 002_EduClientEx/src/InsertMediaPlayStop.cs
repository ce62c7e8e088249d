/*
 * Command with no state whose ExeCmd performs no action and always returns 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EduClientEx
{
    public class InsertMediaPlayStop : ICmd
    {
        public InsertMediaPlayStop()
        {
        }

        public override int ExeCmd()
        {
            return 0;
        }
    }
}
