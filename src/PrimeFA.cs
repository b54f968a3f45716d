using System;
using System.Numerics;
using System.Collections.Generic;
namespace MyNamespace
{
	/// <summary>
	/// Primes, factorization and the functions built on them, in BigInteger. One engine: trial
	/// division by the primes below spLim, then for each cofactor a perfect power test, Miller-Rabin,
	/// and Brent's rho (PFA) or elliptic curves (PFE) until every factor is prime.
	/// </summary>
	public class PrimeFA
	{
		public static bool findUp, complete;
		const int tauLim = 2000000;	// largest prime p for which Tau computes tau(p), about 2.6 s
		const int spLim = 16384;
		static int[] sp = SmallP(spLim);
		static long[] gP;	// products of consecutive small primes, each below 2^62
		static int[] gE;	// index past the last prime of each product
		static int[] eP = sp;	// primes for ECM stage 1, regrown with the bound
		static Random rnd = new Random(12345);
		static SortedDictionary<BigInteger, int> fD = new SortedDictionary<BigInteger, int>();
		static readonly BigInteger two64 = BigInteger.One << 64;
		static readonly uint[] tM = { 4294967291, 4294967279, 4294967231, 4294967197, 4294967189 };

		public PrimeFA(){ }

		static int[] SmallP(int lim){
			bool[] c = new bool[lim + 1];
			List<int> l = new List<int>();
			for ( int i = 2; i <= lim; i++ ){
				if ( c[i] ){
					continue;
				}
				l.Add(i);
				for ( long j = (long)i * i; j <= lim; j += i ){
					c[j] = true;
				}
			}
			return l.ToArray();
		}

		static void Groups(){
			List<long> p = new List<long>();
			List<int> e = new List<int>();
			long g = 1;
			for ( int i = 0; i < sp.Length; i++ ){
				if ( g > (1L << 62) / sp[i] ){
					p.Add(g);
					e.Add(i);
					g = 1;
				}
				g *= sp[i];
			}
			p.Add(g);
			e.Add(sp.Length);
			gP = p.ToArray();
			gE = e.ToArray();
		}

		static BigInteger Abs(int nI){
			return BigInteger.Abs(MultiID.ToBig(Common.nList[nI]));
		}

		static void Put(BigInteger b, int nI){
			MultiID.FromBig(b, Common.nList[nI]);
			Calc.NormN(nI);
		}

		static MultiSI ToSI(BigInteger b){
			MultiSI t = new MultiSI(4);
			MultiID.FromBig(b, t);
			return t;
		}

		static void WrB(BigInteger b, ref int w){
			MultiID.WriteSI(ToSI(b), ref w, 0, false);
		}

		/// <summary>
		/// MuInterrupt, and a progress line when statReq2 is set. Returns muAbort.
		/// </summary>
		static bool Poll(string what, BigInteger n, string info){
			MultiID.MuInterrupt();
			if ( MultiID.statReq2 ){
				int w = 0;
				Common.SingleSpace();
				MultiID.WriteT("(" + what + " ", ref w);
				MultiID.ShortWrSI(40, ToSI(n), ref w);
				MultiID.WriteTLn(info + ")", ref w);
				RunForm.FocusBothUs();
				MultiID.statReq2 = false;
			}
			return MultiID.muAbort;
		}

		static int Bits(BigInteger n){
			return n.IsZero ? 0 : (int)BigInteger.Log(n, 2) + 1;
		}

		/// <summary>
		/// Floor of the k-th root of n >= 0, by Newton's method from above.
		/// </summary>
		static BigInteger IRoot(BigInteger n, int k){
			if ( n < 2 ){
				return n;
			}
			BigInteger x = BigInteger.One << (Bits(n) / k + 1), y;
			while ( true ){
				y = ((k - 1) * x + n / BigInteger.Pow(x, k - 1)) / k;
				if ( y >= x ){
					return x;
				}
				x = y;
			}
		}

		/// <summary>
		/// Divides the primes below spLim out of n into fD. Stops once the prime passes the
		/// square root of the rest.
		/// </summary>
		static void TrialDiv(ref BigInteger n){
			if ( gP == null ){
				Groups();
			}
			int i = 0;
			for ( int g = 0; g < gP.Length && i < sp.Length; g++ ){
				long r = (long)(n % gP[g]);
				for ( ; i < gE[g]; i++ ){
					if ( r % sp[i] != 0 ){
						continue;
					}
					int cnt = 0;
					while ( (n % sp[i]).IsZero ){
						n /= sp[i];
						cnt++;
					}
					Add(sp[i], cnt);
				}
				if ( (BigInteger)sp[i - 1] * sp[i - 1] > n ){
					break;
				}
			}
			if ( n > 1 && n < (long)spLim * spLim ){
				Add(n, 1);
				n = 1;
			}
		}

		static void Add(BigInteger p, int e){
			int k;
			fD.TryGetValue(p, out k);
			fD[p] = k + e;
		}

		/// <summary>
		/// Strong probable-prime test: small primes first, then Miller-Rabin to the first 12 prime
		/// bases (exact below 3.3e24), plus 8 random bases from 2^64 on. False on muAbort.
		/// </summary>
		static bool IsPrime(BigInteger n){
			if ( n <= spLim ){
				return n >= 2 && Array.BinarySearch(sp, (int)n) >= 0;
			}
			if ( gP == null ){
				Groups();
			}
			for ( int g = 0; g < gP.Length; g++ ){
				if ( BigInteger.GreatestCommonDivisor(n % gP[g], gP[g]) != 1 ){
					return false;
				}
			}
			if ( n < (long)spLim * spLim ){
				return true;
			}
			BigInteger d = n - 1, a, x;
			int s = 0;
			while ( d.IsEven ){
				d >>= 1;
				s++;
			}
			int rounds = n < two64 ? 12 : 20;
			byte[] rb = new byte[n.ToByteArray().Length + 1];
			for ( int i = 0; i < rounds; i++ ){
				if ( i < 12 ){
					a = sp[i];
				} else{
					rnd.NextBytes(rb);
					rb[rb.Length - 1] = 0;
					a = new BigInteger(rb) % (n - 3) + 2;
				}
				x = BigInteger.ModPow(a, d, n);
				if ( x.IsOne || x == n - 1 ){
					continue;
				}
				int j;
				for ( j = 1; j < s; j++ ){
					x = x * x % n;
					if ( x == n - 1 ){
						break;
					}
				}
				if ( j >= s ){
					return false;
				}
				MultiID.MuInterrupt();
				if ( MultiID.muAbort ){
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Factors |n| into fD. ecm chooses elliptic curves over Pollard rho for the cofactors.
		/// Returns complete, false when aborted.
		/// </summary>
		static bool Factor(BigInteger n, bool ecm){
			complete = false;
			fD.Clear();
			n = BigInteger.Abs(n);
			if ( n > 1 ){
				TrialDiv(ref n);
			}
			List<BigInteger> cs = new List<BigInteger>();
			List<int> ks = new List<int>();
			if ( n > 1 ){
				cs.Add(n);
				ks.Add(1);
			}
			while ( cs.Count > 0 ){
				BigInteger c = cs[cs.Count - 1], d, r;
				int k = ks[ks.Count - 1];
				cs.RemoveAt(cs.Count - 1);
				ks.RemoveAt(ks.Count - 1);
				// c has no factor below spLim, so a power c = r^j has j < Bits(c)/14.
				for ( int j = 2; j <= Bits(c) / 14; j++ ){
					r = IRoot(c, j);
					if ( BigInteger.Pow(r, j) == c ){
						c = r;
						k *= j;
						j = 1;
					}
				}
				if ( IsPrime(c) ){
					Add(c, k);
					continue;
				}
				if ( MultiID.muAbort ){
					return false;
				}
				d = ecm ? Ecm(c) : Rho(c);
				if ( d.IsZero ){
					return false;
				}
				cs.Add(d);
				ks.Add(k);
				cs.Add(c / d);
				ks.Add(k);
			}
			complete = true;
			return true;
		}

		/// <summary>
		/// Brent's variant of Pollard rho on odd composite n. A factor, or 0 on muAbort.
		/// </summary>
		static BigInteger Rho(BigInteger n){
			const int m = 128;
			BigInteger x, y, ys, q, g;
			long it = 0;
			for ( int c = 1; ; c++ ){
				y = 2;
				x = y;
				ys = y;
				q = 1;
				g = 1;
				for ( long r = 1; g.IsOne; r *= 2 ){
					x = y;
					for ( long i = 0; i < r; i++ ){
						y = (y * y + c) % n;
						if ( (++it & 1023) == 0 && Poll("Pollard rho on", n, ", iteration " + it) ){
							return 0;
						}
					}
					for ( long k = 0; k < r && g.IsOne; k += m ){
						ys = y;
						for ( long i = 0; i < m && i < r - k; i++ ){
							y = (y * y + c) % n;
							q = q * BigInteger.Abs(x - y) % n;
						}
						g = BigInteger.GreatestCommonDivisor(q, n);
						it += m;
						if ( Poll("Pollard rho on", n, ", iteration " + it) ){
							return 0;
						}
					}
				}
				if ( g == n ){
					do{
						ys = (ys * ys + c) % n;
						g = BigInteger.GreatestCommonDivisor(BigInteger.Abs(x - ys), n);
					} while ( g.IsOne );
				}
				if ( g != n ){
					return g;
				}
			}
		}

		/// <summary>
		/// 1/a mod n, or 0 with g = gcd(a, n) when that is not 1.
		/// </summary>
		static BigInteger Inv(BigInteger a, BigInteger n, out BigInteger g){
			BigInteger r0 = n, r1 = ((a % n) + n) % n, s0 = 0, s1 = 1, q, t;
			while ( !r1.IsZero ){
				q = r0 / r1;
				t = r0 - q * r1;
				r0 = r1;
				r1 = t;
				t = s0 - q * s1;
				s0 = s1;
				s1 = t;
			}
			g = r0;
			return g.IsOne ? ((s0 % n) + n) % n : 0;
		}

		// Montgomery curve x-only arithmetic mod eN with a24 = (A + 2) / 4
		static BigInteger eN, a24;

		static void Dbl(ref BigInteger x, ref BigInteger z){
			BigInteger t1 = (x + z) * (x + z) % eN, t2 = (x - z) * (x - z) % eN, t3 = t1 - t2;
			x = t1 * t2 % eN;
			z = t3 * ((t2 + a24 * t3) % eN) % eN;
		}

		static void Dadd(ref BigInteger x, ref BigInteger z, BigInteger xq, BigInteger zq, BigInteger xd, BigInteger zd){
			BigInteger u = (x - z) * (xq + zq) % eN, v = (x + z) * (xq - zq) % eN;
			x = zd * ((u + v) * (u + v) % eN) % eN;
			z = xd * ((u - v) * (u - v) % eN) % eN;
		}

		/// <summary>
		/// (x:z) = k (x:z) by the Montgomery ladder.
		/// </summary>
		static void Ladder(long k, ref BigInteger x, ref BigInteger z){
			BigInteger x0 = x, z0 = z, x1 = x, z1 = z;
			Dbl(ref x1, ref z1);
			int b = 62;
			while ( ((k >> b) & 1) == 0 ){
				b--;
			}
			for ( b--; b >= 0; b-- ){
				if ( ((k >> b) & 1) == 1 ){
					Dadd(ref x0, ref z0, x1, z1, x, z);
					Dbl(ref x1, ref z1);
				} else{
					Dadd(ref x1, ref z1, x0, z0, x, z);
					Dbl(ref x0, ref z0);
				}
			}
			x = x0;
			z = z0;
		}

		/// <summary>
		/// Elliptic curve method, stage 1, on odd composite n: Suyama curves, the bound b1 growing
		/// 15% a curve up to 1e7. A gcd check every 32 primes, one prime at a time after a gcd of n.
		/// A factor, or 0 on muAbort.
		/// </summary>
		static BigInteger Ecm(BigInteger n){
			double b1 = 1000;
			BigInteger g;
			eN = n;
			for ( int cv = 1; ; cv++, b1 = Math.Min(b1 * 1.15, 1e7) ){
				long b = (long)b1;
				if ( eP[eP.Length - 1] < b ){
					eP = SmallP((int)(2 * b));
				}
				if ( Poll("Elliptic curves on", n, ", curve " + cv + ", B1 = " + b) ){
					return 0;
				}
				BigInteger sg = rnd.Next(6, int.MaxValue), u = sg * sg - 5, v = 4 * sg;
				BigInteger x = BigInteger.ModPow(u, 3, n), z = BigInteger.ModPow(v, 3, n);
				BigInteger d = BigInteger.Pow(v - u, 3) * (3 * u + v) % n;
				a24 = d * Inv(16 * x * v, n, out g) % n;
				if ( !g.IsOne ){
					if ( g != n ){
						return g;
					}
					continue;
				}
				int i = 0;
				while ( i < eP.Length && eP[i] <= b ){
					BigInteger xs = x, zs = z;
					int i0 = i;
					for ( int j = 0; j < 32 && i < eP.Length && eP[i] <= b; j++, i++ ){
						Ladder(PPow(eP[i], b), ref x, ref z);
					}
					g = BigInteger.GreatestCommonDivisor(z, n);
					if ( g.IsOne ){
						if ( Poll("Elliptic curves on", n, ", curve " + cv + ", B1 = " + b + ", p = " + eP[i - 1]) ){
							return 0;
						}
						continue;
					}
					if ( g == n ){
						x = xs;
						z = zs;
						for ( i = i0; g.IsOne || i == i0; i++ ){
							Ladder(PPow(eP[i], b), ref x, ref z);
							g = BigInteger.GreatestCommonDivisor(z, n);
						}
					}
					if ( g != n ){
						return g;
					}
					break;
				}
			}
		}

		// The largest power of p up to b.
		static long PPow(long p, long b){
			long q = p;
			while ( q <= b / p ){
				q *= p;
			}
			return q;
		}

		static void PrimeFAX(int p, bool ecm){
			int w = 0;
			BigInteger n = Abs(p);
			MultiID.ADDiag(ecm ? "Prime factor algorithm e (trial division, elliptic curve method):" : "Prime factor algorithm a (trial division, Brent's Pollard rho):");
			if ( n < 2 ){
				complete = true;
				MultiID.WriteDLn(n.IsZero ? "0 = 0." : "1 = 1^1.");
				return;
			}
			bool ok = Factor(n, ecm);
			Common.DoubleSpace();
			MultiID.WriteSI(ToSI(n), ref w);
			MultiID.WriteT(" = ", ref w);
			string sep = "";
			foreach ( KeyValuePair<BigInteger, int> f in fD ){
				MultiID.WriteT(sep, ref w);
				WrB(f.Key, ref w);
				MultiID.WriteT("^" + f.Value, ref w);
				sep = " * ";
			}
			// As PrimeFAB: an aborted factorization ends without the period.
			if ( ok ){
				MultiID.WriteT(".", ref w);
				MultiID.WriteLn2();
			}
		}

		public static void PrimeFAA(int p){
			PrimeFAX(p, false);
		}

		public static void PrimeFAE(int p){
			PrimeFAX(p, true);
		}

		public static void PrimeAllD(int p){
			int w = 0;
			BigInteger n = Abs(p);
			MultiID.ADDiag("All divisors (trial division, then Brent's Pollard rho up to 80 bits, elliptic curves above):");
			List<BigInteger> d = new List<BigInteger>();
			if ( !n.IsZero ){
				if ( !Factor(n, Bits(n) > 80) ){
					Common.ReportError("AllD", "factorization aborted");
					return;
				}
				d.Add(1);
				foreach ( KeyValuePair<BigInteger, int> f in fD ){
					int c = d.Count;
					BigInteger q = 1;
					for ( int e = 1; e <= f.Value; e++ ){
						q *= f.Key;
						for ( int i = 0; i < c; i++ ){
							d.Add(d[i] * q);
						}
					}
				}
				d.Sort();
			}
			Common.DoubleSpace();
			for ( int i = 0; i < d.Count; i++ ){
				if ( i > 0 ){
					MultiID.WriteT(" ", ref w);
				}
				WrB(d[i], ref w);
				if ( (i & 1023) == 1023 && Poll("AllD writing", d[i], "") ){
					return;
				}
			}
			if ( d.Count > 0 ){
				MultiID.WriteTLn("", ref w);
			}
			MultiID.WriteT(d.Count + (d.Count == 1 ? " divisor." : " divisors."), ref w);
			MultiID.WriteLn2();
		}

		/// <summary>
		/// Factors |n| of entry nI for function name. False, with the entry cleared, for 0 and when
		/// aborted (then with an error).
		/// </summary>
		static bool FacN(int nI, string name, out BigInteger n){
			n = Abs(nI);
			MultiID.ADDiag(name + " (trial division, then Brent's Pollard rho up to 80 bits, elliptic curves above):");
			if ( !n.IsZero && Factor(n, Bits(n) > 80) ){
				return true;
			}
			if ( !n.IsZero ){
				Common.ReportError(name, "factorization aborted, no result");
			}
			Calc.ClearN(nI);
			return false;
		}

		public static void Prime(int nI){
			MultiID.ADDiag("Prime test (Miller-Rabin):");
			bool b = IsPrime(Abs(nI));
			if ( MultiID.muAbort ){
				Common.ReportError("Prime", "aborted, no result");
				Calc.ClearN(nI);
				return;
			}
			Put(b ? 1 : 0, nI);
		}

		public static void PrimeSearch(int nI){
			BigInteger c = Abs(nI);
			int d = findUp ? 1 : -1;
			MultiID.ADDiag("Prime search " + (findUp ? "up" : "down") + " (Miller-Rabin):");
			if ( c < 2 || (!findUp && c <= 3) ){
				Put(c < 2 && findUp || c == 3 ? 2 : 0, nI);
				return;
			}
			c += d;
			if ( c.IsEven && c != 2 ){
				c += d;
			}
			while ( !IsPrime(c) ){
				if ( Poll(findUp ? "PGT testing" : "PLT testing", c, "") ){
					Common.ReportError(findUp ? "PGT" : "PLT", "aborted, no result");
					Calc.ClearN(nI);
					return;
				}
				c += 2 * d;
			}
			Put(c, nI);
		}

		public static void IsSq(int nI){
			BigInteger n = MultiID.ToBig(Common.nList[nI]), r;
			MultiID.ADDiag("Perfect square test (Newton's integer square root):");
			r = IRoot(BigInteger.Abs(n), 2);
			Put(r * r == n ? 1 : 0, nI);
		}

		public static void SqFree(int nI){
			BigInteger n;
			if ( !FacN(nI, "SqFree", out n) ){
				return;
			}
			int s = 1;
			foreach ( int e in fD.Values ){
				if ( e > 1 ){
					s = 0;
				}
			}
			Put(s, nI);
		}

		public static void MoebiusMu(int nI){
			BigInteger n;
			if ( !FacN(nI, "Mu", out n) ){
				return;
			}
			int mu = 1;
			foreach ( int e in fD.Values ){
				mu = e > 1 ? 0 : -mu;
			}
			Put(mu, nI);
		}

		public static void PrimePhi(int nI){
			BigInteger n, t = 1;
			if ( !FacN(nI, "Phi", out n) ){
				return;
			}
			foreach ( KeyValuePair<BigInteger, int> f in fD ){
				t *= (f.Key - 1) * BigInteger.Pow(f.Key, f.Value - 1);
			}
			Put(t, nI);
		}

		public static void PrimeSig(int nI){
			BigInteger n, t = 1;
			if ( !FacN(nI, "Sig", out n) ){
				return;
			}
			foreach ( KeyValuePair<BigInteger, int> f in fD ){
				t *= (BigInteger.Pow(f.Key, f.Value + 1) - 1) / (f.Key - 1);
			}
			Put(t, nI);
		}

		public static void PrimeSig0(int nI){
			BigInteger n, t = 1;
			if ( !FacN(nI, "Sig0", out n) ){
				return;
			}
			foreach ( int e in fD.Values ){
				t *= e + 1;
			}
			Put(t, nI);
		}

		/// <summary>
		/// Ramanujan tau, multiplicative, tau(p^(k+1)) = tau(p) tau(p^k) - p^11 tau(p^(k-1)).
		/// </summary>
		public static void PrimeTau(int nI){
			BigInteger n, t = 1;
			if ( !FacN(nI, "Tau", out n) ){
				return;
			}
			foreach ( BigInteger p in fD.Keys ){
				if ( p > tauLim ){
					Common.ReportError("Tau", "prime factor above " + tauLim + ", too large for Tau");
					Calc.ClearN(nI);
					return;
				}
			}
			foreach ( KeyValuePair<BigInteger, int> f in fD ){
				BigInteger t0 = 1, t1 = TauP((int)f.Key), tk = t1, p11 = BigInteger.Pow(f.Key, 11), tn;
				if ( MultiID.muAbort ){
					Common.ReportError("Tau", "aborted, no result");
					Calc.ClearN(nI);
					return;
				}
				for ( int e = 2; e <= f.Value; e++ ){
					tn = t1 * tk - p11 * t0;
					t0 = tk;
					tk = tn;
				}
				t *= tk;
			}
			Put(t, nI);
		}

		/// <summary>
		/// tau(p) for a prime p from 756 tau(n) = 65 s11(n) + 691 s5(n) - 252*691 sum(k=1..n-1)
		/// s5(k) s5(n-k), the sum taken mod primes near 2^32 and joined by the Chinese remainder
		/// theorem (|tau(p)| <= 2 p^5.5). 0 on muAbort.
		/// </summary>
		static BigInteger TauP(int p){
			BigInteger bP = p, x = 0, mP = 1, lim = 4000 * BigInteger.Pow(bP, 6);
			BigInteger c = 65 * (1 + BigInteger.Pow(bP, 11)) + 691 * (1 + BigInteger.Pow(bP, 5));
			uint[] s = new uint[p];
			for ( int i = 0; mP <= lim; i++ ){
				ulong m = tM[i], a = 0;
				Array.Clear(s, 0, p);
				for ( int d = 1; d < p; d++ ){
					ulong d2 = (ulong)d * (ulong)d % m, d5 = d2 * d2 % m * (ulong)d % m, t;
					for ( int j = d; j < p; j += d ){
						t = s[j] + d5;
						s[j] = (uint)(t >= m ? t - m : t);
					}
					if ( (d & 65535) == 0 && Poll("Tau(p), p =", bP, ", modulus " + (i + 1) + ", d = " + d) ){
						return 0;
					}
				}
				for ( int k = 1; k < p - k; k++ ){
					a += (ulong)s[k] * s[p - k] % m;
					a = a >= m ? a - m : a;
				}
				BigInteger r = 2 * (BigInteger)a;
				if ( p == 2 ){
					r = 1;
				}
				r = ((c - 174132 * r) % m + m) % m;
				x += mP * ((r - x % m + m) * BigInteger.ModPow(mP % m, m - 2, m) % m);
				mP *= m;
			}
			if ( x > mP / 2 ){
				x -= mP;
			}
			return x / 756;
		}

		/// <summary>
		/// z = the Kronecker symbol (x/y), for every x and y.
		/// </summary>
		public static void KronSI(MultiSI x, MultiSI y, MultiSI z){
			BigInteger a = MultiID.ToBig(x), n = MultiID.ToBig(y);
			int k = 1, r;
			MultiID.ADDiag("Kronecker symbol (binary Jacobi algorithm):");
			if ( n.IsZero ){
				k = BigInteger.Abs(a).IsOne ? 1 : 0;
				n = 1;
				a = 0;
			}
			if ( n.Sign < 0 ){
				n = -n;
				k = a.Sign < 0 ? -k : k;
			}
			if ( a.IsEven && n.IsEven ){
				k = 0;
			}
			while ( n.IsEven ){
				n >>= 1;
				r = (int)(a & 7);
				k = r == 3 || r == 5 ? -k : k;
			}
			a = (a % n + n) % n;
			while ( !a.IsZero ){
				while ( a.IsEven ){
					a >>= 1;
					r = (int)(n & 7);
					k = r == 3 || r == 5 ? -k : k;
				}
				BigInteger t = a;
				a = n;
				n = t;
				if ( (a & 3) == 3 && (n & 3) == 3 ){
					k = -k;
				}
				a %= n;
			}
			MultiID.FromBig(n.IsOne ? k : 0, z);
		}
	}
}
