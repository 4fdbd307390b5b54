/*
 * Lists the keys by which the candidate list can be ordered.
 */
using telvatro.utiles;
using System.Windows.Forms;

namespace minigestor.datos
{
  public enum ORDEN_CANDIDATOS
  {
    NIF,
    NOMBRE,
    HORACITA,
    HORACALCULADA,
    TICKET,
    CITAVINCULADA
  }

}
