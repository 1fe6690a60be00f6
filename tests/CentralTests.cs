/*
 * These tests drive the BLL classes and the login form against the central on 127.0.0.1. Each test
 * starts from an emptied HKCU\Software\AlreNex with the server "Central" saved and selected.
 * Private form members are reached through Ajuda's reflection helpers. Some tests chain steps:
 * BaixarDlls fills a folder, and ProgramLoader then loads the module from that folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldaVel.BLL;
using BeldaVel.DAL.Funcoes;
using BeldaVel.Forms;
using BeldaVel.Modelos;
using Xunit;

namespace BeldaVel.Tests
{
    /// <summary>Runs against the stand-in central (stubs/central) that tests/run.sh starts.</summary>
    public class CentralTests
    {
        /// <summary>
        /// The registry is emptied before the selection so that no server left by an earlier test
        /// can stand in for "Central" with other ports; SelecionarCentral adds the server only when
        /// it is missing.
        /// </summary>
        public CentralTests()
        {
            Ajuda.LimparRegistro();
            Ajuda.SelecionarCentral();
        }

        static string[] Nomes()
        {
            // Returns the names in row order, so comparing them with an array also checks the
            // ordering.
            return ProgramaInformation.dt.Rows.Cast<DataRow>().Select(r => r["nome"].ToString()).ToArray();
        }

        static fpLogin AbrirLogin(string usuario, string senha)
        {
            // Fills the private controls as a user would: the server is picked by the value
            // "Central" and the program by its display text.
            fpLogin login = new fpLogin();
            ((ComboBox)Ajuda.Campo(login, "cbServidor")).SelectedValue = "Central";
            ((ComboBox)Ajuda.Campo(login, "cbPrograma")).Text = "AlreNex Manager";
            ((TextBox)Ajuda.Campo(login, "tbUsuario")).Text = usuario;
            ((TextBox)Ajuda.Campo(login, "tbSenha")).Text = senha;
            return login;
        }

        [Fact]
        public void Versao_ELidaDaCentral()
        {
            VersaoInformation ve = new VersaoBLL().LoadRegistro();

            // Both values come from the central's n_ver row; the second check shows that the
            // manager version is also exposed as an int.
            Assert.Equal("100008", ve.ver_loader_db);
            Assert.Equal(500000, ve.VersaoManagerInt);

            // A query after a procedure call on the same connection object is sent as plain SQL.
            DBConnect db = new DBConnect();
            // The failing procedure call must come first. The query that follows reuses the same
            // DBConnect and must still run as a plain statement.
            Assert.ThrowsAny<Exception>(() => db.ExecutarSP("sp_inexistente", null));
            Assert.Equal("500000", db.executar("select ver_mgr from n_ver").Rows[0][0].ToString());
        }

        [Fact]
        public void Autenticar_ConfereSenhaAdminEBitsDeAcesso()
        {
            UsuarioBLL bll = new UsuarioBLL();

            // For this user the central returns id 2, no admin flag and access 5, which has bits 0
            // and 2 set.
            UsuarioInformation usuario = bll.Autenticar("usuario", "usuario", 500000);
            Assert.Equal("2", usuario.id);
            Assert.False(usuario.admin);
            Assert.Equal(5u, usuario.acesso);
            Assert.True(bll.Autenticar("admin", "admin", 500000).admin);
            Assert.Null(bll.Autenticar("usuario", "errada", 500000));
            // A password with quotes that would make a concatenated condition always true must
            // still fail.
            Assert.Null(bll.Autenticar("usuario", "' or '1'='1", 500000));
            // An older central has no access bits: the first three programs are open.
            Assert.Equal(7u, bll.Autenticar("usuario", "usuario", 201004).acesso);
        }

        [Fact]
        public void LerFromBD_AlinhaAListaDeProgramasComACentral()
        {
            // These are the central's programs in the central's order; every LerFromBD must leave
            // the local list equal to this array.
            string[] central = { "AlreNex Manager", "AlreNex Station", "AlreNex Callcenter", "AlreNex Client" };
            ProgramaBLL bll = new ProgramaBLL();
            ProgramaInformation.dt.Clear();
            // Only Manager is known locally, so the first sync must add three rows and mark the
            // list as changed.
            ProgramaInformation.dt.Rows.Add("1", "AlreNex Manager", "AlreNex Manager.dll", "0");
            ProgramaInformation.dt_alterado = false;

            bll.LerFromBD();
            Assert.Equal(central, Nomes());
            Assert.True(ProgramaInformation.dt_alterado);

            // A second sync with nothing different must leave dt_alterado false.
            ProgramaInformation.dt_alterado = false;
            bll.LerFromBD();
            Assert.False(ProgramaInformation.dt_alterado);

            // A renamed row and an extra row unknown to the central must both be corrected: the
            // name is restored, the extra row is dropped, and the fourth row keeps id 4.
            ProgramaInformation.dt.Rows[1]["nome"] = "Antigo";
            ProgramaInformation.dt.Rows.Add("9", "Removido", "Removido.dll", "9");
            bll.LerFromBD();
            Assert.Equal(central, Nomes());
            Assert.Equal("4", ProgramaInformation.dt.Rows[3]["id"]);
            Assert.True(ProgramaInformation.dt_alterado);
        }

        [Fact]
        public void Testar_ConectaOuDevolveOCodigoDoMySql()
        {
            ServidorBLL bll = new ServidorBLL();
            // Passing means no exception on the selected server.
            bll.Testar("Central");

            // The database port is ten above the central's. The test expects the connection to
            // fail there, and ErroBLL reports the MySQL failure as MYSQL1042.
            Ajuda.SelecionarCentral("Fechada", (int.Parse(Ajuda.Porta) + 10).ToString());
            Assert.Equal("MYSQL1042", Ajuda.Codigo(() => bll.Testar("Fechada")));
            // A name that was never saved gives an application code instead of a MySQL one.
            Assert.Equal("MSG90010", Ajuda.Codigo(() => bll.Testar("Desconhecida")));
        }

        [Fact]
        public void Login_ConfereCamposVersaoEUsuario()
        {
            // An empty user name fails the field check with MSG90016.
            using (fpLogin login = AbrirLogin("", "usuario"))
                Assert.Equal("MSG90016", Ajuda.Codigo(() => Ajuda.Chamar(login, "ChecarCampos")));

            // "Usuario" differs in case from the stored user, yet the test expects it to
            // authenticate as id 2.
            using (fpLogin login = AbrirLogin("Usuario", "usuario"))
            {
                // The private steps run in the order the login needs: fields, then version, whose
                // result Autenticar takes, then authentication. Authentication fills
                // PermissaoInformation and records the program.
                Ajuda.Chamar(login, "ChecarCampos");
                VersaoInformation ve = (VersaoInformation)Ajuda.Chamar(login, "VerificarVersao");
                Ajuda.Chamar(login, "Autenticar", ve);
                Assert.Equal("2", PermissaoInformation.id_usuarioatual);
                Assert.Equal(5u, PermissaoInformation.acesso);
                Assert.Equal("AlreNex Manager", login.LerProgramaAtual());

                ((TextBox)Ajuda.Campo(login, "tbSenha")).Text = "errada";
                // Wrong passwords on the same form give MSG90014 twice; the third failure in a row
                // gives MSG90013.
                Assert.Equal("MSG90014", Ajuda.Codigo(() => Ajuda.Chamar(login, "Autenticar", ve)));
                Assert.Equal("MSG90014", Ajuda.Codigo(() => Ajuda.Chamar(login, "Autenticar", ve)));
                Assert.Equal("MSG90013", Ajuda.Codigo(() => Ajuda.Chamar(login, "Autenticar", ve)));
            }
        }

        static string Baixar(fpLogin login)
        {
            // BaixarDlls fills ver_new_path, and each later call inspects that folder.
            Ajuda.Chamar(login, "BaixarDlls");
            return (string)Ajuda.Campo(login, "ver_new_path");
        }

        [Fact]
        public void BaixarDlls_TrazSoOsArquivosQueDiferem()
        {
            using (fpLogin login = AbrirLogin("usuario", "usuario"))
            {
                // The first download brings all seven files, and the version read from the central
                // becomes ver_new.
                string pasta = Baixar(login);
                Assert.Equal("500000", Ajuda.Campo(login, "ver_new"));
                Assert.Equal(new[] { "AlreNex Callcenter.dll", "AlreNex Client.dll", "AlreNex Manager.dll", "AlreNex Station.dll", "BLL.dll", "DAL.dll", "Modelos.dll" },
                    Directory.GetFiles(pasta).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));

                // A repeated download with identical local files must leave ver_alterada false.
                Baixar(login);
                Assert.False((bool)Ajuda.Campo(login, "ver_alterada"));

                // Overwriting one file locally makes the next download flag a change and restore
                // the central's content.
                File.WriteAllText(Path.Combine(pasta, "BLL.dll"), "alterado");
                Baixar(login);
                Assert.True((bool)Ajuda.Campo(login, "ver_alterada"));
                Assert.NotEqual("alterado", File.ReadAllText(Path.Combine(pasta, "BLL.dll")));
            }
        }

        [Fact]
        public void ProgramLoader_CriaAJanelaDoModulo()
        {
            string pasta;
            using (fpLogin login = AbrirLogin("usuario", "usuario"))
                pasta = Baixar(login);
            // The type is found by name and built with Activator. The arguments must follow the
            // constructor's order: server, user id, admin flag, program name, version, folder.
            Type tipo = typeof(fpLogin).Assembly.GetType("BeldaVel.Forms.Login.ProgramLoader");

            object loader = Activator.CreateInstance(tipo, ServidorInformation.ServidorAtual, "2", false, "AlreNex Callcenter", "500000", pasta);
            Ajuda.Chamar(loader, "CarregarPrograma");
            // obj holds the window that CarregarPrograma created; the using block disposes it.
            using (Form janela = (Form)Ajuda.Campo(loader, "obj"))
            {
                Assert.Equal("AlreNex_Callcenter.Principal", janela.GetType().FullName);
                // The module's label shows the host from ServidorAtual, so the server data reached
                // the constructor.
                Assert.Contains(janela.Controls.Cast<Control>(), c => c.Text.Contains("Host: 127.0.0.1"));
            }

            // Any other name opens the client; an older module takes server, host, user and admin.
            loader = Activator.CreateInstance(tipo, ServidorInformation.ServidorAtual, "2", false, "Outro", "201004", pasta);
            // "Outro" matches no module name, so the client class is expected.
            Ajuda.Chamar(loader, "CarregarPrograma");
            using (Form janela = (Form)Ajuda.Campo(loader, "obj"))
                Assert.Equal("AlreNex_Client.Principal", janela.GetType().FullName);
        }
    }
}
