/*
 * Loads the model, data-access and business assemblies plus one chosen program assembly from disk.
 * It then builds that program's main form through reflection, passing the server settings and the
 * user, and shows the form modally. Deriving from MarshalByRefObject with a null lease lets an
 * instance be used across application domains without expiring. CarregarPrograma must run before
 * IniciarPrograma, which uses the form it built. Assemblies are cached in static fields, so each
 * is loaded only once per domain.
 */
using System;
using System.Reflection;
using BeldaVel.Modelos;
using System.Windows.Forms;

namespace BeldaVel.Forms.Login
{
    [Serializable()]
    class ProgramLoader : MarshalByRefObject
    {
        /// <summary>
        /// Static caches: once an assembly is loaded in this domain, later calls reuse it even when
        /// a different _path is given.
        /// </summary>
        static Assembly asm_modelos = null;
        static Assembly asm_dal = null;
        static Assembly asm_bll = null;
        static Assembly asm_manager = null;
        static Assembly asm_client = null;
        static Assembly asm_station = null;
        static Assembly asm_call = null;

        private ServidorInformation _si;
        private String _userid;
        private bool _admin;
        private String _programa;
        private String _path;
        private String _versao;
        private Type _tipo;
        private ConstructorInfo ci;
        private Object obj;
        /// <summary>
        /// Set by IniciarPrograma to true when the form was closed with Cancel.
        /// </summary>
        public bool sair = false;

        public ProgramLoader(ServidorInformation si, String userid, bool admin, String programa, String versao)
            : this(si, userid, admin, programa, versao, null)
        {
        }

        public ProgramLoader(ServidorInformation si, String userid, bool admin, String programa, String versao, String path)
        {
            _si = si;
            _userid = userid;
            _admin = admin;
            _programa = programa;
            _path = path;
            _versao = versao;
        }

        public void CarregarPrograma()
        {
            // The newer constructor receives these seven values as one array in this fixed order.
            String[] dados = new String[] { _si.Server, _si.Host, _si.User, _si.Password, _si.Database, _si.PersonalizarPorta, _si.PortaInicial };
            // The default paths are resolved against the working directory and point at Debug
            // build outputs. A non-null _path replaces all seven with files in that single folder.
            String MODELOS_DLL = "..\\..\\..\\Modelos\\bin\\Debug\\Modelos.dll";
            String DAL_DLL = "..\\..\\..\\DAL\\bin\\Debug\\DAL.dll";
            String BLL_DLL = "..\\..\\..\\BLL\\bin\\Debug\\BLL.dll";

            String MANAGER_DLL = "..\\..\\..\\AlreNex Manager\\bin\\Debug\\AlreNex Manager.dll";
            String STATION_DLL = "..\\..\\..\\AlreNex Station\\bin\\Debug\\AlreNex Station.dll";
            String CALL_DLL = "..\\..\\..\\AlreNex Callcenter\\bin\\Debug\\AlreNex Callcenter.dll";
            String CLIENT_DLL = "..\\..\\..\\AlreNex Client\\bin\\Debug\\AlreNex Client.dll";

            if (_path != null)
            {
                MODELOS_DLL = _path + "\\Modelos.dll";
                DAL_DLL = _path + "\\DAL.dll";
                BLL_DLL = _path + "\\BLL.dll";

                MANAGER_DLL = _path + "\\AlreNex Manager.dll";
                STATION_DLL = _path + "\\AlreNex Station.dll";
                CALL_DLL = _path + "\\AlreNex Callcenter.dll";
                CLIENT_DLL = _path + "\\AlreNex Client.dll";
            }

            if (asm_modelos == null)
                asm_modelos = Assembly.LoadFrom(MODELOS_DLL);

            if (asm_dal == null)
                asm_dal = Assembly.LoadFrom(DAL_DLL);

            if (asm_bll == null)
                asm_bll = Assembly.LoadFrom(BLL_DLL);

            // Any program name other than the three matched here falls through to the client
            // assembly.
            if (_programa == "AlreNex Manager")
            {
                if (asm_manager == null)
                    asm_manager = Assembly.LoadFrom(MANAGER_DLL);

                _tipo = asm_manager.GetType("AlreNex_Manager.Principal");
            }
            else if (_programa == "AlreNex Station")
            {
                if (asm_station == null)
                    asm_station = Assembly.LoadFrom(STATION_DLL);

                _tipo = asm_station.GetType("AlreNex_Station.fpStation");
            }
            else if (_programa == "AlreNex Callcenter")
            {
                if (asm_call == null)
                    asm_call = Assembly.LoadFrom(CALL_DLL);

                _tipo = asm_call.GetType("AlreNex_Callcenter.Principal");
            }
            else
            {
                if (asm_client == null)
                    asm_client = Assembly.LoadFrom(CLIENT_DLL);

                _tipo = asm_client.GetType("AlreNex_Client.Principal");
            }

            // The version string must be numeric. For example, "201005" or higher selects the
            // constructor taking the settings array, user id and admin flag, while "201004"
            // selects the older one taking server, host, user id and admin flag. A null version
            // converts to 0 and takes the older path; non-numeric text throws FormatException.
            int ver_numerica = Convert.ToInt32(_versao);
            if (ver_numerica >= 201005)
            {                               
                ci = _tipo.GetConstructor(new Type[] { typeof(String[]), typeof(String), typeof(bool) });
                obj = ci.Invoke(new object[] { dados, _userid, _admin });
            }
            else
            {
                ci = _tipo.GetConstructor(new Type[] { typeof(String), typeof(String), typeof(String), typeof(bool) });
                obj = ci.Invoke(new object[] { _si.Server, _si.Host, _userid, _admin });
            }
        }

        public void IniciarPrograma()
        {
            // Blocks until the form closes; the result is kept so it can be read after the form is
            // disposed.
            DialogResult dr = ((Form)obj).ShowDialog();
            if (obj != null)
            {
                ((Form)obj).Dispose();
                obj = null;
                // Under Mono the closed window leaves the screen only when this domain's messages are processed.
                Application.DoEvents();
            }
            // Collecting, waiting for finalizers, then collecting again also reclaims objects that
            // are released only by their finalizers.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            sair = (dr == DialogResult.Cancel);
        }

        /// <summary>
        /// A null lease keeps a remoted instance alive for the life of its domain instead of
        /// letting it expire after idle time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
