/*
 * Runs the command interpreter of a multi-precision integer calculator. The Calc constructors size
 * and reset the static state shared with Common and MultiID, then replay AutoExec.XIC. Input text
 * is parsed by recursive descent: Expression calls SimpExpr, then Term, then Power, then Factor,
 * with AFunction for named functions; AProcedure, Assignment and the one-letter Primitive commands
 * sit beside that chain. Named values and most temporaries live in Common.nList and are passed
 * around by index. Helpers read and write number files (.XIN) and replayable config and restore
 * scripts (.XIC), and compute factorials, Fibonacci, Bernoulli, Euler, binomial and prime results.
 * Arithmetic results pass through NormN, which truncates them to fMC words.
 */
using System;
namespace MyNamespace
{
	/// <summary>
	/// Apart from the constructors every member is static; constructing a Calc is how the shared
	/// calculator state is reset.
	/// </summary>
	public class Calc
	{
		/// <summary>
		/// Receives the bool result of the MultiSI | expressions that FibSI, BernD, BernN, Euler
		/// and Bino use to load values into their targets.
		/// </summary>
		public static bool bo;
		/// <summary>
		/// fMC is the working length limit in words: NormNM truncates longer entries to it, and
		/// CheckNMax keeps it equal to MultiID.mMax. The four x... fields hold nList indexes (0 =
		/// none) of entries that CalFileNm names 'prefix: file'. Readers strip the prefix by
		/// length: 'XINIn: ' is 7 characters, hence Substring(7), and 'XINOut: ' needs 8.
		/// </summary>
		public static int fMC, xICIn, xILOut, xINIn, xINOut;
		/// <summary>
		/// nL caches Environment.NewLine for GenPrimeTable; pTabFile and pTabBak are the prime
		/// table and its backup, used relative to Common.homeDir.
		/// </summary>
		public static string nL, pTabBak, pTabFile;

		/// <summary>
		/// Converts a digit count into a word count by ceiling division, after first raising it to
		/// at least 49 digits. If MultiID.muDMax is 8, 100 digits gives 1 + 99 / 8 = 13 words. The
		/// count is capped at muNMax and stored in Common.nMax, which the parameterless constructor
		/// then copies into mMax and fMC.
		/// </summary>
		public Calc(int iMaxDigits){
			int n;
			if ( iMaxDigits < 49 ){
				iMaxDigits = 49;
			}
			n = 1 + (iMaxDigits - 1) / MultiID.muDMax;
			if ( n > MultiID.muNMax ){
				n = MultiID.muNMax;
			}
			Common.nMax = n;
			new Calc();
		}

		/// <summary>
		/// Resets all calculator state; Primitive '$' calls it again to restart. quiet stays true
		/// during setup, so initialization prints nothing.
		/// </summary>
		public Calc(){
			Common.quiet = true;

			new MultiID();

			// Digits per word and the largest word count must be set before mMax, maxDis and
			// CheckNMax use them below.
			MultiID.muDMax = 8;
			MultiID.muNMax = 33554600 / MultiID.muDMax;  //number of words max

			Common.delim = ";<=>+-!|*/&:()^@%\\'\"";
			MultiID.mMax = Common.nMax;	// Maximum number of words at start
			fMC = Common.nMax;

			MultiID.muDpG = 5;
			// Display limit of 200 digits, or less when the maximum number is shorter, e.g. 5
			// words of 8 digits gives 40.
			MultiID.maxDis = Math.Min(200, MultiID.mMax * MultiID.muDMax);
			CheckNMax();

			Common.mList = 1000;
			// One slot more than mList, so indexes 1..mList are used directly; 0 is the 'not
			// found' answer of LFind, as RRanN tests.
			Common.nList = new MultiN[Common.mList + 1];
			Common.InitN(1, "", 0);
			Common.InitN(1, "X", 1);

			// The list now holds one entry, index 1, which is also the top; CalDel never deletes
			// index 1.
			Common.cList = 1;
			Common.iTop = 1;
			Common.lastTop = 0;
			Common.comI = 0;
			xICIn = 0;
			xILOut = 0;
			xINIn = 0;
			xINOut = 0;
			Common.lrnL = 0;

			MultiID.debug = false;
			MultiID.diagOn = false;
			MultiID.timeIt = false;
			Common.autoD = true;
			Common.echoB = true;
			Common.exX = 0;
			Common.prSt = "";
			Common.oldField = "";
			Common.noChange = false;
			Common.saveTop = true;
			MultiID.softAbort = false;
			MultiID.baseI = 10;
			MultiID.baseO = 10;
			pTabFile = Global.pName + "PTab.txt";
			pTabBak = Global.pName + "PTab.Bak";

			MultiID.allowFHT = true;
			MultiID.forceFHT = false;

			/* allocate space, constants, functions, and intialize   */
			nL = Environment.NewLine;

			new Common();
			new FHTMult();
			new XIMult();
			new NPrimes();
			new PrimeFA();

			// running is raised and quiet dropped only after every subsystem object exists, so
			// AutoExec.XIC can use them and its messages show; quiet is set again afterwards.
			Common.running = true;
			Common.quiet = false;

			CalReadCode("AutoExec.XIC");
			Common.quiet = true;
		}

  /*******************************************************************************************/

		public static void CalSave(){
			// Writes Restore.XIC in Common.homeDir plus one Save####.XIN per list entry, then
			// returns to the previous directory. The first loop lists ReadN lines in ascending
			// file order. The second walks entries from cList down while j counts back, so with
			// cList = 3, entry 3 goes to Save0002 and entry 1 to Save0000, and replaying the
			// script re-reads entries 1..3 in order.
			System.IO.StreamWriter outF;
			int i;
			string st;
			int j;
			string str;

			string presentDir = @System.IO.Directory.GetCurrentDirectory();
			System.IO.Directory.SetCurrentDirectory(Common.homeDir);

			if (Common.ChkWrite(out outF, "Restore.XIC", "") ){
				MultiID.WriteLn(null, outF, "@Echo Off");
				MultiID.WriteLn(null, outF, "Rem  Start of file Restore.XIC");
				i = Common.cList;
				// Starting at 10000 and taking Substring(1,4) of its text gives zero-padded
				// numbers: 10000 becomes 0000, 10001 becomes 0001.
				j = 10000;
				while (i != 0){
					st = j + "";	// convert to string
					st = "Save" + st.Substring(1,4) + ".XIN";
					MultiID.WriteLn(null, outF, "ReadN(\"" + st + "\")");
					i = i - 1;
					j = j + 1;
				}
				// An assignment with nothing after '=', which Assignment accepts by only selecting
				// the variable, so replaying this line picks the saved top entry again.
				MultiID.WriteLn(null, outF, Common.nList[Common.iTop].Nm + "=");
				MultiID.WriteLn(null, outF, "Rem  End of file Restore.XIC");
				if (Common.echoB){
					str = "On";
				} else{
					str = "Off";
				}
				MultiID.WriteLn(null, outF, "Echo " + str);
				outF.Close();
				if (!Common.quiet){
					MultiID.WriteLn("File Restore.XIC closed");
				}
				// j now stands one past the last number written above, so decrementing before use
				// pairs entry i with file number i - 1.
				i = Common.cList;
				while (i != 0){
					j = j - 1;
					st = j + "";	// convert to string
					st = ("Save" + st.Substring(1,4) + ".XIN");
					CalWriteN(st, i);
					i = i - 1;
				}
			}
			System.IO.Directory.SetCurrentDirectory(presentDir);
		}

		/// <summary>
		/// Carries out the commands that AProcedure defers through resSav: 1 restores, 2 saves, 3
		/// runs fName as code; any other value does nothing.
		/// </summary>
		public static void ChkResSav(int resSav, string fName){
			bool wasSave;
			if ( resSav == 1 ){
			  // Config is read first because its ChDir line changes the current directory; the
			  // directory captured below is the one it leaves, and it is restored after
			  // Restore.XIC runs.
			  CalReadConfig();
			  Common.RestoreHist();
			  // saveTop is held off while the restore script replays and put back afterwards,
			  // whatever its value was.
			  wasSave = Common.saveTop;
			  Common.saveTop = false;
			  // Restore.XIC and its Save files were written in homeDir by CalSave.
			  string presentDir = System.IO.Directory.GetCurrentDirectory();
			  System.IO.Directory.SetCurrentDirectory(Common.homeDir);
			  CalReadCode("Restore.XIC");
			  System.IO.Directory.SetCurrentDirectory(presentDir);
			  Common.saveTop = wasSave;
			} else if ( resSav == 2 ){
			  // Saving writes config and history before the numbers, the same order in which
			  // restore reads them.
			  CalWriteConfig();
			  Common.SaveHist();
			  CalSave();
			} else if ( resSav == 3 ){
			  CalReadCode(fName);
			} /*endif*/
		}

		/// <summary>
		/// Returns MultiID.CompSI on the two entries. By the sign rule noted in Expression this is
		/// positive when the zI entry is larger, so CompN(nQ, iD) &gt; 0 in PrimeFAB means the
		/// divisor exceeds the quotient.
		/// </summary>
		public static int CompN(int xI, int zI){
			return MultiID.CompSI(Common.nList[xI], Common.nList[zI]);
		}

		/// <summary>
		/// Zeroes the entry, then lets NormN shrink its storage to the new length.
		/// </summary>
		public static void ClearN(int nI){
			MultiID.ClearSI(Common.nList[nI]);
			NormN(nI);
		}

		/// <summary>
		/// Copies a MultiSI that is not in the list into entry zI.
		/// </summary>
		public static void SetToN(MultiSI x, int zI){
			SetToNM(x, Common.nList[zI]);
		}

		public static void SetToII(int xI, int zI){
			SetToNM(Common.nList[xI], Common.nList[zI]);
		}

		/// <summary>
		/// Copies x into z. When the capacities differ, z's word array is first replaced by a fresh
		/// one of x.M + 1 entries; the old contents can be dropped because SetToSI overwrites them.
		/// Afterwards z.M equals x.M.
		/// </summary>
		public static void SetToNM(MultiSI x, MultiSI z){
			int mOld;
			/* This procedure ignores differences in size */
			mOld = x.M;
			if ( mOld != z.M ){
				/* No real benefit to preserve contents */
				z.V = new int[mOld+1];
				z.M = mOld;
			}
			MultiID.SetToSI(x, z);
		}

		/// <summary>
		/// Gives entry zI room for max(xI's M, min) words, keeping existing words, and clamps its
		/// used length N if the array shrank below it. Returns at once when the capacity already
		/// matches. DivN and SqRtN call it with min 4 to size the remainder entry.
		/// </summary>
		public static void ReSizeN(int min, int xI, int zI){
			int newM, zOld;
			newM = Common.nList[xI].M;
			if ( newM < min ){
				newM = min;
			}
			zOld = Common.nList[zI].M;
			if ( newM == zOld ){
				return;
			}
			Common.ReDimPreserve(ref Common.nList[zI].V, newM + 1);
			Common.nList[zI].M = newM;
			if ( Common.nList[zI].N > newM ){
				Common.nList[zI].N = newM;
			}
		}

		/// <summary>
		/// Warns before NormNM drops the high-order words of an entry longer than fMC.
		/// </summary>
		public static void NormN(int nI){
			int nOld;

			nOld = Common.nList[nI].N;
			if ( nOld > fMC ){
				MultiID.WriteDLn("Most significant digits discarded in " + Common.nList[nI].Nm);
			}
			NormNM(Common.nList[nI]);
		}

		/// <summary>
		/// Truncates x to at most fMC used words, renormalizing after a cut, then resizes the word
		/// array so that M equals N. Example: M = 10, N = 3, fMC = 13 keeps N at 3 and shrinks V to
		/// 4 entries with M = 3. Entries passed through here carry no spare capacity afterwards.
		/// </summary>
		public static void NormNM(MultiSI x){
			int nOld, n;
			n = x.M;
			nOld = x.N;
			if ( nOld > fMC ){
				nOld = fMC;
				x.N = nOld;
				MultiID.NormSI(x);
			}
			if ( n == nOld ){
				return;
			}
			Common.ReDimPreserve(ref x.V, nOld + 1);
			x.M = nOld;
		}

 
		/// <summary>
		/// Parses st in baseI into entry zI. The scratch size is estimated from the text length: 40
		/// decimal characters with 8-digit words give 5 + 40 * 1 / 8 = 10 words, capped at nMax.
		/// Before the copy, the entry gets an array sized exactly to the parsed length. i is passed
		/// straight through from ValueSI.
		/// </summary>
		public static void ValueN(string st, out int i, int zI){
			int n;
			n = (int)(5 + st.Length * Math.Log10(MultiID.baseI) / MultiID.muDMax);
			if ( n > Common.nMax ){
				n = Common.nMax;
			}
			MultiSI iTemp = new MultiSI(n);
			MultiID.ValueSI(st, out i, iTemp);
			n = iTemp.N;
			Common.nList[zI].V = new int[n+1];
			Common.nList[zI].M = n;
			MultiID.SetToSI(iTemp, Common.nList[zI]);
			MultiID.DoneSI(iTemp);
		}

		/// <summary>
		/// Prints 'name =' and then the value; the file target and the rich text box get different
		/// separators between name and digits.
		/// </summary>
		public static void WriteNV(System.Windows.Forms.RichTextBox outB, System.IO.StreamWriter outF, MultiN x, ref int tot, int width){
			MultiID.WriteT(outB, outF, x.Nm + " =", ref tot, width);
			if ( outB == null ){
				MultiID.WriteTLn2(outB, outF, "", ref tot, width);
			} else{
				MultiID.WriteT(outB, outF, " ", ref tot, width);
			}
			MultiID.WriteSI(outB, outF, x, ref tot, width, true);
		}

		/// <summary>
		/// Keeps the limits consistent: mMax is raised to at least 1 + 34 / muDMax words (5 with
		/// 8-digit words) and lowered to nMax, and fMC follows it. ListSetM cuts down existing
		/// entries only when the limit shrank.
		/// </summary>
		public static void CheckNMax(){
		int maxNOld, mMaxI;
		maxNOld = fMC;
		mMaxI = 1 + 34 / MultiID.muDMax;
		if ( MultiID.mMax < mMaxI)
			MultiID.mMax = mMaxI;
		if ( MultiID.mMax > Common.nMax)
			MultiID.mMax = Common.nMax;
		fMC = MultiID.mMax;
		if ( fMC < maxNOld ){
			ListSetM();
		} /*endif*/
		}

		/// <summary>
		/// Sets the working length from a digit count held in entry nI, computing 1 + (f - 1) /
		/// muDMax in floating point and truncating: 100 digits gives 13.375, so 13 words. CheckNMax
		/// then clamps the value, and ListSetM runs whether or not the limit shrank.
		/// </summary>
		public static void CalSMan(int nI){
			double f;
			MultiID.GetDbInSI(out f, 0, 2147483647, Common.nList[nI]);
			f = 1 + (f - 1) / MultiID.muDMax;
			fMC = (int)f;
			MultiID.mMax = fMC;
			CheckNMax();
			ListSetM();
		}

		/// <summary>
		/// Truncates each entry 1..cList whose used length exceeds fMC; shorter entries are left
		/// alone.
		/// </summary>
		public static void ListSetM(){
			int i;
			for (i = 1; i <= Common.cList; i++){
				if (Common.nList[i].N > fMC){
					NormN(i);
				}
			}
		}

		/// <summary>
		/// Turns a file name into a command by its last four characters, compared in upper case:
		/// 'a.xic' becomes Run("a.xic") and 'b.XIN' becomes ReadN("b.XIN"). A name of four
		/// characters or fewer, or with another extension, gives false and an empty st.
		/// </summary>
		public static bool GetFName(ref string st){
			bool ok = false;
			int lS;
			string uSt;
			lS = st.Length;
			if (lS > 4){
				uSt = st.Substring(lS - 4, 4);  // 4 letter extension
				uSt = uSt.ToUpper();
				if ( uSt == ".XIC"){
					st = "Run(\"" + st + "\")";
					ok = true;
				} else if ( uSt == ".XIN" ){
					st = "ReadN(\"" + st + "\")";
					ok = true;
				}
			}
			if (!ok){
				st = "";
			}
			return ok;
		}
  /*******************************************************************************************/

		public static void TestExpanded(){
		}
	
		/// <summary>
		/// Needs a non-empty st because st[0] is read directly; Factor checks for empty input
		/// before calling it. Only a leading decimal digit qualifies, and EnterN does the parsing.
		/// </summary>
		public static bool UnsignedConst(ref string st, int nI){
			char c = st[0];
			if ((c >= '0') & (c <= '9') ){
				Common.EnterN(ref st, nI);
				return true;
			} else{
				return false;
			} /*endif*/
		}

		/// <summary>
		/// Like UnsignedConst, but allows one leading sign and requires the first digit not to
		/// exceed the first character of MaxDig(baseI), so '8' and '9' are refused in base 8. Only
		/// characters 0-9 pass, so a letter never starts a constant here, even in bases above ten.
		/// </summary>
		public static bool Constant(ref string st, int nI){
			char c;
			int p = 0;
			string maxD1 = MultiID.MaxDig(MultiID.baseI);
			if ( st != "" ){
				if ( st[0] == '+' || st[0] == '-' ){
					p = p + 1;
				}
			}
			if ( p >= st.Length ){ return false; }
			c = st[p];
			if ( (c >= '0') & (c <= '9') & (c <= maxD1[0])){
				Common.EnterN(ref st, nI);
				return true;
			} else{
				return false;
			}
		}

		/// <summary>
		/// Parses NAME(arg) or NAME(arg' arg2), where an apostrophe separates the two arguments,
		/// and evaluates the function into entry nI. Once a name directly followed by '(' is found
		/// it returns true, even when it then reports an error. zet records the outcome (0 error, 1
		/// one argument, 2 two) and drives the second-argument warnings at the end.
		/// </summary>
		public static bool AFunction(ref string st, int nI){
			int x, y, lrnLoc;
			int zet = 1;

			string name = Common.GetField(ref st);
			int j = name.Length;
			if ( j == 0 || j == st.Length || st[j] != '('){
				return false;
			}
			Common.DelNPBls(ref st, 1 + j);

			// x receives the first argument and is reused as working space by POW and POWM. y
			// stays zero unless a second argument parses, which is what two-argument functions see
			// when it is left out.
			Common.InitNAdd(fMC, "AFunction-t1", out x);
			Common.InitNAdd(fMC, "AFunction-t2", out y);
			if ( !Expression(ref st, x) ){
				Common.ReportSin("Error in function's argument: " + name + "(|", ref st);
				zet = 0;
			} else{
				if (st != "" && st[0] == '\'' ){
					Common.DelNPBls(ref st, 1);
					zet = 2;
					if ( !Expression(ref st, y) ){
						Common.ReportSin("Error in function's 2nd argument: " + name + "(...' |", ref st);
						// A bad second argument is reported and treated as absent: zet falls back
						// to 1 and y reads as zero.
						ClearN(y);
						zet = 1;
					}
				}

				// The first argument moves into nI and x is cleared, so each branch below works in
				// place on nI.
				SetToII(x, nI);
				ClearN(x);
				if ( st != "" && st[0] == ')'){
					Common.DelNPBls(ref st, 1);
				}

				if ( name == "ABS"){
					Common.nList[nI].S = false;

				} else if ( name == "BERND" ){
					BernD(Common.nList[nI], Common.nList[nI]);

				} else if ( name == "BERNN" ){
					BernN(Common.nList[nI], Common.nList[nI]);
	
				} else if ( name == "BINO" ){
					Bino(Common.nList[nI], Common.nList[y], Common.nList[nI]);
					NormN(nI);
	
				} else if ( name == "EULER" ){
					Euler(Common.nList[nI], Common.nList[nI]);
	
				} else if ( name == "FAC" ){
					FacN(nI, nI);

				} else if ( name == "FACM" ){
					// When nI is the FMB entry itself the function is refused and nI is cleared;
					// otherwise FacMBN loads FMB into MultiID.fMB first.
					Common.LFindAdd("FMB", out lrnLoc);
					if ( lrnLoc == nI ){
						MultiID.WriteTDLn("Cannot set Top to PowM(x' y), FMB cleared");
						ClearN(nI);
					} else{
						FacMBN(nI, nI);
					}
				} else if ( name == "FIB" ){
					FibN(nI, nI);

				} else if ( name == "GCD" ){
					MultiID.GCDSI(Common.nList[nI], Common.nList[y], Common.nList[nI]);
					NormN(nI);

				} else if ( name == "ISSQ" ){
					PrimeFA.IsSq(nI);

				} else if ( name == "KRON" ){
					PrimeFA.KronSI(Common.nList[nI], Common.nList[y], Common.nList[nI]);
					NormN(nI);

				} else if ( name == "LCM" ){
					MultiID.LCMSI(Common.nList[nI], Common.nList[y], Common.nList[nI]);
					NormN(nI);

				} else if ( name == "MOD" ){
					MultiID.RModSI(Common.nList[y], Common.nList[nI]);
					NormN(nI);

				} else if ( name == "MU" ){
  					PrimeFA.MoebiusMu(nI);

				} else if ( name == "PI" ){
	  				PrimePi(nI);

				} else if ( name == "PII" ){
					PrimePiI(nI);

				} else if ( name == "PGT" ){
					PrimeFA.findUp = true;
	  				PrimeFA.PrimeSearch(nI);

				} else if ( name == "PHI" ){
	  				PrimeFA.PrimePhi(nI);

				} else if ( name == "PLT" ){
					PrimeFA.findUp = false;
	  				PrimeFA.PrimeSearch(nI);

				} else if ( name == "POW" ){
					// POW clears MultiID.fMB before PowMBSI, as FacN does for a plain factorial,
					// while POWM below loads it from FMB through SetFMB. x is resized to fMC words
					// to hold the result before it is copied to nI.
					MultiID.ClearSI(MultiID.fMB);
					MultiID.ReSizeSI(fMC, Common.nList[x]);
					MultiID.PowMBSI(Common.nList[nI], Common.nList[y], Common.nList[x]);
					SetToII(x, nI);
					NormN(nI);

				} else if ( name == "POWM" ){
					Common.LFindAdd("FMB", out lrnLoc);
					if ( lrnLoc == nI ){
						MultiID.WriteTDLn("Cannot set Top to PowM(x' y), FMB cleared");
						ClearN(nI);
					} else{
						SetFMB();
						MultiID.ReSizeSI(fMC, Common.nList[x]);
						MultiID.PowMBSI(Common.nList[nI], Common.nList[y], Common.nList[x]);
						SetToII(x, nI);
						NormN(nI);
					}
				} else if ( name == "PRIME" ){
					PrimeFA.Prime(nI);
	
				} else if ( name == "RN" ){
					RRanN(nI);

				} else if ( name == "SIG" ){
					PrimeFA.PrimeSig(nI);

				} else if ( name == "SIG0" ){
					PrimeFA.PrimeSig0(nI);

				} else if ( name == "SQ" ){
					MulN(nI, nI, nI);

				} else if ( name == "SQFREE" ){
					PrimeFA.SqFree(nI);

				} else if ( name == "SQRT" ){
					SqRtN(nI, nI);

				} else if ( name == "TAU" ){
					PrimeFA.PrimeTau(nI);

				} else{
					Common.ReportSin("Unknown function: |" + name + "(", ref st);
					zet = 0;
				}
			}

			// y goes before x: CalDel's index adjustments show that deleting an entry shifts those
			// above it down, so removing x first would move y.
			Common.LDelete(y);
			Common.LDelete(x);

			//`give warning in cases where a zero second argument
			if ( name == "BINO" || name == "GCD" || name == "KRON" || name == "LCM" ||
				name == "MOD" || name == "POW" || name == "POWM" ){
				if ( zet == 1){
					MultiID.WriteDLn(name + ": Second argument assumed = 0");
				}
			} else if ( zet == 2){
				MultiID.WriteDLn(name + ": Second argument ignored");
			}
			return true;
		}

		/// <summary>
		/// Tries the alternatives in a fixed order: unsigned constant, function call, variable,
		/// parenthesized expression, then '!' logical not. Because AFunction runs before Variable,
		/// a name followed by '(' is read as a call. Returns false only when nothing matches; parse
		/// errors are reported and still return true.
		/// </summary>
		public static bool Factor(ref string st, int nI){
			if ( st == "" ){ return false; }
			if ( UnsignedConst(ref st, nI)  ){ return true; }
			if ( AFunction(ref st, nI)  ){ return true; }
			int nIV;
			/* A Variaable */
			if ( Common.Variable(ref st, out nIV) ){
				SetToII(nIV, nI);
				return true;
			}
			// A missing closing ')' is accepted; only a failed inner expression is reported.
			if (st != "" && st[0] == '(' ){
				Common.DelNPBls(ref st, 1);
				if ( Expression(ref st, nI)){
					if ( st != "" && st[0] == ')' ){
						Common.DelNPBls(ref st, 1);
					}
				} else{
					Common.ReportSin("Expression expected: (|", ref st);
				}
				return true;
			}
			// Logical not of the next factor: 1 when it is zero, otherwise 0. ZTestN is taken
			// before ClearN wipes the value, and the 1 goes straight into the lowest word.
			if (st != "" && st[0] == '!' ){
				Common.DelNPBls(ref st, 1);
				bool pri;
				if ( Factor(ref st, nI) ){
					pri = Common.ZTestN(nI);
					ClearN(nI);
					if ( pri ){
						Common.nList[nI].V[0] = 1;
					}
				} else{
					Common.ReportSin("Factor expected: !|", ref st);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles ^ right-associatively by calling itself for the exponent, so 2^3^2 is 2^(3^2) =
		/// 512. A sign right after ^ applies to the whole recursive exponent: 2^-3^2 uses -(3^2) =
		/// -9. The power is built in a separate entry x2 while nI supplies the base, and
		/// MultiID.fMB is cleared first, as POW does.
		/// </summary>
		public static bool Power(ref string st, int nI){
			if ( !Factor(ref st, nI) ){ 
				return false;
			}
			int nI2;
			string s, op;
			while ( true ){
				if (st == "" ){ return true; }
				op = st.Substring(0, 1);
				if (op != "^"){
					return true;
				}
				Common.DelNPBls(ref st, 1);
				if (st == "" ){ return true; }
				s = st.Substring(0, 1);
				if ( s == "+" || s == "-" ){
					Common.DelNPBls(ref st, 1);
					if ( st == "" ){ return true; }
				} else{
					s = "";
				}
				Common.InitNAdd(fMC, "Power-t1", out nI2);
				if ( Power(ref st, nI2) ){
					if (s == "-" ){
						Common.ChSN(nI2);
					}
					int x2;
					Common.InitNAdd(fMC, "Power-t2", out x2);
					if ( op == "^"){
						MultiID.ClearSI(MultiID.fMB);
						MultiID.PowMBSI(Common.nList[nI], Common.nList[nI2], Common.nList[x2]);
					} /*endif*/
					SetToII(x2, nI);
					// x2 is deleted before nI2, newest first, the reverse of the order in which
					// the scratch entries were added.
					Common.LDelete(x2);
					NormN(nI);
				} else{
					Common.ReportSin("Exponent expected:^" + s + "|", ref st);
				}
				Common.LDelete(nI2);
			}
	 
		}

		/// <summary>
		/// Left-associative loop over *, /, % (ModSI), \ (GCDSI) and &amp; (logical and). Each
		/// right operand goes to scratch x1 and the result to x2, which starts at zero. For &amp;,
		/// x2 becomes 1 only when both sides are nonzero, so 3&amp;0 gives 0 and 3&amp;4 gives 1.
		/// Division leaves its remainder in the Re entry through DivN.
		/// </summary>
		public static bool Term(ref string st, int nI){
			int x1, x2;
			if ( !Power(ref st, nI) ){ 
				return false;
			}
			char op;
			while ( true ){
				if (st == ""){ return true; }
				op = st[0];
				if ( op != '*' && op != '/' && op != '&' && op != '%' && op != '\\' ){
				return true; }
				Common.DelNPBls(ref st, 1);
				Common.InitNAdd(fMC, "Term-t1", out x1);
				if ( !Power(ref st, x1) ){
					Common.ReportSin("Factor expected: " + op + "|", ref st);
				} else{
					Common.InitNAdd(fMC, "Term-t2", out x2);
					if ( op == '*' ){
						MulN(nI, x1, x2);
					} else if ( op == '/' ){
						DivN(nI, x1, x2);
					} else if ( op == '%' ){
						MultiID.ModSI(Common.nList[nI], Common.nList[x1], Common.nList[x2]);
					} else if ( op == '\\' ){
						MultiID.GCDSI(Common.nList[nI], Common.nList[x1], Common.nList[x2]);
					} else if ( op == '&' && !Common.ZTestN(nI) && !Common.ZTestN(x1) ){
						Common.nList[x2].V[0] = 1;
					} /*endif*/
					SetToII(x2, nI);
					Common.LDelete(x2);
					NormN(nI);
				}
				Common.LDelete(x1);
			}
  
		}

		/// <summary>
		/// A leading + or - applies only to the first term, after Term has applied any powers, so
		/// -2^2 gives -(4). The loop then handles +, -, | (logical or) and -- (multiply by the
		/// repunit of the right term). '--' is tested as a pair before '-', so 3--2 means 3 * 11 =
		/// 33 when baseO is ten.
		/// </summary>
		public static bool SimpExpr(ref string st, int nI){
			char uPlus = ' ';
			string op;
			int nI2;
			if ( st != "" ){ uPlus = st[0]; }
			if ( uPlus == '+' || uPlus == '-' ){
				Common.DelNPBls(ref st, 1);
			} else{
				uPlus = ' ';
			}
			if (!Term(ref st, nI)){
				// Without a sign, finding no term means this is not an expression. With a sign,
				// the sign has already been consumed, so an error is reported and true returned.
				if (uPlus == ' '){
					return false;
				}
				Common.ReportSin("Term expected: " + uPlus + "|", ref st );
				return true;
			}
			if ( uPlus == '-' ){
				Common.ChSN(nI);
			}
			while ( true ){
				if (st == ""){ return true; }
				bool pri;
				op = st.Substring(0, 1);
				string d2 = "";
				if ( st.Length > 1 ){ d2 = st.Substring(0,2); }
				if ( op != "+" && op != "-" && op != "|" && d2 != "--" ){
					return true;
				}
			
				if ( d2 == "--" ){
					Common.DelNPBls(ref st, 2);
					op = d2;
				} else{
					Common.DelNPBls(ref st, 1);
				}
				Common.InitNAdd(fMC, "SimpExpr-tI", out nI2);
				if ( !Term(ref st, nI2) ){
					Common.ReportSin("Term expected: " + op + "|", ref st);
				} else if ( op == "+" ){
					RAddN(nI2, nI);
				} else if ( op == "-" ){
					RSubN(nI2, nI);
				} else if ( op == "|" ){
					pri = !Common.ZTestN(nI) || !Common.ZTestN(nI2);
					ClearN(nI);
					if ( pri ){
						Common.nList[nI].V[0] = 1;
					}
				} else if ( op == "--" ){
					// RepUnitN turns the right term b into (baseO^b - 1) / (baseO - 1) in place,
					// and that value then multiplies the running result.
					RepUnitN(nI2);
					RMulN(nI2, nI);
				} /*endif OP*/
				Common.LDelete(nI2);
			}
  
		}

		/// <summary>
		/// Replaces entry zI, read as a count n, by the n-digit repunit in output base baseO,
		/// (baseO^n - 1) / (baseO - 1): n = 3 in base ten gives 999 / 9 = 111. Counts below 1 give
		/// 0. The power scratch is sized 2 + n * log10(baseO) / muDMax words to hold baseO^n, and
		/// fMB is cleared first as for a plain power.
		/// </summary>
		public static void RepUnitN(int zI){
			double f;
			MultiID.GetDbSI(out f, Common.nList[zI]);
			if ( f < 1 ){
				ClearN(zI);
				return;
			}
			MultiSI jSI = new MultiSI(1);
			MultiID.SetTo1SI(MultiID.baseO, jSI);
			MultiSI jSI2= new MultiSI(2 + (int)(f * Math.Log10(MultiID.baseO) / MultiID.muDMax));
			MultiID.ClearSI(MultiID.fMB);
			MultiID.PowMBSI(jSI, Common.nList[zI], jSI2);
			MultiID.RAdd1SI(-1, jSI2);
			MultiID.RDiv1SI(MultiID.baseO - 1, jSI2);
			MultiID.SetToSI(jSI2, Common.nList[zI]);
			MultiID.DoneSI(jSI2);
			MultiID.DoneSI(jSI);
			NormN(zI);
		}

		/// <summary>
		/// Advances a pseudo-random state in place: zI becomes RNA * zI + RNC, cut to nRan words
		/// with the sign forced positive. RNA and RNC are created on first use and parsed with
		/// baseI temporarily set to 10. fMC is narrowed to 2 * nRan words during the multiply and
		/// add, so their results are truncated to that length, and put back before the final NormN.
		/// </summary>
		public static void RRanN(int zI){
			int i, iTX, iTY, maxN;
			int nRan = 34 / MultiID.muDMax + 1;
			int iBaseSave = MultiID.baseI;
			MultiID.baseI = 10;
			Common.LFind("RNA", out iTX);
			if ( iTX == 0){
				Common.InitNAdd(nRan, "RNA", out iTX);
				ValueN("1843624,8305725,0753463,7429192,0765341", out i, iTX);
			} /*endif */
			Common.LFind("RNC", out iTY);
			if ( iTY == 0){
				Common.InitNAdd(nRan, "RNC", out iTY);
				ValueN("8634647,9732047,9456723,8254463,9625443", out i, iTY);
			} /*endif */
			MultiID.baseI = iBaseSave;
			maxN = fMC;
			fMC = 2 * nRan;
			MultiID.mMax = fMC;
			MulN(iTX, zI, zI);
			RAddN(iTY, zI);
			// Trims the top kept word to three digits. With 8-digit words nRan is 5, and word 4
			// keeps 3 digits for 4 * 8 + 3 = 35; with 4-digit words nRan is 9, and word 8 gives 8
			// * 4 + 3 = 35.
			if ( MultiID.muDMax == 8 && Common.nList[zI].N > 4 ){
				Common.nList[zI].V[4] = Common.nList[zI].V[4] % 1000;
			} else if ( MultiID.muDMax == 4 && Common.nList[zI].N > 8 ){
				Common.nList[zI].V[8] = Common.nList[zI].V[8] % 1000;
			}
			Common.nList[zI].N = nRan;
			Common.nList[zI].S = false;
			MultiID.NormSI(Common.nList[zI]);
			fMC = maxN;
			MultiID.mMax = fMC;
			NormN(zI);
		}

		/// <summary>
		/// Steps the persistent RN entry, created on first use, and copies the new value into zI;
		/// RN stays as the seed for the next call.
		/// </summary>
		public static void RanN( int zI){
			int x;
			Common.LFindAdd("RN",out x);
			RRanN(x);
			SetToII(x, zI);
		}

		/// <summary>
		/// Allows one optional comparison after a simple expression: &lt;, =, &gt;, &lt;=, &gt;=,
		/// &lt;&gt; or !=, leaving 1 or 0 in nI. Comparisons do not chain; anything after the right
		/// side is left for the caller. A lone '!' is not an operator here and stays in st.
		/// </summary>
		public static bool Expression(ref string st, int nI){
			if ( !SimpExpr(ref st, nI) ){
				return false;
			}
			if ( st == ""){ return true;
			}
			string s1 = st.Substring(0,1);
			string d2 = "";
			if ( st.Length > 1 ){ d2 = st.Substring(0, 2); }
			if ( s1 != "<" && s1 != "!" && s1 != "=" && s1 != ">" ){
				return true;
			}
			if ( d2 == "<=" || d2 == "<>" || d2 == "!=" || d2 == ">=" ){
				Common.DelNPBls(ref st, 2);
			} else if ( s1 == "!" ){
				return true;
			} else{
				Common.DelNPBls(ref st, 1);
			}
			int nI2;
			Common.InitNAdd( fMC, "Expression-tI", out nI2);
			if ( !SimpExpr(ref st, nI2)){
				Common.ReportSin("Simple Expression expected: " + d2 + "|", ref st);
			} else {
				bool pri;
				// cp is the sign of the left side minus the right, so "a<b" tests cp < 0: a < b.
				int cp = MultiID.CompSI(Common.nList[nI2], Common.nList[nI]);
				// For 3 <= 5 the right side 5 is in nI2, cp is negative, and pri becomes true.
				if ( d2 == "<=" ){
					pri = cp <= 0;
				} else if ( d2 == "<>" || d2 == "!=" ){
					pri = !(cp == 0);
				} else if ( d2 == ">=" ){
					pri = cp >= 0;
				} else if ( s1 == "<" ){
					pri = cp < 0;
				} else if ( s1 == "=" ){
					pri = cp == 0;
				} else if ( s1 == ">" ){
					pri = cp > 0;
				} else{
					pri = false;
				}
				ClearN(nI);
				if ( pri ){
					Common.nList[nI].V[0] = 1;
				}
			}
			Common.LDelete(nI2);
			return true;
		}
 
		/// <summary>
		/// Collects digits of baseI, starting with the rest st of the current line and continuing
		/// line by line, skipping commas and spaces, until another character, end of file or an
		/// abort. ValueN then parses the collected text into zI. Characters between '9' and 'A' are
		/// refused even when they are within the largest digit. An exception is reported and clears
		/// oK.
		/// </summary>
		public static void ReadFNmB(System.IO.StreamReader inF, out bool oK, int zI,
	                            ref string fName, string st){
			string xSt, uSt, bStr2;
			int i;
			char c;
			bool ended = false;
			xSt = "";
			bStr2 = MultiID.MaxDig(MultiID.baseI);

			oK = true;
			try{
				do {
					if ( st == ""){
						st = inF.ReadLine();
					}
					if ( st == null){
						break;
					}
					for (i = 1; i <= st.Length; i++ ){
						uSt = st.Substring(i-1, 1);
						c = uSt[0];
						if (c >= '0' && c <= bStr2[0]){
							if (c <= '9' || c >= 'A'){
								xSt += c;
								continue;
							}
						}
						if ( c != ',' && c != ' '){
							ended = true;
							break;
						}
					}

					// A line read to its end is cleared so that the next pass reads a new one.
					if ( !ended){
						st = "";
					}
					MultiID.MuInterrupt();
				} while ( !ended && !MultiID.muAbort);
				ValueN(xSt, out i, zI);
			} catch (Exception e){
				MultiID.WriteLn(" Read error file " + fName);
				Common.WCurDir(fName);
				Common.ReportError("ReadFNmB", e.Message);
				oK = false;
			}
		}



		/// <summary>
		/// Fast decimal reader: each muDMax digits form one word, stored most significant first and
		/// reversed afterwards; leftover digits are merged by multiplying by 10^dg and adding them.
		/// With 8-digit words, 1234567890 stores 12345678 and leaves '90' with dg = 2, then
		/// 12345678 * 100 + 90 = 1234567890. zI must already have room for the words, which ReadFNm
		/// arranges by resizing it to fMC first.
		/// </summary>
		public static void ReadFNm10(System.IO.StreamReader inF, ref bool oK, int zI,
	                             ref string fName, string st){
			int i, p9;
			int dg = 0;
			int ai = 0;
			string uSt, xSt;
			bool ended = false;
			xSt = "";
			try {
				do {
					if ( st == ""){
						st = inF.ReadLine();
					}
					if ( st == null){
						break;
					}
					for (i = 1; i <= st.Length; i++ ){
						uSt = st.Substring(i-1, 1);
						if ('0' <= uSt[0] && uSt[0] <= '9'){
							dg = dg + 1;
							xSt += uSt;
							if (dg == MultiID.muDMax){
								p9 = int.Parse(xSt);
								xSt = "";
								dg = 0;
								Common.nList[zI].V[ai] = p9;
								ai++;
							} /*endif*/
						} else if ( uSt != "," && uSt != " "){
							ended = true;
							break;
						} /*endif;Loop i*/
					}
					st = "";
					MultiID.MuInterrupt();
				} while ( !ended && !MultiID.muAbort);
				// The words arrived most significant first; swapping the ends puts the lowest word
				// at V[0], the order the rest of the code indexes from.
				for (i = 0; i < ai / 2; i++ ){
					p9 = Common.nList[zI].V[i];
					Common.nList[zI].V[i] = Common.nList[zI].V[ai - 1 - i];
					Common.nList[zI].V[ai - 1 - i] = p9;
				}
				if ( ai > 0){
					Common.nList[zI].N = ai;
				}
				// The trailing partial group shifts the whole value up by dg decimal places, then
				// is added to the lowest word.
				if ( dg > 0){
					p9 = (int)Math.Pow(10, dg);
					MultiID.RMul1SI(p9, Common.nList[zI]);
					p9 = int.Parse(xSt);
					Common.nList[zI].V[0] = Common.nList[zI].V[0] + p9;
				}
			} catch (Exception e){
				MultiID.WriteLn(" Read error file " + fName);
				Common.WCurDir(fName);
				Common.ReportError("ReadFNm10", e.Message);
				oK = false;
			}
		}


		/// <summary>
		/// Reads one named number from a .XIN file into entry zI: an optional Base(n) line, a name
		/// before the last '=' of a line, an optional sign, then digits. The digits go to ReadFNm10
		/// for base ten or to ReadFNmB, with baseI switched temporarily, for other bases. This is
		/// the layout CalWriteN writes. oK ends true only when digits were found and read without
		/// error; the sign is applied after reading.
		/// </summary>
		public static void ReadFNm(System.IO.StreamReader inF, out string name, out bool oK, int zI,
                               ref string fName){
			char c;
			string st;
			string st2 = "";
			string bStr = "9";
			int p, p9, i;
			int p10 = 0;
			int baseSt = 0;
			bool t1 = false;
			bool t2 = false;
			bool sgn = false;
			oK = false;
			name = "";
			MultiID.ReSizeSI(fMC, Common.nList[zI]);
			try { 
				do {
					st = inF.ReadLine();
					if ( st == null){
						break;
					}
					// Base(n) is looked for only until a base is known, as one or two digits, and
					// values outside 2..36 fall back to 10. For 'Base(8)' the second character is
					// ')', so st2 becomes '8' and p10 drops to -1; st[6] is ')', p10 returns to 0,
					// and deleting p10 + 7 = 7 characters removes 'Base(8)'. 'Base(16)' deletes 8
					// the same way.
					if ( baseSt == 0){
						p10 = st.ToUpper().IndexOf("BASE(");
						if ( p10 >= 0 ){
							st2 = st.Substring(p10+5, 2);
							if ( st2[1] < '0' || st2[1] > '9' ){
								st2 = st2.Substring(0, 1);
								p10 = p10 - 1;
							}
							if (st2[0] < '0' || st2[0] > '9'){
								baseSt = 10;  //no Base specified
								st = "";
							} else{
								baseSt = int.Parse(st2);
								if ( baseSt < 2 || baseSt > 36 ){
									baseSt = 10;
								}
								if ( st[p10+7] == ')' ){
									p10 = p10 + 1;
								}
								MultiID.Delete(ref st, 0, p10+7);
							} /*ENDIF*/
							bStr = MultiID.MaxDig(baseSt);
						}  /*ENDIF*/
					}  /*ENDIF*/
					if ( name == "") {
						// A learn line's name holds '=' itself, so the last one ends the name.
						p9 = st.LastIndexOf("=");
						// p9 > 0 means an '=' in the first column does not end a name.
						if ( p9 > 0){
							name = st.Substring(0, p9).Trim(' ');
							MultiID.Delete(ref st, 0, p9+1);
						} /*endif*/
					}
					for (i = 1; i <= st.Length; i++ ){
						c = st[i-1];
						// Only the first + or - before the digits counts as the sign; it is
						// overwritten with ',' so that the digit readers, which skip commas, pass
						// over it.
						if (!t2 && !t1){
							if ( c == '+' || c == '-'){
								t1 = true;
								if ( c == '-'){
									sgn = true;
								}
								Common.ReplaceAt(ref st, i-1, ",");
							}
						}
					
						if (c >= '0'  && c <= bStr[0]){
							if ( c <= '9' || c >= 'A'){
								// Text before the first digit is removed so the reader starts
								// exactly at the digits.
								if ( i > 1 ){
									MultiID.Delete(ref st, 0, i - 1);
								} /*ENDIF*/
								if ( baseSt == 0 ){
									baseSt = 10;
								} /*ENDIF*/
								oK = true;
								if ( baseSt == 10 ){
									ReadFNm10(inF, ref oK, zI, ref fName, st);
								} else{
									p = MultiID.baseI;
									MultiID.baseI = baseSt;
									if ( !Common.quiet){
										MultiID.Write("Base " + MultiID.baseI + " ");
									}
									ReadFNmB(inF, out oK, zI, ref fName, st);
									MultiID.baseI = p;
								} /*ENDIF*/
								t2 = true;
								break;
							}
						} /*ENDIF*/
					} /*ENDIF*/
				} while (!t2);  /*not END*/

				if ( !oK ){
					MultiID.WriteLn(" No named number found");
				} /*ENDIF*/
				Common.nList[zI].S = sgn;
				NormN(zI);
			} catch (Exception e){
				MultiID.WriteLn(" Read error file " + fName);
				Common.WCurDir(fName);
				Common.ReportError("ReadFNm", e.Message);
				oK = false;
			}
		}

		/// <summary>
		/// Opens fName (NoName.XIN when empty) and reads one number. With xI nonzero the number
		/// goes straight into xI. Otherwise it is read into scratch and then copied to the variable
		/// named in the file, created if needed, or to the top entry when the file gives no name.
		/// Returns false only when opening fails.
		/// </summary>
		public static bool ReadFile(string fName, int xI){
			string name;
			System.IO.StreamReader inF;
			bool state;
			int i;
			string badST;
			if ( fName == "" ){
				fName = "NoName.XIN";
			} /*endif*/
			if ( !Common.OpenRead(out inF, fName, out badST) ){
				return false;
			} /*endif*/
			if ( !Common.quiet ){
				MultiID.WriteLn("Reading number file " + fName + " ");
			} /*endif*/
			if ( xI != 0 ){
				ReadFNm(inF, out name, out state, xI, ref fName);
			} else {
				// The scratch starts at one word; ReadFNm resizes it to fMC before reading.
				Common.InitNAdd(1, "ReadFile-t1", out i);
				ReadFNm(inF, out name, out state, i, ref fName);
				if ( state ){
					if ( name != "" ){
						Common.LFindAdd(name, out xI);
						SetToII(i, xI);
					} else{
						SetToII(i, Common.iTop);
					} /*endif*/
				} /*endif*/
				Common.LDelete(i);
			} /*endif*/
			inF.Close();
			if ( !Common.quiet ){
				if ( name != "" ){
					if ( state){
						MultiID.Write("containing " + name);
					} /*endif*/
				} /*endif*/
				MultiID.WriteLn();
				MultiID.WriteLn("File " + fName + " closed");
			} /*endif*/
			return true;
		}

		/// <summary>
		/// Picks the name by fallback: the given name, else the XINIn setting, else the comment
		/// entry's file, else NoName.XIN, with the 'XINIn: ' and 'File: ' prefixes cut by length.
		/// FixFName applies the XIN extension before Common.CalReadN reads the file.
		/// </summary>
		public static void CalRead(string fName, int xI){
			if ( fName == "" && xINIn != 0 ){
				fName = Common.nList[xINIn].Nm.Substring(7);
			} /*endif*/
			if ( fName == "" && Common.comI != 0){
				fName = Common.nList[Common.comI].Nm.Substring(6);
			} /*endif*/
			if ( fName == "" ){
				fName = "NoName.XIN";
			} /*endif*/
			Common.FixFName(ref fName, "XIN");
			Common.CalReadN(fName, xI);
		}

		/// <summary>
		/// Writes one entry in the layout ReadFNm reads back: a blank line, Base(n) only when baseO
		/// is not ten, 'name =', then the digits. Nothing is written when ChkWrite fails.
		/// </summary>
		public static void CalWriteN(string fName, int xI){
			System.IO.StreamWriter outF;
			string st;
			int tot = 0;
			st = " with " + Common.nList[xI].Nm;
			if ( fName == ""){
				fName = "NoName.XIN";
			}
			if ( !Common.ChkWrite(out outF, fName, st) ){
				return;
			}
			MultiID.WriteLn(null, outF);
			if ( MultiID.baseO != 10 ){
				MultiID.WriteLn2(null, outF, "Base(" + MultiID.baseO + ")");
			} /*endif*/
			MultiID.WriteLn2(null, outF, Common.nList[xI].Nm + " =");
			MultiID.WriteSILn(null, outF, Common.nList[xI], ref tot);
			outF.Close();
			if ( !Common.quiet ){
				MultiID.WriteLn("File " + fName + " closed");
			} /*endif*/
		}

		/// <summary>
		/// Same fallback as CalRead, with the XINOut setting ('XINOut: ' is 8 characters) tried
		/// before the comment file.
		/// </summary>
		public static void CalWrite(string fName, int xI){
			if ( fName == "" && xINOut != 0 ){
				fName = Common.nList[xINOut].Nm.Substring(8);
			} /*endif*/
			if ( fName == "" && Common.comI != 0){
				fName = Common.nList[Common.comI].Nm.Substring(6);
			} /*endif*/
			if ( fName == "" ){
				fName = "NoName.XIN";
			} /*endif*/
			Common.FixFName(ref fName, "XIN");
			CalWriteN(fName, xI);
		}

		/// <summary>
		/// Resolves an .XIL name in place through the XILOut setting, the comment file and then
		/// NoName.XIL, and applies the XIL extension.
		/// </summary>
		public static void CalLFile(ref string fName){
			if ( fName == "" && xILOut != 0 ){
				fName = Common.nList[xILOut].Nm.Substring(8);
			} /*endif*/
			if ( fName == "" && Common.comI != 0){
				fName = Common.nList[Common.comI].Nm.Substring(6);
			} /*endif*/
			if ( fName == "" ){
				fName = "NoName.XIL";
			} /*endif*/
			Common.FixFName(ref fName, "XIL");
		}

		/// <summary>
		/// Stores a file setting as the name 'prefix: file' of a list entry: the existing entry nI
		/// is renamed, or a new one-word entry is added and its index returned through nI.
		/// CalFileNm("XINIn", ...) with a.xin yields 'XINIn: a.xin', which CalRead cuts back with
		/// Substring(7).
		/// </summary>
		public static void CalFileNm(string stNm, ref string st, ref int nI){
			string fName = Common.FileNm(ref st);
			string stName = stNm + ": " + fName;
			if ( nI == 0 ){
				Common.InitNAdd(1, stName, out nI);
			} else{
				Common.nList[nI].Nm = stName;
			} /*endif*/
			if ( !Common.quiet ){
				MultiID.WriteDLn(Common.nList[nI].Nm);
			} /*endif*/
		}

		public static void CalReadConfig(){
			// Config.XIC is written in homeDir; its ChDir line then sets the directory it saved.
			// exX is 0 while it replays, so its X line only stores the learn line.
			int wasX = Common.exX;
			Common.exX = 0;
			System.IO.Directory.SetCurrentDirectory(Common.homeDir);
			CalReadCode("Config.XIC");
			Common.exX = wasX;
		}

		/// <summary>
		/// Writes Config.XIC in homeDir as a replayable command script, then returns to the
		/// previous directory. That directory's path is also written as a ChDir line, so replaying
		/// the script restores it.
		/// </summary>
		public static void CalWriteConfig(){
			System.IO.StreamWriter outF;
			string st;
			int k;
			string presentDir = @System.IO.Directory.GetCurrentDirectory();
			System.IO.Directory.SetCurrentDirectory(Common.homeDir);

			if ( Common.ChkWrite(out outF, "Config.XIC", "")){
				MultiID.WriteLn(null, outF, "@Echo Off");
				MultiID.WriteLn(null, outF, "Rem  Start of file Config.XIC");
				// BaseI(0) comes first because CalSBaseI maps values below 2 to ten, so the
				// numbers that follow are read as decimal; the real BaseI is written near the end.
				MultiID.WriteLn(null, outF, "BaseI(0)");
				// Sizes are written in digits: 13 words of 8 digits becomes SetMax(104), which
				// converts back to 1 + 103 / 8 = 13 words.
				MultiID.WriteLn(null, outF, "SetMax(" + MultiID.mMax * MultiID.muDMax + ")");
				// After LastTop=, the working length and muDpG are written as numbers followed by
				// the M and G letters, which Primitive routes to CalSMan and CalSDpG.
				MultiID.Write(null, outF, "LastTop=;  ");
				MultiID.Write(null, outF, (fMC * MultiID.muDMax) + " M;  ");
				MultiID.WriteLn(null, outF, MultiID.muDpG + " G;");
				MultiID.WriteLn(null, outF, "SetC(" + Common.mComs + ")");
				MultiID.WriteLn(null, outF, "SetD(" + MultiID.maxDis + ")");
				if ( Common.saveTop ){
					st = "1";
				} else{
					st = "0";
				}
				MultiID.WriteLn(null, outF, "SaveTop(" + st + ")");
				if ( MultiID.allowFHT ){
					st = "1";
				} else{
					st = "0";
				}
				MultiID.WriteLn(null, outF, "AllowFHT(" + st + ")");
				if ( MultiID.forceFHT ){
					st = "1";
				} else{
					st = "0";
				}
				MultiID.WriteLn(null, outF, "ForceFHT(" + st + ")");
				// Diag is written as 1 for on, 0 for off and -1 for debug; AProcedure's DIAG turns
				// diagnostics on for any nonzero value and takes debug from the sign.
				if ( MultiID.diagOn ){
					st = "1";
				} else{
					st = "0";
				}
				if ( MultiID.debug ){
					st = "-1";
				} /*endif*/
				MultiID.WriteLn(null, outF, "Diag(" + st + ")");
				// Time is written only without diagnostics, since Diag(1) already sets timeIt.
				if ( MultiID.timeIt && !MultiID.diagOn ){
					MultiID.WriteLn(null, outF, "Time");
				} /*endif*/
				if ( Common.autoD ){
					st = "1";
				} else{
					st = "0";
				}
				MultiID.WriteLn(null, outF, "AutoDisplay(" + st + ")");
				MultiID.WriteLn(null, outF, "ChDir(\"" + presentDir + "\")");
				Common.LFind("FMB", out k);
				if ( k != 0 ){
					// CalWriteN writes FMB.XIN into homeDir, the current directory at this point.
					CalWriteN("FMB.XIN", k);
					// The line names FMB.XIN in homeDir, as the ChDir line above leaves another directory.
					MultiID.WriteLn(null, outF, "ReadN(\"" + System.IO.Path.Combine(Common.homeDir, "FMB.XIN") + "\")");
				}
				if ( xICIn != 0 ){
					st = Common.nList[xICIn].Nm.Substring(7);
					MultiID.WriteLn(null, outF, "XICIn(\"" + st + "\")");
				}
				if ( xILOut != 0 ){
					st = Common.nList[xILOut].Nm.Substring(8);
					MultiID.WriteLn(null, outF, "XILOut(\"" + st + "\")");
				}
				if ( xINIn != 0 ){
					st = Common.nList[xINIn].Nm.Substring(7);
					MultiID.WriteLn(null, outF, "XINIn(\"" + st + "\")");
				}
				if ( xINOut != 0 ){
					st = Common.nList[xINOut].Nm.Substring(8);
					MultiID.WriteLn(null, outF, "XINOut(\"" + st + "\")");
				}
				if (Common.comI != 0){
					st = Common.nList[Common.comI].Nm.Substring(6);
					MultiID.WriteLn(null, outF, "\"" + st + "\"");
				}
				// The stored line is written after an 'X', the Primitive letter that
				// Common.CalExLrn handles.
				if (Common.lrnL != 0){
					st = Common.nList[Common.lrnL].Nm.Substring(5);
					MultiID.WriteLn(null, outF, "X" + st);
				}
				if ( MultiID.logg){
					st = "1";
				} else{
					st = "0";
				}
				MultiID.WriteLn(null, outF, "LogScreen(" + st + ")");
				MultiID.WriteLn(null, outF, "BaseO(" + MultiID.baseO + ")");
				MultiID.WriteLn(null, outF, "BaseI(" + MultiID.baseI + ")");

				// Reselects the current top entry by name; Quiet and Echo are written after it.
				MultiID.WriteLn(null, outF, Common.nList[Common.iTop].Nm + "=");
				if ( Common.quiet ) {
					st = "1";
				} else{
					st = "0";
				}
				MultiID.WriteLn(null, outF, "Quiet(" + st + ")");
				MultiID.WriteLn(null, outF, "Rem  End of file Config.XIC");
				if ( Common.echoB){
					st = "On";
				} else{
					st = "Off";
				}
				MultiID.WriteLn(null, outF, "Echo " + st);
				outF.Close();
				if ( !Common.quiet){
					MultiID.WriteLn("File Config.XIC closed");
				} /*endif*/
			} /*endif*/
			System.IO.Directory.SetCurrentDirectory(presentDir);
		}

		/// <summary>
		/// Recognizes named commands. Returns false, leaving the text to other parsers, when there
		/// is no name, the name is followed by '=' (an assignment), or the name is not in the list.
		/// Otherwise it handles the command, reports any syntax error itself, and returns true.
		/// RESTORE, SAVE and RUN only set resSav (1, 2, 3) and fName, and ChkResSav carries them
		/// out.
		/// </summary>
		public static bool AProcedure(ref string st, ref int resSav, ref string fName){
			int p, x;
			string d1;
			int lS;
			double f;
			string name = Common.GetField(ref st);
			lS = name.Length;
			resSav = 0;
			fName = "";
			if ( lS == 0){
				return false;
			}
			if ( st.Length > lS){
				if (st[lS] == '='  ){
					return false;
				}
			} /*endif*/
			if ( name != "ALLD" && name != "ALLOWFHT" && name != "AUTODISPLAY" &&
				name != "BASE" && name != "BASEI" && name != "BASEO" && name != "BERNM" &&
				name != "CHDIR" && name != "CLEARBERN" && name != "CLEAREULER" &&
				name != "CLEARHIST" && name != "CLEARLOG" && name != "DIAG" &&
				name != "ECHOSCREEN" && name != "EULERM" && name != "FORCEFHT" &&
				name != "GENBERN" && name != "GENEULER" && name != "LOGSCREEN" &&
				name != "LX" && name != "LT" && name != "NEXT" && name != "PFA" &&
				name != "PFB" && name != "PFE" && name != "PTAB" && name != "PRI" &&
				name != "QUIET" && name != "READN" && name != "RESTORE" && name != "RUN" &&
				name != "SAVE" && name != "SAVETOP" && name != "SETC" && name != "SETD" &&
				name != "SETMAX" && name != "TIME" && name != "WRITE" && name != "WRITELN" &&
				name != "WRITEN" && name != "XICIN" && name != "XILOUT" &&
				name != "XININ" && name != "XINOUT"){
				return false;
			} /*endif*/
			Common.DelNPBls(ref st, lS);

			// These commands take no argument but accept an empty '()' after the name.
			if ( name == "BERNM" || name == "CLEARBERN" || name == "CLEAREULER" || 
				name == "CLEARHIST" || name == "CLEARLOG" || name == "EULERM" || name == "LT" || 
				name == "LX" || name == "NEXT" || name == "RESTORE" || name == "SAVE" || 
			     name == "TIME" ){
				if ( st != "" && st[0] == '(' ){
					Common.DelNPBls(ref st, 1);
					if (st != "" && st[0] == ')'){
						Common.DelNPBls(ref st, 1);
					} /*endif*/
				} /*endif*/
			}

			if ( name == "BERNM" ){
				// 2 * nBern is the highest index whose Bernoulli number is stored, since BernD
				// looks up the table at i / 2.
				MultiID.SetTo1SI(2 * Common.nBern, Common.nList[Common.iTop]);
				NormN(Common.iTop);

			} else if ( name == "CLEARBERN" ){
				// nBern = -1 marks the table empty, so the next BernD or BernN with an even index
				// of 2 or more generates it again.
				Common.nBern = -1;
				Common.ClearBern();

			} else if ( name == "EULERM" ){
				MultiID.SetTo1SI(2*Common.nEuler, Common.nList[Common.iTop]);
				NormN(Common.iTop);

			} else if ( name == "CLEAREULER" ){
				Common.nEuler = -1;
				Common.ClearEuler();

			} else if ( name == "CLEARHIST" ){
				Common.ClearHist();
			} else if ( name == "CLEARLOG" ){
				Common.ClearLog();

			} else if ( name == "LX" || name == "LT" ){
				// LX and LT copy the LastTop entry, created if needed, into the top and record its
				// index in Common.lastTop.
				Common.LFindAdd("LastTop", out Common.lastTop);
				SetToII(Common.lastTop, Common.iTop);

			} else if ( name == "NEXT" ){
				// Moves the top one entry down, wrapping from 1 to the last entry, cList.
				Common.iTop = Common.iTop - 1;
				if ( Common.iTop < 1 ){
					Common.iTop = Common.cList;
				} /*endif */

			} else if ( name == "RESTORE"){
				resSav = 1;

			} else if ( name == "SAVE"){
				resSav = 2;

			} else if ( name == "XICIN" || name == "XILOUT" || name == "CHDIR" || name == "XININ" || 
				name == "XINOUT" || name == "READN" || name == "WRITEN" || name == "RUN" ){
				int nI = 0;
				// The argument must be a quoted name. With '()' or no parentheses the code falls
				// through below and uses the comment entry's file, or a lone quote when there is
				// none.
				if ( st != ""  && st[0] == '(' ){
					Common.DelNPBls(ref st, 1);
					if (st != "" && st[0] == ')'){
						Common.DelNPBls(ref st, 1);
					} else if ( st != "" && st[0] != '"' ) {
						if ( name == "CHDIR" ){
							Common.ReportSin("Directory name expected: " + name + "(|", ref st);
						} else{
							Common.ReportSin("File name expected: " + name + "(|", ref st);
						}
						return true;
					}else{
						if ( name == "CHDIR"){
							Common.ChangeDir(ref st);
						} else if ( name == "XICIN" ){
							CalFileNm("XICIn", ref st, ref xICIn);
						} else if ( name == "XILOUT" ){
							CalFileNm("XILOut", ref st, ref xILOut);
						} else if ( name == "XININ" ){
							CalFileNm("XINIn", ref st, ref xINIn);
						} else if ( name == "XINOUT"){
							CalFileNm("XINOut", ref st, ref xINOut);
						} else if ( name == "READN" ){
							CalRead(Common.FileNm(ref st), nI);
						} else if ( name == "WRITEN" ){
							CalWrite(Common.FileNm(ref st), Common.iTop);
						} else if ( name == "RUN" ){
							fName = Common.FileNm(ref st);
							resSav = 3;
						} /*endif*/
						Common.DelNPBls(ref st, 1);
						if (st != "" && st[0] == ')'){
							Common.DelNPBls(ref st, 1);
						} /*endif*/
						return true;
					} /*endif*/
				} /*endif*/
				if (Common.comI == 0){
					d1 = "\"";
				} else{
					d1 = "\"" + Common.nList[Common.comI].Nm.Substring(6) + "\"";
				} /*endif*/
				if ( name == "CHDIR"){
					Common.ChangeDir(ref d1);
				} else if ( name == "XICIN" ){
					CalFileNm("XICIn", ref d1, ref xICIn);
				} else if ( name == "XILOUT" ){
					CalFileNm("XILOut", ref d1, ref xILOut);
				} else if ( name == "XININ" ){
					CalFileNm("XINIn", ref d1, ref xINIn);
				} else if ( name == "XINOUT"){
					CalFileNm("XINOut", ref d1, ref xINOut);
				} else if ( name == "READN" ){
					CalRead(Common.FileNm(ref d1), nI);
				} else if ( name == "WRITEN" ){
					CalWrite(Common.FileNm(ref d1), Common.iTop);
				} else if ( name == "RUN" ){
					fName = Common.FileNm(ref d1);
					resSav = 3;
				} /*endif*/
				return true;

			} else if ( name != "WRITE" && name != "WRITELN" ) {

			// Without '(' only DIAG, TIME, PRI and QUIET mean anything; DIAG and TIME both switch
			// timing on, TIME without diagnostics.
			if ( st == "" || st[0] != '(' ){
				if ( name == "DIAG" ){
					if ( !MultiID.timeIt){
						Common.DoubleSpace();
					} /*endif*/
					MultiID.debug = false;
					MultiID.diagOn = true;
					MultiID.timeIt = true;
				} else if ( name == "TIME" ){
					if ( !MultiID.timeIt){
						Common.DoubleSpace();
					} /*endif*/
					MultiID.debug = false;
					MultiID.diagOn = false;
					MultiID.timeIt = true;
				} else if ( name == "PRI" ){
					Common.DisplayPriority();
				} else if ( name == "QUIET" ){
					Common.quiet = true;
				} else{
					Common.ReportSin("( expected: " + name + "|", ref st);
				} /*endif*/

			} else { //{(}

				// Each remaining command evaluates one expression into scratch p and takes its
				// setting from it; for the switches zero means off.
				Common.DelNPBls(ref st, 1);
				Common.InitNAdd(fMC, "AProcedure-tI-1", out p);
				if ( !Expression(ref st, p) ){
					Common.LDelete( p);
					Common.ReportSin("Expression expected: " + name + "(|", ref st);
					return true;
				} /*endif*/
				if (st != "" && st[0] == ')' ){
					Common.DelNPBls(ref st, 1);
				} /*endif*/
		
				if ( name == "ALLD" ){
					PrimeFA.PrimeAllD(p);

				} else if ( name == "ALLOWFHT" ){
					// ALLOWFHT and FORCEFHT keep forceFHT implying allowFHT: disallowing clears
					// force, and forcing sets allow.
					MultiID.allowFHT = !Common.ZTestN(p);
					if ( !MultiID.allowFHT ){
						MultiID.forceFHT = false;
					} /*endif*/

				} else if ( name == "AUTODISPLAY" ){
					Common.autoD = !Common.ZTestN(p);

				} else if ( name == "BASE" ){
					CalSBaseI(p);
					CalSBaseO(p);

				} else if ( name == "BASEI" ){
					CalSBaseI(p);

				} else if ( name == "BASEO" ){
					CalSBaseO(p);
	  
				} else if ( name == "DIAG" ){
					if ( !Common.ZTestN(p) && !MultiID.timeIt){
						Common.DoubleSpace();
					} /*endif*/
					MultiID.diagOn = !Common.ZTestN(p);
					MultiID.debug = Common.nList[p].S;
					MultiID.timeIt = MultiID.diagOn;

				} else if ( name == "LOGSCREEN" || name == "ECHOSCREEN" ){
					// Toggles only when the state differs from the request: logg equal to
					// ZTestN(p) means logging is on while zero was asked, or off while nonzero was
					// asked.
					if (MultiID.logg == Common.ZTestN(p) ){
						Common.ToggleLogg();
					} /*endif*/

				} else if ( name == "FORCEFHT"){
					MultiID.forceFHT = !Common.ZTestN(p);
					if ( MultiID.forceFHT ){
						MultiID.allowFHT = true;
					} /*endif*/

				} else if ( name == "GENBERN" )	{
					GenBern(p);

				} else if ( name == "GENEULER" ){
					GenEuler(p);

				} else if ( name == "PFA" ){
					PrimeFA.PrimeFAA(p);

				} else if ( name == "PFB" ){
					PrimeFAB(p);

				} else if ( name == "PFE" ){
					PrimeFA.PrimeFAE(p);

				} else if ( name == "PTAB" ){
					MultiID.GetDbInSI(out f, 2, 2147483647, Common.nList[p]);
					GenPrimeTable((int)f);

				} else if ( name == "PRI" ){
					MultiID.GetDbInSI(out f, -3, 3, Common.nList[p]);
					Common.SetPriority((int)f);
					Common.DisplayPriority();
	  
				} else if ( name == "QUIET" ){
					Common.quiet = !Common.ZTestN(p);

				} else if ( name == "SAVETOP" ){
					Common.saveTop = !Common.ZTestN(p);

				} else if ( name == "SETC" ){
					MultiID.GetDbInSI(out f, 0, 100000, Common.nList[p]);
					Common.ReSizeHist((int)f);

				} else if ( name == "SETD" ){
					MultiID.GetDbInSI(out f, 14, Common.nMax*MultiID.muDMax, Common.nList[p]);
					MultiID.maxDis = (int)f;

				} else if ( name == "SETMAX" ){
					// Converts digits to words as CalSMan does, but only sets mMax; CheckNMax
					// derives fMC and cuts entries only if the limit shrank.
					MultiID.GetDbInSI(out f, 0, 2147483647, Common.nList[p]);
					f = 1 + (f - 1) / MultiID.muDMax;
					MultiID.mMax = (int)f;
					CheckNMax();
				} /*endif*/
				Common.LDelete(p);
			}

			} else {

				// WRITE and WRITELN take a quoted string (up to the next quote or the end of the
				// text), an expression, or nothing; x is the column count that WriteT and WriteSI
				// advance from 0. WRITELN then ends the line.
				if (st != "" && st[0] == '(' ){
					Common.DelNPBls(ref st, 1);
					if ( st != "" ){
						x = 0;
						if (st != "" && st[0] == ')' ){
							Common.DelNPBls(ref st, 1);
						} else if ( st != "" && st[0] == '"' ){
							p = st.IndexOf("\"", 1);
							if ( p == -1 ){
								p = st.Length;
							}
							MultiID.WriteT(st.Substring(1, p-1), ref x);
							Common.DelNPBls(ref st, p+1);
						} else {
							Common.InitNAdd(fMC, "AProcedure-tI-2", out p);
							if ( !Expression(ref st, p) ){
								Common.LDelete(p);
								Common.ReportSin("Expression expected: " + name + "(|", ref st);
								return true;
							} /*endif*/
							MultiID.WriteSI(Common.nList[p], ref x);
							Common.LDelete(p);
						} /*endif ")" """ else*/
							if ( st != "" && st[0] == ')' ){
								Common.DelNPBls(ref st, 1);
							} /*endif .../WriteLn(...)*/
					} /*endif*/
				} /*endif*/
				if ( name == "WRITELN"){
					MultiID.WriteLn();
				} /*endif*/
			} /*endif PROC Else*/
  			return true;
		}

		/// <summary>
		/// Matches 'name=' with '=' directly after the name field. nI is set to the variable's
		/// index as soon as the '=' is consumed. So 'name=' alone just selects the variable and
		/// returns true, and a right side that fails to parse returns false with nI already
		/// changed. A parsed right side is copied into the variable.
		/// </summary>
		public static bool Assignment(ref string st, ref int nI){
			int xTemp, p;
			string uSt;
			int lS;
			/* test startof assignment and adjust char past end of name */
			uSt = Common.GetField(ref st);
			lS = uSt.Length;
			if (lS == 0 || lS == st.Length ){
				return false;
			}
			if ( st[lS] == '=' ){
				/* test, get and dispose of lvalue - named number */
				if ( Common.Variable(ref st, out xTemp) ){
					/* it is an assignment */
					Common.DelNPBls(ref st, 1);
					nI = xTemp;
					if ( st.Length == 0 ){
						return true;
					} else{
						/* get and dispose rvalue - expression */

						Common.InitNAdd(fMC, "Assignment-tI", out p);
						if ( Expression(ref st, p) ){
							SetToII(p, nI);
							Common.LDelete( p);
							return true;
						} /*endif Expression */
						Common.LDelete(p);
					} /*endif st.length*/
				} /*endif Variable*/
			} /*endif s[lS]*/
			return false;
		}

		/// <summary>
		/// Lists the entries from the highest index down to 1 with their values. The sizes N, M and
		/// the array upper bound U are added when diagnostics are on or when they disagree; NormNM
		/// leaves them equal.
		/// </summary>
		public static void ListReport(){
			int a, b, d, i;
			int top = Common.cList;
			int n = top;
			MultiID.WriteDLn(Common.StringOf(40, "-"));
			for (i = n; i >= 1; i--){
				int w = 0;
				MultiID.WriteT(i + ": ", ref w);
				Common.WriteNV(Common.nList[i], ref w);
				a = Common.nList[i].N;
				b = Common.nList[i].M;
				d = Common.nList[i].V.GetUpperBound(0);
				if ( MultiID.diagOn || a != b || a != d ){
					MultiID.WriteT(" N=" + a + " M=" + b + " U=" + d, ref w);
				}
				MultiID.WriteLn();
				if ( i > 1 ){
					MultiID.WriteLn();
				}
			}
			MultiID.WriteLn(Common.StringOf(40, "-"));
		}

		/// <summary>
		/// Runs a .XIC script, taking its name from the XICIn setting, then the comment file, then
		/// NoName.XIC. If the run fails, MakeReady offers one retry when answered with OK.
		/// </summary>
		public static void CalReadCode(string fName){
			if ( fName == "" && xICIn != 0 ){
				fName = Common.nList[xICIn].Nm.Substring(7);
			} /*endif*/
			if ( fName == "" && Common.comI != 0){
				fName = Common.nList[Common.comI].Nm.Substring(6);
			} /*endif*/
			if ( fName == "" ){
				fName = "NoName.XIC";
			} /*endif*/
			Common.FixFName(ref fName, "XIC");
			if ( !Common.RunFile(fName) ){
				if ( Common.MakeReady() == System.Windows.Forms.DialogResult.OK){
					if ( !Common.RunFile(fName) ){
						MultiID.WriteLn("Aborting file input...");
					} /*endif*/
				} /*endif*/
				MultiID.WriteLn();
			} /*endif*/
		}

		/// <summary>
		/// Deletes entry nI while keeping stored indexes valid. References to nI are reset to 0,
		/// and because LDelete shifts later entries down, each index above nI is decremented; the
		/// top also moves down when it was at or above nI. Deleting 2 with comI = 4 leaves comI =
		/// 3. Entry 1 is never deleted: asking for it or for 0 with the top at 1 moves the top to
		/// the last entry.
		/// </summary>
		public static void CalDel(int nI){
			if ( nI > 1 ){
				if ( nI == Common.comI){
					Common.comI = 0;
				} /*endif*/
				if ( nI == Common.lrnL){
					Common.lrnL = 0;
				} /*endif*/
				if ( nI == xICIn){
					xICIn = 0;
				} /*endif*/
				if ( nI == xILOut){
					xILOut = 0;
				} /*endif*/
				if ( nI == xINIn){
					xINIn = 0;
				} /*endif*/
				if ( nI == xINOut){
					xINOut = 0;
				} /*endif*/
				Common.LDelete(nI);
				if ( Common.comI > nI){
					Common.comI--;
				} /*endif*/
				if ( Common.lrnL > nI){
					Common.lrnL--;
				} /*endif*/
				if ( xICIn > nI){
					xICIn--;
				} /*endif*/
				if ( xILOut > nI){
					xILOut--;
				} /*endif*/
				if ( xINIn > nI){
					xINIn--;
				} /*endif*/
				if ( xINOut > nI){
					xINOut--;
				} /*endif*/
				if ( Common.iTop >= nI){
					Common.iTop--;
				} /*endif*/
			} else{
				if ( Common.iTop == 1){
					Common.iTop = Common.cList;
				} /*endif*/
			} /*endif*/
		}

		/// <summary>
		/// The '"' primitive records a file name as the comment entry comI, named 'File: name',
		/// which the file helpers fall back to.
		/// </summary>
		public static void CalComment(ref string st){
			CalFileNm("File", ref st, ref Common.comI);
		}

		/// <summary>
		/// Sets MultiID.muDpG from entry nI, with bounds 0 to nMax * muDMax.
		/// </summary>
		public static void CalSDpG(int nI){
			double f;
			MultiID.GetDbInSI(out f, 0, Common.nMax*MultiID.muDMax, Common.nList[nI]);
			MultiID.muDpG = (int)f;
		}

		/// <summary>
		/// Sets the output base from entry nI with bounds 0..36; any value below 2 selects ten,
		/// which makes BaseO(0) a reset.
		/// </summary>
		public static void CalSBaseO(int nI){
			double f;
			MultiID.GetDbInSI(out f, 0, 36, Common.nList[nI]);
			if ( f < 2 ){
				f = 10;
			}
			MultiID.baseO = (int)f;
			string bOStr = MultiID.MaxDig(MultiID.baseO);
			if ( !Common.quiet ){
				MultiID.WriteLn("BaseO = " + MultiID.baseO + " base ten, Max digit = " + bOStr);
			}
		}

		/// <summary>
		/// Input base, with the same rule that values below 2 select ten.
		/// </summary>
		public static void CalSBaseI(int nI){
			double f;
			MultiID.GetDbInSI(out f, 0, 36, Common.nList[nI]);
			if ( f < 2 ){
				f = 10;
			}
			MultiID.baseI = (int)f;
			string bIStr = MultiID.MaxDig(MultiID.baseI);
			if ( !Common.quiet ){
				MultiID.WriteLn("BaseI = " + MultiID.baseI + " base ten, Max digit = " + bIStr);
			}
		}

		/// <summary>
		/// Copies entry nI into the FMB entry, creating FMB if needed; does nothing when nI already
		/// is FMB.
		/// </summary>
		public static void SetNFMB(int nI){
			int fMB;
			Common.LFindAdd( "FMB", out fMB);
			if ( fMB == nI ){
				return;
			}
			SetToII(nI, fMB);
		}

		/// <summary>
		/// Loads the FMB entry, created if needed, into MultiID.fMB, which FacMBSI, PowMBSI and
		/// ModMBSI then read.
		/// </summary>
		public static void SetFMB(){
			int fMB;
			Common.LFindAdd("FMB", out fMB);
			MultiID.SetToSIN(Common.nList[fMB], MultiID.fMB);
		}

		/// <summary>
		/// Sets Common.exX from entry nI as a whole number.
		/// </summary>
		public static void CalExxLrn(int nI){
			double f;
			MultiID.GetDbInSI(out f, 0, 2147483647, Common.nList[nI]);
			Common.exX = (int)f;
		}

		/// <summary>
		/// One-character commands on entry nI, compared in upper case; space and ';' are accepted
		/// and skipped. The handled character is removed from st at the end, and B, X and '"' pass
		/// st on and may consume more first. Any other character returns false without consuming
		/// anything. st must not be empty.
		/// </summary>
		public static bool Primitive(ref string st, int nI){
			string ch = st.Substring(0,1).ToUpper();
			if (ch == " " || ch == ";"){
			} else if ( ch == "A"){
				Common.autoD = !Common.autoD;
			} else if ( ch == "B"){
				Common.CalDLrn(ref st);
			} else if ( ch == "C"){
				Common.nList[nI].S = !Common.nList[nI].S;
				MultiID.NormSI(Common.nList[nI]);
			} else if ( ch == "F"){
				FacN(nI, nI);			
			} else if ( ch == "!"){
				FacN(nI, nI);			
			} else if ( ch == "G"){
				CalSDpG(nI);
			} else if ( ch == "H"){
				Common.ToggleLogg();
			} else if ( ch == "I"){
				CalRead("", Common.iTop);
			} else if ( ch == "J"){
				CalReadCode("");
			} else if ( ch == "K"){
				CalExxLrn(nI);
			} else if ( ch == "M"){
				CalSMan(nI);
			} else if ( ch == "N"){
				RanN(nI);
			} else if ( ch == "Q"){
				MultiID.muAbort = true;
				Common.tQuitReq = true;
			} else if ( ch == "R"){
				SqRtN(nI, nI);
			} else if ( ch == "S"){
				MulN(nI, nI, nI);
			} else if ( ch == "W"){
				CalWrite("", Common.iTop);
			} else if ( ch == "X"){
				Common.CalExLrn(ref st);
			} else if ( ch == "Y"){
				CalDel( nI);
			} else if ( ch == "Z"){
				ListReport();
			} else if ( ch == "\""){
				CalComment(ref st);
			} else if ( ch == "%"){
				SetNFMB(nI);
			} else if ( ch == "/"){
				SetFMB();
				MultiID.ModMBSI(Common.nList[nI]);
				NormN(nI);
			} else if ( ch == "\\"){
				CalSBaseI(nI);
				CalSBaseO(nI);
			} else if ( ch == "$"){
				RunForm.ClearOutput();
				// Restart: clears the output and reinitializes through the constructor, which also
				// runs AutoExec.XIC again.
				new Calc();
			} else if ( ch == ">"){
				CalWriteConfig();
			} else if ( ch == "<"){
				// The rest of the line is dropped before Config.XIC replays its own commands.
				st = "";
				CalReadConfig();
			} else if ( ch == "]"){
				Common.SaveHist();
			} else if ( ch == "["){
				Common.RestoreHist();
			} else if ( ch == "?"){
				RunForm.HelpForm();
			} else{
				return false;
			} /*ENDIF*/
			Common.DelNPBls(ref st, 1);
			return true;
		}

		/// <summary>
		/// Factorial with the FMB entry loaded into MultiID.fMB first; FacN clears fMB instead.
		/// </summary>
		public static void FacMBN(int xI, int zI){
			SetFMB();
			MultiID.FacMBSI(Common.nList[xI], Common.nList[zI]);
		}

		public static void FacN(int xI, int zI){
			MultiID.ClearSI(MultiID.fMB);
			MultiID.FacMBSI(Common.nList[xI], Common.nList[zI]);
		}

		public static void FibN(int xI, int zI){
			FibSI(Common.nList[xI], Common.nList[zI]);
		}

		/// <summary>
		/// Computes Fibonacci F(n) for n = |x| iteratively; a negative x gives F(-n) = (-1)^(n+1)
		/// F(n), so odd n stays positive and even n takes x's sign. For n = 5, f0 = f1 = 1 and
		/// three passes give f2 = 2, 3, 5. An n above int.MaxValue sets muErr and yields 0, as does
		/// an abort. x's sign is put back after its magnitude is read.
		/// </summary>
		public static void FibSI(MultiSI x, MultiSI z){
			int limit = int.MaxValue;
			double l;
			bool s;
			int i;
			MultiSI f0, f1, f2;
			s = x.S;
			x.S = false;
			MultiID.GetDbInSI(out l, 0, limit + 1d, x);
			x.S = s;
			if ( l > limit ){
				Common.ReportError("FibSI:", "n > " + limit + ", too large for Fibonacci number");
				MultiID.muErr = true;
				bo = z | 0;
				return;
			}
			int n = (int)l;
			if ( n == 0 ){
				bo = z | 0;
				return;
			} else if ( n == 1 ){
				bo = z | 1;
				return;
			} else if ( n == 2 ){
				// F(2) = 1 takes the sign of x, so F(-2) = -1.
				bo = z | 1;
				z.S = s;
				return;
			}
			f0 = new MultiSI(MultiID.mMax);
			f1 = new MultiSI(MultiID.mMax);
			f2 = new MultiSI(MultiID.mMax);
			bo = f0 | 1;
			bo = f1 | 1;
			for (i = 2; i < n; i++ ){
				MultiID.AddSI(f0, f1, f2);
				MultiID.SetToSI(f1, f0);
				MultiID.SetToSI(f2, f1);
				MultiID.MuInterrupt();
				if ( MultiID.muAbort){
					break;
				}
				if ( MultiID.statReq2){
					MultiID.WriteLn("FibSI: Done " + i + " of " + n);
					RunForm.FocusBothUs();
					MultiID.statReq2 = false;
				}
			}
			if ( (n & 1) == 1 ){
				s = false;
			}
			bo = z | f2;
			z.S = s;
			if ( MultiID.muAbort ){
				bo = z | 0;
			}
			MultiID.DoneSI(f2);
			MultiID.DoneSI(f1);
			MultiID.DoneSI(f0);
		}  /*endproc enddef*/

		/// <summary>
		/// Multiplies through a scratch entry of xn + yn words, the most a product can need, so xI,
		/// yI and zI may be the same entry, as in MulN(nI, nI, nI) for SQ and S. The result is
		/// copied into zI and truncated to fMC by NormN.
		/// </summary>
		public static void MulN(int xI, int yI, int zI){
			int xn, yn, nZ, iZ;
			xn = Common.nList[xI].N;
			yn = Common.nList[yI].N;
			nZ = xn + yn;
			Common.InitNAdd(nZ, "MulN-tI", out iZ);
			MultiID.MulSI(Common.nList[xI], Common.nList[yI], Common.nList[iZ]);
			SetToII(iZ, zI);
			Common.LDelete(iZ);
			NormN(zI);
		}

		/// <summary>
		/// Puts the quotient into zI and the remainder into the Re entry, which is created if
		/// needed and sized to at least 4 words or the divisor's capacity. The quotient scratch is
		/// sized to the dividend's used length.
		/// </summary>
		public static void DivN(int xI, int yI, int zI){
			int iZ, iRe;
			Common.LFindAdd("Re", out iRe);
			ReSizeN(4, yI, iRe);
			int nZ = Common.nList[xI].N;
			Common.InitNAdd(nZ, "DivN-tI", out iZ);
			MultiID.DivQRSI(Common.nList[xI], Common.nList[yI], Common.nList[iRe], Common.nList[iZ]);
			NormN(iRe);
			SetToII(iZ, zI);
			Common.LDelete(iZ);
			NormN(zI);
		}

		/// <summary>
		/// Integer square root of xI into zI, with the remainder in Re; both first get at least 4
		/// words or xI's capacity.
		/// </summary>
		public static void SqRtN(int xI, int zI){
			int iRe;
			Common.LFindAdd("Re", out  iRe);
			ReSizeN(4, xI, iRe);
			ReSizeN(4, xI, zI);
			MultiID.SqRtRemSI(Common.nList[xI], Common.nList[iRe], Common.nList[zI]);
			NormN(iRe);
			NormN(zI);
		}

		/// <summary>
		/// Adds xI into zI through scratch one word longer than the longer operand, room for a
		/// final carry: two 3-word values get 4 words.
		/// </summary>
		public static void RAddN(int xI, int zI){
			int nZ, iZ;
			int n1 = Common.nList[xI].N;
			int n2 = Common.nList[zI].N;
			if ( n1 > n2 ){
				nZ = n1;
			} else{
				nZ = n2;
			}
			Common.InitNAdd(nZ+1, "RAddN-tI", out iZ);
			MultiID.AddSI(Common.nList[zI], Common.nList[xI], Common.nList[iZ]);
			SetToII(iZ, zI);
			Common.LDelete(iZ);
			NormN(zI);
		}

		/// <summary>
		/// zI becomes zI - xI by flipping xI's sign, adding, and flipping it back. When both are
		/// the same entry the flip would change zI too, so the result is cleared instead.
		/// </summary>
		public static void RSubN(int xI, int zI){
			if ( xI == zI ){
				MultiID.ClearSI(Common.nList[zI]);
				NormN(zI);
			} else{
				Common.nList[xI].S = !Common.nList[xI].S;
				RAddN(xI, zI);
				Common.nList[xI].S = !Common.nList[xI].S;
			} /*endif*/
		}

		public static void RMulN(int xI, int zI){
			MulN(xI, zI, zI);
		}  /*RMulN*/

		/// <summary>
		/// Releases the NPrimes work arrays after prime generation.
		/// </summary>
		public static void NPrimeDone(){
			NPrimes.iP = new double[0];
			NPrimes.iQ = new double[0];
			NPrimes.jQ = new int[0];
		}

		/// <summary>
		/// Writes the first n primes to pTabFile in homeDir after moving any existing table to
		/// pTabBak. Primes come from NPrimes in blocks of max(2, 1 + (n - 1) / 5), e.g. 20 for n =
		/// 100. A new line headed by the prime's index starts at prime 1 and at every tenth prime,
		/// so the first line holds primes 1 to 9 and later lines ten each. The finally block writes
		/// the footer, restores the directory and frees the arrays after an error or abort too.
		/// </summary>
		private static void GenPrimeTable(int n){
			int i;
			double nP = 0;
			double p = 0;
			int n2;
			System.IO.StreamWriter outF = null;

			string presentDir = @System.IO.Directory.GetCurrentDirectory();
			System.IO.Directory.SetCurrentDirectory(Common.homeDir);
			try{
				/* rotate file */
				System.IO.FileInfo fI = new System.IO.FileInfo(pTabFile);
				System.IO.FileInfo fIB = new System.IO.FileInfo(pTabBak);
				// A failure while moving the old table is reported but does not stop the new one
				// from being written.
				if ( fI.Exists ){
					fIB.Delete();
					fI.MoveTo(pTabBak);
				}
			} catch (Exception e){
				Common.ReportError("GenPrimeTable", e.Message);
			}
			try {
				try {
					outF = new System.IO.StreamWriter(pTabFile, false);  // new for each run - overwrite
					if ( !Common.quiet ){
						MultiID.WriteDLn("File " + pTabFile + " opened for writing");
						Common.WCurDir(pTabFile);
						MultiID.WriteTLn2("Generating prime number table with " + n + " primes");
					} /*endif*/
					System.Windows.Forms.DateTimePicker iDT = new System.Windows.Forms.DateTimePicker();  // Just to time-date the file
					string today = iDT.Value.ToString();
					outF.WriteLine(Global.pName + " - Prime Number Table - " + today);
					outF.WriteLine("First column is prime index the rest are consecutive primes");
					// NPrime needs blocks of at least 2 primes.
					n2 = Math.Max(2, 1 + (n - 1) / 5);
					new NPrimes(n2, 200000);
					nP  = 0;
					int j = n2;
					do{
						NPrimes.NPrime(j);
						for (i = 1; i <= j; i++ ){
							nP = nP + 1;
							p = NPrimes.iP[i];
							if ( nP == 1 || nP%10 == 0 ) {
								outF.Write(nL + nP);
							} /*endif*/
							outF.Write(" " + p);
							if ( nP >= n ){
								break;
							} /*endif*/
						}
						if ( nP >= n ){
							break;
						} else{
							if ( !Common.quiet ){
								MultiID.WriteLn(nP + " " + p);
							} /*endif*/
						} /*endif*/
						MultiID.MuInterrupt();
					} while (!MultiID.muAbort);
				} catch (Exception e){
					Common.ReportError("GenPrimeTable", e.Message);
				}
			} finally{
				if ( outF != null){
					outF.WriteLine( nL + "End of file " + pTabFile);
					outF.Close();
				}
				if (!Common.quiet && !MultiID.muAbort ){
					MultiID.WriteLn(nP + " " + p);
				} /*endif*/
				System.IO.Directory.SetCurrentDirectory(presentDir);
				NPrimeDone();
			}
		}

		/// <summary>
		/// Returns the nP-th prime for nP = |value|, walking primes in blocks of j (nP kept within
		/// 20..10000) until the count reaches nP; for 5 the walk stops at 11. Zero leaves the entry
		/// unchanged. The entry is resized to 4 words before the prime, held as a double, is
		/// stored.
		/// </summary>
		public static void PrimePiI(int nI){
			int i, j;
			double nP;
			double nF = 0;
			double p = 0;
			int wx = 0;
			bool gotIt = false;

			MultiID.ADDiag("Inverse of Prime Pi Function:");
			MultiID.GetDbSI(out nP, Common.nList[nI]);
			nP = Math.Abs(nP);
			if ( nP == 0 ){
				return;
			}
			if ( nP > 10000 ){
				j = 10000;
			} else if ( nP < 20 ){
				j = 20;
			} else {
				j = (int)nP;
			} /*endif*/
			new NPrimes(j, 200000);
			do{
				NPrimes.NPrime(j);
				for (i = 1; i <= j; i++ ){
					nF = nF + 1;
					p = NPrimes.iP[i];
					if ( nF >= nP ){
						gotIt = true;
						break;
					} /*endif*/
				}  /*i*/
				MultiID.MuInterrupt();
				if ( MultiID.statReq2){
					MultiID.WriteTLn("Pi(" + p + ") = " + nF, ref wx);
					RunForm.FocusBothUs();
					MultiID.statReq2 = false;
				} /*endif*/
			} while (!gotIt && !MultiID.muAbort);
			MultiID.ReSizeSI(4, Common.nList[nI]);
			MultiID.SetToDbSI(p, Common.nList[nI]);
			NormN(nI);
		}

		/// <summary>
		/// Counts the primes not above nP = |value|: the walk stops at the first prime of at least
		/// nP, which counts only if it equals nP. For 10, the primes 2, 3, 5, 7, 11 give 5, less 1
		/// for 11, so 4. The block size is nP / 2, kept between 10 and 10000.
		/// </summary>
		public static void PrimePi(int nI){
			int nI2;
			int j;
			double nP, nF;
			double p = 0;
			bool gotIt = false;
			int wx = 0;
			MultiID.ADDiag("Prime Pi Function:");
			MultiID.GetDbSI(out nP, Common.nList[nI]);
			nP = Math.Abs(nP);
			if ( nP > 20000 ){  // Avoid unnecessary Sieve
				nI2 = 10000;
			} else if ( nP < 20 ){
				nI2 = 10;
			} else{
				nI2 = (int)(nP/2);
			} /*endif*/
			new NPrimes(nI2, 200000);
			nF = 0;
			do{
				NPrimes.NPrime(nI2);
				for (j = 1; j <= nI2; j++ ){
					nF = nF + 1;
					p = NPrimes.iP[j];
					if ( p >= nP ){
						gotIt = true;
						if ( p > nP ){
							nF = nF - 1;
						} /*endif*/
						break;
					} /*endif*/
				}  /*i*/
				MultiID.MuInterrupt();
				if ( MultiID.statReq2){
					MultiID.WriteTLn("Pi(" + p + ") = " + nF, ref wx);
					RunForm.FocusBothUs();
					MultiID.statReq2 = false;
				} /*endif*/
			} while (!gotIt && !MultiID.muAbort );
			MultiID.SetToDbSI(nF, Common.nList[nI]);
			NormN(nI);
		}

		/// <summary>
		/// Factors the magnitude of entry nI by trial division, taking primes 10000 at a time, and
		/// prints 'n = p^k * ... .' as it goes. nI is divided down in place. Each prime divides
		/// while the remainder is zero. The search ends when CompN(nQ, iD) &gt; 0, meaning the
		/// prime exceeds the last quotient, so any remainder other than 1 is prime and is printed
		/// with power 1. For 12, 2 divides twice and leaves 3; the quotient 1 is below 2, giving 12
		/// = 2^2 * 3^1.
		/// </summary>
		public static void PrimeFAB(int nI){
			int w = 0;
			int iReLen = 4;
			int iQLen = 4;
			double nP = 0;
			int iD, p;
			int k, nQ, iRe;
			double pD;
			bool ended = false;
			bool gotIt = false;
			PrimeFA.complete = false;

			MultiID.ADDiag("Prime factor algorithm b:");
			if ( MultiID.EQ1UI(0, Common.nList[nI]) ){
				MultiID.WriteDLn("0 = 0.");
				return;
			}else if ( MultiID.EQ1UI(1, Common.nList[nI]) ){
				MultiID.WriteDLn("1 = 1^1.");
				return;
			}
			Common.nList[nI].S = false;
			Common.DoubleSpace();
			MultiID.WriteSI(Common.nList[nI], ref w);
			MultiID.WriteT(" = ", ref w);
			Common.InitNAdd(Common.nList[nI].N, "PrimeFAB-qI", out nQ);
			Common.InitNAdd(iReLen, "PrimeFAB-dI", out iD);
			Common.InitNAdd(iQLen, "PrimeFAB-rI", out iRe);
			p = 10000;
			new NPrimes(p, 200000);
			ended = false;
			do{
				NPrimes.NPrime(p);
				for (k = 1; k <= p; k++ ){
					nP = nP + 1;
					pD = NPrimes.iP[k];
					MultiID.SetToDbSI(pD, Common.nList[iD]);
					int cnt = 0;
					do{
						MultiID.DivQRSI(Common.nList[nI], Common.nList[iD], Common.nList[iRe], Common.nList[nQ]);
						if (MultiID.muAbort){ break; }
						if (!Common.ZTestN(iRe)){
							break; }
						SetToII(nQ, nI);
						cnt = cnt + 1;
					} while (true);  /*endless DO*/
					if (MultiID.muAbort){ break; }
					if (cnt != 0){
						// Here ended only records that a factor has been printed, so the next one
						// is preceded by ' * '.
						if (ended){
							MultiID.WriteT(" * ", ref w);
						} /*endif*/
						MultiID.WriteSI(Common.nList[iD], ref w, 0, false);
						MultiID.WriteT("^" + cnt, ref w);
						ended = true;
						cnt = 0;
					}
					if (CompN(nQ, iD) > 0){
						if (!MultiID.EQ1UI(1, Common.nList[nI])){
							if (ended){
								MultiID.WriteT(" * ", ref w);
							} /*endif*/
							MultiID.WriteSI(Common.nList[nI], ref w, 0, false);
							MultiID.WriteT("^" + 1, ref w);
						} /*endif*/
						gotIt = true;
					} /*endif*/
					if (MultiID.muAbort || gotIt){ break; }
				}  /*i*/
				MultiID.MuInterrupt();
				if (MultiID.muAbort){
					w = 0;
				} /*endif*/
				if (MultiID.statReq2){
					w = 0;
					Common.SingleSpace();
					MultiID.WriteT("(Testing ", ref w);
					MultiID.ShortWrSI(40, Common.nList[nI], ref w);
					MultiID.WriteT(" / ", ref w);
					MultiID.WriteSI(Common.nList[iD], ref w);
					MultiID.WriteTLn(")", ref w);
					RunForm.FocusBothUs();
					MultiID.statReq2 = false;
				} /*endif*/
			} while (!gotIt && !MultiID.muAbort );
			if (gotIt){
				MultiID.WriteT(".", ref w);
				MultiID.WriteLn2();
			} /*endif*/
			Common.LDelete(iRe);
			Common.LDelete(iD);
			Common.LDelete(nQ);
			NPrimeDone();
		}

		/// <summary>
		/// Generates Bernoulli numbers up to the index in nI, with bounds 4 to maxBern + 1; an
		/// index past maxBern is reported and sets muErr.
		/// </summary>
		public static void GenBern(int nI){
			double  i;
			MultiID.GetDbInSI(out i, 4, Common.maxBern + 1, Common.nList[nI]);
			int j = (int)i;
			if ( j > Common.maxBern){
				Common.ReportError("GenBern", "n > " + Common.maxBern + ", too large for Bernoulli number");
				MultiID.muErr = true;
				return;
			}
			Common.GenBernI(j);
		}

		/// <summary>
		/// Euler counterpart of GenBern, with bounds 4 to maxEuler + 1.
		/// </summary>
		public static void GenEuler(int nI){
			double  i;
			MultiID.GetDbInSI(out i, 4, Common.maxEuler + 1, Common.nList[nI]);
			int j = (int)i;
			if ( j > Common.maxEuler){
				Common.ReportError("GenEuler", "n > " + Common.maxEuler + ", too large for Euler number");
				MultiID.muErr = true;
				return;
			}
			Common.GenEulerI(j);
		}

		/// <summary>
		/// Denominator of the Bernoulli number B_i; BernN gives numerators with the same case
		/// split. A negative i gives 1. i = 0 gives 1 (B_0 = 1), i = 1 gives 2 (B_1 = -1/2 with
		/// BernN's -1), and odd i above 1 gives 1 (B_i = 0). Even i is looked up at bernD[i / 2],
		/// so i = 10 uses entry 5; the table is generated when i / 2 exceeds nBern. A value longer
		/// than one word counts as too large.
		/// </summary>
		public static void BernD(MultiSI nSI, MultiSI z){
			int i;
			if ( nSI.S){
				bo = z | 1;
				return;
			}
			if ( nSI.N > 1){
				i = Common.maxBern+1;
			} else {
				/* 1-word U-Int */
				MultiID.Get1SI(out i, nSI);
			}
			if ( i > Common.maxBern){
				Common.ReportError("BernD", "n > " + Common.maxBern + ", too large for Bernoulli number");
				MultiID.muErr = true;
				bo = z | 1;
				return;
			}
			if ( i == 0){
				bo = z | 1;
				return;
			}
			if (i == 1){
				bo = z | 2;
				return;
			}
			if ( (i & 1) == 1){
				bo = z | 1;
				return;
			}
			if ( i/2 > Common.nBern){
				Common.GenBernI(i);
			} /*endif*/
			if (MultiID.muErr || MultiID.muAbort){
				bo = z | 1;
				return;
			}
			bo = z | Common.bernD[i/2];
		}  /*proc*/


		/// <summary>
		/// Numerator counterpart of BernD: 0 for negative i or odd i above 1, 1 for i = 0, -1 for i
		/// = 1, and otherwise bernN[i / 2].
		/// </summary>
		public static void BernN(MultiSI nSI, MultiSI z){
			int i;
			if ( nSI.S){
				bo = z | 0;
				return;
			}
			if ( nSI.N > 1){
				i = Common.maxBern+1;
			} else {
				/* 1-word U-Int */
				MultiID.Get1SI(out i, nSI);
			}
			if ( i > Common.maxBern){
				Common.ReportError("BernN", "n > " + Common.maxBern + ", too large for Bernoulli number");
				MultiID.muErr = true;
				bo = z | 0;
				return;
			}
			if ( i == 0){
				bo = z | 1;
				return;
			}
			if (i == 1){
				bo = z | -1;
				return;
			}
			if ( (i & 1)==1){
				bo = z | 0;
				return;
			}
			if ( i/2 > Common.nBern){
				Common.GenBernI(i);
			} /*endif*/
			if (MultiID.muErr || MultiID.muAbort){
				bo = z | 0;
				return;
			}
			bo = z | Common.bernN[i/2];
		}

		/// <summary>
		/// Euler number E_i: 0 for negative or odd i; E_0 = 1, E_2 = -1 and E_4 = 5 directly;
		/// higher values from euler[i / 2], which is generated when i / 2 exceeds nEuler.
		/// </summary>
		public static void Euler(MultiSI nSI, MultiSI z){
			int i;
			double f;
			if ( nSI.S ){
				bo = z | 0;
				return;
			}
			MultiID.GetDbInSI(out f, 0, Common.maxEuler + 1, nSI);
			i = (int)f;
			if (i > Common.maxEuler){
				Common.ReportError("Euler", "n > " + Common.maxEuler + ", too large for Euler number");
				MultiID.muErr = true;
				bo = z | 0;
				return;
			}
			if ( (i & 1) == 1){
				bo = z | 0;
				return;
			}
			if ( i == 0){
				bo = z | 1;
				return;
			}  //+1
			if ( i == 2){
				bo = z | -1;
				return;
			}  //-1
			if ( i == 4){
				bo = z | 5;
				return;
			}  //+5
			if ( i/2 > Common.nEuler){
				Common.GenEulerI(i);
			} /*endif*/
			if (MultiID.muErr || MultiID.muAbort){
				bo = z | 0;
				return;
			}
			bo = z | Common.euler[i/2];
		}  /*proc Euler end def*/

		/// <summary>
		/// Binomial coefficient C(a, b) into z, 0 when b is negative or b &gt; a. A negative a uses
		/// C(a, b) = (-1)^b C(b - a - 1, b), with the sign taken from b's parity. b is replaced by
		/// a - b when above a / 2, so the product runs over the smaller one. Starting from f0 = a -
		/// b + 1, each step multiplies by the next numerator and divides by the next denominator;
		/// every intermediate is itself a binomial coefficient, so the division is exact. For C(5,
		/// 2): f0 = 4, then 4 * 5 / 2 = 10.
		/// </summary>
		public static void Bino(MultiSI a, MultiSI b, MultiSI z){
			bool s = false;
			if ( b.S ){
				MultiID.ClearSI(z);
				return;
			}
			MultiSI a1 = new MultiSI(a.N);
			MultiID.SetToSI(a, a1);
			if ( a1.S ){
				bo = a1 | b - a - 1;
				s = (b.V[0] & 1) == 1;
			}
			if ( MultiID.CompSI(a1, b) > 0 ){
				MultiID.ClearSI(z);
				MultiID.DoneSI(a1);
				return;
			}
			MultiSI b1 = new MultiSI(b.N);
			MultiID.SetToSI(b, b1);
			MultiSI f0 = new MultiSI(MultiID.mMax);
			bo = f0 | a1/2;
			// By CompSI's sign rule this tests b1 > a1 / 2.
			if ( MultiID.CompSI(f0, b1) > 0 ) {
				bo = b1 | a1-b1;
			} /*endif*/
			if ( MultiID.ZTestSI(b1) ){
				MultiID.SetToSI(MultiID.sOne, z);
				z.S = s;
				MultiID.DoneSI(f0);
				MultiID.DoneSI(b1);
				MultiID.DoneSI(a1);
				return;
			} /*endif*/
			// The loop counter is an int, so a b1 above int.MaxValue is reported as too large
			// instead.
			bo = f0 | int.MaxValue;  // overflow
			if ( MultiID.CompSI(f0, b1) > 0 ) {
				MultiID.ClearSI(z);
				MultiID.MuWriteErr("BinoSI: numbers too large for binomial coefficient");
			} else{
				MultiSI j0 = new MultiSI(a1.N);
				MultiSI j1 = new MultiSI(b1.N);
				bo = j0 | a1 - b1 + 1;
				bo = j1 | 1;
				bo = f0 | j0;
				double  f;
				MultiID.GetDbSI(out f, b1);
				int m = (int)f;
				for (int j = 1; j < m; j++){
					MultiID.MuInterrupt();
					if ( MultiID.muAbort){
						MultiID.ClearSI(f0);
						s = false;
						break;
					}  /*endif*/
					if ( MultiID.statReq2){
						MultiID.WriteLn("BinoSI: Done " + j + " of " + f);
						RunForm.FocusBothUs();
						MultiID.statReq2 = false;
					}  /*endif*/
					bo = j0 | j0 + 1;
					bo = j1 | j1 + 1;
					bo = f0 | f0 * j0/j1;
				}  /*endfor j*/
				MultiID.SetToSI(f0, z);
				z.S = s;
				MultiID.DoneSI(j1);
				MultiID.DoneSI(j0);
			}  /*endif*/
			MultiID.DoneSI(f0);
			MultiID.DoneSI(b1);
			MultiID.DoneSI(a1);
		}  /*endproc*/  /*enddef*/
	}  /* end of Class Calc */

}  /* end of namespace */
