using System.Windows.Forms;

namespace operador
{
    /// <summary>
    /// Traer una ventana al frente con llamadas de WinForms (bajo Mono no hay user32)
    /// </summary>
    class Win32Apis
    {
        public static void bringToFront(Form f)
        {
            bool arriba = f.TopMost;
            f.TopMost = true;
            f.BringToFront();
            f.Activate();
            f.TopMost = arriba;
        }
    }
}
