namespace ctecka
{
    partial class WinCOM
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.lCOM = new System.Windows.Forms.Label();
            this.cbCOMs = new System.Windows.Forms.ComboBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lCOM
            // 
            this.lCOM.AutoSize = true;
            this.lCOM.Location = new System.Drawing.Point(12, 15);
            this.lCOM.Name = "lCOM";
            this.lCOM.Size = new System.Drawing.Size(26, 13);
            this.lCOM.TabIndex = 0;
            this.lCOM.Tag = "Port";
            this.lCOM.Text = "Port";
            // 
            // cbCOMs
            // 
            this.cbCOMs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCOMs.Location = new System.Drawing.Point(100, 12);
            this.cbCOMs.Name = "cbCOMs";
            this.cbCOMs.Size = new System.Drawing.Size(120, 21);
            this.cbCOMs.TabIndex = 1;
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(64, 45);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 2;
            this.bOK.Tag = "OK";
            this.bOK.Text = "OK";
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(145, 45);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 3;
            this.bCancel.Tag = "Cancel";
            this.bCancel.Text = "Cancel";
            // 
            // WinCOM
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(232, 80);
            this.Controls.Add(this.lCOM);
            this.Controls.Add(this.cbCOMs);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WinCOM";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "Connection settings";
            this.Text = "Connection settings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lCOM;
        public System.Windows.Forms.ComboBox cbCOMs;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
    }
}
