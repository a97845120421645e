using System;
using System.IO;

namespace LorbeRio
{
	/// <summary>
	/// interfacce for Serailzer-Deserializer to use for Marshalling and data transmission.
	/// </summary>
	public interface ISerializer
	{
		/// <summary>
		/// Name for the serializer
		/// </summary>
		string Name{get;}
		/// <summary>
		/// Data type specific Serializer
		/// </summary>
		ISerializer GenericSerializer{get;set;}

		/// <summary>
		/// Serializes an object to the stream
		/// </summary>
		/// <param name="s"></param>
		/// <param name="obj"></param>
		void Serialize(Stream s,object obj);
		/// <summary>
		/// Deserializes from the supplied stream.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		object DeSerialize(Stream s);
		/// <summary>
		/// serializer types for which this serializer can serialize.
		/// Can be null.
		/// In which case it signifies that it can serialize all types of data or objects.
		/// </summary>
		/// <returns></returns>
		Type[] GetSerializableTypes();
	}
}
