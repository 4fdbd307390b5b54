using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using minigestor.datos;
using gestor.utiles;
using telvatro.utiles;

namespace minigestor
{
    public partial class FormNuevoCandidato : Form
    {
        private TablaColas colas;
        private TablaCandidatos candidatos;
        private Comunicaciones comm;

        private Configuracion conf = null;

        private Font fuenteBotonesCola = new Font("Tahoma", 15, FontStyle.Regular);

        // campos de guardado "de paso"
        private string nif, nombre, letraCola, descripcionCola;

        private DateTime hora = Fecha.fechaVacia;

        private MiniGestor gestor;

        /// <summary>
        /// Constructor del interfaz de generación de nuevo tique
        /// </summary>
        public FormNuevoCandidato(MiniGestor minigestor)
        {
            conf = Configuracion.instanciaUnica;
            colas = TablaColas.getTablaColas();
            candidatos = TablaCandidatos.getTablaCandidatos();
            this.gestor = minigestor;
            comm = this.gestor.comunicaciones;

            InitializeComponent();
            BackColor = Global.colorApp;

            crearColas();
        }

        /// <summary>
        /// lee las colas de la tabla y escribe los botones de selección
        /// de cola
        /// </summary>
        private void crearColas()
        {
            SortedDictionary<string, RegistroCola> dicNormales = new SortedDictionary<string,RegistroCola>();
            SortedDictionary<string, RegistroCola> dicEspeciales= new SortedDictionary<string,RegistroCola>();
            try
            {
                // filtrado de activas
                foreach (RegistroCola c in colas)
                {
                    if (c.activa)
                    {
                        if (!c.colaespecial)
                        {
                            dicNormales.Add(c.cola, c);
                        }
                        else
                        {
                            dicEspeciales.Add(c.cola, c);
                        }
                    }
                }

                RadioButton rb;
                // creamos los botones
                foreach (RegistroCola c in dicNormales.Values)
                {
                    rb = nuevoBotonCola(c);
                    if (c.cerrada)
                    {
                        rb.Enabled = false;
                    }
                }
                // la primera atiende la tecla arriba
                if (dicNormales.Count > 0)
                {
                    ((MiRadioButton)panelColas.Controls[0]).interesado = true;
                }
                // no hay colas especiales, se desactiva esa pestaña
                if (dicEspeciales.Count == 0)
                {
                    tabPanel.TabPages.RemoveAt(1);
                }
                else
                {
                    foreach (RegistroCola c in dicEspeciales.Values)
                    {
                        rb = nuevoBotonColaEspecial(c);
                        if (c.cerrada)
                        {
                            rb.Enabled = false;
                        }
                    }
                    // la primera atiende la tecla arriba
                    ((MiRadioButton)panelColasEspeciales.Controls[0]).interesado = true;
                }
                rbInvisible = new RadioButton();
                panelColas.Controls.Add(rbInvisible);
                rbInvisible.Visible = false;
                rbInvisible2 = new RadioButton();
                panelColasEspeciales.Controls.Add(rbInvisible2);
                rbInvisible2.Visible = false;
            }
            catch (Exception ex)
            {
                LogExcepcion.guardar("Error al formar botones de seleccion de cola", ex);
            }
        }

        private RadioButton rbInvisible;
        private RadioButton rbInvisible2;

        /// <summary>
        /// crea un RadioButton y lo añade al flowpage colas
        /// </summary>
        private RadioButton nuevoBotonCola(RegistroCola rc)
        {
            try
            {
                // agregamos el RadioButton propietario
                MiRadioButton rb = new MiRadioButton();
                rb.Size = new Size(panelColas.Width / 2 - 8,24);
                rb.setText(rc.cola, rc.descripcion);
                rb.Font = fuenteBotonesCola;
                rb.Margin = new Padding(8, 0, 0, 0);
                rb.UseCompatibleTextRendering = true;
                rb.KeyDown += new KeyEventHandler(cola_KeyDown);
                rb.KeyUp += new KeyEventHandler(cola_KeyUp);
                rb.CheckedChanged += new EventHandler(cola_CheckedChanged);
                panelColas.Controls.Add(rb);
                return rb;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message+"\n"+ex.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// crea un RadioButton y lo añade al flowpage colas especiales
        /// </summary>
        private RadioButton nuevoBotonColaEspecial(RegistroCola rc)
        {
            try
            {
                // agregamos el RadioButton propietario
                MiRadioButton rb = new MiRadioButton();
                rb.setText(rc.cola, rc.descripcion);
                rb.Size = new Size(panelColas.Width - 16, 24);
                rb.Font = fuenteBotonesCola;
                rb.Margin = new Padding(8, 1, 1, 1);
                rb.UseCompatibleTextRendering = true;
                rb.CheckedChanged += new EventHandler(cola_CheckedChanged);
                panelColasEspeciales.Controls.Add(rb);
                return rb;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
            return null;
        }

        #region manejador de eventos sobre RadioButton cola

        private void cola_CheckedChanged(object sender, EventArgs e)
        {
            // el boton que se desmarca no deja su cola seleccionada
            if (((MiRadioButton)sender).Checked)
            {
                guardarColaSeleccionada(sender as MiRadioButton);
            }
        }

        private void guardarColaSeleccionada(MiRadioButton botonCola)
        {
            letraCola = botonCola.cola;
            descripcionCola = botonCola.descripcion;
        }

        private void cola_KeyUp(object sender, KeyEventArgs e)
        {
            // buscar por la letra                
            buscaColaTeclaPulsada(e);
        }

        private void cola_KeyDown(object sender, KeyEventArgs e)
        {
            // la primera cola atiende la tecla arriba: las letras las busca cola_KeyUp
            if (e.KeyCode == Keys.Up && ((MiRadioButton)sender).interesado)
            {
                // saltar al cuadro de nombre
                edNombre.Focus();
                e.Handled = true;
            }
        }
        #endregion

        internal void cambiarEstadoCola(string codCola, bool cerrada)
        {
            Panel p;
            // cola normal
            if (codCola.Length == 1)
                p = panelColas;
            else
                p = panelColasEspeciales;

            foreach (Control c in p.Controls)
            {
                MiRadioButton rb = c as MiRadioButton;
                if (rb != null && rb.cola==codCola)
                {
                    rb.Enabled = !cerrada;
                    return;
                }
            }
        }

        #region auxiliares

        private void buscaColaTeclaPulsada(KeyEventArgs e)
        {
            char buscar = (char)e.KeyValue;
            if (!char.IsLetter(buscar))
                return;

            buscar = char.ToUpper(buscar);

            buscaColaTeclaPulsada(buscar);
        }

        private void buscaColaTeclaPulsada(char c)
        {
            try
            {
                foreach (Control ctl in panelColas.Controls)
                {
                    MiRadioButton rb = ctl as MiRadioButton;
                    string code = rb.Text;
                    if (code.Length > 0)
                    {// usar primer caracter
                        if (c == code[0] && rb.Enabled)
                        {// la letra encontrada coincide con la buscada
                            rb.Focus();
                            rb.Checked = true;
                            guardarColaSeleccionada(rb);
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Borra los campos del formulario, inicializa para una nueva entrada
        /// </summary>
        public void borraCampos()
        {
            edNif.Clear();
            edNombre.Clear();
            hora = Fecha.fechaVacia;
            quitarSeleccion();
            edNif.Focus();
        }

        /// <summary>
        /// Rellena el formulario con los datos de un cliente habitual
        /// </summary>
        public void clonarTiquet(string nif, string nombre)
        {
            edNif.Text = nif;
            edNombre.Text = nombre;
        }

        #region funciones de control del formulario

        private void quitarSeleccion()
        {
            letraCola = null;
            rbInvisible.Focus();
            rbInvisible.Checked = true;
            rbInvisible2.Focus();
            rbInvisible2.Checked = true;
        }

        /// <summary>
        /// manda el tique a la BD
        /// </summary>
        private void mandarPeticion()
        {
            if (!validarDatos() || !confirmarEnvio())
                return;

            // fecha para clase Fecha de minigestor, compatibilidad Java
            string horaC = Fecha.javaTimeStamp(DateTime.Now);

            comm.enviar(COD_ENVIADO.ENVIO_NUEVO_CANDIDATO, 
                gestor.numeroGestor,
                nif,
                nombre,
                horaC,
                letraCola,
                "S");

            borraCampos();
            Hide();
        }

        private bool confirmarEnvio()
        {
            string msg = "Confirme emisión de tique para la cola: \n" + descripcionCola;
            DialogResult dr = MessageBox.Show(msg, 
                "NUEVO TIQUE",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            return dr == DialogResult.Yes;
        }

        /// <summary>
        /// el NIF pasado por parametro los correcciones automaticas que vemos necesarias
        /// </summary>
        private string formatoNif(string nif)
        { 
            // del nif de verdad no dice nada la ley, pero 2 caracteres nos parecen pocos
            // y seguramente signifiquen error en la lectura de la tarjeta, esto evita el
            // error a la generación del tique y ahorra tiempo al usuario y al operador
            if (nif.Length < 2)
                return "XXX";
            else
            {
                if (nif.StartsWith("XXX"))
                    return nif;

                if (nif.StartsWith("#"))
                    return nif;
                // completamos los nif con menos de 9 caracteres
                if (nif.Length < 9)
                {
                    nif = new string('0', 9 - nif.Length) + nif;
                }
                return nif;
            }
        }

        private void tabPanel_SelectedIndexChanged(object sender, EventArgs e)
        {
            quitarSeleccion();
        }

        /// <summary>
        /// rutina de validación de formulario, recupera los campos
        /// rellenados en los controles a variables
        /// </summary>
        private bool validarDatos()
        {
            nif = edNif.Text.ToUpper();

            if (!conf.permitirNoiden && edNif.Text.Trim().StartsWith("#"))
            {
                MessageBox.Show("Error en Identificación fiscal");
                edNif.Focus();
                return false;
            }

            if (nif.StartsWith("#") && nif.Length < 9) 
            {
                MessageBox.Show("Error Identificación fiscal, minimo 9 caracteres");
                return false;
            }

            if (edNif.Text.Trim().Length > 16)
            {
                MessageBox.Show("Error en Identificación fiscal");
                edNif.Focus();
                return false;
            }

            if (letraCola == null)
            {
                MessageBox.Show("Debe seleccionar una cola");
                return false;
            }

            RegistroCola t = colas.buscar(letraCola);
            
            if (t.nifObligatorio || nif.Length>0)
            {
                // validación de NIF fiscal
                Cursor = Cursors.WaitCursor;
                bool nifOk = Global.nifValido(nif);
                if (!nifOk)
                {
                    MessageBox.Show("Error Identificación fiscal");
                    edNif.Focus();
                    Cursor = Cursors.Default;
                    return false;
                }
                Cursor = Cursors.Default;
            }

            // recogemos campo nombre para asignación a tique y mandarlo a BD
            nombre = edNombre.Text.Trim();
            if (nombre.Length < 1)
            {
                nombre = " ";
            }

            if (nombre.Length > 39)
            {
                nombre = nombre.Substring(0, 39);
            }
            return true;
        }

        /// <summary>
        /// control ENTER y DOWN en cuadro de texto nif -> pasar a nombre
        /// </summary>
        private void edNif_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Down))
            {
                edNombre.Focus();
                e.Handled = true;
            }
        }

        private void edNombre_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Down))
            {
                tabPanel.SelectedTab.Controls[0].Controls[0].Focus();
                e.Handled = true;
            }else
            // control UP en cuadro de texto nombre -> pasar a nif
            if (e.KeyCode == Keys.Up)
            {
                edNif.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// mientras se escribe el nif, se busca en la tabla de candidatos
        /// si ya existe, para generar los datos automaticamente
        /// </summary>
        private void edNif_KeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (c=='#')
                return;

            if (char.IsLetter(c) && edNif.Text.Length > 2)
            {
                string nifAComprobar = edNif.Text + char.ToString(c).ToUpper();
                edNombre.Text = TablaCandidatos.getTablaCandidatos().buscarNombrePorNif(nifAComprobar);
            }
        }
        private void btSolicitarTique_Click(object sender, EventArgs e)
        {
            mandarPeticion();
        }

        private void btCerrar_Click(object sender, EventArgs e)
        {
            Hide();
        }

        #endregion

    }

    public class MiRadioButton : RadioButton
    {
        public string cola;
        public string descripcion;

        public bool interesado = false;

        public MiRadioButton()
        {
            this.UseCompatibleTextRendering = true;
        }

        public void setText(string co, string desc)
        {
            Text = co + "-" + desc;
            cola = co;
            descripcion = desc;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData==Keys.Up && interesado)
                return true;

            return base.IsInputKey(keyData);
        }
    }
}
