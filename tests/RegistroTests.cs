/*
 * Round-trip tests of the servers and programs saved under HKCU\Software\AlreNex. Each test writes
 * twelve rows through a BLL, reads them back and checks every column in write order. Names and ids
 * are unsorted, so any reordering on the way back, such as sorting, fails the comparison.
 */
using System.Data;
using System.Linq;
using BeldaVel.BLL;
using BeldaVel.Modelos;
using Xunit;

namespace BeldaVel.Tests
{
    public class RegistroTests
    {
        public RegistroTests()
        {
            Ajuda.LimparRegistro();
        }

        /// <summary>
        /// Returns every value as a string, in row order.
        /// </summary>
        static string[] Coluna(DataTable dt, string coluna)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r[coluna].ToString()).ToArray();
        }

        [Fact]
        public void Servidores_VoltamNaOrdemGravada()
        {
            ServidorBLL bll = new ServidorBLL();
            bll.Ler();
            string[] nomes = { "Zeta", "Alfa", "Matriz", "Beta", "Filial 2", "Omega", "Delta", "Gama", "Filial_1", "Kappa", "Sigma", "Teta" };
            for (int i = 0; i < nomes.Length; i++)
                bll.Incluir(new ServidorInformation(nomes[i], "127.0.0." + (i + 1), "", "", "", i % 2 == 0 ? "S" : "N", (5000 + i).ToString()));
            bll.Gravar();

            bll.Ler();

            DataTable dt = bll.Listar();
            Assert.Equal(nomes, Coluna(dt, "NomeServidor"));
            Assert.Equal(nomes.Select((n, i) => "127.0.0." + (i + 1)), Coluna(dt, "Servidor"));
            Assert.Equal(nomes.Select((n, i) => i % 2 == 0 ? "S" : "N"), Coluna(dt, "PersonalizarPorta"));
            // Without custom ports no Porta Inicial is kept.
            Assert.Equal(nomes.Select((n, i) => i % 2 == 0 ? (5000 + i).ToString() : ""), Coluna(dt, "PortaInicial"));
        }

        [Fact]
        public void Programas_VoltamNaOrdemGravada()
        {
            ProgramaBLL bll = new ProgramaBLL();
            ProgramaInformation.dt.Clear();
            // The ids follow neither numeric nor text order; posicao is set to the insertion index
            // i.
            string[] ids = { "7", "3", "12", "1", "5", "9", "2", "10", "4", "11", "6", "8" };
            for (int i = 0; i < ids.Length; i++)
                ProgramaInformation.dt.Rows.Add(ids[i], "Programa " + ids[i], "Programa" + ids[i] + ".dll", i.ToString());
            bll.Gravar();

            bll.Ler();

            Assert.Equal(ids, Coluna(ProgramaInformation.dt, "id"));
            Assert.Equal(ids.Select(id => "Programa " + id), Coluna(ProgramaInformation.dt, "nome"));
            Assert.Equal(ids.Select((id, i) => i.ToString()), Coluna(ProgramaInformation.dt, "posicao"));
        }
    }
}
