/*
 * Downloads an installer inside a progress window. The constructor wires the WebClient's progress
 * and completion events, and Window_Loaded starts the asynchronous download once the window is up.
 * Both a normal finish and a failure to start go through Complete, which closes the window and
 * raises EventDownloadComplete with 0 or -1.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;

namespace EduClientEx
{
    /// <summary>
    /// 下载客户端安装包: 把url下载到packFile, 完成后关闭窗口并通过EventDownloadComplete
    /// 报告结果(0 成功, -1 失败)和安装包路径.
    /// </summary>
    public partial class DownloadWindow : CommWnd
    {
        public delegate void DownloadCompleteHandler(int nResult, string packFile);
        public event DownloadCompleteHandler EventDownloadComplete;

        private string url;
        private string packFile;
        private WebClient client = new WebClient();

        public DownloadWindow(string version, string url, string packFile)
        {
            InitializeComponent();
            this.url = url;
            this.packFile = packFile;
            textBlockVersion.Text = "正在下载新版本 " + version;
            // The download is started from Window_Loaded on the UI thread, so WebClient raises
            // progress on that thread and the bar can be set directly.
            client.DownloadProgressChanged += (sender, e) => progressBar.Value = e.ProgressPercentage;
            client.DownloadFileCompleted += client_DownloadFileCompleted;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The target folder is created first. An exception here or when starting the
                // download, such as a bad URL or path, reports -1 at once.
                Directory.CreateDirectory(Path.GetDirectoryName(packFile));
                client.DownloadFileAsync(new Uri(url), packFile);
            }
            catch (Exception)
            {
                Complete(-1);
            }
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Both an error and a cancellation count as failure.
            Complete(e.Error == null && !e.Cancelled ? 0 : -1);
        }

        private void Complete(int nResult)
        {
            //窗口可能已被用户关闭
            if (this.IsLoaded)
                this.Close();
            // Raised after closing, so a handler finds the window already gone; with no subscriber
            // the result is lost.
            if (EventDownloadComplete != null)
            {
                EventDownloadComplete(nResult, packFile);
            }
        }
    }
}
