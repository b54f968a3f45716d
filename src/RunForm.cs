/*
 * Windows Forms run window of the calculator, and the program's entry point. Load sets up the
 * shared state, and each Enter in the input box runs one line through Common.RunLine, with
 * Common.running and inLine set around the call. The window then refreshes the history list and
 * scrolls the output. Abort and Status only raise MultiID flags that the running line polls; these
 * clicks can be handled in mid-run because FocusBothUs calls Application.DoEvents. Closing during
 * a run is turned into an abort plus Common.tQuitReq, so the Enter handler closes the window once
 * RunLine returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MyNamespace
{
	public class RunForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static so that the static helpers below can reach it without a form instance. It is null
		/// until InitializeComponent runs, which is why ClearOutput and FocusBothUs check it.
		/// </summary>
		public static RichTextBox outBox;	// MultiID's screen while Global.runFormUp
		public System.Windows.Forms.TextBox textBoxIn;
		public System.Windows.Forms.ListBox listBoxHist;
		public System.Windows.Forms.Button buttonAbort;
		public System.Windows.Forms.Button buttonStatus;
		public System.Windows.Forms.Button buttonConfig;
		public System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Label labelIn;
		private System.Windows.Forms.Label labelHist;
		private IContainer components = null;
		/// <summary>
		/// Ranges from 0 to Common.hist.Count, where Count means a blank line past the newest
		/// entry. With 3 history lines, ShowHist sets 3; Up gives 2 and shows hist[2]; Down from 3
		/// stays at 3 and clears the box.
		/// </summary>
		private int histI;	// the history line Up/Down last recalled
		/// <summary>
		/// True only while the Enter handler is inside RunLine; RunForm_FormClosing reads it to
		/// decide whether closing has to wait.
		/// </summary>
		private bool inLine;	// a typed line is running

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main(){
			Application.Run(new RunForm());
		}

		public RunForm(){
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ){
			if ( disposing && components != null ){
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer Stuff

		private void InitializeComponent()
		{
			outBox = new System.Windows.Forms.RichTextBox();
			this.textBoxIn = new System.Windows.Forms.TextBox();
			this.listBoxHist = new System.Windows.Forms.ListBox();
			this.buttonAbort = new System.Windows.Forms.Button();
			this.buttonStatus = new System.Windows.Forms.Button();
			this.buttonConfig = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.labelIn = new System.Windows.Forms.Label();
			this.labelHist = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// outBox
			// 
			outBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			outBox.BackColor = System.Drawing.SystemColors.Window;
			outBox.Location = new System.Drawing.Point(8, 8);
			outBox.Name = "outBox";
			outBox.ReadOnly = true;
			outBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			outBox.Size = new System.Drawing.Size(864, 448);
			outBox.TabIndex = 5;
			outBox.Text = "";
			// 
			// labelIn
			// 
			this.labelIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelIn.Location = new System.Drawing.Point(8, 467);
			this.labelIn.Name = "labelIn";
			this.labelIn.Size = new System.Drawing.Size(80, 16);
			this.labelIn.TabIndex = 6;
			this.labelIn.Text = "Command:";
			// 
			// textBoxIn
			// 
			this.textBoxIn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxIn.Location = new System.Drawing.Point(88, 464);
			this.textBoxIn.Name = "textBoxIn";
			this.textBoxIn.Size = new System.Drawing.Size(784, 22);
			this.textBoxIn.TabIndex = 0;
			this.textBoxIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxIn_KeyDown);
			// 
			// labelHist
			// 
			this.labelHist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelHist.Location = new System.Drawing.Point(8, 496);
			this.labelHist.Name = "labelHist";
			this.labelHist.Size = new System.Drawing.Size(80, 16);
			this.labelHist.TabIndex = 7;
			this.labelHist.Text = "History:";
			// 
			// listBoxHist
			// 
			this.listBoxHist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxHist.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxHist.IntegralHeight = false;
			this.listBoxHist.Location = new System.Drawing.Point(88, 496);
			this.listBoxHist.Name = "listBoxHist";
			this.listBoxHist.Size = new System.Drawing.Size(672, 136);
			this.listBoxHist.TabIndex = 8;
			this.listBoxHist.DoubleClick += new System.EventHandler(this.listBoxHist_DoubleClick);
			// 
			// buttonAbort
			// 
			this.buttonAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAbort.Location = new System.Drawing.Point(776, 496);
			this.buttonAbort.Name = "buttonAbort";
			this.buttonAbort.Size = new System.Drawing.Size(96, 28);
			this.buttonAbort.TabIndex = 1;
			this.buttonAbort.Text = "Abort";
			this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
			// 
			// buttonStatus
			// 
			this.buttonStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonStatus.Location = new System.Drawing.Point(776, 532);
			this.buttonStatus.Name = "buttonStatus";
			this.buttonStatus.Size = new System.Drawing.Size(96, 28);
			this.buttonStatus.TabIndex = 2;
			this.buttonStatus.Text = "Status";
			this.buttonStatus.Click += new System.EventHandler(this.buttonStatus_Click);
			// 
			// buttonConfig
			// 
			this.buttonConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonConfig.Location = new System.Drawing.Point(776, 568);
			this.buttonConfig.Name = "buttonConfig";
			this.buttonConfig.Size = new System.Drawing.Size(96, 28);
			this.buttonConfig.TabIndex = 3;
			this.buttonConfig.Text = "Config";
			this.buttonConfig.Click += new System.EventHandler(this.buttonConfig_Click);
			// 
			// buttonExit
			// 
			this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExit.Location = new System.Drawing.Point(776, 604);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(96, 28);
			this.buttonExit.TabIndex = 4;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// RunForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 16);
			this.ClientSize = new System.Drawing.Size(880, 640);
			this.Controls.Add(this.buttonExit);
			this.Controls.Add(this.buttonConfig);
			this.Controls.Add(this.buttonStatus);
			this.Controls.Add(this.buttonAbort);
			this.Controls.Add(this.listBoxHist);
			this.Controls.Add(this.labelHist);
			this.Controls.Add(this.textBoxIn);
			this.Controls.Add(this.labelIn);
			this.Controls.Add(outBox);
			this.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "RunForm";
			this.Text = "RunForm";
			this.Load += new System.EventHandler(this.RunForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RunForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RunForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion Windows Form Designer Stuff

		#region Routines
		private void RunForm_Load(object sender, System.EventArgs e){
			// Set first, since ClearOutput, FocusBothUs and HelpForm use the window only while
			// this flag is true. Common.running is cleared after the Calc construction, so Enter
			// is accepted from then on.
			Global.runFormUp = true;
			Common.homeDir = Environment.CurrentDirectory;
			new Calc(1000000);
			Common.running = false;
			this.Text = Global.title;
			ShowHist();
			FocusBothUs();
			textBoxIn.Focus();
		}

		public static void ClearOutput(){
			// Does nothing before the output box exists or after the window has closed.
			if ( Global.runFormUp && outBox != null ){
				outBox.Clear();
				MultiID.nLs = 2;
			}
		}

		// Shows what was written so far, also in the middle of a long run.
		public static void FocusBothUs(){
			if ( !Global.runFormUp || outBox == null ){
				return;
			}
			outBox.SelectionStart = outBox.TextLength;
			outBox.ScrollToCaret();
			// Pumps pending window messages, so Abort, Status, Close and keystrokes are handled
			// during a long run. That re-entry is why the Enter handler checks Common.running.
			Application.DoEvents();
		}

		// The help window; it is not modal, so the run window stays usable.
		public static void HelpForm(){
			// Without the window, the same text goes to the ordinary output instead.
			if ( !Global.runFormUp ){
				MultiID.WriteLn(helpText);
				return;
			}
			Form hF = new Form();
			TextBox tB = new TextBox();
			tB.Multiline = true;
			tB.ReadOnly = true;
			tB.ScrollBars = ScrollBars.Both;
			tB.WordWrap = false;
			tB.Dock = DockStyle.Fill;
			// The verbatim string's line ends depend on the source file, so they are reduced to \n
			// and then turned into Environment.NewLine. A multiline TextBox shows line breaks only
			// for the full pair.
			tB.Text = helpText.Replace("\r", "").Replace("\n", Environment.NewLine);
			tB.Select(0, 0);
			hF.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			hF.ClientSize = new System.Drawing.Size(760, 600);
			hF.Controls.Add(tB);
			hF.Text = Global.title + " - Help";
			// As an owned form, the help window stays above the run window and closes with it.
			hF.Owner = outBox.FindForm();
			hF.Show();
		}

		public void textBoxIn_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e){
			if ( e.KeyCode == Keys.Enter ){
				// Marks the key as handled, so the TextBox adds no newline and gives no beep.
				e.Handled = true;
				e.SuppressKeyPress = true;
				// A line typed while another runs (the run lets events through) is ignored.
				if ( Common.running ){
					return;
				}
				string st = textBoxIn.Text;
				textBoxIn.Text = "";
				Common.running = true;
				inLine = true;
				// The finally block clears both flags even when RunLine throws. Otherwise every
				// later Enter would be ignored and the window could never close.
				try{
					Common.RunLine(st);
				} finally{
					Common.running = false;
					inLine = false;
				}
				// ShowHist also resets histI to the end, so Up next recalls the line just run.
				ShowHist();
				FocusBothUs();
				// RunForm_FormClosing sets this when a close arrives mid-run. Calling Close now
				// passes, because inLine is already false.
				if ( Common.tQuitReq ){
					Close();
				}
			} else if ( e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ){
				e.Handled = true;
				// Up stops at the oldest line, index 0. Down stops at n, the empty slot past the
				// newest line.
				int n = Common.hist.Count;
				if ( e.KeyCode == Keys.Up ){
					histI = Math.Max(0, histI - 1);
				} else{
					histI = Math.Min(n, histI + 1);
				}
				if ( histI < n ){
					textBoxIn.Text = Common.hist[histI];
				} else{
					textBoxIn.Text = "";
				}
				// Puts the caret after the recalled text so typing appends to it.
				textBoxIn.SelectionStart = textBoxIn.Text.Length;
			}
		}

		void ShowHist(){
			// BeginUpdate and EndUpdate stop the list from redrawing once for each added line.
			listBoxHist.BeginUpdate();
			listBoxHist.Items.Clear();
			foreach ( string s in Common.hist ){
				listBoxHist.Items.Add(s);
			}
			listBoxHist.EndUpdate();
			histI = Common.hist.Count;
			if ( histI > 0 ){
				// Scrolls the list so that the newest line is in view.
				listBoxHist.TopIndex = histI - 1;
			}
		}

		private void listBoxHist_DoubleClick(object sender, System.EventArgs e){
			if ( listBoxHist.SelectedIndex < 0 ){
				return;
			}
			// Later Up and Down steps start from the clicked line.
			histI = listBoxHist.SelectedIndex;
			textBoxIn.Text = (string)listBoxHist.SelectedItem;
			textBoxIn.Focus();
			textBoxIn.SelectionStart = textBoxIn.Text.Length;
		}

		// Abort and Status act only on a run, else a later run would see the flag.
		private void buttonAbort_Click(object sender, System.EventArgs e){
			if ( Common.running ){
				MultiID.muAbort = true;
			}
		}

		private void buttonStatus_Click(object sender, System.EventArgs e){
			if ( Common.running ){
				MultiID.statReq2 = true;
			}
		}

		private void buttonConfig_Click(object sender, System.EventArgs e){
			ConfigForm cF = new ConfigForm();
			cF.Config();
			// The form is shown only if it was not disposed during Config.
			if ( !cF.IsDisposed ){
				cF.Show();
			}
		}

		private void buttonExit_Click(object sender, System.EventArgs e){
			Close();
		}

		// Closing in the middle of a run aborts it; the window closes once the line has stopped.
		private void RunForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e){
			if ( inLine ){
				// Cancelling keeps the form and its controls alive while RunLine is still on the
				// stack. The abort flag makes the run stop, and tQuitReq brings the close back
				// once the line has stopped.
				e.Cancel = true;
				MultiID.muAbort = true;
				Common.tQuitReq = true;
			}
		}

		private void RunForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e){
			// From here on, ClearOutput, FocusBothUs and HelpForm no longer use the window.
			// HelpForm prints its text instead.
			Global.runFormUp = false;
			if ( MultiID.logg ){
				Common.ToggleLogg();
			}
		}
		#endregion Routines

		/// <summary>
		/// Verbatim string: a doubled quote stands for a single quote in the shown text.
		/// </summary>
		static string helpText = @"A calculator for integers of any length. Type commands in the input box
and press Enter; Up and Down recall earlier lines, and a double click on a
history line puts it back in the box. Several commands may share a line;
a blank or ';' between them does nothing.

NUMBERS AND NAMES
  Numbers are integers in the input base (BaseI): digits 0-9, then a-z for
  bases above 10; commas may stand between digits (1,000,000).
  Names start with a letter, case does not matter. X always exists.
  The 'top' is the number most commands act on and the one shown after
  each line.
  123        put 123 into the top
  y=expr     work out expr, store it in y and make y the top
  y=         make y the top, keeping its value
  Operators, loosest first: one comparison = <> != < <= > >= (1 or 0);
  + - | (or) and a--b (a times the repunit of length b); * / (quotient
  cut toward 0) % (mod) \ (gcd) & (and); ^ (power, right to left);
  !x (not), (...). A function's second argument follows a quote: Pow(2' 64)

PRIMITIVES (one character, acting on the top)
  A  auto display on/off         B  show the learn line and its count
  C  change sign                 F or !  factorial
  G  digits per group = top      H  log the screen to a file on/off
  I  read a number file          J  run a code file
  K  learn line count = top      M  max digits = top
  N  next random number          Q  quit
  R  square root                 S  square
  W  write the top to a file     X  learn line: X cmds stores and runs them
  Y  delete the top              Z  list every number
  ""name""  set the default file name
  %  set the modulus FMB = top   /  top mod FMB
  \  input and output base = top $  clear everything, run AutoExec.XIC
  >  save the configuration      <  restore the configuration
  ]  save the history            [  restore the history
  ?  this help

PROCEDURES
  AllD(n)        list every divisor of n
  AllowFHT(b)    allow FHT multiplication for long numbers (1/0)
  AutoDisplay(b) show the top after each line (1/0)
  Base(b)        input and output base; BaseI(b) input, BaseO(b) output
  BernM          largest Bernoulli index in the table to the top
  ChDir(""dir"")   change the current directory
  ClearBern      drop the Bernoulli table; ClearEuler the Euler table
  ClearHist      empty the history; ClearLog empty the log file
  Diag / Diag(b) timing and algorithm notes on (1), off (0), debug (-1)
  EchoScreen(b)  same as LogScreen(b)
  EulerM         largest Euler index in the table to the top
  ForceFHT(b)    always multiply with FHT (1/0)
  GenBern(n)     build the Bernoulli table up to n; GenEuler(n) Euler
  LogScreen(b)   copy the screen to the log file (1/0)
  LX or LT       bring back the top as it was before the last line
  Next           make the entry below the top the top
  PFA(n)         factor n, splitting with Pollard's rho
  PFB(n)         factor n by trial division
  PFE(n)         factor n, splitting with elliptic curves
  Pri / Pri(n)   show / set the priority, -2 (idle) to 2 (high)
  PTab(n)        write a table of the first n primes
  Quiet / Quiet(b) fewer messages (1/0)
  ReadN(""f"")     read a number file; WriteN(""f"") write the top to one
  Run(""f"")       run a code file
  Save           save numbers, configuration and history; Restore
  SaveTop(b)     keep the old top in LastTop (1/0)
  SetC(n)        keep at most n history lines
  SetD(n)        show at most n digits of a number
  SetMax(n)      allow numbers of at most n digits
  Time           show how long each line takes
  Write(x)       write x or ""text""; WriteLn(...) ends the line
  XICIn(""f"")     default code file; XILOut(""f"") log file;
  XINIn(""f"")     default input number file; XINOut(""f"") output one

FUNCTIONS (usable inside expressions)
  Abs(x)        absolute value      BernN(n), BernD(n)  Bernoulli B(n)
  Bino(n' k)    binomial            Euler(n)   Euler number E(n)
  Fac(n)        n!                  FacM(n)    n! mod FMB
  Fib(n)        Fibonacci           GCD(a' b), LCM(a' b)
  IsSq(n)       1 for a square      Kron(a' b) Kronecker symbol
  Mod(a' m)     a mod m             Mu(n)      Moebius function
  Phi(n)        Euler's totient     Pi(n)      primes up to n
  Pii(n)        the n-th prime      PGT(n), PLT(n) next prime above/below
  Pow(x' y)     x^y                 PowM(x' y) x^y mod FMB
  Prime(n)      1 for a prime       RN(x)      random step from seed x
  Sig(n)        sum of divisors     Sig0(n)    number of divisors
  Sq(x)         x*x                 SqFree(n)  1 when squarefree
  SqRt(x)       integer root        Tau(n)     Ramanujan's tau

FILES
  File names stand in double quotes; without an extension one is added.
  .XIC code files: lines of commands; Rem starts a comment, Echo On/Off
       shows or hides the lines, a leading @ hides that line.
  .XIN number files (ReadN, WriteN, I, W); .XIL log files (H, LogScreen).
  AutoExec.XIC runs at the start and on $; Config.XIC holds the
  configuration (> <); Save writes Restore.XIC and SaveNNNN.XIN.
  The history goes to CalcHist.txt, prime tables to CalcPTab.txt.";
	}
}
