/*
 * Attaches a chosen .mdf file to the local Telvatro named instance as soon as the form is shown.
 * FAdjuntar_Shown splits the chosen path into folder, file name and bare name, and stores them in
 * fields. It then calls adjuntarTelvatro, which grants file permissions and feeds OSQL a script on
 * standard input that detaches any same-named database and attaches the .mdf with its matching
 * _log.ldf. If the OSQL output holds no 5133 error, the MSSQL$TELVATRO service is stopped,
 * permissions are granted again, and the service is restarted. Finally master.dbo.sysdatabases is
 * queried to show whether the database now exists, using the sa password passed to the constructor
 * for both logins.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace InstaladorTELVATRO
{
    public class FAdjuntar : Form
    {
        /// <summary>
        /// Reused across runs and cleared before each sysdatabases query, so its row count reflects
        /// only the current lookup.
        /// </summary>
        private System.Data.DataTable dt;
        /// <summary>
        /// Always ends with a backslash because it is the full path minus the file name, so the SQL
        /// text appends the file name to it directly.
        /// </summary>
        private string patDestino = "";//path MDF realpath
        private string patDestinoUNC = "";//path UNC para que SQL Server lo mapee
        private string nuevaPass = "";//password
        private string nombrefichero = "";//nombre fichero mdf
        /// <summary>
        /// Serves as the database name, as the icacls file prefix and as the base of the log file
        /// name.
        /// </summary>
        private string nombreficheroCorto = "";//nombre fichero mdf sin extension
        #region FAdjuntar
        /// <summary>
        /// The password is kept for both the OSQL login and the verification query.
        /// </summary>
        public FAdjuntar(string nuevapass)
        {
            InitializeComponent();
            nuevaPass = nuevapass;
            dt = new DataTable();
        }
        #endregion
        #region sutituirLetra
        /// <summary>
        /// Paths starting with a backslash are already UNC and returned unchanged. Otherwise the
        /// first character is taken as the drive letter and WMI Win32_MappedLogicalDisk is asked
        /// for its share. For example, Z:\Datos\ with Z mapped to \\srv\share yields
        /// \\srv\share\Datos\. Only the first result decides, and a drive with no match returns the
        /// input.
        /// </summary>
        private string sutituirLetra(string letra)//sustituir letra de Unidad de red por UNC
        {
            if (letra.StartsWith("\\"))
                return letra;
           
            string clave = "";
            string valor = "";
            System.Management.ManagementObjectSearcher query = new System.Management.ManagementObjectSearcher(
              "root\\CIMV2", "SELECT * FROM Win32_MappedLogicalDisk WHERE Name = '" + letra.Substring(0, 1) + ":'");
            foreach (System.Management.ManagementObject drive in query.Get())
            {
                clave = drive["ProviderName"].ToString();//saco el path
                if (clave.Length > 2)//puede ser que no sea de red o sea una impresora compartida no devuelve 2 letras 
                {
                    // Substring(2) drops "X:" but keeps the backslash after it, so appending the
                    // rest to the share root gives a well-formed UNC path.
                    valor = letra.Trim().Substring(2);//quito la letra y dos puntos de x:
                    valor = clave + valor;
                    return valor;
                }
                else
                    return letra;
            }
            return letra;//si no es de red lo devuelvo igual
        }
        #endregion
 
        #region adjuntarTelvatro
        /// <summary>
        /// Permissions are granted before the attach so the engine can open the files. icacls is
        /// started without waiting, so the two steps can overlap.
        /// </summary>
        private void adjuntarTelvatro()//PROCESO ADJUNTAR
        {
            darPermisos(patDestino, nombreficheroCorto);
            crearAccionesAdjuntar(nombrefichero);
        }
        #endregion
        #region crearAccionesAdjuntar
        /// <summary>
        /// Writes a T-SQL script line by line to OSQL's standard input, closing each batch with GO.
        /// The final EXIT ends the session so the output loop can reach end of stream.
        /// </summary>
        private void crearAccionesAdjuntar(string nombref)//crear acciones adjuntar
        {
            // Logs in as sa against localhost\Telvatro; the quotes let a password with spaces pass
            // as one argument.
            string conexiOsql = "-Usa -P\"" + nuevaPass + "\" -Slocalhost\\Telvatro";
            ProcessStartInfo startinfo = new ProcessStartInfo("OSQL.exe", conexiOsql);
            startinfo.RedirectStandardOutput = true;
            startinfo.RedirectStandardInput = true;
            startinfo.RedirectStandardError = true;
            startinfo.UseShellExecute = false;
            startinfo.CreateNoWindow = true;
            Process proceso = Process.Start(startinfo);//comienzo proceso a traves de linea comandos
            // Single quotes are doubled so names with apostrophes stay inside the SQL string
            // literals; the bracketed database name separately doubles ].
            string nombreSql = nombreficheroCorto.Replace("'", "''");
            string patSql = patDestino.Replace("'", "''");
            string nombrefSql = nombref.Replace("'", "''");
            // Detaching first frees the name if a database with it is already attached; when none
            // is, the error only adds text to the captured output.
            proceso.StandardInput.WriteLine("sp_detach_db '" + nombreSql + "'");//tengo que desasociar primero
            proceso.StandardInput.WriteLine("GO");
            proceso.StandardInput.WriteLine("DBCC TRACEON(1807,-1)");
            proceso.StandardInput.WriteLine("GO");
            lMensa.Text = "Adjuntando";
            // DoEvents lets the label repaint, since the whole process runs on the UI thread.
            Application.DoEvents();
            //se crean archivo con el nombre mdf y con el nombre ldf que seria nombre mdf mas log
            proceso.StandardInput.WriteLine("CREATE DATABASE [" + nombreficheroCorto.Replace("]", "]]") + "] ON (FILENAME ='" + patSql + nombrefSql + "'),(FILENAME = '" + patSql + nombreSql + "_log.ldf') FOR ATTACH");
            proceso.StandardInput.WriteLine("GO");
            proceso.StandardInput.WriteLine("EXIT");
            string mensajeS="";
            // Reading to end of stream blocks until OSQL exits after EXIT. Lines are joined
            // without separators, so the text serves only for searching and display.
            while (!proceso.StandardOutput.EndOfStream)
            {
                string line = proceso.StandardOutput.ReadLine();
                mensajeS += line;//guardo mensajes por si hay error
            }
            proceso.Close();
            #region control error
            // The marker must appear after position 0. Taking this branch skips the service
            // restart and the verification query.
            if (mensajeS.IndexOf("5133,") > 0)//error mensaje 5133 hay que darle permisos a service aunnombre de usuarioWINDOWS\NETWORK SERVICE
            {
                lMensa.Text = "Error en cuenta del Servicio SQLSERVER(TELVATRO)";
                MessageBox.Show(mensajeS + "\n\nComprobar punto 1º", "Error en adjuntar");
            }
            #endregion
            else
            {
                lMensa.Text = "Preparando Servicio";
                Application.DoEvents();
                // The service is stopped before permissions are granted again and started
                // afterwards. Each loop polls every 2 seconds with Refresh because Status is
                // cached; the start wait also ends if the service stops again.
                serviceController1.Stop();//parar el sevicio
                while (serviceController1.Status.ToString() != "Stopped")
                {
                    Thread.Sleep(2000);
                    serviceController1.Refresh();
                }
                label1.Text = serviceController1.Status.ToString();
                Application.DoEvents();
                darPermisos(patDestino, nombreficheroCorto);
                lMensa.Text = "Actualizando permisos";
                Application.DoEvents();
                serviceController1.Start();
                serviceController1.Refresh();
                while (serviceController1.Status.ToString() != "Running" && serviceController1.Status.ToString() != "Stopped")
                {
                    Thread.Sleep(2000);
                    serviceController1.Refresh();
                }

                // The password is set through the builder so any special characters in it are
                // escaped in the connection string.
                SqlConnectionStringBuilder constructor = new SqlConnectionStringBuilder("data source =localhost\\Telvatro; initial catalog = Master; user id = sa");
                constructor.Password = nuevaPass ?? "";
                string connectionString = constructor.ConnectionString;
                // The name is bound as a parameter. Exactly one matching row counts as success,
                // and its Filename is shown.
                string querySelect = "select Name,Filename,cmptlevel,crdate from master.dbo.sysdatabases WHERE name  =  @nombre";
                try
                {
                    dt.Clear();
                    SqlDataAdapter cmd = new System.Data.SqlClient.SqlDataAdapter(querySelect,connectionString);
                    cmd.SelectCommand.Parameters.AddWithValue("@nombre", nombreficheroCorto);
                    cmd.Fill(dt);
                    // Zero rows marks failure, and any other count leaves the labels as they were.
                    if (dt.Rows.Count == 0)//no ha sido adjuntada
                    {
                        label1.Text = "No se pudo adjuntar";
                        lMensa.Text = "Proceso finalizado error";
                    }
                    else  if (dt.Rows.Count == 1)//ha sido adjuntada
                    {
                        DataRow row = dt.Rows[0];
                        label1.Text = row["Filename"].ToString();
                        MessageBox.Show("Proceso finalizado");
                        lMensa.Text = "Proceso finalizado Ok";
                    }

                }
                #region control error
                catch (Exception ex)
                {
                    label1.Text = "No se pudo comprobar";
                    lMensa.Text = "Proceso finalizado error";
                    MessageBox.Show(ex.Message, "Error en adjuntar");
                }
                #endregion
            }
        }
        #endregion
        #region darPermisos
        /// <summary>
        /// Runs icacls in the file's folder, granting full control recursively (/T) on every file
        /// whose name starts with the database name, e.g. Datos.mdf and Datos_log.ldf. The grantee
        /// is domain\machine followed by $, the machine account. The process is started but not
        /// waited for.
        /// </summary>
        private void darPermisos(string pat, string nombref)
        {
            string usuariologin = System.Environment.UserDomainName;
            usuariologin = usuariologin + "\\" + System.Environment.MachineName;
            ProcessStartInfo startinfo = new ProcessStartInfo("icacls.exe");
            startinfo.WorkingDirectory = pat;
            startinfo.Arguments = "\"" + nombref + "*.*\" /T" + " /grant \"" + usuariologin + "$:(F)\"";
            Process.Start(startinfo);
        }
        #endregion
        #region ExecuteCommand
        /// <summary>
        /// Runs a command through cmd /c under a wait cursor and blocks until it exits.
        /// </summary>
        private void ExecuteCommand(string _Command)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            ProcessStartInfo PSI = new ProcessStartInfo("cmd", "/c " + _Command);
            PSI.RedirectStandardOutput = true;
            PSI.UseShellExecute = false;

            System.Diagnostics.Process Proc = new System.Diagnostics.Process();
            Proc.StartInfo = PSI;
            Proc.Start();
            Proc.WaitForExit();
        }
        #endregion
        #region control
        /// <summary>
        /// Runs once when the form appears, and cancelling the dialog closes the form. For
        /// C:\Datos\Telvatro.mdf, nombrefichero is Telvatro.mdf and nombreficheroCorto is Telvatro, with
        /// the last four characters dropped. patDestino becomes C:\Datos\.
        /// </summary>
        private void FAdjuntar_Shown(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "mdf files (*.mdf)|*.mdf";
            openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                patDestino = openFileDialog1.FileName;
                nombrefichero = openFileDialog1.SafeFileName;
                nombreficheroCorto = nombrefichero.Substring(0, nombrefichero.Length - 4);
                patDestino = patDestino.Substring(0, patDestino.Length - nombrefichero.Length);
                // The UNC form is only displayed; the attach itself uses the local folder.
                patDestinoUNC = sutituirLetra(patDestino);//sustituyo letra de unidad de red
                label2.Text = patDestinoUNC;
                
                adjuntarTelvatro();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            else this.Close();
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.lMensa = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.serviceController1 = new System.ServiceProcess.ServiceController();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lMensa
            // 
            this.lMensa.AutoSize = true;
            this.lMensa.Location = new System.Drawing.Point(69, 140);
            this.lMensa.Name = "lMensa";
            this.lMensa.Size = new System.Drawing.Size(64, 13);
            this.lMensa.TabIndex = 3;
            this.lMensa.Text = "Procesando";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Procesando";
            // 
            // serviceController1
            // 
            this.serviceController1.ServiceName = "MSSQL$TELVATRO";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(69, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Procesando";
            // 
            // FAdjuntar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 271);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lMensa);
            this.Controls.Add(this.label1);
            this.Name = "FAdjuntar";
            this.Text = "FAdjuntar";
            this.Shown += new System.EventHandler(this.FAdjuntar_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label lMensa;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Bound to MSSQL$TELVATRO in InitializeComponent; it is stopped and restarted around the
        /// second permission grant.
        /// </summary>
        private System.ServiceProcess.ServiceController serviceController1;
        private System.Windows.Forms.Label label2;


        #endregion
    }
}
