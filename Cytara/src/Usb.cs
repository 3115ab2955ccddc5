using Quadetro;

namespace Cytara
{
    public class Usb : Quadetro.Usb
    {
        /// <summary>
        /// Adds no state; construction runs only the Quadetro.Usb parameterless constructor.
        /// </summary>
        public Usb() { }
    }
}
