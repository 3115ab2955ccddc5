/*
 * Holds one parameter entry: address space, key and 32-bit value.
 */
using System;

namespace DeviceCommon.DataParsing.LogRecords
{
	public struct Parameter
	{
		public UInt16 addressSpace;
		public UInt16 key;
		public UInt32 value;
	} // struct
} // namespace
