/*
 * Login form that loads the server and program lists, checks the entered fields and the database
 * version, authenticates the user, then syncs the program's DLLs over SFTP into a per-version
 * folder and runs the chosen program in a separate AppDomain. btOk_Click drives the sequence
 * ChecarCampos, VerificarVersao, Autenticar, BaixarDlls and CarregarDlls. A failing step throws an
 * exception whose Data carries its message code, and TratarErro shows the message and decides
 * whether the form stays open. The fields ver_atu, ver_new and ver_alterada, with the static
 * domain, decide whether CarregarDlls reuses the loaded AppDomain or unloads it and builds a new
 * one. The last program chosen is kept in the current user's registry between runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;
using Tamir.SharpSsh;
using System.Security;
using System.Security.Principal;
using BeldaVel.BLL;
using BeldaVel.Modelos;
using BeldaVel.Forms.Login;
using BeldaVel.BLL.Funcoes;
using System.Reflection;
using System.Security.Policy;
using System.Diagnostics;

namespace BeldaVel.Forms
{
    public class fpLogin: Form
    {
        private System.ComponentModel.IContainer components = null;
        private ComboBox cbServidor;
        private PictureBox pictureBox1;
        private Button btCancelar;
        private Button btOk;
        private TextBox tbSenha;
        private TextBox tbUsuario;
        private Label lbSenha;
        private Label lbUsuario;
        private Label lbServidor;
        private Button btServidores;
        private ComboBox cbPrograma;
        private Label lbPrograma;
        private GroupBox gbLogin;
        private CheckBox ckbDLLProjeto;

        /// <summary>
        /// Count of consecutive failed authentications; Autenticar resets it to zero on success and
        /// raises the closing error on the third failure.
        /// </summary>
        private int tentativas;
        
        /// <summary>
        /// variaveis de controle de atualizacao do loader 
        /// </summary>
        private string ver_atu;
        /// <summary>
        /// Folder of the version whose DLLs were last loaded; CarregarDlls copies it from
        /// ver_new_path only after a successful load.
        /// </summary>
        private string ver_atu_path;
        /// <summary>
        /// Version string and folder read by BaixarDlls from the downloaded version file;
        /// CarregarDlls compares ver_new with the loaded version ver_atu to decide whether to
        /// rebuild the domain.
        /// </summary>
        private string ver_new;
        private string ver_new_path;        
        /// <summary>
        /// Forces CarregarDlls to rebuild the AppDomain. It starts true, is set true again when
        /// files were downloaded or the project-DLL option changed, and is cleared after each load.
        /// </summary>
        private bool ver_alterada;

        /// <summary>
        /// DataBase Requerimentos
        /// </summary>
        private ProgramaBLL proBLL;
        /// <summary>
        /// Server list source; Listar feeds cbServidor, and SelecionaServidor is called with the
        /// chosen name before each login.
        /// </summary>
        private ServidorBLL srvBLL;
        /// <summary>
        /// Server table bound to cbServidor; ChecarCampos rejects the login when it has no rows,
        /// and AbrirServidores reloads it after the server dialog closes.
        /// </summary>
        private DataTable dt;

        /// <summary>
        /// dominio da aplicacao
        /// </summary>
        private static AppDomain dominio;

        /// <summary>
        /// Binds both combo boxes, restores the last used program from the registry and resets the
        /// static permission values before any login.
        /// </summary>
        public fpLogin()
        {
            InitializeComponent();            
            tentativas = 0;

            ver_atu = "";
            ver_atu_path = "";            
            ver_new = "";
            ver_new_path = "";
            ver_alterada = true;

            //preenche cb servidor
            srvBLL = new ServidorBLL();
            srvBLL.Ler();
            dt = srvBLL.Listar();

            cbServidor.DisplayMember = "NomeServidor";
            cbServidor.ValueMember = "NomeServidor";
            cbServidor.DataSource = dt;

            //preenche cb programas
            proBLL = new ProgramaBLL();
            proBLL.Ler();
            cbPrograma.DisplayMember = "nome";
            cbPrograma.ValueMember = "id";
            // The program list is read from the static table ProgramaInformation.dt, which
            // proBLL.Ler fills, not from a return value.
            cbPrograma.DataSource = ProgramaInformation.dt;
            
            //seta se existir o botao na tela
            if (cbServidor.Items.Count > 0 && cbPrograma.Items.Count > 0)
            {
                // OK stays disabled, as the designer sets it, unless both lists have entries;
                // index 0 is selected first so each list has a selection before the saved program
                // name is applied.
                btOk.Enabled = btCancelar.Enabled = cbServidor.Enabled = true;
                cbServidor.SelectedIndex = 0;
                cbPrograma.SelectedIndex = 0;

                // LerProgramaAtual returns an empty string when no program was saved.
                cbPrograma.Text = LerProgramaAtual();
            }

            // Static permission state that later steps read; it is reset here so it holds only
            // what AutenticarUsuario sets.
            PermissaoInformation.admin = false;
            PermissaoInformation.id_usuarioatual = "0";
            PermissaoInformation.acesso = 0;
            
            // Under a debugger the form grows 30 pixels to show the project-DLL checkbox, already
            // checked, so btOk_Click passes a null path to CarregarDlls and skips the download.
            if (Debugger.IsAttached)
            {
                this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height + 30);
                ckbDLLProjeto.Visible = ckbDLLProjeto.Checked = true;
            }
        }

        private void btCancelar_Click(object sender, EventArgs e)
        {
            Sair();
        }

        /// <summary>
        /// Runs the whole login sequence. Each check throws, so the first failure stops the later
        /// steps; the catch releases the connection pool and passes the exception to TratarErro.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            // Result of CarregarDlls: true closes the form, false clears the fields and shows the
            // login again.
            bool sair = false;                        

            try
            {                                
                // Disables the inputs, and Update repaints at once so the disabled state shows
                // while the blocking steps below run on the UI thread.
                StatusBotoes(false);
                
                this.Update();

                //Checar Campos
                ChecarCampos();

                //Verificar versao
                VersaoInformation ve = VerificarVersao();

                //antes de autenticar, verificar se a versao esta acima de 5.000.00
                //se for acima entao precisar atualizar a versão do programa antes de autenticar
                if (ve.VersaoManagerInt >= 500000)
                {
                    //da leitura da lista de programas do banco de dados
                    //verificar se tem algo novo
                    string programa = cbPrograma.Text;
                    // When the manager version is 500000 or higher, the program list is refreshed
                    // from the database before authentication, and the user's choice is kept by
                    // name.
                    proBLL.LerFromBD();
                    //no Mono a lista perde a selecao quando recebe linhas novas
                    cbPrograma.Text = programa;
                    //se alteradi, atualizar os programas
                    if (ProgramaInformation.dt_alterado)
                    {
                        // Gravar persists the list only when LerFromBD flagged a change.
                        proBLL.Gravar();
                    }                    
                }

                //Autenticar
                Autenticar(ve);
                
                //liberar pooling e do banca
                DBConnectBLL dbbll = new DBConnectBLL();
                // The pool is released after authentication, before the program is launched, and
                // again in the catch, so both paths free it.
                dbbll.desconectarpool();                

                //CHECAR PERMISSAO e se a versao do programa permite a utilizacao
                if (!PermissaoInformation.TemAcesso(cbPrograma.SelectedValue.ToString()))
                {
                    // Access is checked against the id of the selected program, which is the
                    // combo's ValueMember.
                    Exception ex = new Exception("MSG90021");
                    ex.Data.Add("AlreNex Error Code", ex.Message);
                    throw ex;
                }

                // A server whose PersonalizarPorta is "S" is refused when the manager version is
                // 201004 or lower.
                if (ServidorInformation.ServidorAtual.PersonalizarPorta == "S" && ve.VersaoManagerInt <= 201004)
                {
                    Exception ex = new Exception("MSG90012");
                    ex.Data.Add("AlreNex Error Code", ex.Message);
                    throw ex;
                }

                // Project-DLL mode skips the download and passes a null path. Normal mode first
                // syncs the version folder, then loads from ver_new_path.
                if (ckbDLLProjeto.Checked)
                {
                    sair = CarregarDlls(ve, null);
                    // Cleared after each load, so the next login reuses the domain unless the
                    // version, the files or the mode change.
                    this.ver_alterada = false;
                }
                else
                {
                    //Baixar DLLS
                    BaixarDlls();
                    //Carregar App
                    sair = CarregarDlls(ve, ver_new_path);
                    this.ver_alterada = false;
                }

                if (!sair)
                {
                    // Clears the credentials and restores the controls so another login can follow
                    // when the program returns without asking to exit.
                    tbUsuario.Text = tbSenha.Text = "";

                    StatusBotoes(true);

                    //prevenir problema com
                    //o erro on access to disposed object
                    this.Visible = true;
                    tbUsuario.Focus();
                    tbUsuario.SelectAll();
                }
                else
                {                    
                    // Reached when the launched program set sair or when loading failed.
                    this.Close();
                }
            }
            catch(Exception erro)
            {
                //libera pooling e do banca
                DBConnectBLL dbbll = new DBConnectBLL();
                dbbll.desconectarpool();

                TratarErro(erro);
            }
        }

        private void Sair()
        {
            this.Close();
        }

        private void btServidores_Click(object sender, EventArgs e)
        {
            AbrirServidores();
        }

        /// <summary>
        /// Keeps the selected server current as the user changes the combo; the guard makes an
        /// empty list or a missing selection do nothing.
        /// </summary>
        private void cbServidor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbServidor.Items.Count > 0
                && cbServidor.SelectedIndex > -1)
            {                
                srvBLL.SelecionaServidor(cbServidor.SelectedValue.ToString());
            }
        }
        
        /// <summary>
        /// Selects all text when a box gets focus. The switch compares the exact type name, so only
        /// TextBox and MaskedTextBox are handled, and any other sender, a subclass included, falls
        /// to default and is ignored.
        /// </summary>
        private void tb_Enter(object sender, EventArgs e)
        {
            switch (sender.GetType().FullName)
            {
                case "System.Windows.Forms.TextBox":
                    ((TextBox)sender).Focus();
                    ((TextBox)sender).SelectAll();
                    break;
                case "System.Windows.Forms.MaskedTextBox":
                    ((MaskedTextBox)sender).Focus();
                    ((MaskedTextBox)sender).SelectAll();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the exception to a registered message through ErroBLL and shows it. Id MSG90013,
        /// which Autenticar throws on the third failed attempt, closes the form; any other id
        /// re-enables the controls for another try.
        /// </summary>
        protected void TratarErro(Exception erro)
        {
            //Cod para apresentar mensagem padrão
            ErroBLL erroBLL = new ErroBLL();
            ErroInformation erroInfo = erroBLL.LoadRegistro(erro);
            MessageBox.Show(erroInfo.mensagem, "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            switch (erroInfo.id)
            {
                case "MSG90013":
                    this.Close();
                    break;
                default:
                    StatusBotoes(true);
                    this.tbUsuario.SelectAll();
                    this.tbUsuario.Focus();
                    break;
            }
        }

        private void fpLogin_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling stops the form's default help mode. The about dialog is disposed whether
            // or not it threw, and a forced collection follows.
            e.Cancel = true;
            fpSobre af = null;
            try
            {
                af = new fpSobre("ALRENEX LOADER");
                af.ShowDialog();
            }
            catch (Exception erro)
            {
                TratarErro(erro);
            }

            if (af != null)
            {
                af.Dispose();
                af = null;
            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        private void ckbDLLProjeto_CheckedChanged(object sender, EventArgs e)
        {
            // The two modes load from different paths, so switching forces the next load to
            // rebuild the AppDomain.
            this.ver_alterada = true;
        }

        /// <summary>
        /// métodos particulares
        /// </summary>
        #region metodosParticulares

        private bool CarregarDlls(VersaoInformation ve,string path)
        {
            // Creates or reuses the child AppDomain, builds ProgramLoader inside it and runs the
            // selected program. It returns the loader's sair flag, or true after any load error.
            AppDomainSetup ads = null;
            string appName = "AppNameTemp";
            bool retorno = false;

            try
            {
                // The domain is rebuilt when the downloaded version differs from the loaded one,
                // when files or the DLL mode changed, or when none exists yet; otherwise the
                // existing domain and its loaded assemblies are reused.
                if (ver_atu != ver_new || ver_alterada || dominio==null)
                {
                    //controla dominio de acesso carregado
                    //se atualizar ou separar descarregar o dominio anterior
                    if (dominio != null)
                    {
                        // Unloading drops the previous domain and its assemblies before a new
                        // domain is created.
                        AppDomain.Unload(dominio);
                    }

                    ads = new AppDomainSetup();
                    ads.ApplicationName = appName;
                    // The child domain probes the loader's own directory and copies its
                    // configuration file and evidence.
                    ads.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
                    ads.PrivateBinPath = AppDomain.CurrentDomain.BaseDirectory;
                    ads.PrivateBinPathProbe = AppDomain.CurrentDomain.BaseDirectory;
                    ads.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

                    Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);

                    dominio = AppDomain.CreateDomain(appName, evidence, ads);                                        
                }

                // ProgramLoader is created inside the child domain by assembly and type name and
                // is reached through the unwrapped proxy. Its constructor gets the current server,
                // user id, admin flag, program name, manager version and DLL folder, which is null
                // in project-DLL mode.
                ProgramLoader program = (ProgramLoader)dominio.CreateInstanceAndUnwrap("AlreNex Loader",
                                                                       "BeldaVel.Forms.Login.ProgramLoader",
                                                                        true,
                                                                        BindingFlags.Default,
                                                                        null,
                                                                        
                                                                        new object[] {ServidorInformation.ServidorAtual,
                                                                                      PermissaoInformation.id_usuarioatual,
                                                                                      PermissaoInformation.admin,
                                                                                      cbPrograma.Text,
                                                                                      ve.ver_manager,                            
                                                                                      path
                                                                                     },
                                                                        null,
                                                                        null,
                                                                        new Evidence());
                // ver_atu is updated only after CarregarPrograma returns, so a failed load leaves
                // the old version recorded and forces a rebuild next time.
                program.CarregarPrograma();
                ver_atu = ver_new;
                ver_atu_path = ver_new_path;
                // The login is hidden before IniciarPrograma; btOk_Click shows it again when sair
                // is false.
                this.Visible = false;
                program.IniciarPrograma();
                retorno = program.sair;
            }            
            catch
            {
                // Any failure, in building the domain or in the program, shows a generic message
                // and returns true, which closes the login form.
                MessageBox.Show("Erro ao carregar " + cbPrograma.Text + "!");
                retorno = true;                
            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            return retorno;
        }
        
        /// <summary>
        /// Syncs the DLLs for the current server into a folder under the user's ApplicationData. It
        /// downloads the version file and the hash list, compares each listed hash with the MD5 of
        /// the local file and downloads only the files that differ or are missing. It sets ver_new,
        /// ver_new_path and ver_alterada for CarregarDlls.
        /// </summary>
        private void BaixarDlls()
        {                        
            String dirPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\NextIp";
            DirectoryInfo diNextIp = new DirectoryInfo(dirPath);
            if (!diNextIp.Exists)
            {
                diNextIp.Create();
            }

            // Baixar Arquivo Versao e Checksum
            string[] files = {
                                @"dlls/versao.txt",
                                @"dlls/nextiphash.txt"                                
                             };
                                        
            // The result of GetFiles is ignored here; a failed download shows up in the
            // missing-file checks below.
            GetFiles(files, diNextIp.FullName);

            FileInfo arquivo_versao = new FileInfo(diNextIp.FullName + @"\versao.txt");
            if (!arquivo_versao.Exists)
            {
                throw new Exception("Arquivo de versão não localizado!");
            }

            FileInfo arquivo_dlls = new FileInfo(diNextIp.FullName + @"\nextiphash.txt");
            if (!arquivo_dlls.Exists)
            {
                throw new Exception("Relação de arquivos não localizada!");
            }

            StreamReader SrVersao = new StreamReader(arquivo_versao.FullName);
            // Only the first line is read as the version; an empty file makes ReadLine return null
            // and is rejected.
            String strVersao = SrVersao.ReadLine();
            SrVersao.Close();
            if (strVersao == null)
            {
                throw new Exception("Arquivo de versão em branco!"); 
            }
            // Both index files are deleted once read, so a later failed download cannot pass the
            // Exists checks with a stale copy.
            arquivo_versao.Delete();

            StreamReader SrLista = new StreamReader(arquivo_dlls.FullName);
            ArrayList lista_arquivos = new ArrayList();
            string linha = null;
            while ((linha = SrLista.ReadLine()) != null)
            {
                // Each line holds a hash, two spaces, then a file name, as the split below
                // expects.
                lista_arquivos.Add(linha);
            }
            SrLista.Close();

            arquivo_dlls.Delete();

            // Verifica arquivos desatualizados
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("arquivo");
            dt1.Columns.Add("ok");            

            //caminho arquivos 
            string raizVersoes = diNextIp.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The version string becomes a subfolder name. GetFullPath resolves any ".." parts,
            // and the prefix test rejects a version that ends up outside the download folder: for
            // example, a version of "..\other" resolves to a sibling of the root and throws.
            string caminhoVersao = diNextIp.FullName + @"\" + strVersao;
            if (!Path.GetFullPath(caminhoVersao).StartsWith(raizVersoes, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Versão inválida!");
            }

            // The new version is recorded only after the path check and before the folder is
            // synced.
            ver_new = strVersao;
            ver_new_path = caminhoVersao;

            DirectoryInfo diVersao = new DirectoryInfo(ver_new_path);
            if (!diVersao.Exists)
            {
                diVersao.Create();
            }

            // Local files are listed once; CalcularMD5 searches this array by name for each listed
            // entry.
            FileInfo[] fi = diVersao.GetFiles();
            for (int i = 0; i < lista_arquivos.Count; i++)
            {
                // parametros[0] is the expected hash and parametros[1] the file name.
                // RemoveEmptyEntries keeps both non-empty, so a missing local file, which hashes
                // to an empty string, is always marked N.
                string[] parametros = lista_arquivos[i].ToString().Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries);
                //calcular  md5
                string md5 = CalcularMD5(fi,parametros[1]);
                
                dt1.Rows.Add(parametros[1], (parametros[0] == md5) ? "S" : "N");
            }

            // Only mismatched files are downloaded into the version folder from the same dlls/
            // remote prefix. Any download means the assemblies changed, so ver_alterada forces a
            // new domain.
            DataRow[] rows = dt1.Select("ok = 'N'");
            if (rows.Length > 0)
            {
                ver_alterada = true;
                string[] arqs = new string[rows.Length];
                for (int j = 0; j < rows.Length; j++)
                {
                    arqs[j] = @"dlls/" + rows[j][0].ToString();
                }

                //baixa os arquivos que estao desatualizados
                if (!GetFiles(arqs, diVersao.FullName))
                {
                    // Unlike the index files, a failed DLL download is reported directly as
                    // MSG90011.
                    Exception erroBaixar = new Exception("MSG90011");
                    erroBaixar.Data.Add("AlreNex Error Code", erroBaixar.Message);
                    throw erroBaixar;
                }
            }
            else
            {
                // All hashes matched, so an unchanged version can reuse the loaded domain.
                ver_alterada = false;
            }
        }

        /// <summary>
        /// Checks in order that the server list is not empty, that user and password are filled,
        /// that the server can be selected by name and that a program is chosen; each failure
        /// throws its own message code.
        /// </summary>
        private void ChecarCampos()
        {
            if (dt.Rows.Count == 0)
            {
                Exception erroChecarCampos = new Exception("MSG90015");
                erroChecarCampos.Data.Add("AlreNex Error Code", erroChecarCampos.Message);
                throw erroChecarCampos;
            }

            if (tbUsuario.Text.Length == 0 || tbSenha.Text.Length == 0)            
            {
                Exception erroChecarCampos = new Exception("MSG90016");
                erroChecarCampos.Data.Add("AlreNex Error Code", erroChecarCampos.Message);
                throw erroChecarCampos;
            }

            //selecionar servidor            
            if (!srvBLL.SelecionaServidor(cbServidor.SelectedValue.ToString()))            
            {
                Exception erroChecarCampos = new Exception("MSG90017");
                erroChecarCampos.Data.Add("AlreNex Error Code", erroChecarCampos.Message);
                throw erroChecarCampos;
            }

            //checa se o programa foi selecionado
            if (cbPrograma.SelectedIndex < 0)
            {
                Exception erroChecarCampos = new Exception("MSG90018");
                erroChecarCampos.Data.Add("AlreNex Error Code", erroChecarCampos.Message);
                throw erroChecarCampos;
            }
        }

        /// <summary>
        /// Reads the version record and accepts it only when the database's loader version lies
        /// between VersaoLoaderDbMinInt and VersaoLoaderInt, both inclusive. The record is returned
        /// for the later version checks and the launch.
        /// </summary>
        private VersaoInformation VerificarVersao()
        {
            VersaoBLL veBLL = new VersaoBLL();
            VersaoInformation ve = veBLL.LoadRegistro();               
            int verLoaderDB = Convert.ToInt32(ve.ver_loader_db);
            bool versaoLoaderOk = (verLoaderDB >= VersaoInformation.VersaoLoaderDbMinInt && verLoaderDB <= VersaoInformation.VersaoLoaderInt);

            if (versaoLoaderOk==false)
            {
                Exception erroCarregar = new Exception("MSG90019");
                erroCarregar.Data.Add("AlreNex Error Code", erroCarregar.Message);
                throw erroCarregar;
            }
            else
            {
                return ve;
            }
        }

        /// <summary>
        /// Stores the program name in the Programas subkey of the program's key under the current
        /// user's Software. CreateSubKey opens the key or creates it. Autenticar calls this only
        /// after a successful login.
        /// </summary>
        public void GravarProgramaAtual(string programa)
        {
            RegistryKey regsoftware = Registry.CurrentUser.OpenSubKey("Software", true);
            RegistryKey regkey = regsoftware.CreateSubKey("AlreNex");
            // The Software key is closed right after the child is created, because only the child
            // handle is used from here on.
            regsoftware.Close();
            if (regkey == null)
            {
                return;
            }

            RegistryKey regkeyp = regkey.CreateSubKey("Programas");
            if (regkeyp == null)
            {
                regkey.Close();
                return;
            }            

            regkeyp.SetValue("ProgramaAtual", programa);
            regkeyp.Close();
            regkey.Close();

            regkeyp = null;
            regkey = null;
        }

        /// <summary>
        /// Returns the lowercase hex MD5 of the file whose name matches exactly, case-sensitive, or
        /// an empty string when none matches. The 16 hash bytes become 32 characters through "x2".
        /// </summary>
        private string CalcularMD5(FileInfo[] lista_arquivos, string arquivo)
        {
            StringBuilder FileMD5 = null;
            MD5 md5Hasher = new MD5CryptoServiceProvider();
            foreach (FileInfo myfile in lista_arquivos)
            {                                         
                if (myfile.Name == arquivo)
                {                    
                    FileMD5 = new StringBuilder();                    
                    FileStream f = new FileStream(myfile.FullName, FileMode.Open, FileAccess.Read);
                    byte[] res = md5Hasher.ComputeHash(f);                    
                    f.Close();

                    for (int i = 0; i < res.Length; i++)
                    {
                        FileMD5.Append(res[i].ToString("x2"));
                    }
                }
            }

            return FileMD5 == null ? "" : FileMD5.ToString();
        }

        /// <summary>
        /// Tests the server connection, then checks the credentials. The counter goes 1, 2, 3 on
        /// consecutive failures: the first two throw MSG90014 and the third throws MSG90013.
        /// Success resets the counter and saves the program choice.
        /// </summary>
        private void Autenticar(VersaoInformation ve)
        {
            srvBLL.Testar(cbServidor.SelectedValue.ToString());
            bool autenticou = AutenticarUsuario(ve);
            if (!autenticou)
            {
                if (++tentativas < 3)
                {
                	Exception erroAutenticar = new Exception("MSG90014");
                	erroAutenticar.Data.Add("AlreNex Error Code", erroAutenticar.Message);
               		throw erroAutenticar;
                }
                else
                {
                    Exception erroAutenticar = new Exception("MSG90013");
                    erroAutenticar.Data.Add("AlreNex Error Code", erroAutenticar.Message);
                    throw erroAutenticar;
                }
            }
            else
            {
                tentativas = 0;

                GravarProgramaAtual(cbPrograma.Text);
            }
        }

        /// <summary>
        /// The user name is lowercased before lookup and the password is passed as typed. A
        /// non-null user fills the static permission fields that the access check uses and that
        /// CarregarDlls passes to the loaded program.
        /// </summary>
        private bool AutenticarUsuario(VersaoInformation ve)
        {
            bool confere = false;

            UsuarioBLL userBLL = new UsuarioBLL();
            UsuarioInformation user = userBLL.Autenticar(tbUsuario.Text.ToLower(), tbSenha.Text, ve.VersaoManagerInt);
            if (user!=null)
            {
                confere = true;
                PermissaoInformation.id_usuarioatual = user.id;
                PermissaoInformation.admin = user.admin;
                PermissaoInformation.acesso = user.acesso;
            }

            return confere;
        }

        #endregion metodosParticulares

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fpLogin));
            this.cbServidor = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btCancelar = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.tbSenha = new System.Windows.Forms.TextBox();
            this.tbUsuario = new System.Windows.Forms.TextBox();
            this.lbSenha = new System.Windows.Forms.Label();
            this.lbUsuario = new System.Windows.Forms.Label();
            this.lbServidor = new System.Windows.Forms.Label();
            this.btServidores = new System.Windows.Forms.Button();
            this.cbPrograma = new System.Windows.Forms.ComboBox();
            this.lbPrograma = new System.Windows.Forms.Label();
            this.gbLogin = new System.Windows.Forms.GroupBox();
            this.ckbDLLProjeto = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbLogin.SuspendLayout();
            this.SuspendLayout();
            //
            // cbServidor
            //
            this.cbServidor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbServidor.Enabled = false;
            this.cbServidor.Location = new System.Drawing.Point(62, 68);
            this.cbServidor.Name = "cbServidor";
            this.cbServidor.Size = new System.Drawing.Size(103, 21);
            this.cbServidor.TabIndex = 5;
            this.cbServidor.SelectedIndexChanged += new System.EventHandler(this.cbServidor_SelectedIndexChanged);
            //
            // pictureBox1
            //
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(122, 120);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            //
            // btCancelar
            //
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btCancelar.Location = new System.Drawing.Point(183, 145);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(88, 23);
            this.btCancelar.TabIndex = 2;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            //
            // btOk
            //
            this.btOk.Enabled = false;
            this.btOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btOk.Location = new System.Drawing.Point(89, 145);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(88, 23);
            this.btOk.TabIndex = 1;
            this.btOk.Text = "&OK";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            //
            // tbSenha
            //
            this.tbSenha.Location = new System.Drawing.Point(62, 42);
            this.tbSenha.Name = "tbSenha";
            this.tbSenha.PasswordChar = '*';
            this.tbSenha.Size = new System.Drawing.Size(134, 20);
            this.tbSenha.TabIndex = 3;
            this.tbSenha.Enter += new System.EventHandler(this.tb_Enter);
            //
            // tbUsuario
            //
            this.tbUsuario.Location = new System.Drawing.Point(62, 16);
            this.tbUsuario.Name = "tbUsuario";
            this.tbUsuario.Size = new System.Drawing.Size(134, 20);
            this.tbUsuario.TabIndex = 1;
            this.tbUsuario.Enter += new System.EventHandler(this.tb_Enter);
            //
            // lbSenha
            //
            this.lbSenha.Location = new System.Drawing.Point(6, 45);
            this.lbSenha.Name = "lbSenha";
            this.lbSenha.Size = new System.Drawing.Size(50, 16);
            this.lbSenha.TabIndex = 2;
            this.lbSenha.Text = "Senha";
            //
            // lbUsuario
            //
            this.lbUsuario.Location = new System.Drawing.Point(6, 19);
            this.lbUsuario.Name = "lbUsuario";
            this.lbUsuario.Size = new System.Drawing.Size(50, 16);
            this.lbUsuario.TabIndex = 0;
            this.lbUsuario.Text = "Usuário";
            //
            // lbServidor
            //
            this.lbServidor.Location = new System.Drawing.Point(6, 71);
            this.lbServidor.Name = "lbServidor";
            this.lbServidor.Size = new System.Drawing.Size(50, 16);
            this.lbServidor.TabIndex = 4;
            this.lbServidor.Text = "Servidor";
            //
            // btServidores
            //
            this.btServidores.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btServidores.Location = new System.Drawing.Point(170, 67);
            this.btServidores.Name = "btServidores";
            this.btServidores.Size = new System.Drawing.Size(26, 22);
            this.btServidores.TabIndex = 6;
            this.btServidores.Text = "...";
            this.btServidores.Click += new System.EventHandler(this.btServidores_Click);
            //
            // cbPrograma
            //
            this.cbPrograma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrograma.Location = new System.Drawing.Point(62, 95);
            this.cbPrograma.Name = "cbPrograma";
            this.cbPrograma.Size = new System.Drawing.Size(134, 21);
            this.cbPrograma.TabIndex = 8;
            //
            // lbPrograma
            //
            this.lbPrograma.Location = new System.Drawing.Point(6, 98);
            this.lbPrograma.Name = "lbPrograma";
            this.lbPrograma.Size = new System.Drawing.Size(58, 16);
            this.lbPrograma.TabIndex = 7;
            this.lbPrograma.Text = "Programa";
            //
            // gbLogin
            //
            this.gbLogin.Controls.Add(this.cbPrograma);
            this.gbLogin.Controls.Add(this.lbPrograma);
            this.gbLogin.Controls.Add(this.cbServidor);
            this.gbLogin.Controls.Add(this.tbSenha);
            this.gbLogin.Controls.Add(this.tbUsuario);
            this.gbLogin.Controls.Add(this.lbSenha);
            this.gbLogin.Controls.Add(this.lbUsuario);
            this.gbLogin.Controls.Add(this.lbServidor);
            this.gbLogin.Controls.Add(this.btServidores);
            this.gbLogin.Location = new System.Drawing.Point(145, 7);
            this.gbLogin.Name = "gbLogin";
            this.gbLogin.Size = new System.Drawing.Size(204, 125);
            this.gbLogin.TabIndex = 0;
            this.gbLogin.TabStop = false;

            //
            // ckbDLLProjeto
            //
            this.ckbDLLProjeto.AutoSize = true;
            this.ckbDLLProjeto.Location = new System.Drawing.Point(222, 184);
            this.ckbDLLProjeto.Name = "ckbDLLProjeto";
            this.ckbDLLProjeto.Size = new System.Drawing.Size(127, 17);
            this.ckbDLLProjeto.TabIndex = 18;
            this.ckbDLLProjeto.Text = "Usar DLLs do Projeto";
            this.ckbDLLProjeto.UseVisualStyleBackColor = true;
            this.ckbDLLProjeto.Visible = false;
            this.ckbDLLProjeto.CheckedChanged += new System.EventHandler(this.ckbDLLProjeto_CheckedChanged);
            //
            // fpLogin
            //
            this.AcceptButton = this.btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new System.Drawing.Size(360, 179);
            this.Controls.Add(this.ckbDLLProjeto);
            this.Controls.Add(this.gbLogin);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btCancelar);
            this.Controls.Add(this.btOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fpLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.fpLogin_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbLogin.ResumeLayout(false);
            this.gbLogin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Le o Programa Atual no Registry do Windows
        /// </summary>
        /// <returns></returns>
        public string LerProgramaAtual()
        {
            // Opens the same key path as GravarProgramaAtual, creating it when absent, and returns
            // the saved name or an empty string. Scanning the value names first avoids calling
            // ToString on the null that GetValue gives for a missing value.
            string programa = "";
            RegistryKey regsoftware = Registry.CurrentUser.OpenSubKey("Software", true);
            RegistryKey regkey = regsoftware.CreateSubKey("AlreNex");
            regsoftware.Close();
            if (regkey == null)
            {
                return programa;
            }

            RegistryKey regkeyp = regkey.CreateSubKey("Programas");
            if (regkeyp == null)
            {
                regkey.Close();
                return programa;
            }

            string[] valueNames = regkeyp.GetValueNames();
            foreach (string valueName in valueNames)
            {
                if (valueName == "ProgramaAtual")
                {
                    programa = regkeyp.GetValue("ProgramaAtual").ToString();
                    break;
                }
            }

            regkeyp.Close();
            regkey.Close();

            regkeyp = null;
            regkey = null;

            return programa;
        }

        /// <summary>
        /// Baixa Arquivos do Servidor e retorna true se executou tudo certo
        /// </summary>
        /// <param name="arquivos"> Array de arquivos a ser baixado </param>
        /// <param name="diretorio"> Diretorio de destino dos arquivos </param>
        private bool GetFiles(string[] arquivos, string diretorio)
        {
            bool retorno = false;

            // A new SFTP session to the current server's host is opened for each call on its
            // configured SSH port, and the finally block closes it if it connected.
            Sftp sftp = new Sftp(ServidorInformation.ServidorAtual.Host, "<SFTP_USER>", "<SFTP_PASSWORD>");
            try
            {
                sftp.Connect(Convert.ToInt32(ServidorInformation.ServidorAtual.PortaSsh));                
                // Downloads every listed remote path into the target directory.
                sftp.Get(arquivos, diretorio);                
                retorno = true;
            }
            catch
            {
                // Any connection or transfer error is swallowed and shows only as the false
                // return.
                retorno = false;
            }
            finally
            {
                if (sftp.Connected)
                {
                    sftp.Close();
                }
            }

            return retorno;
        }

        /// <summary>
        /// Enables or disables all inputs together. A combo box is enabled only when it has items,
        /// so an empty list stays disabled even when status is true.
        /// </summary>
        private void StatusBotoes(bool status)
        {
            btOk.Enabled = btCancelar.Enabled = status;
            tbUsuario.Enabled = tbSenha.Enabled = btServidores.Enabled = status;
            cbServidor.Enabled = status ? cbServidor.Items.Count > 0 : false;            
            cbPrograma.Enabled = status ? cbPrograma.Items.Count > 0 : false;
            ckbDLLProjeto.Enabled = status;
        }

        /// <summary>
        /// Selects the current server before opening the server dialog, then reloads the server
        /// table and re-enables OK only if servers remain.
        /// </summary>
        private void AbrirServidores()
        {
            //selecionar servidor            
            if (cbServidor.Items.Count > 0)
            {
                srvBLL.SelecionaServidor(cbServidor.SelectedValue.ToString());
            }

            fpServidores fServidor = null;
            try
            {
                fServidor = new fpServidores();
                fServidor.ShowDialog();
            }
            catch (Exception erro)
            {
                TratarErro(erro);
            }

            if (fServidor != null)
            {
                fServidor.Dispose();
                fServidor = null;
            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // The table is reloaded because the dialog may have added or removed servers; the
            // current server is then reselected by its Server value.
            dt = srvBLL.Listar();
            cbServidor.DisplayMember = "NomeServidor";
            cbServidor.ValueMember = "NomeServidor";
            if (cbServidor.Items.Count > 0)
            {
                cbServidor.Enabled = true;
                cbServidor.SelectedValue = ServidorInformation.ServidorAtual.Server;

                btOk.Enabled = true;
            }
            else
            {
                cbServidor.Enabled = false;

                btOk.Enabled = false;
            }
        }        
    }
}
