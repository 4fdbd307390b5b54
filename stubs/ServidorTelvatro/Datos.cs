using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ServidorTelvatro
{
    /// <summary>
    /// Un operador de operadores.txt: login|nombre|modo|colas|colasReenvio|favoritas|colaCero|noiden
    /// </summary>
    public class Operador
    {
        public string login;
        public string nombre;
        public string modo;
        public List<string> colas = new List<string>();
        public string colasReenvio;
        public string favoritas;
        public string colaCero;
        public string noiden;
    }

    /// <summary>
    /// Una cola de colas.txt, guardada como el registro de 17 campos que se manda a los clientes
    /// </summary>
    public class Cola
    {
        public string[] campos;
        public int ultimoTique;

        public string letra { get { return campos[1]; } }
        public string descripcion { get { return campos[2].Trim(); } }
        public string codigoEstadistico { get { return campos[6].Trim(); } }
        public string registro { get { return string.Join("|", campos); } }
    }

    /// <summary>
    /// Una cita del día o un tique: el registro de 21 campos de RegistroCandidatos, con las fechas
    /// como texto "yyyy-MM-dd HH:mm:ss". Estados: " " sin tique, "P" presente en espera,
    /// "X" vinculada a otra, "A" enviada a una mesa, "F" finalizada.
    /// </summary>
    public class Candidato
    {
        public int id;
        public string nif = "", nombre = "", horaCita = "", estado = " ", horaCalculada = "";
        public string horaAtendido = "", horaPresente = "", horaCalculada2 = "", turno = "";
        public int citaMultiple = 1;
        public string numeroTicket = " ", cola = "", operador = "", horaFinalizado = "";
        public string codigoEstadistico = "", citaVinculada = "", codigoGestor = "", NIU = "";
        public string mesa = "", horaEstimada = "";

        //Solo del servidor: orden de llegada a la espera y mesa a la que va dirigido ("" cualquiera)
        public long orden;
        public string mesaReservada = "";
        public string nota;

        public string registro()
        {
            return string.Join("|", id.ToString(), nif, nombre, horaCita, estado, horaCalculada,
                horaAtendido, horaPresente, horaCalculada2, turno, citaMultiple.ToString(), numeroTicket,
                cola, operador, horaFinalizado, codigoEstadistico, citaVinculada, codigoGestor, NIU, mesa,
                horaEstimada);
        }

        /// <summary>
        /// Lee los campos en el orden de RegistroCandidatos.ToString (lo que manda el minigestor)
        /// </summary>
        public void leerDelGestor(string[] c)
        {
            nif = c[1]; nombre = c[2]; horaCita = c[3]; estado = c[4]; horaCalculada = c[5];
            horaAtendido = c[6]; horaPresente = c[7]; horaCalculada2 = c[8]; turno = c[9];
            citaMultiple = int.Parse(c[10]); numeroTicket = c[11]; cola = c[12]; operador = c[13];
            horaFinalizado = c[14]; codigoEstadistico = c[15]; citaVinculada = c[16];
            codigoGestor = c[17]; mesa = c[18]; NIU = c[19];
        }
    }

    /// <summary>
    /// Los datos del servidor, leídos de los ficheros de texto de su carpeta
    /// (líneas vacías y las que empiezan por '#' se saltan)
    /// </summary>
    public class Datos
    {
        public string carpeta;
        public string carpetaDescargas;
        public Dictionary<string, Operador> operadores = new Dictionary<string, Operador>(StringComparer.OrdinalIgnoreCase);
        public List<Cola> colas = new List<Cola>();
        public List<string> categorias = new List<string>();
        public List<Candidato> candidatos = new List<Candidato>();
        public List<string> huecos = new List<string>();
        public List<string> productos = new List<string>();
        public string turno = DateTime.Now.Hour < 15 ? "M" : "T";
        private long ordenes = 0;

        public Datos(string carpeta)
        {
            this.carpeta = carpeta;
            carpetaDescargas = Path.Combine(carpeta, "descargas");
            foreach (string[] c in lineas("operadores.txt"))
            {
                Operador op = new Operador();
                op.login = c[0].Trim().ToUpper();
                op.nombre = c[1];
                op.modo = c[2];
                op.colas.AddRange(c[3].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                op.colasReenvio = c[4];
                op.favoritas = c[5];
                op.colaCero = c[6];
                op.noiden = c[7];
                operadores[op.login] = op;
            }
            cargarColas();
            foreach (string[] c in lineas("categorias.txt"))
            {
                categorias.Add(string.Join("|", c));
            }
            foreach (string[] c in lineas("huecos.txt"))
            {
                huecos.Add(string.Join("|", c));
            }
            cargarCitas();
        }

        /// <summary>
        /// Lee (o vuelve a leer) colas.txt; el contador de tiques de cada cola es su campo 4
        /// y se conserva al releer
        /// </summary>
        public void cargarColas()
        {
            List<Cola> nuevas = new List<Cola>();
            foreach (string[] c in lineas("colas.txt"))
            {
                Cola nueva = new Cola();
                nueva.campos = c;
                Cola anterior = cola(nueva.letra);
                nueva.ultimoTique = anterior != null ? anterior.ultimoTique : int.Parse(c[4]);
                nuevas.Add(nueva);
            }
            colas = nuevas;
        }

        /// <summary>
        /// citas.txt: hora|nif|nombre|cola|estado|tique|vinculada|niu. Las citas con la misma
        /// vinculada (el tique de la que está presente) forman una cita múltiple.
        /// </summary>
        private void cargarCitas()
        {
            foreach (string[] c in lineas("citas.txt"))
            {
                Candidato cand = new Candidato();
                cand.id = candidatos.Count + 1;
                cand.horaCita = DateTime.Today.Add(TimeSpan.Parse(c[0])).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                cand.nif = c[1];
                cand.nombre = c[2];
                cand.cola = c[3];
                cand.estado = c[4] == "" ? " " : c[4];
                cand.numeroTicket = c[5] == "" ? " " : c[5];
                cand.citaVinculada = c[6];
                cand.NIU = c[7];
                cand.turno = turno;
                Cola cola = this.cola(cand.cola);
                cand.codigoEstadistico = cola != null ? cola.codigoEstadistico : "";
                if (cand.estado == "P")
                {
                    ponerEnEspera(cand);
                }
                candidatos.Add(cand);
            }
            foreach (Candidato cand in candidatos)
            {
                if (cand.citaVinculada != "")
                {
                    cand.citaMultiple = candidatos.FindAll(x => x.citaVinculada == cand.citaVinculada).Count;
                }
            }
        }

        private IEnumerable<string[]> lineas(string fichero)
        {
            foreach (string linea in File.ReadAllLines(Path.Combine(carpeta, fichero), Encoding.UTF8))
            {
                if (linea.Trim().Length > 0 && !linea.StartsWith("#"))
                {
                    yield return linea.Split('|');
                }
            }
        }

        public Cola cola(string letra)
        {
            return colas.Find(c => c.letra == letra);
        }

        public Candidato candidato(string id)
        {
            int n;
            return int.TryParse(id, out n) ? candidatos.Find(c => c.id == n) : null;
        }

        public static string ahora()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Un tique nuevo en la cola, con el siguiente número (como "A-7"), presente en espera
        /// </summary>
        public Candidato nuevoTique(Cola cola, string nif, string nombre, string hora, string gestor)
        {
            Candidato cand = new Candidato();
            cand.id = candidatos.Count == 0 ? 1 : candidatos[candidatos.Count - 1].id + 1;
            cand.nif = nif;
            cand.nombre = nombre;
            cand.horaCita = hora;
            cand.turno = turno;
            cand.cola = cola.letra;
            cand.codigoEstadistico = cola.codigoEstadistico;
            cand.codigoGestor = gestor;
            cand.numeroTicket = cola.letra + "-" + (++cola.ultimoTique);
            ponerEnEspera(cand);
            candidatos.Add(cand);
            return cand;
        }

        /// <summary>
        /// Pone el tique al final de la espera de su cola
        /// </summary>
        public void ponerEnEspera(Candidato cand)
        {
            cand.estado = "P";
            cand.mesa = "";
            cand.operador = "";
            cand.orden = ++ordenes;
            if (cand.horaPresente == "")
            {
                cand.horaPresente = ahora();
                cand.horaCalculada = cand.horaPresente;
            }
        }
    }
}
