/*
 * Parses command-line arguments written as /name=value, \name or name. Each entry is keyed by its
 * lowercased name, so lookups ignore case. Each Parametro keeps its original text and position.
 * The collection answers presence and value queries, drops entries once they are processed, and
 * rebuilds a command line from what remains.
 */
using System;
using System.Collections.Generic;

namespace telvatro.utiles
{
    class Parametros
    {
        private SortedList<string, Parametro> args = new SortedList<string,Parametro>();

        /// <summary>
        /// Crea una clase parámetros a partir del array de parámetros de Main.
        /// Formato de los parámetros: /env=val o /env
        /// </summary>
        public Parametros( string[] ars)
        {
            for (int i = 0; i < ars.Length; i++)
            {
                Parametro p = new Parametro(ars[i], i);
                // This uses indexer assignment, not Add, so a repeated key keeps only its last
                // occurrence: "/a=1 /A=2" leaves one entry whose v is "2".
                args[p.k] = p;
            }
        }

        public class Parametro
        {
            public string k;
            public string v = null;
            public string paramOriginal;
            public bool barrado = false;
            //posición del parámetro en la linea de comandos
            public int pos;

            public Parametro(string s, int pos)
            {
                paramOriginal = s;
                // Splits at the first '=' only. "/Ruta=a=b" gives k "ruta" after lowercasing and
                // slash stripping, and v "a=b". Without an '=', v stays null.
                string[] parts = s.Split(new char[] { '=' }, 2);
                k = parts[0].ToLower();
                if (k.StartsWith("/") || k.StartsWith("\\"))
                {
                    barrado = true;
                    k = k.Substring(1).Trim();
                }
                if (parts.Length > 1)
                {
                    v = parts[1].Trim();
                    
                }
                this.pos = pos;
            }

            public override string ToString()
            {
                return paramOriginal;
            }


        }

        public bool contiene(string par)
        {
            par = par.ToLower();
            return args.ContainsKey(par);
        }

        /// <summary>
        /// Elimina el parámetro si está presente.
        /// Normalmente se usa después de procesado.
        /// </summary>
        public void elimina(string par)
        {
            args.Remove(par.ToLower());
        }

        public bool contieneNoNulo(string par)
        {
            par = par.ToLower();
            return args.ContainsKey(par) && args[par].v!=null;
        }
        public string valor(string k)
        {
            // Throws KeyNotFoundException for an absent key, so call contiene or contieneNoNulo
            // first.
            return args[k.ToLower()].v;
        }

        /// <summary>
        /// Entries come out in SortedList key order, not their original command-line position, and
        /// each is followed by a space.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            if(args.Count>0)
                foreach(Parametro p in args.Values)
                    result += p +" ";
            return result;

        }

        public string ToString2()
        {
            string result = "";
            if (args.Count > 0)
                foreach (Parametro p in args.Values)
                {
                    // Leaves out ejecutarsindescargar whatever its case or leading slash, because
                    // k is already lowercased and stripped.
                    if (p.k.ToLower() != "ejecutarsindescargar")
                        result += p + " ";
                }
            return result;

        }
    }
}
