namespace LorbeRio
{
	/// <summary>
	/// Names and indexes of the serializers and encryptors on offer, written and read by FSDefault.
	/// </summary>
	public class SerializerSetObject
	{
		public string[] SerializersNames;
		public byte[] SerializersIndexes;
		public string[] EncryptorsNames;
		public byte[] EncryptorsIndexes;
	}
}
