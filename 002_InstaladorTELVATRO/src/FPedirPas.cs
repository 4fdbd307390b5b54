/*
 * Pide la clave de sa cuando comprobarUsuarioGeneral no ha podido entrar con las que prueba. La
 * clave se escribe en una caja que la oculta; Aceptar la deja en nuevaPass1 y Cancelar, o cerrar
 * la ventana, la deja vacia.
 */
using System;
using System.Windows.Forms;

namespace InstaladorTELVATRO
{
    public partial class FPedirPas : Form
    {
        /// <summary>
        /// La clave escrita al aceptar; "" si se cancela.
        /// </summary>
        public string nuevaPass1 = "";

        public FPedirPas()
        {
            InitializeComponent();
        }

        private void bAceptar_Click(object sender, EventArgs e)
        {
            nuevaPass1 = tPass.Text;
            this.Close();
        }

        private void bCancelar_Click(object sender, EventArgs e)
        {
            nuevaPass1 = "";
            this.Close();
        }
    }
}
