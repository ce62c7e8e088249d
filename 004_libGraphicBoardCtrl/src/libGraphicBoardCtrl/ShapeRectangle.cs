/*
 * Rectangle annotation that keeps two copies of its corners: board pixel points for drawing and
 * image-relative points, so the same shape can be placed again when the image or board size
 * changes. One SetPosition overload takes board points and derives relative ones, and the other
 * takes relative points and derives board points. Both rebuild realRect, which Drawing strokes
 * with the stored pen.
 */
using System;
using System.Drawing;

namespace libGraphicBoardCtrl
{
    public class ShapeRectangle : Shape
    {
        private Pen graphicPen;
        public override Color ShapeColor
        {
            get { return graphicPen.Color; }
        }
        public override int ShapeSize
        {
            get
            {
                // The pen width is a float, and the cast truncates it, so a width of 2.5 reports
                // as 2.
                return (int)graphicPen.Width;
            }
        }

        public ShapeRectangle(Color color,int lineWidth)
        {
            graphicPen = new Pen(color, lineWidth);
            type = enumShapeType.enumShapeRectangle;
        }

        public override void Drawing(Graphics graphic)
        {
            try
            {
                graphic.DrawRectangle(graphicPen, realRect);
                if (this.Selected)
                {
                    graphic.DrawRectangle(Shape.selectMarkPen, rectSelectBegin);
                    graphic.DrawRectangle(Shape.selectMarkPen, rectSelectEnd);
                }
            }
            catch (System.Exception)
            { 
            }
        }
        public override void SetPosition(Point ptBegin, Point ptEnd,Size imgSize,Size boardSize,Size metaRectSize)
        {
            this.ptBegin = ptBegin;
            this.ptEnd = ptEnd;
            // ptRealBegin and ptRealEnd are passed by ref and read just below to build realRect,
            // so this call must come first.
            ConvertPositionRect(ref ptRealBegin, ref ptRealEnd);
            // The size is end minus begin: begin (10,20) and end (110,70) give a 100x50 rectangle
            // at (10,20).
            realRect = new Rectangle(ptRealBegin, new Size(ptRealEnd.X-ptRealBegin.X,ptRealEnd.Y-ptRealBegin.Y));
            PointF ptRelBegin = Shape.InvalidPointF;
            PointF ptRelEnd = Shape.InvalidPointF;           
            // When a conversion fails, the stored relative point keeps its earlier value rather
            // than the invalid placeholder.
            if (Shape.Convert2ImgRelativePos(ptRealBegin,ref ptRelBegin,imgSize,boardSize,metaRectSize))
            {
                ptRelativeBegin = ptRelBegin;
            }
            if (Shape.Convert2ImgRelativePos(ptRealEnd, ref ptRelEnd, imgSize, boardSize, metaRectSize))
            {
                ptRelativeEnd = ptRelEnd;
            }
            if (Selected)
            {
                UpdateSelectedRect();
            }
        }
        public override void SetPosition(PointF ptRelativeBegin,PointF ptRelativeEnd,Size imgSize,Size boardSize,Size metaRectSize)
        {
            Point ptAbsBegin = Shape.InvalidPoint;
            Point ptAbsEnd = Shape.InvalidPoint;
            if (Shape.Convert2BoardAbsolutePos(ptRelativeBegin, ref ptAbsBegin,imgSize,boardSize,metaRectSize))
            {
                ptRealBegin = ptAbsBegin;
            }
            if (Shape.Convert2BoardAbsolutePos(ptRelativeEnd, ref ptAbsEnd, imgSize, boardSize, metaRectSize))
            {
                ptRealEnd = ptAbsEnd;
            }
            realRect = new Rectangle(ptRealBegin, new Size(ptRealEnd.X - ptRealBegin.X, ptRealEnd.Y - ptRealBegin.Y));
        }
    }
}
