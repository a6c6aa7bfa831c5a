/*
 * Main window of a decision-model editor. On the design tab, conditions and actions are added to a
 * shared model, drawn on a graphical panel and listed in a tree; the run tab steps through that
 * model. Each menu item and button handler calls one Cmd or Action method. Those methods change
 * this.app.Model, push it on the undo stack, set Dirty, then call CmdRefresh, which rebuilds the
 * tree and ends in ProcessApplicationState to enable controls for the current ApplicationState.
 * The app object holds the shared state: model, file name, path, dirty flag, undo and redo stacks,
 * and recent files. Printing tiles the diagram over pages using fields set in CmdPrint and
 * advanced page by page in PrintDiagram.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixsalix.Windows;

namespace Ixsalix
{
	/// <summary>
	/// Primary Windows Form for the application
	/// </summary>
	public class IxsalixMainForm : Form
	{
		// Private class constants
		private const int	TREE_NODE_FOLDER		= 0;
		/// <summary>
		/// Indexes into imageListTreeView, whose keys are set in the order folder (0), condition
		/// (1), action (2) in InitializeComponent. Reordering that image list needs these values
		/// changed to match.
		/// </summary>
		private const int	TREE_NODE_ACTION		= 2;
		private const int	TREE_NODE_CONDITION		= 1;
		/// <summary>
		/// Starting width of the tree pane. The constructor applies it over the designer's 327.
		/// </summary>
		private const int	SPLITTER_DISTANCE		= 150;

		/// <summary>
		/// Print layout values are derived from the cell height, so 20/4 gives 5 for both the
		/// padding and the text offset.
		/// </summary>
		private const int	PRINT_CELL_HEIGHT		= 20;
		private const int	PRINT_CELL_MIN_WIDTH	= 100;
		private const int	PRINT_CELL_PADDING		= PRINT_CELL_HEIGHT/4;
		private const int	PRINT_CELL_TEXT_Y_OFFSET= PRINT_CELL_HEIGHT/4;

		/// <summary>
		/// Header text sits 30 units above the drawing origin and the header rule at -(20/4) = -5.
		/// Because CmdPrint sets OriginAtMargins, negative y values land in the top margin.
		/// </summary>
		private const int	PRINT_HEADER_TEXT_TOP	= -30;
		private const int	PRINT_HEADER_LINE_TOP	= -1*(PRINT_CELL_HEIGHT/4);

		/// <summary>
		/// Footer rule is drawn 5 units below the tile bottom computed in PrintFooter, and the
		/// footer text 100/10 = 10 units below it.
		/// </summary>
		private const int	PRINT_FOOTER_LINE_TOP	= (PRINT_CELL_HEIGHT/4);
		private const int	PRINT_FOOTER_TEXT_TOP	= (PRINT_CELL_MIN_WIDTH/10);

		// Private instance variables
		private Application		app;
		/// <summary>
		/// The two folder roots of the tree. CmdRefresh clears and refills their children; the
		/// roots themselves stay for the life of the form.
		/// </summary>
		private TreeNode		actionNode;
		private TreeNode		conditionNode;
		/// <summary>
		/// Remembers the tree width while CmdShowTree has the tree collapsed to zero, so showing it
		/// again restores that width.
		/// </summary>
		private int				splitterDistance;
		/// <summary>
		/// Copies made by CmdCopy, keyed by id. They already carry fresh ids and offsets from
		/// ReIdBuffer, and CmdPaste copies them again on each paste.
		/// </summary>
		private Dictionary<string, GraphicalObject> pasteBufferObjects;
		// The state the run tab was entered from, Initial when no model is open.
		private ApplicationState	designState;

		// Private printing related instance variables
		private int				page;
		/// <summary>
		/// Model-space top-left corner of the tile printed on the current page. CmdPrint sets it to
		/// 0,0 and PrintDiagram advances it.
		/// </summary>
		private int				printLeft;
		private int				printTop;
		/// <summary>
		/// Size of one page tile: the printable size minus the margins on both sides.
		/// </summary>
		private int				printWidth;
		private int				printHeight;
		/// <summary>
		/// Extent of the model: the largest Right and Bottom of any object, found in CmdPrint.
		/// PrintDiagram stops adding pages once the tiles pass it.
		/// </summary>
		private int				printSizeX;
		private int				printSizeY;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the image lists and the tooltip that InitializeComponent creates
			// with it.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxsalixMainForm));
			this.menuStripMain = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemNew = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemDownload = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemClose = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemSaveDiagram = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFilesDivider = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile3 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile4 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile5 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile6 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile7 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile8 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile9 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRecentFile10 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemCut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemAddCondition = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAddAction = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAddConnection = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomIn = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomOut = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemShowTree = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemDisplayPrintArea = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.panelApplication = new System.Windows.Forms.Panel();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabPageDesign = new System.Windows.Forms.TabPage();
			this.splitContainerMain = new System.Windows.Forms.SplitContainer();
			this.treeViewMain = new System.Windows.Forms.TreeView();
			this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
			this.graphicalPanelMain = new Ixsalix.GraphicalPanel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.buttonAddConnection = new System.Windows.Forms.Button();
			this.buttonZoomOut = new System.Windows.Forms.Button();
			this.buttonZoomIn = new System.Windows.Forms.Button();
			this.buttonAddAction = new System.Windows.Forms.Button();
			this.buttonAddCondition = new System.Windows.Forms.Button();
			this.tabPageSolution = new System.Windows.Forms.TabPage();
			this.splitContainerSolution = new System.Windows.Forms.SplitContainer();
			this.panelSolution = new System.Windows.Forms.Panel();
			this.panelSolutionButtons = new System.Windows.Forms.Panel();
			this.buttonRestart = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.panelSolutionMiddle = new System.Windows.Forms.Panel();
			this.listBoxValues = new System.Windows.Forms.ListBox();
			this.panelSolutionTop = new System.Windows.Forms.Panel();
			this.labelPrompt = new System.Windows.Forms.Label();
			this.pictureBoxSolution = new System.Windows.Forms.PictureBox();
			this.panelError = new System.Windows.Forms.Panel();
			this.labelError = new System.Windows.Forms.Label();
			this.textBoxSolutionMessage = new System.Windows.Forms.TextBox();
			this.messageStatusBar = new Ixsalix.Windows.MessageStatusBar();
			this.imageListTabs = new System.Windows.Forms.ImageList(this.components);
			this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabPage = new System.Windows.Forms.TabPage();
			this.printDocumentDiagram = new System.Drawing.Printing.PrintDocument();
			this.printDocumentSolution = new System.Drawing.Printing.PrintDocument();
			this.menuStripMain.SuspendLayout();
			this.panelApplication.SuspendLayout();
			this.tabControlMain.SuspendLayout();
			this.tabPageDesign.SuspendLayout();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.tabPageSolution.SuspendLayout();
			this.splitContainerSolution.Panel1.SuspendLayout();
			this.splitContainerSolution.Panel2.SuspendLayout();
			this.splitContainerSolution.SuspendLayout();
			this.panelSolution.SuspendLayout();
			this.panelSolutionButtons.SuspendLayout();
			this.panelSolutionMiddle.SuspendLayout();
			this.panelSolutionTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSolution)).BeginInit();
			this.panelError.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripMain
			// 
			this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStripMain.Location = new System.Drawing.Point(0, 0);
			this.menuStripMain.Name = "menuStripMain";
			this.menuStripMain.Size = new System.Drawing.Size(1004, 24);
			this.menuStripMain.TabIndex = 1;
			this.menuStripMain.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemNew,
            this.menuItemOpen,
            this.menuItemDownload,
            this.menuItemClose,
            this.toolStripMenuItem1,
            this.menuItemSave,
            this.menuItemSaveAs,
            this.toolStripMenuItem2,
            this.menuItemSaveDiagram,
            this.toolStripMenuItem7,
            this.menuItemPrint,
            this.menuItemRecentFilesDivider,
            this.menuItemRecentFiles,
            this.toolStripMenuItem4,
            this.menuItemExit});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Image = global::Ixsalix.Properties.Resources.filenew;
			this.menuItemNew.Name = "menuItemNew";
			this.menuItemNew.Size = new System.Drawing.Size(195, 22);
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Image = global::Ixsalix.Properties.Resources.fileopen;
			this.menuItemOpen.Name = "menuItemOpen";
			this.menuItemOpen.Size = new System.Drawing.Size(195, 22);
			this.menuItemOpen.Text = "Open...";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemDownload
			// 
			this.menuItemDownload.Name = "menuItemDownload";
			this.menuItemDownload.Size = new System.Drawing.Size(195, 22);
			this.menuItemDownload.Text = "Download...";
			this.menuItemDownload.Click += new System.EventHandler(this.menuItemDownload_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Name = "menuItemClose";
			this.menuItemClose.Size = new System.Drawing.Size(195, 22);
			this.menuItemClose.Text = "Close";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(192, 6);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Image = global::Ixsalix.Properties.Resources.filesave;
			this.menuItemSave.Name = "menuItemSave";
			this.menuItemSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.menuItemSave.Size = new System.Drawing.Size(195, 22);
			this.menuItemSave.Text = "Save";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Image = global::Ixsalix.Properties.Resources.filesaveas;
			this.menuItemSaveAs.Name = "menuItemSaveAs";
			this.menuItemSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
			this.menuItemSaveAs.Size = new System.Drawing.Size(195, 22);
			this.menuItemSaveAs.Text = "Save As...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(192, 6);
			// 
			// menuItemSaveDiagram
			// 
			this.menuItemSaveDiagram.Image = global::Ixsalix.Properties.Resources.camera_photo;
			this.menuItemSaveDiagram.Name = "menuItemSaveDiagram";
			this.menuItemSaveDiagram.Size = new System.Drawing.Size(195, 22);
			this.menuItemSaveDiagram.Text = "Save Diagram...";
			this.menuItemSaveDiagram.Click += new System.EventHandler(this.menuItemSaveDiagram_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(192, 6);
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Name = "menuItemPrint";
			this.menuItemPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.menuItemPrint.Size = new System.Drawing.Size(195, 22);
			this.menuItemPrint.Text = "&Print...";
			this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
			// 
			// menuItemRecentFilesDivider
			// 
			this.menuItemRecentFilesDivider.Name = "menuItemRecentFilesDivider";
			this.menuItemRecentFilesDivider.Size = new System.Drawing.Size(192, 6);
			this.menuItemRecentFilesDivider.Visible = false;
			// 
			// menuItemRecentFiles
			// 
			this.menuItemRecentFiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemRecentFile1,
            this.menuItemRecentFile2,
            this.menuItemRecentFile3,
            this.menuItemRecentFile4,
            this.menuItemRecentFile5,
            this.menuItemRecentFile6,
            this.menuItemRecentFile7,
            this.menuItemRecentFile8,
            this.menuItemRecentFile9,
            this.menuItemRecentFile10});
			this.menuItemRecentFiles.Name = "menuItemRecentFiles";
			this.menuItemRecentFiles.Size = new System.Drawing.Size(195, 22);
			this.menuItemRecentFiles.Text = "Recent Files";
			this.menuItemRecentFiles.Visible = false;
			// 
			// menuItemRecentFile1
			// 
			this.menuItemRecentFile1.Name = "menuItemRecentFile1";
			this.menuItemRecentFile1.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile1.Text = "Recent File 1";
			this.menuItemRecentFile1.Click += new System.EventHandler(this.menuItemRecentFile1_Click);
			// 
			// menuItemRecentFile2
			// 
			this.menuItemRecentFile2.Name = "menuItemRecentFile2";
			this.menuItemRecentFile2.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile2.Text = "Recent File 2";
			this.menuItemRecentFile2.Click += new System.EventHandler(this.menuItemRecentFile2_Click);
			// 
			// menuItemRecentFile3
			// 
			this.menuItemRecentFile3.Name = "menuItemRecentFile3";
			this.menuItemRecentFile3.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile3.Text = "Recent File 3";
			this.menuItemRecentFile3.Click += new System.EventHandler(this.menuItemRecentFile3_Click);
			// 
			// menuItemRecentFile4
			// 
			this.menuItemRecentFile4.Name = "menuItemRecentFile4";
			this.menuItemRecentFile4.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile4.Text = "Recent File 4";
			this.menuItemRecentFile4.Click += new System.EventHandler(this.menuItemRecentFile4_Click);
			// 
			// menuItemRecentFile5
			// 
			this.menuItemRecentFile5.Name = "menuItemRecentFile5";
			this.menuItemRecentFile5.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile5.Text = "Recent File 5";
			this.menuItemRecentFile5.Click += new System.EventHandler(this.menuItemRecentFile5_Click);
			// 
			// menuItemRecentFile6
			// 
			this.menuItemRecentFile6.Name = "menuItemRecentFile6";
			this.menuItemRecentFile6.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile6.Text = "Recent File 6";
			this.menuItemRecentFile6.Click += new System.EventHandler(this.menuItemRecentFile6_Click);
			// 
			// menuItemRecentFile7
			// 
			this.menuItemRecentFile7.Name = "menuItemRecentFile7";
			this.menuItemRecentFile7.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile7.Text = "Recent File 7";
			this.menuItemRecentFile7.Click += new System.EventHandler(this.menuItemRecentFile7_Click);
			// 
			// menuItemRecentFile8
			// 
			this.menuItemRecentFile8.Name = "menuItemRecentFile8";
			this.menuItemRecentFile8.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile8.Text = "Recent File 8";
			this.menuItemRecentFile8.Click += new System.EventHandler(this.menuItemRecentFile8_Click);
			// 
			// menuItemRecentFile9
			// 
			this.menuItemRecentFile9.Name = "menuItemRecentFile9";
			this.menuItemRecentFile9.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile9.Text = "Recent File 9";
			this.menuItemRecentFile9.Click += new System.EventHandler(this.menuItemRecentFile9_Click);
			// 
			// menuItemRecentFile10
			// 
			this.menuItemRecentFile10.Name = "menuItemRecentFile10";
			this.menuItemRecentFile10.Size = new System.Drawing.Size(146, 22);
			this.menuItemRecentFile10.Text = "Recent File 10";
			this.menuItemRecentFile10.Click += new System.EventHandler(this.menuItemRecentFile10_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(192, 6);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Name = "menuItemExit";
			this.menuItemExit.Size = new System.Drawing.Size(195, 22);
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemUndo,
            this.menuItemRedo,
            this.toolStripMenuItem5,
            this.menuItemCut,
            this.menuItemCopy,
            this.menuItemPaste,
            this.menuItemDelete,
            this.toolStripMenuItem6,
            this.menuItemSelectAll,
            this.toolStripMenuItem8,
            this.menuItemAddCondition,
            this.menuItemAddAction,
            this.menuItemAddConnection,
            this.toolStripMenuItem9,
            this.menuItemProperties});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// menuItemUndo
			// 
			this.menuItemUndo.Image = global::Ixsalix.Properties.Resources.edit_undo;
			this.menuItemUndo.Name = "menuItemUndo";
			this.menuItemUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.menuItemUndo.Size = new System.Drawing.Size(180, 22);
			this.menuItemUndo.Text = "Undo";
			this.menuItemUndo.Click += new System.EventHandler(this.menuItemUndo_Click);
			// 
			// menuItemRedo
			// 
			this.menuItemRedo.Image = global::Ixsalix.Properties.Resources.edit_redo;
			this.menuItemRedo.Name = "menuItemRedo";
			this.menuItemRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
			this.menuItemRedo.Size = new System.Drawing.Size(180, 22);
			this.menuItemRedo.Text = "Redo";
			this.menuItemRedo.Click += new System.EventHandler(this.menuItemRedo_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemCut
			// 
			this.menuItemCut.Image = global::Ixsalix.Properties.Resources.edit_cut;
			this.menuItemCut.Name = "menuItemCut";
			this.menuItemCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
			this.menuItemCut.Size = new System.Drawing.Size(180, 22);
			this.menuItemCut.Text = "Cut";
			this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Image = global::Ixsalix.Properties.Resources.edit_copy;
			this.menuItemCopy.Name = "menuItemCopy";
			this.menuItemCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.menuItemCopy.Size = new System.Drawing.Size(180, 22);
			this.menuItemCopy.Text = "Copy";
			this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Image = global::Ixsalix.Properties.Resources.edit_paste;
			this.menuItemPaste.Name = "menuItemPaste";
			this.menuItemPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.menuItemPaste.Size = new System.Drawing.Size(180, 22);
			this.menuItemPaste.Text = "Paste";
			this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Image = global::Ixsalix.Properties.Resources.edit_delete;
			this.menuItemDelete.Name = "menuItemDelete";
			this.menuItemDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.menuItemDelete.Size = new System.Drawing.Size(180, 22);
			this.menuItemDelete.Text = "Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemSelectAll
			// 
			this.menuItemSelectAll.Name = "menuItemSelectAll";
			this.menuItemSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.menuItemSelectAll.Size = new System.Drawing.Size(180, 22);
			this.menuItemSelectAll.Text = "Select All";
			this.menuItemSelectAll.Click += new System.EventHandler(this.menuItemSelectAll_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemAddCondition
			// 
			this.menuItemAddCondition.Image = global::Ixsalix.Properties.Resources.condition16;
			this.menuItemAddCondition.Name = "menuItemAddCondition";
			this.menuItemAddCondition.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.menuItemAddCondition.Size = new System.Drawing.Size(180, 22);
			this.menuItemAddCondition.Text = "Add Condition...";
			this.menuItemAddCondition.Click += new System.EventHandler(this.menuItemAddCondition_Click);
			// 
			// menuItemAddAction
			// 
			this.menuItemAddAction.Image = global::Ixsalix.Properties.Resources.action16;
			this.menuItemAddAction.Name = "menuItemAddAction";
			this.menuItemAddAction.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.menuItemAddAction.Size = new System.Drawing.Size(180, 22);
			this.menuItemAddAction.Text = "Add Action...";
			this.menuItemAddAction.Click += new System.EventHandler(this.menuItemAddAction_Click);
			// 
			// menuItemAddConnection
			// 
			this.menuItemAddConnection.Name = "menuItemAddConnection";
			this.menuItemAddConnection.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.menuItemAddConnection.Size = new System.Drawing.Size(180, 22);
			this.menuItemAddConnection.Text = "Add Arrow...";
			this.menuItemAddConnection.Click += new System.EventHandler(this.menuItemAddConnection_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemProperties
			// 
			this.menuItemProperties.Image = global::Ixsalix.Properties.Resources.filenew;
			this.menuItemProperties.Name = "menuItemProperties";
			this.menuItemProperties.Size = new System.Drawing.Size(180, 22);
			this.menuItemProperties.Text = "Properties...";
			this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemZoomIn,
            this.menuItemZoomOut,
            this.toolStripMenuItem3,
            this.menuItemShowTree,
            this.toolStripMenuItem11,
            this.menuItemDisplayPrintArea,
            this.toolStripMenuItem10,
            this.menuItemRefresh});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.viewToolStripMenuItem.Text = "&View";
			// 
			// menuItemZoomIn
			// 
			this.menuItemZoomIn.Image = global::Ixsalix.Properties.Resources.zoomin;
			this.menuItemZoomIn.Name = "menuItemZoomIn";
			this.menuItemZoomIn.Size = new System.Drawing.Size(167, 22);
			this.menuItemZoomIn.Text = "Zoom In";
			this.menuItemZoomIn.Click += new System.EventHandler(this.menuItemZoomIn_Click);
			// 
			// menuItemZoomOut
			// 
			this.menuItemZoomOut.Image = global::Ixsalix.Properties.Resources.zoomout;
			this.menuItemZoomOut.Name = "menuItemZoomOut";
			this.menuItemZoomOut.Size = new System.Drawing.Size(167, 22);
			this.menuItemZoomOut.Text = "Zoom Out";
			this.menuItemZoomOut.Click += new System.EventHandler(this.menuItemZoomOut_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(164, 6);
			// 
			// menuItemShowTree
			// 
			this.menuItemShowTree.Checked = true;
			this.menuItemShowTree.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuItemShowTree.Name = "menuItemShowTree";
			this.menuItemShowTree.Size = new System.Drawing.Size(167, 22);
			this.menuItemShowTree.Text = "Show Tree";
			this.menuItemShowTree.Click += new System.EventHandler(this.menuItemShowTree_Click);
			// 
			// toolStripMenuItem11
			// 
			this.toolStripMenuItem11.Name = "toolStripMenuItem11";
			this.toolStripMenuItem11.Size = new System.Drawing.Size(164, 6);
			// 
			// menuItemDisplayPrintArea
			// 
			this.menuItemDisplayPrintArea.Checked = true;
			this.menuItemDisplayPrintArea.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuItemDisplayPrintArea.Name = "menuItemDisplayPrintArea";
			this.menuItemDisplayPrintArea.Size = new System.Drawing.Size(167, 22);
			this.menuItemDisplayPrintArea.Text = "Display Print Area";
			this.menuItemDisplayPrintArea.Click += new System.EventHandler(this.menuItemDisplayPrintArea_Click);
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.Size = new System.Drawing.Size(164, 6);
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Image = global::Ixsalix.Properties.Resources.gtk_refresh;
			this.menuItemRefresh.Name = "menuItemRefresh";
			this.menuItemRefresh.Size = new System.Drawing.Size(167, 22);
			this.menuItemRefresh.Text = "Refresh";
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAbout});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Image = global::Ixsalix.Properties.Resources.help_browser;
			this.menuItemAbout.Name = "menuItemAbout";
			this.menuItemAbout.Size = new System.Drawing.Size(116, 22);
			this.menuItemAbout.Text = "&About...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// panelApplication
			// 
			this.panelApplication.Controls.Add(this.tabControlMain);
			this.panelApplication.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelApplication.Location = new System.Drawing.Point(0, 24);
			this.panelApplication.Name = "panelApplication";
			this.panelApplication.Size = new System.Drawing.Size(1004, 549);
			this.panelApplication.TabIndex = 2;
			// 
			// tabControlMain
			// 
			this.tabControlMain.Controls.Add(this.tabPageDesign);
			this.tabControlMain.Controls.Add(this.tabPageSolution);
			this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlMain.ImageList = this.imageListTabs;
			this.tabControlMain.Location = new System.Drawing.Point(0, 0);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.Size = new System.Drawing.Size(1004, 549);
			this.tabControlMain.TabIndex = 1;
			this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
			// 
			// tabPageDesign
			// 
			this.tabPageDesign.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageDesign.Controls.Add(this.splitContainerMain);
			this.tabPageDesign.Controls.Add(this.panelTop);
			this.tabPageDesign.ImageIndex = 0;
			this.tabPageDesign.Location = new System.Drawing.Point(4, 39);
			this.tabPageDesign.Name = "tabPageDesign";
			this.tabPageDesign.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageDesign.Size = new System.Drawing.Size(996, 506);
			this.tabPageDesign.TabIndex = 0;
			this.tabPageDesign.Text = "Design";
			// 
			// splitContainerMain
			// 
			this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerMain.Location = new System.Drawing.Point(3, 44);
			this.splitContainerMain.Name = "splitContainerMain";
			// 
			// splitContainerMain.Panel1
			// 
			this.splitContainerMain.Panel1.Controls.Add(this.treeViewMain);
			// 
			// splitContainerMain.Panel2
			// 
			this.splitContainerMain.Panel2.Controls.Add(this.graphicalPanelMain);
			this.splitContainerMain.Size = new System.Drawing.Size(990, 459);
			this.splitContainerMain.SplitterDistance = 327;
			this.splitContainerMain.TabIndex = 4;
			// 
			// treeViewMain
			// 
			this.treeViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewMain.ImageIndex = 0;
			this.treeViewMain.ImageList = this.imageListTreeView;
			this.treeViewMain.Location = new System.Drawing.Point(0, 0);
			this.treeViewMain.Name = "treeViewMain";
			this.treeViewMain.SelectedImageIndex = 0;
			this.treeViewMain.Size = new System.Drawing.Size(327, 459);
			this.treeViewMain.TabIndex = 0;
			this.treeViewMain.DoubleClick += new System.EventHandler(this.treeViewMain_DoubleClick);
			// 
			// imageListTreeView
			// 
			this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
			this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTreeView.Images.SetKeyName(0, "folder.png");
			this.imageListTreeView.Images.SetKeyName(1, "condition16.png");
			this.imageListTreeView.Images.SetKeyName(2, "action16.png");
			// 
			// graphicalPanelMain
			// 
			this.graphicalPanelMain.AutoScroll = true;
			this.graphicalPanelMain.BackColor = System.Drawing.Color.White;
			this.graphicalPanelMain.DisplayPrintArea = true;
			this.graphicalPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.graphicalPanelMain.GridSize = 10;
			this.graphicalPanelMain.Location = new System.Drawing.Point(0, 0);
			this.graphicalPanelMain.MouseButtonDown = false;
			this.graphicalPanelMain.Name = "graphicalPanelMain";
			this.graphicalPanelMain.PrintAreaSize = new System.Drawing.Size(100, 100);
			this.graphicalPanelMain.ShowGrid = false;
			this.graphicalPanelMain.Size = new System.Drawing.Size(659, 459);
			this.graphicalPanelMain.SnapToGrid = false;
			this.graphicalPanelMain.TabIndex = 0;
			this.graphicalPanelMain.ZoomPercent = 1F;
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.SystemColors.Control;
			this.panelTop.Controls.Add(this.buttonAddConnection);
			this.panelTop.Controls.Add(this.buttonZoomOut);
			this.panelTop.Controls.Add(this.buttonZoomIn);
			this.panelTop.Controls.Add(this.buttonAddAction);
			this.panelTop.Controls.Add(this.buttonAddCondition);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(3, 3);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(990, 41);
			this.panelTop.TabIndex = 3;
			// 
			// buttonAddConnection
			// 
			this.buttonAddConnection.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.buttonAddConnection.Image = global::Ixsalix.Properties.Resources.arrowButton;
			this.buttonAddConnection.Location = new System.Drawing.Point(87, 3);
			this.buttonAddConnection.Name = "buttonAddConnection";
			this.buttonAddConnection.Size = new System.Drawing.Size(36, 36);
			this.buttonAddConnection.TabIndex = 12;
			this.toolTipMain.SetToolTip(this.buttonAddConnection, "Arrow");
			this.buttonAddConnection.UseVisualStyleBackColor = true;
			this.buttonAddConnection.Click += new System.EventHandler(this.buttonAddConnection_Click);
			// 
			// buttonZoomOut
			// 
			this.buttonZoomOut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.buttonZoomOut.Image = global::Ixsalix.Properties.Resources.zoomout28;
			this.buttonZoomOut.Location = new System.Drawing.Point(287, 3);
			this.buttonZoomOut.Name = "buttonZoomOut";
			this.buttonZoomOut.Size = new System.Drawing.Size(36, 36);
			this.buttonZoomOut.TabIndex = 5;
			this.toolTipMain.SetToolTip(this.buttonZoomOut, "Zoom Out");
			this.buttonZoomOut.UseVisualStyleBackColor = true;
			this.buttonZoomOut.Click += new System.EventHandler(this.buttonZoomOut_Click);
			// 
			// buttonZoomIn
			// 
			this.buttonZoomIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.buttonZoomIn.Image = global::Ixsalix.Properties.Resources.zoomin28;
			this.buttonZoomIn.Location = new System.Drawing.Point(245, 3);
			this.buttonZoomIn.Name = "buttonZoomIn";
			this.buttonZoomIn.Size = new System.Drawing.Size(36, 36);
			this.buttonZoomIn.TabIndex = 4;
			this.toolTipMain.SetToolTip(this.buttonZoomIn, "Zoom In");
			this.buttonZoomIn.UseVisualStyleBackColor = true;
			this.buttonZoomIn.Click += new System.EventHandler(this.buttonZoomIn_Click);
			// 
			// buttonAddAction
			// 
			this.buttonAddAction.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.buttonAddAction.Image = global::Ixsalix.Properties.Resources.actionButton;
			this.buttonAddAction.Location = new System.Drawing.Point(45, 3);
			this.buttonAddAction.Name = "buttonAddAction";
			this.buttonAddAction.Size = new System.Drawing.Size(36, 36);
			this.buttonAddAction.TabIndex = 1;
			this.toolTipMain.SetToolTip(this.buttonAddAction, "Action");
			this.buttonAddAction.UseVisualStyleBackColor = true;
			this.buttonAddAction.Click += new System.EventHandler(this.buttonAddAction_Click);
			// 
			// buttonAddCondition
			// 
			this.buttonAddCondition.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.buttonAddCondition.Image = global::Ixsalix.Properties.Resources.conditionButton;
			this.buttonAddCondition.Location = new System.Drawing.Point(3, 3);
			this.buttonAddCondition.Name = "buttonAddCondition";
			this.buttonAddCondition.Size = new System.Drawing.Size(36, 36);
			this.buttonAddCondition.TabIndex = 0;
			this.toolTipMain.SetToolTip(this.buttonAddCondition, "Condition");
			this.buttonAddCondition.UseVisualStyleBackColor = true;
			this.buttonAddCondition.Click += new System.EventHandler(this.buttonAddCondition_Click);
			// 
			// tabPageSolution
			// 
			this.tabPageSolution.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageSolution.Controls.Add(this.splitContainerSolution);
			this.tabPageSolution.ImageIndex = 1;
			this.tabPageSolution.Location = new System.Drawing.Point(4, 39);
			this.tabPageSolution.Name = "tabPageSolution";
			this.tabPageSolution.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageSolution.Size = new System.Drawing.Size(996, 506);
			this.tabPageSolution.TabIndex = 1;
			this.tabPageSolution.Text = "Run";
			// 
			// splitContainerSolution
			// 
			this.splitContainerSolution.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerSolution.Location = new System.Drawing.Point(3, 3);
			this.splitContainerSolution.Name = "splitContainerSolution";
			this.splitContainerSolution.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerSolution.Panel1
			// 
			this.splitContainerSolution.Panel1.Controls.Add(this.panelSolution);
			this.splitContainerSolution.Panel1.Controls.Add(this.panelError);
			// 
			// splitContainerSolution.Panel2
			// 
			this.splitContainerSolution.Panel2.Controls.Add(this.textBoxSolutionMessage);
			this.splitContainerSolution.Size = new System.Drawing.Size(990, 500);
			this.splitContainerSolution.SplitterDistance = 450;
			this.splitContainerSolution.TabIndex = 0;
			// 
			// panelSolution
			// 
			this.panelSolution.AutoScroll = true;
			this.panelSolution.BackColor = System.Drawing.SystemColors.Window;
			this.panelSolution.Controls.Add(this.panelSolutionButtons);
			this.panelSolution.Controls.Add(this.panelSolutionMiddle);
			this.panelSolution.Controls.Add(this.panelSolutionTop);
			this.panelSolution.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSolution.Location = new System.Drawing.Point(0, 0);
			this.panelSolution.Name = "panelSolution";
			this.panelSolution.Size = new System.Drawing.Size(990, 450);
			this.panelSolution.TabIndex = 0;
			// 
			// panelSolutionButtons
			// 
			this.panelSolutionButtons.Controls.Add(this.buttonRestart);
			this.panelSolutionButtons.Controls.Add(this.buttonNext);
			this.panelSolutionButtons.Controls.Add(this.buttonPrevious);
			this.panelSolutionButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelSolutionButtons.Location = new System.Drawing.Point(0, 391);
			this.panelSolutionButtons.Name = "panelSolutionButtons";
			this.panelSolutionButtons.Size = new System.Drawing.Size(990, 59);
			this.panelSolutionButtons.TabIndex = 2;
			// 
			// buttonRestart
			// 
			this.buttonRestart.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonRestart.Location = new System.Drawing.Point(419, 12);
			this.buttonRestart.Name = "buttonRestart";
			this.buttonRestart.Size = new System.Drawing.Size(131, 34);
			this.buttonRestart.TabIndex = 2;
			this.buttonRestart.Text = "Restart";
			this.buttonRestart.UseVisualStyleBackColor = true;
			this.buttonRestart.Click += new System.EventHandler(this.buttonRestart_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonNext.Location = new System.Drawing.Point(185, 12);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(131, 34);
			this.buttonNext.TabIndex = 1;
			this.buttonNext.Text = "     Next   >>";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonPrevious.Location = new System.Drawing.Point(19, 12);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(131, 34);
			this.buttonPrevious.TabIndex = 0;
			this.buttonPrevious.Text = "<< Previous";
			this.buttonPrevious.UseVisualStyleBackColor = true;
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// panelSolutionMiddle
			// 
			this.panelSolutionMiddle.Controls.Add(this.listBoxValues);
			this.panelSolutionMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSolutionMiddle.Location = new System.Drawing.Point(0, 100);
			this.panelSolutionMiddle.Name = "panelSolutionMiddle";
			this.panelSolutionMiddle.Size = new System.Drawing.Size(990, 350);
			this.panelSolutionMiddle.TabIndex = 1;
			// 
			// listBoxValues
			// 
			this.listBoxValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.listBoxValues.FormattingEnabled = true;
			this.listBoxValues.ItemHeight = 20;
			this.listBoxValues.Location = new System.Drawing.Point(39, 3);
			this.listBoxValues.Name = "listBoxValues";
			this.listBoxValues.Size = new System.Drawing.Size(372, 264);
			this.listBoxValues.TabIndex = 0;
			// 
			// panelSolutionTop
			// 
			this.panelSolutionTop.Controls.Add(this.labelPrompt);
			this.panelSolutionTop.Controls.Add(this.pictureBoxSolution);
			this.panelSolutionTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSolutionTop.Location = new System.Drawing.Point(0, 0);
			this.panelSolutionTop.Name = "panelSolutionTop";
			this.panelSolutionTop.Size = new System.Drawing.Size(990, 100);
			this.panelSolutionTop.TabIndex = 3;
			// 
			// labelPrompt
			// 
			this.labelPrompt.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelPrompt.Location = new System.Drawing.Point(75, 0);
			this.labelPrompt.Name = "labelPrompt";
			this.labelPrompt.Size = new System.Drawing.Size(915, 100);
			this.labelPrompt.TabIndex = 6;
			this.labelPrompt.Text = "labelPrompt";
			// 
			// pictureBoxSolution
			// 
			this.pictureBoxSolution.Dock = System.Windows.Forms.DockStyle.Left;
			this.pictureBoxSolution.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxSolution.Name = "pictureBoxSolution";
			this.pictureBoxSolution.Size = new System.Drawing.Size(75, 100);
			this.pictureBoxSolution.TabIndex = 5;
			this.pictureBoxSolution.TabStop = false;
			// 
			// panelError
			// 
			this.panelError.Controls.Add(this.labelError);
			this.panelError.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelError.Location = new System.Drawing.Point(0, 0);
			this.panelError.Name = "panelError";
			this.panelError.Size = new System.Drawing.Size(990, 450);
			this.panelError.TabIndex = 1;
			this.panelError.Visible = false;
			// 
			// labelError
			// 
			this.labelError.BackColor = System.Drawing.Color.Red;
			this.labelError.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelError.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelError.ForeColor = System.Drawing.Color.White;
			this.labelError.Location = new System.Drawing.Point(0, 0);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(990, 450);
			this.labelError.TabIndex = 0;
			this.labelError.Text = "label1";
			this.labelError.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// textBoxSolutionMessage
			// 
			this.textBoxSolutionMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxSolutionMessage.Location = new System.Drawing.Point(0, 0);
			this.textBoxSolutionMessage.Multiline = true;
			this.textBoxSolutionMessage.Name = "textBoxSolutionMessage";
			this.textBoxSolutionMessage.ReadOnly = true;
			this.textBoxSolutionMessage.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.textBoxSolutionMessage.Size = new System.Drawing.Size(990, 46);
			this.textBoxSolutionMessage.TabIndex = 0;
			// 
			// imageListTabs
			// 
			this.imageListTabs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabs.ImageStream")));
			this.imageListTabs.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTabs.Images.SetKeyName(0, "edit28.png");
			this.imageListTabs.Images.SetKeyName(1, "run28.png");
			// 
			// tabPage2
			// 
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(996, 523);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Solution";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// tabPage
			// 
			this.tabPage.Location = new System.Drawing.Point(4, 22);
			this.tabPage.Name = "tabPage";
			this.tabPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage.Size = new System.Drawing.Size(996, 523);
			this.tabPage.TabIndex = 1;
			this.tabPage.Text = "Solution";
			this.tabPage.UseVisualStyleBackColor = true;
			// 
			// printDocumentDiagram
			// 
			this.printDocumentDiagram.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocumentDiagram_PrintPage);
			// 
			// messageStatusBar
			// 
			this.messageStatusBar.DisplayTime = 3000;
			this.messageStatusBar.Location = new System.Drawing.Point(0, 573);
			this.messageStatusBar.Message = "";
			this.messageStatusBar.Name = "messageStatusBar";
			this.messageStatusBar.Size = new System.Drawing.Size(1004, 22);
			this.messageStatusBar.TabIndex = 0;
			this.messageStatusBar.Text = "messageStatusBar1";
			// 
			// IxsalixMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1004, 595);
			this.Controls.Add(this.panelApplication);
			this.Controls.Add(this.messageStatusBar);
			this.Controls.Add(this.menuStripMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStripMain;
			this.Name = "IxsalixMainForm";
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.menuStripMain.ResumeLayout(false);
			this.menuStripMain.PerformLayout();
			this.panelApplication.ResumeLayout(false);
			this.tabControlMain.ResumeLayout(false);
			this.tabPageDesign.ResumeLayout(false);
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			this.splitContainerMain.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.tabPageSolution.ResumeLayout(false);
			this.splitContainerSolution.Panel1.ResumeLayout(false);
			this.splitContainerSolution.Panel2.ResumeLayout(false);
			this.splitContainerSolution.Panel2.PerformLayout();
			this.splitContainerSolution.ResumeLayout(false);
			this.panelSolution.ResumeLayout(false);
			this.panelSolutionButtons.ResumeLayout(false);
			this.panelSolutionMiddle.ResumeLayout(false);
			this.panelSolutionTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSolution)).EndInit();
			this.panelError.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Other class instance variables

		/// <summary>
		/// Controls created in InitializeComponent, where their event handlers are also attached.
		/// Renaming a handler below means changing its wiring there too.
		/// </summary>
		private Ixsalix.Windows.MessageStatusBar messageStatusBar;
		private System.Windows.Forms.MenuStrip menuStripMain;
		private System.Windows.Forms.Panel panelApplication;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuItemNew;
		private System.Windows.Forms.ToolStripMenuItem menuItemOpen;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuItemSave;
		private System.Windows.Forms.ToolStripMenuItem menuItemSaveAs;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem menuItemSaveDiagram;
		private System.Windows.Forms.ToolStripSeparator menuItemRecentFilesDivider;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFiles;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuItemAbout;
		private System.Windows.Forms.ToolStripMenuItem menuItemExit;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile1;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile2;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile3;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile4;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile5;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile6;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile7;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile8;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile9;
		private System.Windows.Forms.ToolStripMenuItem menuItemRecentFile10;
		private System.Windows.Forms.ToolStripMenuItem menuItemUndo;
		private System.Windows.Forms.ToolStripMenuItem menuItemRedo;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem menuItemCut;
		private System.Windows.Forms.ToolStripMenuItem menuItemCopy;
		private System.Windows.Forms.ToolStripMenuItem menuItemPaste;
		private System.Windows.Forms.ToolStripMenuItem menuItemDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem menuItemSelectAll;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem menuItemAddCondition;
		private System.Windows.Forms.ToolStripMenuItem menuItemAddAction;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem menuItemProperties;
		private System.Windows.Forms.ToolStripMenuItem menuItemZoomIn;
		private System.Windows.Forms.ToolStripMenuItem menuItemZoomOut;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem menuItemRefresh;
		private System.Windows.Forms.ImageList imageListTreeView;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
		private System.Windows.Forms.ToolStripMenuItem menuItemShowTree;
		private System.Windows.Forms.ToolStripMenuItem menuItemClose;
		private System.Windows.Forms.ToolTip toolTipMain;
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TabPage tabPageDesign;
		private System.Windows.Forms.SplitContainer splitContainerMain;
		private System.Windows.Forms.TreeView treeViewMain;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Button buttonZoomOut;
		private System.Windows.Forms.Button buttonZoomIn;
		private System.Windows.Forms.Button buttonAddAction;
		private System.Windows.Forms.Button buttonAddCondition;
		private System.Windows.Forms.TabPage tabPageSolution;
		private Ixsalix.GraphicalPanel graphicalPanelMain;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ImageList imageListTabs;
		private System.Windows.Forms.TabPage tabPage;
		private System.Windows.Forms.SplitContainer splitContainerSolution;
		private System.Windows.Forms.TextBox textBoxSolutionMessage;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem menuItemPrint;
		private System.Drawing.Printing.PrintDocument printDocumentDiagram;
		private System.Drawing.Printing.PrintDocument printDocumentSolution;
		private System.Windows.Forms.ToolStripMenuItem menuItemDisplayPrintArea;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
		private System.Windows.Forms.Button buttonAddConnection;
		private System.Windows.Forms.ToolStripMenuItem menuItemAddConnection;
		private System.Windows.Forms.ToolStripMenuItem menuItemDownload;
		private System.Windows.Forms.Panel panelSolution;
		private System.Windows.Forms.Panel panelSolutionButtons;
		private System.Windows.Forms.Panel panelSolutionMiddle;
		private System.Windows.Forms.ListBox listBoxValues;
		private System.Windows.Forms.Button buttonRestart;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonPrevious;
		private System.Windows.Forms.Panel panelError;
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.Panel panelSolutionTop;
		private System.Windows.Forms.Label labelPrompt;
		private System.Windows.Forms.PictureBox pictureBoxSolution;

		private System.ComponentModel.IContainer components = null;

		#endregion
 
		/// <summary>
		/// Constructor
		/// </summary>
		public IxsalixMainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// The window title is the product name. It is set before app is created because app
			// receives this.Text as its first argument.
			this.Text = System.Windows.Forms.Application.ProductName;

			// app gets the product name, version and executable path. LoadXml then reads its
			// stored data, and ActionExiting writes it back with SaveXml.
			this.app						= new Application(this.Text, System.Windows.Forms.Application.ProductVersion, System.Windows.Forms.Application.ExecutablePath);
			this.app.LoadXml();
			// Both the field and the control are set, so CmdShowTree has a width to restore even
			// if the tree is hidden before the user drags the splitter.
			this.splitterDistance			= IxsalixMainForm.SPLITTER_DISTANCE;
			this.splitContainerMain.SplitterDistance = IxsalixMainForm.SPLITTER_DISTANCE;

			// Folder nodes use image 0 for both the normal and the selected state.
			this.conditionNode				= new TreeNode("Conditions",IxsalixMainForm.TREE_NODE_FOLDER, IxsalixMainForm.TREE_NODE_FOLDER);
			this.actionNode					= new TreeNode("Actions",IxsalixMainForm.TREE_NODE_FOLDER, IxsalixMainForm.TREE_NODE_FOLDER);
			this.treeViewMain.Nodes.Add(this.conditionNode);
			this.treeViewMain.Nodes.Add(this.actionNode);

			// The panel is handed the same app, so it works on the model the commands here change.
			this.graphicalPanelMain.SetApplication(this.app);
			this.graphicalPanelMain.DisplayPrintArea		= true;
			// The print area shown on the panel uses the same formula as printWidth and
			// printHeight in CmdPrint, so the marked area equals one printed tile. Example:
			// printable size 850x1100 with 100 on every margin gives 650x900.
			this.graphicalPanelMain.PrintAreaSize			= new Size((int)(PrintableSize(this.printDocumentDiagram.DefaultPageSettings).Width - this.printDocumentDiagram.DefaultPageSettings.Margins.Left - this.printDocumentDiagram.DefaultPageSettings.Margins.Right),
															 (int)(PrintableSize(this.printDocumentDiagram.DefaultPageSettings).Height - this.printDocumentDiagram.DefaultPageSettings.Margins.Top - this.printDocumentDiagram.DefaultPageSettings.Margins.Bottom));

			// Event handling.
			this.graphicalPanelMain.Message					+= new System.EventHandler(this.graphicalPanelMain_Message);
			// The panel can end connection mode itself; that goes through ActionExitConnectionMode
			// so the state and the menus follow.
			this.graphicalPanelMain.ExitInfluenceMode		+= new System.EventHandler(this.graphicalPanelMain_ExitInfluenceMode);
			// Any change the panel makes to the model rebuilds the tree.
			this.graphicalPanelMain.ModelChanged			+= new System.EventHandler(this.graphicalPanelMain_ModelChanged);
			
			// Initialize the paste buffer.
			this.pasteBufferObjects							= new System.Collections.Generic.Dictionary<string,GraphicalObject>();

			// Sets menus and buttons for whatever state app starts in, and fills the recent-files
			// submenu.
			this.ProcessApplicationState();
		}

		#region Windows Form Event handlers

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// The splash is shown modally during Load, so the main window appears only after it is
			// closed.
			this.ActionFormLoad();
		}

		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// ActionExiting may set e.Cancel to keep the form open.
			this.ActionExiting(e);
		}

		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			this.CmdNew();
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			this.CmdOpen();
		}

		private void menuItemDownload_Click(object sender, System.EventArgs e)
		{
			this.CmdDownload();
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			this.CmdSave();
		}

		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			this.CmdSaveAs();
		}

		private void menuItemSaveDiagram_Click(object sender, System.EventArgs e)
		{
			this.CmdSaveDiagram();
		}

		private void menuItemPrint_Click(object sender, System.EventArgs e)
		{
			this.CmdPrint();
		}

		private void menuItemRecentFile1_Click(object sender, System.EventArgs e)
		{
			// Each recent-file item holds the full path in Tag, written by
			// ProcessApplicationState. Passing app.Dirty makes Open prompt for a save first when
			// the model has unsaved changes. The nine handlers below do the same for their own
			// items.
			this.Open((string)this.menuItemRecentFile1.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile2_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile2.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile3_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile3.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile4_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile4.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile5_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile5.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile6_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile6.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile7_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile7.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile8_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile8.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile9_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile9.Tag, this.app.Dirty);
		}

		private void menuItemRecentFile10_Click(object sender, System.EventArgs e)
		{
			this.Open((string)this.menuItemRecentFile10.Tag, this.app.Dirty);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.CmdExit();
		}

		private void menuItemUndo_Click(object sender, System.EventArgs e)
		{
			this.CmdUndo();
		}

		private void menuItemRedo_Click(object sender, System.EventArgs e)
		{
			this.CmdRedo();
		}

		private void menuItemCut_Click(object sender, System.EventArgs e)
		{
			this.CmdCut();
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			this.CmdCopy();
		}

		private void menuItemPaste_Click(object sender, System.EventArgs e)
		{
			this.CmdPaste();
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			this.CmdDelete();
		}

		private void menuItemSelectAll_Click(object sender, System.EventArgs e)
		{
			this.CmdSelectAll();
		}

		private void menuItemAddCondition_Click(object sender, System.EventArgs e)
		{
			this.CmdAddCondition();
		}

		private void menuItemAddAction_Click(object sender, System.EventArgs e)
		{
			this.CmdAddAction();
		}

		private void menuItemAddConnection_Click(object sender, System.EventArgs e)
		{
			this.CmdAddConnection();
		}

		private void menuItemProperties_Click(object sender, System.EventArgs e)
		{
			this.CmdProperties();
		}

		private void menuItemZoomIn_Click(object sender, System.EventArgs e)
		{
			this.CmdZoomIn();
		}

		private void menuItemZoomOut_Click(object sender, System.EventArgs e)
		{
			this.CmdZoomOut();
		}
		
		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			this.CmdRefresh();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			this.CmdAbout();
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			this.CmdClose();
		}

		private void menuItemShowTree_Click(object sender, System.EventArgs e)
		{
			this.CmdShowTree();
		}

		private void menuItemDisplayPrintArea_Click(object sender, System.EventArgs e)
		{
			this.CmdDisplayPrintArea();
		}

		private void buttonZoomIn_Click(object sender, System.EventArgs e)
		{
			// The toolbar buttons share the menu commands, so both stay in step.
			this.CmdZoomIn();
		}

		private void buttonAddCondition_Click(object sender, System.EventArgs e)
		{
			this.CmdAddCondition();
		}

		private void buttonAddAction_Click(object sender, System.EventArgs e)
		{
			this.CmdAddAction();
		}

		private void buttonAddConnection_Click(object sender, System.EventArgs e)
		{
			this.CmdAddConnection();
		}

		private void buttonZoomOut_Click(object sender, System.EventArgs e)
		{
			this.CmdZoomOut();
		}

		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			this.CmdExecutePrevious();
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			this.CmdExecuteNext();
		}

		private void buttonRestart_Click(object sender, System.EventArgs e)
		{
			this.CmdExecuteRestart();
		}

		private void tabControlMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Every tab switch goes through ActionTabChanged, which moves the state into or out of
			// Solution.
			this.ActionTabChanged();
		}

		private void treeViewMain_DoubleClick(object sender, System.EventArgs e)
		{
			this.ActionTreeViewDoubleClicked();
		}

		private void printDocumentDiagram_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// PrintDocument raises PrintPage once per page; PrintDiagram sets HasMorePages to ask
			// for the next one.
			this.PrintDiagram(e);
		}

		// Graphical panel event handlers
		private void graphicalPanelMain_Message(object sender, System.EventArgs e)
		{
			// The event arrives as plain EventArgs. The cast assumes the panel raises a
			// MessageEvent, and anything else throws InvalidCastException.
			MessageEvent me = (MessageEvent) e;
			this.messageStatusBar.Message = me.Message;
		}

		private void graphicalPanelMain_ExitInfluenceMode(object sender, System.EventArgs e)
		{
			ActionExitConnectionMode();
		}

		private void graphicalPanelMain_ModelChanged(object sender, System.EventArgs e)
		{
			// Runs the same rebuild as the Refresh menu item.
			this.CmdRefresh();
		}

		#endregion

		#region Action Methods

		/// <summary>
		/// Application settings are saved on every close, whether or not the model was saved. The
		/// close is cancelled when Yes did not save the model.
		/// </summary>
		private void ActionExiting(System.Windows.Forms.FormClosingEventArgs e)
		{
			// Only a model with unsaved changes prompts. A Yes whose save fails returns false from
			// CheckForSaveOnExit and keeps the form open.
			if (this.app.Dirty)
			{
				e.Cancel = ! this.CheckForSaveOnExit();
			}
			this.app.SaveXml();
		}

		private void ActionExitConnectionMode()
		{
			// Does nothing outside AddingConnection, so callers such as ActionTabChanged can call
			// it without checking the state first.
			if (this.app.State == ApplicationState.AddingConnection)
			{
				this.app.State = ApplicationState.Editing;
				// The model's connection is ended before the cursor and the menus are reset,
				// mirroring the toggle-off branch of CmdAddConnection.
				this.app.Model.EndConnection();
				this.graphicalPanelMain.SetCursorToDefault();
				this.ProcessApplicationState();
			}
		}

		private void ActionFormLoad()
		{
			SplashDialog dlg = new SplashDialog();
			dlg.ShowDialog();
		}

		/// <summary>
		/// Any pending connection is ended first, so the model is not left mid-connection when the
		/// state is overwritten. Tab 0 is the design tab and tab 1 is the run tab. Entering the run
		/// tab always restarts execution. Back on the design tab the state is the one the run tab
		/// was entered from, unless a model was opened there.
		/// </summary>
		private void ActionTabChanged()
		{
			this.ActionExitConnectionMode();

			if (this.tabControlMain.SelectedIndex == 0)
			{
				// Only Solution is replaced. Example: Editing, then the run tab, then back to
				// design gives Editing again.
				if (this.app.State == ApplicationState.Solution) this.app.State = this.designState;
			}
			else if (this.tabControlMain.SelectedIndex == 1)
			{
				// The current state is saved before being overwritten with Solution; the
				// design-tab branch above restores it.
				this.designState = this.app.State;
				this.app.State = ApplicationState.Solution;
				this.CmdExecuteRestart();
			}

			// Runs after either branch. CmdRefresh skips its work while the state is Solution, so
			// this call alone updates the menus.
			this.ProcessApplicationState();
		}

		private void ActionTreeViewDoubleClicked()
		{
			TreeNode			node		= this.treeViewMain.SelectedNode;

			// The Conditions and Actions folders have no Tag, so double-clicking a folder does
			// nothing.
			if (node == null) return;
			if (node.Tag == null) return;

			if (node.Tag is Action)
			{
				// Dirty is set and undo is pushed only when ShowPropertiesDialog returns true.
				if (((Action)node.Tag).ShowPropertiesDialog())
				{
					this.app.Dirty				= true;
					this.app.PushUndoStack(this.app.Model);

					// Only the node text is updated. The tree is re-sorted by name on the next
					// CmdRefresh.
					node.Text					= ((Action)node.Tag).Name;
				}
			}
			else if (node.Tag is Condition)
			{
				if (((Condition)node.Tag).ShowPropertiesDialog())
				{
					this.app.Dirty				= true;
					this.app.PushUndoStack(this.app.Model);

					node.Text					= ((Condition)node.Tag).Name;
				}
			}

		}

		#endregion

		#region Command Methods

		private void CmdAbout()
		{
			AboutDialog dlg = new AboutDialog();
			dlg.ShowDialog();
		}

		private void CmdAddAction()
		{
			// The action is built against the model before the dialog opens. On Cancel it is
			// dropped and never added to the model.
			Action			newAction	= new Action(this.app.Model);
			ActionDialog	dlg			= new ActionDialog(newAction);
			if (dlg.ShowDialog() == DialogResult.Cancel) return;

			// Add the action to the model.
			this.app.Model.AddObject(newAction);
			// The model is pushed after the addition, so the undo stack's latest entry includes
			// the new action.
			this.app.PushUndoStack(this.app.Model);

			// This node is replaced when CmdRefresh below rebuilds the tree from the model.
			TreeNode node			= new TreeNode(newAction.Name, IxsalixMainForm.TREE_NODE_ACTION, IxsalixMainForm.TREE_NODE_ACTION);
			node.Tag				= newAction;
			this.actionNode.Nodes.Add(node);

			this.app.Dirty				= true;

			// Refresh the diagram
			this.CmdRefresh();
		}

		/// <summary>
		/// Same flow as CmdAddAction, using a condition, its dialog and the Conditions folder.
		/// </summary>
		private void CmdAddCondition()
		{
			Condition		newCondition= new Condition(this.app.Model);
			ConditionDialog dlg			= new ConditionDialog(newCondition);
			if (dlg.ShowDialog() == DialogResult.Cancel) return;

			// Add the condition to the model.
			this.app.Model.AddObject(newCondition);
			this.app.PushUndoStack(this.app.Model);

			TreeNode node			= new TreeNode(newCondition.Name, IxsalixMainForm.TREE_NODE_CONDITION, IxsalixMainForm.TREE_NODE_CONDITION);
			node.Tag				= newCondition;
			this.conditionNode.Nodes.Add(node);

			this.app.Dirty				= true;

			// Refresh the diagram
			this.CmdRefresh();
		}

		private void CmdAddConnection()
		{
			// If we are in connection mode then disable it (it is a toggle).
			if (this.app.State == ApplicationState.AddingConnection)
			{
				this.app.State = ApplicationState.Editing;
				this.app.Model.EndConnection();
				this.graphicalPanelMain.SetCursorToDefault();
				this.ProcessApplicationState();
				return;
			}

			// Unselect all the current objects on the diagram
			this.app.Model.StartConnection();
			// While the state is AddingConnection, ProcessApplicationState locks most editing
			// commands but keeps Delete and this button enabled.
			this.app.State = ApplicationState.AddingConnection;
			this.messageStatusBar.Message = "Starting connection.";
			this.graphicalPanelMain.SetCursorToCross();
			this.ProcessApplicationState();
		}

		private void CmdClose()
		{
			// Make sure we save.
			if (this.app.Dirty)
			{
				// A cancelled prompt, or a Yes whose save failed, leaves the model open.
				if (! this.CheckForSave()) return;
			}

			// Dirty is cleared before the model is emptied, so nothing later asks to save the
			// closed model.
			this.app.Dirty				= false;
			this.app.Model.Clear();
			this.app.State				= ApplicationState.Initial;
			// Both stacks are cleared, so Undo cannot bring back the closed model.
			this.app.ClearRedoStack();
			this.app.ClearUndoStack();

			// CmdRefresh empties the tree and, with the state now Initial, disables the editing
			// commands.
			this.CmdRefresh();
		}

		private void CmdCopy()
		{
			// Each copy replaces the previous buffer; only objects selected at this moment are
			// kept.
			this.pasteBufferObjects.Clear();
			foreach (GraphicalObject obj in this.app.Model.Objects.Values)
			{
				if (obj.Selected)
				{
					// Copies are keyed by the source id. ReIdBuffer then gives them new ids, moves
					// them 20 right and down, and points their arrows only at other copies.
					this.pasteBufferObjects.Add(obj.Id, obj.Copy());
				}
			}
			// Fix all the ughh, ugly references.
			this.ReIdBuffer(this.pasteBufferObjects);
		}

		private void CmdCut()
		{
			// Copy runs first because Delete removes the selected objects the copy reads.
			this.CmdCopy();
			this.CmdDelete();
		}

		private void CmdDelete()
		{
			// Tracks whether anything changed, so a delete with nothing selected pushes no undo
			// entry and leaves Dirty alone.
			bool dirty				= false;

			// The conditions might be pointing to the items we are deleting.  So we need to delete
			// our values in the conditions.
			foreach (Condition cond in this.app.Model.Conditions)
			{
				// A selected arrow leaving a condition is cleared rather than removed. This keeps
				// Values and ValueIds the same length and keeps the value slot on the condition.
				for (int index=0; index<cond.Values.Count; ++index)
				{
					if (cond.Values[index].Destination == null) continue;
					if (cond.Values[index].Selected)
					{
						cond.Values[index].Destination	= null;
						cond.ValueIds[index]				= "";
						// The condition is examined again each time it loses an arrow.
						cond.ExamineComplete();
						dirty							= true;
					}
				}
			}

			// The actions might be destinations for conditions we are deleting.  If one is
			// then delete that edge in the action.
			foreach (Action action in this.app.Model.Actions)
			{
				// Runs backwards because RemoveAt shifts later entries down. Example: removing
				// index 1 of 3 moves old index 2 to 1, which a forward loop would skip. Action
				// arrows are removed outright, from both lists at the same index.
				for (int index=action.Values.Count-1; index>=0; --index)
				{
					if (action.Values[index].Destination == null) continue;
					if (action.Values[index].Selected)
					{
						action.Values.RemoveAt(index);
						action.ValueIds.RemoveAt(index);
						dirty	= true;
					}
				}
			}

			// We need to loop through to find all the items that are selected.
			List<string> deleteKeys	= new List<string>();
			// Keys are collected first, because removing from a Dictionary while enumerating it
			// throws InvalidOperationException.
			foreach (string key in this.app.Model.Objects.Keys)
			{
				if (this.app.Model.Objects[key].Selected)
				{
					deleteKeys.Add(key);
				}
			}

			// Kaboom.
			foreach (string deleteKey in deleteKeys)
			{
				this.app.Model.Objects.Remove(deleteKey);
				dirty				= true;
			}

			// The Actions and Conditions lists are kept apart from Objects, so selected entries
			// are removed from them too, backwards for the same reason as above.
			for (int index=this.app.Model.Actions.Count-1; index>= 0; --index)
			{
				if (this.app.Model.Actions[index].Selected)
				{
					this.app.Model.Actions.RemoveAt(index);
					dirty						= true;
				}
			}

			for (int index=this.app.Model.Conditions.Count-1; index>= 0; --index)
			{
				if (this.app.Model.Conditions[index].Selected)
				{
					this.app.Model.Conditions.RemoveAt(index);
					dirty						= true;
				}
			}

			// Check to see that all the conditions are pointing at something.
			for (int indexCondition=0; indexCondition<this.app.Model.Conditions.Count; ++indexCondition)
			{
				// A surviving condition may still point at an object removed above. Its
				// destination's Id is no longer a key in Objects, so that arrow is cleared the
				// same way as a selected one.
				for (int indexValue=0; indexValue<this.app.Model.Conditions[indexCondition].Values.Count; ++indexValue)
				{
					if (this.app.Model.Conditions[indexCondition].Values[indexValue].Destination == null) continue;
					if (! this.app.Model.Objects.ContainsKey(this.app.Model.Conditions[indexCondition].Values[indexValue].Destination.Id))
					{
						this.app.Model.Conditions[indexCondition].Values[indexValue].Destination	= null;
						this.app.Model.Conditions[indexCondition].ValueIds[indexValue]				= "";
						this.app.Model.Conditions[indexCondition].ExamineComplete();
						dirty							= true;
					}
				}
			}

			// A single undo entry covers the whole delete.
			if (dirty)
			{
				this.app.PushUndoStack(this.app.Model);
				this.app.Dirty			= true;
			}

			this.CmdRefresh();
		}

		private void CmdDisplayPrintArea()
		{
			// The menu check mark drives the panel's print-area setting.
			this.menuItemDisplayPrintArea.Checked	= ! this.menuItemDisplayPrintArea.Checked;
			this.graphicalPanelMain.DisplayPrintArea	= this.menuItemDisplayPrintArea.Checked;

			this.graphicalPanelMain.Invalidate();
		}

		/// <summary>
		/// After a download the file name is cleared and the previous path restored. A later Save
		/// then goes through Save As instead of targeting the address. A failed download leaves
		/// both as they were.
		/// </summary>
		private void CmdDownload()
		{
			// Make sure we save.
			if (this.app.Dirty)
			{
				// A cancelled prompt, or a Yes whose save failed, stops the download before the
				// address dialog opens.
				if (!this.CheckForSave()) return;
			}

			// Save state until download.
			String curPath			= this.app.CurrentPath;

			AcquireStringDialog dlg = new AcquireStringDialog("Enter URL:", "Download Model", "http://");
			if (dlg.ShowDialog() == DialogResult.Cancel) return;

			// dirtyState is false because the save prompt already ran above. On a failed read,
			// Open removes the address from the recent-files list.
			this.Open(dlg.Value, false);

			// Open names the file only when the download could be read.
			if (this.app.CurrentFileName == dlg.Value)
			{
				this.app.CurrentFileName	= "";
				this.app.CurrentPath		= curPath;
			}
			this.CmdRefresh();
		}

		private void CmdExecuteNext()
		{
			// The selected value is passed to ExecutionNext, and its bool result becomes Next's
			// enabled state. PopulateSolutionTab preselects the first value, so a value is
			// selected when the list is shown.
			this.buttonNext.Enabled			= this.app.Model.ExecutionNext((string)this.listBoxValues.SelectedItem);
			// After any forward step there is a step to go back to.
			this.buttonPrevious.Enabled		= true;
			this.PopulateSolutionTab();
		}

		private void CmdExecutePrevious()
		{
			// The bool from ExecutionPrevious decides whether Previous stays enabled.
			this.buttonPrevious.Enabled		= this.app.Model.ExecutionPrevious();
			this.PopulateSolutionTab();
		}

		private void CmdExecuteRestart()
		{
			// ExecutionStart returns error text, which is empty when the run can begin.
			string error				= this.app.Model.ExecutionStart();
			if (error.Length > 0)
			{
				// We have an error situation.
				this.panelSolution.Dock		= DockStyle.None;
				// The error panel and the solution panel share the top half of the split. Docking
				// one to Fill and hiding the other swaps which one is shown.
				this.panelSolution.Visible		= false;
				this.panelError.Dock			= DockStyle.Fill;
				this.panelError.Visible		= true;
				this.labelError.Text		= error;
			}
			else
			{
				// Restore
				this.panelError.Dock			= DockStyle.None;
				this.panelSolution.Dock		= DockStyle.Fill;
				this.panelSolution.Visible		= true;
				this.panelError.Visible		= false;
				// The error is empty here, so PopulateSolutionTab takes its normal branch and
				// shows the first prompt.
				this.PopulateSolutionTab(error);
			}

			// At the first step there is nothing to go back to.
			this.buttonPrevious.Enabled		= false;
		}

		private void CmdExit()
		{
			// Check for dirty and prompt to save.
			if (this.app.Dirty)
			{
				// A cancelled prompt, or a Yes whose save failed, keeps the application running.
				if (! this.CheckForSave()) return;
			}

			// Kaboom, no more dirty.
			this.app.Dirty			= false;

			// Shut down this application.
			this.Close();
			// Close above raised FormClosing, so ActionExiting has already saved the application
			// data; with Dirty cleared it did not prompt again.
			System.Windows.Forms.Application.Exit();
		}

		private void CmdNew()
		{
			// Make sure we save.
			// Dialog to change the new model name and comment.
			if (this.app.Dirty)
			{
				if (! this.CheckForSave()) return;
			}
			// A temporary model only carries the name and description entered in the dialog. On
			// Cancel the current model is left unchanged.
			Model model				= new Model();
			ModelDialog modelDialog	= new ModelDialog(model);
			if (modelDialog.ShowDialog() == DialogResult.Cancel) return;

			this.actionNode.Nodes.Clear();
			this.conditionNode.Nodes.Clear();
			// app.Model is reinitialised in place and then given the dialog's name and
			// description.
			this.app.Model.Construct();
			this.app.Model.Name			= model.Name;
			this.app.Model.Description	= model.Description;
			// As in Open, the new model becomes the first entry of the reset undo history.
			this.app.ClearUndoStack();
			this.app.PushUndoStack(this.app.Model);

			// The path is read before the file name is emptied and written back after. The empty
			// name sends the next Save through Save As.
			string curPath			= this.app.CurrentPath;
			this.app.CurrentFileName	= "";
			this.app.CurrentPath		= curPath;
			this.app.Dirty				= false;

			this.CmdRefresh();
			// The state is set after CmdRefresh, so the second ProcessApplicationState call
			// applies the Editing menus.
			this.app.State				= ApplicationState.Editing;
			this.ProcessApplicationState();
		}

		private void CmdOpen()
		{
			// make sure we save.
			if (this.app.Dirty)
			{
				if (! this.CheckForSave()) return;
			}

			// An empty name means the dialog was cancelled.
			string filename			= this.app.AcquireOpenFileName("Open Decision Model", "", Application.FILE_FILTER);
			if (filename.Length == 0) return;
			// Open drops the file from the recent list again if it cannot be read.
			this.app.PushRecentFilesStack(filename);
			// dirtyState is false because the save prompt already ran above.
			this.Open(filename, false);

			this.CmdRefresh();
		}

		private void CmdPaste()
		{
			GraphicalObject graphicalObject		= null;
			Dictionary<string, GraphicalObject> tempBuffer		= new Dictionary<string, GraphicalObject>();

			foreach (GraphicalObject obj in this.pasteBufferObjects.Values)
			{
				// Each paste copies the buffer again, so the same buffer can be pasted any number
				// of times.
				graphicalObject						= obj.Copy();
				this.app.Model.AddObject(graphicalObject);
				tempBuffer.Add(graphicalObject.Id, graphicalObject);
			}

			// Fix up all the references in the paste buffer. Arrows to objects left out of it are
			// dropped, so the conditions are examined again.
			this.ReIdBuffer(tempBuffer);
			this.app.Model.ExamineComplete();
			// The copies went into the model under the ids they had before, so they are filed again
			// under their new ones, which their arrows and CmdDelete look them up by.
			foreach (KeyValuePair<string, GraphicalObject> pasted in tempBuffer)
			{
				// Each pasted object is moved from its old key to its new id.
				this.app.Model.Objects.Remove(pasted.Key);
				this.app.Model.Objects.Add(pasted.Value.Id, pasted.Value);
			}
			// The stored buffer is also given new ids and moved 20 further. Pasting again then
			// creates distinct ids and lands another 20 right and down.
			this.ReIdBuffer(this.pasteBufferObjects);

			// A paste is undone as one step.
			this.app.PushUndoStack(this.app.Model);
			this.app.Dirty			= true;

			this.CmdRefresh();
		}

		private void CmdPrint()
		{
			// Compute the size of the model as it is now.
			this.printSizeX		= 0;
			this.printSizeY		= 0;
			foreach (GraphicalObject obj in this.app.Model.Objects.Values)
			{
				// The extent is the largest Right and Bottom of any object; an empty model gives
				// 0,0.
				if (obj.Bottom > this.printSizeY)		this.printSizeY	= obj.Bottom;
				if (obj.Right > this.printSizeX)		this.printSizeX	= obj.Right;
			}

			// Compute the width and height and initial page.
			this.printWidth		= (int) PrintableSize(this.printDocumentDiagram.DefaultPageSettings).Width - this.printDocumentDiagram.DefaultPageSettings.Margins.Left - this.printDocumentDiagram.DefaultPageSettings.Margins.Right;
			// Same tile size as the constructor's print area: printable size minus both margins.
			this.printHeight	= (int) PrintableSize(this.printDocumentDiagram.DefaultPageSettings).Height - this.printDocumentDiagram.DefaultPageSettings.Margins.Top - this.printDocumentDiagram.DefaultPageSettings.Margins.Bottom;
			// Printing starts with the tile at the model origin.
			this.printLeft		= 0;
			this.printTop		= 0;
			
			// Start the page print process.
			PrintDialog			dlg	= new PrintDialog();
			dlg.UseEXDialog			= true;
			dlg.Document			= this.printDocumentDiagram;

			this.printDocumentDiagram.DocumentName		= this.app.Model.Name + " Diagram";
			// With the origin at the margins, drawing coordinates start inside the margin, which
			// is why the header draws at negative y.
			this.printDocumentDiagram.OriginAtMargins	= true;

			if (dlg.ShowDialog() == DialogResult.Cancel) return;

			if (this.app.State == ApplicationState.Solution)
			{
				// The page counter feeds the footer's page number and is incremented by
				// PrintDiagram.
				this.page						= 1;
				this.printDocumentSolution.Print();
			}
			else
			{
				this.page						= 1;
				// Print raises PrintPage repeatedly until PrintDiagram leaves HasMorePages false.
				this.printDocumentDiagram.Print();
			}

		}

		private void CmdProperties()
		{
			// The menu item always passes true.
			CmdProperties(true);
		}

		private void CmdProperties(bool enableChangingOptions)
		{
			ModelDialog modelDialog = new ModelDialog(this.app.Model);
			if (modelDialog.ShowDialog() == DialogResult.Cancel) return;
	

			// Dirty is set only when the dialog reports a change.
			if (modelDialog.Changed)
			{
				this.app.Dirty						= true;
			}

			// Unlike the other commands, this pushes a Duplicate of the model rather than
			// app.Model itself.
			this.app.PushUndoStack(this.app.Model.Duplicate());
			this.ProcessApplicationState();
			this.graphicalPanelMain.Invalidate();
		}

		private void CmdRedo()
		{
			// PopRedoStack gives null when there is nothing to redo, and the command then does
			// nothing.
			Model newModel			= (Model)this.app.PopRedoStack();
			if (newModel != null)
			{
				// The whole model is replaced, and CmdRefresh rebuilds the tree so its node tags
				// point at the new model's objects.
				this.app.Model		= newModel;
				this.CmdRefresh();
			}
		}

		private void CmdRefresh()
		{
			// While the run tab is active, neither the tree nor the menus are touched.
			if (this.app.State == ApplicationState.Solution) return;

			this.actionNode.Nodes.Clear();
			this.conditionNode.Nodes.Clear();
			
			// Sort uses the element type's default comparison, and the tree lists items in that
			// order.
			this.app.Model.Actions.Sort();
			this.app.Model.Conditions.Sort();

			TreeNode		node;
			foreach (Condition cond in this.app.Model.Conditions)
			{
				node					= new TreeNode(cond.Name, IxsalixMainForm.TREE_NODE_CONDITION, IxsalixMainForm.TREE_NODE_CONDITION);
				node.Tag				= cond;
				this.conditionNode.Nodes.Add(node);
			}

			foreach (Action action in this.app.Model.Actions)
			{
				node					= new TreeNode(action.Name, IxsalixMainForm.TREE_NODE_ACTION, IxsalixMainForm.TREE_NODE_ACTION);
				node.Tag				= action;
				this.actionNode.Nodes.Add(node);
			}

			// Menus are set before the panel recalculates its size and repaints.
			this.ProcessApplicationState();
			this.graphicalPanelMain.ActionRecalculateSize();
			this.graphicalPanelMain.Invalidate();
		}

		private void CmdSave()
		{
			// Figure out what file we are saving to.
			if (this.app.CurrentFileName.Length == 0)
			{
				// CmdSaveAs picks a name and calls back into CmdSave. If it was cancelled, the
				// name is still empty and nothing is written.
				this.CmdSaveAs();
				if (this.app.CurrentFileName.Length == 0) return;
			}

			// Save to the file.
			try
			{
				this.app.Model.SaveXml(this.app.CurrentFileName);
				// Every successful save moves the file to the front of the recent list.
				this.app.PushRecentFilesStack(this.app.CurrentFileName);
				// Dirty is cleared only here, after a successful write. CheckForSave and
				// CheckForSaveOnExit read it to tell whether Yes actually saved.
				this.app.Dirty		= false;
				this.messageStatusBar.Message		= "File saved.";
				this.ProcessApplicationState();
			}
			catch (Exception ex)
			{
				// On failure Dirty stays true, so a pending close or open is stopped.
				this.app.DisplayErrorMessage("Save Error", "Could not save the decision model to " + this.app.CurrentFileName + ".", ex);
			}
		}

		private void CmdSaveAs()
		{
			// The suggested name is the model name plus ".kbs".
			string filename			= this.app.AcquireSaveFileName("Save Expert Model", this.app.CurrentFileName, this.app.Model.Name + ".kbs", Application.FILE_FILTER);
			if (filename.Length > 0)
			{
				// The model takes the chosen file's name without its extension; choosing
				// "loans.kbs" names it "loans".
				this.app.Model.Name		= Ixsalix.Application.GetFilenameWithoutExtension(filename);
				this.app.CurrentFileName= filename;
				this.CmdSave();
			}
		}

		private void CmdSaveDiagram()
		{
			// SaveImage returns error text, which is empty on success.
			string error			= this.app.SaveImage();
			if (error.Length > 0)	this.app.DisplayErrorMessage("Save Diagram as Image", "Error: " + error);
			else					this.messageStatusBar.Message		= "Image saved.";
		}

		private void CmdSelectAll()
		{
			// Only the Selected flags change, so there is no undo entry and Dirty is not set.
			foreach (GraphicalObject obj in this.app.Model.Objects.Values)
			{
				obj.Selected		= true;
			}

			this.graphicalPanelMain.Invalidate();
		}
		
		private void CmdShowTree()
		{
			// Checked still shows the state before this click; it is flipped at the end.
			if (this.menuItemShowTree.Checked)
			{
				this.treeViewMain.Visible				= false;
				// The current width is remembered before the pane collapses to 0.
				this.splitterDistance					= this.splitContainerMain.SplitterDistance;
				this.splitContainerMain.SplitterDistance= 0;
			}
			else
			{
				this.treeViewMain.Visible				= true;
				this.splitContainerMain.SplitterDistance= this.splitterDistance;
			}
			this.menuItemShowTree.Checked				= ! this.menuItemShowTree.Checked;
		}

		private void CmdUndo()
		{
			// Mirrors CmdRedo: a null pop does nothing, otherwise the model is replaced and the
			// tree rebuilt.
			Model newModel			= (Model)this.app.PopUndoStack();
			if (newModel != null)
			{
				this.app.Model		= newModel;
				this.CmdRefresh();
			}
		}

		private void CmdZoomIn()
		{
			float zoom			= this.graphicalPanelMain.ZoomPercent;
			// At or above 1.0 the zoom is pinned to 1.0 and repainted, with no change to the
			// menus.
			if (zoom >= 1.0F)
			{
				this.graphicalPanelMain.ZoomPercent		= 1.0F;
				this.graphicalPanelMain.Invalidate();
				return;
			}
			// Zooms in one step of 0.1, for example 0.7 to 0.8. ProcessApplicationState disables
			// zoom-in once the value is no longer below 1.0.
			this.graphicalPanelMain.ZoomPercent		= zoom + 0.1F;
			this.graphicalPanelMain.Invalidate();
			ProcessApplicationState();
		}

		private void CmdZoomOut()
		{
			float zoom			= this.graphicalPanelMain.ZoomPercent;
			// The lower limit is 0.1. Zoom-out is disabled once the value is no longer above it.
			if (zoom <= 0.1F)
			{
				this.graphicalPanelMain.ZoomPercent		= 0.1F;
				this.graphicalPanelMain.Invalidate();
				return;
			}
			this.graphicalPanelMain.ZoomPercent		= zoom - 0.1F;
			this.graphicalPanelMain.Invalidate();
			ProcessApplicationState();
		}

		#endregion

		#region Printing Methods

		private void PrintDiagram(System.Drawing.Printing.PrintPageEventArgs e)
		{
			this.PrintHeader(e.Graphics, this.printDocumentDiagram);
			// The model is drawn for the current tile's origin and size, between the header and
			// the footer.
			this.app.Model.Draw(e.Graphics, this.printLeft, this.printTop, this.printWidth, this.printHeight);
			this.PrintFooter(e.Graphics, this.printDocumentDiagram);

			// Figure out if we are done.
			this.printLeft	+= this.printWidth;
			// Tiles go left to right, then down one row. Example: a model 1000x1000 with 650x900
			// tiles: after page 1 left is 650, so more; after page 2 left is 1300, so the next row
			// starts at top 900; after page 4 top reaches 1800, so printing stops at 4 pages.
			if (this.printLeft > this.printSizeX)
			{
				this.printLeft	= 0;
				this.printTop	+= this.printHeight;
				if (this.printTop < this.printSizeY)
				{
					e.HasMorePages		= true;
					this.page++;
				}
			}
			else
			{
				e.HasMorePages		= true;
				this.page++;
			}
		}

		private void PrintHeader(System.Drawing.Graphics g, System.Drawing.Printing.PrintDocument doc)
		{
			// Where to draw.
			int left				= doc.DefaultPageSettings.Margins.Left;
			// Subtracting left and the right margin gives the tile width, measured from the margin
			// origin.
			int right				= (int) PrintableSize(doc.DefaultPageSettings).Width - left - doc.DefaultPageSettings.Margins.Right;
			System.Drawing.Font	font			= new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12.0F);
			// Header text is the document name CmdPrint set, followed by a rule across the tile
			// width.
			g.DrawString(doc.DocumentName, font, System.Drawing.Brushes.Black, 0.0F, PRINT_HEADER_TEXT_TOP);
			g.DrawLine(System.Drawing.Pens.Black, 0, PRINT_HEADER_LINE_TOP, right, PRINT_HEADER_LINE_TOP);
			// A font is created and disposed on every page.
			font.Dispose();
		}

		private void PrintFooter(System.Drawing.Graphics g, System.Drawing.Printing.PrintDocument doc)
		{
			// Where to draw.
			int left				= doc.DefaultPageSettings.Margins.Left;
			int right				= (int) PrintableSize(doc.DefaultPageSettings).Width - left - doc.DefaultPageSettings.Margins.Right;
			int top					= doc.DefaultPageSettings.Margins.Top;
			// Like right, bottom is the tile height, so with the origin at the margins the footer
			// sits just below the tile.
			int bottom				= (int) PrintableSize(doc.DefaultPageSettings).Height - top - doc.DefaultPageSettings.Margins.Bottom;

			System.Drawing.Font	font			= new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12.0F);
			g.DrawLine(System.Drawing.Pens.Black, 0, bottom + PRINT_FOOTER_LINE_TOP, right, bottom + PRINT_FOOTER_LINE_TOP);
			// Prints the day, abbreviated month, four-digit year and 12-hour time with an AM/PM
			// designator, using the current culture.
			string str				= String.Format("{0:dd-MMM-yyyy hh:mm:ss tt}", DateTime.Now);
			g.DrawString(str, font, System.Drawing.Brushes.Black, 0.0F, (bottom + PRINT_FOOTER_TEXT_TOP));
			str						= "Page " + this.page;
			System.Drawing.SizeF	size	= g.MeasureString(str, font);
			// The page number is right-aligned by subtracting its measured width from right.
			g.DrawString(str, font, System.Drawing.Brushes.Black, right - (int)size.Width, (bottom + PRINT_FOOTER_TEXT_TOP));
			font.Dispose();
		}

		/// <summary>
		/// The page's printable area, or its whole paper size where the printer reports none (Mono
		/// always reports 0x0, which would make the page tiles negative).
		/// </summary>
		private static System.Drawing.SizeF PrintableSize(System.Drawing.Printing.PageSettings settings)
		{
			if (settings.PrintableArea.IsEmpty) return new System.Drawing.SizeF(settings.PaperSize.Width, settings.PaperSize.Height);
			return settings.PrintableArea.Size;
		}

		#endregion

		private void ProcessApplicationState()
		{
			// Each known state sets every menu item and toolbar button listed here. A state not
			// listed leaves them unchanged.
			switch (this.app.State)
			{
				// With no model open, only New, Open, Download and the two view toggles are
				// enabled.
				case ApplicationState.Initial:
					this.menuItemNew.Enabled		= true;
					this.menuItemOpen.Enabled		= true;
					this.menuItemDownload.Enabled	= true;
					this.menuItemClose.Enabled		= false;
					this.menuItemSave.Enabled		= false;
					this.menuItemSaveAs.Enabled		= false;
					this.menuItemSaveDiagram.Enabled= false;
					this.menuItemPrint.Enabled		= false;
					this.menuItemUndo.Enabled		= false;
					this.menuItemRedo.Enabled		= false;
					this.menuItemCut.Enabled		= false;
					this.menuItemCopy.Enabled		= false;
					this.menuItemPaste.Enabled		= false;
					this.menuItemDelete.Enabled		= false;
					this.menuItemSelectAll.Enabled	= false;
					this.menuItemAddCondition.Enabled= false;
					this.menuItemAddConnection.Enabled= false;
					this.menuItemAddAction.Enabled	= false;
					this.menuItemProperties.Enabled	= false;
					this.menuItemZoomIn.Enabled		= false;
					this.menuItemZoomOut.Enabled	= false;
					this.menuItemShowTree.Enabled	= true;
					this.menuItemDisplayPrintArea.Enabled	= true;
					this.menuItemRefresh.Enabled		= false;

					this.buttonAddCondition.Enabled	= false;
					this.buttonAddConnection.Enabled	= false;
					this.buttonAddAction.Enabled	= false;
					this.buttonZoomIn.Enabled		= false;
					this.buttonZoomOut.Enabled		= false;
					break;
				case ApplicationState.Editing:
					this.menuItemNew.Enabled		= true;
					this.menuItemOpen.Enabled		= true;
					this.menuItemDownload.Enabled	= true;
					this.menuItemClose.Enabled		= true;
					this.menuItemSave.Enabled		= true;
					this.menuItemSaveAs.Enabled		= true;
					this.menuItemSaveDiagram.Enabled= true;
					this.menuItemPrint.Enabled		= true;
					// Undo and Redo follow the stack counts. The zoom limits of 0.1 and 1.0 match
					// CmdZoomIn and CmdZoomOut.
					this.menuItemUndo.Enabled		= this.app.UndoStackCount > 0;
					this.menuItemRedo.Enabled		= this.app.RedoStackCount > 0;
					this.menuItemCut.Enabled		= true;
					this.menuItemCopy.Enabled		= true;
					this.menuItemPaste.Enabled		= true;
					this.menuItemDelete.Enabled		= true;
					this.menuItemSelectAll.Enabled	= true;
					this.menuItemAddCondition.Enabled= true;
					this.menuItemAddConnection.Enabled= true;
					this.menuItemAddAction.Enabled	= true;
					this.menuItemProperties.Enabled	= true;
					this.menuItemZoomIn.Enabled		= this.graphicalPanelMain.ZoomPercent < 1.0F;
					this.menuItemZoomOut.Enabled	= this.graphicalPanelMain.ZoomPercent > 0.1F;
					this.menuItemShowTree.Enabled	= true;
					this.menuItemDisplayPrintArea.Enabled	= true;
					this.menuItemRefresh.Enabled		= true;

					this.buttonAddCondition.Enabled	= true;
					this.buttonAddConnection.Enabled	= true;
					this.buttonAddAction.Enabled	= true;
					this.buttonZoomIn.Enabled		= this.graphicalPanelMain.ZoomPercent < 1.0F;
					this.buttonZoomOut.Enabled		= this.graphicalPanelMain.ZoomPercent > 0.1F;
					break;
				// Connection mode locks editing except Delete and the connection button, which
				// turns the mode off.
				case ApplicationState.AddingConnection:
					this.menuItemNew.Enabled		= false;
					this.menuItemOpen.Enabled		= false;
					this.menuItemDownload.Enabled	= false;
					this.menuItemClose.Enabled		= false;
					this.menuItemSave.Enabled		= false;
					this.menuItemSaveAs.Enabled		= false;
					this.menuItemSaveDiagram.Enabled= false;
					this.menuItemPrint.Enabled		= false;
					this.menuItemUndo.Enabled		= false;
					this.menuItemRedo.Enabled		= false;
					this.menuItemCut.Enabled		= false;
					this.menuItemCopy.Enabled		= false;
					this.menuItemPaste.Enabled		= false;
					this.menuItemDelete.Enabled		= true;
					this.menuItemSelectAll.Enabled	= false;
					this.menuItemAddCondition.Enabled= false;
					this.menuItemAddConnection.Enabled= false;
					this.menuItemAddAction.Enabled	= false;
					this.menuItemProperties.Enabled	= false;
					this.menuItemZoomIn.Enabled		= this.graphicalPanelMain.ZoomPercent < 1.0F;
					this.menuItemZoomOut.Enabled	= this.graphicalPanelMain.ZoomPercent > 0.1F;
					this.menuItemShowTree.Enabled	= true;
					this.menuItemDisplayPrintArea.Enabled	= true;
					this.menuItemRefresh.Enabled		= true;

					this.buttonAddCondition.Enabled	= false;
					this.buttonAddConnection.Enabled	= true;
					this.buttonAddAction.Enabled	= false;
					this.buttonZoomIn.Enabled		= this.graphicalPanelMain.ZoomPercent < 1.0F;
					this.buttonZoomOut.Enabled		= this.graphicalPanelMain.ZoomPercent > 0.1F;
					break;
				// While running the model, every design command and view toggle is disabled.
				case ApplicationState.Solution:
					this.menuItemNew.Enabled		= false;
					this.menuItemOpen.Enabled		= false;
					this.menuItemDownload.Enabled	= false;
					this.menuItemClose.Enabled		= false;
					this.menuItemSave.Enabled		= false;
					this.menuItemSaveAs.Enabled		= false;
					this.menuItemSaveDiagram.Enabled= false;
					this.menuItemPrint.Enabled		= false;
					this.menuItemUndo.Enabled		= false;
					this.menuItemRedo.Enabled		= false;
					this.menuItemCut.Enabled		= false;
					this.menuItemCopy.Enabled		= false;
					this.menuItemPaste.Enabled		= false;
					this.menuItemDelete.Enabled		= false;
					this.menuItemSelectAll.Enabled	= false;
					this.menuItemAddCondition.Enabled= false;
					this.menuItemAddConnection.Enabled= false;
					this.menuItemAddAction.Enabled	= false;
					this.menuItemProperties.Enabled	= false;
					this.menuItemZoomIn.Enabled		= false;
					this.menuItemZoomOut.Enabled	= false;
					this.menuItemShowTree.Enabled	= false;
					this.menuItemDisplayPrintArea.Enabled	= false;
					this.menuItemRefresh.Enabled		= false;

					this.buttonAddCondition.Enabled	= false;
					this.buttonAddConnection.Enabled	= false;
					this.buttonAddAction.Enabled	= false;
					this.buttonZoomIn.Enabled		= false;
					this.buttonZoomOut.Enabled		= false;
					break;
			}
			// The recent-files entries name the recent files, newest first; the divider and the
			// submenu show only when there are any.
			string[] recentFiles	= this.app.GetRecentFileList();
			// A null list is treated as empty, which hides both the divider and the submenu.
			if (recentFiles == null) recentFiles = new string[0];
			this.menuItemRecentFilesDivider.Visible = recentFiles.Length > 0;
			this.menuItemRecentFiles.Visible		= recentFiles.Length > 0;
			// Example: three recent files show items 1 to 3 and hide items 4 to 10. Tag holds the
			// full path the click handlers pass to Open, and Text shows only the file name.
			for (int ctr = 0; ctr < this.menuItemRecentFiles.DropDownItems.Count; ctr++)
			{
				ToolStripItem item		= this.menuItemRecentFiles.DropDownItems[ctr];
				item.Visible			= ctr < recentFiles.Length;
				if (ctr < recentFiles.Length)
				{
					item.Tag			= recentFiles[ctr];
					item.Text			= Ixsalix.Application.GetFilename(recentFiles[ctr]);
				}
			}
		}

		/// <summary>
		/// Returns false on Cancel, and on Yes when the model was not saved (Save As cancelled or
		/// the write failed). Choosing No continues the action without saving.
		/// </summary>
		private bool CheckForSave()
		{
			DialogResult	result		= this.app.DisplayYesNoCancel(this.Text, "The model has changed from the last time it was saved.  Do you want to save the model before you perform this action?");
			if (result == DialogResult.Cancel) return false;
			// CmdSave clears Dirty only on success, so Dirty afterwards tells whether Yes actually
			// saved.
			if (result == DialogResult.Yes) this.CmdSave();
			return result == DialogResult.No || ! this.app.Dirty;
		}

		private bool CheckForSaveOnExit()
		{
			// Only Yes or No is offered; No returns true and lets the close proceed.
			bool		result		= this.app.DisplayYesNoMessage(this.Text, "The model has changed from the last time it was saved.  Do you want to save the model before you perform this action?");
			if (result == true) this.CmdSave();
			return result == false || ! this.app.Dirty;
		}

		private void Open(string fileName, bool dirtyState)
		{
			// Only the recent-file handlers pass true; the other callers prompt before they call
			// Open.
			if (dirtyState)
			{
				if (! this.CheckForSave())
				{
					return;
				}
			}
			try
			{
				this.app.Model.LoadXml(fileName);
				// Reached only when LoadXml did not throw.
				this.app.CurrentFileName	= fileName;
			}
			catch (Exception ex)
			{
				this.app.DisplayErrorMessage("Error Opening File", "Could not open the file, " + fileName + ".  " + ex.Message);
				this.app.RemoveRecentFile(fileName);	// Could not open the file.  Remove it from the list.
				// Refreshes the recent-files submenu after the failed entry is removed.
				this.ProcessApplicationState();
				return;
			}
			// Undo history is reset, and the loaded model becomes its first entry.
			this.app.ClearUndoStack();
			this.app.Dirty				= false;
			this.app.PushUndoStack(this.app.Model);
			this.CmdRefresh();

			// As in CmdNew, the state is set after CmdRefresh, and the second
			// ProcessApplicationState call applies the Editing menus.
			this.app.State				= ApplicationState.Editing;
			this.ProcessApplicationState();
		}

		private void PopulateSolutionTab()
		{
			this.PopulateSolutionTab("");
		}

		private void PopulateSolutionTab(string error)
		{
			// In the error branch all three buttons are disabled, and the error text goes to the
			// message box below.
			if (error.Length > 0)
			{
				this.textBoxSolutionMessage.Text	= error;
				this.buttonNext.Enabled				= false;
				this.buttonPrevious.Enabled			= false;
				this.buttonRestart.Enabled			= false;
				this.labelPrompt.Text				= "";
				this.listBoxValues.Visible			= false;
			}
			else
			{
				this.labelPrompt.Text				= this.app.Model.ExecutionPrompt;
				// A null value list means there are no more choices: Next is disabled and the
				// answer styling is used.
				this.listBoxValues.Visible			= (this.app.Model.ExecutionValues != null);
				this.buttonNext.Enabled				= this.listBoxValues.Visible;
				this.buttonRestart.Enabled			= true;
				if (this.listBoxValues.Visible)
				{
					this.listBoxValues.Items.Clear();
					foreach (string str in this.app.Model.ExecutionValues)
					{
						this.listBoxValues.Items.Add(str);
					}
					// The first value is preselected, so Next has a value to pass to
					// ExecutionNext.
					this.listBoxValues.SelectedIndex	= 0;
					this.textBoxSolutionMessage.Text	= "";
					// Asking for a value uses the condition color and image; the end of the run
					// uses the answer color and image.
					this.panelSolutionButtons.BackColor = Ixsalix.GraphicalObject.COLOR_CONDITION;
					this.panelSolutionMiddle.BackColor = Ixsalix.GraphicalObject.COLOR_CONDITION;
					this.labelPrompt.BackColor			= Ixsalix.GraphicalObject.COLOR_CONDITION;
					this.pictureBoxSolution.Image		= global::Ixsalix.Properties.Resources.condition64;
					this.pictureBoxSolution.BackColor	= Ixsalix.GraphicalObject.COLOR_CONDITION;
				}
				else
				{
					this.textBoxSolutionMessage.Text	= "Model execution complete.";
					this.panelSolutionButtons.BackColor = Ixsalix.GraphicalObject.COLOR_ANSWER;
					this.panelSolutionMiddle.BackColor = Ixsalix.GraphicalObject.COLOR_ANSWER;
					this.labelPrompt.BackColor			= Ixsalix.GraphicalObject.COLOR_ANSWER;
					this.pictureBoxSolution.Image		= global::Ixsalix.Properties.Resources.action64;
					this.pictureBoxSolution.BackColor	= Ixsalix.GraphicalObject.COLOR_ANSWER;
				}
			}
		}

		private void ReIdBuffer(System.Collections.Generic.Dictionary<string, GraphicalObject> buffer)
		{
			string oldId			= "";
			Condition condition		= null;

			// We need to create a dictionary to replace the old one.
			System.Collections.Generic.Dictionary<string, GraphicalObject>	tempBuffer		= new System.Collections.Generic.Dictionary<string,GraphicalObject>();

			// First we update the ids.
			foreach (GraphicalObject obj in buffer.Values)
			{
				// Pass one. Each object gets a new id, and every condition in the buffer that
				// names the old id in ValueIds is rewritten to the new one. Slots are rewritten,
				// never removed, so ValueIds stays index-aligned with Values.
				// Save the old id for future use.
				oldId					= obj.Id;

				// Create the new id.
				obj.Id				= GraphicalObject.CreateId();

				// Move it down and over a bit so we can see it on the diagram.
				obj.Left				+= 20;
				// A shift of 20 right and down for every call, so a copy does not land exactly on
				// its source.
				obj.Top				+= 20;

				// Put it in a temp buffer, since we can't fiddle with the one we are looping over.
				tempBuffer.Add(obj.Id, obj);

				// Go through each condition to clean up the destinations.
				foreach (GraphicalObject obj2 in buffer.Values)
				{
					// Anything in the buffer that is not an Action is cast to Condition, and any
					// other type throws InvalidCastException.
					if (obj2 is Action) continue;
					condition							= (Condition) obj2;
					for (int index=0; index<condition.ValueIds.Count; ++index)
					{
						// Null ids become "", so the ContainsKey lookup in the second pass never
						// receives null, which would throw ArgumentNullException.
						if (condition.ValueIds[index] == null)
						{
							condition.ValueIds[index]	= "";
						}
						else if (condition.ValueIds[index] == oldId)
						{
							condition.ValueIds[index]	= obj.Id;
						}
					}
				}
			}

			// We need to loop through to find our destinations that need updating.
			foreach (GraphicalObject obj in buffer.Values)
			{
				// Pass two uses tempBuffer, keyed by the new ids, to relink each condition's
				// arrows.
				if (obj is Action) continue;
				
				condition							= (Condition) obj;
				for (int index=0; index<condition.ValueIds.Count; ++index)
				{
					// Only targets inside the buffer keep their arrows. Example: copying condition
					// A with arrows to B, which was copied, and C, which was not, points A's first
					// slot at the new B and clears the slot for C.
					if (tempBuffer.ContainsKey(condition.ValueIds[index]))
					{
						condition.Values[index].Destination		= tempBuffer[condition.ValueIds[index]];
			
					}
					else
					{
						condition.Values[index].Destination		= null;
				
					}
				}
			}
		}
	}
}
