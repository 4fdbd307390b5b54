namespace operador
{
    partial class DlgEstadoColas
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
            this.lbColas = new System.Windows.Forms.ListBox();
            this.btCerrar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbColas
            // 
            this.lbColas.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbColas.Location = new System.Drawing.Point(12, 12);
            this.lbColas.Name = "lbColas";
            this.lbColas.Size = new System.Drawing.Size(320, 180);
            this.lbColas.TabIndex = 0;
            // 
            // btCerrar
            // 
            this.btCerrar.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btCerrar.Location = new System.Drawing.Point(257, 200);
            this.btCerrar.Name = "btCerrar";
            this.btCerrar.Size = new System.Drawing.Size(75, 25);
            this.btCerrar.TabIndex = 1;
            this.btCerrar.Text = "Cerrar";
            // 
            // DlgEstadoColas
            // 
            this.AcceptButton = this.btCerrar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCerrar;
            this.ClientSize = new System.Drawing.Size(344, 235);
            this.Controls.Add(this.lbColas);
            this.Controls.Add(this.btCerrar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgEstadoColas";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PRESENTES EN ESPERA";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox lbColas;
        private System.Windows.Forms.Button btCerrar;
    }
}
