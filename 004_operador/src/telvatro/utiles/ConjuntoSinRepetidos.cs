/*
 * String set built on a dictionary; adding a key again never throws.
 */
using System.Collections.Generic;

namespace telvatro.utiles
{
    class ConjuntoSinRepetidos : Dictionary<string, object>
    {
        public void Add(string key)
        {
            base[key] = null;
        }
    }
}
