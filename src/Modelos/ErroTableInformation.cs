/*
 * Keeps a static in-memory table of error codes and their messages, keyed by id. The first
 * instance fills the table and every later instance shares it. LoadMensagem looks a code up by
 * primary key and returns a fixed not-found text when no row matches. ErroDAL compares against
 * that exact text, so the two strings must stay identical.
 */
using System;
using System.Data;

namespace BeldaVel.Modelos
{
    public class ErroTableInformation : BaseInformation
    {
        /// <summary>
        /// Public and static: any code can read or change it, and its rows persist for the life of
        /// the process.
        /// </summary>
        public static DataTable dt_erros;

        public ErroTableInformation()
        {
            // Only the first construction builds and fills the table; later instances reuse it
            // unchanged.
            if (dt_erros == null)
            {
                dt_erros = new DataTable();
                dt_erros.Columns.Add("id");
                dt_erros.Columns.Add("mensagem");

                //Define chave primária da tabela 'erros'
                dt_erros.Constraints.Add("pk_id", dt_erros.Columns["id"], true);

                //Carregando Erros do Sistema
                CarregarErros();
            }
        }

        public String LoadMensagem(String id)
        {
            // Find relies on the primary key defined in the constructor; an id with no row falls
            // through to the not-found text.
            DataRow dr = dt_erros.Rows.Find(id);

            if (dr != null)
                return dr["mensagem"].ToString();

            return "Mensagem de erro não cadastrada!";
        }

        /// <summary>
        /// Ids must be unique because of the primary key; adding an id that already exists throws a
        /// constraint exception.
        /// </summary>
        private void CarregarErros() 
        {
            //Cadastrar Erro
            dt_erros.Rows.Add("MSG90001", "Selecione um servidor antes de executar essa operação!");
            // Codes starting with MSG are application messages raised by id; their text keeps \n
            // line breaks for display.
            dt_erros.Rows.Add("MSG90002", "Nome do servidor é obrigatório!");
            dt_erros.Rows.Add("MSG90003", "Nome do servidor deve conter somente letras, números, hífens, underlines e espaços!");
            dt_erros.Rows.Add("MSG90004", "Host é obrigatório!");
            dt_erros.Rows.Add("MSG90005", "Host deve estar no formato x.x.x.x, onde x deve ser um número entre 0 e 255!");
            dt_erros.Rows.Add("MSG90006", "Servidor já cadastrado!");
            dt_erros.Rows.Add("MSG90007", "Porta inicial não pode ficar em branco!");
            dt_erros.Rows.Add("MSG90008", "Porta inicial deve ser um número inteiro entre 1 e 65535!");
            dt_erros.Rows.Add("MSG90009", "Conexão com o Banco de Dados não existe!\nImpossível executar a operação!");
            dt_erros.Rows.Add("MSG90010", "Não é possível selecionar o servidor!");
            dt_erros.Rows.Add("MSG90011", "Não é possível conectar ao servidor informado!");
            dt_erros.Rows.Add("MSG90012", "Versão da central não permite personalização de portas.\nDesabilite a opção Personalizar Portas para conectar nesta central!");
            dt_erros.Rows.Add("MSG90013", "Excesso de Tentativas!");
            dt_erros.Rows.Add("MSG90014", "Usuário ou senha não conferem!");
            dt_erros.Rows.Add("MSG90015", "Não existe servidor configurado!");
            dt_erros.Rows.Add("MSG90016", "Usuário e senha não podem estar em branco!");
            dt_erros.Rows.Add("MSG90017", "Servidor não pode ser selecionado!");
            dt_erros.Rows.Add("MSG90018", "Programa deve ser selecionado!");
            dt_erros.Rows.Add("MSG90019", "A versão deste software está desatualizada!\n\nVocê deve instalar a versão mais recente para conectar nesta Central!\nEm caso de dúvida, entre em contato com a AlreNex!");
            dt_erros.Rows.Add("MSG90020", "Programa já cadastrado!");
            dt_erros.Rows.Add("MSG90021", "Acesso negado:\nEste usuário não tem acesso à este programa!");

            // These ids match the prefix ErroDAL adds to a server error number; for example,
            // server code 1042 becomes MYSQL1042 and finds this row.
            dt_erros.Rows.Add("MYSQL1042", "Não foi possível conectar no servidor!");
            dt_erros.Rows.Add("MYSQL1226", "Impossível conectar devido a excesso de conexões!");
            dt_erros.Rows.Add("MYSQL1451", "Impossível atualizar ou excluir devido à violação de chave estrangeira!");
        }
    }
}
