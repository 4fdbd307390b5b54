/*
 * Keeps a set of appointment records that are linked into one ticket, with no two records sharing
 * an Id, and the set is re-sorted with comparador after every add. Records are bound through the
 * BindingList, so list changes notify any bound view. corregirDatosVinculados stamps the shared
 * ticket and times onto every member. borrarFila moves removed "X" members into sacados.
 * enviarCambiosAlServidor then reports both the remaining members and the removed ones, so removal
 * must come before sending.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using gestor.utiles;
using System.ComponentModel;

namespace minigestor.datos
{
    public class TablaCandidatosVinculados
    {
        private DataGridView grid;
        /// <summary>
        /// Records taken out of the link by borrarFila; they are still sent to the server by
        /// enviarCambiosAlServidor even though they are no longer in tabla.
        /// </summary>
        private List<RegistroCandidatos> sacados = new List<RegistroCandidatos>(3);
        private IComparer<RegistroCandidatos> comparador = new TablaCandidatos.ComparadorHoraCita(true); 

        public BindingList<RegistroCandidatos> tabla = new BindingList<RegistroCandidatos>();
        public TablaCandidatosVinculados(DataGridView grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// Linear scan comparing Id only, so two different objects with the same Id count as
        /// duplicates.
        /// </summary>
        bool buscarPorId(int id)
        {
            foreach(RegistroCandidatos c in tabla)
            {
                if (c.Id == id)
                {
                    return true;
                }
            }
            return false;
        }

        public void add(RegistroCandidatos r)
        {
            if (!buscarPorId(r.Id))
            {
                tabla.Add(r);
            }
            // Sorts even when the record was already present and nothing was added.
            ordena();
        }

        public void add(TablaCandidatosVinculados tab)
        {
            foreach (RegistroCandidatos c in tab.tabla)
            {
                if (!buscarPorId(c.Id))
                {
                    tabla.Add(c);
                }
            }
            ordena();
        }

        public void vaciar()
        {
            tabla.Clear();
        }

        public int Count
        {
            get
            {
                return tabla.Count;
            }
        }

        /// <summary>
        /// Returns the first member in sorted order whose estado is exactly "P". It returns null
        /// when there is none or when any exception occurs during the scan.
        /// </summary>
        public RegistroCandidatos hayPresentes()
        {
            try
            {
                foreach (RegistroCandidatos c in tabla)
                {
                    if (c.estado == "P")
                    {
                        return c;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the same tick value for every member so they are all judged against one instant. It
        /// returns the first member for which Global.compruebaHoraCalculada gives a value below 3,
        /// after storing the computed time in both horaCalculada fields. Otherwise, or on any
        /// exception, it returns null.
        /// </summary>
        public RegistroCandidatos primeroEnHora()
        {
            try
            {
                long tickAhora = Environment.TickCount;
                foreach (RegistroCandidatos c in tabla)
                {
                    int ret = Global.compruebaHoraCalculada(tickAhora, c.horaCita.Ticks);
                    if (ret < 3)
                    {
                        c.horaCalculada = Global.calcularHora(ret, c.horaCita, tickAhora);
                        c.horaCalculada2 = c.horaCalculada;
                        return c;
                    }
                }
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// Gives every member citaMultiple equal to the member count, for example 3 for three
        /// linked records, along with the origin's times and the ticket as citaVinculada. Only the
        /// member whose Id matches origen keeps the ticket number and estado "P". The rest get a
        /// blank ticket and "X".
        /// </summary>
        public void corregirDatosVinculados(string ticket, RegistroCandidatos origen)
        {
            int nums = this.tabla.Count;
            foreach (RegistroCandidatos c in this.tabla)
            {
                c.citaMultiple = nums;
                c.horaPresente = origen.horaPresente;
                c.horaCalculada = origen.horaCalculada;
                c.citaVinculada = ticket;
                c.horaCalculada2 = origen.horaCalculada2;
                if (c.Id == origen.Id)
                {
                    c.numeroTicket = ticket;
                    c.estado = "P";
                }
                else
                {
                    c.numeroTicket = " ";
                    c.estado = "X";
                }
            }
        }

        public void cambiaEstadoVinculados(RegistroCandidatos presente, string nuevoEstado, DateTime horaPresente, DateTime horaCalculada)
        {
            foreach (RegistroCandidatos c in this.tabla)
            {
                // Matching is by reference, so a different object with the same Id as presente is
                // still changed.
                if (!object.ReferenceEquals(c, presente))
                {
                    c.cambiaEstado(nuevoEstado, horaPresente, horaCalculada);
                }
            }
        }

        /// <summary>
        /// Swaps each member for the record fuente finds by the same Id, keeping the current order.
        /// The ids are copied first because vaciar empties tabla. ordena is not called afterwards.
        /// Members fuente no longer has are dropped.
        /// </summary>
        public void recargarDatosVinculados(TablaCandidatos fuente)
        {
            int[] ids = new int[tabla.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = tabla[i].Id;
            }
            this.vaciar();
            for (int i = 0; i < ids.Length; i++)
            {
                RegistroCandidatos r = fuente.buscarId(ids[i]);
                if (r != null)
                {
                    tabla.Add(r);
                }
            }
        }

        public void enviarCambiosAlServidor()
        {
            foreach (RegistroCandidatos c in this.tabla)
            {
                Global.gestor.comunicaCambioEstado(c);
            }
            foreach (RegistroCandidatos c in this.sacados)
            {
                Global.gestor.comunicaCambioEstado(c);
            }
        }

        /// <summary>
        /// Only members in state "X" are reset to a single unlinked appointment and kept for
        /// sending. Any other removed row is simply dropped.
        /// </summary>
        public void borrarFila(int fila)
        {
            RegistroCandidatos rc = tabla[fila];
            if (rc.estado == "X")
            {
                rc.estado = " ";
                rc.citaMultiple = 1;
                sacados.Add(rc);
            }
            tabla.RemoveAt(fila);
        }

        /// <summary>
        /// An empty set accepts any queue. Otherwise the queue must equal that of the first record
        /// in sorted order.
        /// </summary>
        public bool colaAceptable(string cola)
        {
            if (tabla.Count == 0)
            {
                return true;
            }
            return tabla[0].cola == cola;
        }

        /// <summary>
        /// Counts distinct nif values by exact string match, so a null nif counts as one value.
        /// </summary>
        internal int nifDistintos()
        {
            List<string> nifs = new List<string>();
            foreach (RegistroCandidatos c in tabla)
                if (!nifs.Contains(c.nif))
                {
                    nifs.Add(c.nif);
                }
            return nifs.Count;
        }

        public void igualarHoraCalculada(DateTime horaCalculada)
        {
            foreach (RegistroCandidatos c in tabla)
            {
                c.horaCalculada = horaCalculada;
            }
        }

        /// <summary>
        /// Array.Sort is not stable, so records that comparador ranks equal may swap places.
        /// Clearing and re-adding makes a bound view see the new order.
        /// </summary>
        internal void ordena()
        {
            RegistroCandidatos[] arr = new RegistroCandidatos[tabla.Count];
            tabla.CopyTo(arr, 0);
            Array.Sort(arr, comparador);
            this.tabla.Clear();
            foreach (RegistroCandidatos c in arr)
            {
                tabla.Add(c);
            }
        }
    }
}
