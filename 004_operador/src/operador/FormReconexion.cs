/*
 * Window shown while the server connection is retried. When shown, it loops: it updates the status
 * text, waits about three seconds while pumping messages, and calls comm.abrir, stopping once
 * comm.abierto is true or the user cancels, and then it closes itself. In UDP mode the status
 * shows the server search; otherwise attempts alternate between the primary and secondary address.
 * The public cancelado flag tells the caller whether the user gave up.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using telvatro.utiles;

namespace operador
{
    public class FormReconexion : Form
    {
        private Comunicaciones comm;
        private Configuracion conf;
        private Button btCancelar;
        private Label lbEspere;
        private Label lbIntentando;
        private string rotulo = "Intentando la conexión con ";
        public bool cancelado = false;
        /// <summary>
        /// Dot counter that cycles through 1, 2 and 3.
        /// </summary>
        private int puntos = 0;
        private System.ComponentModel.IContainer components = null;

        public FormReconexion(Comunicaciones comm)
        {
            this.comm = comm;
            conf = Configuracion.instanciaUnica();
            InitializeComponent();
        }

        private void ponerPuntos()
        {
            lbIntentando.Text = "Buscando el servidor TELVATRO activo";
            ponerPuntosInt();
        }
        private void ponerPuntos(bool alternar)
        {
            if (conf.usandoUDP)
            {
                lbIntentando.Text = rotulo + conf.nombreServidor;
            }
            else
            {
                // alternar true shows the primary address and false the secondary, matching the
                // argument passed to abrir for the same attempt.
                lbIntentando.Text = rotulo + (alternar? conf.ipServidor: conf.ipServidorSec);
            }
            ponerPuntosInt();
        }
        private void ponerPuntosInt()
        {
            puntos++;
            string e = "espere";
            for (int i = 0; i < puntos; i++)
            {
                e += ".";
            }
            // Calls show "espere.", "espere..", "espere...", then reset to zero, so the next call
            // shows one dot again.
            if (puntos == 3)
            {
                puntos = 0;
            }
            lbEspere.Text = e;
        }

        private void conectar()
        {
            int i;
            if (Configuracion.instanciaUnica().usandoUDP)
                while (!comm.abierto)
                {
                    if (cancelado)
                    {
                        break;
                    }
                    ponerPuntos();
                    Refresh();
                    // Thirty 100 ms sleeps give about three seconds between attempts; DoEvents
                    // keeps the window painting and lets Cancel clicks reach btCancelar_Click
                    // during the wait.
                    for (i = 0; i < 30; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                    comm.abrir(false);
                }
            else
            {
                bool sw = true;
                while (!comm.abierto)
                {
                    if (cancelado)
                    {
                        break;
                    }
                    ponerPuntos(sw);
                    Refresh();
                    for (i = 0; i < 30; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                    comm.abrir(sw);
                    // The flag flips after every attempt, so the first attempt uses true and the
                    // next uses false.
                    sw = ! sw;
                }
            }
            // The form closes whether or not the connection opened; callers can tell the two apart
            // through cancelado or comm.abierto.
            Close();
        }

        private void FormReconexion_Shown(object sender, EventArgs e)
        {
            conectar();
        }

        private void btCancelar_Click(object sender, EventArgs e)
        {
            // The flag is only checked at the top of the loop, so the current wait and one more
            // abrir call still run after the click.
            cancelado = true;
        }

        #region Código generado por el Diseñador de Windows Forms

		/// <summary>
		/// Limpiar los recursos que se estén utilizando.
		/// </summary>
		/// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReconexion));
            this.btCancelar = new System.Windows.Forms.Button();
            this.lbEspere = new System.Windows.Forms.Label();
            this.lbIntentando = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btCancelar
            // 
            this.btCancelar.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btCancelar.Location = new System.Drawing.Point(180, 152);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(211, 78);
            this.btCancelar.TabIndex = 0;
            this.btCancelar.Text = "CANCELAR";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // lbEspere
            // 
            this.lbEspere.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbEspere.Location = new System.Drawing.Point(244, 92);
            this.lbEspere.Name = "lbEspere";
            this.lbEspere.Size = new System.Drawing.Size(103, 26);
            this.lbEspere.TabIndex = 1;
            this.lbEspere.Text = "espere";
            this.lbEspere.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbIntentando
            // 
            this.lbIntentando.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbIntentando.Location = new System.Drawing.Point(50, 38);
            this.lbIntentando.Name = "lbIntentando";
            this.lbIntentando.Size = new System.Drawing.Size(470, 22);
            this.lbIntentando.TabIndex = 2;
            this.lbIntentando.Text = "Intentando la conexión con";
            this.lbIntentando.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormReconexion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(212)))), ((int)(((byte)(180)))));
            this.ClientSize = new System.Drawing.Size(571, 290);
            this.Controls.Add(this.lbIntentando);
            this.Controls.Add(this.lbEspere);
            this.Controls.Add(this.btCancelar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormReconexion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Shown += new System.EventHandler(this.FormReconexion_Shown);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
