/*
 * Holds the current user's access state in static fields and decides whether that user may run a
 * program. It reads the program's position from the shared program table and tests that bit in the
 * acesso mask.
 */
using System;

namespace BeldaVel.Modelos
{
	public class PermissaoInformation : BaseInformation
	{
		public static string id_usuarioatual = "0";
		public static bool admin = false;
		public static uint acesso = 0;
		/// <summary>
		/// bit[i] equals 1 shifted left by i, so a position selects exactly one bit of acesso.
		/// </summary>
		private static uint[] bit = new uint[]
			{0x00000001, 0x00000002, 0x00000004, 0x00000008,
			 0x00000010, 0x00000020, 0x00000040, 0x00000080,
			 0x00000100, 0x00000200, 0x00000400, 0x00000800,
			 0x00001000, 0x00002000, 0x00004000, 0x00008000,
			 0x00010000, 0x00020000, 0x00040000, 0x00080000,
			 0x00100000, 0x00200000, 0x00400000, 0x00800000,
			 0x01000000, 0x02000000, 0x04000000, 0x08000000,
			 0x10000000, 0x20000000, 0x40000000, 0x80000000
			};

		public static bool TemAcesso(string programa)
		{
			if (admin)
				return true;
			System.Data.DataRow row = ProgramaInformation.dt.Rows.Find(programa);
			if (row == null)
				return false;
			int posicao = Convert.ToInt32(row["posicao"]);
			if ((posicao < 0) || (posicao >= bit.Length))
				return false;
			// E.g. acesso 5 (binary 101) grants positions 0 and 2 but not 1; unknown programs and
			// positions outside 0 to 31 are refused.
			return ((acesso & bit[posicao]) != 0);
		}
	}
}
