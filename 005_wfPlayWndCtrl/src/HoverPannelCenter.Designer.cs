namespace wfPlayWndCtrl
{
    partial class HoverPannelCenter
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HoverPannelCenter));
            this.pictureButtonFull = new wfPlayWndCtrl.PictureButton();
            this.SuspendLayout();
            // 
            // pictureButtonFull
            // 
            this.pictureButtonFull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureButtonFull.HoverImage = ((System.Drawing.Image)(resources.GetObject("pictureButtonFull.HoverImage")));
            this.pictureButtonFull.image = ((System.Drawing.Image)(resources.GetObject("pictureButtonFull.image")));
            this.pictureButtonFull.Location = new System.Drawing.Point(0, 0);
            this.pictureButtonFull.Margin = new System.Windows.Forms.Padding(0);
            this.pictureButtonFull.Name = "pictureButtonFull";
            this.pictureButtonFull.Size = new System.Drawing.Size(37, 37);
            this.pictureButtonFull.TabIndex = 1;
            this.pictureButtonFull.Click += new System.EventHandler(this.pictureButtonFull_Click);
            // 
            // HoverPannelCenter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureButtonFull);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "HoverPannelCenter";
            this.Size = new System.Drawing.Size(37, 37);
            this.ResumeLayout(false);

        }

        #endregion

        private PictureButton pictureButtonFull;
    }
}
