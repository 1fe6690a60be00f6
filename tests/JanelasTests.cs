/*
 * UI tests of the login, server-list and About windows, run against a HKCU\Software\AlreNex that
 * each constructor empties. Forms are created without a message loop. Private controls and click
 * handlers are reached through Ajuda's reflection helpers, and Ajuda.Avisos closes and counts the
 * "Aviso" boxes a handler shows, so no call blocks on a modal box.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BeldaVel.BLL;
using BeldaVel.Forms;
using BeldaVel.Modelos;
using Microsoft.Win32;
using Xunit;

namespace BeldaVel.Tests
{
    public class JanelasTests
    {
        public JanelasTests()
        {
            Ajuda.LimparRegistro();
        }

        [Fact]
        public void Login_AbreComOsServidoresSalvosEOProgramaUsadoPorUltimo()
        {
            ServidorBLL bll = new ServidorBLL();
            bll.Ler();
            // Matriz is saved first without custom ports, and the test expects it to become
            // ServidorAtual once the form loads.
            bll.Incluir(new ServidorInformation("Matriz", "127.0.0.1", "", "", "", "N", ""));
            bll.Incluir(new ServidorInformation("Filial", "127.0.0.2", "", "", "", "S", "5000"));
            bll.Gravar();
            // This is the program used last; the login reads it when it opens and shows it as the
            // selected program.
            Registry.CurrentUser.CreateSubKey(@"Software\AlreNex\Programas").SetValue("ProgramaAtual", "AlreNex Station");

            using (fpLogin login = new fpLogin())
            {
                ComboBox cbServidor = (ComboBox)Ajuda.Campo(login, "cbServidor");
                ComboBox cbPrograma = (ComboBox)Ajuda.Campo(login, "cbPrograma");

                Assert.Equal(new[] { "Matriz", "Filial" }, cbServidor.Items.Cast<DataRowView>().Select(r => r["NomeServidor"]));
                Assert.Equal("Matriz", ServidorInformation.ServidorAtual.Server);
                // Three programs are expected in this combo, with Station selected from the saved
                // value.
                Assert.Equal(new[] { "AlreNex Manager", "AlreNex Station", "AlreNex Callcenter" },
                    cbPrograma.Items.Cast<DataRowView>().Select(r => r["nome"]));
                Assert.Equal("AlreNex Station", cbPrograma.Text);
            }
        }

        [Fact]
        public void Servidores_IncluiEExcluiComDoisCliques()
        {
            // The registry was just emptied, so the dialog starts with no servers.
            new ServidorBLL().Ler();
            using (fpServidores janela = new fpServidores())
            {
                janela.Show();
                ListBox lista = (ListBox)Ajuda.Campo(janela, "lbServidores");

                // The first click switches the dialog into include mode; the second, after the
                // fields are filled, saves the new server.
                Ajuda.Chamar(janela, "btIncluir_Click", janela, EventArgs.Empty);
                ((TextBox)Ajuda.Campo(janela, "tbNome")).Text = "Nova";
                ((TextBox)Ajuda.Campo(janela, "tbHost")).Text = "127.0.0.1";
                Ajuda.Chamar(janela, "btIncluir_Click", janela, EventArgs.Empty);

                Assert.Equal(0, lista.SelectedIndex);
                // Saved servers live under numbered keys starting at Servidor000, so the only
                // server sits at the first key.
                Assert.Equal("Nova", Registry.CurrentUser.OpenSubKey(@"Software\AlreNex\Servidores\Servidor000").GetValue("Server"));

                // After the include the list holds two entries: one delete leaves one, and a
                // second delete leaves none and removes every saved key.
                Ajuda.Chamar(janela, "btExcluir_Click", janela, EventArgs.Empty);
                Assert.Equal(1, lista.Items.Count);
                Ajuda.Chamar(janela, "btExcluir_Click", janela, EventArgs.Empty);
                Assert.Equal(0, lista.Items.Count);
                Assert.Empty(Registry.CurrentUser.OpenSubKey(@"Software\AlreNex\Servidores").GetSubKeyNames());

                // Inc then Canc on the empty list: Alt, Exc and Testar stay off, as there is no row.
                Ajuda.Chamar(janela, "btIncluir_Click", janela, EventArgs.Empty);
                // Testar shows a warning here, and Avisos closes it so that the call returns.
                Ajuda.Avisos(() => Ajuda.Chamar(janela, "btTestar_Click", janela, EventArgs.Empty));
                Assert.Equal("Inc", ((Button)Ajuda.Campo(janela, "btIncluir")).Text);
                Assert.False(((Button)Ajuda.Campo(janela, "btExcluir")).Enabled);
            }
        }

        [Fact]
        public void Servidores_SemSelecaoSoAvisaENaoEntraEmModo()
        {
            ServidorBLL bll = new ServidorBLL();
            bll.Ler();
            bll.Incluir(new ServidorInformation("Matriz", "127.0.0.1", "", "", "", "N", ""));
            // The active server is not in the list, so the dialog opens with nothing selected.
            ServidorInformation.SetServidorAtual(new ServidorInformation("Outro", "127.0.0.2", "", "", "", "N", ""));
            using (fpServidores janela = new fpServidores())
            {
                janela.Show();
                Assert.Equal(-1, ((ListBox)Ajuda.Campo(janela, "lbServidores")).SelectedIndex);

                // With no selection, each of these buttons must show exactly one warning and keep
                // its caption; a changed caption would mean it had entered a mode.
                foreach (string botao in new[] { "btAlterar", "btExcluir", "btTestar" })
                {
                    string texto = ((Button)Ajuda.Campo(janela, botao)).Text;
                    Assert.Equal(1, Ajuda.Avisos(() => Ajuda.Chamar(janela, botao + "_Click", janela, EventArgs.Empty)));
                    Assert.Equal(texto, ((Button)Ajuda.Campo(janela, botao)).Text);
                }
            }
        }

        [Fact]
        public void Cancelar_FechaOLoader()
        {
            fpLogin login = new fpLogin();
            login.Show();

            // Clicking Cancelar on a shown login must dispose the form.
            Ajuda.Chamar(login, "btCancelar_Click", login, EventArgs.Empty);

            Assert.True(login.IsDisposed);
        }

        [Fact]
        public void Sobre_MostraOTituloEAVersaoDoLoader()
        {
            using (fpSobre sobre = new fpSobre("ALRENEX LOADER"))
            {
                string[] textos = sobre.Controls.Cast<Control>().Select(c => c.Text).ToArray();

                Assert.Contains("ALRENEX LOADER", textos);
                // The label joins the prefix "Versão " with VersaoInformation.VersaoLoader, which
                // is expected to read 1.0.8.
                Assert.Contains("Versão 1.0.8", textos);
            }
        }
    }
}
