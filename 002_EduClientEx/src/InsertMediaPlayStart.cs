/*
 * Command that stores the given file name in a field, but whose ExeCmd performs no action and
 * returns 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EduClientEx
{
    public class InsertMediaPlayStart : ICmd
    {
        string m_fileName;
        public InsertMediaPlayStart(string fileName)
        {
            m_fileName = fileName;
        }

        public override int ExeCmd()
        {
            return 0;
        }
    }
}
