/*
 * Business-layer front for the program data: Gravar, Ler and LerFromBD each create a new
 * ProgramaDAL and call its method of the same name. Private helpers trim the name and reject an
 * empty name, or one that fails the alphanumeric pattern, by throwing exceptions whose message and
 * Data entry hold a message code.
 */
using System;

namespace BeldaVel.BLL
{
    public class ProgramaBLL : BaseBLL
    {
        public void Gravar()
        {
            DAL.ProgramaDAL programaDAL = new DAL.ProgramaDAL();
            programaDAL.Gravar();
        }

        public void Ler()
        {
            DAL.ProgramaDAL programaDAL = new DAL.ProgramaDAL();
            programaDAL.Ler();
        }

        public void LerFromBD()
        {
            DAL.ProgramaDAL programaDAL = new DAL.ProgramaDAL();
            programaDAL.LerFromBD();
        }

        #region Validações

        private void RemoverEspacosDeStrings(Modelos.ProgramaInformation pi)
        {
            if (pi.nome != null) pi.nome = pi.nome.Trim();
        }

        private void ValidarCamposComuns(Modelos.ProgramaInformation pi)
        {
            BLL.Funcoes.Campo valCampo = new BeldaVel.BLL.Funcoes.Campo();

            // nome must be non-null here; running RemoverEspacosDeStrings first turns an all-space
            // name into an empty one, so this check rejects it.
            if (pi.nome.Length == 0)
            {
                Exception erro = new Exception("MSG90002");
                erro.Data.Add("AlreNex Error Code", erro.Message);
                throw erro;
            }
            if (!valCampo.ValidarStrAlfaNum2(pi.nome))
            {       
                Exception erro = new Exception("MSG90003");
                erro.Data.Add("AlreNex Error Code", erro.Message);
                throw erro;
            }

        }


        #endregion
    }
}
