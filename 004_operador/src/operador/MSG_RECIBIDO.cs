/*
 * Numeric codes for incoming message types. Members without a value take the previous member's
 * value plus one.
 */
namespace operador
{
    //Tipos de mensaje recibidos
    public enum MSG_RECIBIDO { OPERADOR_NO_IDENTIFICADO = 99,
							MESA_YA_CONECTADA = 98,
							CIERRE_URGENTE = 80,
							REINICIAR = 81, //Forzar a reiniciar el programa
							CONEXION_ACEPTADA = 1,
							CLIENTE_ENVIADO, //2
							NUEVO_CONTRIBUYENTEVINCULADO,  //3
							PENDIENTES ,//4
							MENSAJE_DEL_ADMINISTRADOR = 20,
							/// <summary>
							/// From here the values are implicit: MENSAJE_DEL_GESTOR is 21, up to
							/// LISTA_OPERADORES at 31. Inserting a member in this run shifts every
							/// later value.
							/// </summary>
							MENSAJE_DEL_GESTOR,
							MENSAJE_RECIBIDO,
							EJECUTA_SCRIPT,
							MENSAJE_RECIBIDO_MASCITAS,
							ESTADO_CITA,
							ESTADO_COLAS,
							CATEGORIA_ESTADISTICA,
							ESTADO_BOTONCOLACERO,
							HUECO_CONCEDIDO, //29
							HUECO_DENEGADO, //30
							LISTA_OPERADORES, //31
							LISTA_ADMINISTRADORES = 123,
                            COMIENZO_ENVIO_COLAS = 114,
							REGISTRO_COLAS = 404
						}; //Fin enumeración
}
