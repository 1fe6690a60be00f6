/*
 * Fetches the stored version record by delegating to the data layer, which returns null when
 * nothing is found.
 */
using BeldaVel.Modelos;

namespace BeldaVel.BLL
{
    public class VersaoBLL : BaseBLL
    {
        public VersaoInformation LoadRegistro()
        {
            DAL.VersaoDAL vDAL = new DAL.VersaoDAL();
            return vDAL.LoadRegistro();
        }
    }
}
