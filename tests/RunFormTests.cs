/*
 * Drives the run window in-process by putting a line in its input box and calling its KeyDown
 * handler directly. The results are read from the static output box. Each test gets a fresh
 * temporary current directory holding a startup script, and teardown closes all forms, resets the
 * static up-flags and deletes the directory. The config window's private controls are reached
 * through reflection. NPrimesSnapshotTests writes an NPrimes snapshot with Console output
 * captured, then reads it into a new instance and checks that the prime sequence continues from
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace MyNamespace.Tests
{
	[TestFixture]
	public class RunFormTests
	{
		string dir, oldDir;
		RunForm rF;

		[SetUp]
		public void Open(){
			oldDir = Environment.CurrentDirectory;
			// A GUID-named directory per test keeps files such as Config.XIC from leaking into the
			// next test.
			dir = Path.Combine(Path.GetTempPath(), "runft" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Directory.SetCurrentDirectory(dir);
			File.WriteAllText("AutoExec.XIC", "@Echo Off\nRem test start\nEcho On\n");
			MultiID.nLs = 2;
			rF = new RunForm();
			rF.Show();
			// DoEvents processes the messages queued by Show before the tests touch controls.
			Application.DoEvents();
		}

		[TearDown]
		public void Close(){
			// Forms copies OpenForms into a list first, because closing forms changes the live
			// collection during the loop.
			foreach ( Form f in Forms<Form>() ){
				f.Close();
				f.Dispose();
			}
			rF.Dispose();
			// These static flags outlive the forms, so they are reset here for the next test.
			Global.runFormUp = false;
			Common.configUp = false;
			Directory.SetCurrentDirectory(oldDir);
			Directory.Delete(dir, true);
		}

		string Type(string line){
			rF.textBoxIn.Text = line;
			rF.textBoxIn_KeyDown(rF.textBoxIn, new KeyEventArgs(Keys.Enter));
			return RunForm.outBox.Text;
		}

		static List<T> Forms<T>() where T : Form{
			List<T> l = new List<T>();
			foreach ( Form f in Application.OpenForms ){
				if ( f is T ){
					l.Add((T)f);
				}
			}
			return l;
		}

		static void Click(ConfigForm cF, string nm){
			Get<Button>(cF, nm).PerformClick();
		}

		static T Get<T>(ConfigForm cF, string nm){
			// Gets a private instance field by name. A misspelled or renamed field makes GetField
			// return null, so GetValue throws.
			return (T)typeof(ConfigForm).GetField(nm, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cF);
		}

		[Test]
		public void EnterRunsLineShowsResultAndRecallsIt(){
			Assert.IsTrue(Global.runFormUp);
			Assert.AreEqual(dir, Common.homeDir);
			Assert.IsFalse(Common.running);
			string s = Type("y=6*7");
			// Output shows the name, "=", a blank line and the value. Removing \r makes the check
			// independent of line endings.
			StringAssert.EndsWith("y =\n\n42\n", s.Replace("\r", ""));
			Assert.AreEqual("", rF.textBoxIn.Text);
			Assert.AreEqual("y=6*7", rF.listBoxHist.Items[rF.listBoxHist.Items.Count - 1]);
			rF.textBoxIn_KeyDown(rF.textBoxIn, new KeyEventArgs(Keys.Up));
			Assert.AreEqual("y=6*7", rF.textBoxIn.Text);
			// Enter while a line runs is ignored.
			Common.running = true;
			Type("z=1");
			Common.running = false;
			Assert.AreEqual(s, RunForm.outBox.Text);
		}

		[Test]
		public void DollarClearsOutput(){
			Type("y=5");
			string s = Type("$").Replace("\r", "");
			// After "$", only the "X = 0" block remains, so the earlier y=5 output is gone.
			Assert.AreEqual("X =\n\n0\n", s.TrimStart('\n'));
		}

		[Test]
		public void QClosesWindow(){
			Type("Q");
			Assert.IsTrue(rF.IsDisposed);
			Assert.IsFalse(Global.runFormUp);
			Assert.AreEqual(0, Forms<RunForm>().Count);
		}

		[Test]
		public void ConfigOpensOnceAndClosesWithRunWindow(){
			rF.buttonConfig.PerformClick();
			rF.buttonConfig.PerformClick();
			// The second click must not open a second config window.
			Assert.AreEqual(1, Forms<ConfigForm>().Count);
			Assert.IsTrue(Common.configUp);
			rF.Close();
			// Polls for up to two seconds, pumping messages every 20 ms, until the config window
			// has closed after the run window.
			DateTime t = DateTime.Now.AddSeconds(2);
			while ( Forms<ConfigForm>().Count > 0 && DateTime.Now < t ){
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			Assert.AreEqual(0, Forms<ConfigForm>().Count);
			Assert.IsFalse(Common.configUp);
		}

		[Test]
		public void ConfigBaseIAppliedSavedAndRestored(){
			rF.buttonConfig.PerformClick();
			ConfigForm cF = Forms<ConfigForm>()[0];
			Get<TextBox>(cF, "textBoxBaseI").Text = "16";
			Click(cF, "buttonBaseI");
			Assert.AreEqual(16, MultiID.baseI);
			Type("y=0ff");
			StringAssert.EndsWith("y =\n\n255\n", RunForm.outBox.Text.Replace("\r", ""));
			Click(cF, "buttonSaveConfig");
			StringAssert.Contains("BaseI(16)", File.ReadAllText(Path.Combine(dir, "Config.XIC")));
			// baseI is reset to 10 so that only the restore can bring back 16.
			MultiID.baseI = 10;
			Click(cF, "buttonRestoreConfig");
			Assert.AreEqual(16, MultiID.baseI);
			Assert.IsFalse(Common.running);
		}
	}

	[TestFixture]
	public class NPrimesSnapshotTests
	{
		const int qS = 1000;
		string fN;
		TextWriter oldOut;
		StringWriter scr;

		[SetUp]
		public void Start(){
			fN = Path.GetTempFileName();
			oldOut = Console.Out;
			scr = new StringWriter();
			// Console output is captured so that messages from reading a snapshot can be asserted.
			Console.SetOut(scr);
			Global.runFormUp = false;
		}

		[TearDown]
		public void Stop(){
			Console.SetOut(oldOut);
			File.Delete(fN);
		}

		// The primes from the n-th on, by trial division.
		static List<double> Primes(int from, int n){
			// k counts the primes found, and p is added only once k reaches from. For example,
			// Primes(101, 100) gives the 101st to 200th primes.
			List<double> l = new List<double>();
			int k = 0;
			for ( int p = 2; l.Count < n; p++ ){
				bool pr = true;
				for ( int d = 2; d * d <= p; d++ ){
					if ( p % d == 0 ){
						pr = false;
						break;
					}
				}
				if ( pr && ++k >= from ){
					l.Add(p);
				}
			}
			return l;
		}

		static List<double> IP(int n){
			List<double> l = new List<double>();
			for ( int i = 1; i <= n; i++ ){
				// iP is compared from index 1 to n, and index 0 is not checked.
				l.Add(NPrimes.iP[i]);
			}
			return l;
		}

		void Snap(int j){
			// One NPrime(j) call fills the first j primes, which are checked before the snapshot
			// is written.
			new NPrimes(j, qS);
			NPrimes.NPrime(j);
			Assert.AreEqual(Primes(1, j), IP(j));
			using ( StreamWriter w = new StreamWriter(fN) ){
				NPrimes.WriteSnapShotNP(w);
			}
		}

		bool Read(int j){
			// A new instance is built before reading, so the sieve state can come only from the
			// file.
			new NPrimes(j, qS);
			using ( StreamReader r = new StreamReader(fN) ){
				return NPrimes.ReadSnapShotNP(r);
			}
		}

		[Test]
		public void SnapshotContinuesSieveInFreshOne(){
			Snap(100);
			Assert.IsTrue(Read(100));
			StringAssert.StartsWith("NPrime Function SnapShot", scr.ToString());
			// Each NPrime(100) after the read continues the sequence: primes 101–200, then
			// 201–300.
			NPrimes.NPrime(100);
			Assert.AreEqual(Primes(101, 100), IP(100));
			NPrimes.NPrime(100);
			Assert.AreEqual(Primes(201, 100), IP(100));
		}

		[Test]
		public void SnapshotLineWithExtraBlanksReads(){
			Snap(60);
			string[] ls = File.ReadAllLines(fN);
			// Pads the second line with blanks at both ends and triples each inner blank.
			ls[1] = "   " + ls[1].Replace(" ", "   ") + "  ";
			File.WriteAllLines(fN, ls);
			Assert.IsTrue(Read(60));
			NPrimes.NPrime(60);
			Assert.AreEqual(Primes(61, 60), IP(60));
		}

		[Test]
		public void SnapshotOfOtherBlockSizeIsRefused(){
			Snap(100);
			// A snapshot written with j = 100 is refused by an instance built with 60, and a
			// message names both values.
			Assert.IsFalse(Read(60));
			StringAssert.Contains("SnapShot j = 100, Should be 60", scr.ToString());
		}
	}
}
