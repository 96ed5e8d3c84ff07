/*
 * Lets the user pick one of three alpha matrix types (default, custom prior or covariates), each
 * shown as a RadioPanel stacked down the control, and edit the custom prior means and variances.
 * Assigning AlphaMatrixInfo stores the interface, loads the selected type and both matrices into
 * the child views, and hands the same interface to the covariate view. After that, checking a
 * panel or editing either matrix writes straight back through the stored interface. When a
 * collapsible panel changes height, this control resizes and the panels below it move.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Data.HierarchicalBayes;

namespace BRASATEC.Forms.Controls
{
    public class AlphaMatrixView : UserControl
    {
        private System.ComponentModel.IContainer components;
        private RadioPanel rdpCovariates;
        private RadioPanel rdpDefaultAlpha;
        private RadioPanel rdpCustomPriorAlpha;
        private SquareMatrixView viewPriorAlphaVariances;
        private MatrixView viewPriorAlphaMeans;
        private CovariateInfoView viewCovariates;

        /// <summary>
        /// Subscribers are attached to the custom prior and covariates panels only; the default
        /// panel, built with ShowClose off, is left out.
        /// </summary>
        public event HeightChangedHandler HeightChanged
        {
            add
            {
                rdpCustomPriorAlpha.HeightChanged += value;
                rdpCovariates.HeightChanged += value;
            }
            remove
            {
                rdpCustomPriorAlpha.HeightChanged -= value;
                rdpCovariates.HeightChanged -= value;
            }
        }

        public event EventHandler RefreshCovariates
        {
            add { viewCovariates.RefreshCovariates += value; }
            remove { viewCovariates.RefreshCovariates -= value; }
        }


        public AlphaMatrixView()
        {
            InitializeComponent();
        }

       /// <summary>
       /// Set only through AlphaMatrixInfo; the change handlers below use it without a null check,
       /// so it must be assigned before any panel or matrix can change.
       /// </summary>
       private IAlphaMatrixInfo IAlphaMatrix;

        public IAlphaMatrixInfo AlphaMatrixInfo
        {
            set
            {
                IAlphaMatrix = value;
                // Handlers from an earlier assignment are detached, so LoadInfo writes nothing
                // back and each edit is written once.
                viewPriorAlphaMeans.MatrixValueChanged -= viewPriorAlphaMeans_MatrixChanged;
                viewPriorAlphaMeans.MatrixDimensionsChanged -= viewPriorAlphaMeans_MatrixChanged;
                viewPriorAlphaVariances.MatrixValueChanged -= viewPriorAlphaVariances_MatrixChanged;
                viewPriorAlphaVariances.MatrixDimensionsChanged -= viewPriorAlphaVariances_MatrixChanged;
                LoadInfo();

                viewPriorAlphaMeans.MatrixValueChanged += viewPriorAlphaMeans_MatrixChanged;
                viewPriorAlphaMeans.MatrixDimensionsChanged += viewPriorAlphaMeans_MatrixChanged;

                viewPriorAlphaVariances.MatrixValueChanged += viewPriorAlphaVariances_MatrixChanged;
                viewPriorAlphaVariances.MatrixDimensionsChanged += viewPriorAlphaVariances_MatrixChanged;
            }
        }

        public bool PriorAlphaClosed
        {
            get { return rdpCustomPriorAlpha.Closed; }
            set { rdpCustomPriorAlpha.Closed = value; }
        }
        public bool CovariatesClosed
        {
            get { return rdpCovariates.Closed; }
            set { rdpCovariates.Closed = value; }
        }

        /// <summary>
        /// The getter reads the default panel, while the setter writes all three panels so their
        /// titles stay aligned.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int TitleLeftMargin
        {
            get { return rdpDefaultAlpha.TitleLeftMargin; }
            set
            {
                rdpDefaultAlpha.TitleLeftMargin = value;
                rdpCustomPriorAlpha.TitleLeftMargin = value;
                rdpCovariates.TitleLeftMargin = value;
            }
        }

        public int TitleWidth { get { return rdpDefaultAlpha.TitleWidth; } }

        private void LoadInfo()
        {
            // In the designer, or before an interface is set, the views keep whatever they already
            // show.
            if (!DesignMode && IAlphaMatrix != null)
            {
                viewPriorAlphaMeans.Enabled = false;
                viewPriorAlphaVariances.Enabled = false;
                viewCovariates.Enabled = false;

                AlphaMatrixTypes enumType = AlphaMatrixTypes.Default;
                // The current type is passed by ref and also returned; the returned value picks
                // the panel, and any value outside the three cases checks none.
                enumType = IAlphaMatrix.GetAlphaMatrixType(ref enumType);

                switch (enumType)
                {
                    case AlphaMatrixTypes.Default:
                        rdpDefaultAlpha.Checked = true;
                        break;
                    case AlphaMatrixTypes.CustomPrior:
                        rdpCustomPriorAlpha.Checked = true;
                        break;
                    case AlphaMatrixTypes.Covariates:
                        rdpCovariates.Checked = true;
                        break;
                }

                // Means are shown as a one-row matrix: {0.5, 1.2, 3} becomes a 1-by-3 grid. Null
                // or empty means give a single 1-by-1 cell instead.
                double[] adMeans = IAlphaMatrix.GetCustomPriorAlphaMeans();

                if (adMeans != null && adMeans.Length > 0)
                {
                    double[,] adTranspose = new double[1, adMeans.Length];

                    for (int i = 0; i < adMeans.Length; i++)
                        adTranspose[0, i] = adMeans[i];

                    viewPriorAlphaMeans.Matrix = adTranspose;
                }
                else
                    viewPriorAlphaMeans.Matrix = new double[1, 1];

                // Variances are shown as returned; null or zero rows fall back to a 1-by-1 matrix.
                double[,] adVariances = IAlphaMatrix.GetCustomPriorAlphaVariances();

                if (adVariances != null && adVariances.GetLength(0) > 0)
                    viewPriorAlphaVariances.Matrix = adVariances;
                else
                    viewPriorAlphaVariances.Matrix = new double[1, 1];

                viewCovariates.AlphaMatrixInfo = IAlphaMatrix;                
            }
        }

        public void RefreshDisplay()
        {
            viewCovariates.RefreshDisplay();
        }

        /// <summary>
        /// Only selects the panel for the given type; any other value changes nothing.
        /// </summary>
        public void RestoreDefaults(AlphaMatrixTypes enumType)
        {
            switch (enumType)
            {
                case AlphaMatrixTypes.Default:
                    rdpDefaultAlpha.Checked = true;
                    break;
                case AlphaMatrixTypes.CustomPrior:
                    rdpCustomPriorAlpha.Checked = true;
                    break;
                case AlphaMatrixTypes.Covariates:
                    rdpCovariates.Checked = true;
                    break;

            }

        }

        /// <summary>
        /// Acts only on the panel becoming checked, so the panel being unchecked writes nothing.
        /// </summary>
        private void rdpDefaultAlpha_CheckedChanged(object sender, EventArgs e)
        {
            if (rdpDefaultAlpha.Checked)
            {
                IAlphaMatrix.SetAlphaMatrixType(AlphaMatrixTypes.Default);
            }
        }

        private void rdpCustomPriorAlpha_CheckedChanged(object sender, EventArgs e)
        {
            if (rdpCustomPriorAlpha.Checked)
            {
                IAlphaMatrix.SetAlphaMatrixType(AlphaMatrixTypes.CustomPrior);
            }
        }

        /// <summary>
        /// Shifts the covariates panel by the same amount as this control grows. For example, a
        /// shrink of 400 pixels takes Height from 850 to 450 and moves the covariates panel's Top
        /// from 450 to 50.
        /// </summary>
        private void rdpCustomPriorAlpha_HeightChanged(object sender, int iNumPixels)
        {
            Height += iNumPixels;
            rdpCovariates.Top += iNumPixels;
        }


        /// <summary>
        /// Reverses the one-row layout from LoadInfo: each column of row 0 becomes one mean. A
        /// 1-by-3 grid gives a three-element array.
        /// </summary>
        private void viewPriorAlphaMeans_MatrixChanged(object sender, EventArgs e)
        {
            double[,] adTransposed = viewPriorAlphaMeans.Matrix;

            double[] adMeans = new double[adTransposed.GetLength(1)];
            for (int i = 0; i < adMeans.Length; i++)
                adMeans[i] = adTransposed[0, i];

            IAlphaMatrix.SetCustomPriorAlphaMeans(adMeans);
        }

            

        private void viewPriorAlphaVariances_MatrixChanged(object sender, EventArgs e)
        {
            IAlphaMatrix.SetCustomPriorAlphaVariances(viewPriorAlphaVariances.Matrix);
        }

        private void rdpCovariates_CheckedChanged(object sender, EventArgs e)
        {
            if (rdpCovariates.Checked)
            {
                IAlphaMatrix.SetAlphaMatrixType(AlphaMatrixTypes.Covariates);
            }
        }

        /// <summary>
        /// The covariates panel sits lowest (Top 450 under the custom panel's 20 + 430), so only
        /// this control's height changes.
        /// </summary>
        private void rdpCovariates_HeightChanged(object sender, int iNumPixels)
        {
            Height += iNumPixels;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the panels at 0, 20 and 450 with heights 20, 430 and 400, which fills the
        /// 850-pixel control.
        /// </summary>
        private void InitializeComponent()
        {
            this.rdpCovariates = new RadioPanel();
            this.viewCovariates = new CovariateInfoView();
            this.rdpDefaultAlpha = new RadioPanel();
            this.rdpCustomPriorAlpha = new RadioPanel();
            this.viewPriorAlphaVariances = new SquareMatrixView();
            this.viewPriorAlphaMeans = new MatrixView();
            this.rdpCovariates.SuspendLayout();
            this.rdpCustomPriorAlpha.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdpCovariates
            // 
            this.rdpCovariates.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rdpCovariates.BackColor = System.Drawing.SystemColors.Window;
            this.rdpCovariates.Controls.Add(this.viewCovariates);
            this.rdpCovariates.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.rdpCovariates.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.rdpCovariates.Location = new System.Drawing.Point(0, 450);
            this.rdpCovariates.Margin = new Padding(0);
            this.rdpCovariates.Name = "rdpCovariates";
            this.rdpCovariates.Size = new System.Drawing.Size(580, 400);
            this.rdpCovariates.TabIndex = 5;
            this.rdpCovariates.TabStop = false;
            this.rdpCovariates.Text = "Use covariates";
            this.rdpCovariates.TitleRightPadding = 55;
            this.rdpCovariates.TitleWidth = 400;
            this.rdpCovariates.HeightChanged += new HeightChangedHandler(this.rdpCovariates_HeightChanged);
            this.rdpCovariates.CheckedChanged += new EventHandler(this.rdpCovariates_CheckedChanged);
            // 
            // viewCovariates
            // 
            this.viewCovariates.Dock = DockStyle.Fill;
            this.viewCovariates.Location = new System.Drawing.Point(0, 20);
            this.viewCovariates.Name = "viewCovariates";
            this.viewCovariates.ReadOnly = false;
            this.viewCovariates.Size = new System.Drawing.Size(580, 380);
            this.viewCovariates.TabIndex = 0;
            // 
            // rdpDefaultAlpha
            // 
            this.rdpDefaultAlpha.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rdpDefaultAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.rdpDefaultAlpha.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.rdpDefaultAlpha.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.rdpDefaultAlpha.Location = new System.Drawing.Point(0, 0);
            this.rdpDefaultAlpha.Margin = new Padding(0);
            this.rdpDefaultAlpha.Name = "rdpDefaultAlpha";
            this.rdpDefaultAlpha.ShowClose = false;
            this.rdpDefaultAlpha.Size = new System.Drawing.Size(580, 20);
            this.rdpDefaultAlpha.TabIndex = 3;
            this.rdpDefaultAlpha.TabStop = false;
            this.rdpDefaultAlpha.Text = "Use default prior alpha";
            this.rdpDefaultAlpha.TitleRightPadding = 74;
            this.rdpDefaultAlpha.TitleWidth = 400;
            this.rdpDefaultAlpha.CheckedChanged += new EventHandler(this.rdpDefaultAlpha_CheckedChanged);
            // 
            // rdpCustomPriorAlpha
            // 
            this.rdpCustomPriorAlpha.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rdpCustomPriorAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.rdpCustomPriorAlpha.Controls.Add(this.viewPriorAlphaVariances);
            this.rdpCustomPriorAlpha.Controls.Add(this.viewPriorAlphaMeans);
            this.rdpCustomPriorAlpha.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.rdpCustomPriorAlpha.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.rdpCustomPriorAlpha.Location = new System.Drawing.Point(0, 20);
            this.rdpCustomPriorAlpha.Margin = new Padding(0);
            this.rdpCustomPriorAlpha.Name = "rdpCustomPriorAlpha";
            this.rdpCustomPriorAlpha.Size = new System.Drawing.Size(580, 430);
            this.rdpCustomPriorAlpha.TabIndex = 4;
            this.rdpCustomPriorAlpha.TabStop = false;
            this.rdpCustomPriorAlpha.Text = "Use a custom prior alpha";
            this.rdpCustomPriorAlpha.TitleRightPadding = 55;
            this.rdpCustomPriorAlpha.TitleWidth = 400;
            this.rdpCustomPriorAlpha.HeightChanged += new HeightChangedHandler(this.rdpCustomPriorAlpha_HeightChanged);
            this.rdpCustomPriorAlpha.CheckedChanged += new EventHandler(this.rdpCustomPriorAlpha_CheckedChanged);
            // 
            // viewPriorAlphaVariances
            // 
            this.viewPriorAlphaVariances.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.viewPriorAlphaVariances.IsSymmetric = true;
            this.viewPriorAlphaVariances.Location = new System.Drawing.Point(0, 125);
            this.viewPriorAlphaVariances.Margin = new Padding(0, 5, 0, 0);
            this.viewPriorAlphaVariances.Name = "viewPriorAlphaVariances";
            this.viewPriorAlphaVariances.Size = new System.Drawing.Size(580, 305);
            this.viewPriorAlphaVariances.TabIndex = 1;
            this.viewPriorAlphaVariances.Text = "Prior Variances";
            this.viewPriorAlphaVariances.VariableText = "Parameters";
            // 
            // viewPriorAlphaMeans
            // 
            this.viewPriorAlphaMeans.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.viewPriorAlphaMeans.ColumnText = "Parameters";
            this.viewPriorAlphaMeans.Location = new System.Drawing.Point(0, 20);
            this.viewPriorAlphaMeans.Margin = new Padding(0);
            this.viewPriorAlphaMeans.Name = "viewPriorAlphaMeans";
            this.viewPriorAlphaMeans.ShowRows = false;
            this.viewPriorAlphaMeans.Size = new System.Drawing.Size(580, 100);
            this.viewPriorAlphaMeans.TabIndex = 0;
            this.viewPriorAlphaMeans.Text = "Prior Means";
            // 
            // AlphaMatrixView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.rdpCovariates);
            this.Controls.Add(this.rdpDefaultAlpha);
            this.Controls.Add(this.rdpCustomPriorAlpha);
            this.Margin = new Padding(0);
            this.Name = "AlphaMatrixView";
            this.Size = new System.Drawing.Size(580, 850);
            this.rdpCovariates.ResumeLayout(false);
            this.rdpCustomPriorAlpha.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
