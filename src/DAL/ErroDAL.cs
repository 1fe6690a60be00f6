/*
 * Maps an exception to an error record. It reads a code from the exception's Data dictionary and
 * looks up that code's message in the shared in-memory error table. When the table has no entry,
 * it keeps the exception's own message instead.
 */
using System;
using BeldaVel.Modelos;

namespace BeldaVel.DAL
{
    public class ErroDAL : BaseDAL
    {
        ErroTableInformation et;

        public ErroDAL()
        {
            et = new ErroTableInformation();
        }

        public ErroInformation LoadRegistro(Exception erro)
        {
            ErroInformation e = new ErroInformation();
            e.id = BuscarCodigo(erro);
            String strMensagem = et.LoadMensagem(e.id);
            // A missing code is detected by comparing with the lookup's not-found text. For
            // example, server code 1045 becomes MYSQL1045, which has no row, so erro.Message is
            // kept.
            e.mensagem = (strMensagem == "Mensagem de erro não cadastrada!" ? erro.Message : strMensagem);
            return e;
        }

        private String BuscarCodigo(Exception erro)
        {
            String codigo = "";

            // The server key is checked first, so it wins when both keys are present. With neither
            // key, the code stays empty and the lookup finds no row.
            if (erro.Data.Contains("Server Error Code"))
            {
                foreach (System.Collections.DictionaryEntry de in erro.Data)
                {
                    if (de.Key.ToString() == "Server Error Code")
                    {
                        codigo = "MYSQL" + de.Value.ToString();
                        break;
                    }
                }
            }
            else if (erro.Data.Contains("AlreNex Error Code"))
            {
                foreach (System.Collections.DictionaryEntry de in erro.Data)
                {
                    if (de.Key.ToString() == "AlreNex Error Code")
                    {
                        codigo = de.Value.ToString();
                        break;
                    }
                }
            }

            return codigo;
        }
    }
}
