/*
 * Holds the root folder and autorun values parsed from an archive manifest.
 */
namespace operador.utiles
{
    public class ManifiestoZip
    {
        public string raizZip = "";
        public string autoRun = "";

        public ManifiestoZip()
        { 
        }
    }
}
