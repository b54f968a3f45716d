using System;
using System.IO;
using NUnit.Framework;

namespace MyNamespace.Tests
{
	/// <summary>
	/// Starts the calculator as the run window does, but with no window: a fresh temp directory
	/// holding an AutoExec.XIC, homeDir there, new Calc, and the screen captured from Console.
	/// </summary>
	public class CalcTest
	{
		protected string dir;
		protected StringWriter scr;
		TextWriter oldOut;

		[SetUp]
		public void StartCalc(){
			dir = Path.Combine(Path.GetTempPath(), "calct" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Directory.SetCurrentDirectory(dir);
			File.WriteAllText("AutoExec.XIC", "@Echo Off\nRem test start\nEcho On\n");
			oldOut = Console.Out;
			scr = new StringWriter();
			Console.SetOut(scr);
			Global.runFormUp = false;
			MultiID.nLs = 2;
			Common.homeDir = dir;
			new Calc(1000);
			Common.running = false;
		}

		[TearDown]
		public void StopCalc(){
			if ( MultiID.logg ){
				Common.ToggleLogg();
			}
			Console.SetOut(oldOut);
			Directory.SetCurrentDirectory(Path.GetTempPath());
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Runs a typed line and returns what it wrote on the screen.
		/// </summary>
		protected string Run(string line){
			int start = scr.GetStringBuilder().Length;
			Common.RunLine(line);
			return scr.ToString().Substring(start);
		}

		/// <summary>
		/// The value of a named entry in base ten, "none" when there is no such entry.
		/// </summary>
		protected string Val(string name){
			int i;
			Common.LFind(name, out i);
			return i == 0 ? "none" : MultiID.ToBig(Common.nList[i]).ToString();
		}

		protected string Top(){
			return MultiID.ToBig(Common.nList[Common.iTop]).ToString();
		}
	}
}
