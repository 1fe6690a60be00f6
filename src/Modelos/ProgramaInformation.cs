/*
 * Holds one program's id, name, file and position as public strings, plus a static DataTable
 * shared by every instance. The static constructor builds its four string columns, makes id the
 * primary key and clears dt_alterado.
 */
using System.Data;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace BeldaVel.Modelos
{
    public class ProgramaInformation : BaseInformation
    {
        static ProgramaInformation()
        {
            dt = new DataTable();
                
            dt.Columns.Add("id");
            dt.Columns.Add("nome");
            dt.Columns.Add("arquivo");
            dt.Columns.Add("posicao");

            dt.Constraints.Add("pk_id", dt.Columns["id"], true);
                
            dt_alterado = false;
        }

        public static System.Data.DataTable dt;
        public static bool dt_alterado;

        public string id;
        public string nome;
        public string arquivo;
        public string posicao;
    }
}
