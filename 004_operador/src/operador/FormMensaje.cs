using System;
using System.Windows.Forms;

namespace operador
{
    /// <summary>
    /// Mensaje escrito por el operador para el administrador o para el gestor.
    /// Los saltos de línea viajan como '#'
    /// </summary>
    public partial class FormMensaje : Form
    {
        public COD_ENVIADO destino = COD_ENVIADO.MENSAJE_AL_ADMINISTRADOR;
        public string mensaje = "";

        public FormMensaje()
        {
            InitializeComponent();
        }

        private void btEnviar_Click(object sender, EventArgs e)
        {
            if (txtMensaje.Text.Trim() == "")
            {
                MessageBox.Show("Escriba el mensaje");
                return;
            }
            destino = rbGestor.Checked ? COD_ENVIADO.MENSAJE_AL_GESTOR : COD_ENVIADO.MENSAJE_AL_ADMINISTRADOR;
            mensaje = txtMensaje.Text.Replace("\r\n", "#").Replace("\n", "#");
            DialogResult = DialogResult.OK;
        }
    }
}
