namespace operador
{
    partial class FormMensaje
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
            this.txtMensaje = new System.Windows.Forms.TextBox();
            this.rbAdministrador = new System.Windows.Forms.RadioButton();
            this.rbGestor = new System.Windows.Forms.RadioButton();
            this.btEnviar = new System.Windows.Forms.Button();
            this.btCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtMensaje
            // 
            this.txtMensaje.Location = new System.Drawing.Point(12, 12);
            this.txtMensaje.Multiline = true;
            this.txtMensaje.Name = "txtMensaje";
            this.txtMensaje.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMensaje.Size = new System.Drawing.Size(360, 110);
            this.txtMensaje.TabIndex = 0;
            // 
            // rbAdministrador
            // 
            this.rbAdministrador.AutoSize = true;
            this.rbAdministrador.Checked = true;
            this.rbAdministrador.Location = new System.Drawing.Point(12, 132);
            this.rbAdministrador.Name = "rbAdministrador";
            this.rbAdministrador.Size = new System.Drawing.Size(120, 17);
            this.rbAdministrador.TabIndex = 1;
            this.rbAdministrador.TabStop = true;
            this.rbAdministrador.Text = "Al administrador";
            // 
            // rbGestor
            // 
            this.rbGestor.AutoSize = true;
            this.rbGestor.Location = new System.Drawing.Point(150, 132);
            this.rbGestor.Name = "rbGestor";
            this.rbGestor.Size = new System.Drawing.Size(80, 17);
            this.rbGestor.TabIndex = 2;
            this.rbGestor.Text = "Al gestor";
            // 
            // btEnviar
            // 
            this.btEnviar.Location = new System.Drawing.Point(216, 160);
            this.btEnviar.Name = "btEnviar";
            this.btEnviar.Size = new System.Drawing.Size(75, 25);
            this.btEnviar.TabIndex = 3;
            this.btEnviar.Text = "Enviar";
            this.btEnviar.Click += new System.EventHandler(this.btEnviar_Click);
            // 
            // btCancelar
            // 
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.Location = new System.Drawing.Point(297, 160);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(75, 25);
            this.btCancelar.TabIndex = 4;
            this.btCancelar.Text = "Cancelar";
            // 
            // FormMensaje
            // 
            this.AcceptButton = this.btEnviar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new System.Drawing.Size(384, 197);
            this.Controls.Add(this.txtMensaje);
            this.Controls.Add(this.rbAdministrador);
            this.Controls.Add(this.rbGestor);
            this.Controls.Add(this.btEnviar);
            this.Controls.Add(this.btCancelar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMensaje";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Enviar mensaje";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtMensaje;
        private System.Windows.Forms.RadioButton rbAdministrador;
        private System.Windows.Forms.RadioButton rbGestor;
        private System.Windows.Forms.Button btEnviar;
        private System.Windows.Forms.Button btCancelar;
    }
}
