namespace LorbeRio
{
	/// <summary>
	/// A packet from a mobile client, written and read by FSDefault.
	/// </summary>
	public class MobCommunicationObject
	{
		public string UserName;
		public string Password;
		/// <summary>
		/// A commands value, kept as one byte on the wire.
		/// </summary>
		public byte Command;
		public string CommandString;
		public int ClientID;
		public int CommandID;
		public object Param;
	}
}
