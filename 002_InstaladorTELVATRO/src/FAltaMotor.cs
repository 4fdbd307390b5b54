/*
 * Launches the database engine's setup program unattended, with a configuration file taken from
 * the application's resources. On construction, buscarSql asks WMI whether a SQLBrowser service
 * exists and, if so, disables the install button. Choosing the setup .exe writes the embedded
 * configuration out, places a copy beside the .exe, and starts setup directly with /qs and that
 * file. The application then closes so it can be rerun once setup finishes. A second button opens
 * the installation manual PDF kept next to the executable.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows.Forms;


namespace InstaladorTELVATRO
{
    public class FAltaMotor : Form
    {
        /// <summary>
        /// Set by buscarSql when a SQLBrowser service exists, running or not. It blocks both the
        /// install button and instalaMotor.
        /// </summary>
        private bool instaladoBrowser;

        #region FAltaMotor
        public FAltaMotor()
        {
            InitializeComponent();
            openFileDialog1.Filter = "EXE files (*.exe)|*.exe";
            buscarSql();
            if (instaladoBrowser)
                button1.Enabled=false;
        }
        #endregion

        #region button1_Click
        /// <summary>
        /// Splits the chosen path so nombrefichero becomes the folder with a trailing backslash;
        /// D:\Setup\setup.exe gives D:\Setup\. Disabling the button stops setup from being launched
        /// twice.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string _nombrefichero = openFileDialog1.FileName;
                string nombrefichero = openFileDialog1.SafeFileName;
                nombrefichero = _nombrefichero.Substring(0, _nombrefichero.Length - nombrefichero.Length);
                button1.Enabled = false;
                instalaMotor(_nombrefichero, nombrefichero);
            }
        }
        #endregion
        #region instalaMotor
        /// <summary>
        /// The resource text goes to ConfiguracionSQL08.ini in the executable's folder, named by its
        /// full path because the file dialog may have made setup's folder the current directory.
        /// Any earlier copy is deleted first so AppendAllText doesn't add to old content. File.Copy
        /// then places it beside setup, unless setup is in that same folder.
        /// </summary>
        private void instalaMotor(string fichero, string patFicheroexe)//juntar ficheros para la instalacion del motor
        {
            #region ficheros
            string direc = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            direc = direc + "\\ConfiguracionSQL08.ini";
            if (File.Exists(direc))
                File.Delete(direc);
            File.AppendAllText(direc, InstaladorTELVATRO.Properties.Resources.ConfiguracionSQL08);
            if (!File.Exists(direc))
            {
                MessageBox.Show(" No se ha encontrado el fichero ConfiguracionSQL08.ini en el dierectorio del programa");
                return;
            }
            // An existing file beside setup is removed first, because File.Copy without overwrite
            // throws when the target exists; setup in the executable's folder already has the file.
            if (String.Compare(Path.GetDirectoryName(fichero), Path.GetDirectoryName(direc), true) != 0)
            {
                if (File.Exists(patFicheroexe + "\\ConfiguracionSQL08.ini"))
                    File.Delete(patFicheroexe + "\\ConfiguracionSQL08.ini");
                File.Copy(direc, patFicheroexe + "\\ConfiguracionSQL08.ini");
            }
            #endregion
            // /qs runs setup with a progress display and no prompts. The relative file name is
            // resolved against setup's folder, which ExecuteCommand sets as the working directory.
            string opciones = " /qs /ConfigurationFile=ConfiguracionSQL08.ini";
            if (instaladoBrowser)
                MessageBox.Show("SQLServer ya instalado. Hay que desinstalarlo previamente.");
            else
                ExecuteCommand(fichero, patFicheroexe, opciones);
        }
        #endregion
        #region ExecuteCommand
        /// <summary>
        /// Starts the setup executable in its folder with the options as its arguments, so a path
        /// with spaces stays whole, and does not wait. The message and Application.Exit then end
        /// this program while setup keeps running.
        /// </summary>
        private void ExecuteCommand(string _Command, string direcTraba, string opciones)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.RedirectStandardOutput = true;
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = direcTraba;
            startInfo.Verb = "runas";
            startInfo.FileName = _Command;
            startInfo.Arguments = opciones;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.Verb = "runas";
            Process process = new Process();
            process.StartInfo = startInfo;

            process.Start();
                    MessageBox.Show("La aplicacion se cerrara.\n Vuelva a ejecutarla cuando finalize el proceso de \ninstalacion de SQL Server");
                    Application.Exit();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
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
            this.button1 = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(42, 82);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(108, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Instalar";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Title = "Seleccionar EXE para instala SQL Server";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(252, 82);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(133, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Maual de instalacion";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // FAltaMotor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(439, 261);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "FAltaMotor";
            this.Text = "FAltaMotor";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button button2;
        #endregion

        /// <summary>
        /// Opens InstalarManual.pdf from the executable's folder in its associated viewer.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

            System.Diagnostics.Process.Start(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\InstalarManual.pdf");
        }

        #region buscarSql
        /// <summary>
        /// Starts false on every call, and a ManagementException leaves it false.
        /// </summary>
        private void buscarSql()
        {
            instaladoBrowser = false;
            try//compruebo si ya esta instalado SQL BROWSER si lo esta continuo
            {
                using (ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Service WHERE Name = 'SQLBrowser'"))
                using (ManagementObjectCollection lista = query.Get())
                foreach (ManagementObject servicio in lista)
                {
                    string direcSql = servicio["PathName"].ToString();
                    string buscar = "Microsoft SQL Server";
                    // Quotes are removed so the path can be cut just past "Microsoft SQL Server"
                    // plus one character. For example, C:\Program Files\Microsoft SQL
                    // Server\90\Shared\sqlbrowser.exe becomes C:\Program Files\Microsoft SQL
                    // Server\.
                    direcSql = direcSql.Replace('"', ' ').Trim();
                   int ultimaBarra= direcSql.LastIndexOf("Microsoft SQL Server");
                   direcSql = direcSql.Substring(0, ultimaBarra + buscar.Length + 1);
                   if (servicio["Started"].ToString() == "True")
                       instaladoBrowser = true;
                   // The flag is set whenever the service exists, whatever the Started check
                   // found.
                   instaladoBrowser = true;

                }
            }
            catch (ManagementException sqlex)
            {
            }
        }
        #endregion

    }

}
