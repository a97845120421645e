namespace LorbeRio
{
	/// <summary>
	/// Type tags FSDefault writes before each value. Every value fits a byte; from Object (2) on the
	/// tags run without a gap, so GetSerializableTypes can walk them upward from 2.
	/// </summary>
	public enum SType : byte
	{
		Nil = 0,
		Serializable = 1,
		Object = 2,
		Boolean,
		Byte,
		Char,
		Double,
		Short,
		Int32,
		UInt32,
		Decimal,
		Int64,
		Int,
		UInt64,
		Float,
		String,
		Array,
		ArrayList,
		Hashtable,
		DateTime,
		DataTable,
		Guid,
		DBNull,
		LorbeRioComplexObject,
		LorbeRioSerializeObject,
		LorbeRioDrawingObject,
		LorbeRioCommunicationObject,
		LorbeRioMobCommunicationObject
	}
}
