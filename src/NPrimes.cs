/*
 * Generates primes in batches with a segmented sieve over odd numbers, resuming across calls
 * through shared static state. The constructor sizes the arrays and must run before NPrime. NPrime
 * keeps a growing table of sieving primes and their next odd multiples, strikes those multiples in
 * each segment, then scans for unstruck indices. The snapshot methods save and restore that state
 * so that sieving can resume later.
 */
using System;
using System.Windows.Forms;
using System.IO;
using MyNamespace; // Global.cs referenced classes

namespace MyNamespace
{
	public class NPrimes
	{
		/// <summary>
		/// ni is an offset: index j in iP stands for the odd value ni + 2*j. inc alternates between
		/// 2 and 4, so candidates skip multiples of 2 and 3.
		/// </summary>
		private static int ij, ik, inc, j, nj, jLim, qSize;
		private static double ni, njD, maxT;
		private static bool first;
		
		/// <summary>
		/// iQ[t] is the next odd multiple of jQ[t] still to strike; iQ[1] instead holds the current
		/// segment's end value.
		/// </summary>
		public static double[] iQ;
		public static int[] jQ;
		/// <summary>
		/// iP[1..d] holds the primes found in the current batch, and iP[d+1..jLim] holds segment
		/// flags, where nonzero means struck.
		/// </summary>
		public static double[] iP;

		public NPrimes()
		{
		}

		public NPrimes(int iJLim, int iQSize)
		{
			first = true;
			maxT = 2.75015900E+6;
			maxT = maxT * maxT;
			// Index jLim is a sentinel that is cleared but never struck.
			jLim = iJLim + 1;
			iP = new double[jLim + 1]; // double precision dimensioned arrays
			qSize = iQSize;
			iQ = new double[qSize + 1];
			jQ = new int[qSize + 1];
		}

		// NPrimes subroutines

		public static void WriteSnapShotNP(StreamWriter writeSSFile)
		{
			int i;
			writeSSFile.WriteLine("NPrime Function SnapShot: ij; ik; inc; j; nj; ni; njD");
			writeSSFile.WriteLine(" "+ij+" "+ik+" "+inc+" "+j+" "+nj+" "+ni+" "+njD);
			for(i=1; i<=ij; i++)
			{
				writeSSFile.WriteLine(i+" "+iQ[i]+" "+jQ[i]);
			}
		}

		public static bool ReadSnapShotNP(StreamReader readSSFile)
		{
			int i, iPN;
			String inputLine;

			inputLine = readSSFile.ReadLine();
			Global.PLn(inputLine);

			inputLine = readSSFile.ReadLine();
			inputLine = Global.DeleteExtraDelimiters(inputLine);
			String[] args = inputLine.Split(' ');
			ij = Convert.ToInt32(args[0]);
			ik = Convert.ToInt32(args[1]);
			inc = Convert.ToInt32(args[2]);
			j = Convert.ToInt32(args[3]);
			nj = Convert.ToInt32(args[4]);
			ni = Convert.ToDouble(args[5]);
			njD = Convert.ToDouble(args[6]);
			Global.PLn(" "+ij+" "+ik+" "+inc+" "+j+" "+nj+" "+ni+" "+njD);

			for(i=1; i<=ij; i++)
			{
				inputLine = readSSFile.ReadLine();
				String[] args1 = inputLine.Split(' ');
				iPN = System.Convert.ToInt32(args1[0]);
				iQ[i] = System.Convert.ToDouble(args1[1]);
				jQ[i] = System.Convert.ToInt32(args1[2]);
				if(i==1 || i==ij)
				{
					Global.PLn(iPN+" "+iQ[i]+" "+jQ[i]);
				}
				if(i == 1)
				{
					Global.PLn(" . . .");
				}
			}
			iP[jLim] = 0.0;

			// The segment flags in iP are not saved, so resuming only works if the scan stood at
			// jLim-1; the next call then refills a fresh segment.
			if(j!=jLim-1)
			{
				Global.PLn("");
				Global.PLn("   <><><><><> SnapShot File Has Wrong j Value <><><><><>");
				Global.PLn("SnapShot j = "+j+", Should be "+(jLim-1));
				Global.PLn("");
				return false;
			}
			// The sieve goes on from the snapshot instead of starting again at 2.
			first = false;
			return true;
		}

		public static int NPrime(int mC)
		{
			return NPrime(mC, false);
		}

		/// <summary>
		/// Returns ij, the count of sieving primes, and leaves the primes in iP[1..mC]; because d
		/// starts at 0, each later call overwrites iP from index 1 with the next mC primes.
		/// </summary>
		public static int NPrime(int mC, bool flagOnlyATest)
		{
			int t, d, b;
			bool fillSegment, composite;

			if (flagOnlyATest)
			{
				iQ[qSize+1] = 0;
			}
			
			d = 0;
			fillSegment = false;
			if(first)
			{
				if(mC<2)
				{
					return 0;
				}
				first = false;
				for(t=1; t<=qSize; t++)
				{
					iQ[t] = 0;
					jQ[t] = 0;
				}
				iP[1] = 2;
				jQ[1] = ik = inc = 2;
				jQ[2] = ij = 3;
				jQ[3] = nj = 5;
				iQ[1] = 3;
				iQ[2] = 9;
				iQ[3] = 25;
				d = 1;
				fillSegment = true;
			}
			
			while(true)
			{
				if(fillSegment)
				{
					j = d + 1;
					// On the first call, d=1, so j=2 and ni=3-4=-1; index 2 is then 3 and index 3
					// is 5.
					ni = iQ[1] - j - j;
					iQ[1] = ni + jLim + jLim;

					for(t=j; t<=jLim; t++)
						iP[t] = 0;

					// Adds sieving primes until the newest one's square lies beyond the segment
					// end.
					while(iQ[ij] < iQ[1])
					{
						while(true)
						{
							nj = nj + inc;
							inc = 6 - inc;
							
							j = jQ[ik + 1];
							
							// ik grows so that trial division uses only primes up to the square
							// root of nj.
							if (j * j <= nj)
							{
								ik = ik + 1;
							}
						
							composite = false;
							for(j=3; j<=ik; j++)
							{
								if (nj % jQ[j] == 0)
								{
									composite = true;
									break;
								} 
							}
							
							if(!composite)
							{
								break;
							}
						}
						
						ij = ij + 1;
						jQ[ij] = nj;
						
						njD = nj;
						iQ[ij] = njD * njD;
					}

					t = ij;
					do
					{
						t--;
						// For prime 3 with iQ=9 and ni=-1, j=5, so indices 5, 8, 11 (values 9, 15,
						// 21) are struck.
						j = (int)(Math.Floor(iQ[t] - ni) / 2);
						if(j < jLim)
						{
							b = jQ[t];
							do
							{
								iP[j] = b; // marks the multiples of the Prime
								j = j + b;
							} while(j < jLim);
							iQ[t] = ni + j + j;
						}
					} while(t != 1);
					
					j = d;
				}
				fillSegment = true;

				while(true)
				{
					j = j + 1;
					if(iP[j] == 0)
					{
						if(j == jLim)
						{
							break;
						}
						
						d = d + 1;
						
						iP[d] = ni + j + j;
						// Keeps the Windows Forms UI responsive during long runs.
						if (d % 5000 == 0)
						{
							Application.DoEvents();
						}
					
						if(d == mC)
						{
							return ij;
						}				
					}
				}
			}
		}
	}
}
