using System;
using System.Drawing;
using System.Windows.Forms;

namespace wfPlayWndCtrl {
    public partial class PictureButton : UserControl {

        /// <summary>
        /// Raised after the normal image is restored, each time the pointer leaves the picture box.
        /// </summary>
        public PictureButton.DelegateBtnMouseLeave EventBtnMouseLeave = null;

        public delegate void DelegateBtnMouseLeave();

        private Image _image;
        /// <summary>
        /// The picture box picks it up on Load, mouse leave or button press, or at once where it
        /// shows the image this replaces.
        /// </summary>
        public Image image {
            get { return _image; }
            set {
                if (_image != null && picBox.Image == _image) {
                    picBox.Image = value;
                }
                _image = value;
            }
        }


        private Image _hoverImage;
        /// <summary>
        /// Used on enter, hover and release, and at once where the picture box shows the image this
        /// replaces. Left null, the button keeps showing its normal image.
        /// </summary>
        public Image HoverImage {
            get { return _hoverImage; }
            set {
                if (_hoverImage != null && picBox.Image == _hoverImage) {
                    picBox.Image = value;
                }
                _hoverImage = value;
            }
        }


        public PictureButton() {
            InitializeComponent();
        }

        private void picBox_MouseHover(object sender, EventArgs e) {
            if (HoverImage == null) {
                return;
            }
            this.picBox.Image = HoverImage;
        }


        private void PictureButton_Load(object sender, EventArgs e) {
            this.picBox.Image = image;
        }

        private void picBox_MouseLeave(object sender, EventArgs e) {
            this.picBox.Image = image;
            if (EventBtnMouseLeave != null) {
                this.EventBtnMouseLeave();
            }
        }

        /// <summary>
        /// The normal image is shown while the button is held down.
        /// </summary>
        private void picBox_MouseDown(object sender, MouseEventArgs e) {
            this.picBox.Image = image;
        }

        /// <summary>
        /// The picture box keeps mouse capture while pressed, so MouseUp also fires when released
        /// outside it; only a release within its bounds raises Click. The box fills the control at
        /// the origin, so on a 37-pixel button X from 0 to 36 passes.
        /// </summary>
        private void picBox_MouseUp(object sender, MouseEventArgs e) {
            if ((e.X >= picBox.Left && e.X < picBox.Right) && (e.Y >= picBox.Top && e.Y < picBox.Bottom)) {
                OnClick(e);
            }
            if (HoverImage == null) {
                return;
            }
            this.picBox.Image = HoverImage;
        }

        private void picBox_MouseEnter(object sender, EventArgs e) {
            if (HoverImage == null) {
                return;
            }
            this.picBox.Image = HoverImage;

        }


    }
}
