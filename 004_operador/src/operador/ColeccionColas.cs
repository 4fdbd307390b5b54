/*
 * Keeps one record per queue, keyed by queue name and parsed from pipe-separated server lines,
 * plus a blank record under the empty key that the constructor adds. The instance built most
 * recently is reachable through unica(). A refresh runs in three steps: marcarTodasNoActualizadas
 * clears the flag on every named record, add sets it again on each record received, and
 * borrarNoActualizadas drops the ones not re-added. toArray turns the table into a sorted list of
 * forwarding targets, filtered by the active and closed flags and by the configuration's visible
 * and invisible queue lists.
 */
using System;
using System.Collections.Generic;

namespace operador
{
    public class ColeccionColas
    {

        /// <summary>
        /// Settings of one queue, filled from a server line by leerRegistroCompleto.
        /// </summary>
        public class Registro
        {
            public string cola = "";
            public string descripcion = "";
            public bool activa = true;
            public bool citaPrevia = false;
            public bool cerrada = false;
            public int tiempoMedio = 0;
            public String salaEspera = "";
            public String codigoEstadistico = "";
            /// <summary>
            /// Has no initializer, so it is false until a line is read.
            /// </summary>
            public bool nifObligatorio;
            public bool especial = false;
            public bool huecosOpe = false;
            /// <summary>
            /// True when the record was added in the current refresh; borrarNoActualizadas removes
            /// records where it is false.
            /// </summary>
            public bool actualizada = false;

            /// <summary>
            /// Fields are positional: 1 name, 2 description, 5 active, 6 statistical code, 7
            /// appointment, 8 closed, 10 average time, 13 waiting room, 14 NIF required, 15
            /// special, 16 huecosOpe; the other fields are ignored. A flag is true only when its
            /// field is exactly "1". A line with fewer than 17 fields throws
            /// IndexOutOfRangeException partway through the assignments.
            /// </summary>
            public void leerRegistroCompleto(String s)
            {
                string[] campos = s.Split('|');
                this.cola = campos[1];
                this.descripcion = campos[2].Trim();
                this.activa = campos[5] == "1" ? true : false;
                this.citaPrevia = campos[7] == "1" ? true : false;
                this.cerrada = campos[8] == "1" ? true: false;
                // A non-numeric average time leaves the previous value (0 on a new record), and
                // parsing goes on.
                try
                {
                    this.tiempoMedio = int.Parse(campos[10]);
                }
                catch (Exception)
                {
                }
                this.salaEspera = campos[13].Trim();
                this.nifObligatorio = (campos[14] == "1") ? true : false;
                this.codigoEstadistico = campos[6].Trim();
                this.especial = (campos[15] == "1") ? true : false;
                this.huecosOpe = (campos[16] == "1") ? true : false;
            }

            public override string ToString()
            {
                // For example, cola "a1" with descripcion "Caja" gives "A1 - Caja".
                return cola.ToUpper() + " - " + descripcion;
            }
        }

        private Dictionary<string, Registro> tabla;

        

        /// <summary>
        /// Assigned by every constructor, so unica returns the last instance created, or null
        /// before any exists.
        /// </summary>
        private static ColeccionColas _yo;
        private Configuracion conf;

        public static ColeccionColas unica()
        {
            return _yo;
        }

        public ColeccionColas()
        {
            tabla = new Dictionary<string, Registro>(10);
            // Stores the blank record under "" with actualizada set. marcarTodasNoActualizadas
            // skips it, so it survives every borrarNoActualizadas.
            add(null);
            _yo = this;
            conf = Configuracion.instanciaUnica();
        }

        /// <summary>
        /// A null line gives the blank record. An existing name is replaced, so the last line for a
        /// queue wins. A parse exception propagates and nothing is stored.
        /// </summary>
        public void add(String reg)
        {
            Registro r = new Registro();
            if (reg != null)
            {
                r.leerRegistroCompleto(reg);
            }
            tabla[r.cola] = r;
            r.actualizada = true;
        }
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an unknown name.
        /// </summary>
        public Registro get(String cola)
        {
            return tabla[cola];
        }

        /// <summary>
        /// Only active, non-closed records are listed. The blank record becomes a parameterless
        /// ColaReenvio and skips every filter. Named records skip colaNoValida and any invisible
        /// queue, and when the visible list is non-empty it acts as a whitelist. The result is
        /// sorted by ColaReenvio's own ordering.
        /// </summary>
        public ColaReenvio[] toArray(String colaNoValida)
        {
            List<ColaReenvio> x = new List<ColaReenvio>(tabla.Count);
            foreach (Registro r in tabla.Values)
            {
                if (r.activa && !r.cerrada)
                {
                    if (r.cola == "")
                    {
                        x.Add(new ColaReenvio());
                    }
                    else if (r.cola != colaNoValida)
                    {
                        if (conf.colasInvisibles.Contains(r.cola))
                            continue;

                        if (conf.colasVisibles.Count > 0 && !conf.colasVisibles.Contains(r.cola))
                            continue;


                        x.Add(new ColaReenvio(r.cola,traducirDescripcion(r.cola, r.descripcion)));
                    }
                }
            }
            x.Sort();
            return x.ToArray();
         }

        private string traducirDescripcion(string cola, string descr)
        {
            // The description shown is whatever Configuracion.nombreDeCola returns for the queue
            // and the server's description.
            return Configuracion.instanciaUnica().nombreDeCola(cola, descr);
        }


        /// <summary>
        /// Busca una cola 0 activa que tenga asignada la cola que se pasa como parámetro
        /// </summary>
        /// <param name="cola0">Cola de llamada que busca la cola 0</param>
        /// <returns>El registro que corresponde a esa cola, o null si no se encuentra</returns>
        public Registro buscarColaCero(String cola0)
        {
            // Because names are dictionary keys, at most one record can match the name, so the
            // loop only checks that this one has statistical code "0" and is active.
            foreach (Registro r in tabla.Values)
            {
                if (r.codigoEstadistico == "0" && r.activa && r.cola == cola0)
                    return r;
            }
            return null;
        }

        internal void marcarTodasNoActualizadas()
        {
            foreach (Registro r in tabla.Values)
            {
                // The blank record keeps its flag, so it is never deleted.
                if (r.cola != "")
                {
                    r.actualizada = false;
                }
            }
        }

        internal void borrarNoActualizadas()
        {
            // Records are collected first because removing from a Dictionary while enumerating it
            // throws InvalidOperationException.
            List<Registro> paraBorrar = new List<Registro>();
            foreach (Registro r in tabla.Values)
            {
                if (!r.actualizada)
                    paraBorrar.Add(r);
            }
            foreach (Registro r in paraBorrar)
            {
                tabla.Remove(r.cola);
            }
        }
    }
}
