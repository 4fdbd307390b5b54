/*
 * Edits the appointment note in a rich text box: the constructor loads the RTF file if present,
 * and Grabar creates the folder, saves and closes, while a failed save is logged and shown and
 * leaves the form open.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace operador
{
    /// <summary>
    /// Nota de la cita actual; se guarda en Notas\Nota.rtf, el fichero que se envía al finalizar
    /// </summary>
    public partial class FomNota1 : Form
    {
        /// <summary>
        /// Built from the executable's folder, so the note lives beside the program whatever the
        /// working directory is.
        /// </summary>
        private string fichero = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Path.Combine("Notas", "Nota.rtf"));

        public FomNota1()
        {
            InitializeComponent();
            if (File.Exists(fichero))
            {
                rtbNota.LoadFile(fichero, RichTextBoxStreamType.RichText);
            }
        }

        private void btCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btGrabar_Click(object sender, EventArgs e)
        {
            try
            {
                // CreateDirectory does nothing when Notas already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(fichero));
                rtbNota.SaveFile(fichero, RichTextBoxStreamType.RichText);
                Close();
            }
            catch (Exception ex)
            {
                telvatro.utiles.LogExcepcion.guardar("Error grabando la nota", ex);
                MessageBox.Show("No se pudo grabar la nota: " + ex.Message);
            }
        }
    }
}
