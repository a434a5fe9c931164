/*
 * Process-wide holder of a reader interface instance and its identifier.
 */
using DALRIVIK.ClassLib;
namespace Communication
{
    public class GlobalClassInterface
    {

        static public INfcFEIGWapper GlobalInterface = null;
        static public string InterfaceID = "";
    }

}
