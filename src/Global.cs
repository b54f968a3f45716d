using System;
namespace MyNamespace
{
	public class Global
	{
		// pName prefixes the program's own data files; title prefixes the window titles.
		public static string pName = "Calc", title = "Big Calc";
		public static bool runFormUp;

		public static void PLn(string s){
			MultiID.WriteLn(s);
		}

		// Trims s and turns every run of blanks into one blank.
		public static string DeleteExtraDelimiters(string s){
			s = s.Trim();
			while ( s.IndexOf("  ") >= 0 ){
				s = s.Replace("  ", " ");
			}
			return s;
		}

		public static bool IsInt32(string s){
			int i;
			return int.TryParse(s, out i);
		}
	}
}
