/*
 * Straight line shape drawn with an arrowhead at its end point. Its position arrives through the
 * two inherited SetPosition overloads: board pixels are stored as real points and converted into
 * image-relative values, or relative values are turned back into real points for redrawing. A hit
 * is a segment crossing a small box around the mouse.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using dw = System.Diagnostics.Debug;

namespace libGraphicBoardCtrl
{
    public class ShapeArrow : Shape
    {
        protected Pen graphicPen;

        public override Color ShapeColor
        {
            get { return graphicPen.Color; }
        }

        public override int ShapeSize
        {
            get { return (int)graphicPen.Width; }
        }

        public ShapeArrow(Color color, int lineWidth)
        {
            graphicPen = new System.Drawing.Pen(color, lineWidth);
            this.type = enumShapeType.enumShapeArrow;
        }

        public override void Drawing(System.Drawing.Graphics graphic)
        {
            try
            {
                
                // The arrowhead path is built in cap coordinates, which GDI+ scales by the pen
                // width, so a wider pen draws a larger head; it is rebuilt and assigned on every
                // draw.
                GraphicsPath arrowPath = new GraphicsPath();
                arrowPath.AddLine(new Point(0, -1), new Point(4, -5));
                arrowPath.AddLine(new Point(4, -5), new Point(0, 5));
                arrowPath.AddLine(new Point(0, 5), new Point(-4, -5));
                arrowPath.CloseFigure();

                CustomLineCap customArrow = new CustomLineCap(arrowPath, null);
                customArrow.SetStrokeCaps(LineCap.Round, LineCap.Round);
                graphicPen.CustomEndCap = customArrow;
                // The pen keeps its own copy of the cap.
                customArrow.Dispose();
                arrowPath.Dispose();

                
                graphic.DrawLine(graphicPen, ptRealBegin, ptRealEnd);
                if(Selected)
                {
                    graphic.DrawRectangle(Shape.selectMarkPen, rectSelectBegin);
                    graphic.DrawRectangle(Shape.selectMarkPen, rectSelectEnd);
                }
            }
            catch (Exception ex)
            {
                dw.WriteLine("Exception in Shape draw:" + ex.ToString());
            }
        }

        public override void SetPosition(Point ptBegin, Point ptEnd, Size imgSize, Size boardSize, Size metaRectSize)
        {
            this.ptBegin = ptBegin;
            this.ptEnd = ptEnd;
            this.ptRealBegin = ptBegin;
            this.ptRealEnd = ptEnd;

            PointF ptRelative = InvalidPointF;
            // A failed conversion, for a point left of or above the shown image, keeps the
            // previous relative value.
            if (Convert2ImgRelativePos(ptRealBegin, ref ptRelative, imgSize, boardSize, metaRectSize))
            {
                ptRelativeBegin = ptRelative;
            }

            ptRelative = InvalidPointF;
            if (Convert2ImgRelativePos(ptRealEnd, ref ptRelative, imgSize, boardSize, metaRectSize))
            {
                ptRelativeEnd = ptRelative;
            }

            if (Selected)
                UpdateSelectedRect();
        }

        /// <summary>
        /// Sets only the real points; ptBegin, ptEnd and the selection handles stay as they were.
        /// </summary>
        public override void SetPosition(PointF ptRelativeBegin, PointF ptRelativeEnd, Size imgSize, Size boardSize, Size metaRectSize)
        {
            Point ptAbsBegin = InvalidPoint;
            if (Convert2BoardAbsolutePos(ptRelativeBegin, ref ptAbsBegin, imgSize, boardSize, metaRectSize))
            {
                this.ptRealBegin = ptAbsBegin;
            }

            Point ptAbsEnd = InvalidPoint;
            if (Convert2BoardAbsolutePos(ptRelativeEnd, ref ptAbsEnd, imgSize, boardSize, metaRectSize))
            {
                this.ptRealEnd = ptAbsEnd;
            }
        }

        public override bool IsMouseOver(Point ptMouse)
        {
            // The 10×10 box gives the mouse a tolerance of 5 pixels on each side of the line.
            Rectangle testRect = new Rectangle(ptMouse.X - 5, ptMouse.Y - 5, 10, 10);

            if (IsLineIntersectRect(ptRealBegin, ptRealEnd, testRect))
                return true;

            return false;
        }
    }
}
