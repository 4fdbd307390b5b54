/*
 * Groups the integer message codes as constants in static classes, one per program and direction,
 * plus the desk states; values repeat across classes, e.g. 404 appears in three and 883 twice in
 * CodCargador, so a code is only meaningful together with its direction.
 */
namespace ServidorTelvatro
{
    /// <summary>
    /// Códigos que envía la mesa (COD_ENVIADO de operador)
    /// </summary>
    static class CodMesa
    {
        public const int ESTOY_VIVO = 0;
        public const int CONEXION = 1;
        public const int LIBRE = 2;
        public const int INICIO = 3;
        public const int TRABAJO_A_LIBRE = 4;
        public const int LIBRE_A_INICIO = 5;
        public const int CAMBIO_ESTADO = 6;
        public const int DESCANSO_A_LIBRE = 7;
        public const int LIBRE_A_DESCANSO = 13;
        public const int TRABAJO_A_DESCANSO = 14;
        public const int TRABAJO_A_TRABAJO = 15;
        public const int MENSAJE_AL_ADMINISTRADOR = 20;
        public const int REENVIO_COLA = 21;
        public const int ENVIO_REG_PRODUCTOS = 22;
        public const int MENSAJE_RECIBIDO = 24;
        public const int MENSAJE_AL_GESTOR = 25;
        public const int REENVIO_SEGUNDA_COLA = 26;
        public const int CONFIRMAR_DESCANSO = 27;
        public const int ENVIAR_RESUMEN_COLAS = 28;
        public const int SOLICITAR_ESTADO_COLAS = 30;
        public const int ENVIO_FAVORITAS_ESTADISTICAS = 31;
        public const int ENVIO_MODIFICACION_CAT_REGISTRO = 32;
        public const int SOLICITO_AUTOENVIO_COLACERO = 33;
        public const int SOLICITO_HUECO = 34;
        public const int REPONER_HUECO = 35;
        public const int SOLICITO_LISTA_OPERADORES = 36;
        public const int ENVIO_NOTA = 37;
    }

    /// <summary>
    /// Códigos que recibe la mesa (MSG_RECIBIDO de operador)
    /// </summary>
    static class MsgMesa
    {
        public const int OPERADOR_NO_IDENTIFICADO = 99;
        public const int MESA_YA_CONECTADA = 98;
        public const int CIERRE_URGENTE = 80;
        public const int REINICIAR = 81;
        public const int CONEXION_ACEPTADA = 1;
        public const int CLIENTE_ENVIADO = 2;
        public const int NUEVO_CONTRIBUYENTEVINCULADO = 3;
        public const int PENDIENTES = 4;
        public const int MENSAJE_DEL_ADMINISTRADOR = 20;
        public const int MENSAJE_DEL_GESTOR = 21;
        public const int MENSAJE_RECIBIDO = 22;
        public const int EJECUTA_SCRIPT = 23;
        public const int MENSAJE_RECIBIDO_MASCITAS = 24;
        public const int ESTADO_COLAS = 26;
        public const int CATEGORIA_ESTADISTICA = 27;
        public const int ESTADO_BOTONCOLACERO = 28;
        public const int HUECO_CONCEDIDO = 29;
        public const int HUECO_DENEGADO = 30;
        public const int LISTA_OPERADORES = 31;
        public const int COMIENZO_ENVIO_COLAS = 114;
        public const int REGISTRO_COLAS = 404;
    }

    /// <summary>
    /// Códigos que envía el minigestor (COD_ENVIADO de minigestor)
    /// </summary>
    static class CodGestor
    {
        public const int CONEXION = 401;
        public const int ENVIO_MANUAL_A_MESA = 404;
        public const int ENVIAR_TABLA_CANDIDATOS = 411;
        public const int ENVIO_NUEVO_CANDIDATO = 412;
        public const int ENVIO_MODIFICACION_CANDIDATO = 413;
    }

    /// <summary>
    /// Códigos que recibe el minigestor (MSG_RECIBIDO de minigestor)
    /// </summary>
    static class MsgGestor
    {
        public const int CONEXION_ACEPTADA = 401;
        public const int NUMERO_CANDIDATOS = 402;
        public const int REGISTRO_CANDIDATOS = 403;
        public const int REGISTRO_COLAS = 404;
        public const int NUEVO_CANDIDATO = 405;
        public const int MODIFICACION_CANDIDATO = 406;
        public const int CAMBIO_ESTADO_MESA = 407;
        public const int CAMBIO_TURNO = 410;
    }

    /// <summary>
    /// Códigos del cargador de módulos (las constantes de Cargador)
    /// </summary>
    static class CodCargador
    {
        //del cliente al servidor
        public const int MENSAJE_ENVIAR_ARCHIVO = 883;
        public const int MENSAJE_LISTO_PARA_RECIBIR_ARCHIVO = 884;
        public const int MENSAJE_COMENZAR_ENVIO_ARCHIVO = 885;
        public const int MENSAJE_PEDIR_LISTA_ARCHIVOS = 889;
        //del servidor al cliente
        public const int COD_ENVIO_VERSION = 880;
        public const int COD_ENVIO_ARCHIVO = 882;
        public const int COD_ENVIO_LISTA = 883;
        public const int COD_ERROR_TRANSFERENCIA = 889;
    }

    /// <summary>
    /// Estados de la mesa (ESTADO_OPERADOR de operador)
    /// </summary>
    static class Estado
    {
        public const int PREVIO = 0;
        public const int CONECTADO = 1;
        public const int LIBRE = 2;
        public const int ESPERANDO = 3;
        public const int TRABAJANDO = 4;
        public const int DESCANSANDO = 5;
    }
}
