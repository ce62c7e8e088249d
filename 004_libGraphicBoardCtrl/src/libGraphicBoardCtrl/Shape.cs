/*
 * Abstract base for shapes drawn over a displayed page image, plus the coordinate and hit-test
 * helpers its subclasses share. Each shape keeps its position in two forms: pixel points on the
 * board (ptRealBegin/ptRealEnd) and fractions of the original image size
 * (ptRelativeBegin/ptRelativeEnd), which let a shape be placed again when the image is shown at
 * another size. Subclasses implement both SetPosition overloads: one turns board pixels into
 * relative values through Convert2ImgRelativePos, and the other turns relative values back into
 * pixels through Convert2BoardAbsolutePos. Selection draws two 6×6 handles on the real points, and
 * mouse hits are tested with the segment and rectangle helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace libGraphicBoardCtrl
{
    public abstract class Shape
    {
        /// <summary>
        /// Plain data carriers for a shape's type, colour and pen size; the output variants add an
        /// id, end points or a point list, and text.
        /// </summary>
        public struct stShapeInfo
        {
            public enumShapeType type;
            public Color color;
            public int size;
        }

        public struct stShapeInfoOut
        {
            public enumShapeType type;
            public int id;
            public Color color;
            public int size;
            public PointF ptBegin;
            public PointF ptEnd;
            public string textValue;
        }

        /// <summary>
        /// Same as stShapeInfoOut, but with a list of points in place of the two end points.
        /// </summary>
        public struct stShapeInfoOutEx
        {
            public enumShapeType type;
            public int id;
            public Color color;
            public int size;
            public List<PointF> listPoints;
            public string textValue;
        }


        public struct stShapeOptOut
        {
            public enumShapeType type;   //形状类型
            public PointF ptLocation;    //选框位置
            public int shapeId;          //绘制的Itemid,-1表示还没建立绘制Item
        }


        /// <summary>
        /// Sentinel for "not set". ShapePolyLine compares its corners against InvalidPoint.
        /// </summary>
        public static PointF InvalidPointF = new PointF(-1, -1);
        /// <summary>
        /// Integer counterpart that marks ptRealBegin and ptRealEnd as not yet set; a real point at
        /// (-1,-1) cannot be told apart from it.
        /// </summary>
        public static Point InvalidPoint = new Point(-1, -1);

        /// <summary>
        /// One pen shared by all shapes for drawing the selection handles.
        /// </summary>
        protected static Pen selectMarkPen = new Pen(Color.DarkRed, 2);

        /// <summary>
        /// 界面显示的绝对坐标
        /// </summary>
        protected Point ptBegin;
        /// <summary>
        /// Raw board points as last passed to the Point overload of SetPosition;
        /// ConvertPositionRect reads these fields, not the real points.
        /// </summary>
        protected Point ptEnd;

       

        /// <summary>
        /// 原图片相对位置起始坐标
        /// </summary>
        protected PointF ptRelativeBegin;
        public PointF PointRelativeBegin
        {
            get
            {
                return ptRelativeBegin;
            }
        }
        /// <summary>
        /// 原图片相对位置结束坐标
        /// </summary>
        protected PointF ptRelativeEnd;
        public PointF PointRelativeEnd
        {
            get
            {
                return ptRelativeEnd;
            }
        }

        /// <summary>
        /// 图片缩放后的绝对起始点坐标
        /// </summary>
        protected Point ptRealBegin = InvalidPoint;
        public Point PointRealBegin
        {
            get
            {
                return ptRealBegin;
            }
        }
        /// <summary>
        /// 图片缩放后的绝对结束点坐标
        /// </summary>
        protected Point ptRealEnd = InvalidPoint;
        public Point PointRealEnd
        {
            get
            {
                return ptRealEnd;
            }
        }

        /// <summary>
        /// ShapeType
        /// </summary>
        protected enumShapeType type;
        public enumShapeType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// The area the base IsMouseOver tests; the line shapes in this document override
        /// IsMouseOver with tests on their segments.
        /// </summary>
        protected Rectangle realRect;

        public int Id;
 

        /// <summary>
        /// 选中期间的框框
        /// </summary>
        public Rectangle rectSelectBegin;
        /// <summary>
        /// rectSelectBegin and rectSelectEnd are the handle squares drawn while Selected, and
        /// UpdateSelectedRect rebuilds them.
        /// </summary>
        public Rectangle rectSelectEnd;
        private bool selected = false;
        public bool Selected
        {
            get { return selected; }
            // Handles are rebuilt only when selection is switched on, from the real points at that
            // moment; later moves refresh them only where a SetPosition override does so while
            // Selected.
            set 
            {
                selected = value;
                if(selected)
                {
                    UpdateSelectedRect();
                }
            }
        }

        public Shape()
        {
            ;
        }

        public abstract void Drawing(Graphics graphic);

        public abstract void SetPosition(Point ptBegin, Point ptEnd, Size imgSize, Size boardSize, Size metaRect);
        public abstract void SetPosition(PointF ptRelativeBegin, PointF ptRelativeEnd, Size imgSize, Size boardSize, Size metaRect);

        protected bool IsPointInImg(Point ptCurrent, Rectangle imgRect)
        {
            // The test is strict, so a point on an edge counts as outside: with Left at 100, X =
            // 100 is rejected.
            if (ptCurrent.X <= imgRect.Left || ptCurrent.Y <= imgRect.Top || ptCurrent.X >= imgRect.Right || ptCurrent.Y >= imgRect.Bottom)
                return false;
            return true;
        }

        /// <summary>
        /// Shifts both real points by the offset and reapplies them through SetPosition, passing
        /// imgRect.Size as the displayed image size; if either moved point would leave imgRect, the
        /// shape stays where it was.
        /// </summary>
        public virtual void MovePosition(int offsetX, int offsetY, Size imgSize, Size boardSize, Rectangle imgRect)
        {
            Point ptNewBegin = PointRealBegin;
            Point ptNewEnd = PointRealEnd;

            ptNewBegin.Offset(offsetX, offsetY);
            ptNewEnd.Offset(offsetX, offsetY);

            if (IsPointInImg(ptNewBegin, imgRect) && IsPointInImg(ptNewEnd, imgRect))
                SetPosition(ptNewBegin, ptNewEnd, imgSize, boardSize, imgRect.Size);
        }

        public abstract int ShapeSize{ get; }
        public abstract Color ShapeColor { get; }
        /// <summary>
        /// Orders ptBegin and ptEnd into a top-left and a bottom-right corner, whatever direction
        /// the drag went. Two different points match exactly one case; for example, begin (50,10)
        /// and end (20,40) match the third case and yield (20,10) and (50,40). When the two points
        /// are equal, no case matches and the ref arguments keep the values passed in.
        /// </summary>
        protected void ConvertPositionRect(ref Point ptRectBegin, ref Point ptRectEnd)
        {
            //所选的4种覆盖位置分别处理

            if (ptBegin.X < ptEnd.X && ptBegin.Y >= ptEnd.Y)
            {
                ptRectBegin = new Point(ptBegin.X, ptEnd.Y);
                ptRectEnd = new Point(ptEnd.X, ptBegin.Y);
            }

            if (ptBegin.X >= ptEnd.X && ptBegin.Y > ptEnd.Y)
            {
                ptRectBegin = ptEnd;
                ptRectEnd = ptBegin;
            }

            if (ptBegin.X > ptEnd.X && ptBegin.Y <= ptEnd.Y)
            {
                ptRectBegin = new Point(ptEnd.X, ptBegin.Y);
                ptRectEnd = new Point(ptBegin.X, ptEnd.Y);
            }

            if (ptBegin.X <= ptEnd.X && ptBegin.Y < ptEnd.Y)
            {
                ptRectBegin = ptBegin;
                ptRectEnd = ptEnd;
            }
        }



        /// <summary>
        /// 演示页面中绝对位置转换在图片显示的相对位置
        /// </summary>
        /// <param name="ptBoard">演示页面中绝对位置</param>
        /// <param name="ptImgRelative">原图中相对位置</param>
        /// <param name="imgSize"></param>
        /// <param name="boardSize"></param>
        /// <param name="metaRect"></param>
        /// <returns></returns>
        public static bool Convert2ImgRelativePos(Point ptBoard, ref PointF ptImgRelative, Size imgSize, Size boardSize, Size metaRect)
        {
            //计算图片显示区域矩形，区域位于board中间，相对board左右，上下的坐标偏移
            int xOffset = metaRect.Width == boardSize.Width ? 0 : (boardSize.Width - metaRect.Width) / 2;
            // Example: a board of 1000×800 showing an 800×600 image area in its centre gives
            // offsets of 100 and 100. With an original image of 1600×1200, board point (500,400)
            // becomes (400,300) in the shown image, the scale 600/1200 = 0.5 maps that to
            // (800,600), and the result is (0.5,0.5). Odd size differences are cut down by integer
            // division.
            int yOffset = metaRect.Height == boardSize.Height ? 0 : (boardSize.Height - metaRect.Height) / 2;

            //根据偏移量计算绝对坐标相对与当前图片显示区域的坐标
            int xOffsetForImg = ptBoard.X - xOffset;
            // Only points left of or above the shown image are refused; points past its right or
            // bottom edge still convert and give values above 1.
            int yOffsetForImg = ptBoard.Y - yOffset;

            //保证显示坐标转换而来的图片坐标为正数
            if (xOffsetForImg < 0 || yOffsetForImg < 0)
                return false;

            //计算当前缩放比，用于相对图片的相对坐标
            double scale = (double)metaRect.Height / imgSize.Height;

            //计算显示坐标相对图片原有坐标
            PointF ptOriginal = new PointF((float)(xOffsetForImg / scale), (float)(yOffsetForImg / scale));

            //计算图片原有坐标为图片的相对坐标
            ptImgRelative.X = ptOriginal.X / imgSize.Width;
            // The scale comes from the height ratio alone, so X maps correctly only when the image
            // is shown with its aspect ratio kept.
            ptImgRelative.Y = ptOriginal.Y / imgSize.Height;

            return true;
        }

        /// <summary>
        /// Reverses Convert2ImgRelativePos: with the sizes of the example above, (0.5,0.5) gives
        /// (800,600), dividing by the scale of 2 gives (400,300), and adding the offsets gives
        /// (500,400). It returns true in every case.
        /// </summary>
        public static bool Convert2BoardAbsolutePos(PointF ptImgRelative, ref Point ptBoard, Size imgSize, Size boardSize, Size metaRect)
        {
            //将相对的点恢复成映射前图片的原始大小坐标点
            PointF ptOriginal = new PointF();
            ptOriginal.X = ptImgRelative.X * imgSize.Width;
            ptOriginal.Y = ptImgRelative.Y * imgSize.Height;

            //获取原始图片与显示图片的大小比例
            double scale = (double)imgSize.Height / metaRect.Height;

            //通过原始图片坐标反推到显示图片的坐标大小
            int xOffsetForImg = (int)(ptOriginal.X / scale);
            // The casts truncate toward zero, so a round trip through both conversions can land
            // one pixel short.
            int yOffsetForImg = (int)(ptOriginal.Y / scale);

            //计算白板与显示图片的偏移
            int xOffset = metaRect.Width == boardSize.Width ? 0 : (boardSize.Width - metaRect.Width) / 2;
            int yOffset = metaRect.Height == boardSize.Height ? 0 : (boardSize.Height - metaRect.Height) / 2;

            //通过显示图片的坐标与偏移获取最终绘制坐标
            ptBoard.X = xOffsetForImg + xOffset;
            ptBoard.Y = yOffsetForImg + yOffset;

            return true;
        }

        
        
        /// <summary> 
        /// 判断点(ptTest)相对直线(ptStart-ptEnd)的方向
        /// </summary> 
        /// <param name="ptStart">起始坐标</param> 
        /// <param name="ptEnd">结束坐标</param> 
        /// <param name="ptTest">待检测点</param> 
        /// <returns>0-共线，1-点在左边，-1-点在右边</returns> 
        protected static int PointAtLineDirection(Point ptStart, Point ptEnd, Point ptTest)
        {
            // Moving both ends so that ptTest sits at the origin makes the cross product below a
            // signed area, and its sign gives the side.
            ptStart.X -= ptTest.X;
            ptStart.Y -= ptTest.Y;
            ptEnd.X -= ptTest.X;
            ptEnd.Y -= ptTest.Y;
            // Example: start (0,0), end (10,0), test (5,5) become (-5,-5) and (5,-5); the cross
            // product is (-5)(-5) - (-5)(5) = 50, so the result is 1.
            int crossProduct = ptStart.X * ptEnd.Y - ptStart.Y * ptEnd.X;

            if (crossProduct == 0)
            {
                return 0;
            }
            else if (crossProduct > 0)
            {
                return 1;
            }
            else if (crossProduct < 0)
            {
                return -1;
            }

            return 0;
        }

        /// <summary> 
        /// 判断两直线(ptLine1Start-ptLine1End)与(ptLine2Start-ptLine2End)是否相交(测试) 
        /// </summary> 
        /// <param name="ptLine1Start">直线1起始坐标</param> 
        /// <param name="ptLine1End">直线1结束坐标</param> 
        /// <param name="ptLine2Start">直线2起始坐标</param> 
        /// <param name="ptLine2End">直线2结束坐标</param> 
        /// <returns>是否相交</returns> 
        protected static bool IsTwoLineIntersect(Point ptLine1Start, Point ptLine1End, Point ptLine2Start, Point ptLine2End)
        {
            // Each segment's ends must not lie strictly on the same side of the other segment. A
            // result of 0 (touching) counts as intersecting; collinear segments must also overlap.
            int i1 = PointAtLineDirection(ptLine2Start, ptLine2End, ptLine1Start);
            int i2 = PointAtLineDirection(ptLine2Start, ptLine2End, ptLine1End);
            if (i1 * i2 > 0)
            {
                return false;
            }

            int i3 = PointAtLineDirection(ptLine1Start, ptLine1End, ptLine2Start);
            int i4 = PointAtLineDirection(ptLine1Start, ptLine1End, ptLine2End);
            if (i3 * i4 > 0)
            {
                return false;
            }

            // When all four points lie on one line, the two segments must also overlap on both
            // axes; for example, (0,0)-(2,0) and (3,0)-(5,0) give a largest minimum of 3 above a
            // smallest maximum of 2, so they do not intersect.
            if (i1 == 0 && i2 == 0 && i3 == 0 && i4 == 0)
                return Math.Max(Math.Min(ptLine1Start.X, ptLine1End.X), Math.Min(ptLine2Start.X, ptLine2End.X)) <= Math.Min(Math.Max(ptLine1Start.X, ptLine1End.X), Math.Max(ptLine2Start.X, ptLine2End.X))
                    && Math.Max(Math.Min(ptLine1Start.Y, ptLine1End.Y), Math.Min(ptLine2Start.Y, ptLine2End.Y)) <= Math.Min(Math.Max(ptLine1Start.Y, ptLine1End.Y), Math.Max(ptLine2Start.Y, ptLine2End.Y));

            return true;
        }

        /// <summary>
        /// 判断矩形区域是否和线段相交
        /// </summary>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        protected static bool IsLineIntersectRect(Point ptStart, Point ptEnd, Rectangle rect)
        {
            // An end inside the rectangle counts at once; Rectangle.Contains leaves out the right
            // and bottom edges, but those edges are checked as segments below.
            if (rect.Contains(ptStart) || rect.Contains(ptEnd))
                return true;

            // A segment that passes through with both ends outside must cross an edge, so the four
            // edge tests cover that case.
            if (IsTwoLineIntersect(ptStart, ptEnd, new Point(rect.Left, rect.Top),       new Point(rect.Left, rect.Bottom)))
                return true;

            if (IsTwoLineIntersect(ptStart, ptEnd, new Point(rect.Left, rect.Bottom),    new Point(rect.Right, rect.Bottom)))
                return true;

            if (IsTwoLineIntersect(ptStart, ptEnd, new Point(rect.Right, rect.Bottom),   new Point(rect.Right, rect.Top)))
                return true;

            if (IsTwoLineIntersect(ptStart, ptEnd, new Point(rect.Left, rect.Top),       new Point(rect.Right, rect.Top)))
                return true;

            return false;
        }

        protected void UpdateSelectedRect()
        {
            // Each handle is a 6×6 square centred on its real point; for example, (100,50) gives a
            // square from (97,47) to (103,53).
            rectSelectBegin = new Rectangle(new Point(ptRealBegin.X - 3, ptRealBegin.Y - 3),
                                            new Size(6, 6));

            rectSelectEnd = new Rectangle(new Point(ptRealEnd.X - 3, ptRealEnd.Y - 3),
                                            new Size(6, 6));


        }





        public virtual bool IsMouseOver(Point ptMouse)
        {
            // Contains leaves out the right and bottom edges here as well.
            if (realRect.Contains(new Point(ptMouse.X, ptMouse.Y)))
                return true;

            return false;
        }

    }

}
