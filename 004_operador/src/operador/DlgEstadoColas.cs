using System;
using System.Windows.Forms;

namespace operador
{
    /// <summary>
    /// Presentes en espera en las colas de este operador: una línea por cola, separadas por '#'
    /// </summary>
    public partial class DlgEstadoColas : Form
    {
        public DlgEstadoColas()
        {
            InitializeComponent();
        }

        public void cargar(string msg)
        {
            lbColas.Items.Clear();
            lbColas.Items.AddRange(msg.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
