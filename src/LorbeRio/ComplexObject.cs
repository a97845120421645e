using System;
using System.Collections;

namespace LorbeRio
{
	/// <summary>
	/// Wire object written and read by FSDefault.
	/// </summary>
	public class ComplexObject
	{
		public ArrayList _SomeArrayList;
		public string _SomeString;
		public DateTime _SomeDateTime;
		public int _SomeInt;
	}
}
