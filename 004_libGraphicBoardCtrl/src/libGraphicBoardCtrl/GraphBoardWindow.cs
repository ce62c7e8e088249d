/*
 * Turns mouse input on a nearly invisible, borderless, topmost form into shapes stored per page,
 * and keeps a remote side in step through callbacks. The tool in curShapeInfo decides what
 * happens. A mouse press creates curShape, mouse moves update its end point, and the release
 * commits it to listShapes with the next local id and reports it through EventDrawOver. Freehand
 * polylines are sent every 20 ms by drawingTimer through EventDrawOverEx, and the laser position
 * by laserTimer through EventOptOver. Public methods switch pages, set the tool, erase, and replay
 * remote shapes by id. UpdateBoard has to run first, because listShapes stays null until it does.
 */
using libGraphicBoardCtrl.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
namespace libGraphicBoardCtrl
{
    /// <summary>
    /// 图形绘制窗口类
    /// </summary>
    public class GraphBoardWindow : System.Windows.Forms.Form
    {
        // 绘制完成通知回调函数原型
        public delegate void DelegateShapeDrawOver(Shape.stShapeInfoOut shapeInfo, bool bRedraw = false);
        // 绘制完成通知回调函数原型
        public delegate void DelegateShapeDrawOverEx(Shape.stShapeInfoOutEx shapeInfo, bool bRedraw = false);
        // 通知对端绘图信息回调函数原型
        public delegate void DelegateShapeOptOver(Shape.stShapeOptOut shapeOpt);
        #region "成员变量"
        // 绘制完成通知回调函数成员
        public DelegateShapeDrawOver EventDrawOver;
        // 绘制完成通知回调函数成员
        public DelegateShapeDrawOverEx EventDrawOverEx;
        // 直接操作绘图回调函数成员
        public DelegateShapeOptOver EventOptOver;
        // 绘制形状信息
        private Shape.stShapeInfo curShapeInfo;
        // 当前窗口的本地形状计数
        private int localShapeIndex = -1;
        // 鼠标按下时的起始坐标
        private Point ptBegin = Shape.InvalidPoint;
        // 鼠标松开时的终止坐标
        internal Point ptEnd = Shape.InvalidPoint;
        // 预选区域时上一次鼠标终止坐标
        private Point ptLastEnd = Shape.InvalidPoint;
        // 保存当前绘制窗口的形状列表
        internal List<Shape> listShapes { get; set; }
        // 保存当前激光当前坐标
        private Point ptLastLaserPos = Shape.InvalidPoint;
        // 保存当前激光报告的坐标
        private Point ptLastLaserReportPos = Shape.InvalidPoint;
        // 当前图像在绘图板上的区域
        internal Rectangle imgRect = new Rectangle(0, 0, 0, 0);
        // 鼠标按下标志
        private bool bMouseDown;
        // 当前正在绘制的形状
        internal Shape curShape;
        // 激光定时器
        private System.Timers.Timer laserTimer = new System.Timers.Timer();
        // 正在画线时的上报计时器
        private System.Timers.Timer drawingTimer = new System.Timers.Timer();
        // 绘图板面
        public GraphBoardDrawWindow pictureBoxBoard { get; set; }
        // 激光光标
        private Cursor cursorLaser;
        // 画笔光标
        private Cursor cursorPen;
        // 橡皮光标
        private Cursor cursorEraser;
        // 文本输入框
        public TextBox textboxGraphText { get; set; }
        // 上一次文本值
        private string lastText = "";
        // 文本框默认长度
        private int defTextBoxLen = 100;
        // 保存窗口段专属形状
        public Dictionary<int, List<Shape>> ShapesDictionary { get; set; }
        // 窗口组件容器
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Lets a caller read or align the local id counter. The next locally drawn shape gets this
        /// value plus one.
        /// </summary>
        public int LocalShapeIndex
        {
            get
            {
                return localShapeIndex;
            }

            set
            {
                localShapeIndex = value;
            }
        }
        /// <summary>
        /// 构造窗口函数
        /// </summary>
        /// <param name="_pictureBoxBoard">绘图板窗口</param>
        public GraphBoardWindow(GraphBoardDrawWindow _pictureBoxBoard)
        {
            // The text box belongs to the board control. Its handlers are attached here, and the
            // form commits typed text when the box loses focus.
            pictureBoxBoard = _pictureBoxBoard;
            // 初始化形状列表
            ShapesDictionary = new Dictionary<int, List<Shape>>();
            // 初始化输入文本框
            textboxGraphText = _pictureBoxBoard.textboxGraphText;
            textboxGraphText.TextChanged += textboxGraphText_TextChanged;
            textboxGraphText.LostFocus += textboxGraphText_LostFocus;
            InitializeComponent();
            // 初始化绘图信息
            curShapeInfo.type = enumShapeType.enumShapeNone;
            // 隐藏输入文本框
            textboxGraphText.Visible = false;
            textboxGraphText.Width = defTextBoxLen;

            // The cursors are built from icon handles taken from resource bitmaps, for the laser,
            // pen and eraser tools.
            cursorLaser = new Cursor(libGraphicBoardCtrl.Properties.Resources.cursor_laser.GetHicon());
            cursorPen = new Cursor(libGraphicBoardCtrl.Properties.Resources.cursor_pen.GetHicon());
            cursorEraser = new Cursor(libGraphicBoardCtrl.Properties.Resources.cursor_erase.GetHicon());

            // 初始化定时器
            laserTimer.Elapsed += LaserTimer_Elapsed;
            // Both timers tick every 20 ms. The laser timer starts in SetShapeOptStyle, the
            // drawing timer starts when a polyline press begins, and both stop whenever the tool
            // is set.
            laserTimer.Interval = 20;
            // 初始化画线定时器
            drawingTimer.Elapsed += DrawingTimer_Elapsed;
            drawingTimer.Interval = 20;
        }
        /// <summary>
        /// 画线定时器超时的图形信息通知
        /// </summary>
        /// <param name="sender">定时器</param>
        /// <param name="e">事件</param>
        private void DrawingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each tick sends the whole path collected so far under the same id, not just the new
            // points, so the receiver can replace its copy each time. curShape is a ShapePolyLine
            // here, because only the polyline press starts this timer.
            if (EventDrawOverEx != null)
            {
                Shape.stShapeInfoOutEx modulePacket = new Shape.stShapeInfoOutEx();
                modulePacket.type = curShapeInfo.type;
                modulePacket.id = curShape.Id;
                modulePacket.size = curShapeInfo.size;
                modulePacket.color = curShapeInfo.color;
                modulePacket.listPoints = new List<PointF>();
                modulePacket.listPoints.AddRange((curShape as ShapePolyLine).LineRelativePathPoints);
                modulePacket.textValue = "";

                EventDrawOverEx(modulePacket);
            }
        }
        /// <summary>
        /// 激光定时器超时的激光位置通知
        /// </summary>
        /// <param name="sender">超时对象</param>
        /// <param name="e">超时事件</param>
        private void LaserTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on the UI thread so that the reported state is read consistently with the mouse
            // handlers that change it.
            this.Invoke(new MethodInvoker(() =>
            {
                if (ptLastLaserPos.X != ptLastLaserReportPos.X || ptLastLaserPos.Y != ptLastLaserReportPos.Y)
                {
                    if (EventOptOver != null)
                    {
                        Shape.stShapeOptOut shapeOpt = new Shape.stShapeOptOut();
                        shapeOpt.type = enumShapeType.enumShapeLaser;
                        // Converts the board position to image-relative coordinates so that the
                        // remote side can map it to its own board size.
                        Shape.Convert2ImgRelativePos(ptLastLaserPos, ref shapeOpt.ptLocation, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                        EventOptOver(shapeOpt);
                        // The reported position is recorded only when a handler is present, so a
                        // move made while no handler is set is still sent once one is attached.
                        ptLastLaserReportPos = ptLastLaserPos;
                    }
                }
            }));
        }
        /// <summary>
        /// 鼠标进入绘制板区域
        /// </summary>
        /// <param name="sender">鼠标进入绘图窗口对象</param>
        /// <param name="e">鼠标进入绘图窗口事件</param>
        internal void pictureBoxBoard_MouseEnter(object sender, EventArgs e)
        {
            FWindowHelper.ShowCursor(1);
        }
        /// <summary>
        /// 鼠标离开绘制板区域
        /// </summary>
        /// <param name="sender">鼠标进入绘图窗口对象</param>
        /// <param name="e">鼠标进入绘图窗口事件</param>
        internal void pictureBoxBoard_MouseLeave(object sender, EventArgs e)
        {
            FWindowHelper.ShowCursor(1);
        }
        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="sender">鼠标按下绘制板对象</param>
        /// <param name="e">鼠标按下坐标</param>
        internal void pictureBoxBoard_MouseDown(object sender, MouseEventArgs e)
        {
            FWindowHelper.ShowCursor(1);
            // Control.MousePosition is in screen coordinates. IsMouseInImg converts it to board
            // client coordinates, rather than using e.Location, which is relative to this form.
            Point ptPoint = new Point();
            // 点击图像的区域才认为有效
            if (!IsMouseInImg(Control.MousePosition, ref ptPoint))
            {
                return;
            }
            // ptEnd stays invalid until the first move. The release test relies on that to tell a
            // click apart from a drag.
            ptBegin = ptPoint;
            bMouseDown = true;
            switch (curShapeInfo.type)
            {
                case enumShapeType.enumShapeLine:
                    // Line, rectangle and arrow shapes get their id only on release, so a press
                    // that never moves uses no id.
                    curShape = new ShapeLine(curShapeInfo.color, curShapeInfo.size);
                    break;
                case enumShapeType.enumShapeRectangle:
                    curShape = new ShapeRectangle(curShapeInfo.color, curShapeInfo.size);
                    break;
                case enumShapeType.enumShapeArrow:
                    curShape = new ShapeArrow(curShapeInfo.color, curShapeInfo.size);
                    break;
                case enumShapeType.enumShapePoliyLine:
                    curShape = new ShapePolyLine(curShapeInfo.color, curShapeInfo.size);
                    // A polyline takes its first point and its id at once, because drawingTimer
                    // starts reporting it while it is still being drawn.
                    curShape.SetPosition(ptBegin, ptBegin, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                    curShape.Id = ++localShapeIndex;
                    drawingTimer.Start();
                    break;
                case enumShapeType.enumShapeText:
                    // Commits any text still being typed before curShape is replaced with a new
                    // text shape.
                    DrawTextPrev();
                    curShape = new ShapeText(curShapeInfo.color, curShapeInfo.size, ShapeText.enumFontType.FontDefault, false, false);
                    textboxGraphText.Font = new Font("宋体", curShapeInfo.size);
                    textboxGraphText.ForeColor = curShapeInfo.color;
                    // The text box is placed at e.Location, the press point relative to this form.
                    textboxGraphText.Location = e.Location;
                    textboxGraphText.Visible = true;
                    textboxGraphText.Width = defTextBoxLen;
                    textboxGraphText.Focus();
                    break;
                case enumShapeType.enumShapePick:
                    // Pick only marks the topmost shape under the cursor. The move handler then
                    // drags it, and the release reports it.
                    curShape = null;
                    // 预选标记
                    DrawSelectedMark(ptBegin);
                    break;
                case enumShapeType.enumShapeErase:
                    curShape = null;
                    // Erasing removes the topmost shape under the cursor and sends only its id, so
                    // the peer erases by id.
                    Shape pickedShape = GetSelectedShape(ptBegin);
                    if (pickedShape != null)
                    {
                        EraseShapeById(pickedShape.Id);
                        pictureBoxBoard.Invalidate();

                        // 回调通知对端
                        if (EventOptOver != null)
                        {
                            Shape.stShapeOptOut shapeOpt = new Shape.stShapeOptOut();
                            shapeOpt.type = enumShapeType.enumShapeErase;
                            shapeOpt.shapeId = pickedShape.Id;
                            EventOptOver(shapeOpt);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 鼠标按键松开
        /// </summary>
        /// <param name="sender">鼠标按下绘制板对象</param>
        /// <param name="e">鼠标按下坐标</param>
        internal void pictureBoxBoard_MouseUp(object sender, MouseEventArgs e)
        {
            Point ptPoint = new Point();
            // 点击图像的区域才认为有效；在图像内按下的，在区域外松开也结束本次绘制
            if (!bMouseDown && !IsMouseInImg(Control.MousePosition, ref ptPoint))
            {
                return;
            }
            switch (curShapeInfo.type)
            {
                case enumShapeType.enumShapeLine:
                case enumShapeType.enumShapeRectangle:
                case enumShapeType.enumShapeArrow:
                    {
                        // The invalid ptEnd test skips a click with no drag, so nothing is stored
                        // and no id is used.
                        if (bMouseDown && curShape != null && ptEnd != Shape.InvalidPoint)
                        {
                            curShape.SetPosition(ptBegin, ptEnd, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                            // The id is assigned at commit time, so ids follow the order in which
                            // shapes are finished, not the order in which they were started.
                            curShape.Id = ++localShapeIndex;
                            listShapes.Add(curShape);
                            // 通知回调函数
                            if (EventDrawOver != null)
                            {
                                Shape.stShapeInfoOut modulePacket = new Shape.stShapeInfoOut();
                                modulePacket.type = curShapeInfo.type;
                                modulePacket.id = curShape.Id;
                                modulePacket.size = curShapeInfo.size;
                                modulePacket.color = curShapeInfo.color;
                                modulePacket.ptBegin = curShape.PointRelativeBegin;
                                modulePacket.ptEnd = curShape.PointRelativeEnd;
                                modulePacket.textValue = "";

                                EventDrawOver(modulePacket);
                            }
                        }
                    }
                    break;
                case enumShapeType.enumShapePoliyLine:
                    if (bMouseDown && curShape != null && ptEnd != Shape.InvalidPoint)
                    {
                        // The id was already set at press time. This call adds the release point
                        // before the polyline is stored.
                        curShape.SetPosition(ptBegin, ptEnd, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                        listShapes.Add(curShape);
                    }
                    // 关闭绘图线的定时器
                    drawingTimer.Stop();
                    break;
                case enumShapeType.enumShapePick:
                    // The loop clears Selected on every shape and keeps the one that was selected.
                    // DrawSelectedMark selects at most one.
                    if (bMouseDown)
                    {
                        Shape pickedShape = null;
                        for (int i = (this.listShapes.Count - 1); i >= 0; i--)
                        {
                            if (this.listShapes[i].Selected)
                            {
                                pickedShape = this.listShapes[i];
                            }
                            this.listShapes[i].Selected = false;
                        }
                        // 强制遮挡重绘
                        pictureBoxBoard.Invalidate();
                        // Both branches need EventDrawOver to be set. A polyline is then sent
                        // through EventDrawOverEx with bRedraw true, so the receiver replaces its
                        // shape that has the same id.
                        if (EventDrawOver != null && pickedShape != null)
                        {
                            if (pickedShape.Type == enumShapeType.enumShapePoliyLine)
                            {
                                Shape.stShapeInfoOutEx modulePacket = new Shape.stShapeInfoOutEx();
                                modulePacket.type = pickedShape.Type;
                                modulePacket.id = pickedShape.Id;
                                modulePacket.size = pickedShape.ShapeSize;
                                modulePacket.color = pickedShape.ShapeColor;
                                modulePacket.listPoints = new List<PointF>();
                                modulePacket.listPoints.AddRange((pickedShape as ShapePolyLine).LineRelativePathPoints);
                                modulePacket.textValue = "";
                                if (EventDrawOverEx != null)
                                    EventDrawOverEx(modulePacket, true);
                            }
                            else
                            {
                                Shape.stShapeInfoOut modulePacket = new Shape.stShapeInfoOut();
                                modulePacket.type = pickedShape.Type;
                                modulePacket.id = pickedShape.Id;
                                modulePacket.size = pickedShape.ShapeSize;
                                modulePacket.color = pickedShape.ShapeColor;
                                modulePacket.ptBegin = pickedShape.PointRelativeBegin;
                                modulePacket.ptEnd = pickedShape.PointRelativeEnd;
                                modulePacket.textValue = "";
                                EventDrawOver(modulePacket, true);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // Resets the stroke state so that the next press starts with invalid points and no
            // drag offset.
            ptBegin = Shape.InvalidPoint;
            ptEnd = Shape.InvalidPoint;
            ptLastEnd = Shape.InvalidPoint;
            bMouseDown = false;
        }
        /// <summary>
        /// 鼠标悬停
        /// </summary>
        /// <param name="sender">鼠标悬停绘制板对象</param>
        /// <param name="e">鼠标悬停事件</param>
        internal void pictureBoxBoard_MouseHover(object sender, EventArgs e)
        {
            FWindowHelper.ShowCursor(1);
        }
        /// <summary>
        /// 根据窗口id返回形状
        /// </summary>
        /// <param name="shapeId">窗口形状的id</param>
        /// <returns>匹配的形状对象</returns>
        private Shape GetShapeById(int shapeId)
        {
            // Searches from the end, so when ids repeat, the most recently added shape wins.
            for (int i = (listShapes.Count - 1); i >= 0; i--)
            {
                if (listShapes[i].Id == shapeId)
                {
                    // 根据形状ID查找状态
                    return listShapes[i];
                }
            }
            return null;
        }
        /// <summary>
        /// 在当前坐标查找图形顶层图形并返回
        /// </summary>
        /// <param name="ptMouse">鼠标当前光标</param>
        /// <returns>形状对象</returns>
        private Shape GetSelectedShape(Point ptMouse)
        {
            // Searching from the end returns the shape added last, which is painted on top where
            // shapes overlap.
            for (int i = (listShapes.Count - 1); i >= 0; i--)
            {
                if (listShapes[i].IsMouseOver(ptMouse))
                {
                    // 锁定单个预选形状，跳出循环
                    return listShapes[i];
                }
            }
            return null;
        }
        /// <summary>
        /// 擦除指定形状
        /// </summary>
        /// <param name="id">形状id</param>
        private void EraseShapeById(int id)
        {
            // Removes every shape with the id. Going backwards keeps the remaining indices valid
            // after each removal.
            for (int i = (listShapes.Count - 1); i >= 0; i--)
            {
                if (listShapes[i].Id == id)
                {
                    // 找到指定窗口id的图形立刻擦除
                    listShapes.Remove(listShapes[i]);
                }
            }
        }

        /// <summary>
        /// 画选图元标识
        /// </summary>
        /// <param name="ptMouse">鼠标</param>
        private void DrawSelectedMark(Point ptMouse)
        {
            // Selects only the first hit when searching from the top and clears Selected on all
            // the others, so at most one shape is selected.
            bool hasFoundFlag = false;
            for (int i = (listShapes.Count - 1); i >= 0; i--)
            {
                if (listShapes[i].IsMouseOver(ptMouse))
                {
                    if (!hasFoundFlag)
                    {
                        // 找到指定多个状态置选
                        listShapes[i].Selected = true;
                        hasFoundFlag = true;
                    }
                    else
                    {
                        listShapes[i].Selected = false;
                    }
                }
                else
                {
                    listShapes[i].Selected = false;
                }
            }
            // 刷新显示
            pictureBoxBoard.Invalidate();
        }
        /// <summary>
        /// 判断当前点坐标是否在绘图窗口区域内
        /// </summary>
        /// <param name="ptCurrent">当前坐标值</param>
        /// <returns>区域内</returns>
        private bool IsPointInImg(Point ptCurrent)
        {
            if (pictureBoxBoard == null)
            {
                return false;
            }
            // The comparisons are strict, so the border counts as outside. With imgRect at
            // (0,0,681,442), X=0 and X=681 are rejected and X=1 is accepted.
            if (ptCurrent.X <= imgRect.Left || ptCurrent.Y <= imgRect.Top || ptCurrent.X >= imgRect.Right || ptCurrent.Y >= imgRect.Bottom)
            {
                // 判断是否在图形内
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断鼠标当前坐标是否在绘图窗口内
        /// </summary>
        /// <param name="ptMouse">鼠标</param>
        /// <param name="ptCurrent">坐标</param>
        /// <returns>在窗口内</returns>
        private bool IsMouseInImg(Point ptMouse, ref Point ptCurrent)
        {
            if (pictureBoxBoard == null)
            {
                return false;
            }
            // Converts from screen coordinates to board client coordinates. On rejection,
            // ptCurrent becomes InvalidPoint so that callers cannot use a stale point.
            ptCurrent = pictureBoxBoard.PointToClient(ptMouse);
            if (ptCurrent.X <= imgRect.Left || ptCurrent.Y <= imgRect.Top || ptCurrent.X >= imgRect.Right || ptCurrent.Y >= imgRect.Bottom)
            {
                // 判断是否在图形内
                ptCurrent = Shape.InvalidPoint;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender">鼠标按下绘制板对象</param>
        /// <param name="e">鼠标按下坐标</param>
        internal void pictureBoxBoard_MouseMove(object sender, MouseEventArgs e)
        {
            FWindowHelper.ShowCursor(1);
            Point ptPoint = new Point();
            if (!IsMouseInImg(Control.MousePosition, ref ptPoint))
            {
                // Outside the image, the handler sets the arrow cursor and returns before the
                // repaint, so nothing changes.
                this.Cursor = Cursors.Arrow;
                return;
            }

            switch (curShapeInfo.type)
            {
                case enumShapeType.enumShapeLine:
                case enumShapeType.enumShapeRectangle:
                case enumShapeType.enumShapeArrow:
                    this.Cursor = Cursors.Cross;
                    if (bMouseDown && curShape != null)
                    {
                        // This updates the rubber band: the shape is moved to the current point on
                        // each move and drawn again by the repaint below.
                        ptEnd = ptPoint;
                        curShape.SetPosition(ptBegin, ptEnd, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                    }
                    break;
                case enumShapeType.enumShapePoliyLine:
                    this.Cursor = cursorPen;
                    if (bMouseDown && curShape != null)
                    {
                        ptEnd = ptPoint;
                        curShape.SetPosition(ptBegin, ptEnd, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                    }
                    break;
                case enumShapeType.enumShapeText:
                    this.Cursor = Cursors.IBeam;
                    break;
                case enumShapeType.enumShapeErase:
                    this.Cursor = cursorEraser;
                    break;
                case enumShapeType.enumShapeClear:
                    this.Cursor = Cursors.Arrow;
                    break;
                case enumShapeType.enumShapePick:
                    this.Cursor = Cursors.SizeAll;
                    // The drag shift is the difference from the previous move. For example,
                    // ptLastEnd at (100,50) and ptEnd at (103,48) move the shape by (3,-2). The
                    // first move only records ptLastEnd.
                    ptEnd = ptPoint;
                    for (int i = 0; i < listShapes.Count; i++)
                    {
                        if (listShapes[i].Selected)
                        {
                            if (ptLastEnd != Shape.InvalidPoint)
                            {
                                int offsetX = ptEnd.X - ptLastEnd.X;
                                int offsetY = ptEnd.Y - ptLastEnd.Y;
                                if (offsetX != 0 || offsetY != 0)
                                {
                                    listShapes[i].MovePosition(offsetX, offsetY, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect);
                                }
                            }
                            ptLastEnd = ptEnd;
                        }
                    }
                    break;
                case enumShapeType.enumShapeLaser:
                    // 保持激光光标指向
                    this.Cursor = cursorLaser;
                    // Only stores the position. laserTimer reads it and sends it to the peer.
                    ptLastLaserPos = ptPoint;
                    break;
                default:
                    break;
            }
            // 刷新绘图窗口
            pictureBoxBoard.Invalidate();
        }
        /// <summary>
        /// 窗口大小发生变化
        /// </summary>
        /// <param name="sender">窗口对象</param>
        /// <param name="e">窗口事件</param>
        internal void pictureBoxBoard_SizeChanged(object sender, EventArgs e)
        {
            if (pictureBoxBoard != null)
            {
                // The whole client area becomes the image region, which enables input after a
                // resize.
                imgRect = pictureBoxBoard.ClientRectangle;
            }
        }
        /// <summary>
        /// 输入框失去焦点
        /// </summary>
        /// <param name="sender">输入框对象</param>
        /// <param name="e">输入框事件</param>
        private void textboxGraphText_LostFocus(object sender, EventArgs e)
        {
            DrawTextPrev();
        }
        /// <summary>
        /// 输入框内容发生改变
        /// </summary>
        /// <param name="sender">输入框对象</param>
        /// <param name="e">输入框事件</param>
        private void textboxGraphText_TextChanged(object sender, EventArgs e)
        {
            // Limits the text to 100 bytes in the system default encoding. Going over puts back
            // the previous text and moves the caret to the end. The assignment raises this handler
            // again with text that passes.
            if (System.Text.Encoding.Default.GetBytes(textboxGraphText.Text).Length > 100)
            {
                textboxGraphText.Text = lastText;
                textboxGraphText.SelectionStart = lastText.Length;
            }
            SizeF size;
            using (Graphics g = textboxGraphText.CreateGraphics())
                size = g.MeasureString(textboxGraphText.Text, textboxGraphText.Font);
            // The box grows to the measured width plus 20 pixels when the text is wider than the
            // default. It does not shrink here; the next text press sets it back to the default.
            if (size.Width > defTextBoxLen)
            {
                textboxGraphText.Width = (int)size.Width + 20;
            }
            lastText = textboxGraphText.Text;
        }
        /// <summary>
        /// 输入框视为完成本次文本图形输入,转换为实际图元
        /// </summary>
        private void DrawTextPrev()
        {
            // Hiding the box makes it lose focus. If the text is empty, or curShape is not a text
            // shape, nothing is created.
            textboxGraphText.Visible = false;
            if (textboxGraphText.Text != "")
            {
                ShapeText curShapeText = curShape as ShapeText;
                if (curShapeText != null)
                {
                    SizeF size;
                    using (Graphics g = textboxGraphText.CreateGraphics())
                        size = g.MeasureString(textboxGraphText.Text, textboxGraphText.Font);
                    curShapeText.Text = textboxGraphText.Text;
                    // The text's bounding box runs from the box's top-left corner to that corner
                    // plus the measured text size.
                    curShapeText.SetPosition(new Point(textboxGraphText.Left, textboxGraphText.Top),
                        new Point(textboxGraphText.Left + (int)size.Width, textboxGraphText.Top + (int)size.Height),
                        pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                    curShape.Id = ++localShapeIndex;
                    listShapes.Add(curShape);
                    // Clearing the box raises TextChanged, which also resets lastText to empty.
                    textboxGraphText.Text = "";

                    // 刷新显示
                    pictureBoxBoard.Invalidate();

                    // 通知回调函数
                    if (EventDrawOver != null)
                    {
                        Shape.stShapeInfoOut modulePacket = new Shape.stShapeInfoOut();
                        modulePacket.type = curShapeInfo.type;
                        modulePacket.id = curShape.Id;
                        modulePacket.size = curShapeInfo.size;
                        modulePacket.color = curShapeInfo.color;
                        modulePacket.ptBegin = curShape.PointRelativeBegin;
                        modulePacket.ptEnd = curShape.PointRelativeEnd;
                        modulePacket.textValue = curShapeText.Text;
                        EventDrawOver(modulePacket);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the id counter back to -1 so that the next local shape is 0. Only the current
        /// page's list is cleared; other pages in ShapesDictionary are kept. With clearCurShape
        /// false, the shapes stay and only the state and counter are reset.
        /// </summary>
        private void ClearBoardShapes(bool clearCurShape = true)
        {
            ptBegin = Shape.InvalidPoint;
            ptEnd = Shape.InvalidPoint;
            ptLastEnd = Shape.InvalidPoint;
            curShape = null;
            localShapeIndex = -1;
            if (clearCurShape)
            {
                if (listShapes != null)
                {
                    listShapes.Clear();
                }
            }
        }

        #endregion "成员变量"

        #region 接口函数

        /// <summary>
        /// 清除绘图板上的所有形状
        /// </summary>
        public void ClearBoard(bool clearCurShape = true)
        {
            // Only the current page's shapes are removed, and no callback reports the clear.
            ClearBoardShapes(clearCurShape);
            // 刷新显示
            pictureBoxBoard.Invalidate();
        }
        /// <summary>
        /// 刷新指定窗口段
        /// </summary>
        /// <param name="page">窗口段page</param>
        /// <returns>成功与否</returns>
        public int UpdateBoard(int page)
        {
            // The first visit to a page creates and registers an empty list. Later visits switch
            // to the stored list and repaint only if it changed. Returns -1 if an exception is
            // thrown and GraphOK otherwise.
            FWindowHelper.ShowCursor(1);

            try
            {
                if (ShapesDictionary.ContainsKey(page))
                {
                    if (ShapesDictionary[page] != listShapes)
                    {
                        // 指向指定窗口段的独立形状
                        listShapes = ShapesDictionary[page];
                        // 刷新绘图窗口
                        pictureBoxBoard.Invalidate();
                    }
                }
                else
                {
                    // 该窗口段第一次访问，新建形状队列
                    listShapes = new List<Shape>();
                    ShapesDictionary.Add(page, listShapes);
                    // 刷新绘图窗口
                    pictureBoxBoard.Invalidate();
                }
                // Also refreshes the image region, so that a page switch before any resize still
                // enables input.
                imgRect = pictureBoxBoard.ClientRectangle;
            }
            catch
            {
                return -1;
            }
            return GraphicErr.GraphOK;
        }
        /// <summary>
        /// 重置绘图状态
        /// </summary>
        public void ResetBoard()
        {
            // Clears the current page and resets the stroke state and the id counter, in the same
            // way as ClearBoard(true).
            ClearBoardShapes(true);
            // 刷新显示
            pictureBoxBoard.Invalidate();
        }
        
        /// <summary>
        /// 设置画图状态
        /// </summary>
        /// <param name="type">图形的类型</param>
        /// <param name="colorR">图形的颜色:RGB取值范围0-255</param>
        /// <param name="colorG">图形的颜色:RGB取值范围0-255</param>
        /// <param name="colorB">图形的颜色:RGB取值范围0-255</param>
        /// <param name="size">图形的大小</param>
        public void SetShapeDrawStyle(enumShapeType type, int colorR, int colorG, int colorB, int size)
        {
            // Stops both timers first, so that no stale laser or polyline report goes out after
            // the tool changes.
            laserTimer.Stop();
            drawingTimer.Stop();
            curShapeInfo.size = size;
            curShapeInfo.type = type;
            // The colour is fully opaque. Color.FromArgb throws ArgumentException when a component
            // is outside 0 to 255.
            curShapeInfo.color = Color.FromArgb(colorR, colorG, colorB);
        }
        /// <summary>
        /// 设置激光、清空操作状态
        /// </summary>
        /// <param name="type">操作类型</param>
        public void SetShapeOptStyle(enumShapeType type)
        {
            laserTimer.Stop();
            drawingTimer.Stop();
            // Clear wipes the current page and tells the peer, but it leaves the current tool
            // unchanged.
            if (type == enumShapeType.enumShapeClear)
            {
                ClearBoardShapes(true);
                // 刷新显示
                pictureBoxBoard.Invalidate();
                if (EventOptOver != null)
                {
                    Shape.stShapeOptOut shapeOpt = new Shape.stShapeOptOut();
                    shapeOpt.type = enumShapeType.enumShapeClear;
                    EventOptOver(shapeOpt);
                }
                return;
            }
            else if (type == enumShapeType.enumShapeLaser)
            {
                // Only the laser tool starts the report timer. Any other type only becomes the
                // current tool.
                laserTimer.Start();
            }
            curShapeInfo.type = type;
        }
        /// <summary>
        /// 根据id擦除指定形状
        /// </summary>
        /// <param name="shapeId">擦除形状的id，如果传-1则清除全部形状</param>
        public void EraseShape(int shapeId = -1)
        {
            // -1 clears the whole current page. Neither branch calls a callback.
            if (shapeId == -1)
            {
                // 清除全部形状
                listShapes.Clear();
            }
            else
            {
                EraseShapeById(shapeId);
            }
            // 强制遮挡重绘
            this.pictureBoxBoard.Invalidate();
        }

        /// <summary>
        /// 绘制文本
        /// </summary>
        /// <param name="shapeId">形状id</param>
        /// <param name="bRedraw">强制重绘标志，是会先将本地的形状擦除</param>
        public void DrawText(int shapeId, int size, Color color, PointF ptBeginF, PointF ptEndF, string textValue, bool bRedraw = false)
        {
            // Builds a text shape received from the peer, using the caller's id. localShapeIndex
            // is left unchanged, and the local tool switches to text.
            Shape drawingShape = new ShapeText(color, size, ShapeText.enumFontType.FontDefault, false, false);
            (drawingShape as ShapeText).Text = textValue;

            if (drawingShape != null)
            {
                drawingShape.SetPosition(ptBeginF, ptEndF, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                drawingShape.Id = shapeId;
                curShapeInfo.type = enumShapeType.enumShapeText;
                // Only the first shape with the id is removed. The loop breaks right after Remove
                // because a foreach over a changed list would throw on its next step.
                if (bRedraw)
                {
                    foreach (Shape oneShape in listShapes)
                    {
                        if (oneShape.Id == shapeId)
                        {
                            listShapes.Remove(oneShape);
                            break;
                        }
                    }
                }
                listShapes.Add(drawingShape);

                // 刷新窗口
                pictureBoxBoard.Invalidate();
            }
        }
        /// <summary>
        /// 指定图元绘制
        /// </summary>
        /// <param name="shapeId">形状id</param>
        /// <param name="isDraw">操作性标志，false则不绘制，true才绘制</param>
        /// <param name="bRedraw">强制重绘标志，是会先将本地的形状擦除</param>
        /// <returns></returns>
        public int DrawShape(int shapeId, int type, int size, Color color, PointF ptBeginF, PointF ptEndF, bool isDraw, bool bRedraw = false)
        {
            // Replays a peer line, rectangle or arrow. Any existing shape with the same id is
            // always replaced, whatever bRedraw is. An unknown type returns NullShape and leaves
            // the tool unchanged.
            Shape drawingShape = null;
            this.Cursor = Cursors.Default;
            enumShapeType savedType = curShapeInfo.type;
            switch (type)
            {
                case (int)enumShapeType.enumShapeLine:
                    curShapeInfo.type = enumShapeType.enumShapeLine;
                    drawingShape = new ShapeLine(color, size);
                    break;
                case (int)enumShapeType.enumShapeRectangle:
                    curShapeInfo.type = enumShapeType.enumShapeRectangle;
                    drawingShape = new ShapeRectangle(color, size);
                    break;
                case (int)enumShapeType.enumShapeArrow:
                    curShapeInfo.type = enumShapeType.enumShapeArrow;
                    drawingShape = new ShapeArrow(color, size);
                    break;
            }

            if (drawingShape != null)
            {
                drawingShape.SetPosition(ptBeginF, ptEndF, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                drawingShape.Id = shapeId;
                foreach (Shape oneShape in listShapes)
                {
                    if (oneShape.Id == shapeId)
                    {
                        listShapes.Remove(oneShape);
                        break;
                    }
                }
                listShapes.Add(drawingShape);

                // 刷新窗口
                pictureBoxBoard.Invalidate();

                // isDraw false sets the tool to None, which turns off local drawing. isDraw true
                // puts back the tool that was saved on entry.
                if (!isDraw)
                {
                    curShapeInfo.type = enumShapeType.enumShapeNone;
                }
                else
                {
                    curShapeInfo.type = savedType;
                }
                return GraphicErr.GraphOK;
            }
            return GraphicErr.NullShape;
        }
        /// <summary>
        /// 指定路径图元绘制
        /// </summary>
        /// <param name="shapeId">形状id</param>
        /// <param name="listPoints">写字板的路径点列表</param>
        /// <param name="isDraw">操作性标志，false则不绘制，true才绘制</param>
        /// <param name="bRedraw">强制重绘标志，是会先将本地的形状擦除</param>
        /// <returns></returns>
        public int DrawShape(int shapeId, int type, int size, Color color, List<PointF> listPoints, bool isDraw, bool bRedraw = false)
        {
            Shape drawingShape = null;

            // An empty point list returns GraphOK without changing anything. A type other than
            // polyline returns InvalidShape.
            if (listPoints.Count == 0)
            {
                return GraphicErr.GraphOK;
            }
            this.Cursor = Cursors.Default;

            enumShapeType savedType = curShapeInfo.type;

            if (type == (int)enumShapeType.enumShapePoliyLine)
            {
                curShapeInfo.type = enumShapeType.enumShapePoliyLine;
                drawingShape = new ShapePolyLine(color, size);
            }
            else
            {
                return GraphicErr.InvalidShape;
            }

            if (drawingShape != null)
            {
                for (int i = 0; i < listPoints.Count; i++)
                {
                    // Each point is fed in order through SetPosition with the same start and end,
                    // the same call the mouse path makes while drawing.
                    drawingShape.SetPosition(listPoints[i], listPoints[i], pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
                }
                drawingShape.Id = shapeId;

                foreach (Shape oneShape in listShapes)
                {
                    if (oneShape.Id == shapeId)
                    {
                        listShapes.Remove(oneShape);
                        break;
                    }
                }
                listShapes.Add(drawingShape);

                // 刷新窗口
                pictureBoxBoard.Invalidate();

                if (!isDraw)
                {
                    curShapeInfo.type = enumShapeType.enumShapeNone;
                }
                else
                {
                    curShapeInfo.type = savedType;
                }
                return GraphicErr.GraphOK;
            }
            return GraphicErr.NullShape;
        }

        /// <summary>
        /// 移动激光位置
        /// </summary>
        /// <param name="ptLocation">激光坐标</param>
        public void MoveLaser(PointF ptLocation)
        {
            // Converts the peer's relative position to board coordinates and moves the system
            // cursor there through this form's screen mapping. The tool becomes laser, but
            // laserTimer is not started.
            pictureBoxBoard.Focus();
            Point ptTranslation = Shape.InvalidPoint;
            Shape.Convert2BoardAbsolutePos(ptLocation, ref ptTranslation, pictureBoxBoard.Size, pictureBoxBoard.Size, imgRect.Size);
            Cursor.Position = this.PointToScreen(ptTranslation);
            curShapeInfo.type = enumShapeType.enumShapeLaser;
            this.Cursor = cursorLaser;
        }
        #endregion 接口函数

        /// <summary>
        /// 释放窗口资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timers are disposed only on an explicit dispose, together with the designer
            // components.
            if (disposing)
            {
                laserTimer.Dispose();
                drawingTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化窗口布局
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(681, 442);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GraphBoardWindow";
            this.Opacity = 0.01D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.White;
            this.SizeChanged += new System.EventHandler(this.pictureBoxBoard_SizeChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBoard_MouseDown);
            this.MouseEnter += new System.EventHandler(this.pictureBoxBoard_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.pictureBoxBoard_MouseLeave);
            this.MouseHover += new System.EventHandler(this.pictureBoxBoard_MouseHover);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBoard_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBoard_MouseUp);
            this.ResumeLayout(false);
        }
    }

}
