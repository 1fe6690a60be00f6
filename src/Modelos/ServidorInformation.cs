/*
 * Holds one server's connection settings and derives a MySQL connection string and three port
 * numbers from them. It also keeps a static current server with a changed flag, which DBConnect
 * reads to decide when to rebuild its shared connection. SetServidorAtual stores a copy rather
 * than the caller's object. It raises the flag only when a server is set for the first time or
 * when some field differs; DBConnect lowers the flag after rebuilding. Setters of fields that feed
 * the connection string recompute it immediately.
 */
using System;

namespace BeldaVel.Modelos
{
    [Serializable()]
    public class ServidorInformation : MarshalByRefObject
    {
        /// <summary>
        /// Static, so one current server is shared by the whole application domain.
        /// </summary>
        private static ServidorInformation serv_atual = null;
        private static bool serv_atual_alterado = false;

        public static ServidorInformation ServidorAtual { get { return serv_atual; } }
        public static bool ServidorAtualAlterado { get { return serv_atual_alterado; } }

        public static void SetServidorAtual(String server, String host, String user, String password, String database, String personalizarporta, String portainicial)
        {
            ServidorInformation servidor = new ServidorInformation(server, host, user, password, database, personalizarporta, portainicial);
            SetServidorAtual(servidor);
        }

        public static void SetServidorAtual(ServidorInformation servidor)
        {
            // Passing null clears the current server without touching the flag; the next DBConnect
            // construction then closes the shared connection.
            if (servidor == null)
            {
                serv_atual = null;
                return;
            }
            else if (serv_atual == null)
            {
                //Servidor atual será um clone do servidor que está recebendo o Set
                serv_atual = new ServidorInformation(servidor.Server, servidor.Host, servidor.User, servidor.Password, servidor.Database, servidor.PersonalizarPorta, servidor.PortaInicial);
                // The raised flag makes DBConnect replace its connection the next time it is
                // constructed or conectar runs.
                serv_atual_alterado = true;
            }
            else if (serv_atual.svr != servidor.Server || serv_atual.hst != servidor.Host ||
                     serv_atual.usr != servidor.User || serv_atual.pwd != servidor.Password ||
                     serv_atual.db != servidor.Database || serv_atual.per_porta != servidor.PersonalizarPorta ||
                     serv_atual.porta_ini != servidor.PortaInicial || serv_atual.str != servidor.ConnectionString)
            {
                //Servidor atual será um clone do servidor que está recebendo o Set
                serv_atual = new ServidorInformation(servidor.Server, servidor.Host, servidor.User, servidor.Password, servidor.Database, servidor.PersonalizarPorta, servidor.PortaInicial);
                // Reached only when at least one field differs, including the server name, which
                // the connection string leaves out. An identical server leaves both the stored
                // copy and the flag unchanged.
                serv_atual_alterado = true;
            }
        }

        public static void SetServidorAtualAlterado(bool status)
        {
            serv_atual_alterado = status;
        }

        private String usr;
        private String pwd;
        private String hst;
        private String db;
        private String svr;
        private String str;

        /// <summary>
        /// per_porta "S" turns on custom ports derived from porta_ini; any other value keeps the
        /// defaults 22, 3306 and 8000.
        /// </summary>
        private String per_porta;
        private String porta_ini;
        private String porta_bco;
        private String porta_ast;
        private String porta_ssh;

        public String User
        {
            get { return usr; }
            set { usr = value; str = strUpdate(); }
        }

        public String Password
        {
            get { return pwd; }
            set { pwd = value; str = strUpdate(); }
        }

        public String Host
        {
            get { return hst; }
            set { hst = value; str = strUpdate();  }
        }

        public String Database
        {
            get { return db; }
            set { db = value; str = strUpdate(); }
        }

        public String Server
        {
            get { return svr; }
            // Server is only a label: it is not part of the connection string, so setting it does
            // not recompute the string.
            set { svr = value; }
        }

        public String PersonalizarPorta
        {
            get { return per_porta; }
            // Changing this flag alone does not recompute the three ports; they change only when
            // PortaInicial is set again.
            set { per_porta = value; str = strUpdate(); }
        }

        public String PortaInicial
        {
            get { return porta_ini; }
            set { porta_ini = value;
            // For example, with per_porta "S" and start port 5000, porta_ssh becomes 5000,
            // porta_bco 5001 and porta_ast 5002, and the connection string uses port 5001.
            if (per_porta == "S")
            {
                try
                {
                    // A non-numeric start port throws here and is swallowed, so the previous port
                    // values stay in place.
                    int pi = Convert.ToInt32(porta_ini);
                    porta_ssh = pi.ToString();
                    porta_bco = (pi + 1).ToString();
                    porta_ast = (pi + 2).ToString();
                }
                catch
                { }
            }
            else
            {
                porta_ssh = "22";
                porta_bco = "3306";
                porta_ast = "8000";
            }
            str = strUpdate(); }
        }

        public String PortaAsterisk
        {
            get{ return porta_ast; }
        }

        public String PortaBanco
        {
            get { return porta_bco; }
        }

        public String PortaSsh
        {
            get { return porta_ssh; }
        }

        public String ConnectionString
        {
            get { return str; }
        }

        public ServidorInformation()
        {
            // Empty settings with the default ports; str stays empty until a setter recomputes it.
            svr = hst = usr = pwd = db = str = per_porta = porta_ini = "";
            porta_ast = "8000";
            porta_bco = "3306";
            porta_ssh = "22";
        }

        public ServidorInformation(String server, String host, String user, String password, String database, String personalizarporta, String portainicial)
        {
            svr = server;
            hst = host;
            usr = user;
            pwd = password;
            db = database;

            per_porta = personalizarporta;
            porta_ini = portainicial;
            porta_ast = "8000";
            porta_bco = "3306";
            porta_ssh = "22";

            if (per_porta == "S")
            {
                try
                {
                    // A non-numeric start port is swallowed, so the defaults 22, 3306 and 8000 set
                    // just above remain.
                    int pi = Convert.ToInt32(porta_ini);
                    porta_ssh = pi.ToString();
                    porta_bco = (pi + 1).ToString();
                    porta_ast = (pi + 2).ToString();
                }
                catch
                { }
            }

            str = strUpdate();
        }

        private String strUpdate()
        {
            // Pooling and a 10-second connect timeout are fixed. The port is the database port,
            // for example 3306 unless custom ports are on.
            String s = "server=" + hst;
            s += ";user id=" + usr;
            s += ";password=" + pwd;
            s += ";database=" + db;
            s += ";pooling=true";
            s += ";connect timeout=10";
            s += ";port=" + porta_bco;
            return s;
        }

        /// <summary>
        /// A null lease keeps a remoted instance alive for the life of its domain.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
