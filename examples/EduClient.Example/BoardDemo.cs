// The drawing board (part 004) in the example: a GraphBoard over an area of the form, a row of
// buttons that pick its tool as the program's toolbar does (SetShapeDrawStyle for the shapes,
// SetShapeOptStyle for pick, erase, clear and laser), and a line printed for each event it raises.
using System;
using System.Drawing;
using System.Windows.Forms;
using libGraphicBoardCtrl;

namespace EduClient.Example
{
    internal static class BoardDemo
    {
        private static readonly enumShapeType[] ShapeTools = { enumShapeType.enumShapeLine, enumShapeType.enumShapeRectangle, enumShapeType.enumShapeArrow, enumShapeType.enumShapePoliyLine, enumShapeType.enumShapeText };
        private static readonly enumShapeType[] OptTools = { enumShapeType.enumShapePick, enumShapeType.enumShapeErase, enumShapeType.enumShapeClear, enumShapeType.enumShapeLaser };

        /// <summary>The buttons take the top 30 pixels of the area and the board the rest.</summary>
        public static void Add(Form form, Rectangle area)
        {
            GraphBoard board = new GraphBoard { Bounds = new Rectangle(area.X, area.Y + 30, area.Width, area.Height - 30) };
            GraphBoardWindow window = board.graphBoardDrawWindow.graphBoardWindow;
            window.EventDrawOver += (s, redraw) => Console.WriteLine("board: " + (redraw ? "moved " : "drew ") + Name(s.type) + " #" + s.id + " from " + s.ptBegin + " to " + s.ptEnd + (s.textValue == "" ? "" : " \"" + s.textValue + "\""));
            window.EventDrawOverEx += (s, redraw) => Console.WriteLine("board: " + (redraw ? "moved " : "drawing ") + Name(s.type) + " #" + s.id + ", " + s.listPoints.Count + " points, last " + s.listPoints[s.listPoints.Count - 1]);
            window.EventOptOver += s => Console.WriteLine("board: " + Name(s.type) + (s.type == enumShapeType.enumShapeLaser ? " at " + s.ptLocation : s.type == enumShapeType.enumShapeErase ? " #" + s.shapeId : ""));

            int x = area.X;
            foreach (enumShapeType tool in ShapeTools)
                AddButton(form, ref x, area.Y, tool, () => window.SetShapeDrawStyle(tool, 255, 0, 0, tool == enumShapeType.enumShapeText ? 16 : 3));
            foreach (enumShapeType tool in OptTools)
                AddButton(form, ref x, area.Y, tool, () => window.SetShapeOptStyle(tool));
            form.Controls.Add(board);

            // The board draws on its own windows over the control: they show with the form, and close with it.
            form.Shown += (sender, e) =>
            {
                board.ShowBoard();
                window.UpdateBoard(1);
            };
            form.FormClosing += (sender, e) => board.CloseGraphWindow();
        }

        private static void AddButton(Form form, ref int x, int y, enumShapeType tool, Action pick)
        {
            Button button = new Button { Bounds = new Rectangle(x, y, 80, 25), Text = Name(tool) };
            button.Click += (sender, e) =>
            {
                pick();
                Console.WriteLine("board: tool " + Name(tool));
            };
            form.Controls.Add(button);
            x += 82;
        }

        private static string Name(enumShapeType type)
        {
            return type.ToString().Substring("enumShape".Length);
        }
    }
}
