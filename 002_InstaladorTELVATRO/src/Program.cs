using System;
using System.Windows.Forms;

namespace InstaladorTELVATRO
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal de la aplicacion: abre Form1, que hace las comprobaciones al mostrarse.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
