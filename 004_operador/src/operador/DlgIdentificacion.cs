/*
 * Modal dialog that asks for a tax identification and a name. Accept checks the identification and
 * trims the name, stores both in the public fields nif and nombre, and then sets DialogResult to
 * OK, which closes the dialog. Callers should read those fields only after an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace operador
{
	public class DlgIdentificacion : Form
	{
		private Label label1;
		private Label label2;
		private TextBox edNif;
		private TextBox edNombre;
		private Button btAceptar;
		private Button btCancelar;
		private System.ComponentModel.IContainer components = null;

		public string nif = "";
		public string nombre = "";
		private ToolTip tooltip = new ToolTip();

		public DlgIdentificacion()
		{
			InitializeComponent();
			tooltip.BackColor = Color.Yellow;
            tooltip.SetToolTip(edNif, "Si es un documento distinto de Identificaión fiscal.\nPrimer  dígito  '#' \nObligatorio 9 caracteres</b>");
		}

		private void DlgIdentificacion_FormClosing(object sender, FormClosingEventArgs e)
		{
		}


		private void button1_Click(object sender, EventArgs e)
		{
			// The length is measured on the trimmed text, so surrounding spaces never count toward
			// the 16-character limit.
			if (!(edNif.Text.Trim().Length <= 16))
			{
                MessageBox.Show("Error en Identificaión fiscal");
                edNif.Focus();
                return;
			}
            // When the configuration does not allow unidentified documents, any value that starts
            // with '#' is rejected before validation.
            if (!Configuracion.instanciaUnica().permitirNoiden)
            {
                if (edNif.Text.Trim().StartsWith("#"))
                {
                    MessageBox.Show("Error en Identificaión fiscal");
                    edNif.Focus();
                    return;
                }
            }
			
			// The wait cursor is restored on both the failure path and the success path.
			Cursor = Cursors.WaitCursor;
			if (! telvatro.utiles.ValidaNif.checkNif(edNif.Text.Trim()))
			{
				MessageBox.Show("Error en Identificaión fiscal");
                edNif.Focus();
				Cursor = Cursors.Default;
				return;
			}
			Cursor = Cursors.Default;
			nombre = edNombre.Text.Trim();
			// An empty name becomes a single space, so nombre is never empty after accept.
			if (nombre.Length == 0)
			{
				nombre = " ";
			}
			// A name of 40 characters is cut to its first 39, while a 39-character name is kept
			// whole.
			if (nombre.Length > 39)
			{
				nombre = nombre.Substring(0, 39);
			}
			nif = edNif.Text.Trim();
			// Setting DialogResult on a modal form closes it.
			DialogResult = DialogResult.OK;
		}

		private void button2_Click(object sender, EventArgs e)
		{
			// Cancel leaves nif and nombre unchanged, which is empty strings on first use.
			DialogResult = DialogResult.Cancel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgIdentificacion));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.edNif = new System.Windows.Forms.TextBox();
            this.edNombre = new System.Windows.Forms.TextBox();
            this.btAceptar = new System.Windows.Forms.Button();
            this.btCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Identificación fiscal";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Apellidos Nombre:";
            // 
            // edNif
            // 
            this.edNif.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.edNif.Location = new System.Drawing.Point(122, 23);
            this.edNif.MaxLength = 16;
            this.edNif.Name = "edNif";
            this.edNif.Size = new System.Drawing.Size(175, 20);
            this.edNif.TabIndex = 2;
            // 
            // edNombre
            // 
            this.edNombre.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.edNombre.Location = new System.Drawing.Point(122, 57);
            this.edNombre.MaxLength = 40;
            this.edNombre.Name = "edNombre";
            this.edNombre.Size = new System.Drawing.Size(251, 20);
            this.edNombre.TabIndex = 3;
            // 
            // btAceptar
            // 
            this.btAceptar.Location = new System.Drawing.Point(49, 98);
            this.btAceptar.Name = "btAceptar";
            this.btAceptar.Size = new System.Drawing.Size(119, 36);
            this.btAceptar.TabIndex = 4;
            this.btAceptar.Text = "ACEPTAR";
            this.btAceptar.UseVisualStyleBackColor = true;
            this.btAceptar.Click += new System.EventHandler(this.button1_Click);
            // 
            // btCancelar
            // 
            this.btCancelar.Location = new System.Drawing.Point(218, 98);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(119, 36);
            this.btCancelar.TabIndex = 5;
            this.btCancelar.Text = "CANCELAR";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new System.EventHandler(this.button2_Click);
            // 
            // DlgIdentificacion
            // 
            this.AcceptButton = this.btAceptar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 146);
            this.ControlBox = false;
            this.Controls.Add(this.btCancelar);
            this.Controls.Add(this.btAceptar);
            this.Controls.Add(this.edNombre);
            this.Controls.Add(this.edNif);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgIdentificacion";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IDENTIFICACIÓN REQUERIDA";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
