/*
 * A ProcesoCliente variant whose start and special-finish hooks do nothing; only its finish
 * message differs.
 */
namespace operador
{
	/// <summary>
	/// Proceso simple sólo para trabajo asesorado
	/// </summary>
	public class ProcesoClienteSimple: operador.ProcesoCliente
	{
		public ProcesoClienteSimple(Principal central): base(central)
		{
			
		}
		override public void procesoInicial()
		{
		}
		override public void procesoFinalizacionEspecial() 
		{
		}
		override public string getMensajeFinalizacion()
		{
			// The fields are joined by '|': ticket 42 and queue 3 give "1|42|3".
			return "1|"+ticket +'|'+ colaActual.cola;
		}
	}
}
