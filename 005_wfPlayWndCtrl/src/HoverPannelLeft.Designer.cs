namespace wfPlayWndCtrl {
    partial class HoverPannelLeft {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HoverPannelLeft));
            this.pictureButtonFull = new wfPlayWndCtrl.PictureButton();
            this.pictureButtonRight = new wfPlayWndCtrl.PictureButton();
            this.pictureButtonOC = new wfPlayWndCtrl.PictureButton();
            this.SuspendLayout();
            // 
            // pictureButtonFull
            // 
            this.pictureButtonFull.HoverImage = ((System.Drawing.Image)(resources.GetObject("pictureButtonFull.HoverImage")));
            this.pictureButtonFull.image = ((System.Drawing.Image)(resources.GetObject("pictureButtonFull.image")));
            this.pictureButtonFull.Location = new System.Drawing.Point(49, 0);
            this.pictureButtonFull.Margin = new System.Windows.Forms.Padding(0);
            this.pictureButtonFull.Name = "pictureButtonFull";
            this.pictureButtonFull.Size = new System.Drawing.Size(49, 46);
            this.pictureButtonFull.TabIndex = 4;
            this.pictureButtonFull.Click += new System.EventHandler(this.pictureButtonFull_Click);
            // 
            // pictureButtonRight
            // 
            this.pictureButtonRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureButtonRight.HoverImage = ((System.Drawing.Image)(resources.GetObject("pictureButtonRight.HoverImage")));
            this.pictureButtonRight.image = ((System.Drawing.Image)(resources.GetObject("pictureButtonRight.image")));
            this.pictureButtonRight.Location = new System.Drawing.Point(98, 0);
            this.pictureButtonRight.Margin = new System.Windows.Forms.Padding(0);
            this.pictureButtonRight.Name = "pictureButtonRight";
            this.pictureButtonRight.Size = new System.Drawing.Size(49, 46);
            this.pictureButtonRight.TabIndex = 3;
            this.pictureButtonRight.Click += new System.EventHandler(this.pictureButtonRight_Click);
            // 
            // pictureButtonOC
            // 
            this.pictureButtonOC.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureButtonOC.HoverImage = ((System.Drawing.Image)(resources.GetObject("pictureButtonOC.HoverImage")));
            this.pictureButtonOC.image = ((System.Drawing.Image)(resources.GetObject("pictureButtonOC.image")));
            this.pictureButtonOC.Location = new System.Drawing.Point(0, 0);
            this.pictureButtonOC.Margin = new System.Windows.Forms.Padding(0);
            this.pictureButtonOC.Name = "pictureButtonOC";
            this.pictureButtonOC.Size = new System.Drawing.Size(49, 46);
            this.pictureButtonOC.TabIndex = 5;
            this.pictureButtonOC.Click += new System.EventHandler(this.pictureButtonOC_Click);
            // 
            // HoverPannelLeft
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureButtonOC);
            this.Controls.Add(this.pictureButtonFull);
            this.Controls.Add(this.pictureButtonRight);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "HoverPannelLeft";
            this.Size = new System.Drawing.Size(147, 46);
            this.ResumeLayout(false);

        }

        #endregion

        private PictureButton pictureButtonRight;
        private PictureButton pictureButtonFull;
        private PictureButton pictureButtonOC;

    }
}
