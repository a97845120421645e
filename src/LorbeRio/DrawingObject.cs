namespace LorbeRio
{
	/// <summary>
	/// One drawing step, written and read by FSDefault as a Boolean and three bytes.
	/// </summary>
	public class DrawingObject
	{
		public bool Start;
		public byte Color;
		public byte X;
		public byte Y;
	}
}
