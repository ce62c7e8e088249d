/*
 * Hover panel with one PictureButton. A completed click reaches the host through EventBtnClick as
 * FullButton with true, and leaving the button reaches it through EventMouseLeave.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace wfPlayWndCtrl
{
    public partial class HoverPannelCenter : UserControl
    {
        public HoverPannelCenter()
        {
            InitializeComponent();

            pictureButtonFull.EventBtnMouseLeave += new PictureButton.DelegateBtnMouseLeave(OnMouseLeavePannelButton);
        }

        public DelegatePannelBtnClick EventBtnClick;
        /// <summary>
        /// A public field, not an event: assigning it with = drops any handler set before, and
        /// while it is null leaves are ignored.
        /// </summary>
        public PictureButton.DelegateBtnMouseLeave EventMouseLeave = null;
        private void OnMouseLeavePannelButton()
        {
            if (EventMouseLeave != null)
            {
                EventMouseLeave();
            }
        }

        private void pictureButtonFull_Click(object sender, EventArgs e)
        {
            if (EventBtnClick != null)
            {
                EventBtnClick(enumButtonType.FullButton, true);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Every resize puts the button back to 37 by 37 at the origin, whatever size the panel
            // gets.
            pictureButtonFull.Size = new Size(37, 37);
            pictureButtonFull.Location = new Point(0, 0);
        }

    }
}
