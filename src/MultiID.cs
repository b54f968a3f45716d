/*
 * Stores signed integers as arrays of base 10^8 words, least significant word first, with N words
 * in use, room for M, and the sign in S; MultiN adds a name for list entries. MultiID holds the
 * global settings (input and output base, grouping, display limit, modulus fMB, FHT switches) and
 * the abort and error flags. Addition and multiplication or division by a small number work on the
 * words directly, multiplication picks FHTMult or XIMult, and the other operations go through
 * BigInteger via ToBig and FromBig. Those conversions split numbers in halves and use cached
 * squares of the base. ValueSI parses text, DigStr and WrSI format it, and every Write method ends
 * in Out, which keeps nLs for Common's spacing.
 */
using System;
using System.IO;
using System.Text;
using System.Numerics;
using System.Collections.Generic;
using System.Windows.Forms;
namespace MyNamespace
{
	/// <summary>
	/// Signed integer in decimal words of MultiID.muDMax digits, least significant word at V[0].
	/// </summary>
	public class MultiSI
	{
		/// <summary>
		/// V[0..N-1] are the words in use, N is at least 1, and V.Length is M + 1; zero is N = 1,
		/// V[0] = 0, and NormSI clears its sign.
		/// </summary>
		public int[] V; public int N, M; public bool S;
		public MultiSI(int m){
			V = new int[m + 1];
			M = m;
			N = 1;
		}
		/// <summary>
		/// Room for two words is needed because an int may span two words: 2147483647 becomes
		/// {47483647, 21}.
		/// </summary>
		static MultiSI Of(int i){
			MultiSI t = new MultiSI(2);
			MultiID.SetTo1SI(i, t);
			return t;
		}
		// z | x copies x into z
		public static bool operator |(MultiSI z, MultiSI x){ MultiID.SetToSI(x, z); return true; }
		/// <summary>
		/// Sets z to i; the true result only lets the operator be written as an expression.
		/// </summary>
		public static bool operator |(MultiSI z, int i){ MultiID.SetTo1SI(i, z); return true; }
		public static MultiSI operator +(MultiSI x, MultiSI y){
			// One more word than the longer operand holds the final carry.
			MultiSI z = new MultiSI(Math.Max(x.N, y.N) + 1);
			MultiID.AddSg(x, y, false, z);
			return z;
		}
		public static MultiSI operator +(MultiSI x, int i){ return x + Of(i); }
		public static MultiSI operator -(MultiSI x, MultiSI y){
			MultiSI z = new MultiSI(Math.Max(x.N, y.N) + 1);
			MultiID.AddSg(x, y, true, z);
			return z;
		}
		public static MultiSI operator -(MultiSI x, int i){ return x - Of(i); }
		public static MultiSI operator *(MultiSI x, MultiSI y){
			// A product of x.N and y.N words never needs more than x.N + y.N words.
			MultiSI z = new MultiSI(x.N + y.N);
			MultiID.MulSI(x, y, z);
			return z;
		}
		public static MultiSI operator /(MultiSI x, MultiSI y){
			// Only the truncated quotient is returned; the remainder in r is discarded.
			MultiSI q = new MultiSI(x.N), r = new MultiSI(y.N);
			MultiID.DivQRSI(x, y, r, q);
			return q;
		}
		public static MultiSI operator /(MultiSI x, int i){
			MultiSI q = new MultiSI(x.N);
			MultiID.SetToSI(x, q);
			MultiID.RDiv1SI(i, q);
			return q;
		}
	}

	public class MultiN : MultiSI
	{
		public string Nm;
		public MultiN(int m, string nm) : base(m){
			Nm = nm;
		}
	}

	public class MultiID
	{
		/// <summary>
		/// The word size is also fixed by W and by literal 8s in PowMBSI, FromDig and DigStr, so
		/// muDMax cannot change it alone.
		/// </summary>
		public static int muDMax = 8, muNMax = 33554600 / 8, mMax, maxDis, muDpG, baseI, baseO;
		public static bool debug, diagOn, timeIt, logg, allowFHT, forceFHT, muAbort, muErr, softAbort, statReq2;
		public static MultiSI fMB, sOne;
		public static int nLs = 2;	// line ends at the end of the screen text
		const int W = 100000000;	// word base, 10^muDMax
		const int fhtMin = 400;	// words in both factors from which FHTMult pays
		const int fileW = 75;	// line width of numbers in files
		/// <summary>
		/// Digit characters for bases up to 36.
		/// </summary>
		const string digs = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		static string nL = Environment.NewLine;
		/// <summary>
		/// The TickCount at which MuInterrupt last let events run.
		/// </summary>
		static int tick;
		/// <summary>
		/// Pw keys each list by its first element, so pw stays built for W, while pb is rebuilt
		/// whenever a different chunk base is asked for.
		/// </summary>
		static List<BigInteger> pw = new List<BigInteger>(), pb = new List<BigInteger>();	// powers of W, of a base's chunk

		public MultiID(){
			// fMB starts at 0, which means no modulus in PowMBSI, FacMBSI and ModMBSI.
			fMB = new MultiSI(1);
			sOne = new MultiSI(1);
			sOne.V[0] = 1;
		}

  /*******************************************************************************************/
		// storage helpers

		internal static int Len(int[] v, int n){
			// Trims high zero words but never goes below one word.
			while ( n > 1 && v[n - 1] == 0 ){
				n--;
			}
			return n;
		}

		// grows x's storage to n words, keeping the words
		static void Grow(MultiSI x, int n){
			if ( x.M < n ){
				Array.Resize(ref x.V, n + 1);
				x.M = n;
			}
		}

		// z = the n words r with sign s
		internal static void Put(int[] r, int n, bool s, MultiSI z){
			// r is trimmed first; z gets a new array only when it is too small, and a zero result
			// always gets a plus sign.
			n = Len(r, n);
			if ( z.M < n ){
				z.V = new int[n + 1];
				z.M = n;
			}
			Array.Copy(r, z.V, n);
			z.N = n;
			z.S = s && (n > 1 || r[0] != 0);
		}

		// l[k] = bs^(2^k)
		static BigInteger Pw(List<BigInteger> l, long bs, int k){
			// Asking for another base clears the list; for bs = W and k = 2 the list holds W, W^2,
			// W^4.
			if ( l.Count == 0 || l[0] != bs ){
				l.Clear();
				l.Add(bs);
			}
			while ( l.Count <= k ){
				l.Add(l[l.Count - 1] * l[l.Count - 1]);
			}
			return l[k];
		}

		public static BigInteger ToBig(MultiSI x){
			BigInteger b = ToB(x.V, 0, Len(x.V, x.N), pw, W);
			return x.S ? -b : b;
		}

		// the n digits v[lo..] of base bs (least significant first) as a BigInteger
		static BigInteger ToB(int[] v, int lo, int n, List<BigInteger> l, long bs){
			// Splits at h, the largest power of two below n, and pairs the high part with bs^h =
			// Pw(l, bs, k); for n = 5, h = 4 and k = 2.
			if ( n <= 2 ){
				return n == 1 ? v[lo] : v[lo] + v[lo + 1] * bs;
			}
			int h = 1, k = 0;
			while ( 2 * h < n ){
				h *= 2;
				k++;
			}
			return ToB(v, lo + h, n - h, l, bs) * Pw(l, bs, k) + ToB(v, lo, h, l, bs);
		}

		public static void FromBig(BigInteger b, MultiSI z){
			bool s = b.Sign < 0;
			int[] r = Digs(BigInteger.Abs(b), W, pw);
			Put(r, r.Length - 1, s, z);
		}

		// b >= 0 in base bs, least significant first, 2^k + 1 digits
		static int[] Digs(BigInteger b, long bs, List<BigInteger> l){
			// The digit count is estimated from the logarithm with a margin and rounded up to 2^k;
			// for 123456789 with base W, n = 3, k = 2, and r gets 5 slots.
			int n = b.IsZero ? 1 : (int)(BigInteger.Log(b) / Math.Log(bs)) + 2, k = 0;
			while ( (1 << k) < n ){
				k++;
			}
			int[] r = new int[(1 << k) + 1];
			FB(b, r, 0, k, l, bs);
			return r;
		}

		static void FB(BigInteger b, int[] v, int lo, int k, List<BigInteger> l, long bs){
			if ( b.IsZero ){
				return;
			}
			// At k <= 1 the value is below bs^2, so it fits a long and splits into two digits;
			// each level above divides by bs^(2^(k-1)) into a low half and a high half.
			if ( k <= 1 ){
				long t = (long)b;
				v[lo] = (int)(t % bs);
				v[lo + 1] = (int)(t / bs);
				return;
			}
			BigInteger r, q = BigInteger.DivRem(b, Pw(l, bs, k - 1), out r);
			FB(r, v, lo, k - 1, l, bs);
			FB(q, v, lo + (1 << (k - 1)), k - 1, l, bs);
		}

		// c digits of base b make one chunk of value below 2^31
		static long Chunk(int b, out int c){
			// For b = 16 this stops at 16^7 with c = 7, since 16^8 would pass int.MaxValue.
			long bc = b;
			c = 1;
			while ( bc * b < int.MaxValue ){
				bc *= b;
				c++;
			}
			return bc;
		}

  /*******************************************************************************************/
		// arithmetic

		static int CmpM(int[] a, int an, int[] b, int bn){
			// Assumes both lengths are already trimmed, so the longer magnitude is the larger.
			if ( an != bn ){
				return an > bn ? 1 : -1;
			}
			for (int k = an - 1; k >= 0; k--){
				if ( a[k] != b[k] ){
					return a[k] > b[k] ? 1 : -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Sign of y - x: positive when y > x.
		/// </summary>
		public static int CompSI(MultiSI x, MultiSI y){
			int xn = Len(x.V, x.N), yn = Len(y.V, y.N);
			// A stored -0 counts as positive here.
			bool xs = x.S && (xn > 1 || x.V[0] != 0);
			bool ys = y.S && (yn > 1 || y.V[0] != 0);
			if ( xs != ys ){
				return xs ? 1 : -1;
			}
			int c = CmpM(y.V, yn, x.V, xn);
			// For two negatives the larger magnitude is the smaller number, so the comparison
			// flips.
			return xs ? -c : c;
		}

		// z = x + y, or x - y when neg
		internal static void AddSg(MultiSI x, MultiSI y, bool neg, MultiSI z){
			int[] a = x.V, b = y.V, t;
			int an = Len(a, x.N), bn = Len(b, y.N), k, c = 0;
			// Subtraction flips y's sign, so x - y is done as x + (-y).
			bool sa = x.S, sb = y.S ^ neg;
			// Equal signs add magnitudes with the longer one first, and the final carry goes to
			// word an: 99999999 + 1 gives {0, 1}.
			if ( sa == sb ){
				if ( an < bn ){
					t = a; a = b; b = t;
					k = an; an = bn; bn = k;
				}
				Grow(z, an + 1);
				int[] v = z.V;
				for (k = 0; k < an; k++){
					int d = a[k] + (k < bn ? b[k] : 0) + c;
					c = d >= W ? 1 : 0;
					v[k] = d - c * W;
				}
				v[an] = c;
				z.N = an + 1;
			} else{
				// Unequal signs subtract the smaller magnitude from the larger and take the
				// larger's sign: 5 + (-7) becomes 7 - 5 with a minus, giving -2.
				if ( CmpM(a, an, b, bn) < 0 ){
					t = a; a = b; b = t;
					k = an; an = bn; bn = k;
					sa = sb;
				}
				Grow(z, an);
				int[] v = z.V;
				for (k = 0; k < an; k++){
					int d = a[k] - (k < bn ? b[k] : 0) - c;
					c = d < 0 ? 1 : 0;
					v[k] = d + c * W;
				}
				z.N = an;
			}
			z.S = sa;
			NormSI(z);
		}

		public static void AddSI(MultiSI x, MultiSI y, MultiSI z){
			AddSg(x, y, false, z);
		}

		public static void MulSI(MultiSI x, MultiSI y, MultiSI z){
			// && binds tighter than ||, so forceFHT alone is enough, while allowFHT also needs at
			// least fhtMin words in both factors.
			if ( forceFHT || allowFHT && Math.Min(Len(x.V, x.N), Len(y.V, y.N)) >= fhtMin ){
				FHTMult.Mul(x, y, z);
			} else{
				XIMult.Mul(x, y, z);
			}
		}

		// q = |x| / d, sign of x; returns |x| mod d
		static long DivW(MultiSI x, long d, MultiSI q){
			// q takes x's words and sign, then is divided from the top word down; t stays within a
			// long because r < d. For {0, 3} (3*10^8) divided by 7: q = 42857142, r = 6.
			SetToSI(x, q);
			long r = 0;
			for (int k = Len(q.V, q.N) - 1; k >= 0; k--){
				long t = r * W + q.V[k];
				q.V[k] = (int)(t / d);
				r = t - q.V[k] * d;
			}
			NormSI(q);
			return r;
		}

		/// <summary>
		/// q = x / y truncated, r = x - q*y.
		/// </summary>
		public static void DivQRSI(MultiSI x, MultiSI y, MultiSI r, MultiSI q){
			if ( ZTestSI(y) ){
				MuWriteErr("Division by zero");
				ClearSI(q);
				ClearSI(r);
				return;
			}
			bool xs = x.S, ys = y.S;
			// A one-word divisor uses DivW; the quotient's sign is the xor of the signs and the
			// remainder takes x's sign: -7 / 2 gives q = -3, r = -1.
			if ( Len(y.V, y.N) == 1 ){
				long d = DivW(x, y.V[0], q);
				q.S ^= ys;
				NormSI(q);
				SetTo1SI((int)d, r);
				r.S = xs && d != 0;
				return;
			}
			// BigInteger.DivRem also truncates, and its remainder takes the sign of the dividend.
			BigInteger rr, qq = BigInteger.DivRem(ToBig(x), ToBig(y), out rr);
			FromBig(qq, q);
			FromBig(rr, r);
		}

		/// <summary>
		/// z = x mod y with the sign of y; x mod 0 = x.
		/// </summary>
		public static void ModSI(MultiSI x, MultiSI y, MultiSI z){
			BigInteger b = ToBig(y);
			if ( b.IsZero ){
				SetToSI(x, z);
				return;
			}
			BigInteger r = BigInteger.Remainder(ToBig(x), b);
			// A remainder whose sign is wrong is shifted by b: -7 mod 3 gives -1, then 2; 7 mod -3
			// gives 1, then -2.
			if ( !r.IsZero && r.Sign != b.Sign ){
				r += b;
			}
			FromBig(r, z);
		}

		public static void RModSI(MultiSI y, MultiSI z){
			// Reduces z in place: z = z mod y.
			ModSI(z, y, z);
		}

		public static void ModMBSI(MultiSI x){
			// With fMB 0 this leaves x unchanged, because ModSI returns x for a zero divisor.
			ModSI(x, fMB, x);
		}

		public static void GCDSI(MultiSI x, MultiSI y, MultiSI z){
			FromBig(BigInteger.GreatestCommonDivisor(ToBig(x), ToBig(y)), z);
		}

		public static void LCMSI(MultiSI x, MultiSI y, MultiSI z){
			BigInteger a = BigInteger.Abs(ToBig(x)), b = BigInteger.Abs(ToBig(y));
			if ( a.IsZero || b.IsZero ){
				ClearSI(z);
				return;
			}
			// Dividing by the gcd before multiplying keeps the middle result small; the result is
			// never negative.
			FromBig(a / BigInteger.GreatestCommonDivisor(a, b) * b, z);
		}

		// words of a number whose log10 is lg
		static double Words(double lg){
			// floor(lg) + 1 digits, rounded up to whole words: lg = 16.3 gives 17 digits, so 3
			// words.
			return Math.Ceiling((Math.Floor(lg) + 1) / muDMax);
		}

		static void Overflow(string who, MultiSI z){
			MuWriteErr(who + ": overflow, result longer than " + (long)mMax * muDMax + " digits");
			ClearSI(z);
		}

		/// <summary>
		/// z = x^y, mod fMB when fMB is not 0. A negative y gives 0 unless x is 1 or -1.
		/// </summary>
		public static void PowMBSI(MultiSI x, MultiSI y, MultiSI z){
			BigInteger e = ToBig(y);
			bool md = !ZTestSI(fMB);
			int xn = Len(x.V, x.N);
			// x = 1 or x = -1 (the sign is not checked) is the only base for which a negative
			// exponent is worked out.
			bool one = xn == 1 && x.V[0] == 1;
			if ( e.Sign < 0 && !one ){
				ClearSI(z);
				return;
			}
			if ( !md && !one && !(xn == 1 && x.V[0] == 0) && !e.IsZero ){
				// lg estimates log10|x| from the top one or two words; for x = 2 and e = 100, e*lg
				// is about 30.1, or 31 digits in 4 words.
				double lg = (xn - 1) * 8 + Math.Log10(x.V[xn - 1] + (xn > 1 ? x.V[xn - 2] / (double)W : 0));
				if ( Words((double)e * lg) > mMax ){
					Overflow("Pow", z);
					return;
				}
			}
			// b is a separate copy, so z may be the same object as x or y.
			MultiSI b = new MultiSI(xn), t = new MultiSI(1);
			SetToSI(x, b);
			t.V[0] = 1;
			if ( md ){
				ModMBSI(b);
			}
			// ToByteArray is little-endian, so bits are read from the top byte down, squaring
			// before each bit; leading zero bits only square 1. For e = 5 (101): b, b^2, b^4*b.
			byte[] eb = BigInteger.Abs(e).ToByteArray();
			for (int k = eb.Length * 8 - 1; k >= 0; k--){
				MulSI(t, t, t);
				if ( md ){
					ModMBSI(t);
				}
				if ( (eb[k >> 3] >> (k & 7) & 1) == 1 ){
					MulSI(t, b, t);
					if ( md ){
						ModMBSI(t);
					}
				}
				// An abort leaves z at 0 rather than a partial power.
				MuInterrupt();
				if ( muAbort ){
					ClearSI(z);
					return;
				}
			}
			if ( md ){
				// Also covers e = 0, where t is still 1: with fMB = 1 the result becomes 0.
				ModMBSI(t);
			}
			SetToSI(t, z);
		}

		// lo * (lo+1) * ... * hi, each product reduced mod fMB when md
		static MultiSI Prod(long lo, long hi, bool md){
			MultiSI z;
			// Short ranges are multiplied one factor at a time; longer ranges are halved so that
			// MulSI gets factors of similar size. lo > hi gives 1.
			if ( hi - lo < 16 ){
				z = new MultiSI(4);
				z.V[0] = 1;
				for (long k = lo; k <= hi; k++){
					RMul1SI((int)k, z);
				}
			} else{
				long m = (lo + hi) / 2;
				z = Prod(lo, m, md);
				if ( muAbort ){
					return z;
				}
				MultiSI b = Prod(m + 1, hi, md);
				MulSI(z, b, z);
				MuInterrupt();
			}
			if ( md ){
				ModMBSI(z);
			}
			return z;
		}

		/// <summary>
		/// z = x!, mod fMB when fMB is not 0.
		/// </summary>
		public static void FacMBSI(MultiSI x, MultiSI z){
			double n;
			if ( x.S && !ZTestSI(x) ){
				MuWriteErr("Factorial of a negative number");
				ClearSI(z);
				return;
			}
			bool md = !ZTestSI(fMB);
			// n is read from x and clamped to 0..int.MaxValue; negatives were already rejected
			// above.
			GetDbInSI(out n, 0, int.MaxValue, x);
			// Once n reaches |fMB|, the product includes |fMB| as a factor, so the result mod fMB
			// is 0.
			if ( md && n >= Math.Abs(ToDb(fMB)) ){
				ClearSI(z);
				return;
			}
			// Stirling's series for ln n!, divided by ln 10: n = 100 gives about 157.97, so 158
			// digits in 20 words, which matches 100!.
			if ( !md && n > 1 && Words((n * Math.Log(n) - n + Math.Log(2 * Math.PI * n) / 2 + 1 / (12 * n)) / Math.Log(10)) > mMax ){
				Overflow("Fac", z);
				return;
			}
			// 0! and 1! both come from Prod(1, 1) = 1.
			MultiSI t = n < 2 ? Prod(1, 1, md) : Prod(2, (long)n, md);
			if ( muAbort ){
				ClearSI(z);
				return;
			}
			SetToSI(t, z);
		}

		static double ToDb(MultiSI x){
			double d;
			GetDbSI(out d, x);
			return d;
		}

		/// <summary>
		/// z = floor(sqrt(x)), r = x - z^2.
		/// </summary>
		public static void SqRtRemSI(MultiSI x, MultiSI r, MultiSI z){
			if ( x.S && !ZTestSI(x) ){
				MuWriteErr("Square root of a negative number");
				ClearSI(r);
				ClearSI(z);
				return;
			}
			// r = x - s^2 with 0 <= r <= 2s.
			BigInteger n = ToBig(x), s = ISqrt(n);
			FromBig(n - s * s, r);
			FromBig(s, z);
		}

		static BigInteger ISqrt(BigInteger n){
			// Small values are taken through the double square root, and the two loops correct any
			// rounding.
			if ( n < 4503599627370496 ){
				long v = (long)n, s = (long)Math.Sqrt(v);
				while ( s * s > v ){
					s--;
				}
				while ( (s + 1) * (s + 1) <= v ){
					s++;
				}
				return s;
			}
			// Shifting out about half the bits, taking that root and shifting back gives a start
			// below the root; one Newton step then puts x at or above floor(sqrt n), and the loop
			// steps down while x keeps falling.
			int k = n.ToByteArray().Length * 2;
			BigInteger x = ISqrt(n >> (2 * k)) << k, y;
			x = (x + n / x) >> 1;
			while ( (y = (x + n / x) >> 1) < x ){
				x = y;
			}
			return x;
		}

		public static void RAdd1SI(int i, MultiSI x){
			MultiSI t = new MultiSI(2);
			SetTo1SI(i, t);
			AddSg(x, t, false, x);
		}

		public static void RMul1SI(int i, MultiSI x){
			long m = i, c = 0;
			// A negative multiplier flips the sign and multiplies by |i|; a zero result loses the
			// sign again in NormSI.
			if ( m < 0 ){
				m = -m;
				x.S = !x.S;
			}
			int n = Len(x.V, x.N);
			// |i| is below W^2, so at most two more words of carry can appear.
			Grow(x, n + 2);
			for (int k = 0; k < n; k++){
				long t = x.V[k] * m + c;
				c = t / W;
				x.V[k] = (int)(t - c * W);
			}
			while ( c > 0 ){
				x.V[n++] = (int)(c % W);
				c /= W;
			}
			x.N = n;
			NormSI(x);
		}

		public static void RDiv1SI(int i, MultiSI x){
			if ( i == 0 ){
				MuWriteErr("Division by zero");
				ClearSI(x);
				return;
			}
			long d = i;
			DivW(x, Math.Abs(d), x);
			// Truncated division: the sign flips for a negative divisor, and the remainder is
			// dropped.
			x.S ^= d < 0;
			NormSI(x);
		}

		public static void SetToSI(MultiSI x, MultiSI z){
			// z keeps its own array when that array is large enough; words above x.N in it are
			// left as they are and are not read, since N bounds them.
			if ( x == z ){
				return;
			}
			if ( z.M < x.N ){
				z.V = new int[x.N + 1];
				z.M = x.N;
			}
			Array.Copy(x.V, z.V, x.N);
			z.N = x.N;
			z.S = x.S;
		}

		public static void SetToSIN(MultiSI x, MultiSI z){
			// Always gives z a new array of exactly x.N words.
			int[] v = new int[x.N + 1];
			Array.Copy(x.V, v, x.N);
			z.V = v;
			z.M = z.N = x.N;
			z.S = x.S;
		}

		public static void ReSizeSI(int m, MultiSI x){
			// The old value is lost: x becomes 0 with room for m words.
			x.V = new int[m + 1];
			x.M = m;
			x.N = 1;
			x.S = false;
		}

		public static void NormSI(MultiSI x){
			x.N = Len(x.V, x.N);
			if ( x.N == 1 && x.V[0] == 0 ){
				x.S = false;
			}
		}

		public static void DoneSI(MultiSI x){
			ReSizeSI(0, x);
		}

		public static void ClearSI(MultiSI x){
			// The storage is kept; only the value becomes 0.
			x.N = 1;
			x.V[0] = 0;
			x.S = false;
		}

		public static void SetTo1SI(int i, MultiSI x){
			// Widening to long before Math.Abs keeps int.MinValue from overflowing.
			long v = Math.Abs((long)i);
			Grow(x, 2);
			x.V[0] = (int)(v % W);
			x.V[1] = (int)(v / W);
			x.N = 2;
			x.S = i < 0;
			NormSI(x);
		}

		public static void SetToDbSI(double d, MultiSI x){
			// The fraction is truncated toward zero.
			FromBig(new BigInteger(Math.Truncate(d)), x);
		}

		public static void Get1SI(out int i, MultiSI x){
			// Only the lowest word is returned; the sign and the higher words are ignored.
			i = x.V[0];
		}

		public static void GetDbSI(out double d, MultiSI x){
			int n = Len(x.V, x.N);
			d = 0;
			// At most the top three words (24 digits) are used, then scaled by W^(n-3): for n = 5
			// that is V[4..2] times W^2.
			for (int k = n - 1; k >= Math.Max(0, n - 3); k--){
				d = d * W + x.V[k];
			}
			if ( n > 3 ){
				d *= Math.Pow(W, n - 3);
			}
			if ( x.S ){
				d = -d;
			}
		}

		public static void GetDbInSI(out double d, double lo, double hi, MultiSI x){
			GetDbSI(out d, x);
			if ( d < lo ){
				d = lo;
			}
			if ( d > hi ){
				d = hi;
			}
		}

		public static bool EQ1UI(int i, MultiSI x){
			// -0 counts as 0.
			return Len(x.V, x.N) == 1 && x.V[0] == i && (!x.S || i == 0);
		}

		public static bool ZTestSI(MultiSI x){
			return Len(x.V, x.N) == 1 && x.V[0] == 0;
		}

		/// <summary>
		/// Lets the run window handle its events every 150 ms at most.
		/// </summary>
		public static void MuInterrupt(){
			if ( !Global.runFormUp ){
				return;
			}
			int t = Environment.TickCount;
			// The unsigned difference stays correct when TickCount wraps around.
			if ( (uint)(t - tick) < 150 ){
				return;
			}
			tick = t;
			Application.DoEvents();
		}

  /*******************************************************************************************/
		// text

		static int DigV(char c){
			if ( c >= '0' && c <= '9' ){
				return c - '0';
			}
			c = char.ToUpperInvariant(c);
			// Any other character gives 99, so it fails every base test.
			return c >= 'A' && c <= 'Z' ? c - 'A' + 10 : 99;
		}

		/// <summary>
		/// Reads a signed number in base baseI from the start of st, commas allowed between digits.
		/// i is the count of characters read.
		/// </summary>
		public static void ValueSI(string st, out int i, MultiSI x){
			int p = 0, b = baseI;
			bool s = false;
			StringBuilder d = new StringBuilder();
			if ( st.Length > 0 && (st[0] == '+' || st[0] == '-') ){
				s = st[0] == '-';
				p++;
			}
			while ( p < st.Length ){
				// A comma is skipped only after a digit and before another valid digit: "1,234"
				// reads 1234, while "1,,2" stops at the first comma.
				if ( DigV(st[p]) < b ){
					d.Append(st[p]);
				} else if ( !(st[p] == ',' && d.Length > 0 && p + 1 < st.Length && DigV(st[p + 1]) < b) ){
					break;
				}
				p++;
			}
			// With no digit read, i is 0 even after a sign, so the caller consumes nothing, and x
			// becomes 0.
			i = d.Length > 0 ? p : 0;
			FromDig(d.ToString(), b, x);
			x.S = s && !ZTestSI(x);
		}

		static void FromDig(string d, int b, MultiSI x){
			int len = d.Length;
			if ( b == 10 ){
				// Digit k from the left goes to word (len-1-k)/8, so words are counted from the
				// right end: "1234567890" gives {34567890, 12}.
				int n = Math.Max(1, (len + 7) / 8);
				int[] r = new int[n + 1];
				for (int k = 0; k < len; k++){
					int w = (len - 1 - k) / 8;
					r[w] = r[w] * 10 + d[k] - '0';
				}
				Put(r, n, false, x);
				return;
			}
			int c;
			// Other bases pack c digits into one chunk below bc, and ToB then reads the chunks as
			// digits of base bc.
			long bc = Chunk(b, out c);
			int[] ch = new int[(len + c - 1) / c + 1];
			for (int k = 0; k < len; k++){
				int j = (len - 1 - k) / c;
				ch[j] = ch[j] * b + DigV(d[k]);
			}
			FromBig(ToB(ch, 0, Math.Max(1, ch.Length - 1), pb, bc), x);
		}

		// digits of |x| in base baseO
		static string DigStr(MultiSI x){
			int n = Len(x.V, x.N), b = baseO;
			StringBuilder sb = new StringBuilder();
			// The top word is written as it is and every lower word padded to 8 digits: {5, 12}
			// gives "1200000005". The sign is not included.
			if ( b == 10 ){
				sb.Append(x.V[n - 1]);
				for (int k = n - 2; k >= 0; k--){
					sb.Append(x.V[k].ToString("D8"));
				}
				return sb.ToString();
			}
			// Each chunk expands to exactly c digits, padding inner chunks with zeros; leading
			// zeros are trimmed at the end.
			int c;
			long bc = Chunk(b, out c);
			int[] ch = Digs(BigInteger.Abs(ToBig(x)), bc, pb);
			char[] t = new char[c];
			for (int k = Len(ch, ch.Length) - 1; k >= 0; k--){
				int v = ch[k];
				for (int j = c - 1; j >= 0; j--){
					t[j] = digs[v % b];
					v /= b;
				}
				sb.Append(t);
			}
			string st = sb.ToString().TrimStart('0');
			return st == "" ? "0" : st;
		}

		public static string MaxDig(int b){
			// The highest digit character of base b: "F" for 16.
			return digs.Substring(b - 1, 1);
		}

		public static void Delete(ref string st, int index, int count){
			st = st.Remove(index, count);
		}

		// all text goes through here: to outB and/or outF, else to the screen (and the log)
		static void Out(RichTextBox outB, StreamWriter outF, string s){
			// Text for an explicit box or file goes only there; screen text goes to the run window
			// when it is up, else to the console, and is also copied to the log.
			if ( outB != null ){
				outB.AppendText(s);
			}
			if ( outF != null ){
				outF.Write(s);
			}
			if ( outB != null || outF != null || s.Length == 0 ){
				return;
			}
			if ( Global.runFormUp && RunForm.outBox != null ){
				RunForm.outBox.AppendText(s);
			} else{
				Console.Out.Write(s);
			}
			if ( logg && Common.logF != null ){
				Common.logF.Write(s);
			}
			// Counts the '\n' characters in the trailing line ends; text made only of line ends
			// adds to nLs, any other text resets it. "abc\r\n" gives 1, and a following "\r\n"
			// gives 2.
			int k = 0, p = s.Length;
			while ( p > 0 && (s[p - 1] == '\n' || s[p - 1] == '\r') ){
				if ( s[--p] == '\n' ){
					k++;
				}
			}
			nLs = p == 0 ? nLs + k : k;
		}

		public static void Write(string s){ Out(null, null, s); }
		public static void Write(RichTextBox outB, StreamWriter outF, string s){ Out(outB, outF, s); }
		public static void WriteLn(){ Out(null, null, nL); }
		public static void WriteLn(string s){ Out(null, null, s + nL); }
		public static void WriteLn(RichTextBox outB, StreamWriter outF){ Out(outB, outF, nL); }
		public static void WriteLn(RichTextBox outB, StreamWriter outF, string s){ Out(outB, outF, s + nL); }
		public static void WriteLn2(){ Out(null, null, nL + nL); }
		public static void WriteLn2(RichTextBox outB, StreamWriter outF, string s){ Out(outB, outF, s + nL + nL); }

		public static void WriteDLn(string s){
			Common.DoubleSpace();
			WriteLn(s);
		}

		public static void WriteT(string s, ref int w){
			WriteT(null, null, s, ref w, 0);
		}

		/// <summary>
		/// Writes s, first ending the line when s would pass width (width 0: no limit).
		/// </summary>
		public static void WriteT(RichTextBox outB, StreamWriter outF, string s, ref int tot, int width){
			// tot is the current column; a line break goes before s when s would pass the width on
			// a line that already has text.
			if ( width > 0 && tot > 0 && tot + s.Length > width ){
				Out(outB, outF, nL + s);
				tot = s.Length;
			} else{
				Out(outB, outF, s);
				tot += s.Length;
			}
		}

		public static void WriteTLn(string s, ref int w){
			WriteLn(s);
			w = 0;
		}

		public static void WriteTLn2(string s){
			WriteLn2(null, null, s);
		}

		public static void WriteTLn2(RichTextBox outB, StreamWriter outF, string s, ref int tot, int width){
			WriteT(outB, outF, s, ref tot, width);
			WriteLn2(outB, outF, "");
			// The two line ends just written start a new line, so the column returns to 0.
			tot = 0;
		}

		public static void WriteTDLn(string s){
			WriteDLn(s);
		}

		public static void WriteSI(MultiSI x, ref int w){
			WriteSI(null, null, x, ref w, 0, true);
		}

		public static void WriteSI(MultiSI x, ref int w, int width, bool grouped){
			WriteSI(null, null, x, ref w, width, grouped);
		}

		/// <summary>
		/// Writes x in base baseO, grouped by muDpG digits from the right; outside a file at most
		/// maxDis digits show.
		/// </summary>
		public static void WriteSI(RichTextBox outB, StreamWriter outF, MultiSI x, ref int tot, int width, bool grouped){
			// The maxDis cut applies to the screen and to a box; file output is never cut.
			WrSI(outB, outF, x, ref tot, width, grouped, outF == null ? maxDis : 0);
		}

		public static void WriteSILn(RichTextBox outB, StreamWriter outF, MultiSI x, ref int tot){
			WrSI(outB, outF, x, ref tot, fileW, true, outF == null ? maxDis : 0);
			WriteLn(outB, outF);
			tot = 0;
		}

		public static void ShortWrSI(int n, MultiSI x, ref int w){
			WrSI(null, null, x, ref w, 0, true, n);
		}

		// cut > 0: a number of more than cut digits shows its ends around " ... " and its digit count
		static void WrSI(RichTextBox outB, StreamWriter outF, MultiSI x, ref int tot, int width, bool grouped, int cut){
			string d = DigStr(x);
			int len = d.Length, g = grouped && muDpG > 0 ? muDpG : 0, a = len;
			StringBuilder sb = new StringBuilder();
			if ( cut > 0 && len > cut ){
				// The head gets the larger half of cut and the tail cut/2: cut = 7 with 20 digits
				// shows 4 digits, "...", the last 3, then "(20 digits)".
				a = cut - cut / 2;
			}
			// The minus sign goes in front of the first group, and a stored -0 prints no sign.
			Seg(sb, d, 0, a, g, x.S && !ZTestSI(x) ? "-" : "", ref tot, width);
			if ( a < len ){
				Put(sb, "...", true, ref tot, width);
				Seg(sb, d, len - cut / 2, len, g, null, ref tot, width);
				Put(sb, "(" + len + " digits)", true, ref tot, width);
			}
			Out(outB, outF, sb.ToString());
		}

		// digits d[p..to) in groups of g counted from the right end of d; pre null: starts with a blank
		static void Seg(StringBuilder sb, string d, int p, int to, int g, string pre, ref int tot, int width){
			bool bl = pre == null;
			pre = pre ?? "";
			while ( p < to ){
				int q = to;
				if ( g > 0 ){
					// Groups are counted from the right end of the whole of d, so the first group
					// may be short: "1234567" with g = 3 gives "1", "234", "567".
					int r = (d.Length - p) % g;
					q = Math.Min(to, p + (r == 0 ? g : r));
				} else if ( width > 0 ){
					int room = width - tot - pre.Length - (bl && tot > 0 ? 1 : 0);
					if ( room <= 0 && tot > 0 ){
						sb.Append(nL);
						tot = 0;
						continue;
					}
					q = Math.Min(to, p + Math.Max(room, 1));
				}
				Put(sb, pre + d.Substring(p, q - p), bl, ref tot, width);
				pre = "";
				// After the first piece, grouped pieces are separated by blanks, while ungrouped
				// pieces run on without one.
				bl = g > 0;
				p = q;
			}
		}

		static void Put(StringBuilder sb, string s, bool bl, ref int tot, int width){
			// The width check counts the blank that would go before s; the blank is dropped at the
			// start of a line.
			if ( width > 0 && tot > 0 && tot + s.Length + (bl ? 1 : 0) > width ){
				sb.Append(nL);
				tot = 0;
			} else if ( bl && tot > 0 ){
				sb.Append(' ');
				tot++;
			}
			sb.Append(s);
			tot += s.Length;
		}

		/// <summary>
		/// Writes the error on its own line after a blank line and sets muErr.
		/// </summary>
		public static void MuWriteErr(string s){
			Common.DoubleSpace();
			WriteLn("Error: " + s);
			muErr = true;
		}

		public static void ADDiag(string s){
			// Written only while diagOn is set.
			if ( diagOn ){
				Common.SingleSpace();
				WriteLn(s);
			}
		}
	}
}
