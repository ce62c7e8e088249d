/*
 * Plain straight line shape that stores its points the same way ShapeArrow does; it draws without
 * an end cap.
 */
using System;
using System.Drawing;

using dw = System.Diagnostics.Debug;


namespace libGraphicBoardCtrl
{
    public class ShapeLine : Shape
    {
        Pen graphicPen;

        public override Color ShapeColor
        {
            get { return graphicPen.Color; }
        }

        public override int ShapeSize
        {
            get { return (int)graphicPen.Width; }
        }

        public ShapeLine(Color color, int lineWidth)
        {
            graphicPen = new System.Drawing.Pen(color, lineWidth);
            this.type = enumShapeType.enumShapeLine;
        }

        public override void Drawing(System.Drawing.Graphics graphic)
        {
            try
            {
                graphic.DrawLine(graphicPen, ptRealBegin, ptRealEnd);
                if (Selected)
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
            // Raw and real points get the same board values, and the relative values are derived
            // from them below.
            this.ptBegin = this.ptRealBegin = ptBegin;
            this.ptEnd = this.ptRealEnd = ptEnd;

            PointF ptRelative = InvalidPointF;
            if (Convert2ImgRelativePos(ptRealBegin, ref ptRelative, imgSize, boardSize, metaRectSize))
            {
                ptRelativeBegin = ptRelative;
            }

            ptRelative = InvalidPointF;
            if (Convert2ImgRelativePos(ptRealEnd, ref ptRelative, imgSize, boardSize, metaRectSize))
            {
                ptRelativeEnd = ptRelative;
            }

            // Keeps the selection handles on the new ends while the line is selected.
            if (Selected)
                UpdateSelectedRect();
        }

        /// <summary>
        /// Converts relative values back to board pixels and updates only the real points; the
        /// relative values passed in are not stored.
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
            // A 10×10 box centred on the mouse: any crossing, or an end inside the box, counts as
            // a hit, which gives a tolerance of 5 pixels.
            Rectangle testRect = new Rectangle(ptMouse.X - 5, ptMouse.Y - 5, 10, 10);

            if (IsLineIntersectRect(this.ptRealBegin, this.ptRealEnd, testRect))
                return true;

            return false;
        }
    }
}
