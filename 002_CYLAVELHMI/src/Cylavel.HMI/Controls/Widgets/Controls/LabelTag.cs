/*
 * A WinForms label that shows an assigned tag's HMI display string, refreshed only when
 * UpdateValue is called; the tag can be set but not read back.
 */
using System.Messaging;
using Cylavel.Common;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls.Widgets.Controls
{
    public class LabelTag : Label 
    {
        private MessageQueue messageQueue1;

        public LabelTag()
        {
        }


        ITag m_Tag;
        public ITag CylavelTag
        {
            set { m_Tag = value; }
        }

        /// <summary>
        /// Leaves the current text unchanged while no tag is assigned.
        /// </summary>
        public void UpdateValue()
        {
            if (m_Tag != null)
                this.Text = m_Tag.HmiValueStr;
        }


        private void InitializeComponent()
        {
            this.messageQueue1 = new MessageQueue();
            this.SuspendLayout();
            // 
            // messageQueue1
            // 
            this.messageQueue1.Formatter = new XmlMessageFormatter(new string[] {
            });
            this.ResumeLayout(false);
        }
    }
}
