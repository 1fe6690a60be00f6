namespace BeldaVel.Forms
{
    public partial class fpServidores
    {
        /// <summary> 
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btAplicar;
        private System.Windows.Forms.Button btCancelar;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListBox lbServidores;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbHost;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbNome;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btTestar;
        private System.Windows.Forms.Button btExcluir;
        private System.Windows.Forms.Button btAlterar;
        private System.Windows.Forms.Button btIncluir;
        private System.Windows.Forms.TextBox tbPortaInicial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        protected System.Windows.Forms.CheckBox ckbPersonalPortas;
        private BeldaVel.BLL.ServidorBLL srvBLL;
        private System.Data.DataTable dt;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fpServidores));
            this.panel2 = new System.Windows.Forms.Panel();
            this.btAplicar = new System.Windows.Forms.Button();
            this.btCancelar = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbServidores = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ckbPersonalPortas = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbPortaInicial = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbHost = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbNome = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btTestar = new System.Windows.Forms.Button();
            this.btExcluir = new System.Windows.Forms.Button();
            this.btAlterar = new System.Windows.Forms.Button();
            this.btIncluir = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btAplicar);
            this.panel2.Controls.Add(this.btCancelar);
            this.panel2.Controls.Add(this.btOk);
            this.panel2.Location = new System.Drawing.Point(28, 188);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(296, 40);
            this.panel2.TabIndex = 5;
            // 
            // btAplicar
            // 
            this.btAplicar.Enabled = false;
            this.btAplicar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAplicar.Location = new System.Drawing.Point(192, 8);
            this.btAplicar.Name = "btAplicar";
            this.btAplicar.Size = new System.Drawing.Size(75, 23);
            this.btAplicar.TabIndex = 4;
            this.btAplicar.Text = "&Aplicar";
            this.btAplicar.Click += new System.EventHandler(this.btAplicar_Click);
            // 
            // btCancelar
            // 
            this.btCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btCancelar.Location = new System.Drawing.Point(111, 8);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(75, 23);
            this.btCancelar.TabIndex = 3;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // btOk
            // 
            this.btOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btOk.Location = new System.Drawing.Point(30, 8);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.TabIndex = 2;
            this.btOk.Text = "&Ok";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbServidores);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(128, 170);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Servidores";
            // 
            // lbServidores
            // 
            this.lbServidores.Enabled = false;
            this.lbServidores.Location = new System.Drawing.Point(8, 24);
            this.lbServidores.Name = "lbServidores";
            this.lbServidores.Size = new System.Drawing.Size(112, 134);
            this.lbServidores.TabIndex = 0;
            this.lbServidores.SelectedValueChanged += new System.EventHandler(this.lbServidores_SelectedValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.btTestar);
            this.groupBox1.Controls.Add(this.btExcluir);
            this.groupBox1.Controls.Add(this.btAlterar);
            this.groupBox1.Controls.Add(this.btIncluir);
            this.groupBox1.Location = new System.Drawing.Point(148, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(192, 170);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Servidor";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ckbPersonalPortas);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.tbPortaInicial);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tbHost);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tbNome);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Enabled = false;
            this.panel1.Location = new System.Drawing.Point(8, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(176, 116);
            this.panel1.TabIndex = 0;
            // 
            // ckbPersonalPortas
            // 
            this.ckbPersonalPortas.AutoSize = true;
            this.ckbPersonalPortas.Location = new System.Drawing.Point(105, 63);
            this.ckbPersonalPortas.Name = "ckbPersonalPortas";
            this.ckbPersonalPortas.Size = new System.Drawing.Size(15, 14);
            this.ckbPersonalPortas.TabIndex = 5;
            this.ckbPersonalPortas.UseVisualStyleBackColor = true;
            this.ckbPersonalPortas.CheckedChanged += new System.EventHandler(this.ckbPersonalPortas_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 89);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "Porta Inicial";
            // 
            // tbPortaInicial
            // 
            this.tbPortaInicial.Enabled = false;
            this.tbPortaInicial.Location = new System.Drawing.Point(86, 86);
            this.tbPortaInicial.Name = "tbPortaInicial";
            this.tbPortaInicial.Size = new System.Drawing.Size(82, 20);
            this.tbPortaInicial.TabIndex = 7;
            this.tbPortaInicial.Enter += new System.EventHandler(this.tb_Enter);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 63);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "Personalizar Portas";
            // 
            // tbHost
            // 
            this.tbHost.Location = new System.Drawing.Point(48, 34);
            this.tbHost.Name = "tbHost";
            this.tbHost.Size = new System.Drawing.Size(120, 20);
            this.tbHost.TabIndex = 3;
            this.tbHost.Enter += new System.EventHandler(this.tb_Enter);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Host";
            // 
            // tbNome
            // 
            this.tbNome.Location = new System.Drawing.Point(48, 8);
            this.tbNome.Name = "tbNome";
            this.tbNome.Size = new System.Drawing.Size(120, 20);
            this.tbNome.TabIndex = 1;
            this.tbNome.Enter += new System.EventHandler(this.tb_Enter);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nome";
            // 
            // btTestar
            // 
            this.btTestar.Enabled = false;
            this.btTestar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btTestar.Location = new System.Drawing.Point(134, 138);
            this.btTestar.Name = "btTestar";
            this.btTestar.Size = new System.Drawing.Size(48, 23);
            this.btTestar.TabIndex = 4;
            this.btTestar.Text = "Testar";
            this.btTestar.Click += new System.EventHandler(this.btTestar_Click);
            // 
            // btExcluir
            // 
            this.btExcluir.Enabled = false;
            this.btExcluir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btExcluir.Location = new System.Drawing.Point(94, 138);
            this.btExcluir.Name = "btExcluir";
            this.btExcluir.Size = new System.Drawing.Size(40, 23);
            this.btExcluir.TabIndex = 3;
            this.btExcluir.Text = "Exc";
            this.btExcluir.Click += new System.EventHandler(this.btExcluir_Click);
            // 
            // btAlterar
            // 
            this.btAlterar.Enabled = false;
            this.btAlterar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAlterar.Location = new System.Drawing.Point(54, 138);
            this.btAlterar.Name = "btAlterar";
            this.btAlterar.Size = new System.Drawing.Size(40, 23);
            this.btAlterar.TabIndex = 2;
            this.btAlterar.Text = "Alt";
            this.btAlterar.Click += new System.EventHandler(this.btAlterar_Click);
            // 
            // btIncluir
            // 
            this.btIncluir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btIncluir.Location = new System.Drawing.Point(10, 138);
            this.btIncluir.Name = "btIncluir";
            this.btIncluir.Size = new System.Drawing.Size(44, 23);
            this.btIncluir.TabIndex = 1;
            this.btIncluir.Text = "Inc";
            this.btIncluir.Click += new System.EventHandler(this.btIncluir_Click);
            // 
            // fpServidores
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 230);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fpServidores";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuração de Servidores";
            this.Load += new System.EventHandler(this.fpServidores_Load);
            this.panel2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
