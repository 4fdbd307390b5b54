/*
 * Builds a client record from a pipe-separated message and runs the shared end-of-visit steps.
 * crearCliente splits the message into fields, looks up the named queue, creates a
 * ProcesoClienteSimple and derives an appointment time in milliseconds from the queue's average
 * time and the central's long-appointment percentage. procesoFinalizacion runs the subclass hook
 * first. Unless the visit was cancelled, it then notifies the central and, for queues with
 * statistical code "0", asks the operator for a category and sends it with the client Id.
 */
using System;
using System.Windows.Forms;

using telvatro.utiles;

namespace operador
{
    public abstract class ProcesoCliente {
    public String nif; 
    public String apellido;
    public String nifConyuge;
    public String apeConyuge;
    public String ticket;
    public int citas;
	
	public String gestor = "_";
    public int tiempoMedioCita = 20;
    public String Id = " " ; // id del contribuyente (por defecto espacio)

    private const int PROCESO_RENTA = 1;
    private const int PROCESO_NOTIFICACIONES = 2;
    protected Principal central;
    public ColeccionColas.Registro colaActual;
    public String msgOriginal;

    public DateTime horaInicio;

    public ProcesoCliente(Principal central) {
        this.central = central;

    }

    /// <summary>
    /// Expects at least seven fields: nif, surname, appointment count, queue code, ticket, Id and
    /// manager. Any exception during parsing or queue lookup is logged and null is returned, so
    /// callers must check for null.
    /// </summary>
    public static ProcesoCliente crearCliente(Principal central, String msg)
    {
        ProcesoCliente cliente;
        try
        {
            string[] parametros = msg.Split('|');
            string codigoCola = parametros[3];
            ColeccionColas.Registro cola = ColeccionColas.unica().get(codigoCola);
            cliente = new ProcesoClienteSimple(central);

            cliente.nif = parametros[0];
            cliente.apellido = parametros[1];
            cliente.citas = int.Parse(parametros[2]);
            cliente.ticket = parametros[4];
            cliente.Id = parametros[5];
            if (cliente.citas==0)
                cliente.citas = 1; // no puede haber cero citas!

            cliente.colaActual = cola;
            // tiempoMedio is treated as seconds, with a floor of 600. Example: 600 with
            // minutosCitaLarga 50 gives 600*50/100+600 = 900 s, stored as 900000 ms. The result is
            // capped at 3600 s.
            int min = cola.tiempoMedio;
            if (min < 600)
                min = 600;

            int citaMinutos = central.minutosCitaLarga;

            //Se calcula el nuevo tiempo minimo de la cita 
            int tiempoMinimoCita = min * citaMinutos / 100 + min;

            //El tiempo minimo de la cita no puede ser superior a 3600 seg
            if (tiempoMinimoCita > 3600)
                tiempoMinimoCita = 3600;

            cliente.tiempoMedioCita = tiempoMinimoCita * 1000;

            cliente.gestor = parametros[6].Trim();
            cliente.msgOriginal = msg;
        } catch (Exception e) {
            LogExcepcion.guardar("Error en creacion de cliente",e);
            cliente = null;
        }
        return cliente;
    }

    public abstract void procesoInicial();

    public abstract void procesoFinalizacionEspecial();

    public abstract String getMensajeFinalizacion();

    public bool hayConyuge() {
        return false;
    }

    public override String ToString() {
        String s = nif + " - " + apellido;
        // Dereferences colaActual, so the client must have been built by crearCliente.
        s += "#citas: " + citas + "#Cola: " + this.colaActual.descripcion + "  Tique: " + ticket ;
        return s;
    }

    /**
	 * Función de finalización común a todos los tipos de contribuyentes
	 * 
	 * @param visitaCancelada
	 */
    public void procesoFinalizacion(bool visitaCancelada)
    {
        // Subclass cleanup runs even when the visit was cancelled.
        this.procesoFinalizacionEspecial();
        if (!visitaCancelada)
        {
            this.central.procesoFinalizacionCliente();

            //le preguntamos por su nota
            if (this.colaActual.codigoEstadistico == "0")
            {
                FormOperacionRealizada formCategoria = new FormOperacionRealizada();
                formCategoria.ShowDialog();
                // The selection is read only after the modal dialog has closed.
                String cat = formCategoria.seleccionado.codigo;
                central.enviarModificacionCategoriaCandidato(Id, cat);
                formCategoria.Dispose();
                formCategoria = null;

            }
        }
    }
 

}
}
