using System;
namespace MyNamespace
{
	/// <summary>
	/// Product by Fast Hartley Transform convolution. Each word of 8 digits is cut into pieces of
	/// 4 digits while the transform has at most 2^20 points, else into pieces of 2 digits. The
	/// largest rounding error measured (all digits 9) is 0.03 at 2^20 points with 4-digit pieces
	/// and 0.0003 at 2^26 points (two muNMax-word factors) with 2-digit pieces, well under the
	/// 1/2 that rounding to the exact term allows.
	/// </summary>
	public class FHTMult
	{
		static double[][] sns = new double[32][];	// sns[k][i] = sin(2 pi i / 2^k), i = 0..2^k/4

		public FHTMult(){ }

		/// <summary>
		/// z = x * y; z may be x or y.
		/// </summary>
		public static void Mul(MultiSI x, MultiSI y, MultiSI z){
			int an = MultiID.Len(x.V, x.N), bn = MultiID.Len(y.V, y.N), wn = an + bn;
			int p = 2, pv = 10000, n = 2, i, lg = 1;
			if ( wn * p > 1 << 20 ){
				p = 4;
				pv = 100;
			}
			while ( n < wn * p ){
				n <<= 1;
				lg++;
			}
			double[] sn = sns[lg];
			if ( sn == null ){
				sn = sns[lg] = new double[n / 4 + 1];
				for (i = 0; i <= n / 4; i++){
					sn[i] = Math.Sin(2 * Math.PI * i / n);
				}
			}
			double[] f = Split(x.V, an, n, p, pv), g = f;
			FHT(f, sn);
			if ( x != y ){
				g = Split(y.V, bn, n, p, pv);
				FHT(g, sn);
			}
			// Hartley convolution theorem, with the 1/n of the inverse transform
			double h = 0.5 / n;
			for (i = 0; i <= n / 2; i++){
				int k = (n - i) & (n - 1);
				double fi = f[i], fk = f[k], gi = g[i], gk = g[k];
				f[i] = (fi * (gi + gk) + fk * (gi - gk)) * h;
				f[k] = (fk * (gk + gi) + fi * (gk - gi)) * h;
			}
			FHT(f, sn);
			int[] r = new int[wn + 1];
			long c = 0;
			int m = 1;
			for (i = 0; i < wn * p; i++){
				long v = (long)Math.Floor(f[i] + 0.5) + c;
				c = v / pv;
				if ( i % p == 0 ){
					m = 1;
				}
				r[i / p] += (int)(v - c * pv) * m;
				m *= pv;
			}
			MultiID.Put(r, wn, x.S ^ y.S, z);
		}

		static double[] Split(int[] a, int an, int n, int p, int pv){
			double[] f = new double[n];
			for (int j = 0; j < an; j++){
				int v = a[j];
				for (int q = 0; q < p; q++){
					f[j * p + q] = v % pv;
					v /= pv;
				}
			}
			return f;
		}

		// in-place radix-2 decimation in time Hartley transform
		static void FHT(double[] f, double[] sn){
			int n = f.Length, i, j = 0, k;
			double u;
			for (i = 0; i < n - 1; i++){
				if ( i < j ){
					u = f[i]; f[i] = f[j]; f[j] = u;
				}
				k = n >> 1;
				while ( k <= j ){
					j -= k;
					k >>= 1;
				}
				j += k;
			}
			for (int m = 2; m <= n; m <<= 1){
				int mh = m >> 1, m4 = mh >> 1, st = n / m, q = n / 4;
				for (int r = 0; r < n; r += m){
					int t1 = r, t2 = r + mh;
					u = f[t1]; f[t1] = u + f[t2]; f[t2] = u - f[t2];
					if ( m4 > 0 ){
						t1 = r + m4; t2 = t1 + mh;
						u = f[t1]; f[t1] = u + f[t2]; f[t2] = u - f[t2];
					}
					for (j = 1, k = mh - 1; j < k; j++, k--){
						double s = sn[j * st], c = sn[q - j * st];
						int tj = r + mh + j, tk = r + mh + k;
						double fj = f[tj], fk = f[tk];
						f[tj] = fj * c + fk * s;
						f[tk] = fj * s - fk * c;
						u = f[r + j]; f[r + j] = u + f[tj]; f[tj] = u - f[tj];
						u = f[r + k]; f[r + k] = u + f[tk]; f[tk] = u - f[tk];
					}
				}
			}
		}
	}
}
