namespace LorbeRio
{
	/// <summary>
	/// interface for managing Connections between connectomumanager and connections
	/// </summary>
	public interface IConnector
	{
		/// <summary>
		/// Connects with another proccess and returns a Remote Reference
		/// </summary>
		/// <returns></returns>
		object Connect();
		/// <summary>
		/// Binds us to lot of proceses. Allows us to get remote refrence from that proccess
		/// </summary>
		bool Bind{get;set;}

		/// <summary>
		/// Current connection state from the status enum; timeout means Connect ran past
		/// ConnectTimeOut.
		/// </summary>
		status Status{get;}
		
		/// <summary>
		/// message describing the current status 
		/// </summary>
		string StatusMessage{get;}

		/// <summary>
		/// Timeout in which Connect must be finished, else a timeout would be raised.
		/// </summary>
		int ConnectTimeOut{get;set;}
		

		
	}

}
