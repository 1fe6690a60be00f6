/*
 * Passes login, password and version straight to UsuarioDAL.Autenticar and returns its result, a
 * user or null, unchanged.
 */
using BeldaVel.BLL.Funcoes;
using BeldaVel.DAL;
using BeldaVel.Modelos;

namespace BeldaVel.BLL
{
    public class UsuarioBLL : BaseBLL
    {

        public UsuarioInformation Autenticar(string login, string senha, int versao)
        {
            // Autentica o usuario na aplicação AlreNex Loader.

            UsuarioDAL dal = new UsuarioDAL();
            return dal.Autenticar(login, senha, versao);
        }
    }
}
