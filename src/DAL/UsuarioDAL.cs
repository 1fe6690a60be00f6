/*
 * Looks up a user by login and password in the n_usuario table and maps the first matching row
 * into a UsuarioInformation, or returns null when no row matches.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using BeldaVel.DAL.Funcoes;
using BeldaVel.Modelos;

namespace BeldaVel.DAL
{
    public class UsuarioDAL : BaseDAL
    {

        public UsuarioInformation Autenticar(string login, string senha, int versao)
        {
            // Autentica usuario da aplicação

            DBConnect cnn = new DBConnect();
            // Both values go through Escapar before being placed between quotes; a null value is
            // formatted as empty text.
            string SQL = String.Format("select * from n_usuario where login='{0}' and senha='{1}'", Escapar(login), Escapar(senha));
            DataTable dt = cnn.executar(SQL);

            if (dt.Rows.Count == 0) return null;

            UsuarioInformation ui = new UsuarioInformation();

            ui.id = dt.Rows[0]["id"].ToString();
            ui.login = login;
            // With versao 500000 or higher, acesso comes from the acp column; with 499999 or lower
            // it is fixed at 7.
            ui.acesso = versao >= 500000 ? Convert.ToUInt32(dt.Rows[0]["acp"].ToString()) : 7;
            ui.admin = dt.Rows[0]["admin"].ToString() == "1";

            return ui;

        }

        private static string Escapar(string valor)
        {
            return valor == null ? null : MySqlHelper.EscapeString(valor);
        }

    }
}
