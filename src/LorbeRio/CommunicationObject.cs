namespace LorbeRio
{
	/// <summary>
	/// A packet between connections, written and read by FSDefault.
	/// </summary>
	public class CommunicationObject
	{
		/// <summary>
		/// A commands value, kept as one byte on the wire.
		/// </summary>
		public byte Command;
		public int ClientID;
		public int CommandID;
		public string CodeMessage;
		public string Message;
		public object[] Params;
	}
}
