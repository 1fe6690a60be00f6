/*
 * Holds the fields UsuarioDAL.Autenticar fills for an authenticated user.
 */
namespace BeldaVel.Modelos
{
    public class UsuarioInformation : BaseInformation
    {
        public string id;
        public string login;
        public uint acesso;
        public bool admin;
    }
}
