/*
 * Loads the operator station's settings once into a single shared Configuracion, obtained through
 * instanciaUnica, whose public fields the rest of the program reads. cargar reads the named file
 * through the base class, then insists on a usable desk number before copying each key into its
 * field with a fallback default, prompting and saving if needed. The secondary server address and
 * port default to the primary ones, and the forwarding queue codes arrive as upper-cased comma
 * lists. nombreDeCola looks up a queue code among the loaded entries for a display name.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace operador
{

    class Configuracion : telvatro.ConfiguracionBase 
    {
        /// <summary>
        /// Created on the first call to instanciaUnica and reused afterwards; the protected
        /// constructor keeps code outside subclasses from making another one.
        /// </summary>
        private static Configuracion _yo = null;
        private const string nombreFichero = "ConfiguracionOperador.ini";
        public string numeroMesa;
        public string nombreOficina;
        public string ipServidor;
        public int puerto;
        public string ipServidorSec;
        public int puertoSec;
        public bool modoPrueba;
        public string passwordIntranet;
        public string nombreServidor;

        public static Configuracion instanciaUnica()
        {
            if (_yo == null)
            {
                _yo = new Configuracion();
            }
            return _yo;
        }
        public string operador = null;
        public int tiempoEspera = 60;
        public int tiempoNoOperativo= 120;

        #region Nuevas variables en el ini
        public bool navegarIntranet = false;
        public bool bloquearCliente = true;
        public string scriptInicio = null;
        public string scriptFinal = null;
        public bool recordarFinalizar = false;
        public bool usandoUDP = false;
        public string nombreOperador = null;
        public bool logNavegacion = false;
        public List<string> colasVisibles = new List<string>();
        public List<string> colasInvisibles = new List<string>();
        public float minutosCitaLarga = 75;                 // Minutos de cita concertada que se considera larga
        public bool pedirUsuario = true;
        public bool permitirNoiden = true;                  // Permitir elegir el NOIDEN como persona valida

        #endregion Nuevas variables en el ini

        protected Configuracion() { }

        public bool cargar() {
            cargar(nombreFichero);
            comprobarNumeroMesa();

            tiempoEspera = valor("tiempoEspera",60);
            tiempoNoOperativo= valor("tiempoNoOperativo", 120);

            ipServidor= valor("IpServidor","");
            puerto = valor("IpPort", 5000);

            // UDP
            nombreServidor = valor("nombreServidor", "");
            // usandoUDP is only ever set to true here; an empty name leaves whatever value it
            // already had.
            if (nombreServidor != "")
                usandoUDP = true;

            ipServidorSec = valor("IpServidorSec", "");
            if (ipServidorSec == "")
            {
                ipServidorSec = ipServidor;
            }
            puertoSec = valor("IpPortSec", 0);
            // An absent IpPortSec reads as 0, so IpPort 5000 with no secondary port gives
            // puertoSec 5000.
            if (puertoSec == 0)
            {
                puertoSec = puerto;
            }
            // The key means the opposite of the field, so the default passed is the inverse of the
            // current value: with bloquearCliente true, a missing key reads false and the field
            // stays true.
            bloquearCliente = ! valor("PermitirEjecucionSimultanea", !bloquearCliente);

            scriptInicio = valor("ScriptInicioCita",(string)null);
            scriptFinal = valor("ScriptFinalCita" ,(string)null);
            recordarFinalizar = valor("RecordarFinalizar",recordarFinalizar);
            navegarIntranet = valor("NavegarIntranet", navegarIntranet);
            logNavegacion = valor("LogNavegacion", logNavegacion);
            string colasOfi =valor("ColasReenvioVisibles", "").ToUpper();
            string colasSistema = valor("ColasReenvioInvisibles", "").ToUpper();
            cargarListacolasVisibles(colasOfi, colasSistema);

            minutosCitaLarga = valor("MinutosCitaLarga", minutosCitaLarga);
            // Values below one are raised to one, so 0.5 becomes 1.
            if (minutosCitaLarga < 1)
                minutosCitaLarga = 1;
            
            pedirUsuario = valor("pedirUsuario", true);
            

            return true;
        }

        /// <summary>
        /// Only one list is filled: a non-empty invisible list wins and the visible list is then
        /// ignored. Items are split on commas without trimming, and AddRange appends, so a second
        /// cargar adds duplicates.
        /// </summary>
        private void cargarListacolasVisibles(string visibles, string invisibles)
        {
            string[] sVisibles;
            string[] sInisibles;

            if (invisibles == "")
            {
                if (visibles != "")
                {
                    sVisibles = visibles.Split(',');
                    colasVisibles.AddRange(sVisibles);
                }
            }
            else
            {
                sInisibles = invisibles.Split(',');
                colasInvisibles.AddRange(sInisibles);
            }
        }

        /// <summary>
        /// The text is returned unchanged when int.TryParse accepts it, zeros included, so "007"
        /// stays "007" and "A1" becomes "".
        /// </summary>
        private string mesaOK(string mesa)
        {
            int n;
            if (int.TryParse(mesa, out n))
            {
                return mesa;
            }
            return "";
        }

        private void comprobarNumeroMesa()
        {
            // A missing key defaults to "0", which trimCeros reduces to "", so the prompt loop
            // runs.
            numeroMesa = mesaOK(valor("numeroMesa", "0").Trim());

            while (trimCeros(numeroMesa) == "")
            {
                string num = Interaction.InputBox("Introducir número de puesto", "NUEVA MESA", "0", -1, -1);
                if (num != null)
                {
                    // Input that is not an integer or is only zeros keeps the loop asking; valid
                    // input such as "007" is stored and saved as "7".
                    if (trimCeros(mesaOK(num)).Length > 0)
                    {
                        num = trimCeros(num);
                        ponValor("numeroMesa", num);
                        guardar();
                        numeroMesa = num;
                        break;
                    }
                }
                else
                {
                    MessageBox.Show("Es necesario introducir el número de mesa\nEjecute de nuevo este programa para corregir el error");
                }
            }
            // A number that was valid but had leading zeros, such as "012", is rewritten as "12"
            // in the file.
            if (numeroMesa.StartsWith("0"))
            {
                numeroMesa = trimCeros(numeroMesa);
                ponValor("numeroMesa", numeroMesa);
                guardar();
            }
        }

        private string trimCeros(string s)
        {
            // Outer spaces are removed first, then leading zeros, so " 000 " gives "" and "0100"
            // gives "100".
            return Regex.Replace(s.Trim(), "^0*", "");
        }

        /// <summary>
        /// Falls back to the caller's description when the queue code has no entry of its own.
        /// </summary>
        public string nombreDeCola(string cola, string descripcion)
        {
            telvatro.Dato dato = buscar(cola);
            if (dato == null)
            {
                return descripcion;
            }
            return dato.valor;
        }
    }
}
