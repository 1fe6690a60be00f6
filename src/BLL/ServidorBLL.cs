/*
 * Applies business rules to server records before handing them to ServidorDAL, which does the
 * storage work. Incluir and Alterar first trim the string fields, then validate them, and reach
 * the DAL only if no check throws. The other methods pass straight through to the DAL. Each method
 * creates its own ServidorDAL, so the class keeps no state of its own.
 */
using System;
using System.Data;
using BeldaVel.BLL.Funcoes;
using BeldaVel.DAL;
using BeldaVel.Modelos;

namespace BeldaVel.BLL
{
    public class ServidorBLL : BaseBLL
    {

        /// <summary>
        /// Trimming must run before validation: a Server of three spaces becomes empty here and
        /// fails with MSG90002 instead of reaching the character check.
        /// </summary>
        public void Incluir(ServidorInformation si)
        {

            RemoverEspacosDeStrings(si);
            ValidarCamposComuns(si);

            ServidorDAL dal = new ServidorDAL();
            dal.Incluir(si);
        }

        /// <summary>
        /// Only the new values are trimmed and checked; si_atual goes to the DAL unchanged
        /// alongside them.
        /// </summary>
        public void Alterar(ServidorInformation si_atual, ServidorInformation si_novo)
        {

            RemoverEspacosDeStrings(si_novo);
            ValidarCamposComuns(si_novo);

            ServidorDAL dal = new ServidorDAL();
            dal.Alterar(si_atual, si_novo);
        }


        public void Excluir(ServidorInformation si)
        {
            ServidorDAL dal = new ServidorDAL();
            dal.Excluir(si);
        }


        public void Gravar()
        {
            ServidorDAL dal = new ServidorDAL();
            dal.Gravar();
        }


        public void Ler()
        {
            ServidorDAL dal = new ServidorDAL();
            dal.Ler();
        }

        public DataTable Listar()
        {
            ServidorDAL dal = new ServidorDAL();
            return dal.Listar();
        }

        public ServidorInformation LoadRegistro(string id_servidor)
        {
            ServidorDAL dal = new ServidorDAL();
            return dal.LoadRegistro(id_servidor);
        }

        /// <summary>
        /// Null fields are left null, but ValidarCamposComuns reads Server.Length and Host.Length
        /// directly, so those two must be non-null before Incluir or Alterar is called.
        /// </summary>
        private void RemoverEspacosDeStrings(ServidorInformation si)
        {

            if (si.Server != null) si.Server = si.Server.Trim();
            if (si.Host != null) si.Host = si.Host.Trim();
            if (si.PersonalizarPorta != null) si.PersonalizarPorta = si.PersonalizarPorta.Trim();
            if (si.PortaInicial != null) si.PortaInicial = si.PortaInicial.Trim();

        }

        public bool SelecionaServidor(string id_servidor)
        {
            ServidorDAL dal = new ServidorDAL();
            return dal.SelecionaServidor(id_servidor);
        }

        public void Testar(string id_servidor)
        {
            ServidorDAL dal = new ServidorDAL();
            dal.Testar(id_servidor);
        }


        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. The thrown Exception carries
        /// a message code, also stored in Data under the "AlreNex Error Code" key, so a caller sees
        /// one code per call.
        /// </summary>
        private void ValidarCamposComuns(ServidorInformation si)
        {

            // Campos obrigatório

            Campo c = new Campo();

            if (si.Server.Length == 0)
            {
                Exception ex = new Exception("MSG90002");
                ex.Data.Add("AlreNex Error Code", ex.Message);
                throw ex;
            }

            if (!c.ValidarStrAlfaNum2(si.Server))
            {
                Exception ex = new Exception("MSG90003");
                ex.Data.Add("AlreNex Error Code", ex.Message);
                throw ex;
            }


            if (si.Host.Length == 0)
            {
                Exception ex = new Exception("MSG90004");
                ex.Data.Add("AlreNex Error Code", ex.Message);
                throw ex;
            }

            if (!c.ValidarStrIp(si.Host))
            {
                Exception ex = new Exception("MSG90005");
                ex.Data.Add("AlreNex Error Code", ex.Message);
                throw ex;
            }

            // Port fields are checked only when PersonalizarPorta is exactly "S" after trimming,
            // so "s" or "N" skips both checks and PortaInicial is not looked at.
            if (si.PersonalizarPorta == "S")
            {

                if (si.PortaInicial.Length == 0)
                {
                    Exception ex = new Exception("MSG90007");
                    ex.Data.Add("AlreNex Error Code", ex.Message);
                    throw ex;
                }

                if (!c.ValidarStrPorta(si.PortaInicial))
                {
                    Exception ex = new Exception("MSG90008");
                    ex.Data.Add("AlreNex Error Code", ex.Message);
                    throw ex;
                }

            }

        }
    }
}
