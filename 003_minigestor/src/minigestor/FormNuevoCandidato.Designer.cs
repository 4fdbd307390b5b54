namespace minigestor
{
    partial class FormNuevoCandidato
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNuevoCandidato));
            this.panel1 = new System.Windows.Forms.Panel();
            this.edNombre = new System.Windows.Forms.TextBox();
            this.edNif = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btCerrar = new System.Windows.Forms.Button();
            this.btSolicitarTique = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPanel = new System.Windows.Forms.TabControl();
            this.tabPanelColas = new System.Windows.Forms.TabPage();
            this.panelColas = new System.Windows.Forms.FlowLayoutPanel();
            this.tabPanelColasEspeciales = new System.Windows.Forms.TabPage();
            this.panelColasEspeciales = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPanel.SuspendLayout();
            this.tabPanelColas.SuspendLayout();
            this.tabPanelColasEspeciales.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.edNombre);
            this.panel1.Controls.Add(this.edNif);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(620, 74);
            this.panel1.TabIndex = 0;
            // 
            // edNombre
            // 
            this.edNombre.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.edNombre.Location = new System.Drawing.Point(148, 36);
            this.edNombre.MaxLength = 40;
            this.edNombre.Name = "edNombre";
            this.edNombre.Size = new System.Drawing.Size(323, 20);
            this.edNombre.TabIndex = 4;
            this.edNombre.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edNombre_KeyDown);
            // 
            // edNif
            // 
            this.edNif.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.edNif.Location = new System.Drawing.Point(148, 12);
            this.edNif.MaxLength = 16;
            this.edNif.Name = "edNif";
            this.edNif.Size = new System.Drawing.Size(170, 20);
            this.edNif.TabIndex = 3;
            this.edNif.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edNif_KeyDown);
            this.edNif.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edNif_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Apellidos nombre:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Identificación fiscal";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.btCerrar);
            this.panel2.Controls.Add(this.btSolicitarTique);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 424);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(620, 44);
            this.panel2.TabIndex = 1;
            // 
            // btCerrar
            // 
            this.btCerrar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btCerrar.Location = new System.Drawing.Point(328, 6);
            this.btCerrar.Name = "btCerrar";
            this.btCerrar.Size = new System.Drawing.Size(112, 29);
            this.btCerrar.TabIndex = 1;
            this.btCerrar.Text = "Cerrar";
            this.btCerrar.UseVisualStyleBackColor = true;
            this.btCerrar.Click += new System.EventHandler(this.btCerrar_Click);
            // 
            // btSolicitarTique
            // 
            this.btSolicitarTique.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btSolicitarTique.Location = new System.Drawing.Point(170, 6);
            this.btSolicitarTique.Name = "btSolicitarTique";
            this.btSolicitarTique.Size = new System.Drawing.Size(126, 29);
            this.btSolicitarTique.TabIndex = 0;
            this.btSolicitarTique.Text = "Solicitar tique";
            this.btSolicitarTique.UseVisualStyleBackColor = true;
            this.btSolicitarTique.Click += new System.EventHandler(this.btSolicitarTique_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tabPanel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 74);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(620, 350);
            this.panel3.TabIndex = 2;
            // 
            // tabPanel
            // 
            this.tabPanel.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabPanel.Controls.Add(this.tabPanelColas);
            this.tabPanel.Controls.Add(this.tabPanelColasEspeciales);
            this.tabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPanel.Location = new System.Drawing.Point(0, 0);
            this.tabPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tabPanel.Name = "tabPanel";
            this.tabPanel.Padding = new System.Drawing.Point(0, 0);
            this.tabPanel.SelectedIndex = 0;
            this.tabPanel.Size = new System.Drawing.Size(620, 350);
            this.tabPanel.TabIndex = 0;
            this.tabPanel.SelectedIndexChanged += new System.EventHandler(this.tabPanel_SelectedIndexChanged);
            // 
            // tabPanelColas
            // 
            this.tabPanelColas.BackColor = System.Drawing.Color.White;
            this.tabPanelColas.Controls.Add(this.panelColas);
            this.tabPanelColas.Location = new System.Drawing.Point(4, 4);
            this.tabPanelColas.Margin = new System.Windows.Forms.Padding(0);
            this.tabPanelColas.Name = "tabPanelColas";
            this.tabPanelColas.Size = new System.Drawing.Size(612, 324);
            this.tabPanelColas.TabIndex = 0;
            this.tabPanelColas.Text = "Colas normales";
            // 
            // panelColas
            // 
            this.panelColas.AutoScroll = true;
            this.panelColas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelColas.Location = new System.Drawing.Point(0, 0);
            this.panelColas.Name = "panelColas";
            this.panelColas.Size = new System.Drawing.Size(612, 324);
            this.panelColas.TabIndex = 0;
            // 
            // tabPanelColasEspeciales
            // 
            this.tabPanelColasEspeciales.AutoScroll = true;
            this.tabPanelColasEspeciales.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(250)))), ((int)(((byte)(230)))));
            this.tabPanelColasEspeciales.Controls.Add(this.panelColasEspeciales);
            this.tabPanelColasEspeciales.Location = new System.Drawing.Point(4, 4);
            this.tabPanelColasEspeciales.Margin = new System.Windows.Forms.Padding(0);
            this.tabPanelColasEspeciales.Name = "tabPanelColasEspeciales";
            this.tabPanelColasEspeciales.Size = new System.Drawing.Size(612, 324);
            this.tabPanelColasEspeciales.TabIndex = 1;
            this.tabPanelColasEspeciales.Text = "Colas especiales";
            // 
            // panelColasEspeciales
            // 
            this.panelColasEspeciales.AutoScroll = true;
            this.panelColasEspeciales.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelColasEspeciales.Location = new System.Drawing.Point(0, 0);
            this.panelColasEspeciales.Name = "panelColasEspeciales";
            this.panelColasEspeciales.Size = new System.Drawing.Size(612, 324);
            this.panelColasEspeciales.TabIndex = 0;
            // 
            // FormNuevoCandidato
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 468);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormNuevoCandidato";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nueva cita";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabPanel.ResumeLayout(false);
            this.tabPanelColas.ResumeLayout(false);
            this.tabPanelColasEspeciales.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TabControl tabPanel;
        private System.Windows.Forms.TabPage tabPanelColas;
        private System.Windows.Forms.TabPage tabPanelColasEspeciales;
        private System.Windows.Forms.TextBox edNombre;
        private System.Windows.Forms.TextBox edNif;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btCerrar;
        private System.Windows.Forms.Button btSolicitarTique;
        private System.Windows.Forms.FlowLayoutPanel panelColas;
        private System.Windows.Forms.FlowLayoutPanel panelColasEspeciales;
    }
}
