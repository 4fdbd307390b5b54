namespace InstaladorTELVATRO
{
    partial class FormRed
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lOrigen = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cBases = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tDestino = new System.Windows.Forms.TextBox();
            this.bElegir = new System.Windows.Forms.Button();
            this.bMover = new System.Windows.Forms.Button();
            this.lMensa = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Carpeta actual de la Base de Datos";
            // 
            // lOrigen
            // 
            this.lOrigen.AutoSize = true;
            this.lOrigen.Location = new System.Drawing.Point(12, 35);
            this.lOrigen.Name = "lOrigen";
            this.lOrigen.Size = new System.Drawing.Size(0, 13);
            this.lOrigen.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Base de Datos";
            // 
            // cBases
            // 
            this.cBases.FormattingEnabled = true;
            this.cBases.Location = new System.Drawing.Point(15, 80);
            this.cBases.Name = "cBases";
            this.cBases.Size = new System.Drawing.Size(250, 21);
            this.cBases.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 112);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Carpeta destino";
            // 
            // tDestino
            // 
            this.tDestino.Location = new System.Drawing.Point(15, 130);
            this.tDestino.Name = "tDestino";
            this.tDestino.Size = new System.Drawing.Size(400, 20);
            this.tDestino.TabIndex = 5;
            // 
            // bElegir
            // 
            this.bElegir.Location = new System.Drawing.Point(421, 128);
            this.bElegir.Name = "bElegir";
            this.bElegir.Size = new System.Drawing.Size(75, 23);
            this.bElegir.TabIndex = 6;
            this.bElegir.Text = "Elegir...";
            this.bElegir.UseVisualStyleBackColor = true;
            this.bElegir.Click += new System.EventHandler(this.bElegir_Click);
            // 
            // bMover
            // 
            this.bMover.Location = new System.Drawing.Point(421, 170);
            this.bMover.Name = "bMover";
            this.bMover.Size = new System.Drawing.Size(75, 23);
            this.bMover.TabIndex = 7;
            this.bMover.Text = "Mover";
            this.bMover.UseVisualStyleBackColor = true;
            this.bMover.Click += new System.EventHandler(this.bMover_Click);
            // 
            // lMensa
            // 
            this.lMensa.AutoSize = true;
            this.lMensa.Location = new System.Drawing.Point(12, 175);
            this.lMensa.Name = "lMensa";
            this.lMensa.Size = new System.Drawing.Size(0, 13);
            this.lMensa.TabIndex = 8;
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Carpeta a la que mover la Base de Datos";
            // 
            // FormRed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 211);
            this.Controls.Add(this.lMensa);
            this.Controls.Add(this.bMover);
            this.Controls.Add(this.bElegir);
            this.Controls.Add(this.tDestino);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cBases);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lOrigen);
            this.Controls.Add(this.label1);
            this.Name = "FormRed";
            this.Text = "Mover BD";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lOrigen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cBases;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tDestino;
        private System.Windows.Forms.Button bElegir;
        private System.Windows.Forms.Button bMover;
        private System.Windows.Forms.Label lMensa;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
