/*
 * Provides a drawing toolbar with tool buttons, a colour box, a line-width box and a font-size
 * box. It reports the current tool and style to its owner through EventUpdateShapeStyle. The owner
 * passes the active tool back through the write-only ShapeType. The change handlers use that value
 * to decide whether a colour, width or size change is reported, and which size goes with it. The
 * constructor fills a static colour table from the swatch backgrounds, which the static lookup
 * methods read. It also hides most tools when the user is a student.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// PlayDocGraphBar.xaml 的交互逻辑
    /// </summary>
    public partial class PlayDocGraphBar : UserControl
    {
        /// <summary>
        /// The size argument carries the line width for line-style shapes and the font size for
        /// text. Tools without a style get 0 for both colour and size.
        /// </summary>
        public delegate void DelegateUpdateShapeStyle(libGraphicBoardCtrl.enumShapeType type, int colorIndex, int size);
        /// <summary>
        /// Each raise checks this field for null, so with no subscriber nothing is reported.
        /// </summary>
        public DelegateUpdateShapeStyle EventUpdateShapeStyle;
        /// <summary>
        /// The buttons never update this field; it changes only through this setter. If the owner
        /// never sets it, shapeType stays enumShapeNone and every tool click counts as a change.
        /// </summary>
        public libGraphicBoardCtrl.enumShapeType ShapeType
        {
            set { shapeType = value; }
        }

        /// <summary>
        /// The table is static and so is shared by every instance. Each constructor overwrites the
        /// entries from its own swatches, so lookups reflect the bar built last.
        /// </summary>
        static Dictionary<enumColorType, System.Windows.Media.Color> dicColor = new Dictionary<enumColorType, System.Windows.Media.Color>();
        int fontSize;
        int lineWidth;
        int colorIndex;
        libGraphicBoardCtrl.enumShapeType shapeType = libGraphicBoardCtrl.enumShapeType.enumShapeNone;
        /// <summary>
        /// The buttons are kept in a list so UpdateGraphShapeState can set their borders in a
        /// single loop.
        /// </summary>
        List<UserControl> listGraphCtrl = new List<UserControl>();

        public PlayDocGraphBar()
        {
            InitializeComponent();
            listGraphCtrl.Add(btnGraphLaser);
            listGraphCtrl.Add(btnGraphPoliyLine);
            listGraphCtrl.Add(btnGraphLine);
            listGraphCtrl.Add(btnGraphRect);
            listGraphCtrl.Add(btnGraphArrow);
            listGraphCtrl.Add(btnGraphText);
            listGraphCtrl.Add(btnGraphPick);
            listGraphCtrl.Add(btnGraphErase);
            listGraphCtrl.Add(btnGraphClear);
            // Passing null matches no button, so every border starts at zero thickness.
            UpdateGraphShapeState(null);

            // If a swatch background is not a SolidColorBrush, the cast yields null and reading
            // Color throws. The same happens if the font box text does not parse as a number. The
            // exception is only logged, so the remaining colours stay unset and fontSize or
            // lineWidth keep 0.
            try
            {
                dicColor[enumColorType.enumColorBlack] = (colorItemBlack.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorGray] = (colorItemGray.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorWhite] = (colorItemWhite.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorOrange] = (colorItemOrange.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorYellow] = (colorItemYellow.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorGreen] = (colorItemGreen.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorBlue] = (colorItemBlue.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorPurple] = (colorItemPurple.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorPink] = (colorItemPink.Background as System.Windows.Media.SolidColorBrush).Color;
                dicColor[enumColorType.enumColorRed] = (colorItemRed.Background as System.Windows.Media.SolidColorBrush).Color;
                fontSize = int.Parse(comboBoxFontSize.Text);
                // The width is three times the position in the list: index 0 gives 3, index 2
                // gives 9, and no selection (-1) gives 0.
                lineWidth = (comboBoxWidth.SelectedIndex + 1) * 3;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message, this.GetType().Name);
            }

            if (UserInfo.userType == enuClientType.Student)
            {
                btnGraphLaser.Visibility = Visibility.Collapsed;
                btnGraphText.Visibility = Visibility.Collapsed;
                btnGraphPick.Visibility = Visibility.Collapsed;
                btnGraphErase.Visibility = Visibility.Collapsed;
                btnGraphClear.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Any int is cast to enumColorType. A value with no entry, including one left unset by a
        /// failed constructor, falls back to opaque black.
        /// </summary>
        public static System.Windows.Media.Color GetColorValueByType(int type)
        {
            if (dicColor.ContainsKey((enumColorType)type))
                return dicColor[(enumColorType)type];
            else
                return System.Windows.Media.Color.FromRgb(0, 0, 0);
        }

        /// <summary>
        /// This is a linear search that returns the first key whose colour is equal in every
        /// channel, alpha included. If no colour matches it returns 0.
        /// </summary>
        public static int GetColorTypeByValue(System.Windows.Media.Color color)
        {
            foreach (var item in dicColor)
            {
                if (item.Value == color)
                    return (int)item.Key;
            }
            return 0;
        }

        #region 绘图工具栏
        /// <summary>
        /// 颜色选择改变
        /// </summary>
        private void comboBoxColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index is stored and reported as the colour index, with no mapping to
            // colour values.
            int index = comboBoxColor.SelectedIndex;
            if (colorIndex != index)
            {
                colorIndex = index;
                if (EventUpdateShapeStyle != null)
                {
                    // Only line-style and text tools are told about a colour change. For any other
                    // tool the new index is only stored and is sent when a line or text tool is
                    // chosen later.
                    if (IsLineStyleShape(shapeType))
                        EventUpdateShapeStyle(shapeType, colorIndex, lineWidth);
                    else if (IsTextStyleShape(shapeType))
                        EventUpdateShapeStyle(shapeType, colorIndex, fontSize);
                }
            }
        }

        /// <summary>
        /// 是否为线形图形
        /// </summary>
        private bool IsLineStyleShape(libGraphicBoardCtrl.enumShapeType type)
        {
            switch (type)
            {
                case libGraphicBoardCtrl.enumShapeType.enumShapeLine:
                case libGraphicBoardCtrl.enumShapeType.enumShapeRectangle:
                case libGraphicBoardCtrl.enumShapeType.enumShapeArrow:
                case libGraphicBoardCtrl.enumShapeType.enumShapePoliyLine:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 是否为文字图形
        /// </summary>
        private bool IsTextStyleShape(libGraphicBoardCtrl.enumShapeType type)
        {
            return type == libGraphicBoardCtrl.enumShapeType.enumShapeText;
        }

        /// <summary>
        /// 画笔粗细改变
        /// </summary>
        private void comboBoxWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses the same index-to-width rule as the constructor, so index 1 gives width 6.
            int width = (comboBoxWidth.SelectedIndex + 1) * 3;
            if (lineWidth != width)
            {
                lineWidth = width;
                if (EventUpdateShapeStyle != null && IsLineStyleShape(shapeType))
                    EventUpdateShapeStyle(shapeType, colorIndex, lineWidth);
            }
        }

        /// <summary>
        /// 字体大小改变
        /// </summary>
        private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If no ComboBoxItem is selected, or its content is not a number, the exception is
                // logged and fontSize keeps its value.
                int size = int.Parse((comboBoxFontSize.SelectedItem as ComboBoxItem).Content.ToString());
                if (fontSize != size)
                {
                    fontSize = size;
                    if (EventUpdateShapeStyle != null && shapeType == libGraphicBoardCtrl.enumShapeType.enumShapeText)
                        EventUpdateShapeStyle(shapeType, colorIndex, fontSize);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message, this.GetType().Name);
            }
        }

        /// <summary>
        /// 更新绘图按钮选中状态，清除按钮不保留选中状态
        /// </summary>
        public void UpdateGraphShapeState(UserControl ctrl)
        {
            if (ctrl != null)
                ctrl.Focus();
            for (int i = 0; i < listGraphCtrl.Count; i++)
            {
                // A click on the clear button exits at the first pass, so no border changes. The
                // previously chosen tool stays highlighted, because clearing is an action, not a
                // tool.
                if (ctrl == btnGraphClear)//清除按钮不保留选中状态
                    break;
                // The chosen button gets a 2-pixel border and all others get 0. A null or unknown
                // control therefore clears every border.
                if (ctrl == listGraphCtrl[i])
                    listGraphCtrl[i].BorderThickness = new Thickness(2.0);
                else
                    listGraphCtrl[i].BorderThickness = new Thickness(0.0);
            }
        }

        private void btnGraphSelect_Click(object sender, RoutedEventArgs e)
        {
            // If the click came from none of the listed buttons, the type stays enumShapeNone and
            // no event is raised.
            libGraphicBoardCtrl.enumShapeType type = libGraphicBoardCtrl.enumShapeType.enumShapeNone;
            if (e.OriginalSource == btnGraphLaser)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapeLaser;
                // An event is raised only when the tool differs from shapeType, so clicking the
                // current tool again is silent. Laser, erase and pick carry no style and pass 0,
                // 0.
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, 0, 0);
            }
            else if (e.OriginalSource == btnGraphLine)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapeLine;
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, colorIndex, lineWidth);
            }
            else if (e.OriginalSource == btnGraphPoliyLine)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapePoliyLine;
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, colorIndex, lineWidth);
            }
            else if (e.OriginalSource == btnGraphRect)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapeRectangle;
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, colorIndex, lineWidth);
            }
            else if (e.OriginalSource == btnGraphArrow)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapeArrow;
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, colorIndex, lineWidth);
            }
            else if (e.OriginalSource == btnGraphText)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapeText;
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, colorIndex, fontSize);
            }
            else if (e.OriginalSource == btnGraphErase)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapeErase;
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, 0, 0);
            }
            else if (e.OriginalSource == btnGraphClear)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapeClear;
                // Clear has no change check, so each click asks the owner to clear again.
                if (EventUpdateShapeStyle != null)
                    EventUpdateShapeStyle(type, 0, 0);
            }
            else if (e.OriginalSource == btnGraphPick)
            {
                type = libGraphicBoardCtrl.enumShapeType.enumShapePick;
                if (EventUpdateShapeStyle != null && type != shapeType)
                    EventUpdateShapeStyle(type, 0, 0);
            }
            // OriginalSource is cast to UserControl. If the source is any other element, null is
            // passed and every button border is cleared.
            UpdateGraphShapeState(e.OriginalSource as UserControl);
        }
        #endregion
    }
}
