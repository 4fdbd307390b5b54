/*
 * Numeric codes for the messages the operator side sends. Every member has an explicit value and
 * the numbering has gaps, so each value stays fixed whatever members are added or moved.
 */
namespace operador {
	/// <summary>
	/// Códigos enviados por el operador
	/// </summary>
	public enum COD_ENVIADO {	ESTOY_VIVO=0, //Para mandar un mensaje vacío
							CONEXION = 1,
							LIBRE = 2, 
							INICIO = 3, 
							TRABAJO_A_LIBRE = 4,
							LIBRE_A_INICIO = 5,
							CAMBIO_ESTADO = 6,
							DESCANSO_A_LIBRE = 7,
							/// <summary>
							/// The sequence jumps from 7 to 13 here; later,
							/// SOLICITAR_LISTA_ADMINISTRADORES jumps from 37 to 124.
							/// </summary>
							LIBRE_A_DESCANSO = 13,
							TRABAJO_A_DESCANSO = 14,
							TRABAJO_A_TRABAJO = 15,
							MENSAJE_AL_ADMINISTRADOR = 20,
							REENVIO_COLA = 21,
							ENVIO_REG_PRODUCTOS = 22,
							ENVIO_ESTADO_NAVEGACION = 23,
							MENSAJE_RECIBIDO = 24,
							MENSAJE_AL_GESTOR = 25,
							REENVIO_SEGUNDA_COLA = 26,
							CONFIRMAR_DESCANSO = 27,
							ENVIAR_RESUMEN_COLAS = 28,
							ENVIAR_ESTADO_CITA = 29,
							SOLICITAR_ESTADO_COLAS = 30,
							ENVIO_FAVORITAS_ESTADISTICAS = 31,
							ENVIO_MODIFICACION_CAT_REGISTRO = 32,
							SOLICITO_AUTOENVIO_COLACERO = 33,
							SOLICITO_HUECO = 34,
							REPONER_HUECO = 35,
							SOLICITO_LISTA_OPERADORES = 36,
							ENVIO_NOTA = 37,
                            SOLICITAR_LISTA_ADMINISTRADORES = 124
					}; //Fin enumeración
}
