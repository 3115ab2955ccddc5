/*
 * Provides a device-independent base for describing a device. It holds shared numeric codes for
 * access types, axes, address spaces and init requests. It also keeps a case-insensitive table
 * that maps variable names to an address space and key pair. Derived classes supply per-device
 * label and float-flag tables and can fill the protected table, since nothing here adds entries.
 */
using System;
using System.Collections.Generic;

namespace WinUsbWrapper
{
    public abstract class Interface
    {
        public const int ACCESS_TYPE_R = 0;
        public const int ACCESS_TYPE_RW = 1;
        public const int ACCESS_TYPE_W = 2;

        /// <summary>
        /// X is axis 1 and Y is axis 0, so indexing by these constants does not follow X, Y, Z
        /// order.
        /// </summary>
        public const int AXES_X = 1;
        public const int AXES_Y = 0;     /* axis numbers starting from 0 */
        public const int AXES_Z = 2;
        public const int NUM_AXES = 3;

        public const int ADDRESS_SPACE_READONLY = 0;
        public const int ADDRESS_SPACE_READWRITE = 1;
        public const int ADDRESS_SPACE_WRITEONLY = 2;
        public const int ADDRESS_SPACE_PORT_A = 3;
        public const int ADDRESS_SPACE_PORT_B = 4;
        public const int ADDRESS_SPACE_PORT_C = 5;
        public const int NUM_ADDRESS_SPACES = 6;

        public const int INIT_REQUEST_RESET = 0;
        public const int INIT_REQUEST_START = 1;
        public const int INIT_REQUEST_DFU = 2;
        public const int INIT_REQUEST_SAMBA = 3;   /* enter SAMBA boot loader */
        public const int INIT_REQUEST_ERASE0 = 4;
        public const int INIT_REQUEST_DATAFILL_HALT = 5;
        public const int INIT_REQUEST_DATAFILL_ACTIVE = 6;
        public const int INIT_REQUEST_MOTHBALL = 7;
        public const int INIT_REQUEST_HARDRESET = 8;

        public struct VariableId
        {
            public int addressSpace;
            public int key;
        }

        protected Dictionary<string, VariableId> variables;

        /// <summary>
        /// Throws KeyNotFoundException when the name is absent; matching ignores case, so "Speed"
        /// and "speed" find the same entry.
        /// </summary>
        public VariableId LookupVariable(string name)
        {
            return variables[name];
        }

        /// <summary>
        /// Returns false instead of throwing when the name is absent, leaving variable at its
        /// default with both fields zero.
        /// </summary>
        public bool LookupVariable(string name, out VariableId variable)
        {
            variable = new VariableId();
            return variables.TryGetValue(name, out variable);
        }

        public Interface()
        {
            variables = new Dictionary<string, VariableId>(StringComparer.OrdinalIgnoreCase);
        }

        public abstract string[][] VAR_LABELS { get; }
        public abstract bool[][] VAR_ISFLOAT { get; }
    }
}
