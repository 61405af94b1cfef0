/*
 * Collapsible section header: a label and a small toggle button that hide or restore a
 * caller-supplied control by setting its Size, not its Visible flag. InitializeSection must run
 * first; it records the control's original size, attaches the control and collapses it at once.
 * Each button click then flips the control between 0x0 and the recorded size, with the button
 * showing "+" when collapsed and "-" when expanded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenlaTec
{
    public class IBMVSSectionCtrl : UserControl
    {
        #region Members

        /// <summary>
        /// The size captured in InitializeSection, which every expand restores.
        /// </summary>
        private Size panelSize;
        private Control panelToShowHide;
        /// <summary>
        /// True while the panel is collapsed: it starts false, and the toggle in InitializeSection
        /// collapses the panel and sets it to true.
        /// </summary>
        private bool panelVisible;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label SectionLabel;
        private System.Windows.Forms.Button SectionToggleBtn;

        #endregion

        #region Constructors

        public IBMVSSectionCtrl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setter/Getter for the section title label.
        /// </summary>
        public string SectionLabelProperty
        {
            get
            {
                return this.SectionLabel.Text;
            }
            set
            {
                this.SectionLabel.Text = value;
            }
        }

        /// <summary>
        /// Event handler for the SectionToggleBtn click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sectionToggleBtn_Click(object sender, System.EventArgs e)
        {
            this.HideExpandSection();
        }

        /// <summary>
        /// Expands(shows) or collapses(hides) the client area of the section.
        /// </summary>
        private void HideExpandSection()
        {
            // Clicks that arrive before InitializeSection find no panel and do nothing.
            if (this.panelToShowHide != null)
            {
                if (this.panelVisible)
                {
                    this.panelVisible = false;
                    this.SectionToggleBtn.Text = "-";
                    this.panelToShowHide.Size = this.panelSize;
                }
                else
                {
                    this.panelToShowHide.Size = new System.Drawing.Size(0, 0);
                    this.SectionToggleBtn.Text = "+";
                    this.panelVisible = true;
                }
            }
        }

        /// <summary>
        /// Initializes a client ares in a section attaching <paramref name="panelToSectionalize"/>
        /// </summary>
        /// <param name="panelToSectionalize"></param>
        public void InitializeSection(string sectionLabel, Control panelToSectionalize)
        {
            // Must be read before HideExpandSection shrinks the panel; otherwise the saved size
            // would be 0x0 and expanding could never restore it.
            this.panelSize = panelToSectionalize.Size;
            this.panelToShowHide = panelToSectionalize;
            this.SectionLabelProperty = sectionLabel;
            this.SectionToggleBtn.AccessibleName = sectionLabel;
            // With the flag still false this takes the collapse branch: a 300x120 panel becomes
            // 0x0 with "+" shown, and the next click restores 300x120 and shows "-".
            this.HideExpandSection();
        }

        /// <summary>
        /// Eanables the windows visual styles for the control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel4_Paint(object sender, PaintEventArgs e)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        /// <summary>
        /// Label dummy event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sectionLabel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The control visual initialization.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel4 = new System.Windows.Forms.Panel();
            this.SectionLabel = new System.Windows.Forms.Label();
            this.SectionToggleBtn = new System.Windows.Forms.Button();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.AutoSize = true;
            this.panel4.Controls.Add(this.SectionLabel);
            this.panel4.Controls.Add(this.SectionToggleBtn);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(150, 21);
            this.panel4.TabIndex = 15;
            this.panel4.Paint += new System.Windows.Forms.PaintEventHandler(this.panel4_Paint);
            // 
            // SectionLabel
            // 
            this.SectionLabel.AutoSize = true;
            this.SectionLabel.Location = new System.Drawing.Point(22, 3);
            this.SectionLabel.Name = "SectionLabel";
            this.SectionLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.SectionLabel.Size = new System.Drawing.Size(43, 15);
            this.SectionLabel.TabIndex = 4;
            this.SectionLabel.Text = "Section";
            this.SectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SectionLabel.Click += new System.EventHandler(this.sectionLabel_Click);
            // 
            // SectionToggleBtn
            // 
            this.SectionToggleBtn.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.SectionToggleBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SectionToggleBtn.Location = new System.Drawing.Point(1, 1);
            this.SectionToggleBtn.Name = "SectionToggleBtn";
            this.SectionToggleBtn.Size = new System.Drawing.Size(19, 17);
            this.SectionToggleBtn.TabIndex = 5;
            this.SectionToggleBtn.Text = "+";
            this.SectionToggleBtn.Click += new System.EventHandler(this.sectionToggleBtn_Click);
            // 
            // IBMVSSectionCtrl
            // 
            this.Controls.Add(this.panel4);
            this.Name = "IBMVSSectionCtrl";
            this.Size = new System.Drawing.Size(150, 21);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
