/*
 * Tests the calculator's number-theory functions by running lines through the inherited Run. Each
 * result is then read back with Val or found in the output text Run returns. Eq checks expression
 * lists against expected strings by index. RunAborted sets the static MultiID.muAbort flag from a
 * second thread while a line runs. The tests also read the shared static flags MultiID.muErr and
 * PrimeFA.complete. Kron results are compared with KronRef, a local trial-division reference, over
 * a grid of small arguments.
 */
using System;
using System.Numerics;
using System.Threading;
using NUnit.Framework;

namespace MyNamespace.Tests
{
	[TestFixture]
	public class PrimeFATests : CalcTest
	{
		const string p12q12 = "100000000001899999999967";	// 100000000003 * 999999999989
		const string big = "240000000000000000000000000786000000000000000000000000065076";	// 12 * two 30-digit primes

		// Runs "x=" + each expression and checks x.
		void Eq(string[] ex, string[] res){
			// res must be at least as long as ex. ex[i] is the assertion message, so a failure
			// names the expression that gave the wrong value.
			for ( int i = 0; i < ex.Length; i++ ){
				Run("x=" + ex[i]);
				Assert.AreEqual(res[i], Val("x"), ex[i]);
			}
		}

		// Runs a line while another thread sets muAbort, as the run window's abort does.
		string RunAborted(string line){
			bool done = false;
			// The 300 ms wait lets the run start first. After that, the flag is set again every 20
			// ms for as long as the line runs, not just once.
			Thread t = new Thread(() => { Thread.Sleep(300); while ( !done ){ MultiID.muAbort = true; Thread.Sleep(20); } });
			t.Start();
			string s = Run(line);
			// done is set only after Run returns, and Join waits for the helper thread to end
			// before the output is handed back.
			done = true;
			t.Join();
			return s;
		}

		[Test]
		public void PrimeTest(){
			// Results are 1 for prime and 0 otherwise. Sign is dropped, since -97 gives 1, and 0
			// and 1 are not prime. 561 = 3 * 11 * 17 and 41041 = 7 * 11 * 13 * 41 are composite.
			Eq(new string[] { "Prime(97)", "Prime(-97)", "Prime(0)", "Prime(1)", "Prime(2)", "Prime(1000003)", "Prime(561)",
				"Prime(41041)", "Prime(3215031751)", "Prime(3317044064679887385961981)", "Prime(100000000000000000000000000319)",
				"Prime(100000000000000000000000000321)", "Prime(" + p12q12 + ")" },
				new string[] { "1", "1", "0", "0", "1", "1", "0", "0", "0", "0", "1", "0", "0" });
		}

		[Test]
		public void PrimeSearchAroundGap(){
			// PGT(1327) and PLT(1361) point at each other, so no prime lies between them.
			// PLT(-1361) drops the sign. PLT gives 0 when no smaller prime exists, as for 2 and 0,
			// and PGT(0) is 2.
			Eq(new string[] { "PGT(1327)", "PGT(1330)", "PLT(1361)", "PLT(1360)", "PLT(-1361)", "PLT(1327)", "PLT(2)", "PLT(3)",
				"PLT(0)", "PGT(0)", "PGT(2)", "PGT(100000000000000000000)", "PLT(100000000000000000000)" },
				new string[] { "1361", "1361", "1327", "1327", "1327", "1321", "0", "2", "0", "2", "3",
				"100000000000000000039", "99999999999999999989" });
		}

		[Test]
		public void FactorizationLines(){
			// Digits are grouped in fives from the right, so 248832 prints as "2 48832". PFB, PFA
			// and PFE must print the same line, and a negative argument is factored as its
			// absolute value.
			string l = "2 48832 = 2^10 * 3^5." + Environment.NewLine;
			StringAssert.Contains(l, Run("PFB(248832)"));
			StringAssert.Contains(l, Run("PFA(248832)"));
			StringAssert.Contains(l, Run("PFE(-248832)"));
			l = "1000 00000 00189 99999 99967 = 100000000003^1 * 999999999989^1." + Environment.NewLine;
			StringAssert.Contains(l, Run("PFA(" + p12q12 + ")"));
			// complete is true after a finished factorization. AbortLeavesNoResult expects false
			// after an abort.
			Assert.IsTrue(PrimeFA.complete);
			StringAssert.Contains(l, Run("PFE(-" + p12q12 + ")"));
			StringAssert.Contains("700 00420 00063 = 7^1 * 1000003^2.", Run("PFA(7000042000063)"));
			StringAssert.Contains("1000 00900 00270 00027 = 1000003^3.", Run("PFE(1000009000027000027)"));
			// Zero prints without any prime powers, while 1 and -1 print as "1 = 1^1.".
			StringAssert.Contains("0 = 0.", Run("PFA(0)"));
			StringAssert.Contains("1 = 1^1.", Run("PFE(1)"));
			StringAssert.Contains("1 = 1^1.", Run("PFA(-1)"));
		}

		[Test]
		public void AllDivisors(){
			string n = Environment.NewLine;
			// 36 = 2^2 * 3^2 has (2+1)(2+1) = 9 divisors, listed ascending for -36. A count of 1
			// prints the singular "divisor".
			StringAssert.Contains("1 2 3 4 6 9 12 18 36" + n + "9 divisors.", Run("AllD(-36)"));
			StringAssert.Contains(n + "1" + n + "1 divisor.", Run("AllD(1)"));
			StringAssert.Contains(n + "0 divisors.", Run("AllD(0)"));
		}

		[Test]
		public void DivisorFunctions(){
			// Worked values: Phi(12) = 12 * 1/2 * 2/3 = 4, and Sig(12) = 1+2+3+4+6+12 = 28.
			// Sig(81) = 1+3+9+27+81 = 121 and Sig0(81) = 5. Mu(7000042000063) is 0 because
			// 1000003^2 divides it.
			Eq(new string[] { "Mu(1)", "Mu(12)", "Mu(81)", "Mu(30)", "Mu(6)", "Mu(7000042000063)", "Phi(1)", "Phi(12)", "Phi(-12)",
				"Phi(81)", "Phi(0)", "Sig(1)", "Sig(12)", "Sig(81)", "Sig0(1)", "Sig0(12)", "Sig0(81)" },
				new string[] { "1", "0", "0", "-1", "1", "0", "1", "4", "4", "54", "0", "1", "28", "121", "1", "6", "5" });
		}

		[Test]
		public void RamanujanTau(){
			// Tau is multiplicative: Tau(12) = Tau(4) * Tau(3) = -1472 * 252 = -370944. Tau(-16)
			// shows the sign is ignored.
			Eq(new string[] { "Tau(1)", "Tau(2)", "Tau(3)", "Tau(4)", "Tau(7)", "Tau(8)", "Tau(9)", "Tau(12)", "Tau(-16)", "Tau(81)",
				"Tau(997)", "Tau(1024)", "Tau(0)" },
				new string[] { "1", "-24", "252", "-1472", "-16744", "84480", "-113643", "-370944", "987136", "1665188361",
				"-21400415987399554", "36697722069188608", "0" });
		}

		[Test]
		public void SquareTests(){
			// Negatives are not squares. The neighbours of a 21-digit prime squared check the test
			// exactly at big sizes.
			Eq(new string[] { "IsSq(0)", "IsSq(1)", "IsSq(144)", "IsSq(-144)", "IsSq(143)", "IsSq(2)",
				"IsSq(100000000000000000039^2)", "IsSq(100000000000000000039^2-1)", "IsSq(100000000000000000039^2+1)",
				"SqFree(0)", "SqFree(1)", "SqFree(30)", "SqFree(-12)", "SqFree(7000042000063)", "SqFree(7000049)" },
				new string[] { "1", "1", "1", "0", "0", "0", "1", "0", "0", "0", "1", "1", "0", "0", "1" });
		}

		/// <summary>
		/// Multiplies the Kronecker symbol over each prime factor of |n| found by trial division.
		/// The result is -1 only when n and a are both negative, and n = 0 gives 1 just for a = ±1.
		/// </summary>
		static int KronRef(int a, int n){
			if ( n == 0 ){
				return a == 1 || a == -1 ? 1 : 0;
			}
			int k = n < 0 && a < 0 ? -1 : 1, r;
			n = Math.Abs(n);
			for ( int p = 2; n > 1; p++ ){
				for ( ; n % p == 0; n /= p ){
					// (a % p + p) % p maps negative a into 0..p-1, since C# % keeps the dividend's
					// sign. By Euler's criterion r is 0, 1 or p-1.
					r = (int)BigInteger.ModPow((a % p + p) % p, (p - 1) / 2, p);
					// For p = 2 the symbol is 0 for even a, 1 for a ≡ ±1 mod 8, else -1. a & 7
					// works for negatives: -1 & 7 = 7. Kron(3, 8): 3 & 7 = 3 gives -1 three times,
					// so -1.
					k *= p == 2 ? ((a & 1) == 0 ? 0 : (a & 7) == 1 || (a & 7) == 7 ? 1 : -1) : r == p - 1 ? -1 : r;
				}
			}
			return k;
		}

		[Test]
		public void Kronecker(){
			Eq(new string[] { "Kron(3' 8)", "Kron(-3' 8)", "Kron(2' 7)", "Kron(6' 4)", "Kron(-1' -1)", "Kron(-1' 0)", "Kron(2' 0)",
				"Kron(5' -9)", "Kron(-5' -9)", "Kron(-100000000000000000039' 999999999989)", "Kron(-100000000000000000039' -1999999999978)",
				"Kron(100000000000000000039' -100000000003)" },
				new string[] { "-1", "-1", "1", "0", "-1", "1", "0", "1", "-1", "-1", "1", "1" });
			// The ' separates the two arguments in calculator syntax. The grid covers both signs
			// and zero for a and n.
			for ( int a = -9; a <= 9; a++ ){
				for ( int n = -16; n <= 16; n++ ){
					Run("x=Kron(" + a + "' " + n + ")");
					Assert.AreEqual(KronRef(a, n).ToString(), Val("x"), "Kron(" + a + "' " + n + ")");
				}
			}
		}

		[Test]
		public void PrimeTableSmallAndLarger(){
			// Each row starts with the ordinal of its first prime, with breaks at the 10th and
			// 20th. So PTab(25) prints 9 + 10 + 6 = 25 primes, with 29 the 10th and 71 the 20th.
			string nl = Environment.NewLine, f = System.IO.Path.Combine(dir, "CalcPTab.txt");
			Run("PTab(5)");
			StringAssert.Contains(nl + "1 2 3 5 7 11" + nl + "End of file", System.IO.File.ReadAllText(f));
			Run("PTab(25)");
			StringAssert.Contains(nl + "1 2 3 5 7 11 13 17 19 23" + nl + "10 29 31 37 41 43 47 53 59 61 67" + nl +
				"20 71 73 79 83 89 97" + nl + "End of file", System.IO.File.ReadAllText(f));
		}

		[Test]
		public void RefusedTauLeavesError(){
			Run("x=5");
			// A refused argument prints an error and sets muErr. It also stores 0 in x instead of
			// keeping 5, and a later good run clears muErr.
			StringAssert.Contains("Error in Tau", Run("x=Tau(2000000014)"));
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual("0", Val("x"));
			Run("x=Tau(12)");
			Assert.IsFalse(MultiID.muErr);
			Assert.AreEqual("-370944", Val("x"));
		}

		[Test]
		public void AbortLeavesNoResult(){
			Run("x=5");
			// An aborted Phi behaves like a refused one. An aborted PFA prints only the small
			// factors 2^2 * 3^1, with nothing after 3^1, and leaves complete false.
			StringAssert.Contains("Error in Phi", RunAborted("x=Phi(" + big + ")"));
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual("0", Val("x"));
			string s = RunAborted("PFA(" + big + ")");
			StringAssert.Contains(" = 2^2 * 3^1", s);
			Assert.IsFalse(s.Contains("3^1 ") || s.Contains("3^1."), s);
			Assert.IsFalse(PrimeFA.complete);
		}
	}
}
