/*
 * Mueve la base de datos de TELVATRO a otra carpeta, por ejemplo de red. Muestra la carpeta actual
 * (pathTablas de Form1) y ofrece las bases de datos de usuario que tienen alli su fichero. Mover
 * separa la base de datos (SQL Server tiene abiertos sus ficheros mientras esta adjunta), mueve
 * <nombre>.mdf y <nombre>_log.LDF a la carpeta elegida y abre FAdjuntar, donde se elige el .mdf
 * movido para adjuntarlo desde su nuevo sitio. Si no se puede separar, no se mueve nada.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace InstaladorTELVATRO
{
    public partial class FormRed : Form
    {
        /// <summary>
        /// Carpeta actual de los ficheros, terminada en su separador.
        /// </summary>
        private string pathTablas = "";
        private string nuevaPass = "";

        public FormRed(string pathTablas, string pass)
        {
            InitializeComponent();
            this.pathTablas = pathTablas;
            this.nuevaPass = pass;
            lOrigen.Text = pathTablas;
            leerBasesDatos();
        }

        private string conexionSql()
        {
            return new SqlConnectionStringBuilder
            {
                DataSource = "localhost\\Telvatro",
                InitialCatalog = "Master",
                UserID = "sa",
                Password = this.nuevaPass
            }.ConnectionString;
        }

        /// <summary>
        /// Llena cBases con las bases de datos de usuario cuyo fichero esta en pathTablas; si no se
        /// puede leer la instancia la lista queda vacia.
        /// </summary>
        private void leerBasesDatos()
        {
            try
            {
                SqlConnection consql = new SqlConnection(conexionSql());
                consql.Open();
                SqlCommand micomando = new SqlCommand("select Name, Filename from master.dbo.sysdatabases WHERE dbid > 4", consql);
                SqlDataReader cdato = micomando.ExecuteReader();
                while (cdato.Read())
                {
                    if (cdato[1].ToString().StartsWith(pathTablas, StringComparison.OrdinalIgnoreCase))
                        cBases.Items.Add(cdato[0].ToString());
                }
                cdato.Close();
                consql.Close();
            }
            catch (Exception)
            {
                cBases.Items.Clear();
            }
        }

        private void bElegir_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                tDestino.Text = folderBrowserDialog1.SelectedPath;
        }

        /// <summary>
        /// Separa la base de datos con sp_detach_db y mueve sus dos ficheros; despues abre FAdjuntar
        /// para adjuntar el .mdf movido. Un error deja su mensaje en lMensa y no abre FAdjuntar.
        /// </summary>
        private void bMover_Click(object sender, EventArgs e)
        {
            string nombre = cBases.Text;
            string destino = tDestino.Text;
            if (nombre.Length < 1 || destino.Length < 1) return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                lMensa.Text = "Separando " + nombre;
                Application.DoEvents();
                SqlConnection consql = new SqlConnection(conexionSql());
                consql.Open();
                SqlCommand micomando = new SqlCommand("sp_detach_db", consql);
                micomando.CommandType = CommandType.StoredProcedure;
                micomando.Parameters.AddWithValue("@dbname", nombre);
                micomando.ExecuteNonQuery();
                consql.Close();
                lMensa.Text = "Moviendo ficheros";
                Application.DoEvents();
                File.Move(pathTablas + nombre + ".mdf", Path.Combine(destino, nombre + ".mdf"));
                File.Move(pathTablas + nombre + "_log.LDF", Path.Combine(destino, nombre + "_log.LDF"));
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                lMensa.Text = ex.Message;
                return;
            }
            lMensa.Text = "Ficheros movidos a " + destino;
            FAdjuntar f = new FAdjuntar(this.nuevaPass);
            f.ShowDialog();
            f.Dispose();
        }
    }
}
