/*
 * Warns that the current appointment has run long and counts down two minutes. If the countdown
 * runs out, Principal is told with true; the Aceptar button or closing the window tells it false.
 * Shown sets the deadline and starts the one-second timer, and each tick redraws the clock and
 * checks the deadline.
 */
using System;
using System.Windows.Forms;

namespace operador
{
    public partial class FormAvisoCitaLarga : Form
    {
        int segundosMaximo = 120;
        private Principal principal;
        private DateTime final;

        public FormAvisoCitaLarga(Principal _principal)
        {
            principal = _principal;
            InitializeComponent();
        }

        private void FormAvisoCitaLarga_Shown(object sender, EventArgs e)
        {
            // The int cast truncates the minutes, so 47.9 elapsed minutes show as 47.
            TimeSpan diff = DateTime.Now - principal.clienteActual.horaInicio;
            label1.Text = string.Format("Han trascurrido {0} minutos desde que comenzó la cita actual.\n" +
                            "Si esto es normal pulse aceptar", (int) diff.TotalMinutes);
            final = DateTime.Now.AddSeconds(segundosMaximo);
            ponerReloj();
            timer1.Start();
        }

        private void ponerReloj()
        {
            DateTime n= DateTime.Now;
            TimeSpan d = final - n;
            lbReloj.Text = string.Format("{0:00}:{1:00}", d.Minutes, d.Seconds);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            ponerReloj();
            if (DateTime.Now > final)
            {
                cerrar(true);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            cerrar(false);
        }

        protected void cerrar(bool conMensaje)
        {
            // The timer must stop first. Close raises FormClosing as a user close, and a disabled
            // timer stops that handler from notifying Principal a second time.
            timer1.Stop();
            principal.fichaAvisoCitaLargaCerrada(conMensaje);
            this.Close();
        }

        private void FormAvisoCitaLarga_FormClosing(object sender, FormClosingEventArgs e)
        {
            if( e.CloseReason == CloseReason.UserClosing && timer1.Enabled)
            {
                principal.fichaAvisoCitaLargaCerrada(false);
            }
        }
    }
}
