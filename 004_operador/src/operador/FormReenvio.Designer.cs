namespace operador
{
	partial class FormReenvio
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lbDatos = new System.Windows.Forms.Label();
			this.cboxColas = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancelar = new System.Windows.Forms.Button();
			this.btOperador = new System.Windows.Forms.Button();
			this.lbMesa = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbDatos
			// 
			this.lbDatos.Location = new System.Drawing.Point(15, 9);
			this.lbDatos.Name = "lbDatos";
			this.lbDatos.Size = new System.Drawing.Size(379, 23);
			this.lbDatos.TabIndex = 0;
			this.lbDatos.Text = "lbDatos";
			// 
			// cboxColas
			// 
			this.cboxColas.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cboxColas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboxColas.FormattingEnabled = true;
			this.cboxColas.Location = new System.Drawing.Point(121, 49);
			this.cboxColas.Name = "cboxColas";
			this.cboxColas.Size = new System.Drawing.Size(251, 21);
			this.cboxColas.TabIndex = 1;
			this.cboxColas.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboxColas_DrawItem);
			this.cboxColas.SelectedIndexChanged += new System.EventHandler(this.cboxColas_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(86, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Seleccione cola:";
			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(30, 164);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(179, 27);
			this.btOk.TabIndex = 3;
			this.btOk.Text = "Reenviar";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btCancelar
			// 
			this.btCancelar.Location = new System.Drawing.Point(229, 165);
			this.btCancelar.Name = "btCancelar";
			this.btCancelar.Size = new System.Drawing.Size(179, 26);
			this.btCancelar.TabIndex = 4;
			this.btCancelar.Text = "Cancelar";
			this.btCancelar.UseVisualStyleBackColor = true;
			this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
			// 
			// btOperador
			// 
			this.btOperador.AutoEllipsis = true;
			this.btOperador.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btOperador.Enabled = false;
			this.btOperador.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btOperador.Location = new System.Drawing.Point(30, 116);
			this.btOperador.Name = "btOperador";
			this.btOperador.Size = new System.Drawing.Size(179, 30);
			this.btOperador.TabIndex = 5;
			this.btOperador.Text = "Selección de operador";
			this.btOperador.UseVisualStyleBackColor = true;
			this.btOperador.Click += new System.EventHandler(this.btOperador_Click);
			// 
			// lbMesa
			// 
			this.lbMesa.Location = new System.Drawing.Point(233, 123);
			this.lbMesa.Name = "lbMesa";
			this.lbMesa.Size = new System.Drawing.Size(214, 23);
			this.lbMesa.TabIndex = 6;
			// 
			// FormReenvio
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(228, 212, 180);
			this.ClientSize = new System.Drawing.Size(462, 206);
			this.Controls.Add(this.lbMesa);
			this.Controls.Add(this.btOperador);
			this.Controls.Add(this.btCancelar);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cboxColas);
			this.Controls.Add(this.lbDatos);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormReenvio";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reenvio a otra cola";
			this.Shown += new System.EventHandler(this.FormReenvio_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lbDatos;
		private System.Windows.Forms.ComboBox cboxColas;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Button btCancelar;
		private System.Windows.Forms.Button btOperador;
		private System.Windows.Forms.Label lbMesa;
	}
}
