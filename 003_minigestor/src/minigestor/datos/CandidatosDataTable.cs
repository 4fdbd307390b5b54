/*
 * Defines the Candidatos table schema in code: InitClass creates the columns in a fixed order
 * between BeginInit and EndInit, then caps the string lengths. Overriding NewRowFromBuilder makes
 * every row the table builds a RegistroCandidatos. That is why the indexer, enumRegistros and
 * NewCandidatosRow can cast rows without checks. A new row is made with NewCandidatosRow and
 * inserted with AddCandidatosRow.
 */
#pragma warning disable 1591

namespace minigestor.datos {
    using System;
    using System.Data;
    using System.Collections.Generic;
    
    
    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    public class CandidatosDataTable : global::System.Data.DataTable {
        
        /// <summary>
        /// Public handles to each column, filled in by InitClass. They let code reach a column
        /// directly instead of looking it up by name.
        /// </summary>
        public System.Data.DataColumn columnId;
        
        public System.Data.DataColumn columnNif;
        
        public System.Data.DataColumn columnNombre;
        
        public System.Data.DataColumn columnHoraCita;
        
        public System.Data.DataColumn columnEstado;
        
        public System.Data.DataColumn columnHoraCalculada;
        
        public System.Data.DataColumn columnHoraAtendido;
        
        public System.Data.DataColumn columnHoraPresente;
        
        public System.Data.DataColumn columnHoraCalculada2;
        
        public System.Data.DataColumn columnTurno;
        
        public System.Data.DataColumn columnCitaMultiple;
        
        public System.Data.DataColumn columnNumeroTicket;
        
        public System.Data.DataColumn columnCola;
        
        public System.Data.DataColumn columnOperador;
        
        public System.Data.DataColumn columnHoraFinalizado;
        
        public System.Data.DataColumn columnCodigoEstadistico;
        
        public System.Data.DataColumn columnCitaVinculada;
        
        public System.Data.DataColumn columnCodigoGestor;
        
        public System.Data.DataColumn columnNIU;
        
        public System.Data.DataColumn columnMesa;
        
        public System.Data.DataColumn columnHoraEstimada;
        
        public System.Data.DataColumn columnFalsoTicket;

        
        #region Constructors
        
        /// <summary>
        /// The table name is set before the columns are built. BeginInit and EndInit bracket the
        /// schema setup so the table finishes initialising only once all columns exist.
        /// </summary>
        public CandidatosDataTable() {
            this.TableName = "Candidatos";
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        #endregion
        
        #region Schema and Code Initialization
        private void InitClass() {
            // The order of these Add calls fixes each column's ordinal. Reordering them changes
            // positional access to the columns.
            this.columnId = new System.Data.DataColumn("Id", typeof(int), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnId);

            this.columnNif = new System.Data.DataColumn("Nif", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnNif);

            this.columnNombre = new System.Data.DataColumn("Nombre", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnNombre);

            this.columnHoraCita = new System.Data.DataColumn("HoraCita", typeof(System.DateTime), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnHoraCita);

            this.columnEstado = new System.Data.DataColumn("Estado", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnEstado);

            // DateTime and Int32 columns accept DBNull by default, so a row can leave these times
            // or counts empty.
            this.columnHoraCalculada = new System.Data.DataColumn("HoraCalculada", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnHoraCalculada);

            this.columnHoraAtendido = new System.Data.DataColumn("HoraAtendido", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnHoraAtendido);

            this.columnHoraPresente = new System.Data.DataColumn("HoraPresente", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnHoraPresente);

            this.columnHoraCalculada2 = new System.Data.DataColumn("HoraCalculada2", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnHoraCalculada2);

            this.columnTurno = new System.Data.DataColumn("Turno", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnTurno);

            this.columnCitaMultiple = new System.Data.DataColumn("CitaMultiple", typeof(global::System.Int32), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnCitaMultiple);

            this.columnNumeroTicket = new System.Data.DataColumn("NumeroTicket", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnNumeroTicket);

            this.columnCola = new System.Data.DataColumn("Cola", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnCola);

            this.columnOperador = new System.Data.DataColumn("Operador", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnOperador);

            this.columnHoraFinalizado = new System.Data.DataColumn("HoraFinalizado", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnHoraFinalizado);

            this.columnCodigoEstadistico = new System.Data.DataColumn("CodigoEstadistico", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnCodigoEstadistico);

            this.columnCitaVinculada = new System.Data.DataColumn("CitaVinculada", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnCitaVinculada);

            this.columnCodigoGestor = new System.Data.DataColumn("CodigoGestor", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnCodigoGestor);

            this.columnNIU = new System.Data.DataColumn("NIU", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnNIU);

            this.columnMesa = new System.Data.DataColumn("Mesa", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnMesa);

            this.columnHoraEstimada = new System.Data.DataColumn("HoraEstimada", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnHoraEstimada);

            this.columnFalsoTicket = new System.Data.DataColumn("FalsoTicket", typeof(string), null, System.Data.MappingType.Element);
            base.Columns.Add(this.columnFalsoTicket);
            // DataTable rejects a longer string in these columns with an ArgumentException. For
            // example, Estado and Turno hold one character and Cola holds two. NumeroTicket and
            // FalsoTicket have no cap.
            this.columnNif.MaxLength = 20;
            this.columnNombre.MaxLength = 40;
            this.columnEstado.MaxLength = 1;
            this.columnTurno.MaxLength = 1;
            this.columnCola.MaxLength = 2;
            this.columnOperador.MaxLength = 12;
            this.columnCodigoEstadistico.MaxLength = 4;
            this.columnCitaVinculada.MaxLength = 19;
            this.columnCodigoGestor.MaxLength = 10;
            this.columnNIU.MaxLength = 20;
            this.columnMesa.MaxLength = 10;
        }

        #endregion

        public RegistroCandidatos this[int index] {
            get {
                // DataRowCollection throws IndexOutOfRangeException for an index outside
                // 0..Count-1.
                return ((RegistroCandidatos)(this.Rows[index]));
            }
        }

        /// <summary>
        /// Iteration is lazy and walks Rows directly. Adding or removing rows while a caller is
        /// still looping throws InvalidOperationException.
        /// </summary>
        public IEnumerable<RegistroCandidatos> enumRegistros()
        {
            foreach (RegistroCandidatos r in this.Rows)
            {
                yield return r;
            }
        }
        
        /// <summary>
        /// The row type used everywhere in this table is set here. Any row that NewRow creates is a
        /// RegistroCandidatos.
        /// </summary>
        protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder) {
            return new RegistroCandidatos(builder);
        }
        
        /// <summary>
        /// The row is returned detached and must go through AddCandidatosRow to become part of the
        /// table.
        /// </summary>
        public RegistroCandidatos NewCandidatosRow() {
            return ((RegistroCandidatos)(this.NewRow()));
        }

        /// <summary>
        /// Rows.Add throws if the row belongs to another table or has already been added.
        /// </summary>
        internal void AddCandidatosRow(RegistroCandidatos fila) {
            this.Rows.Add(fila);
        }
    }
}

#pragma warning restore 1591
