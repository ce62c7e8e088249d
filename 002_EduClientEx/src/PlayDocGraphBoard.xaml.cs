/*
 * Runs the shared document board in a class session. It opens the chosen document in
 * graphBoardView and keeps the current document id, page and click index. Local page turns and
 * finished shapes or operations from the board become server messages through libInterfaceClass.
 * Page turns are also raised through EventDocPageTurn, but only on teacher clients. DrawShape,
 * EraseShape, ClearShape, MoveLaser and TurnDocPage apply incoming messages, and the shape calls
 * act only when the message's document and page match curPlayDocId and curPageIndex, so
 * StartPlayDoc has to run first. Colors travel as toolbar color types: senders map RGB with
 * GetColorTypeByValue and DrawShape maps back with GetColorValueByType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using GraphicBoardLib;
using GraphicBoardLib.View;
using libGraphicBoardCtrl;
using static libGraphicBoardCtrl.Shape;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace EduClientEx
{
    /// <summary>
    /// PlayDocGraphBoard.xaml 的交互逻辑
    /// </summary>
    public partial class PlayDocGraphBoard : UserControl
    {
        /// <summary>
        /// Both page handlers here pass string.Empty in place of a null H5State, so receivers of
        /// this event get a non-null string from them.
        /// </summary>
        public delegate void DelegateDocPageTurn(string docId, int pageAction, int pageIndex, int clickIndex, string H5State);
        public DelegateDocPageTurn EventDocPageTurn { get; set; }
        //文档ID
        string curPlayDocId = "";
        //当前播放文档翻页（上一页）
        int curPageIndex = -1;
        /// <summary>
        /// Both indices start at -1 so that a first event for page 0, click 0 is not taken as a
        /// repeat by the duplicate checks in the page handlers.
        /// </summary>
        int curClickIndex = -1;
        //当前老师图形id（文件切换、PPT动作翻页等不会应用该id）
        public int CurShapeIndexTeacher { get { return curShapeIndexTeacher; } set { curShapeIndexTeacher = value; } }
        public int CurShapeIndexStudent { get { return curShapeIndexStudent; } set { curShapeIndexStudent = value; } }
        /// <summary>
        /// These are the starting values handed to the board as LocalShapeIndex in StartPlayDoc,
        /// chosen by role. On a teacher client, DrawShape also overwrites curShapeIndexStudent with
        /// the id of each new incoming shape.
        /// </summary>
        int curShapeIndexTeacher = 0;
        int curShapeIndexStudent = 100000000;

        /// <summary>
        /// This flag is passed to the board's DrawShape for incoming shapes. It is true for
        /// teachers from the start and is switched by EnableGraphBar for any client.
        /// </summary>
        bool IsDraw = false;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlayDocGraphBoard()
        {
            InitializeComponent();
            graphBar.EventUpdateShapeStyle += OnUpdateShapeStyle;
            this.graphComboView.EventComboPage += OnComboPageTurn;
            this.graphBoardView.GraphBoardWindow.EventDrawOver += OnShapeDrawOver;
            this.graphBoardView.GraphBoardWindow.EventOptOver += OnShapeOptOver;
            //new画图事件
            this.graphBoardView.GraphBoardWindow.EventDrawOverEx += OnShapeDrawOverEx;
            //图形框PPT翻页事件
            this.graphBoardView.ContentView.EventContentPageBtn += OnContentPageTurn;

            // Students get a disabled toolbar and page combo box and hidden board buttons, and
            // IsDraw stays false. A client type other than Student or Teacher gets neither change.
            if (UserInfo.userType == enuClientType.Student)
            {
                graphBar.IsEnabled = false;
                graphComboView.IsEnabled = false;
                graphBoardView.HideBtn();
            }
            else if(UserInfo.userType == enuClientType.Teacher)
            {
                IsDraw = true;
            }
            this.DataContext = new GraphicBoardLib.ViewModel.MainViewModel();
        }

        //下拉框翻页
        private void OnComboPageTurn(int pageAction, int pageIndex, int clickIndex, string H5State)
        {
            // A repeat of the current page and click is dropped. For example, if page 3 click 0
            // arrives twice, the second call returns here and nothing is sent.
            if (curPageIndex == pageIndex && curClickIndex == clickIndex)
            {
                return;
            }
            curPageIndex = pageIndex;
            curClickIndex = clickIndex;
            DocumentManager.Instance().CurPageIndex = curPageIndex;
            //通知服务器,这里是老师播放文档页翻页消息
            if (UserInfo.userType == enuClientType.Teacher)
            {
                this.EventDocPageTurn(DocumentManager.Instance().CurDocId, pageAction, curPageIndex, clickIndex, H5State == null ? string.Empty : H5State);
            }
        }
        //一般翻页
        private void OnContentPageTurn(int pageAction, int pageIndex, int clickIndex, string H5State)
        {
            // This is the same repeat check as the combo handler, except that an HTML5 document
            // always passes, so its events are forwarded even when page and click are unchanged.
            // Find is reached only when both indices match.
            if (curPageIndex == pageIndex && curClickIndex == clickIndex && DocumentManager.Instance().Find(curPlayDocId).docType != DocumentManager.DocType.HTML5)
            {
                return;
            }
            curPageIndex = pageIndex;
            curClickIndex = clickIndex;
            DocumentManager.Instance().CurPageIndex = curPageIndex;
            //通知服务器,这里是老师播放文档页翻页消息
            if (UserInfo.userType == enuClientType.Teacher)
            {
                this.EventDocPageTurn(DocumentManager.Instance().CurDocId, pageAction, pageIndex, clickIndex, H5State == null ? string.Empty : H5State);
            }
        }

        /// <summary>
        /// Drawing shapes get the RGB of the chosen color type plus the size. Laser, clear, erase
        /// and pick only switch the board's operation mode, and any other type is ignored.
        /// </summary>
        private void OnUpdateShapeStyle(enumShapeType type, int colorType, int shapeSize)
        {
            Color color = PlayDocGraphBar.GetColorValueByType(colorType);
            switch (type)
            {
                case enumShapeType.enumShapeLine:
                case enumShapeType.enumShapeRectangle:
                case enumShapeType.enumShapeArrow:
                case enumShapeType.enumShapeText:
                case enumShapeType.enumShapePoliyLine:
                    this.graphBoardView.GraphBoardWindow.SetShapeDrawStyle(type, color.R, color.G, color.B, shapeSize);
                    break;
                case enumShapeType.enumShapeLaser://激光笔
                case enumShapeType.enumShapeClear://清除
                case enumShapeType.enumShapeErase://擦除
                case enumShapeType.enumShapePick:
                    this.graphBoardView.GraphBoardWindow.SetShapeOptStyle(type);
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// For a polyline, the points are copied into a ShapePointF list and marshaled to an
        /// unmanaged array, and the ShapeParamEx that points at it is itself copied to unmanaged
        /// memory. Every other type sends IntPtr.Zero as the parameter.
        /// </summary>
        private void OnShapeDrawOverEx(stShapeInfoOutEx shapeInfo, bool bRedraw)
        {
            int colorType = PlayDocGraphBar.GetColorTypeByValue(Color.FromRgb(shapeInfo.color.R, shapeInfo.color.G, shapeInfo.color.B));
            IntPtr param = IntPtr.Zero;
            libInterfaceClass.ShapeParamEx sp = new libInterfaceClass.ShapeParamEx();

            if (shapeInfo.type == enumShapeType.enumShapePoliyLine)
            {        
                //绘制参数
                sp.countPoints = shapeInfo.listPoints.Count;
                sp.lineWidth = shapeInfo.size;
                List<libInterfaceClass.ShapePointF> points = new List<libInterfaceClass.ShapePointF>();
                for (int i = 0; i < shapeInfo.listPoints.Count; i++)
                {
                    libInterfaceClass.ShapePointF point = new libInterfaceClass.ShapePointF();
                    point.fX = shapeInfo.listPoints[i].X;
                    point.fY = shapeInfo.listPoints[i].Y;
                    points.Add(point);
                }
                // countPoints is taken from the same list, so DrawShape on the receiving side
                // reads back exactly as many points as were marshaled here.
                sp.pListPoints = PubMethod.MarshalStructArrayToPtr(points);
                param = Marshal.AllocHGlobal(Marshal.SizeOf(sp));
                Marshal.StructureToPtr(sp, param, false);
            }
            //通知服务器绘制
            if (bRedraw)
            {
                libInterfaceClass.DocShapeMove(curPlayDocId, curPageIndex, shapeInfo.id, (int)shapeInfo.type, colorType, param);
            }
            else
            {
                libInterfaceClass.DocShapeDraw(curPlayDocId, curPageIndex, shapeInfo.id, (int)shapeInfo.type, colorType, param);
            }
            // Both unmanaged blocks are freed as soon as the call returns, so the pointers are
            // valid only during that call. For non-polyline shapes both are still IntPtr.Zero and
            // nothing is freed.
            if (sp.pListPoints != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(sp.pListPoints);
            }
            if(param != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(param);
            }
        }

        /// <summary>
        /// Line, rectangle and arrow are packed as begin and end points plus line width. Text is
        /// packed as a box plus font size and the string. Any other type is sent with IntPtr.Zero.
        /// </summary>
        private void OnShapeDrawOver(stShapeInfoOut shapeInfo, bool bRedraw)
        {
            int colorType = PlayDocGraphBar.GetColorTypeByValue(Color.FromRgb(shapeInfo.color.R, shapeInfo.color.G, shapeInfo.color.B));
            IntPtr param = IntPtr.Zero;
            switch (shapeInfo.type)
            {
                case enumShapeType.enumShapeLine:
                case enumShapeType.enumShapeRectangle:
                case enumShapeType.enumShapeArrow:
                    //绘制参数
                    libInterfaceClass.ShapeParam lineParam = new libInterfaceClass.ShapeParam();
                    lineParam.fBeginX = shapeInfo.ptBegin.X;
                    lineParam.fBeginY = shapeInfo.ptBegin.Y;
                    lineParam.fEndX = shapeInfo.ptEnd.X;
                    lineParam.fEndY = shapeInfo.ptEnd.Y;
                    lineParam.lineWidth = shapeInfo.size;
                    param = Marshal.AllocHGlobal(Marshal.SizeOf(lineParam));
                    Marshal.StructureToPtr(lineParam, param, true);

                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, String.Format("画图, 起点[{0},{1}], 终点[{2},{3}]", lineParam.fBeginX, lineParam.fBeginY, lineParam.fEndX, lineParam.fEndY));
                    break;
                case enumShapeType.enumShapeText:
                    //绘制参数
                    libInterfaceClass.ShapeTextParam textParam = new libInterfaceClass.ShapeTextParam();
                    textParam.fBeginX = shapeInfo.ptBegin.X;
                    textParam.fBeginY = shapeInfo.ptBegin.Y;
                    textParam.fEndX = shapeInfo.ptEnd.X;
                    textParam.fEndY = shapeInfo.ptEnd.Y;
                    textParam.fontSize = shapeInfo.size;
                    textParam.text = shapeInfo.textValue;
                    param = Marshal.AllocHGlobal(Marshal.SizeOf(textParam));
                    Marshal.StructureToPtr(textParam, param, true);
                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, String.Format("写文本, 起点[{0},{1}], 终点[{2},{3}]", textParam.fBeginX, textParam.fBeginY, textParam.fEndX, textParam.fEndY));
                    break;
                default:
                    break;
            }
            //通知服务器绘制
            if (bRedraw)
            {
                libInterfaceClass.DocShapeMove(curPlayDocId, curPageIndex, shapeInfo.id, (int)shapeInfo.type, colorType, param);
            }
            else
            {
                libInterfaceClass.DocShapeDraw(curPlayDocId, curPageIndex, shapeInfo.id, (int)shapeInfo.type, colorType, param);
            }
            // param is allocated only in the shape branches above, so it is released here once the
            // server call has returned.
            if (param != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(param);
            }
        }

        //擦除，清屏
        private void OnShapeOptOver(stShapeOptOut shapeOpt)
        {
            switch (shapeOpt.type)
            {
                case enumShapeType.enumShapeErase:
                    //通知服务器
                    libInterfaceClass.DocShapeErase(curPlayDocId, curPageIndex, shapeOpt.shapeId);
                    break;
                case enumShapeType.enumShapeClear:
                    //通知服务器
                    libInterfaceClass.DocShapeClear(curPlayDocId, curPageIndex);
                    break;
                case enumShapeType.enumShapeLaser:
                    //通知服务器
                    libInterfaceClass.DocLaserMove(curPlayDocId, curPageIndex, shapeOpt.ptLocation.X, shapeOpt.ptLocation.Y);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 开始播放文档
        /// </summary>
        public int StartPlayDoc(string docId, int pageIndex, int clickIndex, string H5State)
        {
            //查找文档
            DocumentManager.DocInfo docInfo = DocumentManager.Instance().Find(docId);
            // The method returns -1 if the document is unknown or has no local download, otherwise
            // 0.
            if (docInfo == null)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "找不到指定播放文档");
                //没有找到指定文档
                return -1;
            }
            // A call for the document already playing does nothing and returns 0, so pageIndex,
            // clickIndex and H5State are ignored then; TurnDocPage moves within it.
            if (curPlayDocId != docId)
            {
                //这里添加杀死暴力进程
                if (docInfo.docType == DocumentManager.DocType.PPT && docInfo.HtmlType != DocumentManager.DocType.HTML)
                {
                    try
                    {
                        Process[] processes = Process.GetProcessesByName("POWERPNT");
                        foreach (Process process in processes)
                        {
                            FWindowHelper.TerminateProcess(process.Handle, 1);
                            Thread.Sleep(10);
                        }
                        while (Process.GetProcessesByName("POWERPNT").Count() != 0)
                        {
                            Thread.Sleep(100);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Process.Start("CloseWindow.exe");
                }
                
                string lastPlayDocId = curPlayDocId;
                // State moves to the new document before the URL is resolved. ResetBoard clears
                // what the board held for the previous one.
                DocumentManager.Instance().CurDocId = docId;
                DocumentManager.Instance().CurPageIndex = pageIndex;
                curPlayDocId = docId;
                curPageIndex = pageIndex;
                this.graphBoardView.GraphBoardWindow.ResetBoard();

                string url = "";
                string thumbUrl = "";
                // This DocType is a separate enum from DocumentManager.DocType. It is set only in
                // the two web branches and keeps ERR for a local download, and its int value goes
                // to OpenDoc.
                DocType docType = DocType.ERR;
                if (docInfo.docType == DocumentManager.DocType.HTML5)
                {
                    DocumentManager.Instance().CurH5ID = docInfo.H5ID;
                    url = "http://" + ConfigData.WebHost + "/ApiUploads/Html/" + UserInfo.agentId + "/" + docInfo.H5ID + "/index.html";
                    docType = DocType.HTML5;
                }
                else if(docInfo.HtmlType == DocumentManager.DocType.HTML)
                {
                    docType = DocType.HTML;
                    url = docInfo.yzUrl;
                }
                else if (docInfo.docType != DocumentManager.DocType.HTML5)
                {
                    url = DocumentManager.Instance().GetLocalDLUrlByDocId(docId);
                    if (url == null)
                    {
                        // There is no local download for this document. curPlayDocId goes back to
                        // the document still shown, so the next call for this docId loads it.
                        curPlayDocId = lastPlayDocId;
                        return -1;
                    }
                    thumbUrl = DocumentManager.Instance().GetThumbUrl(docId, docInfo.docType);                
                }
                this.graphBoardView.OpenDoc(url, thumbUrl, pageIndex, clickIndex, (int)docType, H5State);

                if (UserInfo.userType == enuClientType.Student)
                {
                    this.graphBoardView.GraphBoardWindow.LocalShapeIndex = curShapeIndexStudent;
                }
                else
                {
                    this.graphBoardView.GraphBoardWindow.LocalShapeIndex = curShapeIndexTeacher;
                }
            }
            return 0;
        }
        //刷新页面
        public void RefreshDoc()
        {
            this.graphBoardView.RefreshDoc();
        }
        /// <summary>
        /// 翻页
        /// </summary>
        public int TurnDocPage(string docId, int pageAction, int pageIndex, int clickIndex, string H5State)
        {
            // The indices are stored before the view turns. If the view reports the same page
            // back, the repeat checks in the page handlers return early (except HTML5 in
            // OnContentPageTurn), so no page-turn message is echoed.
            curPageIndex = pageIndex;
            curClickIndex = clickIndex;
            this.graphBoardView.TurnPage(pageAction, pageIndex, clickIndex, H5State);
            return 0;
        }
        public int DrawShape(libInterfaceClass.MsgShapeInfo shape, bool bRedraw)
        {
            // It returns -1 for another document or page or an unknown shape type. Text always
            // yields 0, while line, rectangle, arrow and polyline return the board's DrawShape
            // result.
            if (curPlayDocId != shape.docId || curPageIndex != shape.pageIndex)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "画图失败,当前播放文档页不符, docID:" + curPlayDocId + ":" + shape.docId + ", page:" + curPageIndex.ToString() + ":" + shape.pageIndex.ToString());
                return -1;
            }
            // On a teacher client, each new incoming shape id is stored in curShapeIndexStudent;
            // redraws leave it unchanged.
            if (UserInfo.userType == enuClientType.Teacher)
            {
                if (!bRedraw)
                {
                    curShapeIndexStudent = shape.shapeId;
                }
            }
            
            Color color = PlayDocGraphBar.GetColorValueByType(shape.shapeColor);
            int retDrawShape = 0;
            switch (shape.shapeType)
            {
                // pShapeInfo is read as the struct that matches shapeType, the same packing that
                // OnShapeDrawOver and OnShapeDrawOverEx use for each type.
                case (int)enumShapeType.enumShapeText:
                    libInterfaceClass.ShapeTextParam shapeText = (libInterfaceClass.ShapeTextParam)Marshal.PtrToStructure(shape.pShapeInfo, typeof(libInterfaceClass.ShapeTextParam));
                    this.graphBoardView.GraphBoardWindow.DrawText(shape.shapeId, shapeText.fontSize, System.Drawing.Color.FromArgb(color.R, color.G, color.B), new System.Drawing.PointF(shapeText.fBeginX, shapeText.fBeginY), new System.Drawing.PointF(shapeText.fEndX, shapeText.fEndY), shapeText.text, bRedraw);
                    break;
                case (int)enumShapeType.enumShapeLine:
                case (int)enumShapeType.enumShapeRectangle:
                case (int)enumShapeType.enumShapeArrow:
                    libInterfaceClass.ShapeParam sp = (libInterfaceClass.ShapeParam)Marshal.PtrToStructure(shape.pShapeInfo, typeof(libInterfaceClass.ShapeParam));
                    retDrawShape = this.graphBoardView.GraphBoardWindow.DrawShape(shape.shapeId, shape.shapeType, sp.lineWidth, System.Drawing.Color.FromArgb(color.R, color.G, color.B), new System.Drawing.PointF(sp.fBeginX, sp.fBeginY), new System.Drawing.PointF(sp.fEndX, sp.fEndY), IsDraw, bRedraw);
                    break;
                case (int)enumShapeType.enumShapePoliyLine:
                    libInterfaceClass.ShapeParamEx ep = (libInterfaceClass.ShapeParamEx)Marshal.PtrToStructure(shape.pShapeInfo, typeof(libInterfaceClass.ShapeParamEx));
                    // The point array is read through the pointer and count inside ShapeParamEx,
                    // the layout that OnShapeDrawOverEx builds.
                    List<libInterfaceClass.ShapePointF> shapePoints = PubMethod.MarshalPtrToStructArray<libInterfaceClass.ShapePointF>(ep.pListPoints, ep.countPoints);
                    List<System.Drawing.PointF> points = new List<System.Drawing.PointF>();
                    foreach (var item in shapePoints)
                    {
                        points.Add(new System.Drawing.PointF(item.fX, item.fY));
                    }
                    retDrawShape = this.graphBoardView.GraphBoardWindow.DrawShape(shape.shapeId, shape.shapeType, ep.lineWidth, System.Drawing.Color.FromArgb(color.R, color.G, color.B), points, IsDraw, bRedraw);
                    break;
                default:
                    return -1;
            }
            return retDrawShape;
        }


        public int EraseShape(libInterfaceClass.MsgShapeErase param)
        {
            // As in ClearShape and MoveLaser, the message acts only on the document and page now
            // showing; otherwise the method logs and returns -1.
            if (curPlayDocId != param.docId || curPageIndex != param.pageIndex)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "擦除图形失败,当前播放文档页不符");
                return -1;
            }
            this.graphBoardView.GraphBoardWindow.EraseShape(param.shapeId);
            return 0;
        }

        public int ClearShape(libInterfaceClass.MsgShapeClear param)
        {
            if (curPlayDocId != param.docId || curPageIndex != param.pageIndex)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "删除图形失败,当前播放文档页不符");
                return -1;
            }
            // This differs from EraseShape only in passing -1 in place of a shape id.
            this.graphBoardView.GraphBoardWindow.EraseShape(-1);
            return 0;
        }

        public int MoveLaser(libInterfaceClass.MsgLaserMove param)
        {
            if (curPlayDocId != param.docId || curPageIndex != param.pageIndex)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "移动激光笔失败,当前播放文档页不符");
                return -1;
            }
            libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, string.Format("激光笔位置[{0},{1}]", param.fLocationX, param.fLocationY));
            this.graphBoardView.GraphBoardWindow.MoveLaser(new System.Drawing.PointF(param.fLocationX, param.fLocationY));
            return 0;
        }

        public void EnableGraphBar(bool flag)
        {
            // Dispatcher.Invoke lets callers on another thread use this method; the call blocks
            // until the UI thread has run it.
            Dispatcher.Invoke(() =>
            {
                if (flag)
                {
                    graphBar.IsEnabled = true;
                    this.IsDraw = true;
                }
                else
                {
                    // Disabling also clears the toolbar's selected shape and sets the board's draw
                    // style to none, so nothing stays selected while the bar is off.
                    graphBar.IsEnabled = false;
                    this.IsDraw = false;
                    graphBar.UpdateGraphShapeState(null);
                    graphBar.ShapeType = enumShapeType.enumShapeNone;
                    graphBoardView.GraphBoardWindow.SetShapeDrawStyle(enumShapeType.enumShapeNone, 255, 0, 0, 20);
                }
            });
        }

    }

}
