/*
 * Entry point: creates the main form with the command-line arguments and exits if its re-entry
 * check fails. Otherwise it either runs the loader path or runs the main form's message loop.
 */
using System;
using System.Windows.Forms;

namespace operador
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal para la aplicación.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it comes before the main
            // form is constructed.
            Application.SetCompatibleTextRenderingDefault(false);

                Principal frm = new Principal(args);

                if (! frm.comprobarReentrada())
                    return;

                if (frm.requiereCargador())
                    frm.ejecutarCargador();
                else
                    Application.Run(frm);
        }
    }
}
