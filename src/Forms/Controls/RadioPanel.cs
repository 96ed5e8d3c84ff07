using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Handles a change of a control's height by iNumPixels (negative when it shrinks).
    /// </summary>
    public delegate void HeightChangedHandler(object sender, int iNumPixels);

    /// <summary>
    /// A collapsible panel whose gradient header holds a radio button with the panel's Text and a
    /// close button. Checking a panel unchecks the other RadioPanels of its parent, and the panel's
    /// content is enabled only while it is checked.
    /// </summary>
    public class RadioPanel : Panel
    {
        private const int iHeaderHeight = 20;

        private RadioButton rbTitle;
        private Button btClose;
        private Color clrHeaderStart = SystemColors.Control;
        private Color clrHeaderEnd = SystemColors.ControlLightLight;
        private int iTitleLeftMargin = 0;
        private int iTitleWidth = 200;
        private int iTitleRightPadding = 0;
        private bool bClosed;
        /// <summary>
        /// The height to give back when the panel opens again.
        /// </summary>
        private int iOpenHeight;

        /// <summary>
        /// Raised whenever Checked changes, from code or by the user.
        /// </summary>
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Raised when Closed changes the panel's height.
        /// </summary>
        public event HeightChangedHandler HeightChanged;

        public RadioPanel()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Gets or sets the title shown beside the radio button.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return rbTitle.Text; }
            set
            {
                base.Text = value;
                rbTitle.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the panel is checked; setting it, even to the value it has, enables
        /// or disables the content to match.
        /// </summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get { return rbTitle.Checked; }
            set
            {
                rbTitle.Checked = value;
                EnableContent();
            }
        }

        /// <summary>
        /// Gets or sets whether the panel is shrunk to its header.
        /// </summary>
        [DefaultValue(false)]
        public bool Closed
        {
            get { return bClosed; }
            set
            {
                if (bClosed == value)
                    return;
                bClosed = value;
                int iOldHeight = this.Height;
                if (bClosed)
                {
                    iOpenHeight = this.Height;
                    this.Height = iHeaderHeight;
                }
                else
                    this.Height = iOpenHeight;
                foreach (Control ctl in this.Controls)
                {
                    if (ctl != rbTitle && ctl != btClose)
                        ctl.Visible = !bClosed;
                }
                btClose.Text = bClosed ? "+" : "-";
                if (HeightChanged != null)
                    HeightChanged(this, this.Height - iOldHeight);
            }
        }

        /// <summary>
        /// Gets or sets whether the header shows the close button.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowClose
        {
            get { return btClose.Visible; }
            set { btClose.Visible = value; }
        }

        /// <summary>
        /// Gets or sets the color at the left of the header's gradient.
        /// </summary>
        public Color HeaderStartColor
        {
            get { return clrHeaderStart; }
            set
            {
                clrHeaderStart = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color at the right of the header's gradient.
        /// </summary>
        public Color HeaderEndColor
        {
            get { return clrHeaderEnd; }
            set
            {
                clrHeaderEnd = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the space left of the title.
        /// </summary>
        [DefaultValue(0)]
        public int TitleLeftMargin
        {
            get { return iTitleLeftMargin; }
            set
            {
                iTitleLeftMargin = value;
                LayoutHeader();
            }
        }

        /// <summary>
        /// Gets or sets the width of the title, which the header narrows where it has no room.
        /// </summary>
        public int TitleWidth
        {
            get { return iTitleWidth; }
            set
            {
                iTitleWidth = value;
                LayoutHeader();
            }
        }

        /// <summary>
        /// Gets or sets the space kept free between the title and the close button.
        /// </summary>
        [DefaultValue(0)]
        public int TitleRightPadding
        {
            get { return iTitleRightPadding; }
            set
            {
                iTitleRightPadding = value;
                LayoutHeader();
            }
        }

        /// <summary>
        /// Enables the content while the panel is checked.
        /// </summary>
        private void EnableContent()
        {
            foreach (Control ctl in this.Controls)
            {
                if (ctl != rbTitle && ctl != btClose)
                    ctl.Enabled = rbTitle.Checked;
            }
        }

        private void LayoutHeader()
        {
            btClose.Location = new Point(this.Width - btClose.Width, 0);
            int iRoom = this.Width - iTitleLeftMargin - iTitleRightPadding - btClose.Width;
            rbTitle.Bounds = new Rectangle(iTitleLeftMargin, 0, Math.Max(0, Math.Min(iTitleWidth, iRoom)), iHeaderHeight);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != rbTitle && e.Control != btClose)
            {
                e.Control.Enabled = rbTitle.Checked;
                e.Control.Visible = !bClosed;
            }
        }

        /// <summary>
        /// Lays out the header after the base layout, which comes after any font scaling that
        /// moved the close button.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutHeader();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.Width <= 0)
                return;
            Rectangle rectHeader = new Rectangle(0, 0, this.Width, iHeaderHeight);
            using (LinearGradientBrush brush = new LinearGradientBrush(rectHeader, clrHeaderStart, clrHeaderEnd, LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(brush, rectHeader);
        }

        private void rbTitle_CheckedChanged(object sender, EventArgs e)
        {
            // As with radio buttons, checking this panel unchecks the others of the same parent.
            if (rbTitle.Checked && this.Parent != null)
            {
                foreach (Control ctl in this.Parent.Controls)
                {
                    RadioPanel rdp = ctl as RadioPanel;
                    if (rdp != null && rdp != this)
                        rdp.Checked = false;
                }
            }
            EnableContent();
            if (CheckedChanged != null)
                CheckedChanged(this, EventArgs.Empty);
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Closed = !this.Closed;
        }

        private void InitializeComponent()
        {
            this.rbTitle = new RadioButton();
            this.btClose = new Button();
            this.SuspendLayout();
            // 
            // rbTitle
            // 
            this.rbTitle.BackColor = Color.Transparent;
            this.rbTitle.Location = new Point(0, 0);
            this.rbTitle.Name = "rbTitle";
            this.rbTitle.Size = new Size(200, 20);
            this.rbTitle.TabIndex = 0;
            this.rbTitle.CheckedChanged += new EventHandler(this.rbTitle_CheckedChanged);
            // 
            // btClose
            // 
            this.btClose.FlatStyle = FlatStyle.Flat;
            this.btClose.FlatAppearance.BorderSize = 0;
            this.btClose.BackColor = Color.Transparent;
            this.btClose.Location = new Point(181, 0);
            this.btClose.Name = "btClose";
            this.btClose.Size = new Size(19, 20);
            this.btClose.TabIndex = 1;
            this.btClose.TabStop = false;
            this.btClose.Text = "-";
            this.btClose.Click += new EventHandler(this.btClose_Click);
            // 
            // RadioPanel
            // 
            this.Controls.Add(this.rbTitle);
            this.Controls.Add(this.btClose);
            this.Padding = new Padding(0, iHeaderHeight, 0, 0);
            this.Size = new Size(200, 100);
            this.ResumeLayout(false);
        }
    }
}
