namespace minigestor
{
    partial class FormCandidatos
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

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.panelBotones = new System.Windows.Forms.Panel();
            this.btVincular = new System.Windows.Forms.Button();
            this.btNuevoTique = new System.Windows.Forms.Button();
            this.gridCandidatos = new System.Windows.Forms.DataGridView();
            this.panelBotones.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCandidatos)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBotones
            // 
            this.panelBotones.BackColor = System.Drawing.Color.Transparent;
            this.panelBotones.Controls.Add(this.btVincular);
            this.panelBotones.Controls.Add(this.btNuevoTique);
            this.panelBotones.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBotones.Location = new System.Drawing.Point(0, 0);
            this.panelBotones.Name = "panelBotones";
            this.panelBotones.Size = new System.Drawing.Size(760, 44);
            this.panelBotones.TabIndex = 0;
            // 
            // btVincular
            // 
            this.btVincular.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btVincular.Location = new System.Drawing.Point(150, 8);
            this.btVincular.Name = "btVincular";
            this.btVincular.Size = new System.Drawing.Size(126, 29);
            this.btVincular.TabIndex = 1;
            this.btVincular.Text = "Vincular citas";
            this.btVincular.UseVisualStyleBackColor = true;
            this.btVincular.Click += new System.EventHandler(this.btVincular_Click);
            // 
            // btNuevoTique
            // 
            this.btNuevoTique.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btNuevoTique.Location = new System.Drawing.Point(12, 8);
            this.btNuevoTique.Name = "btNuevoTique";
            this.btNuevoTique.Size = new System.Drawing.Size(126, 29);
            this.btNuevoTique.TabIndex = 0;
            this.btNuevoTique.Text = "Nuevo tique";
            this.btNuevoTique.UseVisualStyleBackColor = true;
            this.btNuevoTique.Click += new System.EventHandler(this.btNuevoTique_Click);
            // 
            // gridCandidatos
            // 
            this.gridCandidatos.AllowUserToAddRows = false;
            this.gridCandidatos.AllowUserToDeleteRows = false;
            this.gridCandidatos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCandidatos.Location = new System.Drawing.Point(0, 44);
            this.gridCandidatos.Name = "gridCandidatos";
            this.gridCandidatos.ReadOnly = true;
            this.gridCandidatos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridCandidatos.Size = new System.Drawing.Size(760, 416);
            this.gridCandidatos.TabIndex = 1;
            this.gridCandidatos.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCandidatos_CellDoubleClick);
            // 
            // FormCandidatos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 460);
            this.Controls.Add(this.gridCandidatos);
            this.Controls.Add(this.panelBotones);
            this.Name = "FormCandidatos";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Candidatos";
            this.panelBotones.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCandidatos)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelBotones;
        private System.Windows.Forms.Button btNuevoTique;
        private System.Windows.Forms.Button btVincular;
        private System.Windows.Forms.DataGridView gridCandidatos;
    }
}
