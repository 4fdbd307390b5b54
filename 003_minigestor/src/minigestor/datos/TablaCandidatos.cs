/*
 * Keeps candidate records in a typed DataTable shared through one lazily created instance. Records
 * arrive as '|'-separated message strings; each is parsed into a row and then either merged into
 * the row with the same Id or appended. A DataView sorted on Id serves lookups and deletions by
 * Id, and a second view, built on first use, shows only rows whose ESTADO is 'P'. Other lookups
 * scan the rows in table order by nif, queue or linked-appointment code. Group operations copy the
 * queue, operator or state to every row that shares a linked-appointment code and has citaMultiple
 * above 1, and nested comparers sort records by a chosen field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using gestor.utiles;
using System.Windows.Forms;

namespace minigestor.datos
{
    public class TablaCandidatos
    {
      public CandidatosDataTable tabla;
      public bool cargada = false;
      /// <summary>
      /// Holds the shared instance that getTablaCandidatos creates on its first call; the public
      /// constructor can still create separate tables.
      /// </summary>
      protected static TablaCandidatos yo = null;
      public static TablaCandidatos getTablaCandidatos()
      {
        if (yo == null)
          yo = new TablaCandidatos();
        return yo;
      }
      /// <summary>
      /// vistaId.Find returns a position inside this view, which can differ from the row's position
      /// in tabla, so the row is always read back through the view.
      /// </summary>
      DataView vistaId = null;
      DataView presentes = null;

      public TablaCandidatos()
      {
        tabla = new CandidatosDataTable();
        vistaId = new DataView(tabla);
        // Find needs a Sort key, and sorting on Id is what lets buscarId, borrarId and
        // nuevoRegistro find rows by Id.
        vistaId.Sort = "Id";
      }

      public System.Data.DataView vistaPresentes()
      {
        // The view is built only on the first request and then reused, so every caller gets the
        // same filtered view; it reflects later changes to tabla.
        if (presentes == null)
        {
          presentes = new DataView(tabla);
          presentes.RowFilter = "ESTADO='P'";
        }
        return presentes;
      }

      /// <summary>
      /// Devuelve un registro por Id
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
      public RegistroCandidatos buscarId(int id)
      {
        // Find returns -1 when no row has this Id, and null is returned in that case.
        int pos = vistaId.Find(id);
        if (pos > -1)
          return (RegistroCandidatos)vistaId[pos].Row;
        else
          return null;
      }
      /// <summary>
      /// Borra un registro por ID
      /// </summary>
      /// <param name="id"></param>
      internal void borrarId(int id)
      {
        int pos = vistaId.Find(id);
        // If the Id is missing, nothing is deleted and no error is raised.
        if (pos > -1)
          vistaId.Delete(pos);
      }
      /// <summary>
      /// Borra todos los registros
      /// </summary>
      internal void vaciar()
      {
        // Clear empties the table, so both views become empty too.
        tabla.Clear();
      }
      internal RegistroCandidatos nuevoRegistro(string msj)
      {
        RegistroCandidatos nuevo = tabla.NewCandidatosRow();
        // The message must be parsed before the lookup because the Id comes from it.
        nuevo.leerRegistroCompleto(msj);
        // If the Id already exists, the existing row is updated from the parsed one and returned,
        // and the new row is never added; calling twice with Id 17 therefore leaves a single row.
        int pos = vistaId.Find(nuevo.Id);
        if (pos > -1)
        {
          RegistroCandidatos registro = (RegistroCandidatos)vistaId[pos].Row;
          registro.leerRegistroCompleto(nuevo);
          return registro;
        }
        else
        {
          tabla.Rows.Add(nuevo);
          return nuevo;
        }
      }
      internal void cambiaTurno()
      {
      }

      public void cargaEstimacion(string msj)
      {
        // A message with more than two fields is a full record; otherwise it holds an Id and an
        // estimated time, such as "17|10:30".
        string[] datos = msj.Split('|');
        if (datos.Length > 2)
        {
          nuevoRegistro(msj);
        }
        else
        {
          // A non-numeric Id, or a message with a single field (datos[1] does not exist), throws,
          // and the empty catch ignores it; an unknown Id changes nothing.
          try
          {
            RegistroCandidatos reg = buscarId(int.Parse(datos[0]));
            if (reg != null)
            {
              reg.horaEstimada = Global.nzt(datos[1]);
            }
          }
          catch
          {
          }
        }
      }


      public IComparer<RegistroCandidatos> obtenerComparador(int orden, bool asc)
      {
        IComparer<RegistroCandidatos> comp = null;
        // Any value that is not one of the four listed cases, including ints outside the enum,
        // falls to the appointment-time comparer.
        switch ((ORDEN_CANDIDATOS)orden)
        {
          case ORDEN_CANDIDATOS.NOMBRE:
            comp = new ComparadorNombre(asc);
            break;
          case ORDEN_CANDIDATOS.NIF:
            comp = new ComparadorNif(asc);
            break;
          case ORDEN_CANDIDATOS.CITAVINCULADA:
            comp = new ComparadorVinculada(asc);
            break;
          case ORDEN_CANDIDATOS.TICKET:
            comp = new ComparadorTicket(asc);
            break;
          default:
            comp = new ComparadorHoraCita(asc);
            break;
        }
        return comp;
      }
      /// <summary>
      /// Returns the first row in table order whose nif matches exactly and whose estado is "P", or
      /// null if there is none.
      /// </summary>
      internal RegistroCandidatos buscarPorNifPresente(string nif)
      {
        for (int i = 0; i < tabla.Rows.Count; i++)
        {
          RegistroCandidatos reg = tabla[i];
          if (reg.nif == nif && reg.estado=="P")
          {
            return reg;
          }
        }
        return null;
      }
      public RegistroCandidatos buscarPorNif(string nif)
      {
        for (int i = 0; i < tabla.Rows.Count; i++)
        {
          RegistroCandidatos reg = tabla[i];
          // This is a prefix match: "123" matches "12345678Z", and an empty argument matches the
          // first row.
          if (reg.nif.StartsWith(nif))
          {
            return reg;
          }
        }
        return null;
      }

      internal string buscarNombrePorNif(string nifABuscar)
      {
        RegistroCandidatos reg = buscarPorNif(nifABuscar);
        if (reg != null)
          return reg.nombre;
        // An empty string, not null, means no match.
        return "";
      }

      internal RegistroCandidatos buscarPorNifyCola(string nif, string cola)
      {
        for (int i = 0; i < tabla.Rows.Count; i++)
        {
          RegistroCandidatos reg = tabla[i];
          // The row must match both nif and cola exactly and have an empty state or state "D".
          if (reg.nif == nif && reg.cola==cola && (reg.estadoVacio() || reg.estado=="D"))
          {
            return reg;
          }
        }
        return null;
      }
      #region Clases Comparadoras
      /// <summary>
      /// In each comparer, asc only decides which argument goes first, so passing false reverses
      /// the order of the same field.
      /// </summary>
      public class ComparadorNif : IComparer<RegistroCandidatos>
      {
        private bool asc;
        public ComparadorNif(bool asc)
        {
          this.asc = asc;
        }
        public int Compare(RegistroCandidatos r1, RegistroCandidatos r2)
        {
          if (asc)
            return r1.nif.CompareTo(r2.nif);
          else
            return r2.nif.CompareTo(r1.nif);
        }
      }
      public class ComparadorNombre : IComparer<RegistroCandidatos>
      {
        private bool asc;
        public ComparadorNombre(bool asc)
        {
          this.asc = asc;
        }
        public int Compare(RegistroCandidatos r1, RegistroCandidatos r2)
        {
          if (asc)
            return r1.nombre.CompareTo(r2.nombre);
          else
            return r2.nombre.CompareTo(r1.nombre);
        }
      }
      public class ComparadorVinculada : IComparer<RegistroCandidatos>
      {
        private bool asc;
        public ComparadorVinculada(bool asc)
        {
          this.asc = asc;
        }
        public int Compare(RegistroCandidatos r1, RegistroCandidatos r2)
        {
          if (asc)
            return r1.citaVinculada.CompareTo(r2.citaVinculada);
          else
            return r2.citaVinculada.CompareTo(r1.citaVinculada);
        }
      }
      public class ComparadorTicket : IComparer<RegistroCandidatos>
      {
        private bool asc;
        public ComparadorTicket(bool asc)
        {
          this.asc = asc;
        }
        public int Compare(RegistroCandidatos r1, RegistroCandidatos r2)
        {
          if (asc)
            return r1.numeroTicket.CompareTo(r2.numeroTicket);
          else
            return r2.numeroTicket.CompareTo(r1.numeroTicket);
        }
      }
      public class ComparadorHoraCita : IComparer<RegistroCandidatos>
      {
        private bool asc;
        public ComparadorHoraCita(bool asc)
        {
          this.asc = asc;
        }
        public int Compare(RegistroCandidatos r1, RegistroCandidatos r2)
        {
          DateTime d1, d2;
          if (asc)
          {
            d1 = r1.horaCita;
            d2 = r2.horaCita;
          }
          else
          {
            d1 = r2.horaCita;
            d2 = r1.horaCita;
          }

          // Ties on horaCita are broken by horaPresente in ascending order whatever asc is, so two
          // 10:00 appointments present at 9:50 and 9:55 keep that order in both directions.
          int comp = d1.CompareTo(d2);
          if (comp == 0)
          {
            d1 = r1.horaPresente;
            d2 = r2.horaPresente;
            return d1.CompareTo(d2);

          }
          else
            return comp;
        }
      }
      #endregion

      internal void igualarMesaYCola(RegistroCandidatos reg)
      {
        // Only rows in a multiple appointment are synchronised, and the loop also rewrites reg
        // itself.
        if (reg.citaMultiple > 1)
        {
          for (int i = 0; i < tabla.Rows.Count; i++)
          {
            RegistroCandidatos r = tabla[i];
            if (r.citaVinculada == reg.citaVinculada && r.citaMultiple >1)
            {
              r.cola = reg.cola;
              r.operador = reg.operador;
            }
          }
        }
      }


      public void cambiaEstadoVinculados(string codigoCita, string nuevoEstado, DateTime horaPresente, DateTime horaCalculada)
      {
        for (int i = 0; i < tabla.Rows.Count; i++)
        {
          RegistroCandidatos r = tabla[i];
          // Rows already in state "P" are left as they are, and single appointments are never
          // touched.
          if (r.citaVinculada == codigoCita && r.estado != "P" && r.citaMultiple > 1)
          {
            r.cambiaEstado(nuevoEstado, horaPresente, horaCalculada);
          }
        }
      }

      internal System.Collections.Generic.List<RegistroCandidatos> obtenerLista()
      {
        //Cargar los registros
        List<RegistroCandidatos> lista = new List<RegistroCandidatos>(100);
        // 100 is only the starting capacity; every row returned by enumRegistros is copied before
        // sorting.
        foreach (RegistroCandidatos reg in tabla.enumRegistros())
        {
          lista.Add(reg);
        }
        //Ordenar
        lista.Sort(new ComparadorHoraCita(true));

        return lista;
      }

      internal string obtenerListaVinculados(string codigoCita, TablaCandidatosVinculados copia)
      {
        //Devolver la lista de vinculados
        string ret = "";
        for (int i = 0; i < tabla.Rows.Count; i++)
        {
          RegistroCandidatos r = tabla[i];
          if (r.citaVinculada == codigoCita && r.citaMultiple > 1)
          {
            // Each linked row adds one line of the form nif, two spaces, name; the result is an
            // empty string when there is none.
            ret += r.nif+"  "+r.nombre+ "\n";
            if (copia != null)
              copia.add(r);
          }
        }
        // ordena runs once, after all the rows have been added.
        if (copia != null)
          copia.ordena();

        return ret;
      }
    }
}
