using System;
using System.Data;
using System.Windows.Forms;
using minigestor.datos;
using gestor.utiles;

namespace minigestor
{
    /// <summary>
    /// Ventana principal del minigestor: la tabla de candidatos, el nuevo tique y la vinculación de citas
    /// </summary>
    public partial class FormCandidatos : Form
    {
        private MiniGestor gestor;
        private TablaCandidatos candidatos;

        // formulario de nuevo tique: uno solo, creado al primer uso
        private FormNuevoCandidato formNuevoCandidato = null;

        public FormCandidatos(MiniGestor gestor)
        {
            this.gestor = gestor;
            candidatos = TablaCandidatos.getTablaCandidatos();

            InitializeComponent();
            BackColor = Global.colorApp;
        }

        /// <summary>
        /// Mientras se cargan los candidatos la ventana no admite entradas
        /// </summary>
        public void congelarUI(bool congelar)
        {
            Enabled = !congelar;
            Cursor = congelar ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// Fin de la carga: la rejilla muestra la tabla y la ventana vuelve a admitir entradas
        /// </summary>
        public void terminadaCargaCandidatos()
        {
            gridCandidatos.DataSource = candidatos.tabla;
            congelarUI(false);
        }

        public void cerrar()
        {
            Close();
        }

        /// <summary>
        /// Muestra el formulario de nuevo tique; sus botones de cola salen de TablaColas,
        /// así que no se crea hasta que han llegado las colas
        /// </summary>
        private FormNuevoCandidato abrirNuevoCandidato()
        {
            if (!gestor.colas.completa)
            {
                return null;
            }
            if (formNuevoCandidato == null || formNuevoCandidato.IsDisposed)
            {
                formNuevoCandidato = new FormNuevoCandidato(gestor);
                // se oculta y se cierra con esta ventana
                formNuevoCandidato.Owner = this;
            }
            formNuevoCandidato.Show();
            formNuevoCandidato.Activate();
            return formNuevoCandidato;
        }

        private RegistroCandidatos registroDeFila(DataGridViewRow fila)
        {
            return (RegistroCandidatos)((DataRowView)fila.DataBoundItem).Row;
        }

        private void btNuevoTique_Click(object sender, EventArgs e)
        {
            abrirNuevoCandidato();
        }

        private void gridCandidatos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            RegistroCandidatos reg = registroDeFila(gridCandidatos.Rows[e.RowIndex]);
            FormNuevoCandidato form = abrirNuevoCandidato();
            if (form != null)
            {
                form.clonarTiquet(reg.nif, reg.nombre);
            }
        }

        private void btVincular_Click(object sender, EventArgs e)
        {
            vincularSeleccionados();
        }

        /// <summary>
        /// Vincula las citas seleccionadas a la presente entre ellas y manda los cambios al servidor
        /// </summary>
        private void vincularSeleccionados()
        {
            TablaCandidatosVinculados vinculados = new TablaCandidatosVinculados(gridCandidatos);
            foreach (DataGridViewRow fila in gridCandidatos.SelectedRows)
            {
                RegistroCandidatos reg = registroDeFila(fila);
                if (!vinculados.colaAceptable(reg.cola))
                {
                    MessageBox.Show("Solo se pueden vincular citas de la misma cola");
                    return;
                }
                vinculados.add(reg);
            }
            RegistroCandidatos origen = vinculados.hayPresentes();
            if (origen == null)
            {
                MessageBox.Show("Ninguna de las citas seleccionadas está presente");
                return;
            }
            vinculados.corregirDatosVinculados(origen.numeroTicket, origen);
            vinculados.enviarCambiosAlServidor();
        }
    }
}
