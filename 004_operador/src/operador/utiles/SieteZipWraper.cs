using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace operador.utiles
{
    public class SieteZipWraper
    {
        private List<string> listado;
        public bool disponible = false;
        string path7z = null;
        string ficheroZip = null;
        Process p7z=null;

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="ficheroZip">Nombre del fichero zip a procesar</param>
        public SieteZipWraper(string ficheroZip)
        {
            this.ficheroZip = ficheroZip;
            buscarPath7z();
        }
        /// <summary>
        /// Obtiene el path de ejecución de 7z.exe para poder llamarlo
        /// </summary>
        private void buscarPath7z()
        {
            path7z = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\7-Zip", "Path", "C:\\Archivos de programa\\7-Zip");
            path7z += "\\7z.exe";
            if (File.Exists(path7z))
                disponible = true;
        }

        /// <summary>
        /// Ejecución del 7-zip desde línea de comandos
        /// </summary>
        /// <param name="redireccSalida">Indica si la inforamción del 7-zip se va a mostrar en pantalla
        /// o si hay que redirigirla para controlarla</param>
        /// <param name="argumentos">Argumentos necesarios para lo que se quiere ejecutar</param>
        private void ejecutar(bool redireccSalida, string argumentos)
        {
            p7z = new Process();
            p7z.StartInfo.UseShellExecute = false;
            p7z.StartInfo.RedirectStandardOutput = redireccSalida;
            p7z.StartInfo.FileName = path7z;
            p7z.StartInfo.CreateNoWindow = true;
            p7z.StartInfo.Arguments = argumentos;
            p7z.Start();
            if (redireccSalida)
            {
                listado = new List<string>(500);
                string linea;
                while ((linea = p7z.StandardOutput.ReadLine()) != null)
                    listado.Add(linea);
            }
            p7z.WaitForExit();
            p7z.Dispose();
        }
        /// <summary>
        /// Descomprimir fichero Zip
        /// </summary>
        /// <param name="destino">Directorio destino del zip</param>
        public void procesar(string destino)
        {
            string dest = "";
            if (destino != "")
                dest = " -o\"" + destino + "\" ";
            ejecutar(false, "e -y " + dest + "\"" + ficheroZip + "\"");
            File.Delete(destino+"manifiesto");
        }
        /// <summary>
        /// Extrae el fichero manifiesto de un zip
        /// </summary>
        /// <returns>Objeto con la información del fichero manifiesto</returns>
        public ManifiestoZip extraerManifiesto()
        {
            ejecutar(true, "e -y \"" + ficheroZip + "\" manifiesto");
            ManifiestoZip mfZip = new ManifiestoZip();
            if (!listado.Contains("No files to process"))
            {
                using (StreamReader sr = new StreamReader("manifiesto", System.Text.Encoding.Default))
                {
                    string linea;
                    while ((linea = sr.ReadLine()) != null)
                    {
                        string[] opcion = linea.Split('=');
                        opcion[0]=opcion[0].Trim();
                        if (opcion.Length > 1)
                            opcion[1] = opcion[1].Trim();
                        if (opcion[0] == "autorun")
                            mfZip.autoRun = opcion[1];
                        if(opcion[0]=="raiz") {
                            if ((opcion.Length == 1) || 
                                (opcion[1] == @".\"))
                                mfZip.raizZip = "";
                            else
                            {
                                mfZip.raizZip = opcion[1];
                                if (!mfZip.raizZip.EndsWith("\\"))
                                {
                                    mfZip.raizZip += "\\";
                                }
                            }
                        }
                    }
	            }
            }
            File.Delete("manifiesto");
            return mfZip;
        }

    }
}
