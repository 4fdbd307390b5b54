/*
 * Checks the prerequisites for the TELVATRO SQL Server instance and then runs the install, database
 * and relocation steps. procesosObligatorios is the hub: it resets shared state, runs each probe
 * in order, and each probe records its result in a read-only checkbox and in richTextBox1.
 * mostrarBotones then reads those checkboxes and fields to enable or disable the action buttons.
 * The sa password is found once by comprobarUsuarioGeneral and cached in nuevaPass; every
 * SqlClient query and every OSQL.exe run reuses it. The database-creation and relocation handlers
 * rerun procesosObligatorios when they finish, so the checkboxes and button states match the new
 * server state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using System.ServiceProcess;
using System.Security.Principal;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;

namespace InstaladorTELVATRO
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Creates valores and dt here because the probes call Clear and Fill on them and expect
        /// them to exist before the Shown event runs the first check.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            valores = new List<string>();
            dt = new System.Data.DataTable();
        }
        /// <summary>
        /// Set by buscarSqlExpress when the MSSQL$TELVATRO service is found (instaladoTelvatro) and
        /// when WMI reports it started (inicidoTelvatro); every run resets both to false first.
        /// </summary>
        private bool instaladoTelvatro = false;
        private bool inicidoTelvatro = false;
        /// <summary>
        /// Set by buscarSql when the SQLBrowser service exists. mostrarBotones leaves the buttons
        /// disabled without it, and ejecutarInstalaMotor refuses to install while it is true.
        /// </summary>
        private bool instaladoBrowser = false;
        private bool encontadoOSQL = false;
        private string OSQLpath = "";
        /// <summary>
        /// Starts as "0", is blanked by procesosObligatorios, then set to "64bit" or "32bit" by
        /// buscarModelo and used only in the log text.
        /// </summary>
        private string sistemaOP = "0";
        private bool reinicio = false;
        private bool instalador = false;
        private bool esAdministrador = false;
        /// <summary>
        /// One table shared by bdTelvatroFichero and bdTelvatroFicheroG; each clears it before filling,
        /// so its rows belong to whichever of the two ran last.
        /// </summary>
        private System.Data.DataTable dt;
        /// <summary>
        /// Result of TengoAcceso: true only if at least one Telvatro* file could be listed under
        /// pathTablas.
        /// </summary>
        private bool tengoPermisoLocal = false;
        private bool primerUso = false;
        /// <summary>
        /// Folder of the first user database's data file, ending with its separator, or empty when
        /// none was found; FormRed receives it as the source location.
        /// </summary>
        private string pathTablas = "";
        /// <summary>
        /// Folder of the master database's data file, ending with its separator; new databases are
        /// expected there as &lt;name&gt;.mdf and &lt;name&gt;_log.LDF.
        /// </summary>
        private string pathTablasg = "";
        private List<string> valores;
        /// <summary>
        /// The sa password once a connection with it has worked or the user has typed one; an empty
        /// value means it is not known yet.
        /// </summary>
        private string nuevaPass = "";


        /// <summary>
        /// Handler of the Estado button and of the automatic check at startup, where sender and e
        /// are null; it repeats the administrator warning after the full check.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            valores.Clear();
            procesosObligatorios();
            if (!checkAdministrador.Checked) MessageBox.Show("Ejecutar Aplicacion como Administrador");

        }

        /// <summary>
        /// Runs every probe in a fixed order because later steps read what earlier ones set; the
        /// wait cursor is restored only if no probe throws.
        /// </summary>
        private void procesosObligatorios()
        {
            Cursor.Current = Cursors.WaitCursor;
            valores.Clear();
            // Cleared before buscarSqlExpress so a database found by an earlier run cannot survive
            // when the instance is gone now.
            this.pathTablas = "";
            richTextBox1.Text = "";
            versionNet(); 
            permisoAdministrador();
            encontadoOSQL  = false;
            this.sistemaOP = "";
            versionInstalador();
            this.OSQLpath = "";
            buscarModelo();
            // buscarSql must run before mostrarBotones, which reads instaladoBrowser.
            buscarSql();
            // buscarSqlExpress sets checkInstaladoTELVATRO and checkIniciadoTelvatro, which
            // mostrarBotones and bdTelvatroFicheroG read, so it must come before both.
            buscarSqlExpress();
            comprobarReinicio();
            mostrarBotones();
            
            // Runs last because it returns at once unless buscarSqlExpress found the instance; it
            // fills pathTablasg for the database-creation handler.
            bdTelvatroFicheroG ();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Disables the two buttons that change the server, so every path through mostrarBotones
        /// starts from a disabled state.
        /// </summary>
        private void cerrarBotones()
        {
            bBDTelvatro.Enabled = false;            
            this.bRed.Enabled = false;

        }

        /// <summary>
        /// Enables both action buttons only when all four gates pass in order: .NET, Windows
        /// Installer, SQL Browser present, and the TELVATRO service started; the first failed gate
        /// returns and leaves both disabled.
        /// </summary>
        private void mostrarBotones()
        {
            this.cerrarBotones();
            if (!checkNet.Checked)
            {
                System.Windows.Forms.MessageBox.Show("Instale NET Framework 4.0 o superior");
                this.richTextBox1.AppendText("Instale NET Framework 4.0 o superior");
                return;
            }
            if (!checkWInstaler.Checked)
            {
                System.Windows.Forms.MessageBox.Show("Actualice Windows Installer Component a 3.5 o superior (msiexec.exe)");
                this.richTextBox1.AppendText("Actualice Windows Installer Component a 3.5 o superior (msiexec.exe)");
                return;
            }
            // A missing SQL Browser returns with no message; buscarSql has already written the
            // reason to the log.
            if (!instaladoBrowser)
            {
                return;
            }
            if (!checkIniciadoTelvatro.Checked)
            {
                bRed.Enabled = false;
                bBDTelvatro.Enabled = false;
                return;
            }
            this.bBDTelvatro.Enabled = true;
            this.bRed.Enabled = true;

        }

        
        /// <summary>
        /// Detects administrator rights by checking the Windows principal for the built-in
        /// Administrators role and mirrors the answer into checkAdministrador, which the action
        /// handlers read. Any exception is ignored and leaves the checkbox unchanged.
        /// </summary>
        private void permisoAdministrador()
        {
            try
            {
                // Without this policy Thread.CurrentPrincipal is not a WindowsPrincipal and the
                // cast below would throw.
                AppDomain.CurrentDomain.SetPrincipalPolicy(
                  PrincipalPolicy.WindowsPrincipal);

                WindowsPrincipal principal =
                  (WindowsPrincipal)System.Threading.Thread.CurrentPrincipal;
                esAdministrador = principal.IsInRole(
                  WindowsBuiltInRole.Administrator);
                if (esAdministrador)
                {
                    richTextBox1.AppendText("Permisos de Administrador = SI\n");
                    checkAdministrador.Checked = true;
                }
                else
                {
                    richTextBox1.AppendText("Permisos de Administrador = NO\n Reinicie la aplicacion con permisos de Administrador");
                    checkAdministrador.Checked = false;
                }
            }
            catch (System.Exception ex) { }

        }

        /// <summary>
        /// Logs the processor architecture and description from WMI, then sets the 32/64-bit
        /// checkboxes that ejecutarInstalaMotor uses to pick the installer. The block runs once per
        /// processor row returned.
        /// </summary>
        private void buscarModelo()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_Processor");
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    String Architecture = queryObj["Architecture"].ToString();
                    // Only the WMI codes 0 and 9 are turned into names; any other code is logged
                    // as its raw number.
                    if (Architecture == "0") Architecture = "x86";
                    if (Architecture == "9") Architecture = "x64";
                        
                        richTextBox1.AppendText("    Arquitectura Procesador \n");
                        richTextBox1.AppendText("Tipo Procesador: " + Architecture + "\n");
                        richTextBox1.AppendText(queryObj["Description"].ToString() + "\n");
                    OperatingSystem os = System.Environment.OSVersion;
                    richTextBox1.AppendText("    Sistema Operativo \n");
                    // Bitness comes from the operating system, not from the processor, so a 32-bit
                    // Windows on an x64 CPU checks checkWin32.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        sistemaOP = "64bit";
                        checkWin32.Checked = false;
                        checkWin64.Checked = true;
                    }
                    else
                    {
                        sistemaOP = "32bit";
                        checkWin32.Checked = true;
                        checkWin64.Checked = false;
                    }
                        richTextBox1.AppendText("Windows " + sistemaOP + "\n");
                        richTextBox1.AppendText(os.VersionString + "\n");
                    string startupPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                }

            }
            catch (ManagementException e)
            {
                richTextBox1.AppendText("Error en WMI: " + e.Message + "\n");
            }
        }

        /// <summary>
        /// Looks for the MSSQL$TELVATRO service over WMI and, when it exists, finds its database
        /// folder and tests file access there. All four status checkboxes are cleared first, so a
        /// missing service leaves them all unchecked.
        /// </summary>
        private void buscarSqlExpress()
        {
            instaladoTelvatro = false;
            inicidoTelvatro = false;
            try
            {
                checkInstaladoTELVATRO.Checked = false;
                checkIniciadoTelvatro.Checked = false;
                checTablas.Checked = false;
                checkDirectorio.Checked = false;
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_Service WHERE Name = 'MSSQL$TELVATRO'");
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    this.richTextBox1.AppendText("    SQL Server TELVATRO \n");
                    queryObj["PathName"].ToString();
                    richTextBox1.AppendText(queryObj["PathName"].ToString() + "\n");
                    this.richTextBox1.AppendText("Inicido: " + queryObj["Started"].ToString() + "\n");
                    // WMI's Started value is compared through its string form, "True".
                    if (queryObj["Started"].ToString() == "True")
                    {
                        inicidoTelvatro = true;
                        checkIniciadoTelvatro.Checked = true;
                    }
                    checkInstaladoTELVATRO.Checked = true;
                    instaladoTelvatro = true;
                    // May open the password dialog through comprobarUsuarioGeneral; when no
                    // password is obtained, pathTablas stays empty and the checks below are
                    // skipped.
                    bdTelvatroFichero();
                    // A folder path longer than five characters counts as a database found; an
                    // empty path, left after a failed lookup, fails this test.
                    if (pathTablas.Length > 5)
                    {
                        checTablas.Checked = true;
                        TengoAcceso();
                        if (tengoPermisoLocal) checkDirectorio.Checked = true;
                    }
                }
                if (instaladoTelvatro == false)
                {
                    richTextBox1.AppendText("No se encontro el Servicio MSSQL$TELVATRO \n");
                }
               
            }
            catch (ManagementException e)
            {
                richTextBox1.AppendText("Error en WMI: " + e.Message + "\n");
            }

        }
        /// <summary>
        /// Looks for the SQLBrowser service over WMI, logs its path and start state, and sets
        /// instaladoBrowser when any row is returned, whether or not the service is running.
        /// </summary>
        private void buscarSql()
        {
            instaladoBrowser = false;
            try
            {
                checkIniciadoSQLBrowser.Checked = false;
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_Service WHERE Name = 'SQLBrowser'");
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    this.richTextBox1.AppendText("    SQL Server Browser \n");
                    string quePathName = queryObj["PathName"].ToString();

                    string quePathName3 = ("Microsoft SQL Server");
                    string quePathName2 = quePathName.Replace('"', ' ').Trim();

                    int iPatPos = quePathName2.LastIndexOf("Microsoft SQL Server");

                    string quePathName4 = quePathName2.Substring(0, iPatPos + quePathName3.Length + 1);
                    richTextBox1.AppendText(queryObj["PathName"] + "\n");
                    richTextBox1.AppendText("Inicido: " + queryObj["Started"].ToString() + "\n");
                    if (queryObj["Started"].ToString() == "True")
                        checkIniciadoSQLBrowser.Checked = true;
                    instaladoBrowser = true;
                }
                if (instaladoBrowser == false) richTextBox1.AppendText("No se encontro el Servicio SQL Server Browser \n");
            }
            catch (ManagementException e)
            {
                this.richTextBox1.AppendText("Error en WMI: " + e.Message + "\n");
            }
        }

        /// <summary>
        /// Sets tengoPermisoLocal by trying to list Telvatro* files recursively under pathTablas. An
        /// empty result leaves it false with no further action. An exception (for example access
        /// denied) shows the error and starts darPermisos on the same folder; the grant applies
        /// only to later checks.
        /// </summary>
        private void TengoAcceso()
        {
            tengoPermisoLocal = false;
            try
            {
                foreach (string fileName in Directory.GetFiles(
                                         pathTablas, "Telvatro*.*", SearchOption.AllDirectories))
                {
                    tengoPermisoLocal = true;
                }
            }
            catch (Exception ex)
            {
                tengoPermisoLocal = false;
                MessageBox.Show(ex.ToString());
                darPermisos(pathTablas);


            }
        }

        /// <summary>
        /// Reports a pending reboot when the Session Manager key holds the PendingFileRenameOperations
        /// value; only the log text and the return value reflect the result.
        /// </summary>
        private bool comprobarReinicio()
        {
            this.reinicio = false;
            RegistryKey sesion = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager");
            if (sesion == null || sesion.GetValue("PendingFileRenameOperations") == null)
            {
                this.reinicio = false;
                this.richTextBox1.AppendText("Windows No necesita reinicio\n");
                return false;
            }
            this.richTextBox1.AppendText("Windows Necesita reinicio\n");
            return true;
        }

        /// <summary>
        /// Reads the file version of msiexec.exe and unchecks checkWInstaler when it is below the
        /// accepted level; it is checked first so every passing branch can return early.
        /// </summary>
        private void versionInstalador()
        {
            this.checkWInstaler.Checked = true;
            string runtime = RuntimeEnvironment.GetSystemVersion();
            string RtFrmVer = RuntimeEnvironment.GetRuntimeDirectory();

            string winDir = Path.GetFullPath("%WINDIR%");
            FileVersionInfo msiexec = FileVersionInfo.GetVersionInfo(Path.Combine(Environment.SystemDirectory, "msiexec.exe"));
            string version = msiexec.FileVersion;
            string MsiExec = System.Environment.GetEnvironmentVariable("windir");
            this.richTextBox1.AppendText("Vesion del W.Instaler " + version + "\n");

            // Traced: version 5.0 passes here; 4.5 fails here and passes the next test (major 4 >
            // 3, minor 5 > 4); 4.0 and 3.5 fail both and reach the uncheck below.
            if (msiexec.ProductMajorPart > 4)
            {
                this.instalador = true;
                return;
            }
            if (msiexec.ProductMajorPart > 3 && msiexec.ProductMinorPart > 4)
            {
                this.instalador = true;
                return;
            }
            this.checkWInstaler.Checked = false;
            this.instalador = false;

        }

        /// <summary>
        /// Decides checkNet from the last subkey name under the NDP registry key, for example
        /// "v4.0.30319", after turning it into a number. All subkey names are logged first.
        /// </summary>
        private void versionNet()
        {

            this.checkNet.Checked = false;
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");
            string[] subkeyNames;


            subkeyNames = key.GetSubKeyNames();
            richTextBox1.AppendText("NET Framework Instalados:\n");
            for (int i = 0; i < subkeyNames.Length; i++)
            {
                richTextBox1.AppendText(subkeyNames[i].ToString() + "\n");
            }
            int numeral;
            // Only the last name returned is used; the leading character, the "v", is removed on
            // the next line.
            string uversion = subkeyNames[subkeyNames.Length - 1];
            uversion = uversion.Remove(0, 1);
            // With a second dot, the third part is appended to the first two: "4.0.30319" becomes
            // "4.030319", which parses as about 4.03. "3.5" has its only dot at index 1 and is
            // parsed as is.
            if (uversion.LastIndexOf(".") > 1)
            {
                string[] semiArray = uversion.Split('.');
                uversion = semiArray[0] + "." + semiArray[1] + semiArray[2];
            }
            // Invariant culture makes the dot the decimal separator on every locale; the result is
            // compared with 4, so 4.03 checks checkNet and 3.5 does not.
            double  n1 = Convert.ToDouble(uversion, System.Globalization.CultureInfo.InvariantCulture);
            double n2 = Convert.ToDouble("4");

            if (n1 >= n2) this.checkNet.Checked = true;


        }

        /// <summary>
        /// Runs the SQL Server Express setup that matches the checked bitness, passing a
        /// configuration file written from the embedded resource. The installer executable is
        /// looked up in the current directory, and the whole call is a no-op when neither bitness
        /// box is checked.
        /// </summary>
        private void ejecutarInstalaMotor()
        {
            if (checkWin32.Checked)
            {
                if (!System.IO.File.Exists("SQLEXPR_x86_ESN.exe"))
                {
                    MessageBox.Show(" No se ha encontrado el fichero SQLEXPR_x86_ESN.exe en el dierectorio Actual");
                    return;
                }
                // The old file is deleted first because AppendAllText would otherwise add the
                // resource text after the previous contents.
                if (System.IO.File.Exists("ConfiguracionSQL08.ini")) System.IO.File.Delete("ConfiguracionSQL08.ini");
                System.IO.File.AppendAllText("ConfiguracionSQL08.ini", Properties.Resources.ConfiguracionSQL08);
                if (!System.IO.File.Exists("ConfiguracionSQL08.ini"))
                {
                    MessageBox.Show(" No se ha encontrado el fichero ConfiguracionSQL08.ini en el dierectorio Actual");
                    return;
                }          
                    // Setup receives an absolute path built from the executable's folder, quoted so
                    // cmd keeps a path with spaces whole, while the file itself was written to the
                    // current directory; the two must be the same folder.
                    string actpath = Path.GetDirectoryName(Application.ExecutablePath);
                    actpath = actpath + "\\ConfiguracionSQL08.ini";
                    string comando = "SQLEXPR_x86_ESN.exe /qs /ConfigurationFile=\"" + actpath + "\"";
                // Refuses to install over an existing SQL Server, which it detects by the SQL
                // Browser service, after the configuration file has already been written.
                if (instaladoBrowser)
                {
                    MessageBox.Show("SQLServer ya instalado. Hay que desinstalarlo previamente.");
                    return;
                }
                this.ExecuteCommand(comando);
                return;
            }
            if (checkWin64.Checked)
            {
                if (!System.IO.File.Exists("SQLEXPR_x64_ESN.exe"))
                {
                    MessageBox.Show(" No se ha encontrado el fichero SQLEXPR_x64_ESN.exe en el dierectorio Actual");
                    return;
                }
                if (System.IO.File.Exists("ConfiguracionSQL08.ini")) System.IO.File.Delete("ConfiguracionSQL08.ini");
                System.IO.File.AppendAllText("ConfiguracionSQL08.ini", Properties.Resources.ConfiguracionSQL08);
            if (!System.IO.File.Exists("ConfiguracionSQL08.ini"))
            {
                MessageBox.Show(" No se ha encontrado el fichero ConfiguracionSQL08.ini en el dierectorio Actual");
                return;
            }
            string actpath = Path.GetDirectoryName(Application.ExecutablePath);
            actpath = actpath + "\\ConfiguracionSQL08.ini";
            string comando = "SQLEXPR_x64_ESN.exe /qs /ConfigurationFile=\"" + actpath + "\"";
                if (instaladoBrowser) {
                    MessageBox.Show("SQLServer ya instalado. Hay que desinstalarlo previamente.");
                    return;
                }
                this.ExecuteCommand(comando);
                return;
            }
            return;
        }

        /// <summary>
        /// Runs a command through cmd /c, blocks until it ends, then replaces the log with its
        /// standard output. The UI does not respond while setup runs.
        /// </summary>
        private void ExecuteCommand(string _Command)
        {
            Cursor.Current = Cursors.WaitCursor;
            ProcessStartInfo ProcessInfo;
            Process Process;

            // The /c switch makes cmd exit when the command ends, so WaitForExit returns when
            // setup finishes.
            ProcessInfo = new ProcessStartInfo("cmd", "/c " + _Command);
            ProcessInfo.RedirectStandardOutput = true;
            ProcessInfo.UseShellExecute = false;

            Process = new Process();
            Process.StartInfo = ProcessInfo;
            Process.Start();
            Process.WaitForExit();
            string Output = Process.StandardOutput.ReadToEnd();
            richTextBox1.Text = Output;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Starts the engine install only for an administrator and flags primerUso before doing so.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.cerrarBotones();
            if (!checkAdministrador.Checked)
            {
                MessageBox.Show("Ejecutar con permisos de Administrador");
                return;
            }
            primerUso = true;
            ejecutarInstalaMotor();
        }

        private void button3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handler of "Instalar B.D TELVATRO". In order it obtains the sa password, enables the trace
        /// flag, requires administrator rights, ensures the ServidorTelvatro login, then asks FTablas
        /// for a database name and recreates that database from the scripts.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            
            // These first two steps contact the server before the administrator check, so a
            // non-administrator may still get the password dialog.
            if (!comprobarUsuarioGeneral()) return;
            if (!ejecutarPrimerUso()) return;
            if (!checkAdministrador.Checked)
            {
                MessageBox.Show("Ejecutar con permisos de Administrador");
                return;
            }
            creaUsuario();
            // FTablas receives the sa password and hands back the chosen database name in nuevabd.
            FTablas t = new FTablas(this.nuevaPass);
            t.ShowDialog();
            string nueva = t.nuevabd;
            // FTablas offers the databases the instance already has; the name may be one of them.
            bool existe = ((ComboBox)t.Controls["cBases"]).FindStringExact(nueva) >= 0;
            t.Dispose();
            // A name shorter than three characters, including an empty one from a cancelled
            // dialog, stops the handler with nothing changed.
            if (nueva .Length <3) return;
            // The warning appears when the database already exists, whatever folder its files are
            // in, or when <name>.mdf already exists in master's data folder.
            if (existe || File.Exists(pathTablasg + nueva + ".mdf"))
            {
                if (MessageBox.Show("Si continua se borraran todos los datos de TELVATRO de la Base de datos\n" +
                    nueva + " \nContinuar ?", "Advertencia", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes) return;
            }

            this.cerrarBotones();
            // Order matters: drop the old database and files, run the creation script, then the
            // permissions script, and refresh the status.
            borrarTelvatro(nueva);
            creartablasTelvatro(nueva);
            crearPermisosTelvatro();
            procesosObligatorios();
        }

        /// <summary>
        /// Returns true once a working sa password is in nuevaPass. It reuses the cached value,
        /// then tries two built-in candidates, and finally asks the user. A typed password is
        /// accepted only when longer than five characters and is not tested against the server
        /// here.
        /// </summary>
        private bool comprobarUsuarioGeneral()
        {
            if (nuevaPass != "") return true ;
            if (comprobarUsuario("SA_PASSWORD_PLACEHOLDER_1") == 0) return true;
            if (comprobarUsuario("SA_PASSWORD_PLACEHOLDER_2") == 0) return true;
            FPedirPas p = new FPedirPas();
            p.ShowDialog();
            string pass = p.nuevaPass1;
            if (pass.Length > 5)
            {
                nuevaPass = pass;
                p.Dispose();
                p = null;
                return true;
            }
            p.Dispose();
            p = null;
            return false;
        }

        /// <summary>
        /// Tries a password by querying the server; it returns 0 and caches the password when the
        /// query ran (even with zero matching logins) and -1 after clearing the cache when it
        /// failed.
        /// </summary>
        private int comprobarUsuario(string pass)
        {      
            if (existeUserServidor(pass) == -1)
            {
                nuevaPass = "";
                return - 1;
            }
            nuevaPass = pass;
            return 0;            
        }

        /// <summary>
        /// Creates the ServidorTelvatro login with sysadmin rights and turns on the trace flag, by
        /// piping T-SQL into an interactive OSQL session as sa.
        /// </summary>
        private void creaUsuario()
        {
            // Runs when existeUserServidor returns 0 (no such login) or -1 (the query failed).
            if (existeUserServidor(nuevaPass) < 1)
            {
                Process processSQL = Process.Start(new ProcessStartInfo("OSQL.exe", 
                    "-Usa -P" + nuevaPass + " -Slocalhost\\Telvatro")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
                processSQL.StandardInput.WriteLine("CREATE LOGIN [ServidorTelvatro] WITH PASSWORD = 'LOGIN_PASSWORD_PLACEHOLDER' " +
                    ",DEFAULT_LANGUAGE = [Spanish],  CHECK_POLICY = OFF, CHECK_EXPIRATION = OFF");
                processSQL.StandardInput.WriteLine("GO");
                processSQL.StandardInput.WriteLine("GO");
                processSQL.StandardInput.WriteLine("sp_addsrvrolemember 'ServidorTelvatro', 'sysadmin'");
                processSQL.StandardInput.WriteLine("GO");
                processSQL.StandardInput.WriteLine("DBCC TRACEON(1807,-1)");
                processSQL.StandardInput.WriteLine("GO");
                processSQL.StandardInput.WriteLine("EXIT");
                processSQL.Close();
            }
        }
        /// <summary>
        /// Returns the number of logins named ServidorTelvatro, read from master.dbo.syslogins as sa,
        /// or -1 on a SqlException such as a rejected password or an unreachable instance. A count
        /// of 1 means the login exists.
        /// </summary>
        private int existeUserServidor(string pass)
        {
            try
            {
                string conexionSql = new SqlConnectionStringBuilder
                {
                    DataSource = "localhost\\Telvatro",
                    InitialCatalog = "Master",
                    UserID = "sa",
                    Password = pass
                }.ConnectionString;
       
                string sqlstr = "select COUNT(*) as Total from master.dbo.syslogins where " +
                    "loginname = 'ServidorTelvatro'";
                SqlConnection consql = new SqlConnection(conexionSql);
                consql.Open();
                SqlCommand micomando = new SqlCommand(sqlstr, consql);

                int valor = 0;
                SqlDataReader cdato = micomando.ExecuteReader();


                // COUNT(*) yields one row, so the loop stores the count once; valor stays 0 only
                // if no row comes back.
                while (cdato.Read())
                {
                    valor = ((int)cdato[0]);
                }
                cdato.Close();
                consql.Close();
                return valor;
            }
            catch (SqlException e)
            {
                return -1; 
            }

        }

        /// <summary>
        /// Writes the embedded table-creation script to the current directory, puts the database
        /// name in place of its XXXXXX marker and runs it through OSQL as sa. It waits at most 20
        /// seconds and does not check the result.
        /// </summary>
        private void creartablasTelvatro(string nombrebd)
        {

            if (System.IO.File.Exists("telvatroUA10.sql"))
                System.IO.File.Delete("telvatroUA10.sql");
            System.IO.File.AppendAllText("telvatroUA10.sql", Properties.Resources.telvatroUA10);
            if (!System.IO.File.Exists("telvatroUA10.sql"))
            {
                MessageBox.Show(" No se ha encontrado el fichero telvatroUA10.sql en el dierectorio Actual");
                return;
            }
                string actpath = Path.GetDirectoryName(Application.ExecutablePath);
                string text = System.IO.File.ReadAllText("telvatroUA10.sql");
                    // Every occurrence of the marker is replaced; the script is rewritten from the
                    // resource on each call, so a name from an earlier run never remains.
                    text = text.Replace("XXXXXX", nombrebd);
                    System.IO.File.WriteAllText("telvatroUA10.sql", text);
                // WorkingDirectory is the executable's folder, so the relative -i path finds the
                // script only when that is also the current directory where it was written.
                Process.Start(new ProcessStartInfo("OSQL.exe", "-Usa -P" + nuevaPass + " -Slocalhost\\Telvatro -itelvatroUA10.sql")
                {
                    WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath),
                    RedirectStandardOutput = false,
                    RedirectStandardInput = false,
                    RedirectStandardError = false,
                    UseShellExecute = true,
                    CreateNoWindow = true
                }).WaitForExit(20000);
            
        }

        /// <summary>
        /// Same pattern as creartablasTelvatro for the permissions script, with no name substitution
        /// and at most a five-second wait.
        /// </summary>
        private void crearPermisosTelvatro()
        {
            if (System.IO.File.Exists("PrivilegiosServicioSQL.sql"))
                System.IO.File.Delete("PrivilegiosServicioSQL.sql");
            System.IO.File.AppendAllText("PrivilegiosServicioSQL.sql", Properties.Resources.PrivilegiosServicioSQL);
            if (!System.IO.File.Exists("PrivilegiosServicioSQL.sql"))
            {
                MessageBox.Show(" No se ha encontrado el fichero PrivilegiosServicioSQL.sql en el dierectorio Actual");
                return;
            }
                string actpath = Path.GetDirectoryName(Application.ExecutablePath);                
            Process.Start(new ProcessStartInfo("OSQL.exe", "-Usa -P" + nuevaPass + " -Slocalhost\\Telvatro -iPrivilegiosServicioSQL.sql")
                {
                    WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath),
                    RedirectStandardOutput = false,
                    RedirectStandardInput = false,
                    RedirectStandardError = false,
                    UseShellExecute = true,
                    CreateNoWindow = true
                }).WaitForExit(5000);

        }

        /// <summary>
        /// Lists the user databases on the instance as sa and derives pathTablas from the first
        /// one's data file. Zero rows, a failed password lookup or a query error leave pathTablas
        /// empty; each outcome is shown in label1 and the log.
        /// </summary>
        private void bdTelvatroFichero()
        {

            if (!this.comprobarUsuarioGeneral()) return;
            string conexionSql = new SqlConnectionStringBuilder
            {
                DataSource = "localhost\\Telvatro",
                InitialCatalog = "Master",
                UserID = "sa",
                Password = this.nuevaPass
            }.ConnectionString;

            // The condition dbid > 4 skips the system databases, which use ids 1 to 4.
            string sqlstr = "select Name,Filename,cmptlevel,crdate " +
                "from master.dbo.sysdatabases WHERE dbid > 4 ";

            dt.Clear();
            try
            {
                SqlDataAdapter da = new SqlDataAdapter(
                          sqlstr, conexionSql);

                da.Fill(dt);
                da.Dispose();
                if (dt.Rows.Count < 1)
                {
                    this.richTextBox1.AppendText("No se encontro Base Datos Telvatro\n");
                    this.label1.Text = "No se encontro Base Datos Telvatro";
                    this.pathTablas = "";
                    return;
                }
                if (dt.Rows.Count == 1)
                {
                    DataRow drc = dt.Rows[0];
                    this.pathTablas = drc["Filename"].ToString();
                    // Cuts the file name after the last backslash, whatever its name:
                    // "C:\Data\Telvatro.mdf" leaves "C:\Data\".
                    this.pathTablas = this.pathTablas.Substring(0, this.pathTablas.LastIndexOf('\\') + 1);
                    richTextBox1.AppendText("Base Datos en " + drc["Filename"].ToString() + "\n");
                    label1.Text = drc["Filename"].ToString();
                    return;
                }
                // With several databases only the first row sets pathTablas; the others are only
                // listed in the log.
                label1.Text = "Encontradas " + dt.Rows.Count + " Bases de datos";
                DataRow drc1 = dt.Rows[0];
                this.pathTablas = drc1["Filename"].ToString();
                this.pathTablas = this.pathTablas.Substring(0, this.pathTablas.LastIndexOf('\\') + 1);

                foreach (DataRow dr in dt.Rows)
                {
                    richTextBox1.AppendText(dr["Filename"].ToString() + "\n");
                }


            }
            catch (Exception ex)
            {
                this.richTextBox1.AppendText("No se encontro Base Datos Telvatro\n");
                this.label1.Text = "No se encontro Base Datos Telvatro";
            }

        }

        /// <summary>
        /// Finds the folder of master's data file and stores it in pathTablasg, where new database
        /// files are looked for and deleted. It does nothing unless the instance was detected, and
        /// errors go to the log.
        /// </summary>
        private void bdTelvatroFicheroG()
        {
            if (!this.checkInstaladoTELVATRO.Checked) return;
            try
            {
                if (!this.comprobarUsuarioGeneral()) return;
                string conexionSql = new SqlConnectionStringBuilder
                {
                    DataSource = "localhost\\Telvatro",
                    InitialCatalog = "Master",
                    UserID = "sa",
                    Password = this.nuevaPass
                }.ConnectionString;

                string sqlstr = "select Name, Filename from master.dbo.sysdatabases where name = 'master'";

                valores.Clear();
                dt.Clear();
                SqlDataAdapter da = new SqlDataAdapter(
                          sqlstr, conexionSql);

                da.Fill(dt);
                da.Dispose();
                if (dt.Rows.Count < 1)
                {
                    this.pathTablasg = "";
                    return;
                }
                if (dt.Rows.Count == 1)
                {
                    DataRow drc = dt.Rows[0];
                    this.pathTablasg = drc["Filename"].ToString();
                    string nn = drc["Name"].ToString();
                    // Cuts the name plus four characters for ".mdf": "...\DATA\master.mdf" minus
                    // 6 + 4 characters leaves "...\DATA\".
                    this.pathTablasg = this.pathTablasg.Substring(0, this.pathTablasg.Length - nn.Length - 4);
                }
               
            }
            catch (Exception ex)
            {
                this.richTextBox1.AppendText(ex.ToString()+"\n");
            }
           
        }
        /// <summary>
        /// Drops the named database through an OSQL session, waits up to five seconds, then deletes
        /// &lt;name&gt;.mdf and &lt;name&gt;_log.LDF from master's data folder if they are still
        /// there. It does nothing unless the instance was detected.
        /// </summary>
        private void borrarTelvatro(string nombref)
        {
            if (!this.checkInstaladoTELVATRO.Checked) return;
            try
            {
                Process processSQL = Process.Start(new ProcessStartInfo("OSQL.exe",
                "-Usa -P" + nuevaPass + " -Slocalhost\\Telvatro")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
                processSQL.Start();
                // Reads standard output in the background so OSQL cannot block on a full output
                // buffer while the commands are written.
                processSQL.BeginOutputReadLine();

                // Doubling "]" keeps the name inside one bracketed identifier: "a]b" becomes
                // "[a]]b]".
                processSQL.StandardInput.WriteLine("DROP DATABASE [" + nombref.Replace("]", "]]") + "]");
                processSQL.StandardInput.WriteLine("GO");
                processSQL.StandardInput.WriteLine("EXIT");
                processSQL.WaitForExit(5000);
                // The file deletes run even if the drop failed or OSQL is still running after five
                // seconds.
                if (File.Exists(this.pathTablasg + nombref+".mdf"))
                    File.Delete(this.pathTablasg + nombref + ".mdf");
                if (File.Exists(this.pathTablasg + nombref + "_log.LDF"))
                    File.Delete(this.pathTablasg + nombref + "_log.LDF");

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString() + "\n Cierre la aplicacion y vuelva a intentarlo");
            }

        }

      
        /// <summary>
        /// Opens FormRed with the current database folder and the sa password to move the files;
        /// any exception is shown, and a failed password lookup just returns.
        /// </summary>
        private void moverAred()
        {
            try
            {
                if (!this.comprobarUsuarioGeneral()) return;
                FormRed f = new FormRed(this.pathTablas, this.nuevaPass);
                f.ShowDialog();
                f.Dispose();
            } catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
          



        }

        /// <summary>
        /// Handler of "Mover BD": requires administrator rights, ensures the login exists, runs the
        /// move dialog and refreshes all checks.
        /// </summary>
        private void bRed_Click(object sender, EventArgs e)
        {
            if (!checkAdministrador.Checked)
            {
                MessageBox.Show("Ejecutar con permisos de Administrador");
                return;
            }
            creaUsuario(); // por si lo hemos borrado.
            moverAred();
            this.procesosObligatorios();

           
        }

        /// <summary>
        /// Grants full control (F) over the Telvatro* files under pat, recursively through /T, to the
        /// computer account, built as domain\machine$ (for example DOMINIO\EQUIPO$). icacls is
        /// started without waiting, so the grant may finish after the caller continues.
        /// </summary>
        private void darPermisos(string pat)
        {
            String domain = System.Environment.UserDomainName + "\\" + System.Environment.MachineName;

            string folderpath = pat + @"\ateneo*.* /grant " + domain + "$:(F)";

            Process.Start(new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "icacls.exe"))
            {
                WorkingDirectory = pat,
                Arguments = " Telvatro*.* /T /grant " + domain + "$:(F)"
            });

        }

        /// <summary>
        /// Turns on the trace flag through an OSQL session as sa and returns true, or shows the
        /// error and returns false when OSQL cannot be started; the SQL result itself is not
        /// checked.
        /// </summary>
        private bool ejecutarPrimerUso()
        {
            try
            {
                Process processSQL = Process.Start(new ProcessStartInfo("OSQL.exe",
                "-Usa -P" + nuevaPass + " -Slocalhost\\Telvatro")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
                
                processSQL.StandardInput.WriteLine("DBCC TRACEON(1807,-1)");
                processSQL.StandardInput.WriteLine("GO");
                processSQL.StandardInput.WriteLine("EXIT");

                // Reading output to the end waits until OSQL has processed EXIT and closed its
                // output.
                while (!processSQL.StandardOutput.EndOfStream)
                    processSQL.StandardOutput.ReadLine();

                processSQL.Close();
                // Lets the form repaint after the blocking wait before the caller moves on.
                Application.DoEvents();
                return true;
            } catch (Exception ex)
            {

                MessageBox.Show(ex + "\n\nCerrar aplicacion y volver a intentar");
                return false;
            }
        }

        /// <summary>
        /// Startup sequence: writes the embedded manual beside the program if it is missing, checks
        /// rights, then runs the full check as if Estado were pressed.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            if(!System.IO.File.Exists ("InstalarManual.pdf")) System.IO.File.WriteAllBytes("InstalarManual.pdf", Properties.Resources.InstalarManual);
            this.permisoAdministrador();
            // For a non-administrator the Estado button stays disabled, so only this first check
            // runs.
            if (!checkAdministrador.Checked) bEstado.Enabled = false;
            this.button1_Click (null,null);
        }

        /// <summary>
        /// Opens FAltaMotor modally and disposes of it when it closes.
        /// </summary>
        private void bmanual_Click(object sender, EventArgs e)
        {

            FAltaMotor f = new FAltaMotor();
            f.ShowDialog();
            f.Dispose();
        }
    }
}
