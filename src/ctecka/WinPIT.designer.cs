namespace ctecka
{
    partial class WinPIT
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
            this.lPosition = new System.Windows.Forms.Label();
            this.nudPosition = new System.Windows.Forms.NumericUpDown();
            this.lNumber = new System.Windows.Forms.Label();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.lMask = new System.Windows.Forms.Label();
            this.cbMask3 = new System.Windows.Forms.CheckBox();
            this.cbMask2 = new System.Windows.Forms.CheckBox();
            this.cbMask1 = new System.Windows.Forms.CheckBox();
            this.cbMask0 = new System.Windows.Forms.CheckBox();
            this.lDescription = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // lPosition
            // 
            this.lPosition.AutoSize = true;
            this.lPosition.Location = new System.Drawing.Point(12, 15);
            this.lPosition.Name = "lPosition";
            this.lPosition.Size = new System.Drawing.Size(44, 13);
            this.lPosition.TabIndex = 0;
            this.lPosition.Tag = "PIT_position";
            this.lPosition.Text = "position";
            // 
            // nudPosition
            // 
            this.nudPosition.Location = new System.Drawing.Point(100, 12);
            this.nudPosition.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nudPosition.Name = "nudPosition";
            this.nudPosition.Size = new System.Drawing.Size(60, 20);
            this.nudPosition.TabIndex = 1;
            // 
            // lNumber
            // 
            this.lNumber.AutoSize = true;
            this.lNumber.Location = new System.Drawing.Point(12, 41);
            this.lNumber.Name = "lNumber";
            this.lNumber.Size = new System.Drawing.Size(60, 13);
            this.lNumber.TabIndex = 2;
            this.lNumber.Tag = "PIT_number";
            this.lNumber.Text = "PIT number";
            // 
            // tbNumber
            // 
            this.tbNumber.Location = new System.Drawing.Point(100, 38);
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(120, 20);
            this.tbNumber.TabIndex = 3;
            // 
            // lMask
            // 
            this.lMask.AutoSize = true;
            this.lMask.Location = new System.Drawing.Point(12, 67);
            this.lMask.Name = "lMask";
            this.lMask.Size = new System.Drawing.Size(32, 13);
            this.lMask.TabIndex = 4;
            this.lMask.Tag = "PIT_mask";
            this.lMask.Text = "mask";
            // 
            // cbMask3
            // 
            this.cbMask3.AutoSize = true;
            this.cbMask3.Location = new System.Drawing.Point(100, 66);
            this.cbMask3.Name = "cbMask3";
            this.cbMask3.Size = new System.Drawing.Size(32, 17);
            this.cbMask3.TabIndex = 5;
            this.cbMask3.Text = "3";
            // 
            // cbMask2
            // 
            this.cbMask2.AutoSize = true;
            this.cbMask2.Location = new System.Drawing.Point(135, 66);
            this.cbMask2.Name = "cbMask2";
            this.cbMask2.Size = new System.Drawing.Size(32, 17);
            this.cbMask2.TabIndex = 6;
            this.cbMask2.Text = "2";
            // 
            // cbMask1
            // 
            this.cbMask1.AutoSize = true;
            this.cbMask1.Location = new System.Drawing.Point(170, 66);
            this.cbMask1.Name = "cbMask1";
            this.cbMask1.Size = new System.Drawing.Size(32, 17);
            this.cbMask1.TabIndex = 7;
            this.cbMask1.Text = "1";
            // 
            // cbMask0
            // 
            this.cbMask0.AutoSize = true;
            this.cbMask0.Location = new System.Drawing.Point(205, 66);
            this.cbMask0.Name = "cbMask0";
            this.cbMask0.Size = new System.Drawing.Size(32, 17);
            this.cbMask0.TabIndex = 8;
            this.cbMask0.Text = "0";
            // 
            // lDescription
            // 
            this.lDescription.AutoSize = true;
            this.lDescription.Location = new System.Drawing.Point(12, 93);
            this.lDescription.Name = "lDescription";
            this.lDescription.Size = new System.Drawing.Size(58, 13);
            this.lDescription.TabIndex = 9;
            this.lDescription.Tag = "PIT_description";
            this.lDescription.Text = "description";
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(100, 90);
            this.tbDescription.MaxLength = 16;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(140, 20);
            this.tbDescription.TabIndex = 10;
            // 
            // bOK
            // 
            this.bOK.Location = new System.Drawing.Point(84, 125);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 11;
            this.bOK.Tag = "OK";
            this.bOK.Text = "OK";
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(165, 125);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 12;
            this.bCancel.Tag = "Cancel";
            this.bCancel.Text = "Cancel";
            // 
            // WinPIT
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(252, 160);
            this.Controls.Add(this.lPosition);
            this.Controls.Add(this.nudPosition);
            this.Controls.Add(this.lNumber);
            this.Controls.Add(this.tbNumber);
            this.Controls.Add(this.lMask);
            this.Controls.Add(this.cbMask3);
            this.Controls.Add(this.cbMask2);
            this.Controls.Add(this.cbMask1);
            this.Controls.Add(this.cbMask0);
            this.Controls.Add(this.lDescription);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WinPIT";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "PIT";
            this.Text = "PIT";
            ((System.ComponentModel.ISupportInitialize)(this.nudPosition)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lPosition;
        private System.Windows.Forms.NumericUpDown nudPosition;
        private System.Windows.Forms.Label lNumber;
        private System.Windows.Forms.TextBox tbNumber;
        private System.Windows.Forms.Label lMask;
        private System.Windows.Forms.CheckBox cbMask3;
        private System.Windows.Forms.CheckBox cbMask2;
        private System.Windows.Forms.CheckBox cbMask1;
        private System.Windows.Forms.CheckBox cbMask0;
        private System.Windows.Forms.Label lDescription;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
    }
}
