/*
 * Builds a fixed-size dialog that shows a caller-given message with Yes and No buttons. Yes closes
 * it with DialogResult.Yes and also sets bYes through its click handler. No, or Escape through
 * CancelButton, closes it with DialogResult.No and leaves bYes false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenGLInterceptor
{
    /// <summary>
    /// The question page: Yes or No to the message it shows.
    /// </summary>
    public class Form3 : System.Windows.Forms.Form
    {
        #region Variables
        private System.Windows.Forms.Label m_messageLabel;
        private System.Windows.Forms.Button m_yesButton;
        private System.Windows.Forms.Button m_noButton;
        // True only after Yes was pressed.
        public bool bYes = false;
        #endregion

        #region Constructor
        public Form3(string message)
        {
            InitializeComponent();
            m_messageLabel.Text = message;
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.m_messageLabel = new System.Windows.Forms.Label();
            this.m_yesButton = new System.Windows.Forms.Button();
            this.m_noButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_messageLabel
            // 
            this.m_messageLabel.Location = new System.Drawing.Point(16, 16);
            this.m_messageLabel.Name = "m_messageLabel";
            this.m_messageLabel.Size = new System.Drawing.Size(368, 72);
            this.m_messageLabel.TabIndex = 0;
            // 
            // m_yesButton
            // 
            this.m_yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.m_yesButton.Location = new System.Drawing.Point(200, 96);
            this.m_yesButton.Name = "m_yesButton";
            this.m_yesButton.Size = new System.Drawing.Size(88, 28);
            this.m_yesButton.TabIndex = 1;
            this.m_yesButton.Text = "Yes";
            this.m_yesButton.Click += new System.EventHandler(this.m_yesButton_Click);
            // 
            // m_noButton
            // 
            this.m_noButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.m_noButton.Location = new System.Drawing.Point(296, 96);
            this.m_noButton.Name = "m_noButton";
            this.m_noButton.Size = new System.Drawing.Size(88, 28);
            this.m_noButton.TabIndex = 2;
            this.m_noButton.Text = "No";
            // 
            // Form3
            // 
            this.CancelButton = this.m_noButton;
            this.ClientSize = new System.Drawing.Size(400, 136);
            this.Controls.Add(this.m_messageLabel);
            this.Controls.Add(this.m_yesButton);
            this.Controls.Add(this.m_noButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Question";
            this.ResumeLayout(false);
        }
        #endregion

        private void m_yesButton_Click(object sender, System.EventArgs e)
        {
            bYes = true;
        }
    }
}
