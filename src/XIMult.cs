namespace MyNamespace
{
	/// <summary>
	/// Schoolbook product on the decimal words.
	/// </summary>
	public class XIMult
	{
		const long W = 100000000;

		public XIMult(){ }

		/// <summary>
		/// z = x * y; z may be x or y. The column sums collect in longs and carry every 400 rows,
		/// before 400 products of up to 10^16 could pass a long.
		/// </summary>
		public static void Mul(MultiSI x, MultiSI y, MultiSI z){
			int[] a = x.V, b = y.V;
			int an = MultiID.Len(a, x.N), bn = MultiID.Len(b, y.N), i, j, k, rows = 0;
			if ( an < bn ){
				int[] t = a; a = b; b = t;
				k = an; an = bn; bn = k;
			}
			int n = an + bn;
			long[] s = new long[n + 1];
			long c;
			for (i = 0; i < bn; i++){
				long d = b[i];
				if ( d == 0 ){
					continue;
				}
				for (j = 0; j < an; j++){
					s[i + j] += d * a[j];
				}
				if ( ++rows == 400 ){
					rows = 0;
					for (k = 0; k < n; k++){
						c = s[k] / W;
						s[k] -= c * W;
						s[k + 1] += c;
					}
				}
			}
			int[] r = new int[n + 1];
			c = 0;
			for (k = 0; k < n; k++){
				long v = s[k] + c;
				c = v / W;
				r[k] = (int)(v - c * W);
			}
			MultiID.Put(r, n, x.S ^ y.S, z);
		}
	}
}
