/*
 * Starts external processes without the shell. ejecuta waits for exit and logs any failure. run
 * hands scripts to CSCRIPT and runs executables directly. ejecucionSilenciosa starts a windowless
 * process without waiting.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace telvatro.utiles
{
    class ProgramaExterno
    {
        public static void ejecuta(string programa, string parametros)
        {
            try
            {
                Process p = Process.Start(new ProcessStartInfo(programa, parametros) { UseShellExecute = false });
                p.WaitForExit();
                p.Dispose();
            }
            catch (Exception e)
            {
                LogExcepcion.guardar("Error en ProcesoExterno.ejecuta:", e);
            }
        }

        public static void run(string programa, params string [] pars )
        {
            string parametros = "";
            foreach(string s in pars)
            {
                // Each argument gets a leading space and double quotes, so ("a", "b c") becomes '
                // "a" "b c"'.
                parametros += " \"" + s + "\"";
            }

            string pLow = programa.ToLower();
            // Programs with any other ending start nothing.
            if(pLow.EndsWith(".vbs") || pLow.EndsWith("js"))
            {
                ejecuta("CSCRIPT.EXE", "//nologo \"" + programa + "\"" + parametros);
            }
            else if (pLow.EndsWith(".exe"))
            {
                ejecuta(programa, parametros);
            }
        }
        public static void ejecucionSilenciosa(string programa, string args)
        {
            Process p = new Process();
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.FileName = programa;
            p.StartInfo.Arguments = args;
            p.Start();
            p.Dispose();
        }

        
    }
}
