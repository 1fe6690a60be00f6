/*
 * Shows a fixed-size About dialog with the caller's title and the loader version; OK, Enter and
 * Escape all close it with DialogResult.OK.
 */
using System.Windows.Forms;
using BeldaVel.Modelos;

namespace BeldaVel.Forms
{
    /// <summary>
    /// Janela Sobre: mostra o título recebido e a versão deste Loader.
    /// </summary>
    public class fpSobre : Form
    {
        private Label lbTitulo;
        private Label lbVersao;
        private Button btOk;

        public fpSobre(string titulo)
        {
            // InitializeComponent must run first, because the labels are null until it creates
            // them.
            InitializeComponent();
            lbTitulo.Text = titulo;
            lbVersao.Text = "Versão " + VersaoInformation.VersaoLoader;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbTitulo = new System.Windows.Forms.Label();
            this.lbVersao = new System.Windows.Forms.Label();
            this.btOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lbTitulo
            //
            this.lbTitulo.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lbTitulo.Location = new System.Drawing.Point(12, 12);
            this.lbTitulo.Name = "lbTitulo";
            this.lbTitulo.Size = new System.Drawing.Size(236, 20);
            this.lbTitulo.TabIndex = 0;
            this.lbTitulo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lbVersao
            //
            this.lbVersao.Location = new System.Drawing.Point(12, 38);
            this.lbVersao.Name = "lbVersao";
            this.lbVersao.Size = new System.Drawing.Size(236, 20);
            this.lbVersao.TabIndex = 1;
            this.lbVersao.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // btOk
            //
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btOk.Location = new System.Drawing.Point(86, 68);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(88, 23);
            this.btOk.TabIndex = 2;
            this.btOk.Text = "&OK";
            //
            // fpSobre
            //
            this.AcceptButton = this.btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btOk;
            this.ClientSize = new System.Drawing.Size(260, 102);
            this.Controls.Add(this.lbTitulo);
            this.Controls.Add(this.lbVersao);
            this.Controls.Add(this.btOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fpSobre";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sobre";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
