/*
 * These rule tests need no central. ErroBLL turns an exception into a code and a message.
 * ServidorBLL.Incluir validates a server, and PermissaoInformation.TemAcesso reads the access
 * bits.
 */
using System;
using BeldaVel.BLL;
using BeldaVel.Modelos;
using Xunit;

namespace BeldaVel.Tests
{
    public class RegrasTests
    {
        [Fact]
        public void ErroBLL_TraduzOCodigoDaAplicacao()
        {
            Exception ex = new Exception("MSG90006");
            // The application code travels in Exception.Data under this key; ErroBLL looks it up
            // there.
            ex.Data.Add("AlreNex Error Code", ex.Message);

            ErroInformation erro = new ErroBLL().LoadRegistro(ex);

            Assert.Equal("MSG90006", erro.id);
            Assert.Equal("Servidor já cadastrado!", erro.mensagem);
        }

        [Fact]
        public void ErroBLL_CodigoDoMySqlVemAntesDoCodigoDaAplicacao()
        {
            Exception ex = new Exception("Unable to connect to any of the specified MySQL hosts.");
            ex.Data.Add("AlreNex Error Code", "MSG90011");
            // With both keys present, the MySQL server code wins and gets the MYSQL prefix: 1042
            // becomes MYSQL1042.
            ex.Data.Add("Server Error Code", 1042);

            ErroInformation erro = new ErroBLL().LoadRegistro(ex);

            Assert.Equal("MYSQL1042", erro.id);
            Assert.Equal("Não foi possível conectar no servidor!", erro.mensagem);
        }

        [Fact]
        public void ErroBLL_CodigoDesconhecidoMostraOTextoDaExcecao()
        {
            Exception ex = new Exception("Falha desconhecida");
            ex.Data.Add("Server Error Code", 9999);

            ErroInformation erro = new ErroBLL().LoadRegistro(ex);

            Assert.Equal("MYSQL9999", erro.id);
            // MYSQL9999 has no known message, so the exception's own text is shown.
            Assert.Equal("Falha desconhecida", erro.mensagem);
        }

        [Theory]
        [InlineData("   ", "127.0.0.1", "N", "", "MSG90002")]
        [InlineData("Sala #1", "127.0.0.1", "N", "", "MSG90003")]
        [InlineData("Sala", " ", "N", "", "MSG90004")]
        [InlineData("Sala", "127.0.0.256", "N", "", "MSG90005")]
        [InlineData("Sala", "127.0.0.1", "S", "", "MSG90007")]
        [InlineData("Sala", "127.0.0.1", "S", "65536", "MSG90008")]
        public void Incluir_ValidaOsCamposDoServidor(string nome, string host, string personalizar, string porta, string codigo)
        {
            ServidorInformation si = new ServidorInformation(nome, host, "", "", "", personalizar, porta);

            Assert.Equal(codigo, Ajuda.Codigo(() => new ServidorBLL().Incluir(si)));
        }

        [Fact]
        public void Incluir_RecusaNomeJaCadastrado()
        {
            ServidorBLL bll = new ServidorBLL();
            bll.Incluir(new ServidorInformation("Repetido", "127.0.0.1", "", "", "", "S", "5000"));

            // The name differs from the saved one only by surrounding spaces, yet it must still
            // count as a duplicate. Excluir then removes it again so the shared server state does
            // not carry into other tests.
            ServidorInformation outro = new ServidorInformation(" Repetido ", "127.0.0.2", "", "", "", "N", "");
            Assert.Equal("MSG90006", Ajuda.Codigo(() => bll.Incluir(outro)));
            bll.Excluir(outro);
        }

        [Fact]
        public void TemAcesso_SegueOBitDaPosicaoDoPrograma()
        {
            ProgramaInformation.dt.Clear();
            ProgramaInformation.dt.Rows.Add("1", "AlreNex Manager", "AlreNex Manager.dll", "0");
            ProgramaInformation.dt.Rows.Add("2", "AlreNex Station", "AlreNex Station.dll", "1");
            // Access 0x1 sets only bit 0. Program 1 sits at posicao 0, so it is allowed. Program 2
            // sits at posicao 1, whose bit is clear. Program 9 is not in the list, so it is
            // refused.
            PermissaoInformation.acesso = 0x1;
            try
            {
                Assert.True(PermissaoInformation.TemAcesso("1"));
                Assert.False(PermissaoInformation.TemAcesso("2"));
                Assert.False(PermissaoInformation.TemAcesso("9"));

                PermissaoInformation.admin = true;
                // With admin set, even a program missing from the list is allowed.
                Assert.True(PermissaoInformation.TemAcesso("9"));
            }
            finally
            {
                // admin is static, so it is reset here even when an assertion fails.
                PermissaoInformation.admin = false;
            }
        }
    }
}
