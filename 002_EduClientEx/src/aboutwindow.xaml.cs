/*
 * Topmost about dialog showing the logo, the version and a phone line: the agent number from
 * UserInfo, or a built-in number when none is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : CommWnd
    {
        public AboutWindow()
        {
            InitializeComponent();
            Topmost = true;
            if(UserInfo.agentTel != null)
            {
                labelTel.Content = "电话 : " + UserInfo.agentTel;
            }
            else
            {
                labelTel.Content = "电话 : 010-55501234";
            }
            
            // += appends to whatever text the label already holds, so the version follows it.
            labelVersion.Content += ConfigData.Version;
            labelVersion.HorizontalContentAlignment = HorizontalAlignment.Center;
            imageAboutAgent.Source = GlobalData.imgSrcLogo;

        }
    }
}
