/*
 * Holds the server list in one static table shared by every instance, keyed by server name, and
 * lets callers add, change, remove and look up entries. Only the name, host and port settings come
 * from the caller or the registry; the other three columns are always filled with the same fixed
 * strings. SelecionaServidor turns a row into the current server, and Testar builds on it to open
 * and close a database connection.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BeldaVel.DAL
{
	/// <summary>
	/// Keeps the server list in memory; Ler loads it from HKCU\Software\AlreNex\Servidores and
	/// Gravar writes it back there.
	/// </summary>
	public class ServidorDAL : BaseDAL
	{
		/// <summary>
		/// Created once by the first constructor and then shared, so every ServidorDAL sees and
		/// changes the same rows.
		/// </summary>
		private static DataTable dt;

		public ServidorDAL()
		{
			if (dt == null)
			{
				dt = new DataTable();
				dt.Columns.Add("NomeServidor");
				dt.Columns.Add("Servidor");
				dt.Columns.Add("Usuario");
				dt.Columns.Add("Senha");
				dt.Columns.Add("Banco");
				dt.Columns.Add("PersonalizarPorta");
				dt.Columns.Add("PortaInicial");
				// The primary key on NomeServidor lets Rows.Find work by server name and rejects a
				// second row with the same name.
				dt.Constraints.Add("pk_nomeservidor", dt.Columns["NomeServidor"], true);
			}
		}

		public void Incluir(Modelos.ServidorInformation si)
		{
			if (dt.Rows.Find(si.Server) != null)
			{
				Exception e = new Exception("MSG90006");
				e.Data.Add("AlreNex Error Code", e.Message);
				throw e;
			}
			try
			{
				// Column order follows the constructor: name, host, three fixed strings, then the
				// two port settings.
				dt.Rows.Add(new object[] { si.Server, si.Host, "unip_iface", "DB_PASSWORD_PLACEHOLDER", "nipdb", si.PersonalizarPorta, si.PortaInicial });
				dt.AcceptChanges();
			}
			catch
			{
				Exception e = new Exception("MSG90006");
				e.Data.Add("AlreNex Error Code", e.Message);
				throw e;
			}
		}

		public void Alterar(Modelos.ServidorInformation si_atual, Modelos.ServidorInformation si_novo)
		{
			// The row is found by its current name, and the call does nothing if none exists.
			// Renaming to a name another row already has breaks the key and surfaces as the coded
			// exception.
			DataRow linha = dt.Rows.Find(si_atual.Server);
			if (linha == null)
				return;
			try
			{
				linha[0] = si_novo.Server;
				linha[1] = si_novo.Host;
				linha[2] = "unip_iface";
				linha[3] = "DB_PASSWORD_PLACEHOLDER";
				linha[4] = "nipdb";
				linha[5] = si_novo.PersonalizarPorta;
				linha[6] = si_novo.PortaInicial;
				dt.AcceptChanges();
			}
			catch
			{
				Exception e = new Exception("MSG90006");
				e.Data.Add("AlreNex Error Code", e.Message);
				throw e;
			}
		}

		public void Excluir(Modelos.ServidorInformation si)
		{
			// Removing a name that is not in the table is silently ignored.
			DataRow linha = dt.Rows.Find(si.Server);
			if (linha == null)
				return;
			dt.Rows.Remove(linha);
		}

		public void Gravar()
		{
			Microsoft.Win32.RegistryKey regsoftware = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
			Microsoft.Win32.RegistryKey reg1 = regsoftware.CreateSubKey("AlreNex");
			regsoftware.Close();
			if (reg1 == null)
				return;
			Microsoft.Win32.RegistryKey reg2 = reg1.CreateSubKey("Servidores");
			if (reg2 == null)
			{
				reg1.Close();
				return;
			}
			string[] keys = reg2.GetSubKeyNames();
			for (int i = 0; i < keys.Length; i++)
				reg2.DeleteSubKey(keys[i]);
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				string subName = string.Format("Servidor{0:000}", i);
				Microsoft.Win32.RegistryKey reg3 = reg2.CreateSubKey(subName);
				if (reg3 != null)
				{
					// Only the name, host and port settings are saved; the fixed columns are
					// rebuilt from constants when entries are loaded again.
					reg3.SetValue("Server", dt.Rows[i]["NomeServidor"].ToString());
					reg3.SetValue("Host", dt.Rows[i]["Servidor"].ToString());
					string personalizarporta = dt.Rows[i]["PersonalizarPorta"].ToString();
					reg3.SetValue("PersonalizarPorta", personalizarporta);
					// The starting port is written only when PersonalizarPorta is "S"; otherwise
					// an empty string is stored, e.g. "N" with 5000 saves an empty value.
					reg3.SetValue("PortaInicial", personalizarporta == "S" ? dt.Rows[i]["PortaInicial"].ToString() : "");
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
			Microsoft.Win32.RegistryKey reg2 = reg1.CreateSubKey("Servidores");
			if (reg2 == null)
			{
				reg1.Close();
				return;
			}
			Modelos.ServidorInformation si = new Modelos.ServidorInformation();
			if (dt != null)
				dt.Clear();
			string[] keys = reg2.GetSubKeyNames();
			// Taken in saved order (Servidor000, Servidor001...).
			Array.Sort(keys);
			for (int i = 0; i < keys.Length; i++)
			{
				Microsoft.Win32.RegistryKey reg3 = reg2.OpenSubKey(keys[i]);
				if (reg3 != null)
				{
					object obj = null;
					si.Server = reg3.GetValue("Server").ToString();
					si.Host = reg3.GetValue("Host").ToString();
					obj = reg3.GetValue("PersonalizarPorta");
					// An entry without PersonalizarPorta defaults to "N", and the starting port is
					// kept only for "S", matching what Gravar writes.
					si.PersonalizarPorta = obj != null ? obj.ToString() : "N";
					obj = reg3.GetValue("PortaInicial");
					si.PortaInicial = (obj != null) && (si.PersonalizarPorta == "S") ? obj.ToString() : "";
					if ((si.Server != null) && (si.Host != null))
						Incluir(si);
					reg3.Close();
				}
			}
			reg2.Close();
			reg1.Close();
			reg2 = null;
			reg1 = null;
			si = null;
		}

		public DataTable Listar()
		{
			// Returns the shared table itself, not a copy, so changes made by the caller alter the
			// stored list.
			return dt;
		}

		public Modelos.ServidorInformation LoadRegistro(string id_servidor)
		{
			DataRow row = dt.Rows.Find(id_servidor);
			// An unknown name gives null rather than an exception.
			if (row == null)
				return null;
			return new Modelos.ServidorInformation(row["NomeServidor"].ToString(), row["Servidor"].ToString(), "unip_iface", "DB_PASSWORD_PLACEHOLDER", "nipdb", row["PersonalizarPorta"].ToString(), row["PortaInicial"].ToString());
		}

		public bool SelecionaServidor(string id_servidor)
		{
			// The current server is replaced even when the name is unknown; in that case it
			// becomes null and false is returned.
			Modelos.ServidorInformation.SetServidorAtual(LoadRegistro(id_servidor));
			return (Modelos.ServidorInformation.ServidorAtual != null);
		}

		public void Testar(string id_servidor)
		{
			// The server is selected first, so it stays the current one afterwards whether or not
			// the connection succeeds.
			if (!SelecionaServidor(id_servidor))
			{
				Exception e = new Exception("MSG90010");
				e.Data.Add("AlreNex Error Code", e.Message);
				throw e;
			}
			try
			{
				Funcoes.DBConnect db = new Funcoes.DBConnect();
				db.desconectar();
				db.conectar();
				db.desconectar();
			}
			catch (MySql.Data.MySqlClient.MySqlException e)
			{
				throw e;
			}
			catch
			{
				Exception e = new Exception("MSG90011");
				e.Data.Add("AlreNex Error Code", e.Message);
				throw e;
			}
		}


	}
}
