/*
 * Builds a fixed-size dialog that shows a caller-given message. Its single OK button is also the
 * AcceptButton, so either OK or Enter closes it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenGLInterceptor
{
    /// <summary>
    /// The message page: a message and an OK button.
    /// </summary>
    public class Form4 : System.Windows.Forms.Form
    {
        #region Variables
        private System.Windows.Forms.Label m_messageLabel;
        private System.Windows.Forms.Button m_okButton;
        #endregion

        #region Constructor
        public Form4(string message)
        {
            InitializeComponent();
            m_messageLabel.Text = message;
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.m_messageLabel = new System.Windows.Forms.Label();
            this.m_okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_messageLabel
            // 
            this.m_messageLabel.Location = new System.Drawing.Point(16, 16);
            this.m_messageLabel.Name = "m_messageLabel";
            this.m_messageLabel.Size = new System.Drawing.Size(368, 72);
            this.m_messageLabel.TabIndex = 0;
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(296, 96);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(88, 28);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            // 
            // Form4
            // 
            this.AcceptButton = this.m_okButton;
            this.ClientSize = new System.Drawing.Size(400, 136);
            this.Controls.Add(this.m_messageLabel);
            this.Controls.Add(this.m_okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Message";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
