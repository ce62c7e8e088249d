/*
 * Thin facade over the embedded ContentView graphicShow. OpenDoc, RefreshDoc and TurnPage forward
 * unchanged to open, refresh and TurnPage. The properties expose the inner board, its draw window
 * and the ContentView, and HideBtn collapses both arrow buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GraphicBoardLib.ViewModel;
using libGraphicBoardCtrl;
namespace GraphicBoardLib.View
{
    public partial class GraphicBoardView : UserControl
    {
        public GraphBoardWindow GraphBoardWindow
        {
            get
            {
                return graphicShow.graphBoard.graphBoardDrawWindow.graphBoardWindow;
            }
        }
        public GraphBoard GblGraphBoard
        {
            get
            {
                return graphicShow.graphBoard;
            }
        }
        public ContentView ContentView
        {
            get
            {
                return graphicShow;
            }
        }

        public void HideBtn()
        {
            graphicShow.btnLeft.Visibility = System.Windows.Visibility.Collapsed;
            graphicShow.btnRight.Visibility = System.Windows.Visibility.Collapsed;
        }
        public void OpenDoc(string pathName, string imageDir, Int32 pageIndex, Int32 clickIndex, Int32 docType, string H5State)
        {
            graphicShow.open(pathName, imageDir, pageIndex, clickIndex, docType, H5State);
        }

        public void RefreshDoc()
        {
            graphicShow.refresh();
        }
        /// <summary>
        /// Takes the same four values that EventContentPageBtn and EventComboPage carry.
        /// </summary>
        public void TurnPage(Int32 pageAction, Int32 pageIndex, Int32 clickIndex, string H5State)
        {
            graphicShow.TurnPage(pageAction, pageIndex, clickIndex, H5State);
        }
      
        public GraphicBoardView()
        {
            InitializeComponent();
        }

    }
}
