/*
 * Page-selector combo that both drives the board and follows it. PageSelectAction sets the
 * selection and marks pageMark, so the SelectionChanged that follows skips PageAction. User
 * changes run PageAction on a BackgroundWorker with the combo disabled until it finishes. The
 * worker then raises EventComboPage for combo-initiated actions and resets pageMark and
 * CurPageAction.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GraphicBoardLib.ViewModel;
using GraphicBoardLib.Helper;

namespace GraphicBoardLib.View
{
    public partial class GraphComboView : UserControl
    {
        public delegate void DelegateComboPage(int pageAction, int SelectedIndex, int clickIndex, string H5State);
        public DelegateComboPage EventComboPage { get; set; }
        private MainViewModel viewmodel { get; set; }

        bool pageMark { get; set; }
        public GraphComboView()
        {
            InitializeComponent();
            this.DataContextChanged += ComboView_DataContextChanged;
        }

        void ComboView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            viewmodel = this.DataContext as MainViewModel;
            viewmodel.PageSelectAction =
                (index) =>
                {
                    // An equal index leaves pageMark unset, because no SelectionChanged follows.
                    // Indices below -1 are clamped to -1, which clears the selection.
                    if (index != graphicCombo.SelectedIndex)
                    {
                        pageMark = true;
                        graphicCombo.SelectedIndex = Math.Max(index, -1);
                    }
                };
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // CurPageAction 1 (prev) and 0 (next) are read back in RunWorkerCompleted. At either
            // end of the list the click only sets CurPageAction.
            viewmodel.CurPageAction = 1;
            if (graphicCombo.SelectedIndex > 0)
            {
                graphicCombo.SelectedIndex = graphicCombo.SelectedIndex - 1;
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            viewmodel.CurPageAction = 0;
            if (graphicCombo.SelectedIndex < graphicCombo.Items.Count - 1)
            {
                graphicCombo.SelectedIndex = graphicCombo.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// 选定页码翻页
        /// </summary>
        private void cmbNavigation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (graphicCombo.SelectedIndex > -1)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                MainViewModel viewmodel = this.DataContext as MainViewModel;
                worker.DoWork +=
                    (o, e2) =>
                    {
                        worker.ReportProgress(0);
                        // A true pageMark means the change came from PageSelectAction, so the
                        // board is already on that page and PageAction is skipped.
                        if (pageMark == false)
                        {
                            viewmodel.CurPageAction = 4;//点击combo页面跳转
                            viewmodel.PageAction();
                        }
                        worker.ReportProgress(100);
                    };
                worker.ProgressChanged +=
                    (o, e2) =>
                    {
                        // ReportProgress(0) disables the combo and ReportProgress(100) re-enables
                        // it, so no new selection can start while PageAction runs.
                        graphicCombo.IsEnabled = e2.ProgressPercentage == 100;
                    };
                worker.RunWorkerCompleted +=
                    (o, e2) =>
                    {
                        // 异步操作完成之后执行的操作
                        if (viewmodel.CurPageAction == 0 || viewmodel.CurPageAction == 1 || viewmodel.CurPageAction == 4)
                        {
                            EventComboPage(viewmodel.CurPageAction, graphicCombo.SelectedIndex + 1, 0, string.Empty);
                        }
                        pageMark = false;
                        viewmodel.CurPageAction = -1;
                    };
                worker.RunWorkerAsync();
            }
        }
    }
  
}
