/*
 * Turns command-line arguments into options keyed by lowercase name, each with an optional value
 * after '=' and a flag showing whether it started with '/' or '\'. Options are kept sorted by key,
 * so a repeated key keeps only its last occurrence. Both ToString methods rebuild the text in key
 * order rather than in the original order.
 */
using System;
using System.Collections.Generic;

namespace telvatro.utiles
{
    class Parametros
    {
        public class Parametro
        {
            public string k;
            public string paramOriginal;
            public string v = null;
            public bool barrado = false;
            public int pos;
            public Parametro(string s, int pos)
            {
                paramOriginal = s;
                // Everything after the first '=' becomes the value, so "a=b=c" yields v "b=c".
                // For example, "/Cola=AB" gives k "cola", v "AB" and barrado true.
                string[] arr = s.Split(new char[] { '=' }, 2);
                k = arr[0].ToLower();
                if (k.StartsWith("/") || k.StartsWith("\\"))
                {
                    barrado = true;
                    // The key is trimmed only when it had a leading slash.
                    k = k.Substring(1).Trim();
                }
                if (arr.Length > 1) 
                {
                    v = arr[1].Trim();
                }
                this.pos = pos;
            }

            public override string ToString()
            {
                return paramOriginal;
            }
        }

        System.Collections.Generic.SortedList<string, Parametro> args = new SortedList<string, Parametro>();
        

        public Parametros(string[] ars)
        {
            for (int i = 0; i < ars.Length; i++)
            {
                Parametro par = new Parametro(ars[i], i);
                // Indexer assignment overwrites, so for duplicate keys the later argument and its
                // pos win.
                args[par.k] = par;
            }
        }

        /// <summary>
        /// Lookups lowercase the name but do not strip a slash, so callers pass the bare key.
        /// </summary>
        public bool contiene(string par)
        {
            par = par.ToLower();
            return args.ContainsKey(par);
        }

        public void elimina(string par) 
        {
            args.Remove(par.ToLower());
        }

        public bool contieneNoNulo(string par)
        {
            par = par.ToLower();
            return args.ContainsKey(par) && (args[par].v != null);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the key is absent, and returns null for an option given
        /// without '='.
        /// </summary>
        public string valor(string k)
        {
            return args[k.ToLower()].v;
        }

        public override string ToString()
        {
            string aux = "";
            if (args.Count > 0)
            {
                
                foreach (Parametro p in args.Values)
                    aux += p + " ";
            }
            return aux;
        }

        public string ToString2()
        {
            string aux = "";
            if (args.Count > 0)
            {
                foreach (Parametro p in args.Values)
                {
                    // Rebuilds the argument text while omitting the ejecutarsindescargar option.
                    // Each option is followed by a space.
                    if (p.k.ToLower() != "ejecutarsindescargar")
                    {
                        aux += p + " ";
                    }
                }
                    
            }
            return aux;
        }
    }
}
