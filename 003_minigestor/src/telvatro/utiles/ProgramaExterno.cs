/*
 * Starts helper programs: `ejecuta` waits for the process to exit and logs failures instead of
 * throwing. `run` picks the script host or a direct launch from the file extension.
 * `ejecucionSilenciosa` starts a hidden process without waiting, and any start error reaches the
 * caller.
 */
using System;
using System.Diagnostics;


namespace telvatro.utiles
{
    class ProgramaExterno
    {
        public static void ejecuta(string programa, string parametros)
        {
            try
            {
                Process p;
                p = Process.Start(programa, parametros);
                p.WaitForExit();
                p.Dispose();
            }
            catch(Exception e){
                LogExcepcion.guardar("Error en ProcesoExterno.ejecuta:", e);
            }
        }

        public static void run(string programa, params string[] pars)
        {
            // Each argument is wrapped in double quotes with a leading space, for example pars
            // "a","b c" give ` "a" "b c"`. Quotes already inside an argument are not escaped.
            string parametros = "";
            foreach (string par in pars)
            {
                parametros += " \"" + par + "\"";
            }
            string ext = programa.ToLower();
            if (ext.EndsWith(".vbs") || ext.EndsWith("js"))
            {
                // Scripts run under CSCRIPT with //nologo, which suppresses the host banner. Names
                // matching neither branch are not run at all.
                ejecuta("CSCRIPT.EXE", "//nologo "+programa + parametros);
            }
            else if (ext.EndsWith(".exe"))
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
