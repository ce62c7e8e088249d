/*
 * Three-button hover panel ordered pictureButtonLeft, pictureButtonFull, pictureButtonOC from left
 * to right. Completed clicks reach the host through EventBtnClick: LeftButton and FullButton with
 * true, PlayOCButton with the toggled OCFlag. Leaving any button is forwarded through
 * EventMouseLeave. Clicking OC leaves its images as they are until the host calls update_img.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace wfPlayWndCtrl
{
    public partial class HoverPannelRight : UserControl
    {

        /// <summary>
        /// True after construction, inverted by each OC click and replaced by the argument to
        /// update_img.
        /// </summary>
        private Boolean OCFlag;


        public HoverPannelRight()
        {
            InitializeComponent();
            OCFlag = true;

            pictureButtonFull.EventBtnMouseLeave += new PictureButton.DelegateBtnMouseLeave(OnMouseLeavePannelButton);
            pictureButtonLeft.EventBtnMouseLeave += new PictureButton.DelegateBtnMouseLeave(OnMouseLeavePannelButton);
            // One relay serves all three buttons, so the host learns only that the pointer left
            // some button, not which one.
            pictureButtonOC.EventBtnMouseLeave += new PictureButton.DelegateBtnMouseLeave(OnMouseLeavePannelButton);
        }

        public DelegatePannelBtnClick EventBtnClick;
        public PictureButton.DelegateBtnMouseLeave EventMouseLeave = null;
        private void OnMouseLeavePannelButton()
        {
            if (EventMouseLeave != null)
            {
                EventMouseLeave();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Each resize forces all three buttons to 37 by 37 and lines them up at x 0, 37 and
            // 74, ignoring the panel's new size.
            pictureButtonFull.Size = new Size(37, 37);
            pictureButtonLeft.Size = new Size(37, 37);
            pictureButtonOC.Size = new Size(37, 37);

            pictureButtonLeft.Location = new Point(0, 0);
            pictureButtonFull.Location = new Point(37, 0);
            pictureButtonOC.Location = new Point(74, 0);
        }

        /// <summary>
        /// Empty: the designer hooks it to the panel's own MouseLeave, so leaving the panel itself
        /// raises nothing; only the buttons' leaves reach EventMouseLeave.
        /// </summary>
        private void HoverPannelRight_MouseLeave(object sender, EventArgs e)
        {
        }

        private void pictureButtonLeft_Click(object sender, EventArgs e)
        {
            if (EventBtnClick != null)
            {
                EventBtnClick(enumButtonType.LeftButton, true);
            }
        }

        private void pictureButtonFull_Click(object sender, EventArgs e)
        {
            if (EventBtnClick != null)
            {
                EventBtnClick(enumButtonType.FullButton, true);
            }
        }

        private void pictureButtonOC_Click(object sender, EventArgs e)
        {
            OCFlag = !OCFlag;
            if (EventBtnClick != null)
            {
                EventBtnClick(enumButtonType.PlayOCButton, OCFlag);
            }
        }

        /// <summary>
        /// Sets the state from the host without raising EventBtnClick. True loads the open images
        /// and false the close images, read from the imgs folder under the application base
        /// directory. Image.FromFile throws if a file is missing. The images replaced are disposed.
        /// </summary>
        public void update_img(Boolean bOpen)
        {
            OCFlag = bOpen;
            // Captured first because the setters move the picture box onto the new image when it
            // is showing the replaced one. That way the box holds neither old image when they are
            // disposed.
            Image oldImage = pictureButtonOC.image, oldHoverImage = pictureButtonOC.HoverImage;
            if (OCFlag)
            {
                string normalImageFilename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"imgs/videoopen.png");
                string hoverImageFilename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"imgs/videoopen_over.png");
                pictureButtonOC.image = Image.FromFile(normalImageFilename);
                pictureButtonOC.HoverImage = Image.FromFile(hoverImageFilename);
            }
            else
            {
                string normalImageFilename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"imgs/videoclose.png");
                string hoverImageFilename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"imgs/videoclose_over.png");
                pictureButtonOC.image = Image.FromFile(normalImageFilename);
                pictureButtonOC.HoverImage = Image.FromFile(hoverImageFilename);
            }
            // Not reached if a FromFile call throws; OCFlag then already holds bOpen and the old
            // images stay undisposed.
            oldImage.Dispose();
            oldHoverImage.Dispose();

        }
    }
}
