/*
 * Turns an exception into a coded error record by handing it straight to the data-layer lookup.
 */
using System;
using BeldaVel.Modelos;

namespace BeldaVel.BLL
{
    public class ErroBLL : BaseBLL
    {
        public ErroInformation LoadRegistro(Exception erro)
        {
            DAL.ErroDAL eDAL = new DAL.ErroDAL();
            return eDAL.LoadRegistro(erro);
        }
    }
}
