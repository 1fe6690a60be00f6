/*
 * Reads the version row from table n_ver through a new DBConnect and maps its first row into a
 * VersaoInformation. It returns null when there are no rows, which includes the case where there
 * is no connection.
 */
using System;
using BeldaVel.Modelos;
using BeldaVel.DAL.Funcoes;
using System.Data;

namespace BeldaVel.DAL
{
    public class VersaoDAL : BaseDAL
    {
        public VersaoInformation LoadRegistro()
        {
            DBConnect dbs = new DBConnect();

            String cmd_sql = "select id, ver_loader, ver_mgr from n_ver";
            DataTable dt = dbs.executar(cmd_sql);

            if (dt.Rows.Count == 0)
                return null;

            VersaoInformation vi = new VersaoInformation();
            vi.id = dt.Rows[0]["id"].ToString();
            vi.ver_loader_db = dt.Rows[0]["ver_loader"].ToString();
            vi.ver_manager = dt.Rows[0]["ver_mgr"].ToString();
            return vi;
        }
    }
}
