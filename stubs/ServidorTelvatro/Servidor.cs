/*
 * Runs a TCP server that hands out waiting visitor tickets to connected desks and answers desk,
 * minigestor and loader messages, keeping all state in memory under a lock on the Servidor object.
 * escuchar starts a background thread per accepted connection; atender reads "CCCtext" lines,
 * skips lines without a three-digit code, and passes the rest to mensaje, which routes them by
 * code threshold to cargador, gestor, conexionMesa or mesa. After desk messages, and after some
 * minigestor and console orders, repartir gives each desk in the LIBRE state the waiting ticket
 * with the lowest orden that is either reserved for that desk or unreserved and in one of its
 * operator's queues. enviarCliente then moves the desk to ESPERANDO, and ponerEstado reports the
 * change to every minigestor. When a connection closes, it is removed from the minigestors, and
 * any desk it held is set back to PREVIO and dropped. The administrator's console orders arrive
 * through orden, which takes the same lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ServidorTelvatro
{
    /// <summary>
    /// Una conexión TCP: una mesa (operador), un minigestor o un cargador
    /// </summary>
    public class Conexion
    {
        public TcpClient cliente;
        public NetworkStream flujo;
        public Mesa mesa;
        public string numeroGestor;

        public void enviar(int codigo, string texto)
        {
            string linea = string.Format("{0:000}{1}", codigo, texto);
            Console.WriteLine("-> " + this + ": " + linea);
            escribir(Encoding.UTF8.GetBytes(linea + "\r\n"));
        }

        public void escribir(byte[] bytes)
        {
            try
            {
                flujo.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                //La conexión se ha perdido: su hilo de lectura la cierra
            }
        }

        public override string ToString()
        {
            if (mesa != null) return "mesa " + mesa.numero;
            if (numeroGestor != null) return "gestor " + numeroGestor;
            return cliente.Client.RemoteEndPoint.ToString();
        }
    }

    /// <summary>
    /// Una mesa conectada
    /// </summary>
    public class Mesa
    {
        public string numero;
        public Operador operador;
        public Conexion conexion;
        public int estado = Estado.PREVIO;
        public Candidato actual;
        public List<Candidato> vinculados = new List<Candidato>();
    }

    /// <summary>
    /// El reparto de tiques entre las mesas y el protocolo de mesas, minigestores y cargador.
    /// Todo el estado se guarda en memoria y se toca con el bloqueo de este objeto.
    /// </summary>
    public class Servidor
    {
        private Datos datos;
        private string oficina, margenRetraso, margenPenalizacion;
        private List<Mesa> mesas = new List<Mesa>();
        private List<Conexion> gestores = new List<Conexion>();
        private int ultimoGestor = 0;
        private int ultimoMensaje = 0;

        public Servidor(Datos datos, string oficina, string margenRetraso, string margenPenalizacion)
        {
            this.datos = datos;
            this.oficina = oficina;
            this.margenRetraso = margenRetraso;
            this.margenPenalizacion = margenPenalizacion;
        }

        #region Conexiones

        public void escuchar(IPAddress direccion, int puerto)
        {
            TcpListener escucha = new TcpListener(direccion, puerto);
            escucha.Start();
            Thread hilo = new Thread(() =>
            {
                while (true)
                {
                    Conexion con = new Conexion();
                    con.cliente = escucha.AcceptTcpClient();
                    con.flujo = con.cliente.GetStream();
                    Thread lector = new Thread(() => atender(con));
                    lector.IsBackground = true;
                    lector.Start();
                }
            });
            hilo.IsBackground = true;
            hilo.Start();
        }

        private void atender(Conexion con)
        {
            Console.WriteLine("Conexion de " + con);
            try
            {
                StreamReader lector = new StreamReader(con.flujo, Encoding.UTF8);
                string linea;
                while ((linea = lector.ReadLine()) != null)
                {
                    int codigo;
                    if (linea.Length < 3 || !int.TryParse(linea.Substring(0, 3), out codigo))
                    {
                        continue;
                    }
                    lock (this)
                    {
                        if (codigo != CodMesa.ESTOY_VIVO)
                        {
                            Console.WriteLine("<- " + con + ": " + linea);
                        }
                        try
                        {
                            mensaje(con, codigo, linea.Substring(3));
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Mensaje no procesado: " + ex.Message);
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (this)
            {
                Console.WriteLine("Desconexion de " + con);
                gestores.Remove(con);
                if (con.mesa != null)
                {
                    ponerEstado(con.mesa, Estado.PREVIO, null);
                    mesas.Remove(con.mesa);
                }
            }
            con.cliente.Close();
        }

        private void mensaje(Conexion con, int codigo, string texto)
        {
            if (codigo >= CodCargador.COD_ENVIO_VERSION)
            {
                cargador(con, codigo, texto);
            }
            else if (codigo >= CodGestor.CONEXION)
            {
                gestor(con, codigo, texto.Split('|'));
            }
            else if (codigo == CodMesa.CONEXION)
            {
                conexionMesa(con, texto.Split('|'));
            }
            else if (con.mesa != null)
            {
                mesa(con.mesa, codigo, texto.Split('|'));
            }
        }

        private static string campo(string[] c, int i)
        {
            return i < c.Length ? c[i] : "";
        }

        private static string resto(string[] c, int desde)
        {
            return desde < c.Length ? string.Join("|", c, desde, c.Length - desde) : "";
        }

        #endregion

        #region Mesas

        /// <summary>
        /// CONEXION "mesa|operador|estado|version"
        /// </summary>
        private void conexionMesa(Conexion con, string[] c)
        {
            Operador op;
            if (!datos.operadores.TryGetValue(campo(c, 1).Trim(), out op))
            {
                con.enviar(MsgMesa.OPERADOR_NO_IDENTIFICADO, "");
                return;
            }
            string numero = campo(c, 0).Trim();
            Mesa m = mesas.Find(x => x.numero == numero);
            if (m != null && m.conexion != con)
            {
                con.enviar(MsgMesa.MESA_YA_CONECTADA, "");
                return;
            }
            if (m == null)
            {
                m = new Mesa();
                m.numero = numero;
                m.conexion = con;
                mesas.Add(m);
            }
            m.operador = op;
            con.mesa = m;

            //En una reconexión la mesa manda el estado que tenía
            int estado;
            if (!int.TryParse(campo(c, 2), out estado) || estado < Estado.CONECTADO)
            {
                estado = Estado.CONECTADO;
            }
            con.enviar(MsgMesa.CONEXION_ACEPTADA, string.Join("|", op.nombre, op.modo, estado.ToString(), "1",
                oficina, op.favoritas, op.colaCero, op.noiden));
            enviarColas(con, MsgMesa.REGISTRO_COLAS);
            foreach (string cat in datos.categorias)
            {
                con.enviar(MsgMesa.CATEGORIA_ESTADISTICA, cat);
            }
            con.enviar(MsgMesa.CATEGORIA_ESTADISTICA, "FIN_REGISTROS");
            ponerEstado(m, estado, null);
            repartir();
        }

        private void enviarColas(Conexion con, int codigo)
        {
            foreach (Cola cola in datos.colas)
            {
                con.enviar(codigo, cola.registro);
            }
            con.enviar(codigo, "FIN_REGISTROS");
        }

        /// <summary>
        /// Lo que manda una mesa identificada: "mesa|operador|..."
        /// </summary>
        private void mesa(Mesa m, int codigo, string[] c)
        {
            Conexion con = m.conexion;
            Candidato cand;
            Cola cola;
            switch (codigo)
            {
                case CodMesa.ESTOY_VIVO:
                    break;
                case CodMesa.INICIO:
                    cand = datos.candidato(campo(c, 2));
                    if (cand != null)
                    {
                        m.actual = cand;
                    }
                    ponerEstado(m, Estado.TRABAJANDO, null);
                    break;
                case CodMesa.LIBRE_A_INICIO:
                    ponerEstado(m, Estado.ESPERANDO, null);
                    break;
                case CodMesa.LIBRE:
                case CodMesa.TRABAJO_A_LIBRE:
                    finalizar(m, datos.candidato(campo(c, 2)));
                    ponerEstado(m, Estado.LIBRE, null);
                    break;
                case CodMesa.TRABAJO_A_DESCANSO:
                    finalizar(m, datos.candidato(campo(c, 2)));
                    ponerEstado(m, Estado.DESCANSANDO, null);
                    break;
                case CodMesa.TRABAJO_A_TRABAJO:
                    finalizar(m, datos.candidato(campo(c, 2)));
                    ponerEstado(m, Estado.TRABAJANDO, null);
                    break;
                case CodMesa.CAMBIO_ESTADO:
                case CodMesa.DESCANSO_A_LIBRE:
                    if (m.estado == Estado.ESPERANDO)
                    {
                        //El visitante llamado no se ha presentado
                        finalizar(m, m.actual);
                    }
                    ponerEstado(m, Estado.LIBRE, null);
                    break;
                case CodMesa.LIBRE_A_DESCANSO:
                    if (m.estado == Estado.ESPERANDO && m.actual != null)
                    {
                        devolver(m);
                    }
                    ponerEstado(m, Estado.DESCANSANDO, null);
                    break;
                case CodMesa.CONFIRMAR_DESCANSO:
                    ponerEstado(m, Estado.DESCANSANDO, null);
                    break;
                case CodMesa.MENSAJE_AL_ADMINISTRADOR:
                case CodMesa.MENSAJE_AL_GESTOR:
                    Console.WriteLine("MENSAJE de la mesa " + m.numero + " (" + m.operador.login + ") al "
                        + (codigo == CodMesa.MENSAJE_AL_GESTOR ? "gestor" : "administrador") + ": " + resto(c, 2));
                    con.enviar(MsgMesa.MENSAJE_RECIBIDO, "");
                    break;
                case CodMesa.MENSAJE_RECIBIDO:
                    Console.WriteLine("La mesa " + m.numero + " ha recibido el mensaje " + campo(c, 2));
                    break;
                case CodMesa.ENVIO_REG_PRODUCTOS:
                    datos.productos.Add(resto(c, 2));
                    Console.WriteLine("PRODUCTO de la mesa " + m.numero + ": " + resto(c, 2));
                    break;
                case CodMesa.ENVIO_NOTA:
                    cand = datos.candidato(campo(c, 2));
                    if (cand != null)
                    {
                        cand.nota = resto(c, 3);
                    }
                    Console.WriteLine("NOTA de la mesa " + m.numero + " para la cita " + campo(c, 2) + ": " + resto(c, 3));
                    break;
                case CodMesa.ENVIO_MODIFICACION_CAT_REGISTRO:
                    cand = datos.candidato(campo(c, 2));
                    if (cand != null)
                    {
                        cand.codigoEstadistico = campo(c, 3);
                    }
                    Console.WriteLine("CATEGORIA " + campo(c, 3) + " para la cita " + campo(c, 2));
                    break;
                case CodMesa.ENVIO_FAVORITAS_ESTADISTICAS:
                    m.operador.favoritas = campo(c, 2);
                    Console.WriteLine("FAVORITAS de " + m.operador.login + ": " + campo(c, 2));
                    break;
                case CodMesa.SOLICITAR_ESTADO_COLAS:
                    con.enviar(MsgMesa.ESTADO_COLAS, m.operador.colasReenvio.Trim() != "" ? m.operador.colasReenvio : "NO AUTORIZADO");
                    break;
                case CodMesa.SOLICITO_LISTA_OPERADORES:
                    List<string> lista = new List<string>();
                    foreach (Mesa otra in mesas)
                    {
                        if (otra.operador.colas.Contains(campo(c, 2)))
                        {
                            lista.Add(otra.numero + "|" + otra.operador.nombre);
                        }
                    }
                    con.enviar(MsgMesa.LISTA_OPERADORES, string.Join("#", lista));
                    break;
                case CodMesa.SOLICITO_HUECO:
                    string hueco = datos.huecos.Find(h => h.StartsWith(campo(c, 2) + "|"));
                    if (hueco != null)
                    {
                        datos.huecos.Remove(hueco);
                        con.enviar(MsgMesa.HUECO_CONCEDIDO, hueco);
                    }
                    else
                    {
                        con.enviar(MsgMesa.HUECO_DENEGADO, campo(c, 2));
                    }
                    break;
                case CodMesa.REPONER_HUECO:
                    datos.huecos.Add(resto(c, 2));
                    break;
                case CodMesa.REENVIO_COLA:
                    //"cola|id|mesa": el tique pasa a la cola elegida, para la mesa elegida si la hay
                    cola = datos.cola(campo(c, 2));
                    cand = datos.candidato(campo(c, 3));
                    if (cola != null && cand != null)
                    {
                        cand.cola = cola.letra;
                        cand.codigoEstadistico = cola.codigoEstadistico;
                        cand.mesaReservada = campo(c, 4).Trim();
                        datos.ponerEnEspera(cand);
                    }
                    break;
                case CodMesa.REENVIO_SEGUNDA_COLA:
                    //"tique|id": el visitante pasa con su tique a su otra cita
                    cand = datos.candidato(campo(c, 3));
                    if (cand != null)
                    {
                        cand.numeroTicket = campo(c, 2);
                        datos.ponerEnEspera(cand);
                    }
                    break;
                case CodMesa.ENVIAR_RESUMEN_COLAS:
                    con.enviar(MsgMesa.PENDIENTES, resumenColas(m.operador));
                    break;
                case CodMesa.SOLICITO_AUTOENVIO_COLACERO:
                    //"nif|nombre|cola": un tique nuevo para esta mesa, si está libre
                    cola = datos.cola(campo(c, 4));
                    if (m.estado == Estado.LIBRE && cola != null)
                    {
                        nuevoTique(cola, campo(c, 2), campo(c, 3), m.operador.login, m.numero);
                    }
                    else
                    {
                        con.enviar(MsgMesa.ESTADO_BOTONCOLACERO, "");
                    }
                    break;
            }
            repartir();
        }

        private string resumenColas(Operador op)
        {
            if (op.colas.Count == 0)
            {
                return "CerrarBoton";
            }
            List<string> lineas = new List<string>();
            int total = 0;
            foreach (string letra in op.colas)
            {
                int n = datos.candidatos.FindAll(x => x.estado == "P" && x.cola == letra).Count;
                Cola cola = datos.cola(letra);
                lineas.Add(letra + " - " + (cola != null ? cola.descripcion : "") + ": " + n);
                total += n;
            }
            return total == 0 ? "" : string.Join("#", lineas);
        }

        private void finalizar(Mesa m, Candidato cand)
        {
            if (cand == null) return;
            cand.estado = "F";
            cand.horaFinalizado = Datos.ahora();
            if (m.actual == cand)
            {
                m.actual = null;
            }
        }

        /// <summary>
        /// La mesa no atiende al visitante que esperaba: su tique vuelve a la espera, en su sitio
        /// </summary>
        private void devolver(Mesa m)
        {
            m.actual.estado = "P";
            m.actual.mesa = "";
            m.actual.operador = "";
            foreach (Candidato v in m.vinculados)
            {
                v.mesa = "";
            }
            m.actual = null;
            m.vinculados.Clear();
        }

        private void ponerEstado(Mesa m, int estado, string registro)
        {
            bool cambia = m.estado != estado;
            m.estado = estado;
            if (cambia || registro != null)
            {
                aGestores(MsgGestor.CAMBIO_ESTADO_MESA, m.numero + "|" + estado + (registro != null ? "|" + registro : ""));
            }
        }

        /// <summary>
        /// A cada mesa libre se le manda el tique más antiguo de los que la esperan: los dirigidos a
        /// ella y los de las colas que atiende su operador
        /// </summary>
        private void repartir()
        {
            foreach (Mesa m in mesas)
            {
                if (m.estado != Estado.LIBRE) continue;
                Candidato elegido = null;
                foreach (Candidato cand in datos.candidatos)
                {
                    if (cand.estado == "P" && (cand.mesaReservada == m.numero || (cand.mesaReservada == "" && m.operador.colas.Contains(cand.cola)))
                        && (elegido == null || cand.orden < elegido.orden))
                    {
                        elegido = cand;
                    }
                }
                if (elegido != null)
                {
                    enviarCliente(m, elegido);
                }
            }
        }

        /// <summary>
        /// CLIENTE_ENVIADO, NUEVO_CONTRIBUYENTEVINCULADO de cada cita vinculada y
        /// MENSAJE_RECIBIDO_MASCITAS si el visitante tiene otra cita esperando en otra cola
        /// </summary>
        private void enviarCliente(Mesa m, Candidato cand)
        {
            m.vinculados = cand.citaVinculada.Trim() == "" ? new List<Candidato>() :
                datos.candidatos.FindAll(v => v != cand && v.citaVinculada == cand.citaVinculada && v.citaMultiple > 1 && v.estado == "X");
            cand.estado = "A";
            cand.mesa = m.numero;
            cand.operador = m.operador.login;
            cand.horaAtendido = Datos.ahora();
            cand.mesaReservada = "";
            m.actual = cand;

            string gestor = cand.codigoGestor.Trim() != "" ? cand.codigoGestor : "_";
            int citas = 1 + m.vinculados.Count;
            m.conexion.enviar(MsgMesa.CLIENTE_ENVIADO, mensajeCliente(cand, citas, cand.numeroTicket, gestor));
            foreach (Candidato v in m.vinculados)
            {
                v.mesa = m.numero;
                v.operador = m.operador.login;
                string tique = v.numeroTicket.Trim() != "" ? v.numeroTicket : cand.numeroTicket;
                m.conexion.enviar(MsgMesa.NUEVO_CONTRIBUYENTEVINCULADO, mensajeCliente(v, citas, tique, gestor));
            }
            if (cand.nif.Trim().Length > 2 && !cand.nif.StartsWith("XXX"))
            {
                Candidato otra = datos.candidatos.Find(x => x != cand && x.nif == cand.nif && x.cola != cand.cola
                    && !m.vinculados.Contains(x) && (x.estado.Trim() == "" || x.estado == "P"));
                if (otra != null)
                {
                    m.conexion.enviar(MsgMesa.MENSAJE_RECIBIDO_MASCITAS, otra.id + "|" + otra.cola);
                }
            }
            ponerEstado(m, Estado.ESPERANDO, cand.registro());
        }

        private static string mensajeCliente(Candidato c, int citas, string tique, string gestor)
        {
            return string.Join("|", c.nif, c.nombre, citas.ToString(), c.cola, tique, c.id.ToString(), gestor);
        }

        /// <summary>
        /// Un tique nuevo, que se cuenta a todos los minigestores
        /// </summary>
        private Candidato nuevoTique(Cola cola, string nif, string nombre, string gestor, string mesaReservada)
        {
            Candidato cand = datos.nuevoTique(cola, nif, nombre, Datos.ahora(), gestor);
            cand.mesaReservada = mesaReservada;
            aGestores(MsgGestor.NUEVO_CANDIDATO, gestor + "|" + cand.registro());
            return cand;
        }

        #endregion

        #region Minigestores

        private void gestor(Conexion con, int codigo, string[] c)
        {
            Candidato cand;
            switch (codigo)
            {
                case CodGestor.CONEXION:
                    con.numeroGestor = (++ultimoGestor).ToString();
                    gestores.Add(con);
                    DateTime ahora = DateTime.Now;
                    con.enviar(MsgGestor.CONEXION_ACEPTADA, string.Join("|", con.numeroGestor, "", margenRetraso,
                        margenPenalizacion, datos.turno, "", ahora.ToString("HH:mm:ss", CultureInfo.InvariantCulture), ahora.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)));
                    break;
                case CodGestor.ENVIAR_TABLA_CANDIDATOS:
                    con.enviar(MsgGestor.NUMERO_CANDIDATOS, datos.candidatos.Count.ToString());
                    foreach (Candidato x in datos.candidatos)
                    {
                        con.enviar(MsgGestor.REGISTRO_CANDIDATOS, x.registro());
                    }
                    enviarColas(con, MsgGestor.REGISTRO_COLAS);
                    break;
                case CodGestor.ENVIO_NUEVO_CANDIDATO:
                    //"gestor|nif|nombre|hora|cola|S"
                    Cola cola = datos.cola(campo(c, 4));
                    if (cola != null)
                    {
                        Candidato nuevo = datos.nuevoTique(cola, campo(c, 1), campo(c, 2), campo(c, 3), campo(c, 0));
                        aGestores(MsgGestor.NUEVO_CANDIDATO, campo(c, 0) + "|" + nuevo.registro());
                    }
                    break;
                case CodGestor.ENVIO_MODIFICACION_CANDIDATO:
                    //"gestor|registro" con el registro en el orden de RegistroCandidatos.ToString
                    cand = datos.candidato(campo(c, 1));
                    if (cand != null && c.Length > 20)
                    {
                        string antes = cand.estado;
                        string[] registro = new string[c.Length - 1];
                        Array.Copy(c, 1, registro, 0, registro.Length);
                        cand.leerDelGestor(registro);
                        if (cand.estado == "P" && antes != "P")
                        {
                            datos.ponerEnEspera(cand);
                        }
                        aGestores(MsgGestor.MODIFICACION_CANDIDATO, cand.registro());
                        repartir();
                    }
                    break;
                case CodGestor.ENVIO_MANUAL_A_MESA:
                    //"id|mesa": el candidato va a esa mesa en cuanto esté libre
                    cand = datos.candidato(campo(c, 0));
                    if (cand != null)
                    {
                        if (cand.estado != "P")
                        {
                            datos.ponerEnEspera(cand);
                        }
                        cand.mesaReservada = campo(c, 1).Trim();
                        repartir();
                    }
                    break;
            }
        }

        private void aGestores(int codigo, string texto)
        {
            foreach (Conexion g in gestores)
            {
                g.enviar(codigo, texto);
            }
        }

        #endregion

        #region Cargador

        /// <summary>
        /// Las descargas del cargador desde la carpeta de descargas
        /// </summary>
        private void cargador(Conexion con, int codigo, string nombre)
        {
            string fichero = Path.Combine(datos.carpetaDescargas, Path.GetFileName(nombre.Trim()));
            try
            {
                switch (codigo)
                {
                    case CodCargador.MENSAJE_PEDIR_LISTA_ARCHIVOS:
                        if (nombre.Contains("."))
                        {
                            //con el nombre de un archivo, su versión
                            goto case CodCargador.MENSAJE_ENVIAR_ARCHIVO;
                        }
                        //con el nombre de un módulo, su zip si lo hay
                        con.enviar(CodCargador.COD_ENVIO_LISTA, File.Exists(fichero + ".zip") ? Path.GetFileName(fichero) + ".zip" : "");
                        break;
                    case CodCargador.MENSAJE_ENVIAR_ARCHIVO:
                        con.enviar(CodCargador.COD_ENVIO_VERSION, File.Exists(fichero) ? versionJava(fichero).ToString() : "0");
                        break;
                    case CodCargador.MENSAJE_LISTO_PARA_RECIBIR_ARCHIVO:
                        byte[] bytes = File.ReadAllBytes(fichero);
                        con.enviar(CodCargador.COD_ENVIO_ARCHIVO, bytes.Length + "|" + adler32(bytes));
                        break;
                    case CodCargador.MENSAJE_COMENZAR_ENVIO_ARCHIVO:
                        byte[] contenido = File.ReadAllBytes(fichero);
                        Console.WriteLine("-> " + con + ": " + contenido.Length + " bytes de " + fichero);
                        con.escribir(contenido);
                        break;
                }
            }
            catch (IOException)
            {
                con.enviar(CodCargador.COD_ERROR_TRANSFERENCIA, "");
            }
        }

        /// <summary>
        /// Fecha de última escritura en milisegundos desde 1970 (Java)
        /// </summary>
        private static long versionJava(string fichero)
        {
            return (File.GetLastWriteTimeUtc(fichero) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / 10000;
        }

        public static long adler32(byte[] bytes)
        {
            long a = 1, b = 0;
            foreach (byte x in bytes)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        #endregion

        #region Órdenes del administrador

        /// <summary>
        /// Una orden de la consola
        /// </summary>
        public void orden(string linea)
        {
            string[] p = linea.Trim().Split(new char[] { ' ' }, 3);
            string arg1 = campo(p, 1), arg2 = campo(p, 2);
            lock (this)
            {
                Mesa m = mesas.Find(x => x.numero == arg1);
                switch (p[0].ToLower())
                {
                    case "tique":
                        Cola cola = datos.cola(arg1.ToUpper());
                        if (cola == null) break;
                        string[] nifNombre = arg2.Split(new char[] { ' ' }, 2);
                        Candidato cand = nuevoTique(cola, campo(nifNombre, 0), campo(nifNombre, 1), "0", "");
                        Console.WriteLine("Tique " + cand.numeroTicket + " en la cola " + cola.letra);
                        repartir();
                        return;
                    case "turno":
                        datos.turno = arg1;
                        aGestores(MsgGestor.CAMBIO_TURNO, arg1);
                        return;
                    case "colas":
                        datos.cargarColas();
                        foreach (Mesa x in mesas)
                        {
                            if (m == null || x == m)
                            {
                                x.conexion.enviar(MsgMesa.COMIENZO_ENVIO_COLAS, "");
                                enviarColas(x.conexion, MsgMesa.REGISTRO_COLAS);
                            }
                        }
                        return;
                }
                if (m == null)
                {
                    Console.WriteLine("Ordenes: tique COLA [nif [nombre]] | mensaje MESA texto | gestor MESA texto | cierre MESA [texto]"
                        + " | reiniciar MESA | script MESA nombre [args] | colas [MESA] | turno M|T   (mesas conectadas: "
                        + string.Join(",", mesas.ConvertAll(x => x.numero)) + ")");
                    return;
                }
                switch (p[0].ToLower())
                {
                    case "mensaje":
                        m.conexion.enviar(MsgMesa.MENSAJE_DEL_ADMINISTRADOR, (++ultimoMensaje) + "|" + arg2);
                        break;
                    case "gestor":
                        m.conexion.enviar(MsgMesa.MENSAJE_DEL_GESTOR, (++ultimoMensaje) + "|" + arg2);
                        break;
                    case "cierre":
                        m.conexion.enviar(MsgMesa.CIERRE_URGENTE, arg2);
                        break;
                    case "reiniciar":
                        m.conexion.enviar(MsgMesa.REINICIAR, "");
                        break;
                    case "script":
                        m.conexion.enviar(MsgMesa.EJECUTA_SCRIPT, arg2.Replace(' ', '|'));
                        break;
                }
            }
        }

        #endregion
    }
}
