/*
 * Tests whether FSDefault gives back what it serialized. Each test writes a value to a
 * MemoryStream, rewinds it and reads it back with a fresh or shared FSDefault, then checks the
 * built-in values, a DataTable, the LorbeRio wire objects nested inside one another, and types
 * handed on to a generic ISerializer. Other tests feed it hand-built damaged streams and check the
 * exceptions, and check the list of types it reports.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LorbeRio;
using Xunit;

namespace LorbeRio.Tests
{
	/// <summary>
	/// The caller's generic serializer, handed to FSDefault by the tests.
	/// </summary>
	class BinarySerializer : ISerializer
	{
		/// <summary>
		/// The getter always returns null and the setter ignores its value, so this serializer
		/// never hands anything on to another one.
		/// </summary>
		public string Name { get { return "Binary"; } }
		public ISerializer GenericSerializer { get { return null; } set { } }
		public void Serialize(Stream s, object obj) { new BinaryFormatter().Serialize(s, obj); }
		public object DeSerialize(Stream s) { return new BinaryFormatter().Deserialize(s); }
		public Type[] GetSerializableTypes() { return null; }
	}

	public class FSDefaultTests
	{
		/// <summary>
		/// The same FSDefault both writes and reads, and the position is reset to 0 because
		/// Serialize leaves it at the end of the data.
		/// </summary>
		static object RoundTrip(FSDefault fs, object value)
		{
			MemoryStream ms = new MemoryStream();
			fs.Serialize(ms, value);
			ms.Position = 0;
			return fs.DeSerialize(ms);
		}

		[Fact]
		public void BuiltInValuesComeBack()
		{
			Guid g = Guid.NewGuid();
			DateTime dt = new DateTime(2020, 5, 17, 10, 30, 0);
			Hashtable ht = new Hashtable();
			ht["k"] = 7;
			ht[3] = new ArrayList { "n", null };
			// Mixes every tag-worthy type with null, DBNull, arrays holding null and a Hashtable
			// with a string key and an int key, so each kind is checked inside an ArrayList.
			ArrayList value = new ArrayList { true, (byte)200, 'z', 1.5, -42, 42u, -5000000000L, 5000000000UL,
				123.456m, "text", dt, g, DBNull.Value, null, new int[] { 1, 2 }, new string[] { "a", null }, ht,
				2.5f, new float[] { 0.5f, 2f } };

			ArrayList back = (ArrayList)RoundTrip(new FSDefault(), value);

			Assert.Equal(value.Count, back.Count);
			// The first 14 items are single values compared directly, and items 14 onward are
			// arrays and a Hashtable, which are cast and checked by content.
			for (int i = 0; i < 14; i++)
				Assert.Equal(value[i], back[i]);
			Assert.Equal(new int[] { 1, 2 }, (int[])back[14]);
			Assert.Equal(new string[] { "a", null }, (string[])back[15]);
			Hashtable htBack = (Hashtable)back[16];
			Assert.Equal(7, htBack["k"]);
			Assert.Equal(new ArrayList { "n", null }, (ArrayList)htBack[3]);
			Assert.Equal(2.5f, back[17]);
			Assert.Equal(new float[] { 0.5f, 2f }, (float[])back[18]);
		}

		[Fact]
		public void DataTableComesBack()
		{
			DataTable dt = new DataTable("People");
			dt.Columns.Add("Name");
			dt.Columns.Add("City");
			dt.Rows.Add("Ann", "Rome");
			dt.Rows.Add("Bob", DBNull.Value);

			DataTable back = (DataTable)RoundTrip(new FSDefault(), dt);

			Assert.Equal("People", back.TableName);
			Assert.Equal("City", back.Columns[1].ColumnName);
			Assert.Equal(2, back.Rows.Count);
			Assert.Equal("Rome", back.Rows[0]["City"]);
			// A DBNull cell must come back as DBNull.Value and not as null.
			Assert.Equal(DBNull.Value, back.Rows[1]["City"]);
		}

		[Fact]
		public void WireObjectsComeBackAloneAndNested()
		{
			ComplexObject co = new ComplexObject();
			co._SomeArrayList = new ArrayList { 1, "two" };
			co._SomeString = "complex";
			co._SomeDateTime = new DateTime(2001, 2, 3);
			co._SomeInt = 77;
			SerializerSetObject so = new SerializerSetObject();
			so.SerializersNames = new string[] { "FSDefault", null };
			so.SerializersIndexes = new byte[] { 0, 1 };
			so.EncryptorsIndexes = new byte[] { 9 };
			DrawingObject dr = new DrawingObject();
			dr.Start = true;
			dr.Color = 3;
			dr.X = 10;
			dr.Y = 250;
			MobCommunicationObject mob = new MobCommunicationObject();
			mob.UserName = "user";
			mob.Command = (byte)commands.rpc_response;
			mob.CommandString = "ping";
			mob.ClientID = 5;
			mob.CommandID = 6;
			mob.Param = new object[] { "p", 1 };
			CommunicationObject com = new CommunicationObject();
			com.Command = (byte)commands.rpc_response_required;
			com.ClientID = 11;
			com.CommandID = 12;
			com.Message = "hello";
			// Params nests each wire type inside a CommunicationObject, followed by a null and a
			// double, so nested objects are read back in order.
			com.Params = new object[] { co, so, dr, mob, null, 3.5 };

			CommunicationObject back = (CommunicationObject)RoundTrip(new FSDefault(), com);

			Assert.Equal((byte)commands.rpc_response_required, back.Command);
			Assert.Equal(11, back.ClientID);
			Assert.Equal(12, back.CommandID);
			// Fields left unset (CodeMessage, Password, EncryptorsNames) are expected to come back
			// null.
			Assert.Null(back.CodeMessage);
			Assert.Equal("hello", back.Message);
			Assert.Equal(6, back.Params.Length);
			ComplexObject coBack = (ComplexObject)back.Params[0];
			Assert.Equal(co._SomeArrayList, coBack._SomeArrayList);
			Assert.Equal("complex", coBack._SomeString);
			Assert.Equal(co._SomeDateTime, coBack._SomeDateTime);
			Assert.Equal(77, coBack._SomeInt);
			SerializerSetObject soBack = (SerializerSetObject)back.Params[1];
			Assert.Equal(so.SerializersNames, soBack.SerializersNames);
			Assert.Equal(so.SerializersIndexes, soBack.SerializersIndexes);
			Assert.Null(soBack.EncryptorsNames);
			Assert.Equal(so.EncryptorsIndexes, soBack.EncryptorsIndexes);
			DrawingObject drBack = (DrawingObject)back.Params[2];
			Assert.True(drBack.Start);
			Assert.Equal(new byte[] { 3, 10, 250 }, new byte[] { drBack.Color, drBack.X, drBack.Y });
			MobCommunicationObject mobBack = (MobCommunicationObject)back.Params[3];
			Assert.Equal("user", mobBack.UserName);
			Assert.Null(mobBack.Password);
			Assert.Equal((byte)commands.rpc_response, mobBack.Command);
			Assert.Equal("ping", mobBack.CommandString);
			Assert.Equal(5, mobBack.ClientID);
			Assert.Equal(6, mobBack.CommandID);
			Assert.Equal(new object[] { "p", 1 }, (object[])mobBack.Param);
			Assert.Null(back.Params[4]);
			Assert.Equal(3.5, back.Params[5]);

			// A ComplexObject is also expected to round-trip as the top-level value.
			Assert.Equal(77, ((ComplexObject)RoundTrip(new FSDefault(), co))._SomeInt);
		}

		[Fact]
		public void OtherTypesGoToTheCallersGenericSerializer()
		{
			EchoObject echo = new EchoObject();
			echo.Obj = "inner";
			echo.BounceCnt = 4;

			// EchoObject goes to the generic serializer. The "after" string then checks that
			// reading carries on correctly past that data, and the EchoObject[] is expected back
			// as object[] with its null kept.
			ArrayList back = (ArrayList)RoundTrip(new FSDefault(new BinarySerializer()), new ArrayList { echo, "after", new EchoObject[] { echo, null } });

			EchoObject echoBack = (EchoObject)back[0];
			Assert.Equal("inner", echoBack.Obj);
			Assert.Equal(4, echoBack.BounceCnt);
			Assert.Equal("after", back[1]);
			object[] arrayBack = (object[])back[2];
			Assert.Equal(4, ((EchoObject)arrayBack[0]).BounceCnt);
			Assert.Null(arrayBack[1]);
		}

		[Fact]
		public void WithoutGenericSerializerOtherTypesAreRefused()
		{
			Exception write = Assert.Throws<Exception>(() => new FSDefault().Serialize(new MemoryStream(), new EchoObject()));
			Assert.Contains("Generic serializer not set", write.Message);

			// A stream holding generically serialized data, read by an FSDefault that has no
			// generic serializer, must fail with the same message as writing does.
			FSDefault withGeneric = new FSDefault();
			withGeneric.GenericSerializer = new BinarySerializer();
			MemoryStream ms = new MemoryStream();
			withGeneric.Serialize(ms, new EchoObject());
			ms.Position = 0;
			Exception read = Assert.Throws<Exception>(() => new FSDefault().DeSerialize(ms));
			Assert.Contains("Generic serializer not set", read.Message);
		}

		/// <summary>
		/// Writes an SType as one byte, a string as a BinaryWriter length-prefixed string, and
		/// anything else cast to int, so other types throw InvalidCastException.
		/// </summary>
		static byte[] Bytes(params object[] parts)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			foreach (object p in parts)
			{
				if (p is SType) bw.Write((byte)(SType)p);
				else if (p is string) bw.Write((string)p);
				else bw.Write((int)p);
			}
			return ms.ToArray();
		}

		[Fact]
		public void CountsBeyondTheDataThrow()
		{
			// Each stream declares counts or content that its bytes cannot supply, and the test
			// expects EndOfStreamException rather than any other failure.
			byte[][] damaged = {
				Bytes(SType.ArrayList, 1000, SType.Int32),
				Bytes(SType.Hashtable, 2, SType.Nil, SType.Nil),
				Bytes(SType.Array, SType.Int32, -1),
				Bytes(SType.DataTable, 100, "T", 1, "C", SType.Nil),
			};
			foreach (byte[] b in damaged)
				Assert.Throws<EndOfStreamException>(() => new FSDefault().DeSerialize(new MemoryStream(b)));
		}

		[Fact]
		public void SaysWhatItSerializes()
		{
			FSDefault fs = new FSDefault();
			Type[] types = fs.GetSerializableTypes();

			Assert.Equal("FSDefault", fs.Name);
			foreach (Type t in new Type[] { typeof(bool), typeof(string), typeof(Guid), typeof(DBNull), typeof(ComplexObject),
				typeof(SerializerSetObject), typeof(DrawingObject), typeof(CommunicationObject), typeof(MobCommunicationObject) })
				Assert.Contains(t, types);
			// Array itself is expected to be absent from the list, even though arrays are
			// serialized.
			Assert.DoesNotContain(typeof(Array), types);
		}
	}
}
