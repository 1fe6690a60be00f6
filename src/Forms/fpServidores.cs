/*
 * Dialog for maintaining a list of servers: it loads a DataTable from ServidorBLL, binds it to a
 * list box keyed by NomeServidor, and shows the selected row in the edit fields. Inc, Alt and Exc
 * each take two clicks: the first enters a mode by relabelling that button to OK and Testar to
 * Canc and disabling competing controls, the second commits through ServidorBLL and saves with
 * Gravar. Canc on the Testar button leaves any of these modes. Errors go through TratarErro, which
 * shows the message and focuses the field tied to its code.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BeldaVel.Modelos;
using BeldaVel.BLL;
using BeldaVel.DAL;

namespace BeldaVel.Forms
{
    public partial class fpServidores : Form
    {
        public fpServidores()
        {
            InitializeComponent();

            this.srvBLL = new ServidorBLL();

            // carregar looks rows up with Rows.Find by NomeServidor, so this table needs a primary
            // key on that column.
            this.dt = srvBLL.Listar();

            // Display and value members are set before DataSource so the binding uses NomeServidor
            // as both the shown text and the value from the start.
            lbServidores.DisplayMember = "NomeServidor";
            lbServidores.ValueMember = "NomeServidor";
            lbServidores.DataSource = this.dt;

            if (ServidorInformation.ServidorAtual != null)
                lbServidores.SelectedValue = ServidorInformation.ServidorAtual.Server;
        }

        /// <summary>
        /// The selected server is passed on only when there is a selection; Gravar runs in either
        /// case, then the dialog closes.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            if (lbServidores.SelectedIndex >= 0)
                srvBLL.SelecionaServidor(lbServidores.SelectedValue.ToString());
            srvBLL.Gravar();
            this.Close();
        }

        private void btCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Same as Ok but keeps the dialog open; Aplicar stays disabled until Inc, Alt or Exc
        /// completes again.
        /// </summary>
        private void btAplicar_Click(object sender, EventArgs e)
        {
            if (lbServidores.SelectedIndex >= 0)
                srvBLL.SelecionaServidor(lbServidores.SelectedValue.ToString());
            srvBLL.Gravar();
            btAplicar.Enabled = false;
        }

        /// <summary>
        /// No selection, for example in an empty list, gives a null value, which clears the fields.
        /// </summary>
        private void lbServidores_SelectedValueChanged(object sender, EventArgs e)
        {
            if (lbServidores.SelectedValue != null)
                carregar(lbServidores.SelectedValue.ToString());
            else
                carregar(null);
        }

        /// <summary>
        /// Fills the four edit fields from the row whose key is NomeServidor; a null or unknown
        /// name clears them all.
        /// </summary>
        private void carregar(string NomeServidor)
        {
            if (NomeServidor != null)
            {
                DataRow row = dt.Rows.Find(NomeServidor);
                if (row != null)
                {
                    this.tbNome.Text = row["NomeServidor"].ToString();
                    this.tbHost.Text = row["Servidor"].ToString();
                    // Only "S" checks the box, and only then is PortaInicial shown. Setting
                    // Checked also fires CheckedChanged, which enables or disables the port box.
                    this.ckbPersonalPortas.Checked = (row["PersonalizarPorta"].ToString() == "S");
                    this.tbPortaInicial.Text = (this.ckbPersonalPortas.Checked ? row["PortaInicial"].ToString() : "");
                }
                else
                {
                    this.tbNome.Text = "";
                    this.tbHost.Text = "";
                    this.ckbPersonalPortas.Checked = false;
                    this.tbPortaInicial.Text = "";
                }
            }
            else
            {
                this.tbNome.Text = "";
                this.tbHost.Text = "";
                this.ckbPersonalPortas.Checked = false;
                this.tbPortaInicial.Text = "";
            }
        }

        private void btIncluir_Click(object sender, EventArgs e)
        {
            #region Entrada
            // The button text is the mode flag: "Inc" means idle and "OK" means a new entry is
            // being typed.
            if (btIncluir.Text == "Inc")
            {
                // The list, the bottom panel and the other buttons are locked so the selection
                // cannot change in the middle of an entry.
                this.panel2.Enabled = this.btAlterar.Enabled = this.btExcluir.Enabled = 
                    this.lbServidores.Enabled = false;

                this.tbNome.Text = "";
                this.tbHost.Text = "";
                this.ckbPersonalPortas.Checked = false;
                this.tbPortaInicial.Text = "";

                this.btIncluir.Text = "OK";
                this.btTestar.Text = "Canc";
                // Testar becomes Canc here, which is the only way to abandon the entry.
                this.panel1.Enabled = this.btTestar.Enabled = true;
                this.tbNome.Focus();
            }
            #endregion
            #region Saída
            else
            {
                try
                {
                    // Fields are locked during the commit; the catch re-enables them so the user
                    // can correct the value that failed.
                    this.panel1.Enabled = false;

                    ServidorInformation novo = new ServidorInformation();

                    novo.Server = this.tbNome.Text;
                    novo.Host = this.tbHost.Text;
                    novo.PersonalizarPorta = this.ckbPersonalPortas.Checked? "S": "N";
                    // A port is kept only when custom ports are chosen; otherwise it is stored as
                    // an empty string.
                    novo.PortaInicial = (this.ckbPersonalPortas.Checked ? tbPortaInicial.Text : "");

                    srvBLL.Incluir(novo);

                    lbServidores.SelectedValue = novo.Server;
                    srvBLL.Gravar();

                    btIncluir.Text = "Inc";

                    btTestar.Text = "Testar";

                    this.btAlterar.Enabled = this.btExcluir.Enabled = btTestar.Enabled = 
                        panel2.Enabled = true;
                    this.btAplicar.Enabled = this.lbServidores.Enabled = true;

                    this.lbServidores.Focus();
                }
                catch (Exception erro)
                {
                    panel1.Enabled = true;

                    TratarErro(erro);
                }
            }
            #endregion
        }

        private void btAlterar_Click(object sender, EventArgs e)
        {
            #region Entrada
            // Editing needs a selection; otherwise MSG90001 is shown, and TratarErro focuses
            // tbNome.
            if (lbServidores.SelectedIndex < 0)
            {
                Exception erro = new Exception("MSG90001");
                erro.Data.Add("AlreNex Error Code", erro.Message);
                TratarErro(erro);
                return;
            }

            if (btAlterar.Text == "Alt")
            {
                this.panel2.Enabled = this.btIncluir.Enabled = this.btExcluir.Enabled = 
                    this.lbServidores.Enabled = false;
                this.btAlterar.Text = "OK";
                this.btTestar.Text = "Canc";
                this.panel1.Enabled = true;
                this.tbNome.Focus();
            }
            #endregion
            #region Saída
            else
            {
                try
                {
                    this.panel1.Enabled = false;

                    ServidorInformation atual = new ServidorInformation();
                    ServidorInformation novo = new ServidorInformation();

                    // atual identifies the row being changed by its listed name and by the host
                    // taken from the selected DataRowView, not by the edited fields.
                    atual.Server = this.lbServidores.Text;
                    atual.Host = ((DataRowView)this.lbServidores.SelectedItem)["Servidor"].ToString();
                    
                    novo.Server = this.tbNome.Text;
                    novo.Host = this.tbHost.Text;
                    novo.PersonalizarPorta = this.ckbPersonalPortas.Checked ? "S" : "N";
                    novo.PortaInicial = (this.ckbPersonalPortas.Checked ? tbPortaInicial.Text : "");

                    srvBLL.Alterar(atual, novo);
                    srvBLL.Gravar();

                    this.btAlterar.Text = "Alt";

                    btTestar.Text = "Testar";

                    this.panel2.Enabled = this.btIncluir.Enabled = this.btExcluir.Enabled =
                        this.lbServidores.Enabled = this.btAplicar.Enabled = true;
                    this.lbServidores.Focus();
                }
                catch (Exception erro)
                {
                    panel1.Enabled = true;

                    TratarErro(erro);
                }
            }
            #endregion
        }

        /// <summary>
        /// The first click only arms the delete and relabels the buttons; the fields stay locked,
        /// and the second click deletes.
        /// </summary>
        private void btExcluir_Click(object sender, EventArgs e)
        {
            #region Entrada
            if (lbServidores.SelectedIndex < 0)
            {
                Exception erro = new Exception("MSG90001");
                erro.Data.Add("AlreNex Error Code", erro.Message);
                TratarErro(erro);
                return;
            }

            if (btExcluir.Text == "Exc")
            {
                this.panel2.Enabled = this.btIncluir.Enabled = this.btAlterar.Enabled = 
                    this.lbServidores.Enabled = false;
                this.btExcluir.Text = "OK";
                this.btTestar.Text = "Canc";
            }
            #endregion
            #region Saída
            else
            {
                ServidorInformation servidor = new ServidorInformation();

                // The index is saved before deleting so the selection can move to the item that
                // takes its place, or to the last one: deleting index 2 of 3 items leaves 2, so
                // index 1 is selected.
                int indice = this.lbServidores.SelectedIndex;
                servidor.Server = this.lbServidores.SelectedValue.ToString();

                srvBLL.Excluir(servidor);
                srvBLL.Gravar();

                // Clearing first forces SelectedValueChanged even when the index number is
                // unchanged (deleting index 0 and reselecting 0), so carregar reloads the fields.
                this.lbServidores.SelectedIndex = -1;
                if (lbServidores.Items.Count > 0)
                    lbServidores.SelectedIndex = ((indice < lbServidores.Items.Count)
                        ? indice : lbServidores.Items.Count - 1);

                this.btExcluir.Text = "Exc";

                btTestar.Text = "Testar";

                this.panel2.Enabled = this.btIncluir.Enabled = this.btAlterar.Enabled =
                        this.lbServidores.Enabled = this.btAplicar.Enabled = true;
                this.btIncluir.Focus();

                // An empty table leaves nothing to edit, delete or test.
                if (dt.Rows.Count == 0)
                    this.btAlterar.Enabled = this.btExcluir.Enabled = this.btTestar.Enabled = false;
            }
            #endregion
        }

        private void btTestar_Click(object sender, EventArgs e)
        {
            #region Entrada
            // With no selection the error is shown; in Testar mode the click stops there, but as
            // Canc it goes on so the cancel still works.
            if (lbServidores.SelectedIndex < 0)
            {
                Exception erro = new Exception("MSG90001");
                erro.Data.Add("AlreNex Error Code", erro.Message);
                TratarErro(erro);
                if (btTestar.Text == "Testar")
                    return;
            }

            if (btTestar.Text == "Testar")
            {
                // Controls are locked during the connection test and unlocked afterwards, whether
                // it succeeds or fails.
                this.panel2.Enabled = this.btIncluir.Enabled = this.btAlterar.Enabled = 
                    this.btExcluir.Enabled = btTestar.Enabled = false;

                try
                {
                    srvBLL.Testar(lbServidores.SelectedValue.ToString());

                    MessageBox.Show("Conexão realizada com sucesso.", "Aviso",
                        MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                catch (Exception erro)
                {
                    TratarErro(erro);
                }

                this.panel2.Enabled = this.btIncluir.Enabled = this.btAlterar.Enabled = 
                    this.btExcluir.Enabled = btTestar.Enabled = true;
            }
            #endregion
            #region Saída
            else
            {
                // All three labels are reset because any one of them may be mid-mode. The fields
                // keep whatever was typed until the selection changes, since carregar is not
                // called.
                this.panel1.Enabled = false;

                this.btIncluir.Text = "Inc";
                this.btAlterar.Text = "Alt";
                this.btExcluir.Text = "Exc";
                btTestar.Text = "Testar";

                this.btIncluir.Enabled = this.btAlterar.Enabled = this.btExcluir.Enabled = 
                    btTestar.Enabled = true;
                this.panel2.Enabled = this.lbServidores.Enabled = true;
                // As after a delete, edit, delete and test stay disabled while the table is empty.
                if (dt.Rows.Count == 0)
                    this.btAlterar.Enabled = this.btExcluir.Enabled = this.btTestar.Enabled = false;

                this.lbServidores.Focus();
            }
            #endregion
        }

        /// <summary>
        /// The list and Alt, Exc and Testar start disabled in the designer and are enabled only
        /// when the bound list has items.
        /// </summary>
        private void fpServidores_Load(object sender, EventArgs e)
        {
            if (lbServidores.Items.Count > 0)
                this.lbServidores.Enabled = this.btAlterar.Enabled = 
                    this.btExcluir.Enabled = this.btTestar.Enabled = true;
        }

        /// <summary>
        /// Selects the whole text when a box is entered. The exact type name is compared, so
        /// subclasses of these boxes are ignored.
        /// </summary>
        private void tb_Enter(object sender, EventArgs e)
        {
            if (sender.GetType().FullName == "System.Windows.Forms.TextBox")
            {
                ((TextBox)sender).Focus();
                ((TextBox)sender).SelectAll();
            }
            else if (sender.GetType().FullName == "System.Windows.Forms.MaskedTextBox")
            {
                ((MaskedTextBox)sender).Focus();
                ((MaskedTextBox)sender).SelectAll();
            }
        }

        /// <summary>
        /// ErroBLL.LoadRegistro turns the exception into a message record whose id picks the field
        /// to focus: MSG90001–90006 the name, 90007–90008 the host, 90009–90010 the port; other ids
        /// only show the message.
        /// </summary>
        protected void TratarErro(Exception erro)
        {
            ErroBLL bllErro = new ErroBLL();
            ErroInformation errorInfo = bllErro.LoadRegistro(erro);

            MessageBox.Show(errorInfo.mensagem, "Aviso", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            switch (errorInfo.id)
            {
                case "MSG90006": case "MSG90001": case "MSG90002": case "MSG90003": 
                case "MSG90004": case "MSG90005":
                    this.tbNome.SelectAll();
                    this.tbNome.Focus();
                    break;
                case "MSG90007": case "MSG90008":
                    this.tbHost.SelectAll();
                    this.tbHost.Focus();
                    break;
                case "MSG90009": case "MSG90010":
                    this.tbPortaInicial.SelectAll();
                    this.tbPortaInicial.Focus();
                    break;
            }
        }

        /// <summary>
        /// The port box is editable only while custom ports are checked; this also runs when
        /// carregar or Inc sets Checked from code.
        /// </summary>
        private void ckbPersonalPortas_CheckedChanged(object sender, EventArgs e)
        {
            this.tbPortaInicial.Enabled = ckbPersonalPortas.Checked;
        }
    }
}
