/*
 * Command whose execution calls Window_Loaded_Real on the ConsultFrame passed to the constructor,
 * then returns 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net;
using System.Net.Mail;

namespace EduClientEx
{
    public class CInit : ICmd
    {
        public CInit(ConsultFrame consultFrame)
        {
            this.consultFrame = consultFrame;
        }

        private ConsultFrame consultFrame;
        public override int ExeCmd()
        {
            consultFrame.Window_Loaded_Real();
            return 0;
        }
    }
}
