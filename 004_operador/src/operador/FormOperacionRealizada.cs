/*
 * Forces a choice of statistical category from Principal.yo.catEstadisticas: Aceptar and Favorita
 * stay disabled until an item is selected, and FormClosing cancels user closes while seleccionado
 * is null. Toggling Favorita updates the table, passes its favourite list to
 * Principal.yo.enviarFavoritasEstadisticas and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace operador
{
    /// <summary>
    /// Categoría estadística de la cita terminada (colas con código estadístico "0").
    /// Las favoritas van primero; solo se cierra con una elegida.
    /// </summary>
    public partial class FormOperacionRealizada : Form
    {
        public RegistroCatEstadistica seleccionado = null;
        private TablaCategoriasEstadisticas categorias = Principal.yo.catEstadisticas;

        public FormOperacionRealizada()
        {
            InitializeComponent();
            cargarLista();
        }

        private void cargarLista()
        {
            // Two passes keep the table's order inside each group: with A, B*, C, D* (starred
            // favourite) the list reads B, D, A, C.
            List<RegistroCatEstadistica> lista = new List<RegistroCatEstadistica>();
            foreach (RegistroCatEstadistica r in categorias)
                if (r.favorita) lista.Add(r);
            foreach (RegistroCatEstadistica r in categorias)
                if (!r.favorita) lista.Add(r);
            lbCategorias.Items.Clear();
            lbCategorias.Items.AddRange(lista.ToArray());
        }

        private void lbCategorias_SelectedIndexChanged(object sender, EventArgs e)
        {
            RegistroCatEstadistica r = lbCategorias.SelectedItem as RegistroCatEstadistica;
            btAceptar.Enabled = r != null;
            chkFavorita.Enabled = r != null;
            if (r != null) chkFavorita.Checked = r.favorita;
        }

        private void chkFavorita_Click(object sender, EventArgs e)
        {
            RegistroCatEstadistica r = lbCategorias.SelectedItem as RegistroCatEstadistica;
            if (r == null) return;
            categorias.marcarFavorito(r.codigo, chkFavorita.Checked);
            Principal.yo.enviarFavoritasEstadisticas(categorias.listaFavoritas());
            cargarLista();
            // Reselection finds r only if the table still yields that object, or an equal one,
            // after marcarFavorito; setting it raises SelectedIndexChanged, which re-enables the
            // controls.
            lbCategorias.SelectedItem = r;
        }

        private void btAceptar_Click(object sender, EventArgs e)
        {
            seleccionado = lbCategorias.SelectedItem as RegistroCatEstadistica;
            if (seleccionado != null) DialogResult = DialogResult.OK;
        }

        private void FormOperacionRealizada_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user closes are blocked, and only until a category is chosen; other close
            // reasons pass.
            if (seleccionado == null && e.CloseReason == CloseReason.UserClosing) e.Cancel = true;
        }
    }
}
