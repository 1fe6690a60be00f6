/*
 * Keeps the shared program table in Modelos.ProgramaInformation.dt in step with two stores. Ler
 * fills it from the current user's registry, Gravar writes it back there, and LerFromBD overwrites
 * it row by row from a database view. Ler adds each registry entry through Incluir, which rejects
 * a duplicate id. Every method works on that one static table, so each load replaces what the
 * others left in it. dt_alterado is set when Ler falls back to defaults or when LerFromBD changes
 * any row.
 */
using System;
using System.Data;

namespace BeldaVel.DAL
{
	public class ProgramaDAL : BaseDAL
	{
		
		public void Incluir(Modelos.ProgramaInformation pi)
		{
			// Rows.Find looks the id up by the table's primary key; a duplicate id ends the call
			// with the coded exception before anything is added.
			if (Modelos.ProgramaInformation.dt.Rows.Find(pi.id) != null)
			{
				// The code travels both as the message and in Data under a fixed key, so callers
				// can read it either way.
				Exception e = new Exception("MSG90020");
				e.Data.Add("AlreNex Error Code", e.Message);
				throw e;
			}
			try
			{
				Modelos.ProgramaInformation.dt.Rows.Add(new object[] { pi.id, pi.nome, pi.arquivo, pi.posicao });
				// AcceptChanges marks the new row unchanged, so the table holds no pending
				// additions.
				Modelos.ProgramaInformation.dt.AcceptChanges();
			}
			catch
			{
				// Any failure while adding, such as a value a column cannot take, is replaced by
				// the same coded exception, so callers see one error for both cases.
				Exception e = new Exception("MSG90020");
				e.Data.Add("AlreNex Error Code", e.Message);
				throw e;
			}
		}

		public void Gravar()
		{
			Microsoft.Win32.RegistryKey regsoftware = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
			Microsoft.Win32.RegistryKey reg1 = regsoftware.CreateSubKey("AlreNex");
			regsoftware.Close();
			if (reg1 == null)
				return;
			Microsoft.Win32.RegistryKey reg2 = reg1.CreateSubKey("Programas");
			if (reg2 == null)
			{
				reg1.Close();
				return;
			}
			// Every old entry is deleted first, so entries for rows removed since the last save do
			// not linger.
			string[] keys = reg2.GetSubKeyNames();
			for (int i = 0; i < keys.Length; i++)
				reg2.DeleteSubKey(keys[i]);
			for (int i = 0; i < Modelos.ProgramaInformation.dt.Rows.Count; i++)
			{
				// Subkeys are named by row index with three zero-padded digits, e.g. row 7 gives
				// Programa007, which lets the sort in Ler put them back in table order.
				string subName = string.Format("Programa{0:000}", i);
				Microsoft.Win32.RegistryKey reg3 = reg2.CreateSubKey(subName);
				if (reg3 != null)
				{
					reg3.SetValue("Id", Modelos.ProgramaInformation.dt.Rows[i]["id"].ToString());
					reg3.SetValue("Nome", Modelos.ProgramaInformation.dt.Rows[i]["nome"].ToString());
					reg3.SetValue("Arquivo", Modelos.ProgramaInformation.dt.Rows[i]["arquivo"].ToString());
					reg3.SetValue("Posicao", Modelos.ProgramaInformation.dt.Rows[i]["posicao"].ToString());
					reg3.Close();
				}
			}
			reg2.Close();
			reg1.Close();
			reg2 = null;
			reg1 = null;
		}

		public void Ler()
		{
			Microsoft.Win32.RegistryKey regsoftware = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
			Microsoft.Win32.RegistryKey reg1 = regsoftware.CreateSubKey("AlreNex");
			regsoftware.Close();
			if (reg1 == null)
				return;
			Microsoft.Win32.RegistryKey reg2 = reg1.CreateSubKey("Programas");
			if (reg2 == null)
			{
				reg1.Close();
				return;
			}
			// One object is reused for every entry; Incluir copies its field values into a new
			// row, so the reuse does not tie rows together.
			Modelos.ProgramaInformation pi = new Modelos.ProgramaInformation();
			if (Modelos.ProgramaInformation.dt != null)
				Modelos.ProgramaInformation.dt.Clear();
			string[] keys = reg2.GetSubKeyNames();
			// Taken in saved order (Programa000, Programa001...).
			Array.Sort(keys);
			for (int i = 0; i < keys.Length; i++)
			{
				Microsoft.Win32.RegistryKey reg3 = reg2.OpenSubKey(keys[i]);
				if (reg3 != null)
				{
					// Value names are read as Gravar writes them; under Mono they are
					// case-sensitive.
					pi.id = reg3.GetValue("Id").ToString();
					pi.nome = reg3.GetValue("Nome").ToString();
					pi.arquivo = reg3.GetValue("Arquivo").ToString();
					pi.posicao = reg3.GetValue("Posicao").ToString();
					if ((pi.id != null) && (pi.nome != null) && (pi.posicao != null) && (pi.arquivo != null))
						Incluir(pi);
					reg3.Close();
				}
			}
			// When the registry gave no entries, three default programs are added with positions 0
			// to 2, which TemAcesso uses as bit indices, and dt_alterado is set.
			if (Modelos.ProgramaInformation.dt.Rows.Count == 0)
			{
				Modelos.ProgramaInformation.dt_alterado = true;
				Modelos.ProgramaInformation.dt.Rows.Add(new object[] { "1", "AlreNex Manager", "AlreNex Manager.dll", 0 });
				Modelos.ProgramaInformation.dt.Rows.Add(new object[] { "2", "AlreNex Station", "AlreNex Station.dll", 1 });
				Modelos.ProgramaInformation.dt.Rows.Add(new object[] { "3", "AlreNex Callcenter", "AlreNex Callcenter.dll", 2 });
			}
			reg2.Close();
			reg1.Close();
			reg2 = null;
			reg1 = null;
			pi = null;
		}

		public void LerFromBD()
		{
			Funcoes.DBConnect db = new Funcoes.DBConnect();
			string sql = "select id, nome, arquivo, posicao from n_programas_view";
			DataTable dt2 = db.executar(sql);
			// The key is checked only at EndLoadData, once every row holds the view's id, so ids
			// that come back in another order do not collide halfway through.
			Modelos.ProgramaInformation.dt.BeginLoadData();
			// The table is first brought to the view's row count: missing rows are copied from the
			// view at the same index, and surplus rows are dropped from the end. With 3 rows here
			// and 5 in the view, rows 3 and 4 are copied and then compare equal below.
			while (Modelos.ProgramaInformation.dt.Rows.Count < dt2.Rows.Count)
			{
				Modelos.ProgramaInformation.dt.Rows.Add(dt2.Rows[Modelos.ProgramaInformation.dt.Rows.Count].ItemArray);
				Modelos.ProgramaInformation.dt_alterado = true;
			}
			while (Modelos.ProgramaInformation.dt.Rows.Count > dt2.Rows.Count)
			{
				Modelos.ProgramaInformation.dt.Rows.RemoveAt(Modelos.ProgramaInformation.dt.Rows.Count - 1);
				Modelos.ProgramaInformation.dt_alterado = true;
			}
			for (int i = 0; i < dt2.Rows.Count; i++)
			{
				string id1 = Modelos.ProgramaInformation.dt.Rows[i]["id"].ToString();
				string nome1 = Modelos.ProgramaInformation.dt.Rows[i]["nome"].ToString();
				string arquivo1 = Modelos.ProgramaInformation.dt.Rows[i]["arquivo"].ToString();
				string posicao1 = Modelos.ProgramaInformation.dt.Rows[i]["posicao"].ToString();
				string id2 = dt2.Rows[i]["id"].ToString();
				string nome2 = dt2.Rows[i]["nome"].ToString();
				string arquivo2 = dt2.Rows[i]["arquivo"].ToString();
				string posicao2 = dt2.Rows[i]["posicao"].ToString();
				// Rows are matched by position, not by id, and compared as strings; only a row
				// that differs is overwritten and flagged through dt_alterado.
				if ((id1 != id2) || (nome1 != nome2) || (arquivo1 != arquivo2) || (posicao1 != posicao2))
				{
					Modelos.ProgramaInformation.dt_alterado = true;
					DataRow row = Modelos.ProgramaInformation.dt.Rows[i];
					row["id"] = id2;
					row["nome"] = nome2;
					row["arquivo"] = arquivo2;
					row["posicao"] = posicao2;
					row.AcceptChanges();
				}
			}
			Modelos.ProgramaInformation.dt.EndLoadData();
		}
	}
}
