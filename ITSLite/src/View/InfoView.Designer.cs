using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ITSLite.View
{
    partial class InfoView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoView));
            this.lblSoftwarName = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.pbSolretixLogoLine = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbSolretixLogoLine)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSoftwarName
            // 
            this.lblSoftwarName.AutoSize = true;
            this.lblSoftwarName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSoftwarName.Location = new System.Drawing.Point(12, 98);
            this.lblSoftwarName.Name = "lblSoftwarName";
            this.lblSoftwarName.Size = new System.Drawing.Size(169, 19);
            this.lblSoftwarName.TabIndex = 0;
            this.lblSoftwarName.Text = "ITS Lite Version: 1.0c";
            // 
            // lblCopyright
            // 
            this.lblCopyright.AutoEllipsis = true;
            this.lblCopyright.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCopyright.Location = new System.Drawing.Point(13, 130);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(359, 116);
            this.lblCopyright.TabIndex = 1;
            this.lblCopyright.Text = "Copyright (c) 2015 SOLRETIX GmbH All rights reserved. SOLRETIX and the SOLRETIX Logo are regis" +
                "tered Trademarks and/or registered Trademarks by SOLRETIX GmbH";
            // 
            // lblAddress
            // 
            this.lblAddress.AutoEllipsis = true;
            this.lblAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress.Location = new System.Drawing.Point(383, 100);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(238, 145);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = resources.GetString("lblAddress.Text");
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(12, 251);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(119, 32);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // pbSolretixLogoLine
            // 
            this.pbSolretixLogoLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbSolretixLogoLine.Image = global::ITSLite.Properties.Resources.SolretixBannerv2;
            this.pbSolretixLogoLine.Location = new System.Drawing.Point(0, 0);
            this.pbSolretixLogoLine.Name = "pbSolretixLogoLine";
            this.pbSolretixLogoLine.Size = new System.Drawing.Size(660, 97);
            this.pbSolretixLogoLine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSolretixLogoLine.TabIndex = 4;
            this.pbSolretixLogoLine.TabStop = false;
            // 
            // InfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(660, 295);
            this.Controls.Add(this.pbSolretixLogoLine);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblSoftwarName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(636, 329);
            this.Name = "InfoView";
            this.Text = "Version Info";
            ((System.ComponentModel.ISupportInitialize)(this.pbSolretixLogoLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblSoftwarName;
        private Label lblCopyright;
        private Label lblAddress;
        private Button btnOK;
        private PictureBox pbSolretixLogoLine;
    }
}
