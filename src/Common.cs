/*
 * Holds the interpreter's shared static state and the routines around it: the number list nList
 * with its counts, the echo, auto-display and quiet flags, the command history, the log file and
 * the learn line. RunLine records a typed line, may refresh LastTop, and passes the line to RunL.
 * RunL handles '@', Rem and Echo, then hands the rest of the text to the Calc parsers one command
 * at a time until the text is used up or muErr, muAbort or tQuitReq is set. The parsing helpers
 * all consume st from the front by reference. The Bernoulli and Euler tables are built on demand
 * from one shared zigzag table, which is dropped only once both tables are empty.
 */
using System;
using System.IO;
using System.Numerics;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
namespace MyNamespace
{
	public class Common
	{
		/// <summary>
		/// Entries live at 1..cList, so index 0 serves as "not found" for LFind; mList is the count
		/// past which InitNAdd reports an error.
		/// </summary>
		public static MultiN[] nList;
		/// <summary>
		/// Only selectFilter has an initializer here; every other field in this declaration starts
		/// at 0.
		/// </summary>
		public static int mList, cList, iTop, lastTop, comI, lrnL, exX, nMax, mComs, pri, selectFilter = 1;
		public static bool quiet, running, autoD, echoB, saveTop, noChange, configUp, tQuitReq;
		public static string oldField, prSt, delim, homeDir, logFile, selectFile = "", selectPath;
		public static StreamWriter logF;
		public static List<string> hist;
		/// <summary>
		/// nBern and nEuler are the highest k stored so far in the tables below, and -1 when a
		/// table is empty.
		/// </summary>
		public static int maxBern, maxEuler, nBern, nEuler;
		/// <summary>
		/// bernN[k] and bernD[k] are the numerator and the lowest-terms denominator of B(2k);
		/// euler[k] is E(2k).
		/// </summary>
		public static MultiSI[] bernN, bernD, euler;

		// Zigzag numbers A(0..): A(2k-1) are the tangent numbers, A(2k) the secant numbers.
		// zRow is the last row of Seidel's triangle, so both tables grow from where they stand.
		private static List<BigInteger> zz;
		/// <summary>
		/// ZigTo keeps zRow.Length equal to zz.Count, since row m of the triangle has m + 1 entries
		/// and ends in A(m).
		/// </summary>
		private static BigInteger[] zRow;

		/// <summary>
		/// Runs from Calc() after the list and the flags are set: resets only what Common keeps
		/// between commands (history, Bernoulli and Euler tables, the quit request).
		/// </summary>
		public Common(){
			// mComs is the number of history lines ReSizeHist keeps.
			hist = new List<string>();
			mComs = 100;
			// Building either table to its limit takes about a minute here.
			maxBern = 4000;
			maxEuler = 4000;
			// Both counts are set to -1 before the Clear calls, so each Clear sees the other table
			// as empty and drops zz and zRow.
			nBern = -1;
			nEuler = -1;
			ClearBern();
			ClearEuler();
			tQuitReq = false;
		}

  /*******************************************************************************************/
		// The interpreter

		/// <summary>
		/// A line typed in the run window.
		/// </summary>
		public static void RunLine(string line){
			// w is the output column passed to WriteNV for the auto-display.
			int w = 0;
			string f = line.Trim();
			// Blank lines stay out of the history; ReSizeHist then drops the oldest entries beyond
			// mComs.
			if ( f != "" ){
				hist.Add(line);
				ReSizeHist(mComs);
			}
			// These flags are reset for every line, so an error or abort left by the previous line
			// does not stop this one.
			MultiID.muAbort = false;
			MultiID.muErr = false;
			MultiID.statReq2 = false;
			Stopwatch sw = Stopwatch.StartNew();
			try{
				// A line led by LX or LT reads LastTop, so it is not overwritten first.
				f = GetField(ref f);
				if ( saveTop && f != "LX" && f != "LT" ){
					LFindAdd("LastTop", out lastTop);
					Calc.SetToII(iTop, lastTop);
				}
				RunL(line);
				// After the whole line has run, the top number is shown unless a quit was
				// requested.
				if ( autoD && !tQuitReq ){
					SingleSpace();
					WriteNV(nList[iTop], ref w);
					MultiID.WriteLn();
				}
			} catch (Exception e){
				// Any exception thrown while the line runs becomes an error report, and
				// ReportError sets muErr.
				ReportError("RunLine", e.Message);
			}
			// The time covers the whole line, including the auto-display, and is printed even
			// after an error.
			if ( MultiID.timeIt ){
				SingleSpace();
				MultiID.WriteLn("Time: " + sw.Elapsed.TotalSeconds.ToString("0.000") + " s");
			}
		}

		/// <summary>
		/// Runs one line: Rem, Echo On/Off, '@' and the echo, then command after command.
		/// </summary>
		private static void RunL(string st){
			int resSav = 0;
			string fName = "";
			// The '@' prefix turns off the echo for this line only; echoB itself is unchanged.
			bool show = echoB;
			st = st.Trim();
			if ( st.StartsWith("@") ){
				show = false;
				st = st.Substring(1).Trim();
			}
			if ( show && st != "" ){
				DoubleSpace();
				MultiID.WriteLn(st);
			}
			// Rem and Echo are matched in capitals, so "rem" and "echo off" work; "REMARK" is not
			// a remark and goes on to the command loop.
			string u = st.ToUpper();
			if ( u == "REM" || u.StartsWith("REM ") ){
				return;
			}
			// "Echo" followed by anything other than On or Off is not consumed here, and the full
			// line goes to the command loop.
			if ( u.StartsWith("ECHO ") ){
				u = u.Substring(5).Trim();
				if ( u == "ON" || u == "OFF" ){
					echoB = u == "ON";
					return;
				}
			}
			// The parsers are tried in order (procedure, assignment, constant, primitive), each
			// taking st by reference; text that none of them accepts makes ReportSin empty st and
			// set muErr, which ends the loop.
			while ( st != "" && !MultiID.muErr && !MultiID.muAbort && !tQuitReq ){
				if ( Calc.AProcedure(ref st, ref resSav, ref fName) ){
					Calc.ChkResSav(resSav, fName);
				} else if ( Calc.Assignment(ref st, ref iTop) ){
				} else if ( Calc.Constant(ref st, iTop) ){
				} else if ( Calc.Primitive(ref st, iTop) ){
				} else{
					ReportSin("Unknown command: |", ref st);
				}
			}
		}

  /*******************************************************************************************/
		// The list

		public static void InitN(int m, string name, int idx){
			nList[idx] = new MultiN(m, name);
		}

		/// <summary>
		/// Appends a new MultiN with room for m words at cList + 1 and returns that index.
		/// </summary>
		public static void InitNAdd(int m, string name, out int idx){
			if ( cList >= mList ){
				// Reported, but the entry is still made so the caller's temporaries stay paired.
				ReportError("InitNAdd", "more than " + mList + " numbers in the list");
				// The array grows to cList + 2 so that index cList + 1 exists: with Length 11 and
				// cList 10 it becomes 12.
				if ( cList + 1 >= nList.Length ){
					Array.Resize(ref nList, cList + 2);
				}
			}
			cList++;
			idx = cList;
			InitN(m, name, idx);
		}

		/// <summary>
		/// Every entry above idx moves down one place, so each index above idx now names the entry
		/// one place higher than before.
		/// </summary>
		public static void LDelete(int idx){
			int i;
			for (i = idx; i < cList; i++){
				nList[i] = nList[i + 1];
			}
			nList[cList] = null;
			cList--;
		}

		/// <summary>
		/// The search is linear over 1..cList and ignores case, so "Top" finds "TOP".
		/// </summary>
		public static void LFind(string name, out int idx){
			int i;
			for (i = 1; i <= cList; i++){
				if ( string.Equals(nList[i].Nm, name, StringComparison.OrdinalIgnoreCase) ){
					idx = i;
					return;
				}
			}
			idx = 0;
		}

		public static void LFindAdd(string name, out int idx){
			LFind(name, out idx);
			if ( idx == 0 ){
				InitNAdd(1, name, out idx);
			}
		}

		public static bool ZTestN(int nI){
			return MultiID.ZTestSI(nList[nI]);
		}

		/// <summary>
		/// A zero keeps its plus sign, so negating never produces -0.
		/// </summary>
		public static void ChSN(int nI){
			if ( !ZTestN(nI) ){
				nList[nI].S = !nList[nI].S;
			}
		}

		public static void WriteNV(MultiN x, ref int w){
			Calc.WriteNV(null, null, x, ref w, 0);
		}

		public static void ReDimPreserve(ref int[] a, int len){
			Array.Resize(ref a, len);
		}

		/// <summary>
		/// Gives "" when n is 0 or negative.
		/// </summary>
		public static string StringOf(int n, string s){
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < n; i++){
				sb.Append(s);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Replaces the single character at index i with s, which may be of any length.
		/// </summary>
		public static void ReplaceAt(ref string st, int i, string s){
			st = st.Substring(0, i) + s + st.Substring(i + 1);
		}

  /*******************************************************************************************/
		// Parsing helpers

		/// <summary>
		/// The name at the start of st in capitals; st is not changed.
		/// </summary>
		public static string GetField(ref string st){
			// Stops at a blank or at any character found in delim, so delim must be set first; for
			// "lt=5" with '=' in delim the result is "LT".
			int i = 0;
			while ( i < st.Length && st[i] != ' ' && delim.IndexOf(st[i]) < 0 ){
				i++;
			}
			return st.Substring(0, i).ToUpper();
		}

		/// <summary>
		/// Only blanks are trimmed after the n characters, not tabs.
		/// </summary>
		public static void DelNPBls(ref string st, int n){
			if ( n >= st.Length ){
				st = "";
			} else{
				st = st.Substring(n).TrimStart(' ');
			}
		}

		/// <summary>
		/// Only an ASCII letter can start a variable; the name keeps the case it was typed in, is
		/// found without regard to case, and is created with one word if new.
		/// </summary>
		public static bool Variable(ref string st, out int idx){
			idx = 0;
			if ( st == "" || !((st[0] >= 'A' && st[0] <= 'Z') || (st[0] >= 'a' && st[0] <= 'z')) ){
				return false;
			}
			int n = GetField(ref st).Length;
			LFindAdd(st.Substring(0, n), out idx);
			DelNPBls(ref st, n);
			return true;
		}

		public static void EnterN(ref string st, int nI){
			int i;
			// i is the count of characters that Calc.ValueN read, and those are dropped together
			// with the blanks after them.
			Calc.ValueN(st, out i, nI);
			DelNPBls(ref st, i);
		}

		/// <summary>
		/// st starts with '"': returns the trimmed text up to the next '"' and leaves st at that
		/// quote ("" when there is none).
		/// </summary>
		public static string FileNm(ref string st){
			string fName;
			// The search starts at 1 to skip the opening quote; the caller still has to remove the
			// closing quote that st is left on.
			int p = st.IndexOf('"', 1);
			if ( p < 0 ){
				fName = st.Substring(1);
				st = "";
			} else{
				fName = st.Substring(1, p - 1);
				st = st.Substring(p);
			}
			return fName.Trim();
		}

		public static void FixFName(ref string fName, string ext){
			fName = fName.Trim();
			// The extension is added only when no dot follows the last separator: "a.b/c" gets
			// ".ext", while "c.txt" stays as it is.
			int sep = Math.Max(fName.LastIndexOf('/'), fName.LastIndexOf('\\'));
			if ( fName.LastIndexOf('.') <= sep ){
				fName = fName + "." + ext;
			}
		}

		public static void ReportSin(string msg, ref string st){
			// msg is printed directly followed by the rest of the line, such as "Unknown command:
			// |foo"; clearing st ends RunL's loop.
			SingleSpace();
			MultiID.WriteLn(msg + st);
			MultiID.muErr = true;
			st = "";
		}

		public static void ReportError(string where, string msg){
			SingleSpace();
			MultiID.WriteLn("Error in " + where.TrimEnd(':') + ": " + msg);
			MultiID.muErr = true;
		}

		public static void DoubleSpace(){
			// nLs counts the line ends already at the end of the output, so only enough are
			// written to reach one blank line: with nLs 1, one more is written.
			for (int i = MultiID.nLs; i < 2; i++){
				MultiID.WriteLn();
			}
		}

		public static void SingleSpace(){
			if ( MultiID.nLs == 0 ){
				MultiID.WriteLn();
			}
		}

  /*******************************************************************************************/
		// Files

		public static bool OpenRead(out StreamReader inF, string fName, out string badST){
			// On failure the reason and the directory the name resolves to are printed, but,
			// unlike ChkWrite, muErr is not set.
			badST = "";
			try{
				inF = new StreamReader(fName);
				return true;
			} catch (Exception e){
				inF = null;
				badST = e.Message;
				SingleSpace();
				MultiID.WriteLn("Cannot read file " + fName + ": " + badST);
				WCurDir(fName);
				return false;
			}
		}

		public static bool ChkWrite(out StreamWriter outF, string fName, string st){
			try{
				// An existing file is overwritten; st is added to the end of the "opened" message.
				outF = new StreamWriter(fName, false);
			} catch (Exception e){
				outF = null;
				ReportError("ChkWrite", "cannot write file " + fName + ": " + e.Message);
				WCurDir(fName);
				return false;
			}
			if ( !quiet ){
				MultiID.WriteDLn("File " + fName + " opened for writing" + st);
			}
			return true;
		}

		/// <summary>
		/// Prints the directory of the full path of fName, which is not always the current
		/// directory.
		/// </summary>
		public static void WCurDir(string fName){
			MultiID.WriteLn("Directory: " + Path.GetDirectoryName(Path.GetFullPath(fName)));
		}

		public static void ChangeDir(ref string st){
			// st must start with a quote, as FileNm expects.
			string dir = FileNm(ref st);
			try{
				Directory.SetCurrentDirectory(dir);
			} catch (Exception e){
				ReportError("ChDir", "unknown directory \"" + dir + "\": " + e.Message);
				return;
			}
			SingleSpace();
			MultiID.WriteLn("Current directory: " + Directory.GetCurrentDirectory());
		}

		/// <summary>
		/// Runs the lines of a code file; an error stops only its own line.
		/// </summary>
		public static bool RunFile(string fName){
			StreamReader inF;
			string badST, line;
			if ( !OpenRead(out inF, fName, out badST) ){
				return false;
			}
			using ( inF ){
				while ( (line = inF.ReadLine()) != null ){
					// muErr is cleared before each line, so an error stops only that line; lines
					// run through RunL, so they skip the history, LastTop and the auto-display.
					MultiID.muErr = false;
					RunL(line);
					if ( MultiID.muAbort || tQuitReq ){
						break;
					}
				}
			}
			// Cleared again so the caller does not see an error left by the last line.
			MultiID.muErr = false;
			return true;
		}

		public static DialogResult MakeReady(){
			// Without the run window there is no one to ask, so the retry is declined.
			if ( !Global.runFormUp ){
				return DialogResult.Cancel;
			}
			return MessageBox.Show("The file could not be opened. Make it ready, then press OK to try again.",
				Global.title, MessageBoxButtons.OKCancel);
		}

		public static void CalReadN(string fName, int xI){
			// One retry is made after the user presses OK; a blank line follows any failed first
			// attempt.
			if ( !Calc.ReadFile(fName, xI) ){
				if ( MakeReady() != DialogResult.OK || !Calc.ReadFile(fName, xI) ){
					MultiID.WriteLn("Aborting file input...");
				}
				MultiID.WriteLn();
			}
		}

  /*******************************************************************************************/
		// History, log, learn line, priority

		public static void ReSizeHist(int n){
			mComs = n;
			// Removes from the front, so the oldest lines go first: with n = 100 and 120 lines,
			// the first 20 are dropped.
			if ( hist.Count > n ){
				hist.RemoveRange(0, hist.Count - n);
			}
		}

		public static void ClearHist(){
			hist.Clear();
		}

		public static void SaveHist(){
			StreamWriter outF;
			// The history file lives in homeDir under pName + "Hist.txt", the same name
			// RestoreHist reads.
			if ( !ChkWrite(out outF, Path.Combine(homeDir, Global.pName + "Hist.txt"), "") ){
				return;
			}
			using ( outF ){
				foreach ( string s in hist ){
					outF.WriteLine(s);
				}
			}
		}

		public static void RestoreHist(){
			try{
				hist = new List<string>(File.ReadAllLines(Path.Combine(homeDir, Global.pName + "Hist.txt")));
			} catch (Exception e){
				ReportError("RestoreHist", e.Message);
				return;
			}
			ReSizeHist(mComs);
		}

		public static void ToggleLogg(){
			if ( MultiID.logg ){
				MultiID.logg = false;
				if ( logF != null ){
					logF.Close();
					logF = null;
				}
				if ( !quiet ){
					MultiID.WriteDLn("Log file " + logFile + " closed");
				}
				return;
			}
			// Calc.CalLFile supplies the log file name; the file is opened for appending, so
			// earlier logs are kept.
			string fName = "";
			Calc.CalLFile(ref fName);
			try{
				logF = new StreamWriter(fName, true);
			} catch (Exception e){
				ReportError("ToggleLogg", "cannot open log file " + fName + ": " + e.Message);
				return;
			}
			// AutoFlush sends each write on to the file at once, so the log stays current while
			// the program runs.
			logF.AutoFlush = true;
			logFile = Path.GetFullPath(fName);
			MultiID.logg = true;
			if ( !quiet ){
				MultiID.WriteDLn("Logging to file " + logFile);
			}
		}

		public static void ClearLog(){
			string fName = "";
			// While logging, the open log is closed and reopened empty under the same name and
			// stays the log; otherwise the file named by Calc.CalLFile is only emptied.
			if ( MultiID.logg ){
				fName = logFile;
				logF.Close();
				logF = null;
			} else{
				Calc.CalLFile(ref fName);
			}
			try{
				StreamWriter outF = new StreamWriter(fName, false);
				if ( MultiID.logg ){
					outF.AutoFlush = true;
					logF = outF;
				} else{
					outF.Close();
				}
			} catch (Exception e){
				// Failing to reopen leaves no log writer, so logging is turned off.
				MultiID.logg = false;
				ReportError("ClearLog", e.Message);
				return;
			}
			if ( !quiet ){
				MultiID.WriteDLn("Log file " + fName + " cleared");
			}
		}

		/// <summary>
		/// X: "X commands" stores the learn line and runs it exX times; a bare X runs the stored one.
		/// </summary>
		public static void CalExLrn(ref string st){
			// st starts with the X command letter, which Substring(1) skips.
			string cmd = st.Substring(1).Trim();
			st = "";
			// The learn line is stored as the name of a list entry, and lrnL 0 means there is none
			// yet.
			if ( cmd != "" ){
				// The blank keeps "X" apart from the commands in the line CalWriteConfig writes.
				if ( lrnL == 0 ){
					InitNAdd(1, "Lrn:  " + cmd, out lrnL);
				} else{
					nList[lrnL].Nm = "Lrn:  " + cmd;
				}
			} else if ( lrnL != 0 ){
				// Substring(5) of "Lrn:  cmd" keeps one of the two blanks, giving " cmd"; RunL
				// trims it, and CalDLrn prints it as "Learn line: cmd".
				cmd = nList[lrnL].Nm.Substring(5);
			}
			if ( cmd == "" ){
				return;
			}
			// With exX 0 or less the line never runs; an error, abort or quit stops the repeats.
			for (int j = 0; j < exX; j++){
				if ( MultiID.muErr || MultiID.muAbort || tQuitReq ){
					break;
				}
				RunL(cmd);
				// Lets the run window handle its events between runs, so an abort can be seen.
				MultiID.MuInterrupt();
			}
		}

		public static void CalDLrn(ref string st){
			st = "";
			DoubleSpace();
			if ( lrnL == 0 ){
				MultiID.WriteLn("Learn line: none,  K = " + exX);
			} else{
				MultiID.WriteLn("Learn line:" + nList[lrnL].Nm.Substring(5) + ",  K = " + exX);
			}
		}

		public static void SetPriority(int n){
			ProcessPriorityClass[] cls = { ProcessPriorityClass.Idle, ProcessPriorityClass.BelowNormal,
				ProcessPriorityClass.Normal, ProcessPriorityClass.AboveNormal, ProcessPriorityClass.High };
			// n is clamped to -2..2 and maps in order onto Idle, BelowNormal, Normal, AboveNormal,
			// High; pri changes only when the system accepts the class.
			n = Math.Max(-2, Math.Min(2, n));
			try{
				Process.GetCurrentProcess().PriorityClass = cls[n + 2];
				pri = n;
			} catch (Exception){
				// Mono on Linux throws here when raising the priority (or lowering nice back)
				// is not allowed.
				ReportError("SetPriority", "the system refused priority " + n);
			}
		}

		public static void DisplayPriority(){
			// pri stays within -2..2 because SetPriority changes it only to a clamped value, so
			// nm[pri + 2] is in range.
			string[] nm = { "Idle", "BelowNormal", "Normal", "AboveNormal", "High" };
			SingleSpace();
			MultiID.WriteLn("Priority = " + pri + " (" + nm[pri + 2] + ")");
		}

  /*******************************************************************************************/
		// Bernoulli and Euler numbers

		/// <summary>
		/// Extends zz to A(n); false when aborted.
		/// </summary>
		private static bool ZigTo(int n){
			int m, k;
			if ( zz == null ){
				zz = new List<BigInteger>();
				zz.Add(BigInteger.One);
				zRow = new BigInteger[] { BigInteger.One };
			}
			// Each new row starts at 0 and adds the previous row read backwards: {1} gives {0,1},
			// so A(1) = 1; then {0,1,1}, so A(2) = 1; then {0,1,2,2}, so A(3) = 2.
			while ( zz.Count <= n ){
				m = zz.Count;
				BigInteger[] r = new BigInteger[m + 1];
				r[0] = BigInteger.Zero;
				for (k = 1; k <= m; k++){
					r[k] = r[k - 1] + zRow[m - k];
				}
				zRow = r;
				zz.Add(r[m]);
				MultiID.MuInterrupt();
				// zz and zRow are both updated before the abort check, so a later call resumes
				// from the last finished row.
				if ( MultiID.muAbort ){
					return false;
				}
			}
			return true;
		}

		private static MultiSI BigSI(BigInteger b){
			MultiSI z = new MultiSI(1);
			MultiID.FromBig(b, z);
			return z;
		}

		/// <summary>
		/// B(2k) = (-1)^(k-1) 2k T(k) / (4^k (4^k - 1)), T(k) = A(2k-1); the denominator in lowest
		/// terms is the product of the primes p with p - 1 dividing 2k (von Staudt-Clausen).
		/// </summary>
		public static void GenBernI(int i){
			int k, d, p, t;
			// i is the index 2n of B, and an odd i rounds down: i = 5 builds up to B(4). k = 0
			// stores B(0) = 1/1.
			int n = i / 2;
			if ( n <= nBern ){
				return;
			}
			if ( bernN.Length <= n ){
				Array.Resize(ref bernN, n + 1);
				Array.Resize(ref bernD, n + 1);
			}
			for (k = nBern + 1; k <= n; k++){
				BigInteger num = BigInteger.One;
				BigInteger den = BigInteger.One;
				if ( k > 0 ){
					// On abort nBern stays at the last finished k, so the next call continues from
					// there.
					if ( !ZigTo(2 * k - 1) ){
						return;
					}
					// For each divisor d of 2k, p = d + 1 is tested by trial division; the loop
					// ends with t*t > p exactly when no factor was found. For k = 1, p = 2 and 3
					// give a denominator of 6.
					for (d = 1; d <= 2 * k; d++){
						if ( (2 * k) % d == 0 ){
							p = d + 1;
							for (t = 2; t * t <= p && p % t != 0; t++){
							}
							if ( t * t > p ){
								den *= p;
							}
						}
					}
					// p4 = 4^k. For k = 2: den = 2*3*5 = 30, A(3) = 2, so num = 2*4*30/(16*15) =
					// 1, negated below to give B(4) = -1/30.
					BigInteger p4 = BigInteger.One << (2 * k);
					num = zz[2 * k - 1] * (2 * k) * den / (p4 * (p4 - 1));
					if ( (k & 1) == 0 ){
						num = -num;
					}
				}
				bernN[k] = BigSI(num);
				bernD[k] = BigSI(den);
				nBern = k;
			}
		}

		/// <summary>
		/// E(2k) = (-1)^k A(2k).
		/// </summary>
		public static void GenEulerI(int i){
			int k;
			int n = i / 2;
			if ( n <= nEuler ){
				return;
			}
			if ( euler.Length <= n ){
				Array.Resize(ref euler, n + 1);
			}
			for (k = nEuler + 1; k <= n; k++){
				// A(2k) comes from the same zz that GenBernI uses; k = 1 gives E(2) = -A(2) = -1.
				if ( !ZigTo(2 * k) ){
					return;
				}
				euler[k] = BigSI((k & 1) == 1 ? -zz[2 * k] : zz[2 * k]);
				nEuler = k;
			}
		}

		public static void ClearBern(){
			bernN = new MultiSI[0];
			bernD = new MultiSI[0];
			nBern = -1;
			// zz is dropped only when the Euler table is empty as well, since both tables are
			// built from it.
			if ( nEuler < 0 ){
				zz = null;
				zRow = null;
			}
		}

		public static void ClearEuler(){
			euler = new MultiSI[0];
			nEuler = -1;
			if ( nBern < 0 ){
				zz = null;
				zRow = null;
			}
		}
	}
}
