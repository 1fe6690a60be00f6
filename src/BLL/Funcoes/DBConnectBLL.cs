/*
 * Passes the desconectarpool call on to a newly created data-access DBConnect.
 */
using BeldaVel.DAL.Funcoes;

namespace BeldaVel.BLL.Funcoes
{
    public class DBConnectBLL
    {
        public void desconectarpool()
        {
            DBConnect db = new DBConnect();
            db.desconectarpool();
        }
    }
}
