namespace operador
{
    partial class FormOperacionRealizada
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
            this.label1 = new System.Windows.Forms.Label();
            this.lbCategorias = new System.Windows.Forms.ListBox();
            this.chkFavorita = new System.Windows.Forms.CheckBox();
            this.btAceptar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(250, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Elija la categoría de la operación realizada:";
            // 
            // lbCategorias
            // 
            this.lbCategorias.Location = new System.Drawing.Point(12, 28);
            this.lbCategorias.Name = "lbCategorias";
            this.lbCategorias.Size = new System.Drawing.Size(360, 199);
            this.lbCategorias.TabIndex = 1;
            this.lbCategorias.SelectedIndexChanged += new System.EventHandler(this.lbCategorias_SelectedIndexChanged);
            this.lbCategorias.DoubleClick += new System.EventHandler(this.btAceptar_Click);
            // 
            // chkFavorita
            // 
            this.chkFavorita.AutoSize = true;
            this.chkFavorita.Enabled = false;
            this.chkFavorita.Location = new System.Drawing.Point(12, 238);
            this.chkFavorita.Name = "chkFavorita";
            this.chkFavorita.Size = new System.Drawing.Size(70, 17);
            this.chkFavorita.TabIndex = 2;
            this.chkFavorita.Text = "Favorita";
            this.chkFavorita.Click += new System.EventHandler(this.chkFavorita_Click);
            // 
            // btAceptar
            // 
            this.btAceptar.Enabled = false;
            this.btAceptar.Location = new System.Drawing.Point(297, 234);
            this.btAceptar.Name = "btAceptar";
            this.btAceptar.Size = new System.Drawing.Size(75, 25);
            this.btAceptar.TabIndex = 3;
            this.btAceptar.Text = "Aceptar";
            this.btAceptar.Click += new System.EventHandler(this.btAceptar_Click);
            // 
            // FormOperacionRealizada
            // 
            this.AcceptButton = this.btAceptar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 290);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbCategorias);
            this.Controls.Add(this.chkFavorita);
            this.Controls.Add(this.btAceptar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormOperacionRealizada";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OPERACIÓN REALIZADA";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOperacionRealizada_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lbCategorias;
        private System.Windows.Forms.CheckBox chkFavorita;
        private System.Windows.Forms.Button btAceptar;
    }
}
