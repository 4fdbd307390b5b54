namespace operador
{
    partial class FomNota1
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
            this.rtbNota = new System.Windows.Forms.RichTextBox();
            this.btGrabar = new System.Windows.Forms.Button();
            this.btCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rtbNota
            // 
            this.rtbNota.Location = new System.Drawing.Point(12, 12);
            this.rtbNota.Name = "rtbNota";
            this.rtbNota.Size = new System.Drawing.Size(460, 260);
            this.rtbNota.TabIndex = 0;
            this.rtbNota.Text = "";
            // 
            // btGrabar
            // 
            this.btGrabar.Location = new System.Drawing.Point(316, 280);
            this.btGrabar.Name = "btGrabar";
            this.btGrabar.Size = new System.Drawing.Size(75, 25);
            this.btGrabar.TabIndex = 1;
            this.btGrabar.Text = "Grabar";
            this.btGrabar.Click += new System.EventHandler(this.btGrabar_Click);
            // 
            // btCancelar
            // 
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.Location = new System.Drawing.Point(397, 280);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(75, 25);
            this.btCancelar.TabIndex = 2;
            this.btCancelar.Text = "Cancelar";
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // FomNota1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new System.Drawing.Size(484, 317);
            this.Controls.Add(this.rtbNota);
            this.Controls.Add(this.btGrabar);
            this.Controls.Add(this.btCancelar);
            this.Name = "FomNota1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nota de la cita";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RichTextBox rtbNota;
        private System.Windows.Forms.Button btGrabar;
        private System.Windows.Forms.Button btCancelar;
    }
}
