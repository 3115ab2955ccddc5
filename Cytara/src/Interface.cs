/*
 * Subclasses Quadetro.Interface in the Cytara namespace, adding no members or state.
 */
using Quadetro;

namespace Cytara
{
    public class Interface : Quadetro.Interface
    {

        /// <summary>
        /// Runs only the parameterless Quadetro.Interface constructor.
        /// </summary>
        public Interface() { }

    }
}
