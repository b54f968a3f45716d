/*
 * Drives the calculator through typed lines on top of CalcTest, which gives each test a fresh temp
 * directory, a new Calc and captured screen text. Results are checked by entry name, by the top
 * entry, by screen text, by files and by static fields. The tests cover operators, learn lines,
 * errors that drop the rest of a line, script files, number files, Save and Restore, ChDir,
 * history, logging, priority, and the Bernoulli and Euler tables. The only static state TearDown
 * undoes is logging, so tests that change priority or flags put them back themselves.
 */
using System;
using System.IO;
using System.Diagnostics;
using NUnit.Framework;

namespace MyNamespace.Tests
{
	[TestFixture]
	public class CommonTests : CalcTest
	{
		/// <summary>
		/// The argument order is the reverse of StringAssert.Contains, which takes the expected
		/// substring first.
		/// </summary>
		void Has(string s, string part){
			StringAssert.Contains(part, s);
		}

		/// <summary>
		/// The message names the substring, so a failure shows which output should not have
		/// appeared.
		/// </summary>
		void Not(string s, string part){
			Assert.IsFalse(s.Contains(part), "unexpected: " + part);
		}

		[Test]
		public void NumberReplacesTopValue(){
			// A bare number is shown in groups of five digits and lands in X.
			Has(Run("12345678901234567890"), "12345 67890 12345 67890");
			Assert.AreEqual("12345678901234567890", Val("X"));
			// After y= with no expression, the next bare number goes to y and cList, the entry
			// count, does not grow.
			Run("y=");
			int n = Common.cList;
			Run("-42");
			Assert.AreEqual("-42", Val("y"));
			Assert.AreEqual(n, Common.cList);
		}

		[Test]
		public void EquationOperators(){
			// The result is 11 only if * and / bind tighter than + and -, and 10/3 truncates to 3.
			Run("y=2+3*4-10/3");
			Assert.AreEqual("11", Top());
			// Each expression pairs with res by index. For example, 12\18 gives 6, 2^3^2 gives 512
			// so ^ groups from the right, and -2^2 gives -4 so the power binds before the sign.
			string[] eq = { "17%5", "12\\18", "2^3^2", "-2^2", "3&0", "3&2", "3|0", "0|0", "!0", "!7",
				"3<4", "4<=3", "4>=4", "4<>4", "4!=5", "5=5", "5>6", "2--3" };
			string[] res = { "2", "6", "512", "-4", "0", "1", "1", "0", "1", "0",
				"1", "0", "1", "0", "1", "1", "0", "222" };
			for (int i = 0; i < eq.Length; i++){
				Run("z=" + eq[i]);
				Assert.AreEqual(res[i], Val("z"), eq[i]);
			}
		}

		[Test]
		public void ProcedureAndLastTop(){
			Has(Run("WriteLn(\"hi\")"), "hi" + Environment.NewLine);
			Run("x=5");
			// LX after ; brings back x's value from before the line, so x is 5 again.
			Run("x=x*3 ; LX");
			Assert.AreEqual("5", Val("x"));
			Run("x=x*2");
			// LX also works on its own line, undoing the x=x*2 of the line before.
			Run("LX");
			Assert.AreEqual("5", Val("x"));
			Run("x=7");
			Run("x=x+1");
			// LT gives back the value held before x=x+1, which is 7.
			Run("LT");
			Assert.AreEqual("7", Val("x"));
			// With SaveTop(0) the held value is no longer refreshed, so LX after x=9 and x=1 still
			// gives 7.
			Run("SaveTop(0)");
			Run("x=9");
			Run("x=1 ; LX");
			Assert.AreEqual("7", Val("x"));
			Run("AutoDisplay(0)");
			// With AutoDisplay(0), an assignment no longer echoes "x =".
			Not(Run("x=6"), "x =");
			Has(Run("Time"), "Time: ");
		}

		[Test]
		public void PrimitivesRunInSequence(){
			// Commands after a number run left to right, split by ;, leaving -49 on top.
			Run("7 S;C");
			Assert.AreEqual("-49", Top());
		}

		[Test]
		public void UnknownCommandSkipsRestOfLine(){
			Run("x=1");
			// The | marks where reading stopped. The error sets muErr and drops the rest of the
			// line, so x=9 never runs.
			Has(Run("Dog ; x=9"), "Unknown command: |Dog ; x=9");
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual("1", Val("x"));
			// The next good line clears muErr.
			Run("x=2");
			Assert.IsFalse(MultiID.muErr);
			Assert.AreEqual("2", Val("x"));
		}

		[Test]
		public void SyntaxErrorSkipsRestOfLine(){
			Run("x=1");
			// A syntax error acts the same way: the | sits after the place where a term was
			// expected, and x keeps 1.
			Has(Run("v=(3+ ; x=9"), "Term expected: +|; x=9");
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual("1", Val("x"));
		}

		[Test]
		public void RunFileRemEchoAndErrors(){
			// Rem lines are skipped, Echo Off hides lines until Echo On, and a leading @ hides one
			// line. An unknown command in a file is reported, but d=7 after it still runs.
			File.WriteAllText("T.XIC", "Rem q=9\n@Echo Off\na=5\nEcho On\nb=a*2\n@c=b+1\nDog\nd=7\n");
			string s = Run("Run(\"T.XIC\")");
			Assert.AreEqual("none", Val("q"));
			Assert.AreEqual("5", Val("a"));
			Assert.AreEqual("11", Val("c"));
			Assert.AreEqual("7", Val("d"));
			Has(s, "b=a*2");
			Not(s, "a=5");
			Not(s, "Echo");
			Not(s, "c=b+1");
			Has(s, "Unknown command: |Dog");
			Has(Run("Run(\"nofile.XIC\")"), "Cannot read file nofile.XIC");
			File.WriteAllText("bad.XIC", "e=1\nx=(\n");
			// The file name is given without .XIC. The syntax error inside the file does not stop
			// the calling line, so after=2 still runs.
			Run("Run(\"bad\") after=2");
			Assert.AreEqual("2", Val("after"));
		}

		[Test]
		public void StatusClickNotCarriedOver(){
			// A status request set before the line must not make Fib print its done message.
			MultiID.statReq2 = true;
			Not(Run("x=Fib(20000)"), "FibSI: Done");
		}

		[Test]
		public void WriteNThenReadN(){
			Run("a=-12345678901234567890123");
			// The name gets the .XIN extension, and ReadN puts the saved negative value back into
			// a.
			Run("WriteN(\"n1\")");
			Assert.IsTrue(File.Exists("n1.XIN"));
			Run("a=0");
			Run("ReadN(\"n1\")");
			Assert.AreEqual("-12345678901234567890123", Val("a"));
		}

		[Test]
		public void XINOutAndXINInNamesUsedByWAndI(){
			Run("XINOut(\"o2\")");
			Run("a=77 W");
			Has(File.ReadAllText("o2.XIN"), "a =");
			Run("XINIn(\"o2\")");
			Run("q=1 I");
			Assert.AreEqual("77", Val("q"));
		}

		[Test]
		public void SaveDollarRestoreBringsListBack(){
			Run("a=-123456789012345678901");
			Run("b=5");
			Run("Save");
			// $ empties the list. Restore brings back each value and makes b the top entry again.
			Run("$");
			Assert.AreEqual("none", Val("a"));
			Run("Restore");
			Assert.AreEqual("-123456789012345678901", Val("a"));
			Assert.AreEqual("5", Val("b"));
			Assert.AreEqual("b", Common.nList[Common.iTop].Nm);
		}

		[Test]
		public void SaveChDirDollarRestore(){
			Directory.CreateDirectory("sub");
			Run("a=42");
			Run("Save");
			Run("ChDir(\"sub\")");
			// Restore after ChDir still finds the saved list and returns to the directory where
			// Save ran.
			Run("$");
			Run("Restore");
			Assert.IsFalse(MultiID.muErr);
			Assert.AreEqual("42", Val("a"));
			Assert.AreEqual(dir, Directory.GetCurrentDirectory());
		}

		[Test]
		public void ModulusRestoredAfterChDir(){
			Directory.CreateDirectory("sub");
			Run("m=1000003");
			Run("%");
			Run("ChDir(\"sub\")");
			Run(">");
			Run("FMB=7");
			// The modulus set by % from m is expected back through > and < after ChDir, with no
			// read error, overwriting FMB=7.
			Not(Run("<"), "Cannot read");
			Assert.AreEqual("1000003", Val("FMB"));
		}

		[Test]
		public void SaveRestoreLearnLineAddsNoEntry(){
			Run("w=1");
			Run("X w=w+1");
			int n = Common.cList;
			Run("Save");
			Run("$");
			Run("Restore");
			// The name has two spaces. Restoring with a learn line set must not add it as a list
			// entry.
			Assert.AreEqual("none", Val("Lrn:  w"));
			Assert.AreEqual(n, Common.cList);
		}

		[Test]
		public void ChDirAndUnknownDirectory(){
			Directory.CreateDirectory("sub");
			string sub = Path.Combine(dir, "sub");
			// ChDir prints the full new path. An unknown directory sets muErr and leaves the
			// current directory unchanged.
			Has(Run("ChDir(\"sub\")"), "Current directory: " + sub);
			Assert.AreEqual(sub, Directory.GetCurrentDirectory());
			Has(Run("ChDir(\"nosuch\")"), "Error in ChDir");
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual(sub, Directory.GetCurrentDirectory());
		}

		[Test]
		public void YDeletesEntryAndKeepsIndices(){
			Run("y=3");
			Run("X w=w+1");
			Run("z=4");
			int n = Common.cList;
			Run("y=");
			// Y removes y, the top after y=. z keeps its value and the learn line survives. A
			// later x= then Y leaves cList unchanged.
			Run("Y");
			Assert.AreEqual("none", Val("y"));
			Assert.AreEqual("4", Val("z"));
			Assert.AreEqual(n - 1, Common.cList);
			Has(Run("B"), "Learn line: w=w+1");
			Run("x=");
			Run("Y");
			Assert.AreEqual(n - 1, Common.cList);
		}

		[Test]
		public void ZListsEntriesFromTop(){
			Run("y=11");
			string s = Run("Z");
			Has(s, "----------------------------------------");
			// Z lists from the highest number down: y (3), LastTop (2), then X (1).
			int iy = s.IndexOf("3: y =");
			Assert.IsTrue(iy >= 0 && iy < s.IndexOf("2: LastTop =") && s.IndexOf("2: LastTop =") < s.IndexOf("1: X ="));
		}

		[Test]
		public void HistorySizeSaveClearRestore(){
			Run("SetC(3)");
			Run("1");
			Run("2");
			// The empty line is not stored, so with room for three the history is 1, 2, 4.
			Run("");
			Run("4");
			Assert.AreEqual(new string[] { "1", "2", "4" }, Common.hist.ToArray());
			Directory.CreateDirectory("sub");
			Run("ChDir(\"sub\")");
			// ] writes CalcHist.txt in homeDir, not in sub, and the saved history already includes
			// the ] line. [ reads back the last three lines.
			Run("]");
			Assert.IsTrue(File.Exists(Path.Combine(dir, "CalcHist.txt")));
			Run("ClearHist");
			Assert.AreEqual(0, Common.hist.Count);
			Run("[");
			Assert.AreEqual(new string[] { "4", "ChDir(\"sub\")", "]" }, Common.hist.ToArray());
		}

		[Test]
		public void LogScreenAndClearLog(){
			Run("XILOut(\"t\")");
			Run("LogScreen(1)");
			// XILOut makes the log path full. While logging, both the typed line and the shown
			// value reach the file, and LogScreen(0) stops it before b=777.
			Assert.AreEqual(Path.Combine(dir, "t.XIL"), Common.logFile);
			Run("a=4321");
			Run("LogScreen(0)");
			Run("b=777");
			string s = File.ReadAllText("t.XIL");
			Has(s, "a=4321");
			Has(s, "4321" + Environment.NewLine);
			Not(s, "777");
			// ClearLog empties the file. Run later on a logged line, it leaves logging on, so c=55
			// is written.
			Run("ClearLog");
			Assert.AreEqual(0, new FileInfo("t.XIL").Length);
			Run("LogScreen(1)");
			Run("a=1 ; ClearLog");
			Run("c=55");
			Run("LogScreen(0)");
			s = File.ReadAllText("t.XIL");
			Has(s, "c=55");
			Not(s, "4321");
		}

		[Test]
		public void LearnLineRunsKTimesAndSurvivesConfig(){
			// K = 0 stores the learn line but runs it zero times. With K = 3, X with a line runs
			// it three times, and a bare X runs it three more.
			Run("x=0 K");
			Run("w=0");
			Run("X w=w+5");
			Assert.AreEqual("0", Val("w"));
			Run("x=3 K");
			Run("w=0");
			Run("X w=w+1");
			Assert.AreEqual("3", Val("w"));
			Run("X");
			Assert.AreEqual("6", Val("w"));
			Has(Run("B"), "Learn line: w=w+1,  K = 3");
			// > and < save and load the learn line. $ clears it in between, and < brings it back.
			Run(">");
			Run("$");
			Has(Run("B"), "Learn line: none");
			Run("<");
			Has(Run("B"), "Learn line: w=w+1");
			Run("x=2 K ; w=0");
			Run("X");
			Assert.AreEqual("2", Val("w"));
			// A < sharing a line with w=0 does not run the learn line, and B still shows K = 2.
			Run("w=0 ; <");
			Assert.AreEqual("0", Val("w"));
			Has(Run("B"), "K = 2");
		}

		[Test]
		public void PriorityClampedAndShown(){
			// Values above 2 clamp to 2 (High), and Pri with no argument shows the current class.
			// The test ends at 0 so the process is back at Normal.
			Has(Run("Pri(1)"), "Priority = 1 (AboveNormal)");
			Assert.AreEqual(ProcessPriorityClass.AboveNormal, Process.GetCurrentProcess().PriorityClass);
			Has(Run("Pri"), "Priority = 1 (AboveNormal)");
			Has(Run("Pri(9)"), "Priority = 2 (High)");
			Has(Run("Pri(0)"), "Priority = 0 (Normal)");
			Assert.AreEqual(ProcessPriorityClass.Normal, Process.GetCurrentProcess().PriorityClass);
		}

		[Test]
		public void BernoulliNumbers(){
			// Numerator and denominator are in lowest terms: B1 = -1/2, B12 = -691/2730, and odd
			// indices above 1 give 0/1.
			string[] arg = { "0", "1", "2", "12", "7", "20" };
			string[] num = { "1", "-1", "1", "-691", "0", "-174611" };
			string[] den = { "1", "2", "6", "2730", "1", "330" };
			for (int i = 0; i < arg.Length; i++){
				Run("x=BernN(" + arg[i] + ")");
				Assert.AreEqual(num[i], Top(), "BernN " + arg[i]);
				Run("x=BernD(" + arg[i] + ")");
				Assert.AreEqual(den[i], Top(), "BernD " + arg[i]);
			}
			int m = Common.maxBern + 1;
			// An index past maxBern reports "too large" and sets muErr.
			Has(Run("x=BernN(" + m + ")"), "too large");
			Assert.IsTrue(MultiID.muErr);
			Has(Run("x=BernD(" + m + ")"), "too large");
			// A BernD call after the failed ones still gives 30.
			Run("x=BernD(4)");
			Assert.AreEqual("30", Top());
		}

		[Test]
		public void EulerNumbersShareTableWithBernoulli(){
			// Euler numbers with an odd index are 0.
			string[] arg = { "0", "4", "10", "7", "12" };
			string[] res = { "1", "5", "-50521", "0", "2702765" };
			for (int i = 0; i < arg.Length; i++){
				Run("x=Euler(" + arg[i] + ")");
				Assert.AreEqual(res[i], Top(), "Euler " + arg[i]);
			}
			Run("x=BernN(16)");
			Assert.AreEqual("-3617", Top());
			// After ClearBern, Euler(14) and then BernN(18) still give correct values, so the
			// shared table is refilled as needed.
			Run("ClearBern ; x=Euler(14)");
			Assert.AreEqual("-199360981", Top());
			Run("x=BernN(18)");
			Assert.AreEqual("43867", Top());
		}

		[Test]
		public void GenBernBernMClearBern(){
			// BernM shows the table fill: 20 after GenBern(20), -2 after ClearBern, and -2 after
			// $.
			Run("GenBern(20) ; BernM");
			Assert.AreEqual("20", Top());
			Run("ClearBern ; BernM");
			Assert.AreEqual("-2", Top());
			Run("GenBern(12) ; $");
			Run("BernM");
			Assert.AreEqual("-2", Top());
		}
	}
}
