/*
 * Dialog for forwarding a ticket to another queue: it lists the queues from
 * colas.toArray(colaActual), preselects segundaCola when given, and reports the choice in
 * colaSeleccionada and an optional desk in mesa. When a comma list of allowed queues is supplied,
 * other queues are marked inactive, drawn grey and cannot stay selected. The operator button sends
 * a request for the chosen queue's operators. mostrarOperadores takes an operator list string and
 * lets the user pick a desk.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace operador
{
	public partial class FormReenvio : Form
	{
		/// <summary>
		/// The last active index that was selected, restored when a grey entry is picked; it starts
		/// at 0.
		/// </summary>
		private int anteriorItemSeleccionado = 0;
		public string colaSeleccionada;
		public string mesa = "";

		public FormReenvio(ColeccionColas colas, string ticket, string colaActual, string segundaCola, string colasValidas)
		{
			InitializeComponent();
			
			ColaReenvio[] arrColas = colas.toArray(colaActual);
			// Null, empty or "SIN INFORMACION" means no restriction, so every entry keeps activo
			// true and is drawn normally.
			if (colasValidas != null && colasValidas != "SIN INFORMACION" && colasValidas != "")
			{
				cboxColas.DrawMode = DrawMode.OwnerDrawFixed;
				arreglarListaDecolas(arrColas, colasValidas);
			}
			else
			{
				cboxColas.DrawMode = DrawMode.Normal;
			}

			cboxColas.Items.AddRange(arrColas);
			cboxColas.SelectedIndex = 0;

			if (segundaCola != null)
			{
				lbDatos.Text = "Tique a reenviar: " + ticket + "   ** Tiene otra cita concertada en la cola: " + segundaCola + " **";
				// If several entries match, the last one wins; with no match the selection stays
				// at 0.
				for (int iCola = 0; iCola < arrColas.Length; iCola ++)
				{
					if (arrColas[iCola].cola == segundaCola)
					{
						cboxColas.SelectedIndex = iCola;
					}
				}
				this.Focus();
			}
			else
			{
				lbDatos.Text = "Tique a reenviar: " + ticket;
			}
		}

		/// <summary>
		/// Pone en gris las colas que no se pueden atender con permisos
		/// </summary>
		/// <param name="arrColas">Arreglo de colas de operador</param>
		/// <param name="colasValidas">Cadena con las colas validas separadas por coma</param>
		private void arreglarListaDecolas(ColaReenvio[] arrColas, string colasValidas)
		{
			string[] colasPermitidas = colasValidas.Split(',');

			// Starts at 1, so the first entry is never greyed; matching is exact and
			// case-sensitive, and the split codes are not trimmed.
			for (int i = 1; i < arrColas.Length; i++)
			{
				ColaReenvio cola = arrColas[i];
				if (Array.IndexOf(colasPermitidas, cola.cola) == -1)
				{
					cola.activo = false;
				}
			}
		}

		private void btOk_Click(object sender, EventArgs e)
		{
			// Choosing entry 0 still closes the dialog with OK and sets colaSeleccionada from that
			// entry.
			if (cboxColas.SelectedIndex == 0)
			{
				// selecionado <Cancelar reenvío>.
				mesa = "";
				MessageBox.Show("Va a cancelar el reenvio para esta cita");
			}
			colaSeleccionada = ((ColaReenvio)cboxColas.SelectedItem).cola;
			DialogResult = DialogResult.OK;
		}

		private void btCancelar_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void cboxColas_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			if (e.Index < 0)
				return;

			ColaReenvio cola = cboxColas.Items[e.Index] as ColaReenvio;
			if (cola != null)
			{
				if (cola.activo)
				{
					e.Graphics.DrawString(cola.ToString(), cboxColas.Font, Brushes.Black, new Point(e.Bounds.X, e.Bounds.Y));
				}
				else
				{
					e.Graphics.DrawString(cola.ToString(), cboxColas.Font, Brushes.LightGray, new Point(e.Bounds.X, e.Bounds.Y));
				}
			}
		}

		private void cboxColas_SelectedIndexChanged(object sender, EventArgs e)
		{
			ColaReenvio cola = cboxColas.SelectedItem as ColaReenvio;

			// Any change of queue drops a desk that was picked earlier.
			mesa = "";
			lbMesa.Text = "";

			if (cola != null)
			{
				if (cola.activo)
				{
					anteriorItemSeleccionado = cboxColas.SelectedIndex;
					btOperador.Enabled = cola.cola != "";
				}
				else
				{
					// Setting SelectedIndex raises this handler again, now on an active entry;
					// with 2 selected, clicking grey entry 5 goes back to 2.
					cboxColas.SelectedIndex = anteriorItemSeleccionado;
				}
			}
		}

		private void FormReenvio_Shown(object sender, EventArgs e)
		{
			// Así se muestra ya desplegado.
			cboxColas.DroppedDown = true;
		}

		private void btOperador_Click(object sender, EventArgs e)
		{
			if (cboxColas.SelectedIndex == 0)
			{
				MessageBox.Show("No se ha selecionado cola");
			}
			else
			{
				colaSeleccionada = ((ColaReenvio)cboxColas.SelectedItem).cola;
				Principal.yo.comm.solicitarOperadores(colaSeleccionada);
			}
		}

		public void mostrarOperadores(string listaOPe) 
		{
			mesa = "";
			DlgOperadores dlg = new DlgOperadores();

			dlg.cargar(listaOPe);

			dlg.ShowDialog(this);
			// Read before Dispose; an empty mesa means no desk was chosen.
			mesa = dlg.mesa;
			dlg.Dispose();
			if (mesa != "")
			{
				lbMesa.Text = "Envío a Mesa " + mesa;
			}
			else
			{
				lbMesa.Text = "";
			}
		}
	}

	public class ColaReenvio : IComparable<ColaReenvio>
	{
		public string cola = "";
		public string descripcion = "";
		public bool activo = true;

		public ColaReenvio(string c, string d)
		{
			cola = c;
			descripcion = d;
		}

		public ColaReenvio()
		{
		}

		public override string ToString()
		{
			if (cola == "") return "";

			return cola + " - " + descripcion;
		}

		public int CompareTo(ColaReenvio otra)
		{
			// Single-character codes get a leading space, so "5" compares as " 5" against "12" and
			// sorts first.
			string sCola = cola.Length == 1 ? " " + cola : cola;
			string sOtra = otra.cola.Length == 1 ? " " + otra.cola : otra.cola;
			return sCola.CompareTo(sOtra);
		}
	}
}
