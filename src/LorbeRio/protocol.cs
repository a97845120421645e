namespace LorbeRio
{
	/// <summary>
	/// Commands to be used as packet header which defines the properties of the packet to be framed and sent.
	/// </summary>
	public enum commands
	{
		/// <summary>
		/// No command.
		/// </summary>
		none=0,
		/// <summary>
		/// RPC Request with no response required.
		/// </summary>
		rpc_no_response_required,
		/// <summary>
		/// RPC Response
		/// </summary>
		rpc_response,
		/// <summary>
		/// RPC Request with response required
		/// </summary>
		rpc_response_required,
	};

	/// <summary>
	/// Status type.
	/// </summary>
	public enum status
	{
		/// <summary>
		/// No status.
		/// </summary>
		none=0,
		/// <summary>
		/// Connect status
		/// </summary>
		connect,
		/// <summary>
		/// Disconnect status.
		/// </summary>
		disconnect,
		/// <summary>
		/// Error Status.
		/// </summary>
		error,
		/// <summary>
		/// Info Status.
		/// </summary>
		info,
		/// <summary>
		/// Selected serializer was set.
		/// </summary>
		serializerset,
		/// <summary>
		/// Ready for RPC requests and receive
		/// </summary>
		ready,
		/// <summary>
		/// Connect operation timed out.
		/// </summary>
		timeout
	};

	/// <summary>
	/// Status types defined and used by connections 
	/// </summary>
	public enum stat_type
	{
		/// <summary>
		/// none status type for ignorance of status
		/// </summary>
		none=0,
		/// <summary>
		/// This status type shows a Error status.
		/// </summary>
		error,
		/// <summary>
		/// This statu type shows a warning for error
		/// </summary>
		warning,
		/// <summary>
		/// This status types shows a Info status.
		/// </summary>
		info,
	};

}
