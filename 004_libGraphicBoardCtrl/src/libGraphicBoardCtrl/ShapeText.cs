/*
 * Text annotation drawn with a solid brush and a font built from a colour, a point size, a font
 * choice and bold/italic flags. Like the other shapes, it stores board points for drawing and
 * image-relative points for placing it again, and its two SetPosition overloads convert one into
 * the other. Only the start point positions the text when it is drawn.
 */
using System;
using System.Drawing;

namespace libGraphicBoardCtrl
{
    public class ShapeText : Shape
    {
        private SolidBrush textBrush;
        private Font textFont;
        private String text;

        public String Text 
        { 
            get { return text; }
            set { text = value; }
        }
        public enum enumFontType
        {
            FontDefault,
            FontChineseSong,
            FontChineseKai
        }
        public override Color ShapeColor
        {
            get { return textBrush.Color; }
        }
        public override int ShapeSize
        {
            get
            {
                // Reports the size passed to the constructor, cast back to int.
                return (int)textFont.Size;
            }
        }

        public ShapeText(Color color, int size,enumFontType fontType = enumFontType.FontDefault,bool bBold = false,bool bItalic = false)
        {
            textBrush = new SolidBrush(color);
            // The flags are OR-ed, so bBold and bItalic together give Bold | Italic, and neither
            // flag leaves Regular.
            FontStyle style = FontStyle.Regular;
            if (bItalic)
            {
                style |= FontStyle.Italic;
            }
            if (bBold)
            {
                style |= FontStyle.Bold;
            }
            // Default and unknown font types keep SimSun; the two other cases use the Chinese face
            // names in the strings below.
            string font = "SimSun";  //默认字体
            switch (fontType)
            {
                case enumFontType.FontChineseSong: //宋体
                    font = "宋体";
                    break;
                case enumFontType.FontChineseKai: //楷体
                    font = "楷体";
                    break;
                case enumFontType.FontDefault:
                default:
                    break;
            }
            // This Font constructor measures size in points.
            textFont = new Font(font, size,style);
            type = enumShapeType.enumShapeText;
        }

        public override void Drawing(Graphics graphic)
        {
            try
            {
                // The text is laid out from ptRealBegin only, so ptRealEnd and realRect neither
                // limit nor wrap it. Any drawing exception is swallowed, so one bad shape does not
                // stop the caller.
                graphic.DrawString(text, textFont, textBrush, ptRealBegin);
                if (Selected)
                {
                    graphic.DrawRectangle(Shape.selectMarkPen, rectSelectBegin);
                    graphic.DrawRectangle(Shape.selectMarkPen, rectSelectEnd);
                }
            }
            catch (System.Exception)
            {
            }
        }
        public override void SetPosition(Point ptBegin, Point ptEnd, Size imgSize, Size boardSize, Size metaRectSize)
        {
            this.ptBegin = ptBegin;
            this.ptEnd = ptEnd;
            // Unlike ShapeRectangle, the board points are copied straight into the real points
            // with no extra conversion.
            ptRealBegin = ptBegin;
            ptRealEnd = ptEnd;
            PointF ptRelBegin = Shape.InvalidPointF;
            PointF ptRelEnd = Shape.InvalidPointF;
            if (Shape.Convert2ImgRelativePos(ptRealBegin, ref ptRelBegin, imgSize, boardSize, metaRectSize))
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
            realRect = new Rectangle(ptRealBegin, new Size(ptRealEnd.X - ptRealBegin.X, ptRealEnd.Y - ptRealBegin.Y));
        }
        public override void SetPosition(PointF ptRelativeBegin, PointF ptRelativeEnd, Size imgSize, Size boardSize, Size metaRectSize)
        {
            Point ptAbsBegin = Shape.InvalidPoint;
            Point ptAbsEnd = Shape.InvalidPoint;
            // A failed conversion leaves the previous board point in place. This overload does not
            // change ptBegin, ptEnd, the stored relative points or the selection marks.
            if (Shape.Convert2BoardAbsolutePos(ptRelativeBegin, ref ptAbsBegin, imgSize, boardSize, metaRectSize))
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
