/*
 * A Windows Forms user control that shows and edits an IAttributeInfo in three areas: a grid of
 * attributes, a grid of levels for the selected attribute, and a list of interactions. Assigning
 * AttributeInfo fills the attribute grid and the interaction list. Moving the current cell in the
 * attribute grid reloads the level grid for that row. Cell edits are written back through the
 * IAttributeInfo setters. Bulk menu actions and dialogs change IAttInfo first and then rebuild the
 * views. The shared bLoading flag stops cell-change handlers from writing values back while the
 * grids are being filled, and AttributeInfo must be set before any handler runs, because every
 * handler uses IAttInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BRASATEC.Data.ConjointAttributes;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// UserControl for manipulating attribute information.
    /// </summary>
    public class AttributeView : System.Windows.Forms.UserControl
    {
        private DataGridView gridAttributes;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAttLabel;
        private System.Windows.Forms.DataGridViewComboBoxColumn colCoding;
        private System.Windows.Forms.DataGridViewComboBoxColumn colOrder;
        private DataGridView gridLevels;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLevLabel;
        private DataGridViewNumericTextBoxColumn colValue;
        private System.Windows.Forms.SplitContainer splitContainerAttInt;
        private System.Windows.Forms.SplitContainer splitContainerAttLev;
        private System.Windows.Forms.ToolStrip toolStripAttTasks;
        private System.Windows.Forms.ToolStrip toolStripLevels;
        private System.Windows.Forms.ToolStripDropDownButton dbtOtherTasks;
        private System.Windows.Forms.ToolStripMenuItem menuChangeAllCodings;
        private System.Windows.Forms.ToolStripMenuItem menuChangeAllPartWorth;
        private System.Windows.Forms.ToolStripMenuItem menuChangeAllLinear;
        private System.Windows.Forms.ToolStripMenuItem menuChangeAllUserSpecified;
        private System.Windows.Forms.ToolStripMenuItem menuChangeAllExcluded;
        private System.Windows.Forms.ToolStripMenuItem menuBuildFromFile;
        private System.Windows.Forms.ToolStrip toolStripIntTasks;
        private System.Windows.Forms.ToolStripLabel toolStripLabelInteractions;
        private System.Windows.Forms.ToolStripButton btShowHideInteractions;
        private System.Windows.Forms.ToolStripLabel toolStripLabelAtt;
        private System.Windows.Forms.ToolStripLabel toolStripLabelLevel;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btAddInteraction;
        private System.Windows.Forms.ListView lvInteractions;
        private System.Windows.Forms.Button btRemoveInteraction;
        private System.Windows.Forms.ColumnHeader columnIntAtt1;
        private System.Windows.Forms.ColumnHeader columnIntAtt2;
        private System.Windows.Forms.ColumnHeader columnParameters;
        private System.Windows.Forms.Button btEditInteraction;
        private System.Windows.Forms.ToolStripButton btCopyAttLabels;
        private System.Windows.Forms.ToolStripButton btPasteAttLabels;
        private System.Windows.Forms.ToolStripButton btCopyLevLabels;
        private System.Windows.Forms.ToolStripDropDownButton btPasteLev;
        private System.Windows.Forms.ToolStripMenuItem menuPasteLevelLabels;
        private System.Windows.Forms.ToolStripMenuItem menuPasteLevelValues;
        /// <summary>
        /// Saved splitter distance of the interactions area, or -1 when none has been saved; it is
        /// stored when the interactions are hidden and read back when they are shown again.
        /// </summary>
        private int iInteractionsPos = -1;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer adds nothing to the container, so it is
            // disposed only when it exists and only on the managed (disposing) path.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttributeView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainerAttInt = new System.Windows.Forms.SplitContainer();
            this.splitContainerAttLev = new System.Windows.Forms.SplitContainer();
            this.toolStripAttTasks = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelAtt = new System.Windows.Forms.ToolStripLabel();
            this.dbtOtherTasks = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuChangeAllCodings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChangeAllPartWorth = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChangeAllLinear = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChangeAllUserSpecified = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChangeAllExcluded = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBuildFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.btPasteAttLabels = new System.Windows.Forms.ToolStripButton();
            this.btCopyAttLabels = new System.Windows.Forms.ToolStripButton();
            this.toolStripLevels = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelLevel = new System.Windows.Forms.ToolStripLabel();
            this.btCopyLevLabels = new System.Windows.Forms.ToolStripButton();
            this.btEditInteraction = new System.Windows.Forms.Button();
            this.lvInteractions = new System.Windows.Forms.ListView();
            this.columnIntAtt1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnIntAtt2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnParameters = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btRemoveInteraction = new System.Windows.Forms.Button();
            this.btAddInteraction = new System.Windows.Forms.Button();
            this.toolStripIntTasks = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelInteractions = new System.Windows.Forms.ToolStripLabel();
            this.btShowHideInteractions = new System.Windows.Forms.ToolStripButton();
            this.btPasteLev = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuPasteLevelLabels = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPasteLevelValues = new System.Windows.Forms.ToolStripMenuItem();
            this.gridAttributes = new BRASATEC.Forms.Controls.DataGridView();
            this.colAttLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoding = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colOrder = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.gridLevels = new BRASATEC.Forms.Controls.DataGridView();
            this.colLevLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new BRASATEC.Forms.Controls.DataGridViewNumericTextBoxColumn();
            this.splitContainerAttInt.Panel1.SuspendLayout();
            this.splitContainerAttInt.Panel2.SuspendLayout();
            this.splitContainerAttInt.SuspendLayout();
            this.splitContainerAttLev.Panel1.SuspendLayout();
            this.splitContainerAttLev.Panel2.SuspendLayout();
            this.splitContainerAttLev.SuspendLayout();
            this.toolStripAttTasks.SuspendLayout();
            this.toolStripLevels.SuspendLayout();
            this.toolStripIntTasks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAttributes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLevels)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerAttInt
            // 
            this.splitContainerAttInt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerAttInt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAttInt.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAttInt.Name = "splitContainerAttInt";
            this.splitContainerAttInt.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerAttInt.Panel1
            // 
            this.splitContainerAttInt.Panel1.Controls.Add(this.splitContainerAttLev);
            // 
            // splitContainerAttInt.Panel2
            // 
            this.splitContainerAttInt.Panel2.Controls.Add(this.btEditInteraction);
            this.splitContainerAttInt.Panel2.Controls.Add(this.lvInteractions);
            this.splitContainerAttInt.Panel2.Controls.Add(this.btRemoveInteraction);
            this.splitContainerAttInt.Panel2.Controls.Add(this.btAddInteraction);
            this.splitContainerAttInt.Panel2.Controls.Add(this.toolStripIntTasks);
            this.splitContainerAttInt.Size = new System.Drawing.Size(800, 600);
            this.splitContainerAttInt.SplitterDistance = 450;
            this.splitContainerAttInt.TabIndex = 1;
            // 
            // splitContainerAttLev
            // 
            this.splitContainerAttLev.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerAttLev.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAttLev.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAttLev.Name = "splitContainerAttLev";
            // 
            // splitContainerAttLev.Panel1
            // 
            this.splitContainerAttLev.Panel1.Controls.Add(this.toolStripAttTasks);
            this.splitContainerAttLev.Panel1.Controls.Add(this.gridAttributes);
            // 
            // splitContainerAttLev.Panel2
            // 
            this.splitContainerAttLev.Panel2.Controls.Add(this.toolStripLevels);
            this.splitContainerAttLev.Panel2.Controls.Add(this.gridLevels);
            this.splitContainerAttLev.Size = new System.Drawing.Size(800, 450);
            this.splitContainerAttLev.SplitterDistance = 400;
            this.splitContainerAttLev.TabIndex = 0;
            // 
            // toolStripAttTasks
            // 
            this.toolStripAttTasks.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAttTasks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelAtt,
            this.dbtOtherTasks,
            this.btPasteAttLabels,
            this.btCopyAttLabels});
            this.toolStripAttTasks.Location = new System.Drawing.Point(0, 0);
            this.toolStripAttTasks.Name = "toolStripAttTasks";
            this.toolStripAttTasks.Size = new System.Drawing.Size(398, 25);
            this.toolStripAttTasks.TabIndex = 0;
            this.toolStripAttTasks.Text = "toolStrip1";
            // 
            // toolStripLabelAtt
            // 
            this.toolStripLabelAtt.Name = "toolStripLabelAtt";
            this.toolStripLabelAtt.Size = new System.Drawing.Size(59, 22);
            this.toolStripLabelAtt.Text = "Attributes";
            // 
            // dbtOtherTasks
            // 
            this.dbtOtherTasks.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.dbtOtherTasks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.dbtOtherTasks.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuChangeAllCodings,
            this.menuBuildFromFile});
            this.dbtOtherTasks.Image = ((System.Drawing.Image)(resources.GetObject("dbtOtherTasks.Image")));
            this.dbtOtherTasks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dbtOtherTasks.Name = "dbtOtherTasks";
            this.dbtOtherTasks.Size = new System.Drawing.Size(82, 22);
            this.dbtOtherTasks.Text = "Other Tasks";
            this.dbtOtherTasks.ToolTipText = "Perform common tasks";
            // 
            // menuChangeAllCodings
            // 
            this.menuChangeAllCodings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuChangeAllPartWorth,
            this.menuChangeAllLinear,
            this.menuChangeAllUserSpecified,
            this.menuChangeAllExcluded});
            this.menuChangeAllCodings.Name = "menuChangeAllCodings";
            this.menuChangeAllCodings.Size = new System.Drawing.Size(289, 22);
            this.menuChangeAllCodings.Text = "Change all coding methods";
            // 
            // menuChangeAllPartWorth
            // 
            this.menuChangeAllPartWorth.Name = "menuChangeAllPartWorth";
            this.menuChangeAllPartWorth.Size = new System.Drawing.Size(149, 22);
            this.menuChangeAllPartWorth.Text = "Part Worth";
            this.menuChangeAllPartWorth.Click += new System.EventHandler(this.menuChangeAllPartWorth_Click);
            // 
            // menuChangeAllLinear
            // 
            this.menuChangeAllLinear.Name = "menuChangeAllLinear";
            this.menuChangeAllLinear.Size = new System.Drawing.Size(149, 22);
            this.menuChangeAllLinear.Text = "Linear";
            this.menuChangeAllLinear.Click += new System.EventHandler(this.menuChangeAllLinear_Click);
            // 
            // menuChangeAllUserSpecified
            // 
            this.menuChangeAllUserSpecified.Name = "menuChangeAllUserSpecified";
            this.menuChangeAllUserSpecified.Size = new System.Drawing.Size(149, 22);
            this.menuChangeAllUserSpecified.Text = "User-specified";
            this.menuChangeAllUserSpecified.Click += new System.EventHandler(this.menuChangeAllUserSpecified_Click);
            // 
            // menuChangeAllExcluded
            // 
            this.menuChangeAllExcluded.Name = "menuChangeAllExcluded";
            this.menuChangeAllExcluded.Size = new System.Drawing.Size(149, 22);
            this.menuChangeAllExcluded.Text = "Excluded";
            this.menuChangeAllExcluded.Click += new System.EventHandler(this.menuChangeAllExcluded_Click);
            // 
            // menuBuildFromFile
            // 
            this.menuBuildFromFile.Name = "menuBuildFromFile";
            this.menuBuildFromFile.Size = new System.Drawing.Size(289, 22);
            this.menuBuildFromFile.Text = "Build attribute information from data file";
            this.menuBuildFromFile.Click += new System.EventHandler(this.menuBuildFromFile_Click);
            // 
            // btPasteAttLabels
            // 
            this.btPasteAttLabels.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btPasteAttLabels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btPasteAttLabels.Image = global::BRASATEC.Data.Properties.Resources.Paste;
            this.btPasteAttLabels.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btPasteAttLabels.Name = "btPasteAttLabels";
            this.btPasteAttLabels.Size = new System.Drawing.Size(23, 22);
            this.btPasteAttLabels.Text = "toolStripButton1";
            this.btPasteAttLabels.ToolTipText = "Paste lables from clipboard";
            this.btPasteAttLabels.Click += new System.EventHandler(this.btPasteAttLabels_Click);
            // 
            // btCopyAttLabels
            // 
            this.btCopyAttLabels.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btCopyAttLabels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btCopyAttLabels.Image = global::BRASATEC.Data.Properties.Resources.Copy;
            this.btCopyAttLabels.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btCopyAttLabels.Name = "btCopyAttLabels";
            this.btCopyAttLabels.Size = new System.Drawing.Size(23, 22);
            this.btCopyAttLabels.Text = "toolStripButton1";
            this.btCopyAttLabels.ToolTipText = "Copy labels to clipboard";
            this.btCopyAttLabels.Click += new System.EventHandler(this.btCopyAttLabels_Click);
            // 
            // toolStripLevels
            // 
            this.toolStripLevels.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLevels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelLevel,
            this.btPasteLev,
            this.btCopyLevLabels});
            this.toolStripLevels.Location = new System.Drawing.Point(0, 0);
            this.toolStripLevels.Name = "toolStripLevels";
            this.toolStripLevels.Size = new System.Drawing.Size(394, 25);
            this.toolStripLevels.TabIndex = 0;
            this.toolStripLevels.Text = "toolStrip1";
            // 
            // toolStripLabelLevel
            // 
            this.toolStripLabelLevel.Name = "toolStripLabelLevel";
            this.toolStripLabelLevel.Size = new System.Drawing.Size(39, 22);
            this.toolStripLabelLevel.Text = "Levels";
            // 
            // btCopyLevLabels
            // 
            this.btCopyLevLabels.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btCopyLevLabels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btCopyLevLabels.Image = global::BRASATEC.Data.Properties.Resources.Copy;
            this.btCopyLevLabels.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btCopyLevLabels.Name = "btCopyLevLabels";
            this.btCopyLevLabels.Size = new System.Drawing.Size(23, 22);
            this.btCopyLevLabels.Text = "toolStripButton1";
            this.btCopyLevLabels.ToolTipText = "Copy labels to clipboard";
            this.btCopyLevLabels.Click += new System.EventHandler(this.btCopyLevLabels_Click);
            // 
            // btEditInteraction
            // 
            this.btEditInteraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btEditInteraction.Location = new System.Drawing.Point(720, 54);
            this.btEditInteraction.Name = "btEditInteraction";
            this.btEditInteraction.Size = new System.Drawing.Size(75, 20);
            this.btEditInteraction.TabIndex = 4;
            this.btEditInteraction.Text = "Edit...";
            this.btEditInteraction.UseVisualStyleBackColor = true;
            this.btEditInteraction.Click += new System.EventHandler(this.btEditInteraction_Click);
            // 
            // lvInteractions
            // 
            this.lvInteractions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvInteractions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnIntAtt1,
            this.columnIntAtt2,
            this.columnParameters});
            this.lvInteractions.FullRowSelect = true;
            this.lvInteractions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvInteractions.HideSelection = false;
            this.lvInteractions.LabelWrap = false;
            this.lvInteractions.Location = new System.Drawing.Point(0, 25);
            this.lvInteractions.Name = "lvInteractions";
            this.lvInteractions.Size = new System.Drawing.Size(714, 120);
            this.lvInteractions.TabIndex = 3;
            this.lvInteractions.UseCompatibleStateImageBehavior = false;
            this.lvInteractions.View = System.Windows.Forms.View.Details;
            this.lvInteractions.SelectedIndexChanged += new System.EventHandler(this.lvInteractions_SelectedIndexChanged);
            this.lvInteractions.SizeChanged += new System.EventHandler(this.lvInteractions_SizeChanged);
            this.lvInteractions.DoubleClick += new System.EventHandler(this.lvInteractions_DoubleClick);
            // 
            // columnIntAtt1
            // 
            this.columnIntAtt1.Text = "Attribute";
            this.columnIntAtt1.Width = 200;
            // 
            // columnIntAtt2
            // 
            this.columnIntAtt2.Text = "Interacting Attribute";
            this.columnIntAtt2.Width = 200;
            // 
            // columnParameters
            // 
            this.columnParameters.Text = "Parameters";
            this.columnParameters.Width = 80;
            // 
            // btRemoveInteraction
            // 
            this.btRemoveInteraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btRemoveInteraction.Location = new System.Drawing.Point(720, 80);
            this.btRemoveInteraction.Name = "btRemoveInteraction";
            this.btRemoveInteraction.Size = new System.Drawing.Size(75, 20);
            this.btRemoveInteraction.TabIndex = 2;
            this.btRemoveInteraction.Text = "Remove";
            this.btRemoveInteraction.UseVisualStyleBackColor = true;
            this.btRemoveInteraction.Click += new System.EventHandler(this.btRemoveInteraction_Click);
            // 
            // btAddInteraction
            // 
            this.btAddInteraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btAddInteraction.Location = new System.Drawing.Point(720, 28);
            this.btAddInteraction.Name = "btAddInteraction";
            this.btAddInteraction.Size = new System.Drawing.Size(75, 20);
            this.btAddInteraction.TabIndex = 1;
            this.btAddInteraction.Text = "Add...";
            this.btAddInteraction.UseVisualStyleBackColor = true;
            this.btAddInteraction.Click += new System.EventHandler(this.btAddInteraction_Click);
            // 
            // toolStripIntTasks
            // 
            this.toolStripIntTasks.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripIntTasks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelInteractions,
            this.btShowHideInteractions});
            this.toolStripIntTasks.Location = new System.Drawing.Point(0, 0);
            this.toolStripIntTasks.Name = "toolStripIntTasks";
            this.toolStripIntTasks.Size = new System.Drawing.Size(798, 25);
            this.toolStripIntTasks.TabIndex = 0;
            this.toolStripIntTasks.Text = "toolStrip2";
            // 
            // toolStripLabelInteractions
            // 
            this.toolStripLabelInteractions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLabelInteractions.Name = "toolStripLabelInteractions";
            this.toolStripLabelInteractions.Size = new System.Drawing.Size(69, 22);
            this.toolStripLabelInteractions.Text = "Interactions";
            // 
            // btShowHideInteractions
            // 
            this.btShowHideInteractions.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btShowHideInteractions.Checked = true;
            this.btShowHideInteractions.CheckOnClick = true;
            this.btShowHideInteractions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btShowHideInteractions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btShowHideInteractions.Image = global::BRASATEC.Data.Properties.Resources.HideInteractions;
            this.btShowHideInteractions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btShowHideInteractions.Name = "btShowHideInteractions";
            this.btShowHideInteractions.Size = new System.Drawing.Size(23, 22);
            this.btShowHideInteractions.Text = "Show";
            this.btShowHideInteractions.ToolTipText = "Show or hide the interactions";
            this.btShowHideInteractions.Click += new System.EventHandler(this.btShowHideInteractions_Click);
            // 
            // btPasteLev
            // 
            this.btPasteLev.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btPasteLev.AutoToolTip = false;
            this.btPasteLev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btPasteLev.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPasteLevelLabels,
            this.menuPasteLevelValues});
            this.btPasteLev.Image = global::BRASATEC.Data.Properties.Resources.Paste;
            this.btPasteLev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btPasteLev.Name = "btPasteLev";
            this.btPasteLev.Size = new System.Drawing.Size(29, 22);
            this.btPasteLev.Text = "toolStripDropDownButton1";
            // 
            // menuPasteLevelLabels
            // 
            this.menuPasteLevelLabels.Name = "menuPasteLevelLabels";
            this.menuPasteLevelLabels.Size = new System.Drawing.Size(247, 22);
            this.menuPasteLevelLabels.Text = "Paste labels from clipboard";
            this.menuPasteLevelLabels.Click += new System.EventHandler(this.menuPasteLevelLabels_Click);
            // 
            // menuPasteLevelValues
            // 
            this.menuPasteLevelValues.Name = "menuPasteLevelValues";
            this.menuPasteLevelValues.Size = new System.Drawing.Size(247, 22);
            this.menuPasteLevelValues.Text = "Paste level values from clipboard";
            this.menuPasteLevelValues.Click += new System.EventHandler(this.menuPasteLevelValues_Click);
            // 
            // gridAttributes
            // 
            this.gridAttributes.AllowUserToAddRows = false;
            this.gridAttributes.AllowUserToDeleteRows = false;
            this.gridAttributes.AllowUserToResizeRows = false;
            this.gridAttributes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridAttributes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridAttributes.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridAttributes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridAttributes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAttLabel,
            this.colCoding,
            this.colOrder});
            this.gridAttributes.EnableHeadersVisualStyles = false;
            this.gridAttributes.GridColor = System.Drawing.SystemColors.Control;
            this.gridAttributes.Location = new System.Drawing.Point(0, 25);
            this.gridAttributes.MultiSelect = false;
            this.gridAttributes.Name = "gridAttributes";
            this.gridAttributes.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridAttributes.ShowCellToolTips = false;
            this.gridAttributes.ShowEditingIcon = false;
            this.gridAttributes.Size = new System.Drawing.Size(398, 423);
            this.gridAttributes.TabIndex = 1;
            this.gridAttributes.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridAttributes_CellValueChanged);
            this.gridAttributes.CurrentCellChanged += new System.EventHandler(this.gridAttributes_CurrentCellChanged);
            this.gridAttributes.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridAttributes_CurrentCellDirtyStateChanged);
            // 
            // colAttLabel
            // 
            this.colAttLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAttLabel.HeaderText = "Label";
            this.colAttLabel.Name = "colAttLabel";
            this.colAttLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCoding
            // 
            this.colCoding.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colCoding.HeaderText = "Coding";
            this.colCoding.Name = "colCoding";
            // 
            // colOrder
            // 
            this.colOrder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colOrder.HeaderText = "Order";
            this.colOrder.Name = "colOrder";
            // 
            // gridLevels
            // 
            this.gridLevels.AllowUserToAddRows = false;
            this.gridLevels.AllowUserToDeleteRows = false;
            this.gridLevels.AllowUserToResizeRows = false;
            this.gridLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridLevels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridLevels.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridLevels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridLevels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLevLabel,
            this.colValue});
            this.gridLevels.EnableHeadersVisualStyles = false;
            this.gridLevels.GridColor = System.Drawing.SystemColors.Control;
            this.gridLevels.Location = new System.Drawing.Point(0, 25);
            this.gridLevels.MultiSelect = false;
            this.gridLevels.Name = "gridLevels";
            this.gridLevels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridLevels.ShowCellToolTips = false;
            this.gridLevels.ShowEditingIcon = false;
            this.gridLevels.Size = new System.Drawing.Size(394, 423);
            this.gridLevels.TabIndex = 1;
            this.gridLevels.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridLevels_CellValueChanged);
            this.gridLevels.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridLevels_CurrentCellDirtyStateChanged);
            this.gridLevels.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridLevels_DataError);
            // 
            // colLevLabel
            // 
            this.colLevLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLevLabel.HeaderText = "Label";
            this.colLevLabel.Name = "colLevLabel";
            this.colLevLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colValue
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colValue.DefaultCellStyle = dataGridViewCellStyle1;
            this.colValue.FillWeight = 1F;
            this.colValue.HeaderText = "Value";
            this.colValue.Locale = new System.Globalization.CultureInfo("en-US");
            this.colValue.Name = "colValue";
            this.colValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // AttributeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerAttInt);
            this.Name = "AttributeView";
            this.Size = new System.Drawing.Size(800, 600);
            this.splitContainerAttInt.Panel1.ResumeLayout(false);
            this.splitContainerAttInt.Panel2.ResumeLayout(false);
            this.splitContainerAttInt.Panel2.PerformLayout();
            this.splitContainerAttInt.ResumeLayout(false);
            this.splitContainerAttLev.Panel1.ResumeLayout(false);
            this.splitContainerAttLev.Panel1.PerformLayout();
            this.splitContainerAttLev.Panel2.ResumeLayout(false);
            this.splitContainerAttLev.Panel2.PerformLayout();
            this.splitContainerAttLev.ResumeLayout(false);
            this.toolStripAttTasks.ResumeLayout(false);
            this.toolStripAttTasks.PerformLayout();
            this.toolStripLevels.ResumeLayout(false);
            this.toolStripLevels.PerformLayout();
            this.toolStripIntTasks.ResumeLayout(false);
            this.toolStripIntTasks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAttributes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLevels)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Stays null until AttributeInfo is assigned; the handlers below use it without a null
        /// check.
        /// </summary>
        private IAttributeInfo IAttInfo;
        /// <summary>
        /// Creates the AttributeView and initializes it.
        /// </summary>
        public AttributeView()
        {
            // The column positions used throughout (0 label, 1 coding, 2 order; 0 label, 1 value
            // for levels) follow the AddRange order set up here.
            InitializeComponent();
        }
        /// <summary>
        ///  Sets all IAttributeInfo to be used by this AttributeView. 
        /// </summary>
        public IAttributeInfo AttributeInfo
        {
            // Set-only: the attribute grid is loaded before the interactions, and the attribute
            // load also selects a row and loads its levels.
            set
            {
                IAttInfo = value;
                LoadAttributeInformation();
                LoadInteractionInformation();
            }
        }
        /// <summary>
        /// Gets and sets whether the coding method column is shown in the attribute portion of the control.
        /// </summary>
        public bool ShowCodingMethods
        {
            get
            {
                // Index 1 is colCoding, going by the column order added in InitializeComponent.
                return gridAttributes.Columns[1].Visible;
            }
            set
            {
                gridAttributes.Columns[1].Visible = value;
            }
        }
        /// <summary>
        /// Gets and sets whether the rank order column is shown in the attribute portion of the control.
        /// </summary>
        public bool ShowRankOrders
        {
            get
            {
                // Index 2 is colOrder, the third column added to gridAttributes.
                return gridAttributes.Columns[2].Visible;
            }
            set
            {
                gridAttributes.Columns[2].Visible = value;
            }
        }
        /// <summary>
        /// Gets and sets whether the attribute rows are read-only in the attribute portion of the control.
        /// False indicates rows are editable, the default.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                // Only the attribute grid is affected; the level grid keeps its own ReadOnly
                // setting.
                return gridAttributes.ReadOnly;
            }
            set
            {
                gridAttributes.ReadOnly = value;
            }
        }

        /// <summary>
        /// Raised when the user desired to automatically build the attribute table (triggered by the menu).
        /// No action is performed in the control itself.
        /// </summary>
        public event System.EventHandler BuildAttributeTable;

        #region Loading event handlers

        //bool used to skip events while loading.
        bool bLoading;
        /// <summary>
        /// Loads the attribute portion of the grid
        /// </summary>
        private void LoadAttributeInformation()
        {
            // While set, gridAttributes_CellValueChanged returns at once, so the values written
            // into cells below are not sent back into IAttInfo.
            bLoading = true;

            //Need to re-bind combo boxes because we can't necessarily include all enums
            System.Windows.Forms.DataGridViewComboBoxColumn comboCoding = gridAttributes.Columns[1] as System.Windows.Forms.DataGridViewComboBoxColumn;
            // The coding choices come from IAttInfo, so only the methods it reports are offered,
            // while the rank order column offers every AttributeRankOrder value.
            DataGridViewComboBoxHelper<AttributeCodingMethod>.CreateHelpers(ref comboCoding, IAttInfo.GetAvailableCodingMethods());
            System.Windows.Forms.DataGridViewComboBoxColumn comboOrder = gridAttributes.Columns[2] as System.Windows.Forms.DataGridViewComboBoxColumn;
            DataGridViewComboBoxHelper<AttributeRankOrder>.CreateHelpers(ref comboOrder, BRASATEC.EnumHelper.GetValuesArray<AttributeRankOrder>());

            // Rows are cleared first so no row from an earlier IAttributeInfo survives; RowCount
            // then creates one empty row per attribute, e.g. 3 attributes give rows 0 to 2, which
            // are filled by index.
            gridAttributes.Rows.Clear();
            int iAttributeCount = IAttInfo.GetAttributeCount();
            gridAttributes.RowCount = iAttributeCount;
            for (int iAtt = 0; iAtt < iAttributeCount; iAtt++)
            {
                gridAttributes[0, iAtt].Value = IAttInfo.GetAttributeLabel(iAtt);
                gridAttributes[1, iAtt].Value = IAttInfo.GetAttributeCodingMethod(iAtt);
                gridAttributes[2, iAtt].Value = IAttInfo.GetAttributeRankOrder(iAtt);
            }

            // Cleared before the handler call below; LoadLevelInformation sets and clears the same
            // flag itself.
            bLoading = false;

            //Select the first cell.  This can cause a problem, so we call
            //the handler directly.  There may be no attributes, for example.
            gridAttributes_CurrentCellChanged(this, EventArgs.Empty);

        }
        /// <summary>
        /// Loads the level portion of the grid with the attribute identified by the given attribute index.
        /// </summary>
        /// <param name="iAtt"></param>
        private void LoadLevelInformation(int iAtt)
        {
            // The same flag guards gridLevels_CellValueChanged while level rows are filled.
            bLoading = true;

            gridLevels.Rows.Clear();
            AttributeCodingMethod enumCoding = IAttInfo.GetAttributeCodingMethod(iAtt);
            // For user-specified coding the grid is only cleared, so no level rows are shown.
            if (enumCoding != AttributeCodingMethod.UserSpecified)
            {
                // The Value column shows only for Linear and the whole grid hides for Excluded; a
                // part-worth attribute therefore shows labels only.
                gridLevels.Columns[1].Visible = (enumCoding == AttributeCodingMethod.Linear);
                gridLevels.Visible = (enumCoding != AttributeCodingMethod.Excluded);
                int iLevels = IAttInfo.GetAttributeLevelCount(iAtt);
                gridLevels.RowCount = iLevels;
                for (int i = 0; i < iLevels; i++)
                {
                    gridLevels[0, i].Value = IAttInfo.GetAttributeLevelLabel(iAtt, i);
                    // Values are loaded for every coding method, even when the Value column is
                    // hidden.
                    gridLevels[1, i].Value = IAttInfo.GetAttributeLevelValue(iAtt, i);
                }
            }
            // With no level rows for user-specified coding, copy and paste are disabled; pasting
            // values is offered only for Linear, the only coding whose Value column is visible.
            btCopyLevLabels.Enabled = (enumCoding != AttributeCodingMethod.UserSpecified);
            btPasteLev.Enabled = (enumCoding != AttributeCodingMethod.UserSpecified);
            menuPasteLevelValues.Enabled = (enumCoding == AttributeCodingMethod.Linear);

            bLoading = false;

        }
        /// <summary>
        /// Loads the interaction portion of the control
        /// </summary>
        private void LoadInteractionInformation()
        {
            // The list is rebuilt from scratch, so row n always matches interaction n in IAttInfo;
            // edit and remove depend on this. Any selection is lost.
            lvInteractions.Items.Clear();
            int iInteractionCount = IAttInfo.GetInteractionCount();
            for (int iInt = 0; iInt < iInteractionCount; iInt++)
            {
                int iAtt = 0;
                int iInteractionAtt = 0;
                // GetInteraction fills the two attribute indices through its ref arguments.
                IAttInfo.GetInteraction(iInt, ref iAtt, ref iInteractionAtt);
                lvInteractions.Items.Add(new ListViewItem(
                    new string[] {
                            IAttInfo.GetAttributeInfoString(iAtt),
                            IAttInfo.GetAttributeInfoString(iInteractionAtt),
                            IAttInfo.GetInteractionTermCount(iInt).ToString()
                            }
                    ));
            }

            // With 2 interactions and GetTotalInteractionTerms returning 6, the label reads
            // "Interactions [2 interaction(s), 6 total interaction terms]".
            if (iInteractionCount > 0)
            {
                toolStripLabelInteractions.Text = String.Format("Interactions [{0} interaction(s), {1} total interaction terms]", iInteractionCount, IAttInfo.GetTotalInteractionTerms());
            }
            else
            {
                toolStripLabelInteractions.Text = "Interactions";
            }
            // Called directly so the Edit and Remove buttons match the rebuilt list, which has no
            // selection, so both end up disabled.
            lvInteractions_SelectedIndexChanged(this, EventArgs.Empty);

        }
        #endregion


        #region Attributes and Level event handlers

        /// <summary>
        /// Loads the levels whenever a new attribute is selected.
        /// </summary>
        private void gridAttributes_CurrentCellChanged(object sender, EventArgs e)
        {
            // CurrentCell is null when the grid has no rows, e.g. zero attributes, and the levels
            // are then left as they are; the row index Y is the attribute index.
            if (gridAttributes.CurrentCell != null)
            {
                LoadLevelInformation(gridAttributes.CurrentCellAddress.Y);
            }
        }

        /// <summary>
        /// Updates the attribute information when a cell value is changed
        /// </summary>
        private void gridAttributes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips the writes caused by LoadAttributeInformation filling the cells.
            if (bLoading)
                return;
            int iAtt = e.RowIndex;
            // A row index of -1 refers to the header row, which holds no attribute.
            if (iAtt != -1)
            {
                switch (e.ColumnIndex)
                {
                    case 0:
                        string str = String.Empty;
                        // A cell that is null or DBNull is stored as an empty label.
                        if (gridAttributes[0, iAtt].Value != null && gridAttributes[0, iAtt].Value != DBNull.Value)
                            str = (string)gridAttributes[0, iAtt].Value;
                        IAttInfo.SetAttributeLabel(iAtt, str);
                        // The interaction list shows text built from attribute information, so it
                        // is rebuilt after a label change.
                        LoadInteractionInformation();
                        break;
                    case 1:
                        // Level visibility depends on the coding method, so the levels are
                        // reloaded, and the interaction rows are rebuilt so their strings and term
                        // counts are read again.
                        IAttInfo.SetAttributeCodingMethod(iAtt, (AttributeCodingMethod)gridAttributes[1, iAtt].Value);
                        LoadLevelInformation(iAtt);
                        LoadInteractionInformation();
                        break;
                    case 2:
                        // Changing the rank order does not reload the levels or the interaction
                        // list.
                        IAttInfo.SetAttributeRankOrder(iAtt, (AttributeRankOrder)gridAttributes[2, iAtt].Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Commits the value in the grid immediately to propagate that value immediately.
        /// </summary>
        private void gridAttributes_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Without this, a combo box choice would be committed only when the cell is left;
            // committing on the dirty event makes CellValueChanged fire at once, so IAttInfo
            // changes as soon as an item is picked.
            gridAttributes.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }


        /// <summary>
        /// Populates attribute information from a data file. 
        /// </summary>
        private void menuBuildFromFile_Click(object sender, EventArgs e)
        {
            // With no subscriber nothing happens and nothing is reloaded; with one, both views are
            // rebuilt after the handler returns so they show whatever it put into IAttInfo.
            if (BuildAttributeTable != null) {
                BuildAttributeTable.Invoke(this, EventArgs.Empty);
                LoadAttributeInformation();
                LoadInteractionInformation();
            }
        }
        /// <summary>
        /// Menu command that sets all of the attributes to have a coding method of part worth.
        /// </summary>
        private void menuChangeAllPartWorth_Click(object sender, EventArgs e)
        {
            // All attributes are changed through IAttInfo and the views are reloaded once, rather
            // than by editing each grid row and triggering the cell handler.
            int iAttCount = IAttInfo.GetAttributeCount();
            for (int i = 0; i < iAttCount; i++)
            {
                IAttInfo.SetAttributeCodingMethod(i, AttributeCodingMethod.PartWorth);
            }
            LoadAttributeInformation();
            LoadInteractionInformation();
        }
        /// <summary>
        /// Menu command that sets all of the attributes to have a coding method of linear.
        /// </summary>
        private void menuChangeAllLinear_Click(object sender, EventArgs e)
        {
            // Same pattern as the part-worth command: set every attribute, then reload once.
            int iAttCount = IAttInfo.GetAttributeCount();
            for (int i = 0; i < iAttCount; i++)
            {
                IAttInfo.SetAttributeCodingMethod(i, AttributeCodingMethod.Linear);
            }
            LoadAttributeInformation();
            LoadInteractionInformation();
        }
        /// <summary>
        /// Menu command that sets all of the attributes to have a coding method of user-specified.
        /// </summary>
        private void menuChangeAllUserSpecified_Click(object sender, EventArgs e)
        {
            // After this every attribute shows no level rows, and the level copy and paste buttons
            // become disabled.
            int iAttCount = IAttInfo.GetAttributeCount();
            for (int i = 0; i < iAttCount; i++)
            {
                IAttInfo.SetAttributeCodingMethod(i, AttributeCodingMethod.UserSpecified);
            }
            LoadAttributeInformation();
            LoadInteractionInformation();
        }
        /// <summary>
        /// Menu command that sets all of the attributes to have a coding method of excluded.
        /// </summary>
        private void menuChangeAllExcluded_Click(object sender, EventArgs e)
        {
            // After this the level grid is hidden for whichever attribute is selected.
            int iAttCount = IAttInfo.GetAttributeCount();
            for (int i = 0; i < iAttCount; i++)
            {
                IAttInfo.SetAttributeCodingMethod(i, AttributeCodingMethod.Excluded);
            }
            LoadAttributeInformation();
            LoadInteractionInformation();
        }
        /// <summary>
        /// Writes the label of every attribute row, one per line; e.g. labels Price and Brand
        /// become "Price" and "Brand" separated by Environment.NewLine, and String.Join writes a
        /// null label as empty text.
        /// </summary>
        private void btCopyAttLabels_Click(object sender, EventArgs e)
        {
            string[] sCopyTextArray = new string[gridAttributes.RowCount];
            for (int i = 0; i < gridAttributes.RowCount; i++)
            {
                sCopyTextArray[i] =
                (string)gridAttributes[0, i].Value;
            }
            Clipboard.SetText(String.Join(Environment.NewLine, sCopyTextArray), TextDataFormat.Text);
        }

        private void btPasteAttLabels_Click(object sender, EventArgs e)
        {
            // Blank lines are dropped by RemoveEmptyEntries, so "A\r\n\r\nB" gives A and B. Lines
            // are matched to rows by position: extra lines are ignored, and rows past the last
            // line keep their labels.
            IDataObject retrievedData = Clipboard.GetDataObject();
            string sCopiedData = retrievedData.GetData(DataFormats.Text) as string;
            if (sCopiedData == null)
                return;
            string[] sPasteTextArray = sCopiedData.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < gridAttributes.RowCount && i < sPasteTextArray.Length; i++)
            {
                // Each assignment raises gridAttributes_CellValueChanged, which stores the label
                // in IAttInfo and rebuilds the interaction list for that row.
                gridAttributes[0, i].Value =
                sPasteTextArray[i];
            }
            //End editing
            gridAttributes.CurrentCell = null;


        }

        #endregion

        #region Level Event Handlers
        /// <summary>
        /// Updates the level information when a cell value is changed
        /// </summary>
        private void gridLevels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips the writes caused by LoadLevelInformation filling the cells.
            if (bLoading)
                return;

            // Level rows belong to the attribute in the current row of gridAttributes; -1 means no
            // attribute row is current.
            int iAtt = gridAttributes.CurrentCellAddress.Y;
            if (iAtt != -1)
            {
                int iLev = e.RowIndex;
                switch (e.ColumnIndex)
                {
                    case 0:
                        string str = String.Empty;
                        if (gridLevels[0, iLev].Value != null && gridLevels[0, iLev].Value != DBNull.Value)
                            str = (string)gridLevels[0, iLev].Value;
                        IAttInfo.SetAttributeLevelLabel(iAtt, iLev, str);
                        break;
                    case 1:
                        // A cleared cell is stored as 0, the value of a level without one. Other
                        // cells hold doubles, as the paste handler always writes doubles.
                        double dValue = 0;
                        if (gridLevels[1, iLev].Value != null && gridLevels[1, iLev].Value != DBNull.Value)
                            dValue = (double)gridLevels[1, iLev].Value;
                        IAttInfo.SetAttributeLevelValue(iAtt, iLev, dValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Nothing is done here, so level edits reach IAttInfo only when the edit is committed in
        /// the usual way, e.g. by leaving the cell.
        /// </summary>
        private void gridLevels_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
        }

        private void gridLevels_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //Handle the error caused by non-numeric data being entered in a numeric cell.
            //Just ignore it!
            e.Cancel = true;
            // Setting Cancel keeps the cell in edit mode with the text that failed, and no
            // exception is raised.
            e.ThrowException = false;
        }


        private void btCopyLevLabels_Click(object sender, EventArgs e)
        {
            // Same as the attribute label copy, using the Label column of the level grid.
            string[] sCopyTextArray = new string[gridLevels.RowCount];
            for (int i = 0; i < gridLevels.RowCount; i++)
            {
                sCopyTextArray[i] =
                (string)gridLevels[0, i].Value;
            }
            Clipboard.SetText(String.Join(Environment.NewLine, sCopyTextArray), TextDataFormat.Text);
        }

        private void menuPasteLevelLabels_Click(object sender, EventArgs e)
        {
            IDataObject retrievedData = Clipboard.GetDataObject();
            string sCopiedData = retrievedData.GetData(DataFormats.Text) as string;
            if (sCopiedData == null)
                return;
            // Same line splitting and row matching as the attribute label paste; each assignment
            // goes through gridLevels_CellValueChanged into IAttInfo.
            string[] sPasteTextArray = sCopiedData.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < gridLevels.RowCount && i < sPasteTextArray.Length; i++)
            {
                gridLevels[0, i].Value = sPasteTextArray[i];
            }
            //End editing
            gridLevels.CurrentCell = null;
        }

        private void menuPasteLevelValues_Click(object sender, EventArgs e)
        {
            IDataObject retrievedData = Clipboard.GetDataObject();
            string sCopiedData = retrievedData.GetData(DataFormats.Text) as string;
            if (sCopiedData == null)
                return;
            // The check runs over every line, including lines beyond the last level row, before
            // any cell is changed.
            string[] sPasteTextArray = sCopiedData.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            //Check to make sure each item in the array is numeric
            double dValue = 0;
            foreach (string str in sPasteTextArray)
            {
                dValue = 0;
                // The question is asked for each line that does not parse; answering No at any
                // point stops before anything is pasted.
                if (!double.TryParse(str, out dValue))
                {
                    if (System.Windows.Forms.MessageBox.Show("Some of the values on the clipboard are not numeric, and the corresponding level values will be set to zero.  Do you want to continue?",
                        "Paste", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        ) == DialogResult.No)
                    {
                        return;
                    }

                }
            }

            //Paste
            for (int i = 0; i < gridLevels.RowCount && i < sPasteTextArray.Length; i++)
            {
                // A line that fails to parse is written as 0; e.g. lines "1.5" and "x" give values
                // 1.5 and 0. Writing a double keeps the cast in gridLevels_CellValueChanged valid.
                dValue = 0;
                double.TryParse(sPasteTextArray[i], out dValue);
                gridLevels[1, i].Value = dValue;
            }
            //End editing
            gridLevels.CurrentCell = null;
        }

        #endregion

        #region Interaction Event Handlers
        /// <summary>
        /// Hide or show the interactions portion of the control
        /// </summary>
        private void btShowHideInteractions_Click(object sender, EventArgs e)
        {
            // CheckOnClick flips Checked before Click is raised, so Checked here is the new state:
            // checked means show.
            if (btShowHideInteractions.Checked)
            {
                //Show all
                btShowHideInteractions.Image = global::BRASATEC.Data.Properties.Resources.HideInteractions;
                // The saved position is used only if it leaves more than 150 pixels below it.
                // Otherwise the splitter goes 150 pixels above the bottom; e.g. Height 600 with a
                // saved 300 restores 300, and a saved 500 becomes 450.
                if (iInteractionsPos != -1 && iInteractionsPos < (splitContainerAttInt.Height - 150))
                    splitContainerAttInt.SplitterDistance = iInteractionsPos;
                else
                    splitContainerAttInt.SplitterDistance = splitContainerAttInt.Height - 150;
                splitContainerAttInt.IsSplitterFixed = false;
            }
            else
            {
                //Hide
                btShowHideInteractions.Image = global::BRASATEC.Data.Properties.Resources.ShowInteractions;
                iInteractionsPos = splitContainerAttInt.SplitterDistance;
                // Only the toolbar strip stays visible, e.g. 600 - 25 = 575. The splitter is fixed
                // so it cannot be dragged while the interactions are hidden.
                splitContainerAttInt.SplitterDistance = splitContainerAttInt.Height - toolStripIntTasks.Height;
                splitContainerAttInt.IsSplitterFixed = true;
            }
        }

        /// <summary>
        /// The width left after the Parameters column and a 20 pixel margin is split between the
        /// two attribute columns; e.g. 714 - 80 - 20 = 614 gives 307 each.
        /// </summary>
        private void lvInteractions_SizeChanged(object sender, EventArgs e)
        {
            //Manually size the columns
            int iWidth = lvInteractions.Width - columnParameters.Width - 20;
            columnIntAtt1.Width = iWidth / 2;
            columnIntAtt2.Width = iWidth / 2;
        }

        /// <summary>
        /// Adds an interaction using the interaction dialog.
        /// </summary>
        private void btAddInteraction_Click(object sender, EventArgs e)
        {
            // The dialog works on IAttInfo, and the list is rebuilt only when it returns OK. The
            // form is disposed here because a form shown with ShowDialog is not disposed when it
            // closes.
            BRASATEC.Forms.InteractionForm form = new BRASATEC.Forms.InteractionForm();
            form.SetAddMode(IAttInfo);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                LoadInteractionInformation();
            }
            form.Dispose();
        }

        private void btEditInteraction_Click(object sender, EventArgs e)
        {
            // Edit needs exactly one selected row, the same rule that enables the button.
            if (lvInteractions.SelectedIndices.Count == 1)
            {
                BRASATEC.Forms.InteractionForm form = new BRASATEC.Forms.InteractionForm();
                form.SetEditMode(IAttInfo, lvInteractions.SelectedIndices[0]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    LoadInteractionInformation();
                }
                form.Dispose();
            }
        }

        private void btRemoveInteraction_Click(object sender, EventArgs e)
        {
            if (lvInteractions.SelectedIndices.Count > 0)
            {
                if (System.Windows.Forms.MessageBox.Show("This will remove the selected interaction(s).  Are you sure?", "Remove Interactions",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                // Removal runs from the highest selected index down so earlier removals do not
                // shift the indices still to be removed; e.g. with rows 1 and 3 selected, 3 goes
                // first and then 1. The list itself is not touched until the reload.
                for (int i = lvInteractions.SelectedIndices.Count - 1; i >= 0; i--)
                {
                    IAttInfo.RemoveInteraction(lvInteractions.SelectedIndices[i]);
                }
                LoadInteractionInformation();
            }
        }
        private void lvInteractions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edit works on a single interaction, and Remove works on one or more.
            btEditInteraction.Enabled = (lvInteractions.SelectedIndices.Count == 1);
            btRemoveInteraction.Enabled = (lvInteractions.SelectedIndices.Count > 0);
        }

        private void lvInteractions_DoubleClick(object sender, EventArgs e)
        {
            // With several rows selected, the first selected index is the one opened for editing.
            if (lvInteractions.SelectedIndices.Count > 0)
            {
                BRASATEC.Forms.InteractionForm form = new BRASATEC.Forms.InteractionForm();
                form.SetEditMode(IAttInfo, lvInteractions.SelectedIndices[0]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    LoadInteractionInformation();
                }
                form.Dispose();
            }
        }


        #endregion

    }
}
