/*
 * Pide el nombre de la base de datos de TELVATRO que se va a crear. Ofrece las bases de datos de
 * usuario que ya tiene la instancia, leidas como sa con la clave recibida; si no se pueden leer no
 * ofrece ninguna y el nombre se escribe a mano. Aceptar deja el nombre en nuevabd y Cancelar, o
 * cerrar la ventana, lo deja vacio.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace InstaladorTELVATRO
{
    public partial class FTablas : Form
    {
        /// <summary>
        /// El nombre elegido al aceptar; "" si se cancela.
        /// </summary>
        public string nuevabd = "";

        public FTablas(string pass)
        {
            InitializeComponent();
            leerBasesDatos(pass);
        }

        /// <summary>
        /// Llena cBases con las bases de datos de usuario (dbid > 4, como bdTelvatroFichero); un
        /// fallo de conexion o de clave deja la lista vacia.
        /// </summary>
        private void leerBasesDatos(string pass)
        {
            string conexionSql = new SqlConnectionStringBuilder
            {
                DataSource = "localhost\\Telvatro",
                InitialCatalog = "Master",
                UserID = "sa",
                Password = pass
            }.ConnectionString;
            try
            {
                SqlConnection consql = new SqlConnection(conexionSql);
                consql.Open();
                SqlCommand micomando = new SqlCommand("select Name from master.dbo.sysdatabases WHERE dbid > 4", consql);
                SqlDataReader cdato = micomando.ExecuteReader();
                while (cdato.Read())
                {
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

        private void bAceptar_Click(object sender, EventArgs e)
        {
            nuevabd = cBases.Text;
            this.Close();
        }

        private void bCancelar_Click(object sender, EventArgs e)
        {
            nuevabd = "";
            this.Close();
        }
    }
}
