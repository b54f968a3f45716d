/*
 * Shows and edits program settings that live in static fields of Common, MultiID and Calc, and
 * holds no copy of them itself. Config() registers the form as open and fills it, then a 500 ms
 * timer re-reads every shared field and redraws the labels, enabling or disabling buttons
 * depending on Common.running. Each editable value has a text box, a "Change It" button and a
 * parameterless worker method. A trailing space, Enter or a click runs that worker, which
 * normalizes the input, stores it in the shared field and redraws. Common.configUp marks an open
 * instance, and exit, Escape, closing and the timer clear it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;

namespace MyNamespace
{
  /// <summary>
  /// Every value on this form is read from shared static state on each refresh, so changes made
  /// elsewhere show up within one timer interval.
  /// </summary>
  public class ConfigForm : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label labelMMax;
    private System.Windows.Forms.Label labelMaxDis;
    private System.Windows.Forms.Label labelMuDpG;
    private System.Windows.Forms.Label labelBaseI;
    private System.Windows.Forms.Label labelBaseO;
    private System.Windows.Forms.Label labelDiagOn;
    private System.Windows.Forms.Label labelAutoD;
    private System.Windows.Forms.Label labelSaveTop;
    private System.Windows.Forms.Label labelQuiet;
    private System.Windows.Forms.Label labelLog;
    private System.Windows.Forms.Label labelHomeDir;
    private System.Windows.Forms.Label labelXICIn;
    private System.Windows.Forms.Label labelXILOut;
    private System.Windows.Forms.Label labelXINIn;
    private System.Windows.Forms.Label labelXINOut;
    private System.Windows.Forms.Label labelFMB;
    private System.Windows.Forms.Label labelLogName;
    /// <summary>
    /// Read-only box that DisplayFMB fills with the list entry stored under "FMB", or with a hint
    /// when that entry is absent.
    /// </summary>
    private System.Windows.Forms.RichTextBox richTextBoxFMB;
    private System.Windows.Forms.TextBox textBoxMaxDis;
    private System.Windows.Forms.TextBox textBoxMuDpG;
    private System.Windows.Forms.TextBox textBoxBaseI;
    private System.Windows.Forms.TextBox textBoxBaseO;
    private System.Windows.Forms.Button buttonMMax;
    private System.Windows.Forms.Button buttonMaxDis;
    private System.Windows.Forms.Button buttonMuDpG;
    private System.Windows.Forms.Button buttonBaseI;
    private System.Windows.Forms.Button buttonBaseO;
    private System.Windows.Forms.Button buttonXICIn;
    private System.Windows.Forms.Button buttonXILOut;
    private System.Windows.Forms.Button buttonXINIn;
    private System.Windows.Forms.Button buttonXINOut;
    private System.Windows.Forms.Button buttonSaveConfig;
    private System.Windows.Forms.Button buttonRestoreConfig;
    private System.Windows.Forms.Button buttonChangeDir;
    private System.Windows.Forms.Button buttonExit;
    private System.Windows.Forms.TextBox textBoxXICIn;
    private System.Windows.Forms.TextBox textBoxXILOut;
    private System.Windows.Forms.TextBox textBoxXINIn;
    private System.Windows.Forms.TextBox textBoxXINOut;
    private System.Windows.Forms.Button buttonDiagOn;
    private System.Windows.Forms.Button buttonAutoD;
    private System.Windows.Forms.Button buttonSaveTop;
    private System.Windows.Forms.Button buttonQuiet;
    private System.Windows.Forms.Button buttonLog;
    private System.Windows.Forms.TextBox textBoxMMax;
    /// <summary>
    /// Lists names in the current directory that match the filter chosen by Common.selectFilter;
    /// picking one stores it in Common.selectFile.
    /// </summary>
    private System.Windows.Forms.ListBox listBoxFile;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogConfig;
    private System.Windows.Forms.OpenFileDialog openFileDialogConfig;
    /// <summary>
    /// InitializeComponent enables this timer at 500 ms, so refreshing starts as soon as the form
    /// is built and stops only when the form is disposed.
    /// </summary>
    private System.Windows.Forms.Timer timerConfig;
    /// <summary>
    /// Owns the timer, so disposing the form also stops it.
    /// </summary>
    private IContainer components;
		  private System.Windows.Forms.Label labelSelectedFile;
		  private System.Windows.Forms.Label labelAllowFHT;
		  private System.Windows.Forms.Label labelForceFHT;
		  private System.Windows.Forms.Button buttonAllowFHT;
      private System.Windows.Forms.Button buttonForceFHT;
      private System.Windows.Forms.Label labelFilePath;
      private System.Windows.Forms.Label labelPri;
      private System.Windows.Forms.TextBox textBoxPri;
      private System.Windows.Forms.Button buttonPri;
      private System.Windows.Forms.Button buttonSelectFile;

      /// <summary>
      /// Builds the controls only; Config must be called afterwards to register the form and fill
      /// in current values.
      /// </summary>
      public ConfigForm()
        {
        InitializeComponent();
        }

      protected override void Dispose( bool disposing )
        {
        if( disposing )
          {
          if( components != null )
            components.Dispose();
          }
        base.Dispose( disposing );
        }


    #region Windows Form Designer Stuff

		/// <summary>
		/// Layout and event wiring. Label texts set here are replaced by the Display routines on
		/// the first refresh.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigForm));
			this.timerConfig = new System.Windows.Forms.Timer(this.components);
			this.labelMMax = new System.Windows.Forms.Label();
			this.labelMaxDis = new System.Windows.Forms.Label();
			this.labelMuDpG = new System.Windows.Forms.Label();
			this.labelBaseI = new System.Windows.Forms.Label();
			this.labelBaseO = new System.Windows.Forms.Label();
			this.labelDiagOn = new System.Windows.Forms.Label();
			this.labelAutoD = new System.Windows.Forms.Label();
			this.labelSaveTop = new System.Windows.Forms.Label();
			this.labelQuiet = new System.Windows.Forms.Label();
			this.labelLog = new System.Windows.Forms.Label();
			this.labelHomeDir = new System.Windows.Forms.Label();
			this.labelXICIn = new System.Windows.Forms.Label();
			this.labelXILOut = new System.Windows.Forms.Label();
			this.labelXINIn = new System.Windows.Forms.Label();
			this.labelXINOut = new System.Windows.Forms.Label();
			this.labelFMB = new System.Windows.Forms.Label();
			this.labelLogName = new System.Windows.Forms.Label();
			this.richTextBoxFMB = new System.Windows.Forms.RichTextBox();
			this.textBoxMMax = new System.Windows.Forms.TextBox();
			this.textBoxMaxDis = new System.Windows.Forms.TextBox();
			this.textBoxMuDpG = new System.Windows.Forms.TextBox();
			this.textBoxBaseI = new System.Windows.Forms.TextBox();
			this.textBoxBaseO = new System.Windows.Forms.TextBox();
			this.buttonMMax = new System.Windows.Forms.Button();
			this.buttonMaxDis = new System.Windows.Forms.Button();
			this.buttonMuDpG = new System.Windows.Forms.Button();
			this.buttonBaseI = new System.Windows.Forms.Button();
			this.buttonBaseO = new System.Windows.Forms.Button();
			this.buttonDiagOn = new System.Windows.Forms.Button();
			this.buttonAutoD = new System.Windows.Forms.Button();
			this.buttonSaveTop = new System.Windows.Forms.Button();
			this.buttonQuiet = new System.Windows.Forms.Button();
			this.buttonLog = new System.Windows.Forms.Button();
			this.buttonXICIn = new System.Windows.Forms.Button();
			this.buttonXILOut = new System.Windows.Forms.Button();
			this.buttonXINIn = new System.Windows.Forms.Button();
			this.buttonXINOut = new System.Windows.Forms.Button();
			this.buttonSaveConfig = new System.Windows.Forms.Button();
			this.buttonRestoreConfig = new System.Windows.Forms.Button();
			this.buttonChangeDir = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.textBoxXICIn = new System.Windows.Forms.TextBox();
			this.textBoxXILOut = new System.Windows.Forms.TextBox();
			this.textBoxXINIn = new System.Windows.Forms.TextBox();
			this.textBoxXINOut = new System.Windows.Forms.TextBox();
			this.listBoxFile = new System.Windows.Forms.ListBox();
			this.folderBrowserDialogConfig = new System.Windows.Forms.FolderBrowserDialog();
			this.openFileDialogConfig = new System.Windows.Forms.OpenFileDialog();
			this.buttonSelectFile = new System.Windows.Forms.Button();
			this.labelSelectedFile = new System.Windows.Forms.Label();
			this.labelAllowFHT = new System.Windows.Forms.Label();
			this.labelForceFHT = new System.Windows.Forms.Label();
			this.buttonAllowFHT = new System.Windows.Forms.Button();
			this.buttonForceFHT = new System.Windows.Forms.Button();
			this.labelFilePath = new System.Windows.Forms.Label();
			this.labelPri = new System.Windows.Forms.Label();
			this.textBoxPri = new System.Windows.Forms.TextBox();
			this.buttonPri = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// timerConfig
			// 
			this.timerConfig.Enabled = true;
			this.timerConfig.Interval = 500;
			this.timerConfig.Tick += new System.EventHandler(this.timerConfig_Tick);
			// 
			// labelMMax
			// 
			this.labelMMax.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMMax.Location = new System.Drawing.Point(16, 8);
			this.labelMMax.Name = "labelMMax";
			this.labelMMax.Size = new System.Drawing.Size(304, 16);
			this.labelMMax.TabIndex = 0;
			this.labelMMax.Text = "Max decimal digits allowed = XXXXXXXX";
			// 
			// labelMaxDis
			// 
			this.labelMaxDis.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMaxDis.Location = new System.Drawing.Point(56, 32);
			this.labelMaxDis.Name = "labelMaxDis";
			this.labelMaxDis.Size = new System.Drawing.Size(264, 16);
			this.labelMaxDis.TabIndex = 1;
			this.labelMaxDis.Text = "Max digits in display = XXXXXXXX";
			// 
			// labelMuDpG
			// 
			this.labelMuDpG.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMuDpG.Location = new System.Drawing.Point(8, 56);
			this.labelMuDpG.Name = "labelMuDpG";
			this.labelMuDpG.Size = new System.Drawing.Size(312, 23);
			this.labelMuDpG.TabIndex = 2;
			this.labelMuDpG.Text = "Digits per group in display = XXXXXXXX";
			// 
			// labelBaseI
			// 
			this.labelBaseI.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBaseI.Location = new System.Drawing.Point(64, 80);
			this.labelBaseI.Name = "labelBaseI";
			this.labelBaseI.Size = new System.Drawing.Size(256, 23);
			this.labelBaseI.TabIndex = 3;
			this.labelBaseI.Text = "Input base = 36 (max digit = z)";
			// 
			// labelBaseO
			// 
			this.labelBaseO.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBaseO.Location = new System.Drawing.Point(56, 104);
			this.labelBaseO.Name = "labelBaseO";
			this.labelBaseO.Size = new System.Drawing.Size(264, 23);
			this.labelBaseO.TabIndex = 4;
			this.labelBaseO.Text = "Output base = 36 (max digit = z)";
			// 
			// labelDiagOn
			// 
			this.labelDiagOn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDiagOn.Location = new System.Drawing.Point(128, 160);
			this.labelDiagOn.Name = "labelDiagOn";
			this.labelDiagOn.Size = new System.Drawing.Size(136, 23);
			this.labelDiagOn.TabIndex = 5;
			this.labelDiagOn.Text = "Diagnostic mode:";
			// 
			// labelAutoD
			// 
			this.labelAutoD.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelAutoD.Location = new System.Drawing.Point(120, 184);
			this.labelAutoD.Name = "labelAutoD";
			this.labelAutoD.Size = new System.Drawing.Size(144, 16);
			this.labelAutoD.TabIndex = 6;
			this.labelAutoD.Text = "AutoDisplay mode:";
			// 
			// labelSaveTop
			// 
			this.labelSaveTop.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSaveTop.Location = new System.Drawing.Point(112, 208);
			this.labelSaveTop.Name = "labelSaveTop";
			this.labelSaveTop.Size = new System.Drawing.Size(152, 16);
			this.labelSaveTop.TabIndex = 7;
			this.labelSaveTop.Text = "Save lastTop mode:";
			// 
			// labelQuiet
			// 
			this.labelQuiet.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelQuiet.Location = new System.Drawing.Point(168, 232);
			this.labelQuiet.Name = "labelQuiet";
			this.labelQuiet.Size = new System.Drawing.Size(96, 16);
			this.labelQuiet.TabIndex = 8;
			this.labelQuiet.Text = "Quiet mode:";
			// 
			// labelLog
			// 
			this.labelLog.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLog.Location = new System.Drawing.Point(120, 256);
			this.labelLog.Name = "labelLog";
			this.labelLog.Size = new System.Drawing.Size(144, 16);
			this.labelLog.TabIndex = 9;
			this.labelLog.Text = "Log to file mode:";
			// 
			// labelHomeDir
			// 
			this.labelHomeDir.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHomeDir.Location = new System.Drawing.Point(32, 280);
			this.labelHomeDir.Name = "labelHomeDir";
			this.labelHomeDir.Size = new System.Drawing.Size(640, 16);
			this.labelHomeDir.TabIndex = 10;
			this.labelHomeDir.Text = "Home Dir: C:\\MMMMMMMMMMMM\\MMMMMMMMMM\\MMMMMMMMMMM\\MMMMMMMMM\\MMMMMM\\MMMMM";
			// 
			// labelXICIn
			// 
			this.labelXICIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelXICIn.Location = new System.Drawing.Point(16, 352);
			this.labelXICIn.Name = "labelXICIn";
			this.labelXICIn.Size = new System.Drawing.Size(456, 16);
			this.labelXICIn.TabIndex = 12;
			this.labelXICIn.Text = "Calculator code file MICIn: <Not set>";
			// 
			// labelXILOut
			// 
			this.labelXILOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelXILOut.Location = new System.Drawing.Point(48, 392);
			this.labelXILOut.Name = "labelXILOut";
			this.labelXILOut.Size = new System.Drawing.Size(424, 16);
			this.labelXILOut.TabIndex = 13;
			this.labelXILOut.Text = "Output log file MILOut: <Not set>";
			// 
			// labelXINIn
			// 
			this.labelXINIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelXINIn.Location = new System.Drawing.Point(40, 432);
			this.labelXINIn.Name = "labelXINIn";
			this.labelXINIn.Size = new System.Drawing.Size(432, 16);
			this.labelXINIn.TabIndex = 14;
			this.labelXINIn.Text = "Input number file XINIn: <Not set>";
			// 
			// labelXINOut
			// 
			this.labelXINOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelXINOut.Location = new System.Drawing.Point(24, 472);
			this.labelXINOut.Name = "labelXINOut";
			this.labelXINOut.Size = new System.Drawing.Size(448, 16);
			this.labelXINOut.TabIndex = 15;
			this.labelXINOut.Text = "Output number file XINOut: <Not set>";
			// 
			// labelFMB
			// 
			this.labelFMB.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFMB.Location = new System.Drawing.Point(8, 496);
			this.labelFMB.Name = "labelFMB";
			this.labelFMB.Size = new System.Drawing.Size(104, 16);
			this.labelFMB.TabIndex = 16;
			this.labelFMB.Text = "Modulo base:";
			// 
			// labelLogName
			// 
			this.labelLogName.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLogName.Location = new System.Drawing.Point(360, 256);
			this.labelLogName.Name = "labelLogName";
			this.labelLogName.Size = new System.Drawing.Size(312, 16);
			this.labelLogName.TabIndex = 17;
			this.labelLogName.Text = "To log file: NoName.XIL";
			// 
			// richTextBoxFMB
			// 
			this.richTextBoxFMB.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextBoxFMB.Location = new System.Drawing.Point(16, 512);
			this.richTextBoxFMB.Name = "richTextBoxFMB";
			this.richTextBoxFMB.ReadOnly = true;
			this.richTextBoxFMB.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.richTextBoxFMB.Size = new System.Drawing.Size(456, 37);
			this.richTextBoxFMB.TabIndex = 126;
			this.richTextBoxFMB.Text = "111111111111111111111111111111111111111111111111111111111111";
			// 
			// textBoxMMax
			// 
			this.textBoxMMax.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMMax.Location = new System.Drawing.Point(320, 8);
			this.textBoxMMax.Name = "textBoxMMax";
			this.textBoxMMax.Size = new System.Drawing.Size(96, 22);
			this.textBoxMMax.TabIndex = 100;
			this.textBoxMMax.Text = "";
			this.textBoxMMax.TextChanged += new System.EventHandler(this.textBoxMMax_TextChanged);
			this.textBoxMMax.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxMMax_KeyDown);
			// 
			// textBoxMaxDis
			// 
			this.textBoxMaxDis.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMaxDis.Location = new System.Drawing.Point(320, 32);
			this.textBoxMaxDis.Name = "textBoxMaxDis";
			this.textBoxMaxDis.Size = new System.Drawing.Size(96, 22);
			this.textBoxMaxDis.TabIndex = 101;
			this.textBoxMaxDis.Text = "";
			this.textBoxMaxDis.TextChanged += new System.EventHandler(this.textBoxMaxDis_TextChanged);
			this.textBoxMaxDis.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxMaxDis_KeyDown);
			// 
			// textBoxMuDpG
			// 
			this.textBoxMuDpG.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMuDpG.Location = new System.Drawing.Point(320, 56);
			this.textBoxMuDpG.Name = "textBoxMuDpG";
			this.textBoxMuDpG.Size = new System.Drawing.Size(96, 22);
			this.textBoxMuDpG.TabIndex = 102;
			this.textBoxMuDpG.Text = "";
			this.textBoxMuDpG.TextChanged += new System.EventHandler(this.textBoxMuDpG_TextChanged);
			this.textBoxMuDpG.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxMuDpG_KeyDown);
			// 
			// textBoxBaseI
			// 
			this.textBoxBaseI.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxBaseI.Location = new System.Drawing.Point(320, 80);
			this.textBoxBaseI.Name = "textBoxBaseI";
			this.textBoxBaseI.Size = new System.Drawing.Size(96, 22);
			this.textBoxBaseI.TabIndex = 103;
			this.textBoxBaseI.Text = "";
			this.textBoxBaseI.TextChanged += new System.EventHandler(this.textBoxBaseI_TextChanged);
			this.textBoxBaseI.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxBaseI_KeyDown);
			// 
			// textBoxBaseO
			// 
			this.textBoxBaseO.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxBaseO.Location = new System.Drawing.Point(320, 104);
			this.textBoxBaseO.Name = "textBoxBaseO";
			this.textBoxBaseO.Size = new System.Drawing.Size(96, 22);
			this.textBoxBaseO.TabIndex = 104;
			this.textBoxBaseO.Text = "";
			this.textBoxBaseO.TextChanged += new System.EventHandler(this.textBoxBaseO_TextChanged);
			this.textBoxBaseO.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxBaseO_KeyDown);
			// 
			// buttonMMax
			// 
			this.buttonMMax.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonMMax.Location = new System.Drawing.Point(424, 8);
			this.buttonMMax.Name = "buttonMMax";
			this.buttonMMax.Size = new System.Drawing.Size(96, 21);
			this.buttonMMax.TabIndex = 105;
			this.buttonMMax.Text = "Change It";
			this.buttonMMax.Click += new System.EventHandler(this.buttonMMax_Click);
			// 
			// buttonMaxDis
			// 
			this.buttonMaxDis.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonMaxDis.Location = new System.Drawing.Point(424, 32);
			this.buttonMaxDis.Name = "buttonMaxDis";
			this.buttonMaxDis.Size = new System.Drawing.Size(96, 21);
			this.buttonMaxDis.TabIndex = 106;
			this.buttonMaxDis.Text = "Change It";
			this.buttonMaxDis.Click += new System.EventHandler(this.buttonMaxDis_Click);
			// 
			// buttonMuDpG
			// 
			this.buttonMuDpG.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonMuDpG.Location = new System.Drawing.Point(424, 56);
			this.buttonMuDpG.Name = "buttonMuDpG";
			this.buttonMuDpG.Size = new System.Drawing.Size(96, 21);
			this.buttonMuDpG.TabIndex = 107;
			this.buttonMuDpG.Text = "Change It";
			this.buttonMuDpG.Click += new System.EventHandler(this.buttonMuDpG_Click);
			// 
			// buttonBaseI
			// 
			this.buttonBaseI.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonBaseI.Location = new System.Drawing.Point(424, 80);
			this.buttonBaseI.Name = "buttonBaseI";
			this.buttonBaseI.Size = new System.Drawing.Size(96, 21);
			this.buttonBaseI.TabIndex = 108;
			this.buttonBaseI.Text = "Change It";
			this.buttonBaseI.Click += new System.EventHandler(this.buttonBaseI_Click);
			// 
			// buttonBaseO
			// 
			this.buttonBaseO.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonBaseO.Location = new System.Drawing.Point(424, 104);
			this.buttonBaseO.Name = "buttonBaseO";
			this.buttonBaseO.Size = new System.Drawing.Size(96, 21);
			this.buttonBaseO.TabIndex = 109;
			this.buttonBaseO.Text = "Change It";
			this.buttonBaseO.Click += new System.EventHandler(this.buttonBaseO_Click);
			// 
			// buttonDiagOn
			// 
			this.buttonDiagOn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonDiagOn.Location = new System.Drawing.Point(264, 160);
			this.buttonDiagOn.Name = "buttonDiagOn";
			this.buttonDiagOn.Size = new System.Drawing.Size(88, 21);
			this.buttonDiagOn.TabIndex = 110;
			this.buttonDiagOn.Text = "Is Off";
			this.buttonDiagOn.Click += new System.EventHandler(this.buttonDiagOn_Click);
			// 
			// buttonAutoD
			// 
			this.buttonAutoD.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonAutoD.Location = new System.Drawing.Point(264, 184);
			this.buttonAutoD.Name = "buttonAutoD";
			this.buttonAutoD.Size = new System.Drawing.Size(88, 21);
			this.buttonAutoD.TabIndex = 111;
			this.buttonAutoD.Text = "Is Off";
			this.buttonAutoD.Click += new System.EventHandler(this.buttonAutoD_Click);
			// 
			// buttonSaveTop
			// 
			this.buttonSaveTop.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonSaveTop.Location = new System.Drawing.Point(264, 208);
			this.buttonSaveTop.Name = "buttonSaveTop";
			this.buttonSaveTop.Size = new System.Drawing.Size(88, 21);
			this.buttonSaveTop.TabIndex = 112;
			this.buttonSaveTop.Text = "Is Off";
			this.buttonSaveTop.Click += new System.EventHandler(this.buttonSaveTop_Click);
			// 
			// buttonQuiet
			// 
			this.buttonQuiet.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonQuiet.Location = new System.Drawing.Point(264, 232);
			this.buttonQuiet.Name = "buttonQuiet";
			this.buttonQuiet.Size = new System.Drawing.Size(88, 21);
			this.buttonQuiet.TabIndex = 113;
			this.buttonQuiet.Text = "Is Off";
			this.buttonQuiet.Click += new System.EventHandler(this.buttonQuiet_Click);
			// 
			// buttonLog
			// 
			this.buttonLog.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonLog.Location = new System.Drawing.Point(264, 256);
			this.buttonLog.Name = "buttonLog";
			this.buttonLog.Size = new System.Drawing.Size(88, 21);
			this.buttonLog.TabIndex = 114;
			this.buttonLog.Text = "Is Off";
			this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
			// 
			// buttonXICIn
			// 
			this.buttonXICIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonXICIn.Location = new System.Drawing.Point(120, 368);
			this.buttonXICIn.Name = "buttonXICIn";
			this.buttonXICIn.Size = new System.Drawing.Size(112, 21);
			this.buttonXICIn.TabIndex = 117;
			this.buttonXICIn.Text = "Change It";
			this.buttonXICIn.Click += new System.EventHandler(this.buttonXICIn_Click);
			// 
			// buttonXILOut
			// 
			this.buttonXILOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonXILOut.Location = new System.Drawing.Point(128, 408);
			this.buttonXILOut.Name = "buttonXILOut";
			this.buttonXILOut.Size = new System.Drawing.Size(104, 21);
			this.buttonXILOut.TabIndex = 118;
			this.buttonXILOut.Text = "Change It";
			this.buttonXILOut.Click += new System.EventHandler(this.buttonXILOut_Click);
			// 
			// buttonXINIn
			// 
			this.buttonXINIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonXINIn.Location = new System.Drawing.Point(128, 448);
			this.buttonXINIn.Name = "buttonXINIn";
			this.buttonXINIn.Size = new System.Drawing.Size(104, 21);
			this.buttonXINIn.TabIndex = 119;
			this.buttonXINIn.Text = "Change It";
			this.buttonXINIn.Click += new System.EventHandler(this.buttonXINIn_Click);
			// 
			// buttonXINOut
			// 
			this.buttonXINOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonXINOut.Location = new System.Drawing.Point(128, 488);
			this.buttonXINOut.Name = "buttonXINOut";
			this.buttonXINOut.Size = new System.Drawing.Size(104, 21);
			this.buttonXINOut.TabIndex = 120;
			this.buttonXINOut.Text = "Change It";
			this.buttonXINOut.Click += new System.EventHandler(this.buttonXINOut_Click);
			// 
			// buttonSaveConfig
			// 
			this.buttonSaveConfig.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonSaveConfig.Location = new System.Drawing.Point(528, 8);
			this.buttonSaveConfig.Name = "buttonSaveConfig";
			this.buttonSaveConfig.Size = new System.Drawing.Size(72, 40);
			this.buttonSaveConfig.TabIndex = 127;
			this.buttonSaveConfig.Text = "Save Config";
			this.buttonSaveConfig.Click += new System.EventHandler(this.buttonSaveConfig_Click);
			// 
			// buttonRestoreConfig
			// 
			this.buttonRestoreConfig.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonRestoreConfig.Location = new System.Drawing.Point(528, 56);
			this.buttonRestoreConfig.Name = "buttonRestoreConfig";
			this.buttonRestoreConfig.Size = new System.Drawing.Size(72, 40);
			this.buttonRestoreConfig.TabIndex = 128;
			this.buttonRestoreConfig.Text = "Restore Config";
			this.buttonRestoreConfig.Click += new System.EventHandler(this.buttonRestoreConfig_Click);
			// 
			// buttonChangeDir
			// 
			this.buttonChangeDir.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonChangeDir.Location = new System.Drawing.Point(528, 104);
			this.buttonChangeDir.Name = "buttonChangeDir";
			this.buttonChangeDir.Size = new System.Drawing.Size(72, 48);
			this.buttonChangeDir.TabIndex = 129;
			this.buttonChangeDir.Text = "Change File Path";
			this.buttonChangeDir.Click += new System.EventHandler(this.buttonChangeDir_Click);
			// 
			// buttonExit
			// 
			this.buttonExit.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonExit.Location = new System.Drawing.Point(608, 64);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(64, 24);
			this.buttonExit.TabIndex = 131;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// textBoxXICIn
			// 
			this.textBoxXICIn.Location = new System.Drawing.Point(240, 368);
			this.textBoxXICIn.Name = "textBoxXICIn";
			this.textBoxXICIn.Size = new System.Drawing.Size(232, 22);
			this.textBoxXICIn.TabIndex = 121;
			this.textBoxXICIn.Text = "";
			this.textBoxXICIn.TextChanged += new System.EventHandler(this.textBoxXICIn_TextChanged);
			this.textBoxXICIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxXICIn_KeyDown);
			// 
			// textBoxXILOut
			// 
			this.textBoxXILOut.Location = new System.Drawing.Point(240, 408);
			this.textBoxXILOut.Name = "textBoxXILOut";
			this.textBoxXILOut.Size = new System.Drawing.Size(232, 22);
			this.textBoxXILOut.TabIndex = 122;
			this.textBoxXILOut.Text = "";
			this.textBoxXILOut.TextChanged += new System.EventHandler(this.textBoxXILOut_TextChanged);
			this.textBoxXILOut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxXILOut_KeyDown);
			// 
			// textBoxXINIn
			// 
			this.textBoxXINIn.Location = new System.Drawing.Point(240, 448);
			this.textBoxXINIn.Name = "textBoxXINIn";
			this.textBoxXINIn.Size = new System.Drawing.Size(232, 22);
			this.textBoxXINIn.TabIndex = 123;
			this.textBoxXINIn.Text = "";
			this.textBoxXINIn.TextChanged += new System.EventHandler(this.textBoxXINIn_TextChanged);
			this.textBoxXINIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxXINIn_KeyDown);
			// 
			// textBoxXINOut
			// 
			this.textBoxXINOut.Location = new System.Drawing.Point(240, 488);
			this.textBoxXINOut.Name = "textBoxXINOut";
			this.textBoxXINOut.Size = new System.Drawing.Size(232, 22);
			this.textBoxXINOut.TabIndex = 124;
			this.textBoxXINOut.Text = "";
			this.textBoxXINOut.TextChanged += new System.EventHandler(this.textBoxXINOut_TextChanged);
			this.textBoxXINOut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxXINOut_KeyDown);
			// 
			// listBoxFile
			// 
			this.listBoxFile.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listBoxFile.ItemHeight = 16;
			this.listBoxFile.Location = new System.Drawing.Point(480, 328);
			this.listBoxFile.Name = "listBoxFile";
			this.listBoxFile.ScrollAlwaysVisible = true;
			this.listBoxFile.Size = new System.Drawing.Size(200, 212);
			this.listBoxFile.TabIndex = 125;
			this.listBoxFile.SelectedIndexChanged += new System.EventHandler(this.listBoxFile_SelectedIndexChanged);
			// 
			// openFileDialogConfig
			// 
			this.openFileDialogConfig.Title = "<Title ?>";
			// 
			// buttonSelectFile
			// 
			this.buttonSelectFile.Location = new System.Drawing.Point(608, 104);
			this.buttonSelectFile.Name = "buttonSelectFile";
			this.buttonSelectFile.Size = new System.Drawing.Size(64, 48);
			this.buttonSelectFile.TabIndex = 130;
			this.buttonSelectFile.Text = "Select a File";
			this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
			// 
			// labelSelectedFile
			// 
			this.labelSelectedFile.Location = new System.Drawing.Point(120, 328);
			this.labelSelectedFile.Name = "labelSelectedFile";
			this.labelSelectedFile.Size = new System.Drawing.Size(352, 16);
			this.labelSelectedFile.TabIndex = 48;
			this.labelSelectedFile.Text = "Selected file: NoName.XIL";
			// 
			// labelAllowFHT
			// 
			this.labelAllowFHT.Location = new System.Drawing.Point(384, 184);
			this.labelAllowFHT.Name = "labelAllowFHT";
			this.labelAllowFHT.Size = new System.Drawing.Size(136, 23);
			this.labelAllowFHT.TabIndex = 49;
			this.labelAllowFHT.Text = "Allow FHT mode:";
			// 
			// labelForceFHT
			// 
			this.labelForceFHT.Location = new System.Drawing.Point(384, 208);
			this.labelForceFHT.Name = "labelForceFHT";
			this.labelForceFHT.Size = new System.Drawing.Size(136, 23);
			this.labelForceFHT.TabIndex = 50;
			this.labelForceFHT.Text = "Force FHT mode:";
			// 
			// buttonAllowFHT
			// 
			this.buttonAllowFHT.Location = new System.Drawing.Point(512, 184);
			this.buttonAllowFHT.Name = "buttonAllowFHT";
			this.buttonAllowFHT.Size = new System.Drawing.Size(88, 21);
			this.buttonAllowFHT.TabIndex = 115;
			this.buttonAllowFHT.Text = "Is Off";
			this.buttonAllowFHT.Click += new System.EventHandler(this.buttonAllowFHT_Click);
			// 
			// buttonForceFHT
			// 
			this.buttonForceFHT.Location = new System.Drawing.Point(512, 208);
			this.buttonForceFHT.Name = "buttonForceFHT";
			this.buttonForceFHT.Size = new System.Drawing.Size(88, 21);
			this.buttonForceFHT.TabIndex = 116;
			this.buttonForceFHT.Text = "Is Off";
			this.buttonForceFHT.Click += new System.EventHandler(this.buttonForceFHT_Click);
			// 
			// labelFilePath
			// 
			this.labelFilePath.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFilePath.Location = new System.Drawing.Point(24, 304);
			this.labelFilePath.Name = "labelFilePath";
			this.labelFilePath.Size = new System.Drawing.Size(648, 16);
			this.labelFilePath.TabIndex = 11;
			this.labelFilePath.Text = "File path: C:\\MMMMMMMMMMMM\\MMMMMMMMMM\\MMMMMMMMMMM\\MMMMMMMMM\\MMMMMM\\MMMMM";
			// 
			// labelPri
			// 
			this.labelPri.Location = new System.Drawing.Point(64, 128);
			this.labelPri.Name = "labelPri";
			this.labelPri.Size = new System.Drawing.Size(256, 23);
			this.labelPri.TabIndex = 132;
			this.labelPri.Text = "Execution Priority [-2, 2] = -2";
			// 
			// textBoxPri
			// 
			this.textBoxPri.Location = new System.Drawing.Point(320, 128);
			this.textBoxPri.Name = "textBoxPri";
			this.textBoxPri.Size = new System.Drawing.Size(96, 22);
			this.textBoxPri.TabIndex = 133;
			this.textBoxPri.Text = "";
			this.textBoxPri.TextChanged += new System.EventHandler(this.textBoxPri_TextChanged);
			this.textBoxPri.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPri_KeyDown);
			// 
			// buttonPri
			// 
			this.buttonPri.Location = new System.Drawing.Point(424, 128);
			this.buttonPri.Name = "buttonPri";
			this.buttonPri.Size = new System.Drawing.Size(96, 21);
			this.buttonPri.TabIndex = 134;
			this.buttonPri.Text = "Change It";
			this.buttonPri.Click += new System.EventHandler(this.buttonPri_Click);
			// 
			// ConfigForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 15);
			this.ClientSize = new System.Drawing.Size(680, 550);
			this.Controls.Add(this.buttonPri);
			this.Controls.Add(this.textBoxPri);
			this.Controls.Add(this.labelPri);
			this.Controls.Add(this.buttonForceFHT);
			this.Controls.Add(this.buttonAllowFHT);
			this.Controls.Add(this.labelForceFHT);
			this.Controls.Add(this.labelAllowFHT);
			this.Controls.Add(this.labelSelectedFile);
			this.Controls.Add(this.buttonSelectFile);
			this.Controls.Add(this.textBoxXINOut);
			this.Controls.Add(this.textBoxXINIn);
			this.Controls.Add(this.textBoxXILOut);
			this.Controls.Add(this.textBoxXICIn);
			this.Controls.Add(this.textBoxBaseO);
			this.Controls.Add(this.textBoxBaseI);
			this.Controls.Add(this.textBoxMuDpG);
			this.Controls.Add(this.textBoxMaxDis);
			this.Controls.Add(this.textBoxMMax);
			this.Controls.Add(this.buttonExit);
			this.Controls.Add(this.buttonChangeDir);
			this.Controls.Add(this.buttonRestoreConfig);
			this.Controls.Add(this.buttonSaveConfig);
			this.Controls.Add(this.buttonXINOut);
			this.Controls.Add(this.buttonXINIn);
			this.Controls.Add(this.buttonXILOut);
			this.Controls.Add(this.buttonXICIn);
			this.Controls.Add(this.buttonLog);
			this.Controls.Add(this.buttonQuiet);
			this.Controls.Add(this.buttonSaveTop);
			this.Controls.Add(this.buttonAutoD);
			this.Controls.Add(this.buttonDiagOn);
			this.Controls.Add(this.buttonBaseO);
			this.Controls.Add(this.buttonBaseI);
			this.Controls.Add(this.buttonMuDpG);
			this.Controls.Add(this.buttonMaxDis);
			this.Controls.Add(this.buttonMMax);
			this.Controls.Add(this.listBoxFile);
			this.Controls.Add(this.richTextBoxFMB);
			this.Controls.Add(this.labelLogName);
			this.Controls.Add(this.labelFMB);
			this.Controls.Add(this.labelXINOut);
			this.Controls.Add(this.labelXINIn);
			this.Controls.Add(this.labelXILOut);
			this.Controls.Add(this.labelXICIn);
			this.Controls.Add(this.labelFilePath);
			this.Controls.Add(this.labelHomeDir);
			this.Controls.Add(this.labelLog);
			this.Controls.Add(this.labelQuiet);
			this.Controls.Add(this.labelSaveTop);
			this.Controls.Add(this.labelAutoD);
			this.Controls.Add(this.labelDiagOn);
			this.Controls.Add(this.labelBaseO);
			this.Controls.Add(this.labelBaseI);
			this.Controls.Add(this.labelMuDpG);
			this.Controls.Add(this.labelMaxDis);
			this.Controls.Add(this.labelMMax);
			this.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConfigForm";
			this.Text = "ConfigForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ConfigForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer Stuff

		#region Routines
    /// <summary>
    /// Entry point after construction. If another instance already has configUp set, this one
    /// disposes itself at once, so at most one registered configuration form exists.
    /// </summary>
    public void Config()
      {
      if(Common.configUp)
        {
        this.Dispose();
        return;
        }
      // Set before the first refresh so later closes and ticks find the flag already set.
      Common.configUp=true;
      this.Text=Global.title+" - Configuration";
      labelHomeDir.Text="Home Dir: "+Common.homeDir;

      // Calls the parameterless refresh directly so labels are filled now rather than on the first
      // tick, 500 ms later.
      timerConfig_Tick();
      DisplayFMB();
      textBoxMMax.Focus();
      GetFileNames();
      }

    /// <summary>
    /// Rebuilds the file list from the current directory. Any exception, such as an unreadable
    /// directory, is passed to Common.ReportError, and the list may be left empty or partly filled.
    /// </summary>
    void GetFileNames()
      {
      try
        {
        System.IO.DirectoryInfo di=new System.IO.DirectoryInfo(Environment.CurrentDirectory);
        listBoxFile.Items.Clear();
        // Filter codes follow the dialog's 1-based FilterIndex: 2 gives *.txt, 3 or more gives
        // *.*, and 1 or anything lower keeps this pattern, which covers the .XIC, .XIL and .XIN
        // names used by the file buttons.
        string extension="*.XI?";
        if(Common.selectFilter==2)
          extension="*.txt";
        if(Common.selectFilter>2)
          extension="*.*";
        foreach(System.IO.FileInfo fi in di.GetFiles(extension))
          {
          listBoxFile.Items.Add(fi.Name);
          }
        }
      catch(System.Exception exc)
        {
        Common.ReportError("GetFileNames:",exc.Message);
        }
      }

		/// <summary>
		/// Keeps the rule that forceFHT implies allowFHT. Switching allow off also clears force,
		/// and both buttons are redrawn.
		/// </summary>
		private void buttonAllowFHT_Click(object sender, System.EventArgs e)
		{
			  MultiID.allowFHT=!MultiID.allowFHT;
        if(!MultiID.allowFHT)
          MultiID.forceFHT=false;
			  DisplayAllowFHT();
        DisplayForceFHT();
        }

    private void buttonAutoD_Click(object sender, System.EventArgs e)
      {
      Common.autoD=!Common.autoD;
      DisplayAutoD();
      }

    /// <summary>
    /// Event handlers only forward to the parameterless worker, so the KeyDown and TextChanged
    /// handlers can run the same code.
    /// </summary>
    private void buttonBaseI_Click(object sender, System.EventArgs e)
      {
      buttonBaseI_Click();
      }

    /// <summary>
    /// An empty box means keep the current base. Out-of-range values are not rejected: below 2
    /// becomes 10 and above 36 becomes 36. For example, "1" gives 10, "40" gives 36, and "16" stays
    /// 16. The box is then rewritten with the stored value and the caret moved to its end.
    /// </summary>
    void buttonBaseI_Click()
      {
      if(textBoxBaseI.Text=="")
        textBoxBaseI.Text=MultiID.baseI.ToString();
      int n=Convert.ToInt32(textBoxBaseI.Text);
      if(n<2)
        n=10;
      if(n>36)
        n=36;
      MultiID.baseI=n;
      DisplayBaseI();
      textBoxBaseI.Text=MultiID.baseI.ToString();
      textBoxBaseI.Focus();
      textBoxBaseI.SelectionStart=textBoxBaseI.Text.Length;
      }

    private void buttonBaseO_Click(object sender, System.EventArgs e)
      {
      buttonBaseO_Click();
      }

    /// <summary>
    /// Same clamping as the input base. The modulo-base box is redrawn as well, after the output
    /// base changes.
    /// </summary>
    void buttonBaseO_Click()
      {
      if(textBoxBaseO.Text=="")
        textBoxBaseO.Text=MultiID.baseO.ToString();
      int n=Convert.ToInt32(textBoxBaseO.Text);
      if(n<2)
        n=10;
      if(n>36)
        n=36;
      MultiID.baseO=n;
      DisplayBaseO();
      textBoxBaseO.Text=MultiID.baseO.ToString();
      textBoxBaseO.Focus();
      textBoxBaseO.SelectionStart=textBoxBaseO.Text.Length;
      DisplayFMB();
      }

    /// <summary>
    /// The dialog result is not checked. SelectedPath is preset to the current directory, so that
    /// directory is applied again when no new folder is chosen. The path is then recorded in
    /// Common.selectPath and the file list rebuilt.
    /// </summary>
    private void buttonChangeDir_Click(object sender, System.EventArgs e)
      {
      folderBrowserDialogConfig.SelectedPath=Environment.CurrentDirectory;
      folderBrowserDialogConfig.Description=Global.title+" - Select a file path";
      folderBrowserDialogConfig.ShowDialog();
      System.IO.Directory.SetCurrentDirectory(folderBrowserDialogConfig.SelectedPath);
      Common.selectPath=Environment.CurrentDirectory;
      GetFileNames();
      }

    /// <summary>
    /// Each click sets the first flag that is still clear, cycling Off → timeIt → +diagOn → +debug
    /// → all cleared. DisplayDiagOn shows these as Is Off, Time, Diag and Debug.
    /// </summary>
    private void buttonDiagOn_Click(object sender, System.EventArgs e)
      {
      if(!MultiID.timeIt)
        MultiID.timeIt=true;
      else if(!MultiID.diagOn)
        MultiID.diagOn=true;
      else if(!MultiID.debug)
        MultiID.debug=true;
      else
        {
        MultiID.debug=false;
        MultiID.diagOn=false;
        MultiID.timeIt=false;
        }
      DisplayDiagOn();
      }

    /// <summary>
    /// Clears configUp before disposing so a later Config call can open a new instance.
    /// </summary>
    private void buttonExit_Click(object sender, System.EventArgs e)
      {
      Common.configUp=false;
      this.Dispose();
      }

		/// <summary>
		/// Mirror of the allow toggle: switching force on also switches allow on.
		/// </summary>
		private void buttonForceFHT_Click(object sender, System.EventArgs e)
		{
			  MultiID.forceFHT=!MultiID.forceFHT;
			  if(MultiID.forceFHT)
          MultiID.allowFHT=true;
			  DisplayAllowFHT();
			  DisplayForceFHT();
		}

    /// <summary>
    /// The toggle is done by Common.ToggleLogg, and the button state is then read back from
    /// MultiID.logg.
    /// </summary>
    private void buttonLog_Click(object sender, System.EventArgs e)
      {
      Common.ToggleLogg();
      DisplayLog();
      buttonLog.Focus();
      }

    private void buttonMaxDis_Click(object sender, System.EventArgs e)
      {
      buttonMaxDis_Click();
      }

    /// <summary>
    /// Clamps to the range 14 to nMax×muDMax, so "5" becomes 14. An empty box keeps the current
    /// value.
    /// </summary>
    void buttonMaxDis_Click()
      {
      if(textBoxMaxDis.Text=="")
        textBoxMaxDis.Text=MultiID.maxDis.ToString();
      int n=Convert.ToInt32(textBoxMaxDis.Text);
      if(n<14)
        n=14;
      if(n>(Common.nMax*MultiID.muDMax))
        n=Common.nMax*MultiID.muDMax;
      MultiID.maxDis=n;
      DisplayMaxDis();
      textBoxMaxDis.Text=MultiID.maxDis.ToString();
      textBoxMaxDis.Focus();
      textBoxMaxDis.SelectionStart=textBoxMaxDis.Text.Length;
      }

    private void buttonMMax_Click(object sender, System.EventArgs e)
      {
      buttonMMax_Click();
      }

    /// <summary>
    /// Converts a count of decimal digits into whole groups of muDMax digits, rounded up: mMax =
    /// 1+floor((d-1)/muDMax). If muDMax were 9, entering 20 gives 1+floor(19/9)=3 groups, shown
    /// back as 27, and 18 gives 2 groups, shown as 18. Entering 0 gives 1+floor(-1/9)=0.
    /// Calc.CheckNMax runs after mMax is stored.
    /// </summary>
    void buttonMMax_Click()
      {
      if(textBoxMMax.Text=="")
        textBoxMMax.Text=(MultiID.mMax*MultiID.muDMax).ToString();
      // A double is used so that Math.Floor rounds toward minus infinity, which the formula relies
      // on for inputs of 0 and below.
      double d=Convert.ToDouble(textBoxMMax.Text);
      d=1+Math.Floor((d-1)/MultiID.muDMax);
      MultiID.mMax=(int)d;
      Calc.CheckNMax();
      DisplayMMax();
      textBoxMMax.Text=(MultiID.mMax*MultiID.muDMax).ToString();
      textBoxMMax.Focus();
      textBoxMMax.SelectionStart=textBoxMMax.Text.Length;
      }

    private void buttonMuDpG_Click(object sender, System.EventArgs e)
      {
      buttonMuDpG_Click();
      }

    /// <summary>
    /// Clamps to the range 0 to nMax×muDMax; 0 is accepted.
    /// </summary>
    void buttonMuDpG_Click()
      {
      if(textBoxMuDpG.Text=="")
        textBoxMuDpG.Text=MultiID.muDpG.ToString();
      int n=Convert.ToInt32(textBoxMuDpG.Text);
      if(n<0)
        n=0;
      if(n>(Common.nMax*MultiID.muDMax))
        n=Common.nMax*MultiID.muDMax;
      MultiID.muDpG=n;
      DisplayMuDpG();
      textBoxMuDpG.Text=MultiID.muDpG.ToString();
      textBoxMuDpG.Focus();
      textBoxMuDpG.SelectionStart=textBoxMuDpG.Text.Length;
      }

    private void buttonPri_Click(object sender, System.EventArgs e)
      {
      buttonPri_Click();
      }

    /// <summary>
    /// No clamping is done here; Common.SetPriority decides what is stored. The box is then
    /// reloaded from Common.pri, so it shows the value actually kept.
    /// </summary>
    private void buttonPri_Click()
      {
      if(textBoxPri.Text=="")
        textBoxPri.Text=Common.pri.ToString();
      int n=Convert.ToInt32(textBoxPri.Text);
      Common.SetPriority(n);
      textBoxPri.Text=Common.pri.ToString();
      DisplayPri();
      textBoxPri.Focus();
      textBoxPri.SelectionStart=textBoxPri.Text.Length;
      }

		private void buttonQuiet_Click(object sender, System.EventArgs e)
    {
			Common.quiet=!Common.quiet;
			DisplayQuiet();
    }

    /// <summary>
    /// Sets Common.running and disables both config buttons while Calc.CalReadConfig runs, then
    /// redraws the modulo base, which the read may change. Setting running also makes the timer
    /// disable the file and directory buttons meanwhile.
    /// </summary>
    private void buttonRestoreConfig_Click(object sender, System.EventArgs e)
      {
      Common.DoubleSpace();
      Common.running=true;
      buttonRestoreConfig.Enabled=false;
      buttonSaveConfig.Enabled=false;
      Calc.CalReadConfig();
      DisplayFMB();
      buttonRestoreConfig.Enabled=true;
      buttonSaveConfig.Enabled=true;
      Common.running=false;
      RunForm.FocusBothUs();
      buttonRestoreConfig.Focus();
      }

    /// <summary>
    /// Returns at once if another operation has set Common.running. Otherwise it brackets
    /// Calc.CalWriteConfig with the same running flag and button disabling as restore.
    /// </summary>
    private void buttonSaveConfig_Click(object sender, System.EventArgs e)
      {
      Common.DoubleSpace();
      if(Common.running)
        return;
      Common.running=true;
      buttonRestoreConfig.Enabled=false;
      buttonSaveConfig.Enabled=false;
      DisplayFMB();
      Calc.CalWriteConfig();
      buttonRestoreConfig.Enabled=true;
      buttonSaveConfig.Enabled=true;
      Common.running=false;
      RunForm.FocusBothUs();
      buttonSaveConfig.Focus();
      }

    private void buttonSaveTop_Click(object sender, System.EventArgs e)
      {
      Common.saveTop=!Common.saveTop;
      DisplaySaveTop();
      }

    /// <summary>
    /// The dialog is reset so settings from earlier uses do not carry over. FilterIndex is seeded
    /// from Common.selectFilter, whose 1-based order matches the three filters listed.
    /// </summary>
    private void buttonSelectFile_Click(object sender, System.EventArgs e)
      {
      string this_Directory = Environment.CurrentDirectory.ToString();
      openFileDialogConfig.Reset();   //set to default
      openFileDialogConfig.InitialDirectory=this_Directory;
      openFileDialogConfig.Filter="XICalc files (*.XI?)|*.XI?|txt files (*.txt)|*.txt|All files(*.*)|*.*";
      openFileDialogConfig.FilterIndex=Common.selectFilter;
      openFileDialogConfig.RestoreDirectory=false;
      openFileDialogConfig.Title=Global.title+" - Select a file";
      if(openFileDialogConfig.ShowDialog()==DialogResult.OK)
        {
        this_Directory=openFileDialogConfig.FileName.ToString();
        // The path is split at the last directory separator into a folder and a file name. The
        // folder becomes the working directory.
        int n=this_Directory.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
        Common.selectPath=this_Directory.Substring(0,n);
        Common.selectFile=this_Directory.Substring(n+1);
        System.IO.Directory.SetCurrentDirectory(Common.selectPath);
        labelSelectedFile.Text="Selected file: "+Common.selectFile;
        }
      // Stored even when the dialog is cancelled, so the rebuilt list uses the last filter picked.
      Common.selectFilter=openFileDialogConfig.FilterIndex;
      GetFileNames();
      }

    private void buttonXICIn_Click(object sender, System.EventArgs e)
      {
      buttonXICIn_Click();
      }

    /// <summary>
    /// Three cases. If the box has text, it is normalized by Common.FixFName with the "XIC"
    /// extension, written back, and sent to Calc.CalFileNm, which receives Calc.xICIn by reference
    /// and may change it. If the box is empty and no file is selected, the stored name is shown, if
    /// one is set. If the box is empty and a file is selected, that name is only copied into the
    /// box, and a further click or Enter applies it.
    /// </summary>
    void buttonXICIn_Click()
      {
      Common.DoubleSpace();
      string s=textBoxXICIn.Text;
      if(s!="")
        {
        Common.FixFName(ref s,"XIC");
        textBoxXICIn.Text=s;
        // A leading double quote is added before the name is passed to Calc.CalFileNm.
        s="\""+s;
        Calc.CalFileNm("XICIn",ref s,ref Calc.xICIn);
        }
      else if(Common.selectFile=="")
        {
        // Skips the first 6 characters of the stored name (the length of "XICIn" plus one). Index
        // 0 is treated as not set.
        if(Calc.xICIn!=0)
          textBoxXICIn.Text=Common.nList[Calc.xICIn].Nm.Substring(6);
        }
      else
        textBoxXICIn.Text=Common.selectFile;
      DisplayXICIn();
      RunForm.FocusBothUs();
      textBoxXICIn.Focus();
      textBoxXICIn.SelectionStart=textBoxXICIn.Text.Length;
      }

    private void buttonXILOut_Click(object sender, System.EventArgs e)
      {
      buttonXILOut_Click();
      }

    /// <summary>
    /// Same flow as the calculator code file, with the "XIL" extension, Calc.xILOut, and 7 leading
    /// characters skipped ("XILOut" plus one).
    /// </summary>
    void buttonXILOut_Click()
      {
      Common.DoubleSpace();
      string s=textBoxXILOut.Text;
      if(s!="")
        {
        Common.FixFName(ref s,"XIL");
        textBoxXILOut.Text=s;
        s="\""+s;
        Calc.CalFileNm("XILOut",ref s,ref Calc.xILOut);
        }
      else if(Common.selectFile=="")
        {
        if(Calc.xILOut!=0)
          textBoxXILOut.Text=Common.nList[Calc.xILOut].Nm.Substring(7);
        }
      else
        textBoxXILOut.Text=Common.selectFile;
      DisplayXILOut();
      RunForm.FocusBothUs();
      textBoxXILOut.Focus();
      textBoxXILOut.SelectionStart=textBoxXILOut.Text.Length;
      }

    private void buttonXINIn_Click(object sender, System.EventArgs e)
      {
      buttonXINIn_Click();
      }

    /// <summary>
    /// Same flow with the "XIN" extension and Calc.xINIn, skipping 6 characters.
    /// </summary>
    void buttonXINIn_Click()
      {
      Common.DoubleSpace();
      string s=textBoxXINIn.Text;
      if(s!="")
        {
        Common.FixFName(ref s,"XIN");
        textBoxXINIn.Text=s;
        s="\""+s;
        Calc.CalFileNm("XINIn",ref s,ref Calc.xINIn);
        }
      else if(Common.selectFile=="")
        {
        if(Calc.xINIn!=0)
          textBoxXINIn.Text=Common.nList[Calc.xINIn].Nm.Substring(6);
        }
      else
        textBoxXINIn.Text=Common.selectFile;
      DisplayXINIn();
      RunForm.FocusBothUs();
      textBoxXINIn.Focus();
      textBoxXINIn.SelectionStart=textBoxXINIn.Text.Length;
      }

    private void buttonXINOut_Click(object sender, System.EventArgs e)
      {
      buttonXINOut_Click();
      }

    /// <summary>
    /// Same flow with the "XIN" extension and Calc.xINOut, skipping 7 characters.
    /// </summary>
    void buttonXINOut_Click()
      {
      Common.DoubleSpace();
      string s=textBoxXINOut.Text;
      if(s!="")
        {
        Common.FixFName(ref s,"XIN");
        textBoxXINOut.Text=s;
        s="\""+s;
        Calc.CalFileNm("XINOut",ref s,ref Calc.xINOut);
        }
      else if(Common.selectFile=="")
        {
        if(Calc.xINOut!=0)
          textBoxXINOut.Text=Common.nList[Calc.xINOut].Nm.Substring(7);
        }
      else
        textBoxXINOut.Text=Common.selectFile;
      DisplayXINOut();
      RunForm.FocusBothUs();
      textBoxXINOut.Focus();
      textBoxXINOut.SelectionStart=textBoxXINOut.Text.Length;
      }

		void DisplayAllowFHT()
		{
			if(MultiID.allowFHT)
				buttonAllowFHT.Text="Is On";
			else
				buttonAllowFHT.Text="Is Off";
		}

    void DisplayAutoD()
      {
      if(Common.autoD)
        buttonAutoD.Text="Is On";
      else
        buttonAutoD.Text="Is Off";
      }

    /// <summary>
    /// Bases below 10 get a leading space, for example " 8", so the label text keeps the same
    /// width. MultiID.MaxDig supplies the highest digit character for the base.
    /// </summary>
    void DisplayBaseI()
      {
      string t1,s1;
      t1=MultiID.baseI.ToString();
      if(MultiID.baseI<10)
        t1=" "+t1;
      s1=MultiID.MaxDig(MultiID.baseI);
      labelBaseI.Text="Input base = "+t1+" (max digit = "+s1+")";
      }

    void DisplayBaseO()
      {
      string t1,s1;
      t1=MultiID.baseO.ToString();
      if(MultiID.baseO<10)
        t1=" "+t1;
      s1=MultiID.MaxDig(MultiID.baseO);
      labelBaseO.Text="Output base = "+t1+" (max digit = "+s1+")";
      }

    /// <summary>
    /// Tests the most detailed flag first, so Debug wins when all three flags are set.
    /// </summary>
    void DisplayDiagOn()
      {
      if(MultiID.debug)
        buttonDiagOn.Text="Debug";
      else if(MultiID.diagOn)
        buttonDiagOn.Text="Diag";
      else if(MultiID.timeIt)
        buttonDiagOn.Text="Time";
      else
        buttonDiagOn.Text="Is Off";
      }

    /// <summary>
    /// Common.LFind returns 0 in ListX when no "FMB" entry exists. Otherwise the box is cleared and
    /// Calc.WriteNV writes the entry into it, with j starting at 0 and 54 passed as its last
    /// argument.
    /// </summary>
    void DisplayFMB()
      {
      int ListX;
      Common.LFind("FMB",out ListX);
      if(ListX==0)
        {
        richTextBoxFMB.Text="<Not set, use % to set it.>";
        return;
        }
      richTextBoxFMB.Text="";
      int j=0;
      Calc.WriteNV(richTextBoxFMB,null,Common.nList[ListX],ref j,54);

      }

		void DisplayForceFHT()
		{
			if(MultiID.forceFHT)
				buttonForceFHT.Text="Is On";
			else
				buttonForceFHT.Text="Is Off";
		}

    void DisplayLog()
      {
      if(MultiID.logg)
        buttonLog.Text="Is On";
      else
        buttonLog.Text="Is Off";
      }

    /// <summary>
    /// Leaves the label empty while logging is off, so no stale file name is shown.
    /// </summary>
    void DisplayLogName()
      {
      if(MultiID.logg)
        {
        labelLogName.Text="To log file: "+Common.logFile;
        }
      else
      labelLogName.Text="";
      }

    void DisplayMaxDis()
      {
      labelMaxDis.Text="Max digits in display = "+MultiID.maxDis.ToString();
      }

    /// <summary>
    /// Shows mMax×muDMax, so the displayed limit is always a whole number of groups.
    /// </summary>
    void DisplayMMax()
      {
      labelMMax.Text="Max decimal digits allowed = "+(MultiID.mMax*MultiID.muDMax).ToString();
      }

    void DisplayMuDpG()
      {
      labelMuDpG.Text="Digits per group in display = "+MultiID.muDpG.ToString();
      }

    void DisplayPri()
      {
      labelPri.Text="Execution Priority [-2, 2] = "+Common.pri.ToString();
      }

    void DisplayQuiet()
      {
			if(Common.quiet)
				buttonQuiet.Text="Is On";
			else
				buttonQuiet.Text="Is Off";
      }

    void DisplaySaveTop()
      {
			if(Common.saveTop)
				buttonSaveTop.Text="Is On";
			else
				buttonSaveTop.Text="Is Off";
      }

    /// <summary>
    /// An empty stored name is shown as not set. The same pattern is used for the other three file
    /// labels.
    /// </summary>
    void DisplayXICIn()
      {
      string s1=Common.nList[Calc.xICIn].Nm;
      if(s1=="")
        s1="XICIn: <Not set>";
      labelXICIn.Text="Calculator code file "+s1;
      }

    void DisplayXILOut()
      {
      string s1=Common.nList[Calc.xILOut].Nm;
      if(s1=="")
        s1="XILOut: <Not set>";
      labelXILOut.Text="Output log file "+s1;
      }

    void DisplayXINIn()
      {
      string s1=Common.nList[Calc.xINIn].Nm;
      if(s1=="")
        s1="XINIn: <Not set>";
      labelXINIn.Text="Input number file "+s1;
      }

    void DisplayXINOut()
      {
      string s1=Common.nList[Calc.xINOut].Nm;
      if(s1=="")
        s1="XINOut: <Not set>";
      labelXINOut.Text="Output number file "+s1;
      }

    /// <summary>
    /// SelectedIndex is -1 when the selection is cleared, for example by Items.Clear in
    /// GetFileNames; that case leaves Common.selectFile unchanged.
    /// </summary>
    private void listBoxFile_SelectedIndexChanged(object sender, System.EventArgs e)
      {
      int index = listBoxFile.SelectedIndex;
      if(index<0)
        return;
      Common.selectFile=listBoxFile.Items[index].ToString();
      }

    /// <summary>
    /// Enter runs the worker only when the button is enabled, so the same validity gate applies to
    /// keyboard and mouse.
    /// </summary>
    private void textBoxBaseI_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonBaseI.Enabled)
          buttonBaseI_Click();
      }

    /// <summary>
    /// Skipped while Common.running is set. An empty box enables the button because the worker then
    /// falls back to the current value. Only a non-negative Int32 enables it otherwise; range
    /// clamping is left to the worker. A trailing space acts as submit: "16 " is trimmed to "16"
    /// and applied at once.
    /// </summary>
    private void textBoxBaseI_TextChanged(object sender, System.EventArgs e)
      {
      if(Common.running)
        return;
      textBoxBaseI.Text=textBoxBaseI.Text.TrimStart(' ');
      if(textBoxBaseI.Text=="")
        {
        buttonBaseI.Enabled=true;
        return;
        }
      string s=textBoxBaseI.Text;
      if(Global.IsInt32(s))
        {
        int n=Convert.ToInt32(s);
        buttonBaseI.Enabled=(0<=n);
        }
      else
        buttonBaseI.Enabled=false;
      int len=s.Length;
      if(len>0 && s[len-1]==' ')
        {
        textBoxBaseI.Text=textBoxBaseI.Text.Trim(' ');
        textBoxBaseI.SelectionStart=textBoxBaseI.Text.Length;
        if(buttonBaseI.Enabled)
          buttonBaseI_Click();
        }
      }

    private void textBoxBaseO_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonBaseO.Enabled)
          buttonBaseO_Click();
      }

    /// <summary>
    /// Same checks as the input base box, applied to the output base.
    /// </summary>
    private void textBoxBaseO_TextChanged(object sender, System.EventArgs e)
      {
      if(Common.running)
        return;
      textBoxBaseO.Text=textBoxBaseO.Text.TrimStart(' ');
      if(textBoxBaseO.Text=="")
        {
        buttonBaseO.Enabled=true;
        return;
        }
      string s=textBoxBaseO.Text;
      if(Global.IsInt32(s))
        {
        int n=Convert.ToInt32(s);
        buttonBaseO.Enabled=(0<=n);
        }
      else
        buttonBaseO.Enabled=false;
      int len=s.Length;
      if(len>0 && s[len-1]==' ')
        {
        textBoxBaseO.Text=textBoxBaseO.Text.Trim(' ');
        textBoxBaseO.SelectionStart=textBoxBaseO.Text.Length;
        if(buttonBaseO.Enabled)
          buttonBaseO_Click();
        }
      }

    private void textBoxMaxDis_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonMaxDis.Enabled)
          buttonMaxDis_Click();
      }

    /// <summary>
    /// Same checks as the base boxes, but this handler also runs while Common.running is set.
    /// </summary>
    private void textBoxMaxDis_TextChanged(object sender, System.EventArgs e)
      {
      textBoxMaxDis.Text=textBoxMaxDis.Text.TrimStart(' ');
      if(textBoxMaxDis.Text=="")
        {
        buttonMaxDis.Enabled=true;
        return;
        }
      string s=textBoxMaxDis.Text;
      if(Global.IsInt32(s))
        {
        int n=Convert.ToInt32(s);
        buttonMaxDis.Enabled=(0<=n);
        }
      else
        buttonMaxDis.Enabled=false;
      int len=s.Length;
      if(len>0 && s[len-1]==' ')
        {
        textBoxMaxDis.Text=textBoxMaxDis.Text.Trim(' ');
        textBoxMaxDis.SelectionStart=textBoxMaxDis.Text.Length;
        if(buttonMaxDis.Enabled)
          buttonMaxDis_Click();
        }
      }

    /// <summary>
    /// Besides Enter, Escape in this box closes the form, clearing configUp first so the form can
    /// be opened again.
    /// </summary>
    private void textBoxMMax_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonMMax.Enabled)
          buttonMMax_Click();
      if(e.KeyCode==Keys.Escape)
        {
        Common.configUp=false;
        this.Dispose();
        }
      }

    private void textBoxMMax_TextChanged(object sender, System.EventArgs e)
      {
      textBoxMMax_TextChanged();
      }

    /// <summary>
    /// Also called on every timer tick when not running, which sets buttonMMax's enabled state from
    /// the current text, because the timer disables that button while running.
    /// </summary>
    void textBoxMMax_TextChanged()
      {
      if(Common.running)
        return;
      textBoxMMax.Text=textBoxMMax.Text.TrimStart(' ');
      if(textBoxMMax.Text=="")
        {
        buttonMMax.Enabled=true;
        return;
        }
      string s=textBoxMMax.Text;
      if(Global.IsInt32(s))
        {
        int n=Convert.ToInt32(s);
        buttonMMax.Enabled=(0<=n);
        }
      else
        buttonMMax.Enabled=false;
      int len=s.Length;
      if(len>0 && s[len-1]==' ')
        {
        textBoxMMax.Text=textBoxMMax.Text.Trim(' ');
        textBoxMMax.SelectionStart=textBoxMMax.Text.Length;
        if(buttonMMax.Enabled)
          buttonMMax_Click();
        }
      }

    private void textBoxMuDpG_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonMuDpG.Enabled)
          buttonMuDpG_Click();
      }

    /// <summary>
    /// Same validation pattern; it also runs while Common.running is set.
    /// </summary>
    private void textBoxMuDpG_TextChanged(object sender, System.EventArgs e)
      {
      textBoxMuDpG.Text=textBoxMuDpG.Text.TrimStart(' ');
      if(textBoxMuDpG.Text=="")
        {
        buttonMuDpG.Enabled=true;
        return;
        }
      string s=textBoxMuDpG.Text;
      if(Global.IsInt32(s))
        {
        int n=Convert.ToInt32(s);
        buttonMuDpG.Enabled=(0<=n);
        }
      else
        buttonMuDpG.Enabled=false;
      int len=s.Length;
      if(len>0 && s[len-1]==' ')
        {
        textBoxMuDpG.Text=textBoxMuDpG.Text.Trim(' ');
        textBoxMuDpG.SelectionStart=textBoxMuDpG.Text.Length;
        if(buttonMuDpG.Enabled)
          buttonMuDpG_Click();
        }
      }

    private void textBoxPri_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonPri.Enabled)
          buttonPri_Click();
      }

    private void textBoxPri_TextChanged(object sender, System.EventArgs e)
      {
      textBoxPri_TextChanged();
      }

    /// <summary>
    /// Any Int32, including negatives, enables the button, since priorities below zero are valid;
    /// range handling is left to Common.SetPriority.
    /// </summary>
    void textBoxPri_TextChanged()
      {
      textBoxPri.Text=textBoxPri.Text.TrimStart(' ');
      if(textBoxPri.Text=="")
        {
        buttonPri.Enabled=true;
        return;
        }
      string s=textBoxPri.Text;
      if(Global.IsInt32(s))
        {
        int n=Convert.ToInt32(s);
        buttonPri.Enabled=true;
        }
      else
        buttonPri.Enabled=false;
      int len=s.Length;
      if(len>0 && s[len-1]==' ')
        {
        textBoxPri.Text=textBoxPri.Text.Trim(' ');
        textBoxPri.SelectionStart=textBoxPri.Text.Length;
        if(buttonPri.Enabled)
          buttonPri_Click();
        }
      }

    private void textBoxXICIn_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonXICIn.Enabled)
          buttonXICIn_Click();
      }

    /// <summary>
    /// No numeric check applies to file names. Only an empty box sets the button state (enabled); a
    /// trailing space trims the text and applies the name.
    /// </summary>
    private void textBoxXICIn_TextChanged(object sender, System.EventArgs e)
      {
      if(Common.running)
        return;
      textBoxXICIn.Text=textBoxXICIn.Text.TrimStart(' ');
      string s=textBoxXICIn.Text;
      int len=s.Length;
      if(len==0)
        {
        buttonXICIn.Enabled=true;
        return;
        }
      if(s[len-1]==' ')
        {
        textBoxXICIn.Text=textBoxXICIn.Text.Trim(' ');
        textBoxXICIn.SelectionStart=textBoxXICIn.Text.Length;
        if(buttonXICIn.Enabled)
          buttonXICIn_Click();
        }
      }

    private void textBoxXILOut_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonXILOut.Enabled)
          buttonXILOut_Click();
      }

    /// <summary>
    /// Same handling as the calculator code file box, for the output log file name.
    /// </summary>
    private void textBoxXILOut_TextChanged(object sender, System.EventArgs e)
      {
      if(Common.running)
        return;
      textBoxXILOut.Text=textBoxXILOut.Text.TrimStart(' ');
      string s=textBoxXILOut.Text;
      int len=s.Length;
      if(len==0)
        {
        buttonXILOut.Enabled=true;
        return;
        }
      if(s[len-1]==' ')
        {
        textBoxXILOut.Text=textBoxXILOut.Text.Trim(' ');
        textBoxXILOut.SelectionStart=textBoxXILOut.Text.Length;
        if(buttonXILOut.Enabled)
          buttonXILOut_Click();
        }
      }

    private void textBoxXINIn_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonXINIn.Enabled)
          buttonXINIn_Click();
      }

    /// <summary>
    /// Same handling, for the input number file name.
    /// </summary>
    private void textBoxXINIn_TextChanged(object sender, System.EventArgs e)
      {
      if(Common.running)
        return;
      textBoxXINIn.Text=textBoxXINIn.Text.TrimStart(' ');
      string s=textBoxXINIn.Text;
      int len=s.Length;
      if(len==0)
        {
        buttonXINIn.Enabled=true;
        return;
        }
      if(s[len-1]==' ')
        {
        textBoxXINIn.Text=textBoxXINIn.Text.Trim(' ');
        textBoxXINIn.SelectionStart=textBoxXINIn.Text.Length;
        if(buttonXINIn.Enabled)
          buttonXINIn_Click();
        }
      }

    private void textBoxXINOut_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
      if(e.KeyCode==Keys.Enter)
        if(buttonXINOut.Enabled)
          buttonXINOut_Click();
      }

    /// <summary>
    /// Same handling, for the output number file name.
    /// </summary>
    private void textBoxXINOut_TextChanged(object sender, System.EventArgs e)
      {
      if(Common.running)
        return;
      textBoxXINOut.Text=textBoxXINOut.Text.TrimStart(' ');
      string s=textBoxXINOut.Text;
      int len=s.Length;
      if(len==0)
        {
        buttonXINOut.Enabled=true;
        return;
        }
      if(s[len-1]==' ')
        {
        textBoxXINOut.Text=textBoxXINOut.Text.Trim(' ');
        textBoxXINOut.SelectionStart=textBoxXINOut.Text.Length;
        if(buttonXINOut.Enabled)
          buttonXINOut_Click();
        }
      }

    /// <summary>
    /// Closes this form once Global.runFormUp is false, clearing configUp first; otherwise it
    /// refreshes.
    /// </summary>
    private void timerConfig_Tick(object sender, System.EventArgs e)
      {
      if(!Global.runFormUp)
        {
        Common.configUp=false;
        this.Dispose();
        return;
        }
      timerConfig_Tick();
      }

    /// <summary>
    /// Redraws every label from shared state, then sets button states from Common.running. While
    /// running, the directory, file, digit-limit and config buttons are disabled. Afterwards they
    /// are re-enabled, except buttonMMax, whose state is decided by validating its text box.
    /// Buttons for the other numeric boxes are not touched here.
    /// </summary>
    void timerConfig_Tick()
      {
      labelSelectedFile.Text="Selected file: "+Common.selectFile;
      labelFilePath.Text="File path: "+Environment.CurrentDirectory.ToString();
      DisplayAllowFHT();
      DisplayAutoD();
      DisplayBaseI();
      DisplayBaseO();
      DisplayDiagOn();
			DisplayForceFHT();
      DisplayLog();
      DisplayLogName();
      DisplayMaxDis();
      DisplayMMax();
      DisplayPri();
      DisplayXICIn();
      DisplayXILOut();
      DisplayXINIn();
      DisplayXINOut();
      DisplayMuDpG();
      DisplayQuiet();
      DisplaySaveTop();
      if(Common.running)
        {
        buttonChangeDir.Enabled=false;
        buttonMMax.Enabled=false;
        buttonXICIn.Enabled=false;
        buttonXILOut.Enabled=false;
        buttonXINIn.Enabled=false;
        buttonXINOut.Enabled=false;
        buttonRestoreConfig.Enabled=false;
        buttonSaveConfig.Enabled=false;
        }
      else
        {
        buttonChangeDir.Enabled=true;
        buttonXICIn.Enabled=true;
        buttonXILOut.Enabled=true;
        buttonXINIn.Enabled=true;
        buttonXINOut.Enabled=true;
        buttonRestoreConfig.Enabled=true;
        buttonSaveConfig.Enabled=true;
        textBoxMMax_TextChanged();
        }
      }

    /// <summary>
    /// Covers closing from the title bar, which bypasses the exit handlers, so configUp is still
    /// cleared.
    /// </summary>
    private void ConfigForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
      Common.configUp=false;
      }

		#endregion Routines
  }
}
