using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using BeldaVel.BLL;
using BeldaVel.Modelos;
using Microsoft.Win32;
using Xunit;

// The project's tables and the current server are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeldaVel.Tests
{
    static class Ajuda
    {
        const BindingFlags Membros = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>The stand-in central that tests/run.sh starts: SSH on this port, the database on the next.</summary>
        public static readonly string Porta = Environment.GetEnvironmentVariable("CENTRAL_PORTA") ?? "42200";

        public static object Campo(object objeto, string nome)
        {
            return objeto.GetType().GetField(nome, Membros).GetValue(objeto);
        }

        public static object Chamar(object objeto, string nome, params object[] argumentos)
        {
            try
            {
                return objeto.GetType().GetMethod(nome, Membros).Invoke(objeto, argumentos);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>The code the program shows for what the action throws, as ErroBLL gives it.</summary>
        public static string Codigo(Action acao)
        {
            return new ErroBLL().LoadRegistro(Assert.ThrowsAny<Exception>(acao)).id;
        }

        /// <summary>Runs the action and closes each "Aviso" message box that it shows; returns how many there were.</summary>
        public static int Avisos(Action acao)
        {
            int avisos = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form aviso in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Aviso").ToArray())
                    {
                        avisos++;
                        aviso.Close();
                    }
                };
                timer.Start();
                acao();
            }
            return avisos;
        }

        /// <summary>Empties HKCU\Software\AlreNex (tests/run.sh gives the tests a scratch home, where Mono keeps HKCU).</summary>
        public static void LimparRegistro()
        {
            Registry.CurrentUser.CreateSubKey("Software").DeleteSubKeyTree("AlreNex", false);
        }

        /// <summary>Saves a server on 127.0.0.1 with custom ports from porta, as the server dialog does, and selects it.</summary>
        public static void SelecionarCentral(string nome = "Central", string porta = null)
        {
            ServidorBLL bll = new ServidorBLL();
            if (bll.LoadRegistro(nome) == null)
                bll.Incluir(new ServidorInformation(nome, "127.0.0.1", "", "", "", "S", porta ?? Porta));
            bll.Gravar();
            bll.SelecionaServidor(nome);
        }
    }
}
