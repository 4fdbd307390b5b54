/*
 * Holds the operator's connection settings in a single, lazily created instance. cargar fills it
 * from an ini file through the base class's valor lookups, each with a default.
 */
using System.Collections.Generic;

namespace minigestor
{
  class Configuracion : telvatro.ConfiguracionBase
  {
    private const string nombreFichero = "ConfiguracionOperador.ini";
    
    public string nombreServidor;
    public string ipServidor;
    public int puertoIpServidor;
    public string ipServidorSec;
    public int puertoIpServidorSec;
    public string mesa;
    
    private static Configuracion _yo = null;
    public static Configuracion instanciaUnica
    {
      get { if (_yo == null) _yo = new Configuracion(); return _yo; }
    }
    public bool usandoUDP = false;


    private Configuracion()
    {
    }

    public bool cargar()
    {
      cargar(nombreFichero);
      // A non-empty server name switches Comunicaciones to UDP broadcast discovery instead of the
      // fixed addresses.
      nombreServidor = valor("nombreServidor", "");
      if (nombreServidor != "") 
        usandoUDP = true;

      ipServidor = valor("IpServidor", "0.0.0.0");
      puertoIpServidor = valor("IpPort", 5000);
      ipServidorSec = valor("IpServidorSec", "");
      // Missing secondary settings fall back to the primary ones. For example, a missing IpPortSec
      // reads as 0 and then copies IpPort (5000 by default), so the fallback connection retries
      // the same server.
      if (ipServidorSec == "")
      {
        ipServidorSec = ipServidor;
      }
      puertoIpServidorSec = valor("IpPortSec", 0);
      if (puertoIpServidorSec == 0)
      {
        puertoIpServidorSec = puertoIpServidor;
      }
      mesa = valor("numeroMesa", "0");
      return true;
      }

    public bool permitirNoiden = true;

    public List<ScriptCandidato> scriptsCandidato = new List<ScriptCandidato>();
  }

  public class ScriptCandidato
  {
    public string path;
    public string menuTxt;
    public ScriptCandidato(string p, string m)
    {
      path = p;
      menuTxt = m;
    }
  }
}
