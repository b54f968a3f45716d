/*
 * Checks MultiID arithmetic through typed lines and through direct calls: binomials, Fibonacci,
 * comparisons, division and modulus signs, power limits, bases, grouping and number files.
 * Expected values come from System.Numerics.BigInteger wherever hand values would be long. Two
 * tests build word arrays with Words and call MulSI or FHTMult.Mul directly, comparing the
 * schoolbook and FHT products, including a product written into its own argument.
 */
using System;
using System.IO;
using System.Numerics;
using NUnit.Framework;

namespace MyNamespace.Tests
{
	[TestFixture]
	public class MultiIDTests : CalcTest
	{
		// the value of x after "x=expr"
		string X(string expr){
			Run("x=" + expr);
			return Val("x");
		}

		// the last line the screen shows
		static string Shown(string s){
			// TrimEnd drops the final newline so the last element is the result line, and Trim
			// removes any leftover '\r'.
			string[] l = s.TrimEnd().Split('\n');
			return l[l.Length - 1].Trim();
		}

		/// <summary>
		/// Builds an n-word number in base 10^8, low word first. nines fills each word with
		/// 99999999 and ignores r, which may then be null. The top word is raised to at least 1 so
		/// N is the true length.
		/// </summary>
		static MultiSI Words(Random r, int n, bool nines, bool neg){
			MultiSI x = new MultiSI(n);
			for (int k = 0; k < n; k++){
				x.V[k] = nines ? 99999999 : r.Next(100000000);
			}
			x.V[n - 1] = Math.Max(x.V[n - 1], 1);
			x.N = n;
			x.S = neg;
			return x;
		}

		[Test]
		public void BinoSignsAndSymmetry(){
			Assert.AreEqual("120", X("Bino(10' 3)"));
			// ' separates arguments. A negative top gives (-1)^k C(k-n-1, k): Bino(-5' 3) =
			// -C(7,3) = -35, and Bino(-100' 3) = -C(102,3) = -171700.
			Assert.AreEqual("-35", X("Bino(-5' 3)"));
			Assert.AreEqual("15", X("Bino(-5' 2)"));
			Assert.AreEqual("-171700", X("Bino(-100' 3)"));
			Assert.AreEqual("0", X("Bino(3' 5)"));
			Assert.AreEqual("0", X("Bino(10' -1)"));
			Assert.AreEqual("45", X("Bino(10' 8)"));
			Assert.AreEqual("35", X("Bino(7' 4)"));
			Assert.AreEqual("1", X("Bino(5' 5)"));
			Assert.AreEqual("100891344545564193334812497256", X("Bino(100' 50)"));
			Assert.IsFalse(MultiID.muErr);
			// A result too large for the limit gives 0 and sets muErr.
			Assert.AreEqual("0", X("Bino(10^20' 10^10)"));
			Assert.IsTrue(MultiID.muErr);
		}

		[Test]
		public void FibSigns(){
			Assert.AreEqual("0", X("Fib(0)"));
			Assert.AreEqual("55", X("Fib(10)"));
			// Fib(-n) = (-1)^(n+1) Fib(n), so -10 gives -55 and -9 gives 34.
			Assert.AreEqual("-55", X("Fib(-10)"));
			Assert.AreEqual("34", X("Fib(-9)"));
			Assert.AreEqual("280571172992510140037611932413038677189525", X("Fib(200)"));
		}

		[Test]
		public void ComparisonsReadCompSIAsYMinusX(){
			// Pairs of expression and 1 or 0. The last two cross a word boundary and check that,
			// for negatives, the larger magnitude compares smaller.
			string[] t = { "3<5", "1", "5<3", "0", "5<=5", "1", "6<=5", "0", "5>3", "1", "3>3", "0",
				"3>=3", "1", "2>=3", "0", "4=4", "1", "4=5", "0", "4<>5", "1", "4<>4", "0", "-7<2", "1",
				"-7<-2", "1", "-2<-7", "0", "100000000000<99999999999", "0", "-100000000000<-99999999999", "1" };
			for (int k = 0; k < t.Length; k += 2){
				Assert.AreEqual(t[k + 1], X(t[k]), t[k]);
			}
		}

		[Test]
		public void DivisionTruncatesRemainderTakesDividendSign(){
			// Triples of expression, quotient and Re. The quotient truncates toward zero and Re
			// takes the dividend's sign, which matches BigInteger.DivRem, as checked below with
			// multi-word values.
			string[] t = { "7/2", "3", "1", "(-7)/2", "-3", "-1", "7/(-2)", "-3", "1", "(-7)/(-2)", "3", "-1" };
			for (int k = 0; k < t.Length; k += 3){
				Assert.AreEqual(t[k + 1], X(t[k]), t[k]);
				Assert.AreEqual(t[k + 2], Val("Re"), t[k]);
			}
			BigInteger a = BigInteger.Parse("-123456789012345678901234567"), b = BigInteger.Parse("98765432109876"), r;
			Assert.AreEqual(BigInteger.DivRem(a, b, out r).ToString(), X("(" + a + ")/" + b));
			Assert.AreEqual(r.ToString(), Val("Re"));
			Assert.AreEqual((a / 1000000007).ToString(), X("(" + a + ")/1000000007"));
			Assert.AreEqual((a % 1000000007).ToString(), Val("Re"));
			// Division by zero prints Error, sets muErr and leaves x at 0.
			StringAssert.Contains("Error", Run("x=5/0"));
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual("0", Val("x"));
		}

		[Test]
		public void ModTakesDivisorSign(){
			// The result takes the divisor's sign: (-7)%3 = 2 because -7 = -3*3 + 2. Mod with
			// divisor 0 returns the dividend.
			string[] t = { "7%3", "1", "(-7)%3", "2", "7%(-3)", "-2", "(-7)%(-3)", "-1", "6%(-3)", "0",
				"Mod(-7' 3)", "2", "Mod(7' -3)", "-2", "Mod(7' 0)", "7",
				"(-10^30-1)%(10^17+3)", "29999999999999", "(10^30+1)%(-10^17-3)", "-29999999999999" };
			for (int k = 0; k < t.Length; k += 2){
				Assert.AreEqual(t[k + 1], X(t[k]), t[k]);
			}
		}

		[Test, Timeout(5000)]
		public void PowerOverflowReportsAndGivesZero(){
			// 2^3321 is accepted and 2^3322 is refused with 0 and muErr. The five-second Timeout
			// bounds the huge exponent case.
			Assert.AreEqual(BigInteger.Pow(2, 3321).ToString(), X("2^3321"));
			Assert.IsFalse(MultiID.muErr);
			StringAssert.Contains("Error", Run("x=2^3322"));
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual("0", Val("x"));
			Assert.AreEqual("0", X("7^(10^40)"));
			Assert.IsTrue(MultiID.muErr);
			Assert.AreEqual("0", X("Fac(500)"));
			Assert.IsTrue(MultiID.muErr);
		}

		[Test]
		public void PowerExponentSignsAndModulus(){
			// Negative exponents give 0 unless the base is 1 or -1, whose sign follows the
			// exponent's parity.
			string[] t = { "2^-3", "0", "1^-5", "1", "(-1)^-3", "-1", "(-1)^-2", "1", "(-2)^3", "-8", "2^3^2", "512" };
			for (int k = 0; k < t.Length; k += 2){
				Assert.AreEqual(t[k + 1], X(t[k]), t[k]);
			}
			// PowM works modulo FMB, checked against BigInteger.ModPow.
			Run("FMB=1000");
			Assert.AreEqual((BigInteger.ModPow(7, 222, 1000)).ToString(), X("PowM(7' 222)"));
		}

		[Test]
		public void FhtEqualsSchoolbook(){
			// Seed 3 repeats the words each run. The lengths straddle 64 and 400, the latter being
			// where XIMult carries its column sums. v = 0 squares a, v = 1 uses a negative a, and
			// v = 2 uses all nines for the longest carries.
			Random r = new Random(3);
			int[] lens = { 1, 2, 3, 7, 64, 65, 399, 400, 401, 1000, 2500 };
			try{
				foreach (int n in lens){
					for (int v = 0; v < 3; v++){
						MultiSI a = Words(r, n, v == 2, v == 1), b = v == 0 ? a : Words(r, n / 2 + 1, v == 2, false);
						string e = (MultiID.ToBig(a) * MultiID.ToBig(b)).ToString(), m = n + "/" + v;
						MultiSI zx = new MultiSI(1), zf = new MultiSI(1);
						// Flags off expect the schoolbook path and both on expect FHT. The third
						// call, allowed but not forced, writes into a itself.
						MultiID.allowFHT = MultiID.forceFHT = false;
						MultiID.MulSI(a, b, zx);
						MultiID.allowFHT = MultiID.forceFHT = true;
						MultiID.MulSI(a, b, zf);
						Assert.AreEqual(e, MultiID.ToBig(zx).ToString(), "XIMult " + m);
						Assert.AreEqual(e, MultiID.ToBig(zf).ToString(), "FHT " + m);
						MultiID.forceFHT = false;
						MultiID.MulSI(a, b, a);
						Assert.AreEqual(e, MultiID.ToBig(a).ToString(), "allowFHT into x " + m);
					}
				}
			} finally{
				// Puts the static flags back even when an assert fails, so later tests multiply as
				// usual.
				MultiID.allowFHT = true;
				MultiID.forceFHT = false;
			}
		}

		[Test]
		public void FhtExactAtLargestSizes(){
			// (W^n - 1)^2 = W^2n - 2W^n + 1, on both sides of the switch to 2-digit pieces
			foreach (int n in new int[] { 262144, 262145 }){
				// (W^n - 1)^2 has low word 1, words 1 to n-1 zero, word n 99999998, and words n+1
				// to 2n-1 all nines.
				MultiSI x = Words(null, n, true, false), z = new MultiSI(1);
				FHTMult.Mul(x, x, z);
				Assert.AreEqual(2 * n, z.N);
				Assert.AreEqual(1, z.V[0]);
				Assert.AreEqual(99999998, z.V[n]);
				for (int k = 1; k < n; k++){
					if ( z.V[k] != 0 || z.V[n + k] != 99999999 ){
						Assert.Fail(n + ": word " + k);
					}
				}
			}
		}

		[Test]
		public void ForceFHTCommandGivesSameProduct(){
			// ForceFHT(1) sets the static flag, and the product still matches BigInteger.
			Run("ForceFHT(1)");
			Assert.IsTrue(MultiID.forceFHT);
			Assert.AreEqual((BigInteger.Pow(3, 600) * BigInteger.Pow(7, 300)).ToString(), X("3^600*7^300"));
			Run("ForceFHT(0)");
			Assert.IsFalse(MultiID.forceFHT);
		}

		[Test]
		public void BasesInAndOut(){
			Run("BaseO(2)");
			// Output in base 2 is grouped in fives, and hex digits are upper case.
			Assert.AreEqual("11111 11111", Shown(Run("x=1023")));
			Run("BaseO(16)");
			Assert.AreEqual("FF", Shown(Run("x=255")));
			Assert.AreEqual("-BEEF", Shown(Run("x=-48879")));
			Run("BaseO(36)");
			Assert.AreEqual("ZZ", Shown(Run("x=1295")));
			Assert.AreEqual("1 00000", Shown(Run("x=36^5")));
			Run("BaseI(16)");
			// Input digits accept either case, and a number starting with a letter is typed with a
			// leading 0.
			Assert.AreEqual("255", X("0fF"));
			Run("BaseI(24)");
			Assert.AreEqual("1295", X("0zZ"));
			Assert.AreEqual("46", X("1a"));
			Run("BaseI(2)");
			Assert.AreEqual("-13", X("-1101"));
			Run("BaseI(1010)");
			Assert.AreEqual("1234567", X("1,234,567"));
		}

		[Test]
		public void GroupingAndDisplayCut(){
			Assert.AreEqual("12345 67890", Shown(Run("x=1234567890")));
			// A number before G sets the group size, and 0 turns grouping off.
			Run("3 G");
			Assert.AreEqual("1 234 567", Shown(Run("x=1234567")));
			Run("0 G");
			Assert.AreEqual("1234567890", Shown(Run("x=1234567890")));
			Run("4 G");
			// SetD(20) shows the first and last ten digits around "..." and adds the digit count.
			Run("SetD(20)");
			Assert.AreEqual("-12 3456 7890 ... 12 3456 7890 (30 digits)", Shown(Run("x=-123456789012345678901234567890")));
			Run("BaseO(16)");
			Assert.AreEqual("1 0000 0000 0 ... 00 0000 0000 (25 digits)", Shown(Run("x=16^24")));
		}

		[Test]
		public void WriteNReadNBase16RoundTrip(){
			BigInteger v = -BigInteger.Pow(3, 1000);
			Run("BaseO(16)");
			Run("SetD(14)");
			Run("x=-3^1000");
			// The file records Base(16) and the full hex digits despite SetD(14). ToString("X")
			// can lead with a 0 sign digit, which TrimStart removes. ReadN restores the exact
			// value.
			Run("WriteN(\"h.xin\")");
			string f = File.ReadAllText("h.xin");
			StringAssert.Contains("Base(16)", f);
			StringAssert.Contains("-" + BigInteger.Negate(v).ToString("X").TrimStart('0'), f.Replace(" ", "").Replace("\n", ""));
			Run("x=0");
			Run("ReadN(\"h.xin\")");
			Assert.AreEqual(v.ToString(), Val("x"));
		}
	}
}
