/*
 * Freehand stroke built one point at a time. Each call to the Point overload of SetPosition adds a
 * board point, records its image-relative form and widens the bounding box kept in ptRealBegin
 * (top-left) and ptRealEnd (bottom-right). The stroke is drawn as a smooth curve through the board
 * points and hit-tested segment by segment. A move replays the shifted points through SetPosition.
 * The relative point list is guarded by lock(this).
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using dw = System.Diagnostics.Debug;

namespace libGraphicBoardCtrl
{
    class ShapePolyLine : Shape
    {
        List<Point>  linePathPoints       = new List<Point>();
        List<PointF> lineRelativePathPoints = new List<PointF>();

        /// <summary>
        /// Returns a copy taken under the lock, so the caller can walk it while points are still
        /// being added.
        /// </summary>
        public List<PointF> LineRelativePathPoints
        {
            get 
            { 
                lock(this)
                {
                    List<PointF> ptList = new List<PointF>();
                    ptList.AddRange(lineRelativePathPoints);
                    return ptList;
                }
            }
           
        }


        Pen graphicPen;

        public override Color ShapeColor
        {
            get { return graphicPen.Color; }
        }

        public override int ShapeSize
        {
            get { return (int)graphicPen.Width; }

        }
        public ShapePolyLine(Color color, int lineWidth)
        {
            graphicPen = new System.Drawing.Pen(color, lineWidth);
            this.type = enumShapeType.enumShapePoliyLine;
            // Starts empty with both corners marked InvalidPoint, which SetPosition uses to
            // recognise the first point.
            ResetShape();
        }

        private void ResetShape()
        {
            linePathPoints.Clear();
            lineRelativePathPoints.Clear();
            ptRealBegin = InvalidPoint;
            ptRealEnd = InvalidPoint;
        }

        public override void Drawing(System.Drawing.Graphics graphic)
        {
            try
            {
                if (linePathPoints.Count > 1)
                {
                    Point[] toDraw = new Point[linePathPoints.Count];
                    for(int i=0;i<toDraw.Length;i++)
                    {
                        toDraw[i] = linePathPoints[i];
                    }
                    // DrawCurve draws a cardinal spline and needs at least two points, hence the
                    // count check above.
                    graphic.DrawCurve(graphicPen, toDraw);
                    if (Selected)
                    {
                        graphic.DrawRectangle(Shape.selectMarkPen, rectSelectBegin);
                        graphic.DrawRectangle(Shape.selectMarkPen, rectSelectEnd);
                    }
                    
                }
                
            }
            catch (Exception ex)
            {
                dw.WriteLine("Exception in Shape draw:" + ex.ToString());
            }
        }

        public override void SetPosition(Point ptBegin, Point ptEnd, Size imgSize, Size boardSize, Size metaRectSize)
        {
            // Caps the stroke: once more than 3000 points are held, further points are dropped, so
            // at most 3001 are kept.
            if (linePathPoints.Count > 3000)
                return;

            // Only ptEnd is used; ptBegin is ignored.
            linePathPoints.Add(ptEnd);
            PointF ptRelative = InvalidPointF;
            if (Convert2ImgRelativePos(ptEnd, ref ptRelative, imgSize, boardSize, metaRectSize))
            {
                // A point that fails conversion is still drawn but gets no relative entry, so the
                // two lists can differ in length.
                lock (this)
                {
                    lineRelativePathPoints.Add(ptRelative);
                }
            }

            // Bounding box example: the points (10,20) then (5,30) first set both corners to
            // (10,20), then widen them to a top-left of (5,20) and a bottom-right of (10,30).
            if(ptRealBegin == InvalidPoint)
                ptRealBegin = linePathPoints[0];

            if(ptRealEnd == InvalidPoint)
                ptRealEnd = linePathPoints[0];

            if(ptRealBegin.X > ptEnd.X)
                ptRealBegin.X = ptEnd.X;

            if(ptRealBegin.Y > ptEnd.Y)
                ptRealBegin.Y = ptEnd.Y;

            if(ptRealEnd.X < ptEnd.X)
                ptRealEnd.X = ptEnd.X;

            if(ptRealEnd.Y < ptEnd.Y)
                ptRealEnd.Y = ptEnd.Y;

            if (Selected)
                UpdateSelectedRect();
        }

        /// <summary>
        /// Adds the converted end point to the drawn path only; the relative list and the bounding
        /// box do not change.
        /// </summary>
        public override void SetPosition(PointF ptRelativeBegin, PointF ptRelativeEnd, Size imgSize, Size boardSize, Size metaRectSize)
        {
            Point ptAbs = InvalidPoint;
            if (Convert2BoardAbsolutePos(ptRelativeEnd, ref ptAbs, imgSize, boardSize, metaRectSize))
            {
                linePathPoints.Add(ptAbs);
            }
        }

        public override void MovePosition(int offsetX, int offsetY, Size imgSize, Size boardSize, Rectangle imgRect)
        {
            List<Point> linePtsMoved = new List<Point>();
            for (int i = 0; i < linePathPoints.Count; i++ )
            {
                Point ptMoved = linePathPoints[i];
                ptMoved.Offset(offsetX, offsetY);
                // If any shifted point would leave the image, the whole stroke stays where it was.
                if (!IsPointInImg(ptMoved, imgRect))
                    return ;
                linePtsMoved.Add(ptMoved);
            }

            lock(this)
            {
                // Replaying the points through SetPosition rebuilds the relative list and the
                // bounding box; Monitor locks are re-entrant, so the lock taken again inside
                // SetPosition does not block.
                ResetShape();
                for (int j = 0; j < linePtsMoved.Count; j++)
                {
                    SetPosition(linePtsMoved[j], linePtsMoved[j], imgSize, boardSize, imgRect.Size);
                }
            }

        }

        public override bool IsMouseOver(Point ptMouse)
        {
            Rectangle testRect = new Rectangle(ptMouse.X - 5, ptMouse.Y - 5, 10, 10);

            if (linePathPoints.Count >= 2)
            {
                
                // Tests each pair of neighbouring points as a segment; a stroke with a single
                // point never reports a hit.
                for(int i=0;i < linePathPoints.Count-1;i++)
                {
                    if (IsLineIntersectRect(linePathPoints[i], linePathPoints[i+1], testRect))
                        return true;
                }
            }

            
            return false;
        }

    }
}
