/*
 * Builds a fixed-size note dialog with a label, a check box and an OK button, and fills both texts
 * from the constructor. OK, or Enter through AcceptButton, closes it with DialogResult.OK, after
 * which the caller reads DonotShowCheckBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenGLInterceptor
{
    /// <summary>
    /// The note page shown before a capture, with a check box that keeps it from showing again.
    /// </summary>
    public class Form2 : System.Windows.Forms.Form
    {
        #region Variables
        private System.Windows.Forms.Label m_noteLabel;
        private System.Windows.Forms.Button m_okButton;
        // The caller reads this box after the page closes and stores its state.
        public System.Windows.Forms.CheckBox DonotShowCheckBox;
        #endregion

        #region Constructor
        public Form2(string note, string doNotShowText, string nodeName)
        {
            // This call has to come first: it creates the label and check box that the next two
            // lines write to.
            InitializeComponent();
            m_noteLabel.Text = note;
            DonotShowCheckBox.Text = doNotShowText;
            // The node name of the settings file that keeps this note's state.
            this.Name = nodeName;
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.m_noteLabel = new System.Windows.Forms.Label();
            this.DonotShowCheckBox = new System.Windows.Forms.CheckBox();
            this.m_okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_noteLabel
            // 
            this.m_noteLabel.Location = new System.Drawing.Point(16, 16);
            this.m_noteLabel.Name = "m_noteLabel";
            this.m_noteLabel.Size = new System.Drawing.Size(368, 88);
            this.m_noteLabel.TabIndex = 0;
            // 
            // DonotShowCheckBox
            // 
            this.DonotShowCheckBox.Location = new System.Drawing.Point(16, 112);
            this.DonotShowCheckBox.Name = "DonotShowCheckBox";
            this.DonotShowCheckBox.Size = new System.Drawing.Size(248, 24);
            this.DonotShowCheckBox.TabIndex = 1;
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(296, 112);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(88, 28);
            this.m_okButton.TabIndex = 2;
            this.m_okButton.Text = "OK";
            // 
            // Form2
            // 
            this.AcceptButton = this.m_okButton;
            this.ClientSize = new System.Drawing.Size(400, 152);
            this.Controls.Add(this.m_noteLabel);
            this.Controls.Add(this.DonotShowCheckBox);
            this.Controls.Add(this.m_okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Note";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
