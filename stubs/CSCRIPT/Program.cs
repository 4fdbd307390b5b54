/*
 * STAND-IN: sustituye a Windows Script Host (CSCRIPT.EXE), que no se puede tener aqui. Ejecuta solo
 * las sentencias que escriben los guiones de Cargador (ejecutor.vbs de lanzaCliente y Reiniciar.vbs
 * de reiniciaCliente): WScript.sleep, CreateObject del FileSystemObject y del Shell, los
 * "if fso.FileExists(...) then ... end if", fso.DeleteFile, fso.MoveFile y shell.Exec. No es un
 * interprete de VBScript: cualquier otra sentencia es un error. Como en Windows, los nombres de
 * fichero no distinguen mayusculas, y un .exe que arranca shell.Exec se ejecuta con mono.
 * Uso: mono CSCRIPT.EXE //nologo guion.vbs
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace CSCRIPT
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            //las opciones de WSH empiezan por //
            string guion = args.FirstOrDefault(a => !a.StartsWith("//"));
            if (guion == null || buscar(guion) == null)
            {
                Console.Error.WriteLine("CSCRIPT: no se encuentra el guion " + guion);
                return 1;
            }
            //el guion se lee entero antes de ejecutarlo: puede borrarse a si mismo
            string[] lineas = File.ReadAllLines(buscar(guion), System.Text.Encoding.Default);
            //cuantos if se estan saltando, el que no se cumple y los que hay dentro de el
            int saltados = 0;
            for (int n = 0; n < lineas.Length; n++)
            {
                string linea = lineas[n].Trim();
                string min = linea.ToLowerInvariant();
                List<string> cadenas = literales(linea);
                try
                {
                    if (min == "")
                        continue;
                    else if (min == "end if")
                    {
                        if (saltados > 0) saltados--;
                    }
                    else if (min.StartsWith("if fso.fileexists(") && min.EndsWith(" then"))
                    {
                        if (saltados > 0 || buscar(cadenas[0]) == null) saltados++;
                    }
                    else if (saltados > 0)
                        continue;
                    else if (min.StartsWith("wscript.sleep "))
                        Thread.Sleep(int.Parse(linea.Substring(14).Trim()));
                    else if (min == "set fso = createobject(\"scripting.filesystemobject\")"
                          || min == "set shell = wscript.createobject(\"wscript.shell\")")
                        continue;
                    else if (min.StartsWith("fso.deletefile "))
                        File.Delete(buscarExistente(cadenas[0]));
                    else if (min.StartsWith("fso.movefile "))
                    {
                        if (buscar(cadenas[1]) != null)
                            throw new IOException("El fichero ya existe: " + cadenas[1]);
                        File.Move(buscarExistente(cadenas[0]), cadenas[1].Replace('\\', '/'));
                    }
                    else if (min.StartsWith("shell.exec "))
                        ejecutar(cadenas[0]);
                    else
                        throw new NotSupportedException("sentencia no admitida por este stand-in");
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("{0}({1}) Error: {2}", guion, n + 1, e.Message);
                    return 1;
                }
            }
            return 0;
        }

        //las cadenas entre comillas de una linea, con "" por cada comilla
        private static List<string> literales(string linea)
        {
            var cadenas = new List<string>();
            for (int i = 0; i < linea.Length; i++)
            {
                if (linea[i] != '"') continue;
                var sb = new System.Text.StringBuilder();
                for (i++; i < linea.Length; i++)
                {
                    if (linea[i] != '"') sb.Append(linea[i]);
                    else if (i + 1 < linea.Length && linea[i + 1] == '"') sb.Append(linea[++i]);
                    else break;
                }
                cadenas.Add(sb.ToString());
            }
            return cadenas;
        }

        //el fichero con ese nombre sin distinguir mayusculas, o null si no existe
        private static string buscar(string nombre)
        {
            nombre = nombre.Replace('\\', '/');
            if (File.Exists(nombre)) return nombre;
            string carpeta = Path.GetDirectoryName(nombre);
            if (carpeta == "") carpeta = ".";
            if (!Directory.Exists(carpeta)) return null;
            return Directory.GetFiles(carpeta).FirstOrDefault(
                f => string.Equals(Path.GetFileName(f), Path.GetFileName(nombre), StringComparison.OrdinalIgnoreCase));
        }

        private static string buscarExistente(string nombre)
        {
            string f = buscar(nombre);
            if (f == null) throw new FileNotFoundException("No se encontro el archivo: " + nombre);
            return f;
        }

        //shell.Exec "programa argumentos" de la carpeta actual: no espera a que termine
        private static void ejecutar(string orden)
        {
            string[] partes = orden.Trim().Split(new char[] { ' ' }, 2);
            string programa = buscarExistente(partes[0]);
            string argumentos = partes.Length > 1 ? partes[1] : "";
            var p = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false };
            if (programa.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                p.FileName = "mono";
                p.Arguments = "\"" + programa + "\" " + argumentos;
            }
            Process.Start(p);
        }
    }
}
