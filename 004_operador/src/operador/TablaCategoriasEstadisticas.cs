/*
 * Holds the statistical categories, received as pipe-separated lines, in a list kept in arrival
 * order and shared through one instance created on first request. nuevoRegistro inserts or
 * replaces a category by codigo, while modificaRegistro only replaces one matched by id. Favourite
 * flags can be set one at a time, loaded from a comma-separated list with cargaFavoritas, and
 * written back to the same form by listaFavoritas. completa is a flag that only callers set and
 * read.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace operador
{

    public class TablaCategoriasEstadisticas : IEnumerable<RegistroCatEstadistica>
    {
        private List<RegistroCatEstadistica> datos = new List<RegistroCatEstadistica>();
        /// <summary>
        /// Created by the first call to getTablaCategoriasEstadisticas.
        /// </summary>
        private static TablaCategoriasEstadisticas _yo= null;
        private bool _completa = false;

        public bool completa
        {
            get { return _completa; }
            set { _completa = value; }
        }


        public static TablaCategoriasEstadisticas getTablaCategoriasEstadisticas()
        { 

            if (_yo == null)
            {
                _yo = new TablaCategoriasEstadisticas();
            }

            return _yo;
        }

        public void vaciar()
        {
            datos.Clear();
        }

        public int recordsCount()
        {
            return datos.Count;
        }

        /// <summary>
        /// A replacement keeps its position in the list, but the new record starts with favorita
        /// false. If the line cannot be parsed, the exception is swallowed, null is returned and
        /// the list is unchanged.
        /// </summary>
        public RegistroCatEstadistica nuevoRegistro(String reg)
        {
            try
            {
                    RegistroCatEstadistica r = new RegistroCatEstadistica();
                    r.leerRegistroCompleto(reg);
                    int pos = posRegistro(r.codigo);
                    if (pos > -1)
                    {
                        datos[pos] = r;
                    }
                    else
                    {
                        datos.Add(r);
                    }
                    return r;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Matches on id, not on codigo; a line with no matching id is dropped rather than added,
        /// and parse errors are ignored.
        /// </summary>
        public void modificaRegistro(String reg)
        {
            try
            {
                RegistroCatEstadistica r = new RegistroCatEstadistica();
                r.leerRegistroCompleto(reg);
                for (int i = 0; i < datos.Count; i++)
                {
                    RegistroCatEstadistica r1 = datos[i];
                    if (r1.id == r.id)
                    {
                        datos[i] = r;
                        break;
                    }

                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Only the first record with that code changes; an unknown code does nothing.
        /// </summary>
        public void marcarFavorito(String codigo, bool valor)
        {
            for (int i = 0; i < datos.Count; i++)
            {
                RegistroCatEstadistica r1 = datos[i];
                if (r1.codigo.Equals(codigo))
                {
                    r1.favorita = valor;
                    break;
                }

            }
        }

        public RegistroCatEstadistica buscar(String codigo)
        {
            foreach (RegistroCatEstadistica r in datos)
            {
                if (r.codigo.Equals(codigo))
                {
                    return r;
                }

            }
            return null;
        }

        private int posRegistro(String codigo)
        {
            for (int i = 0; i < datos.Count; i++)
            {
                RegistroCatEstadistica r1 = datos[i];
                if (r1.codigo.Equals(codigo))
                {
                    return i;
                }

            }
            return -1;
        }

        /// <summary>
        /// Looks up by exact category text and returns its trimmed code, or "-1" when there is no
        /// match.
        /// </summary>
        public string dameCodigo(String valor)
        {
            for (int i = 0; i < datos.Count; i++)
            {
                RegistroCatEstadistica r = datos[i];
                if (r.categoria.Equals(valor))
                {
                    return r.codigo.Trim();
                }

            }
            return "-1";

        }

  
        public IEnumerator<RegistroCatEstadistica> GetEnumerator()
        {
            return datos.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return datos.GetEnumerator();
        }

        /// <summary>
        /// Sets the flag on every record, so codes missing from the list become false. Codes must
        /// match exactly: in "3, 7" the second entry is " 7" and does not match code "7".
        /// </summary>
        internal void cargaFavoritas(string listaFavoritasCatEstadisticas)
        {
           

                foreach (RegistroCatEstadistica registro in datos)
                {
                    string[] codigosFavoritos = listaFavoritasCatEstadisticas.Split(',');
                    if (buscarenArrayListaFavoCatEsta(registro.codigo, codigosFavoritos))
                    {
                        registro.favorita = true;
                    }
                    else
                    {
                        registro.favorita = false;
                    }
                }
            
        }

        private bool buscarenArrayListaFavoCatEsta(string vcodigo, string[] codigosFavoritos)
        {
            for (int i = 0; i < codigosFavoritos.Length; i++)
            {
                if (codigosFavoritos[i] == vcodigo) return true;
            }
            return false;
        }

        /// <summary>
        /// For example, favourites with codes 3 and 7 give "3,7"; with no favourites the result is
        /// "0".
        /// </summary>
        public string listaFavoritas()
        {
            StringBuilder sb = new StringBuilder(150);
            foreach (RegistroCatEstadistica registro in datos)
            {
                if (registro.favorita)
                {
                    sb.Append(registro.codigo).Append(',');
                }
            }
            if (sb.Length > 0)
            {
                // Drops the trailing comma.
                sb.Length = sb.Length - 1;
                return sb.ToString();
            }
            else
                return "0";
            
        }
    }


    /// <summary>
    /// One category read from a line: field 0 is a numeric id, field 1 the code and field 2 the
    /// text; further fields are ignored.
    /// </summary>
    public class RegistroCatEstadistica
    {
        public int id;
        public string codigo;
        public string categoria ;
        public bool favorita = false;

        public void leerRegistroCompleto(String s)
        {

            string[] campos = s.Split('|');

            try
            {
                id = int.Parse(campos[0]);
                codigo = campos[1];
                categoria = campos[2];
            }
            catch (Exception e)
            {
                // A non-numeric id or a line with fewer than three fields is rethrown as a plain
                // Exception with the original message appended.
                throw new Exception("Error en registro seriado: " + e.Message);
            }
        }

        public override string ToString()
        {
            // Lists and combo boxes therefore show the category text.
            return categoria;
        }
    }
}
