// Stand-in for the AlreNex modules (Manager, Station, Callcenter, Client), other programs that
// can't be had here. stubs/central/start.sh builds this one source into the four assemblies that
// ProgramLoader loads, choosing the module's class with MANAGER, STATION, CALLCENTER or CLIENT.
// The window shows what the loader handed it: OK brings the login back, Cancelar quits the loader.
using System;
using System.Windows.Forms;

namespace AlreNex_Modulo
{
    public class Modulo : Form
    {
        public Modulo(String[] dados, String userid, bool admin)
            : this(dados[0], dados[1], userid, admin)
        {
        }

        public Modulo(String server, String host, String userid, bool admin)
        {
            Label lbDados = new Label();
            lbDados.SetBounds(12, 12, 260, 70);
            lbDados.Text = String.Format("Servidor: {0}\nHost: {1}\nUsuário: {2}\nAdmin: {3}", server, host, userid, admin);
            Button btOk = new Button();
            btOk.SetBounds(116, 90, 75, 23);
            btOk.Text = "&OK";
            btOk.DialogResult = DialogResult.OK;
            Button btCancelar = new Button();
            btCancelar.SetBounds(197, 90, 75, 23);
            btCancelar.Text = "&Cancelar";
            btCancelar.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lbDados, btOk, btCancelar });
            ClientSize = new System.Drawing.Size(284, 125);
            StartPosition = FormStartPosition.CenterScreen;
            Text = GetType().Namespace.Replace('_', ' ');
        }
    }
}

#if MANAGER
namespace AlreNex_Manager
{
    public class Principal : AlreNex_Modulo.Modulo
    {
        public Principal(String[] dados, String userid, bool admin) : base(dados, userid, admin) { }
        public Principal(String server, String host, String userid, bool admin) : base(server, host, userid, admin) { }
    }
}
#elif STATION
namespace AlreNex_Station
{
    public class fpStation : AlreNex_Modulo.Modulo
    {
        public fpStation(String[] dados, String userid, bool admin) : base(dados, userid, admin) { }
        public fpStation(String server, String host, String userid, bool admin) : base(server, host, userid, admin) { }
    }
}
#elif CALLCENTER
namespace AlreNex_Callcenter
{
    public class Principal : AlreNex_Modulo.Modulo
    {
        public Principal(String[] dados, String userid, bool admin) : base(dados, userid, admin) { }
        public Principal(String server, String host, String userid, bool admin) : base(server, host, userid, admin) { }
    }
}
#elif CLIENT
namespace AlreNex_Client
{
    public class Principal : AlreNex_Modulo.Modulo
    {
        public Principal(String[] dados, String userid, bool admin) : base(dados, userid, admin) { }
        public Principal(String server, String host, String userid, bool admin) : base(server, host, userid, admin) { }
    }
}
#endif
