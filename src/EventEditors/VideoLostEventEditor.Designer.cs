namespace Ralsavel.DVRClient.EventConfigurator.EventEditors
{
    partial class VideoLostEventEditor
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoLostEventEditor));
            textBoxTitle = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            numericUpDownSec = new System.Windows.Forms.NumericUpDown();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)numericUpDownSec).BeginInit();
            SuspendLayout();
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(textBoxTitle, "textBoxTitle");
            textBoxTitle.Name = "textBoxTitle";
            textBoxTitle.TextChanged += dataField_ValueChanged;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // numericUpDownSec
            // 
            resources.ApplyResources(numericUpDownSec, "numericUpDownSec");
            numericUpDownSec.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownSec.Name = "numericUpDownSec";
            numericUpDownSec.ValueChanged += dataField_ValueChanged;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // VideoLostEventEditor
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(numericUpDownSec);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(textBoxTitle);
            Controls.Add(label1);
            Name = "VideoLostEventEditor";
            ((System.ComponentModel.ISupportInitialize)numericUpDownSec).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownSec;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
    }
}
