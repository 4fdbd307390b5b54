/*
 * Fills a two-column list from cargar's string and returns the chosen desk: Aceptar, Enter and a
 * double click all run btOk_Click, which copies the selected row's first column into mesa.
 */
using System;
using System.Windows.Forms;

namespace operador
{
    /// <summary>
    /// Mesas que atienden la cola elegida para el reenvío: entradas "mesa|nombre" separadas por '#'
    /// </summary>
    public partial class DlgOperadores : Form
    {
        public string mesa = "";

        public DlgOperadores()
        {
            InitializeComponent();
        }

        public void cargar(string lista)
        {
            lvOperadores.Items.Clear();
            foreach (string entrada in lista.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] campos = entrada.Split('|');
                ListViewItem item = new ListViewItem(campos[0]);
                // An entry without '|' still gets a row with an empty name, e.g. "7" shows desk 7.
                item.SubItems.Add(campos.Length > 1 ? campos[1] : "");
                lvOperadores.Items.Add(item);
            }
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // With no row selected, mesa becomes empty but the dialog still closes with OK.
            mesa = lvOperadores.SelectedItems.Count > 0 ? lvOperadores.SelectedItems[0].Text : "";
            DialogResult = DialogResult.OK;
        }
    }
}
