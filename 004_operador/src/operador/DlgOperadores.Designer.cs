namespace operador
{
    partial class DlgOperadores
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
            this.lvOperadores = new System.Windows.Forms.ListView();
            this.colMesa = new System.Windows.Forms.ColumnHeader();
            this.colNombre = new System.Windows.Forms.ColumnHeader();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvOperadores
            // 
            this.lvOperadores.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colMesa,
            this.colNombre});
            this.lvOperadores.FullRowSelect = true;
            this.lvOperadores.HideSelection = false;
            this.lvOperadores.Location = new System.Drawing.Point(12, 12);
            this.lvOperadores.MultiSelect = false;
            this.lvOperadores.Name = "lvOperadores";
            this.lvOperadores.Size = new System.Drawing.Size(320, 180);
            this.lvOperadores.TabIndex = 0;
            this.lvOperadores.View = System.Windows.Forms.View.Details;
            this.lvOperadores.DoubleClick += new System.EventHandler(this.btOk_Click);
            // 
            // colMesa
            // 
            this.colMesa.Text = "Mesa";
            this.colMesa.Width = 60;
            // 
            // colNombre
            // 
            this.colNombre.Text = "Operador";
            this.colNombre.Width = 240;
            // 
            // btOk
            // 
            this.btOk.Location = new System.Drawing.Point(176, 200);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 25);
            this.btOk.TabIndex = 1;
            this.btOk.Text = "Aceptar";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancelar
            // 
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.Location = new System.Drawing.Point(257, 200);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(75, 25);
            this.btCancelar.TabIndex = 2;
            this.btCancelar.Text = "Cancelar";
            // 
            // DlgOperadores
            // 
            this.AcceptButton = this.btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new System.Drawing.Size(344, 235);
            this.Controls.Add(this.lvOperadores);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.btCancelar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgOperadores";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mesas de la cola";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvOperadores;
        private System.Windows.Forms.ColumnHeader colMesa;
        private System.Windows.Forms.ColumnHeader colNombre;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancelar;
    }
}
