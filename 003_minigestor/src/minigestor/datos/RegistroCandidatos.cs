/*
 * Typed DataRow for one candidate in a CandidatosDataTable, exposing each column as a property and
 * converting the row to and from '|'-separated text. Getters for required columns cast the cell
 * directly and turn a DBNull cast failure into StrongTypingException, while optional text columns
 * read as "" and citaMultiple as 0 when null. leerRegistroCompleto fills the row from received
 * text or from another row, and ToString writes the text sent through
 * MiniGestor.comunicaCambioEstado. cambiaEstado and forzarEstado edit the state and report it
 * through Global.gestor, which must already be set.
 */
using System;
using System.Data;
using System.Text;
using telvatro.utiles;
using gestor.utiles;

namespace minigestor.datos
{
    public class RegistroCandidatos : DataRow
    {
        /// <summary>
        /// Padding source for creaFalsoTicket; two zeros are enough because a number of one to
        /// three digits is padded to three.
        /// </summary>
        const string ceros = "00";

        /// <summary>
        /// Typed parent table, kept so every property can reach its column object.
        /// </summary>
        private CandidatosDataTable tableCandidatos;

        /// <summary>
        /// A DataRowBuilder is only available from a DataTable, so rows are created by their table.
        /// The cast throws if that table is not a CandidatosDataTable.
        /// </summary>
        internal RegistroCandidatos(DataRowBuilder rb)
            : base(rb)
        {
            tableCandidatos = (CandidatosDataTable)this.Table;
        }

        public int Id
        {
            get
            {
                // No DBNull handling here: a null Id makes the cast throw a plain
                // InvalidCastException.
                return ((int)(this[this.tableCandidatos.columnId]));
            }
            set
            {
                this[this.tableCandidatos.columnId] = value;
            }
        }

        public string nif
        {
            get
            {
                try
                {
                    // Casting DBNull.Value to string throws InvalidCastException, which is
                    // rethrown as StrongTypingException naming the column; the other required
                    // columns follow the same pattern.
                    return ((string)(this[this.tableCandidatos.columnNif]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'Nif\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnNif] = value;
            }
        }

        public string nombre
        {
            get
            {
                try
                {
                    return ((string)(this[this.tableCandidatos.columnNombre]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'Nombre\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnNombre] = value;
            }
        }

        public System.DateTime horaCita
        {
            get
            {
                try
                {
                    // Rows filled from text never hold DBNull here, because Global.nzt substitutes
                    // Fecha.fechaVacia for null or unparsable dates.
                    return ((System.DateTime)(this[this.tableCandidatos.columnHoraCita]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'HoraCita\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnHoraCita] = value;
            }
        }

        public string estado
        {
            get
            {
                // Null reads as "", so estadoVacio and cambiaEstado compare against a string,
                // never DBNull.
                if (this.IsNull(this.tableCandidatos.columnEstado))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnEstado]));
            }
            set
            {
                this[this.tableCandidatos.columnEstado] = value;
            }
        }

        public System.DateTime horaCalculada
        {
            get
            {
                try
                {
                    return ((System.DateTime)(this[this.tableCandidatos.columnHoraCalculada]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'HoraCalculada\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnHoraCalculada] = value;
            }
        }

        public System.DateTime horaAtendido
        {
            get
            {
                try
                {
                    return ((System.DateTime)(this[this.tableCandidatos.columnHoraAtendido]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'HoraAtendido\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnHoraAtendido] = value;
            }
        }

        public System.DateTime horaPresente
        {
            get
            {
                try
                {
                    return ((System.DateTime)(this[this.tableCandidatos.columnHoraPresente]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'HoraPresente\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnHoraPresente] = value;
            }
        }

        public System.DateTime horaCalculada2
        {
            get
            {
                try
                {
                    return ((System.DateTime)(this[this.tableCandidatos.columnHoraCalculada2]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'HoraCalculada2\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnHoraCalculada2] = value;
            }
        }
        public System.DateTime horaEstimada
        {
            get
            {
                try
                {
                    // Filled from field 20 by the text reader and copied by the row reader, but
                    // ToString does not write it.
                    return ((System.DateTime)(this[this.tableCandidatos.columnHoraEstimada]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'HoraEstimada\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnHoraEstimada] = value;
            }
        }

        public string turno
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnTurno))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnTurno]));
            }
            set
            {
                this[this.tableCandidatos.columnTurno] = value;
            }
        }

        public int citaMultiple
        {
            get
            {
                // Null reads as 0, the same fallback Global.nz uses for bad text.
                if (this.IsNull(this.tableCandidatos.columnCitaMultiple))
                    return 0;
                else
                    return ((int)(this[this.tableCandidatos.columnCitaMultiple]));
            }
            set
            {
                this[this.tableCandidatos.columnCitaMultiple] = value;
            }
        }

        public string numeroTicket
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnNumeroTicket))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnNumeroTicket]));
            }
            set
            {
                this[this.tableCandidatos.columnNumeroTicket] = value;
                // Writing numeroTicket also recomputes falsoTicket, which has no setter of its
                // own; "B-5" stores falsoTicket "B-005".
                this[this.tableCandidatos.columnFalsoTicket] = creaFalsoTicket(value);
            }
        }

        public string cola
        {
            get
            {
                try
                {
                    // Unlike operador, cola has no null fallback, so a DBNull cola throws through
                    // this getter.
                    return ((string)(this[this.tableCandidatos.columnCola]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'Cola\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnCola] = value;
            }
        }

        public string operador
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnOperador))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnOperador]));
            }
            set
            {
                this[this.tableCandidatos.columnOperador] = value;
            }
        }

        public System.DateTime horaFinalizado
        {
            get
            {
                try
                {
                    return ((System.DateTime)(this[this.tableCandidatos.columnHoraFinalizado]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'HoraFinalizado\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnHoraFinalizado] = value;
            }
        }

        public string codigoEstadistico
        {
            get
            {
                try
                {
                    return ((string)(this[this.tableCandidatos.columnCodigoEstadistico]));
                }
                catch (System.InvalidCastException e)
                {
                    throw new System.Data.StrongTypingException("El valor de la columna \'CodigoEstadistico\' de la tabla \'Candidatos\' es DBNull.", e);
                }
            }
            set
            {
                this[this.tableCandidatos.columnCodigoEstadistico] = value;
            }
        }

        public string citaVinculada
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnCitaVinculada))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnCitaVinculada]));
            }
            set
            {
                this[this.tableCandidatos.columnCitaVinculada] = value;
            }
        }

        public string codigoGestor
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnCodigoGestor))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnCodigoGestor]));
            }
            set
            {
                this[this.tableCandidatos.columnCodigoGestor] = value;
            }
        }

        public string NIU
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnNIU))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnNIU]));
            }
            set
            {
                this[this.tableCandidatos.columnNIU] = value;
            }
        }

        public string mesa
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnMesa))
                    return "";
                else
                    return ((string)(this[this.tableCandidatos.columnMesa]));
            }
            set
            {
                this[this.tableCandidatos.columnMesa] = value;
            }
        }

        /// <summary>
        /// Read-only; only the numeroTicket setter writes this column.
        /// </summary>
        public string falsoTicket
        {
            get
            {
                if (this.IsNull(this.tableCandidatos.columnFalsoTicket))
                    return "";
                else
                    return (string)this[this.tableCandidatos.columnFalsoTicket];
            }
        }

        internal void leerRegistroCompleto(String s)
        {
            // Needs at least 21 fields in this order: Id, nif, nombre, horaCita, estado,
            // horaCalculada, horaAtendido, horaPresente, horaCalculada2, turno, citaMultiple,
            // numeroTicket, cola, operador, horaFinalizado, codigoEstadistico, citaVinculada,
            // codigoGestor, NIU, mesa, horaEstimada. Any extra fields are ignored.
            string[] campos = s.Split('|');
            if (campos.Length < 21)
            {
                throw new Exception("Error en registro seriado: pocos campos (" + campos.Length + ")");
            }
            try
            {
                // Only Id fails on bad text, since dates go through Global.nzt and citaMultiple
                // through Global.nz. A failure is rethrown with its message only, after the
                // earlier fields are already written.
                Id = int.Parse(campos[0]);
                nif = campos[1];
                nombre = campos[2];
                horaCita = Global.nzt(campos[3]);
                estado = campos[4];
                horaCalculada = Global.nzt(campos[5]);
                horaAtendido = Global.nzt(campos[6]);
                horaPresente = Global.nzt(campos[7]);
                horaCalculada2 = Global.nzt(campos[8]);
                turno = campos[9];
                citaMultiple = Global.nz(campos[10]);
                numeroTicket = campos[11];
                cola = campos[12];
                this.operador = campos[13];
                horaFinalizado = Global.nzt(campos[14]);
                codigoEstadistico = campos[15];
                citaVinculada = campos[16];
                codigoGestor = campos[17];
                // mesa comes from field 19 and NIU from field 18, so they are read out of
                // sequence.
                mesa = campos[19];
                NIU = campos[18];
                horaEstimada = Global.nzt(campos[20]);
            }
            catch (Exception e)
            {
                throw new Exception("Error en registroCandidatos seriado: " + e.Message);
            }

        }

        /// <summary>
        /// Copies through the getters, so a DBNull in a required column of r throws before the copy
        /// finishes; falsoTicket is regenerated by the numeroTicket setter rather than copied.
        /// </summary>
        internal void leerRegistroCompleto(RegistroCandidatos r)
        {
            Id = r.Id;
            nif = r.nif;
            nombre = r.nombre;
            horaCita = r.horaCita;
            estado = r.estado;
            horaCalculada = r.horaCalculada;
            horaAtendido = r.horaAtendido;
            horaPresente = r.horaPresente;
            horaCalculada2 = r.horaCalculada2;
            turno = r.turno;
            citaMultiple = r.citaMultiple;
            numeroTicket = r.numeroTicket;
            cola = r.cola;
            this.operador = r.operador;
            horaFinalizado = r.horaFinalizado;
            codigoEstadistico = r.codigoEstadistico;
            citaVinculada = r.citaVinculada;
            codigoGestor = r.codigoGestor;
            mesa = r.mesa;
            NIU = r.NIU;
            horaEstimada = r.horaEstimada;
        }



        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // Writes twenty fields: the same first eighteen as the parsed layout, then mesa
                // and NIU in that order, with no horaEstimada. Dates are formatted by
                // Fecha.javaTimeStamp.
                sb.Append(Id.ToString()).Append('|');
                sb.Append(nif).Append('|');
                sb.Append(nombre).Append('|');
                sb.Append(Fecha.javaTimeStamp(horaCita)).Append('|');
                sb.Append(estado).Append('|');
                sb.Append(Fecha.javaTimeStamp(horaCalculada)).Append('|');
                sb.Append(Fecha.javaTimeStamp(horaAtendido)).Append('|');
                sb.Append(Fecha.javaTimeStamp(horaPresente)).Append('|');
                sb.Append(Fecha.javaTimeStamp(horaCalculada2)).Append('|');
                sb.Append(turno).Append('|');
                sb.Append(citaMultiple.ToString()).Append('|');
                sb.Append(numeroTicket).Append('|');
                sb.Append(cola).Append('|');
                sb.Append(this.operador).Append('|');
                sb.Append(Fecha.javaTimeStamp(horaFinalizado)).Append('|');
                sb.Append(codigoEstadistico).Append('|');
                sb.Append(citaVinculada).Append('|');
                sb.Append(codigoGestor).Append('|');
                sb.Append(mesa).Append('|');
                sb.Append(NIU);
            }
            catch (Exception e)
            {
                // If a getter throws, for example on a DBNull nif, the error is logged and the
                // text built up to that point is returned.
                LogExcepcion.guardar("Error en RegistroCandidatos.ToString", e);
            }
            return sb.ToString();
        }

        private string creaFalsoTicket(string p)
        {
            string[] componentes;

            // Blank tickets give "". Otherwise the part after the first '-' is left-padded with
            // zeros to three characters: "A-7" gives "A-007" and "A-12" gives "A-012". A missing,
            // empty or longer-than-three second part returns p unchanged, and anything after a
            // second '-' is dropped, so "A-1-2" gives "A-001".
            if (p.Trim() == "")
                return "";
            componentes = p.Split('-');
            if (componentes.Length < 2 || componentes[1].Length == 0 || componentes[1].Length > 3)
                return p;
            return componentes[0] + "-" + ceros.Substring(0, 3 - componentes[1].Length) + componentes[1];
        }

        internal void cambiaEstado(string estado, DateTime horaPresente, DateTime horaCalculada)
        {
            this.estado = estado;
            // A single-space estado resets the candidate and ignores both time arguments.
            // numeroTicket becomes " ", so falsoTicket becomes "" because " " trims to empty, and
            // both times become Fecha.fechaVacia.
            if (estado == " ")
            {
                numeroTicket = " ";
                this.horaPresente = Fecha.fechaVacia;
                this.horaCalculada = Fecha.fechaVacia;
            }
            else
            {
                this.horaPresente = horaPresente;
                this.horaCalculada = horaCalculada;
            }
            // States " " and "P" also clear mesa to " ".
            if (estado == " " || estado == "P")
            {
                mesa = " ";
            }
            // The change is sent for every state, through the MiniGestor that its constructor
            // stored in Global.gestor.
            Global.gestor.comunicaCambioEstado(this);
        }

        public void forzarEstado(string estado)
        {
            // Unlike cambiaEstado, this leaves times and ticket untouched and clears mesa for any
            // state.
            this.estado = estado;
            mesa = " ";
            Global.gestor.comunicaCambioEstado(this);
        }

        public bool tieneTicket()
        {
            // Needs more than two non-blank characters: "A-1" counts, while " " and "" do not.
            return (numeroTicket.Trim().Length > 2);
        }

        public Boolean estadoVacio()
        { 
            // String.CompareTo is culture-sensitive; "" and " " sort before "A" and count as
            // empty, while "A" and later letters do not.
            return (estado.CompareTo("A")<0); 
        }

        public bool esCitaPrevia()
        {
            // True only when the trimmed NIU is longer than seven characters; a null NIU reads as
            // "" and gives false.
            return (NIU.Trim().Length>7);
        }
    }
}
