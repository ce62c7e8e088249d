/*
 * A borderless, topmost form whose WhiteSmoke background is also its TransparencyKey, so only what
 * it paints shows over the document. It creates a GraphBoardWindow, passing itself, and then
 * paints that window's finished shapes plus the in-progress one. The same paint handler is hooked
 * to both this form's Paint and the inner window's Paint, so either surface draws the same shapes
 * when it repaints. ResizeChildWindow keeps the inner window at this form's screen point and size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace libGraphicBoardCtrl
{
    public class GraphBoardDrawWindow : Form
    {
        private IContainer components = null;

        public ShapeTextBox textboxGraphText;

        #region Construction
        public GraphBoardDrawWindow()
        {
            this.InitializeComponent();
            // The inner window gets this form as its owner reference before its Paint is hooked.
            this.graphBoardWindow = new GraphBoardWindow(this);

            graphBoardWindow.Paint += new PaintEventHandler(pictureBoxBoard_Paint);
        }
        #endregion

        #region method
        public GraphBoardWindow graphBoardWindow { get; set; }
        /// <summary>
        /// 调整窗口位置
        /// </summary>
        /// <param name="p"></param>
        internal void ResizeChildWindow(Point p)
        {
            if (graphBoardWindow != null)
            {
                graphBoardWindow.Left = p.X;
                graphBoardWindow.Top = p.Y;
                graphBoardWindow.Width = this.Width;
                graphBoardWindow.Height = this.Height;
                graphBoardWindow.pictureBoxBoard_SizeChanged(null,null);
            }
        }
        #endregion

        #region painting
        /// <summary>
        /// 重绘画面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void pictureBoxBoard_Paint(object sender, PaintEventArgs e)
        {
            // Skips painting entirely once graphBoardWindow has been set to null, as
            // GraphBoard.CloseGraphWindow does.
            if (graphBoardWindow != null)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                if (graphBoardWindow.listShapes != null)
                {
                    // Shapes are drawn in list order, so later shapes cover earlier ones.
                    for (int i = 0; i < graphBoardWindow.listShapes.Count; i++)
                    {
                        graphBoardWindow.listShapes[i].Drawing(g);
                    }
                }

                // A ptEnd.X of -1 marks no shape in progress. The in-progress shape is drawn
                // last, over the finished shapes, as it will lie once it is finished.
                if (graphBoardWindow.ptEnd.X != -1 && graphBoardWindow.curShape != null)
                    graphBoardWindow.curShape.Drawing(g);
            }
        }
        #endregion

        /// <summary>
        /// Only components is disposed here; graphBoardWindow is closed by
        /// GraphBoard.CloseGraphWindow.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DoubleBuffered reduces flicker while shapes are repainted.
        /// </summary>
        private void InitializeComponent()
        {
            this.textboxGraphText = new ShapeTextBox();
            this.SuspendLayout();
            // 
            // textboxGraphText
            // 
            this.textboxGraphText.BackColor = Color.White;
            this.textboxGraphText.BorderStyle = BorderStyle.FixedSingle;
            this.textboxGraphText.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textboxGraphText.Location = new Point(237, 204);
            this.textboxGraphText.Name = "textboxGraphText";
            this.textboxGraphText.Size = new Size(194, 26);
            this.textboxGraphText.TabIndex = 6;
            // 
            // GraphBoardDrawWindow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(669, 435);
            this.ControlBox = false;
            this.Controls.Add(this.textboxGraphText);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "GraphBoardDrawWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "GraphBoardDrawWindow";
            this.TopMost = true;
            this.TransparencyKey = Color.WhiteSmoke;
            this.Paint += new PaintEventHandler(this.pictureBoxBoard_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
