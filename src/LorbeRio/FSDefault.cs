using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;



namespace LorbeRio
{
    /// <summary>
    /// This class is a Fast Binary Serializer for build in .Net types and communication objects.
    /// Other objects are serialized by the GenericSerializer.
    /// </summary>
    
    
    #region FSDefault


    public class FSDefault : ISerializer
    {
        /// <summary>
        /// These hold per-call state. Serialize replaces BW, DeSerialize replaces BR, and both set
        /// RD, so concurrent calls on one instance would overwrite each other's streams.
        /// </summary>
        BinaryWriter BW;
        BinaryReader BR;
        Stream RD;

        private ISerializer _GenericSerializer = null;


        /// <summary>
        /// Default Constructor
        /// </summary>

        public FSDefault()
        {

        }

        /// <summary>
        /// Constructor with GenericSerializer
        /// </summary>
        /// <param name="GenericSerializer">GenericSerializer used to serialize custom object</param>

        public FSDefault(ISerializer GenericSerializer)
        {
            _GenericSerializer = GenericSerializer;
        }

        /// <summary>
        /// Get or Set the GenericSerializer
        /// </summary>

        public ISerializer GenericSerializer
        {
            get
            {
                return _GenericSerializer;
            }
            set
            {
                _GenericSerializer = value;
            }
        }


        /// <summary>
        /// Serialize a ComplexObject
        /// </summary>
        /// <param name="Obj">a ComplexObject</param>
        //Serialization of ComplexObject

        public void S_LorbeRioComplexObject(LorbeRio.ComplexObject Obj)
        {
            if (Obj == null)
            {
                //mark the object as null
                BW.Write((byte)SType.Nil);
                return;
            }

            //mark the object we're going to serialize

            BW.Write((byte)SType.LorbeRioComplexObject);

            // S_ArrayList writes its own ArrayList tag and count, and Des_ArrayList reads that tag
            // directly, so no outer tag precedes this field.
            S_ArrayList(Obj._SomeArrayList);

            // Strings carry a String or Nil tag. The reader treats any byte other than Nil as
            // meaning a string follows.
            if (Obj._SomeString != null)
            {
                BW.Write((byte)SType.String);
                BW.Write(Obj._SomeString);
            }
            else BW.Write((byte)SType.Nil);

            S_DateTime(Obj._SomeDateTime);

            // Read back with ReadInt32, so _SomeInt must stay a 4-byte int.
            BW.Write(Obj._SomeInt);
        }

        /// <summary>
        /// Serialize a SetObject
        /// </summary>
        /// <param name="Obj">a SetObject</param>
        //Serialization of SerializeObject

        public void S_LorbeRioSerializerSetObject(LorbeRio.SerializerSetObject Obj)
        {
            if (Obj == null)
            {
                //mark the object as null
                BW.Write((byte)SType.Nil);
                return;
            }

            //mark the object we're going to serialize

            BW.Write((byte)SType.LorbeRioSerializeObject);

            // Each of the four arrays is written either as a Nil tag, or as an Array tag, an Int32
            // length and the items. Names carry a per-item String or Nil tag; indexes are raw
            // bytes.
            if (Obj.SerializersNames == null)
            {
                //mark the object as null
                BW.Write((byte)SType.Nil);
            }
            else
            {
                //mark the Numbers Array object as Array

                BW.Write((byte)SType.Array);

                //write a length of the array

                BW.Write(Obj.SerializersNames.Length);

                for (int i = 0; i < Obj.SerializersNames.Length; i++)
                    if (Obj.SerializersNames[i] != null)
                    {
                        BW.Write((byte)SType.String);
                        BW.Write(Obj.SerializersNames[i]);
                    }
                    else
                    {
                        BW.Write((byte)SType.Nil);
                    }
            }

            if (Obj.SerializersIndexes == null)
            {
                BW.Write((byte)SType.Nil);
            }
            else
            {

                BW.Write((byte)SType.Array);

                BW.Write(Obj.SerializersIndexes.Length);

                for (int i = 0; i < Obj.SerializersIndexes.Length; i++)
                {
                    // Des_LorbeRioSerializerSetObject reads one byte per index, so these items
                    // must stay one byte wide.
                    BW.Write(Obj.SerializersIndexes[i]);
                }

            }

            if (Obj.EncryptorsNames == null)
            {
                BW.Write((byte)SType.Nil);
            }
            else
            {
                BW.Write((byte)SType.Array);

                //write a length of the array

                BW.Write(Obj.EncryptorsNames.Length);
                for (int i = 0; i < Obj.EncryptorsNames.Length; i++)
                    if (Obj.EncryptorsNames[i] != null)
                    {
                        BW.Write((byte)SType.String);
                        BW.Write(Obj.EncryptorsNames[i]);
                    }
                    else
                    {
                        BW.Write((byte)SType.Nil);
                    }
            }

            if (Obj.EncryptorsIndexes == null)
            {
                BW.Write((byte)SType.Nil);
            }
            else
            {

                BW.Write((byte)SType.Array);

                BW.Write(Obj.EncryptorsIndexes.Length);

                for (int i = 0; i < Obj.EncryptorsIndexes.Length; i++)
                {
                    BW.Write(Obj.EncryptorsIndexes[i]);
                }

            }

        }


        /// <summary>
        /// Serialize a Object
        /// </summary>
        /// <param name="Obj">a DrawingObject</param>
        //Serialization of DrawingObject

        public void S_LorbeRioDrawingObject(LorbeRio.DrawingObject Obj)
        {
            if (Obj == null)
            {
                //mark the object as null
                BW.Write((byte)SType.Nil);
                return;
            }

            //mark the object we're going to serialize

            BW.Write((byte)SType.LorbeRioDrawingObject);

            // Order and width must match Des_LorbeRioDrawingObject: one Boolean, then one byte
            // each for Color, X and Y.
            BW.Write(Obj.Start);
            BW.Write(Obj.Color);
            BW.Write(Obj.X);
            BW.Write(Obj.Y);
        }

        /// <summary>
        /// Serialize a Object
        /// </summary>
        /// <param name="Obj">a CommunicationObject</param>
        //Serialization of CommunicationObject


        public void S_LorbeRioCommunicationObject(LorbeRio.CommunicationObject Obj)
        {
            if (Obj == null)
            {
                //mark the object as null
                BW.Write((byte)SType.Nil);
                return;
            }

            //mark the object we're going to serialize

            BW.Write((byte)SType.LorbeRioCommunicationObject);

            // Des_LorbeRioCommunicationObject reads Command as one byte, then ClientID and
            // CommandID as Int32, in this order.
            BW.Write(Obj.Command);
            BW.Write(Obj.ClientID);
            BW.Write(Obj.CommandID);

            if (Obj.CodeMessage != null)
            {
                BW.Write((byte)SType.String);
                BW.Write(Obj.CodeMessage);
            }
            else BW.Write((byte)SType.Nil);

            if (Obj.Message != null)
            {
                BW.Write((byte)SType.String);
                BW.Write(Obj.Message);
            }
            else BW.Write((byte)SType.Nil);

            if (Obj.Params == null)
            {
                //mark the object as null
                BW.Write((byte)SType.Nil);
            }
            else
            {
                //mark the Numbers Array object as Array
                BW.Write((byte)SType.Array);

                //write a length of the array
                BW.Write(Obj.Params.Length);

                // Each parameter goes through S_Object with its own tag, so parameters may be null
                // or any supported type, nested arrays included.
                for (int i = 0; i < Obj.Params.Length; i++)
                    S_Object(Obj.Params[i]);
            }



        }


        /// <summary>
        /// Serialize a Object
        /// </summary>
        /// <param name="Obj">a MobCommunicationObject</param>
        //Serialization of MobCommunicationObject


        public void S_LorbeRioMobCommunicationObject(LorbeRio.MobCommunicationObject Obj)
        {
            if (Obj == null)
            {
                //mark the object as null
                BW.Write((byte)SType.Nil);
                return;
            }

            //mark the object we're going to serialize

            BW.Write((byte)SType.LorbeRioMobCommunicationObject);

            if (Obj.UserName != null)
            {
                BW.Write((byte)SType.String);
                BW.Write(Obj.UserName);
            }
            else BW.Write((byte)SType.Nil);

            if (Obj.Password != null)
            {
                BW.Write((byte)SType.String);
                BW.Write(Obj.Password);
            }
            else BW.Write((byte)SType.Nil);


            // Sits between Password and CommandString on the wire and is read back as one byte.
            BW.Write(Obj.Command);


            if (Obj.CommandString != null)
            {
                BW.Write((byte)SType.String);
                BW.Write(Obj.CommandString);
            }
            else BW.Write((byte)SType.Nil);


            BW.Write(Obj.ClientID);
            BW.Write(Obj.CommandID);

            // Param is a single tagged value, so a null Param is written as Nil.
            S_Object(Obj.Param);

        }


        /// <summary>
        /// DeSerialize a Object
        /// </summary>
        /// <returns>the deserialized ComplexObject</returns>
        //DeSerialization of ComplexObject

        public LorbeRio.ComplexObject Des_LorbeRioComplexObject()
        {
            // if this is a null object, return null

            if (BR.ReadByte() == (byte)SType.Nil) return null;

            // The outer type tag was consumed by Des_Object; the byte checked above is the inner
            // tag the S_LorbeRio method wrote.
            LorbeRio.ComplexObject Obj = new LorbeRio.ComplexObject();

            Obj._SomeArrayList = Des_ArrayList();

            if (BR.ReadByte() != (byte)SType.Nil)
                Obj._SomeString = BR.ReadString();
            else Obj._SomeString = null;

            Obj._SomeDateTime = Des_DateTime();

            Obj._SomeInt = BR.ReadInt32();


            return Obj;
        }


        /// <summary>
        /// DeSerialize a Object
        /// </summary>
        /// <returns>the deserialized SerializeObject</returns>
        //Deserialization of SerializeObject

        public LorbeRio.SerializerSetObject Des_LorbeRioSerializerSetObject()
        {


            // if this is a null object, return null
            if (BR.ReadByte() == (byte)SType.Nil) return null;
            LorbeRio.SerializerSetObject Obj = new LorbeRio.SerializerSetObject();
            // A tag other than Array leaves the field as the constructor set it; null is not
            // assigned explicitly.
            if (BR.ReadByte() == (byte)SType.Array)
            {
                Obj.SerializersNames = new string[ReadCount(1)];
                for (int i = 0; i < Obj.SerializersNames.Length; i++)
                    if (BR.ReadByte() != (byte)SType.Nil)
                        Obj.SerializersNames[i] = BR.ReadString();
                    else Obj.SerializersNames[i] = null;
            }

            if (BR.ReadByte() == (byte)SType.Array)
            {
                Obj.SerializersIndexes = new byte[ReadCount(1)];
                for (int i = 0; i < Obj.SerializersIndexes.Length; i++)
                    Obj.SerializersIndexes[i] = BR.ReadByte();

            }

            if (BR.ReadByte() == (byte)SType.Array)
            {
                Obj.EncryptorsNames = new string[ReadCount(1)];
                for (int i = 0; i < Obj.EncryptorsNames.Length; i++)
                    if (BR.ReadByte() != (byte)SType.Nil)
                        Obj.EncryptorsNames[i] = BR.ReadString();
                    else Obj.EncryptorsNames[i] = null;
            }

            if (BR.ReadByte() == (byte)SType.Array)
            {
                Obj.EncryptorsIndexes = new byte[ReadCount(1)];
                for (int i = 0; i < Obj.EncryptorsIndexes.Length; i++)
                    Obj.EncryptorsIndexes[i] = BR.ReadByte();
            }


            return Obj;
        }


        /// <summary>
        /// DeSerialize a Object
        /// </summary>
        /// <returns>the deserialized DrawingObject</returns>
        //Deserialization of DrawingObject

        public LorbeRio.DrawingObject Des_LorbeRioDrawingObject()
        {
            // if this is a null object, return null

            if (BR.ReadByte() == (byte)SType.Nil) return null;

            LorbeRio.DrawingObject Obj = new LorbeRio.DrawingObject();

            Obj.Start = BR.ReadBoolean();
            Obj.Color = BR.ReadByte();
            Obj.X = BR.ReadByte();
            Obj.Y = BR.ReadByte();


            return Obj;
        }


        /// <summary>
        /// DeSerialize a Object
        /// </summary>
        /// <returns>the deserialized CommunicationObject</returns>
        //Deserialization of CommunicationObject

        public LorbeRio.CommunicationObject Des_LorbeRioCommunicationObject()
        {
            //if this is a null object, return null

            if (BR.ReadByte() == (byte)SType.Nil) return null;

            LorbeRio.CommunicationObject Obj = new LorbeRio.CommunicationObject();

            Obj.Command = BR.ReadByte();
            Obj.ClientID = BR.ReadInt32();
            Obj.CommandID = BR.ReadInt32();


            if (BR.ReadByte() != (byte)SType.Nil)
                Obj.CodeMessage = BR.ReadString();
            else Obj.CodeMessage = null;

            if (BR.ReadByte() != (byte)SType.Nil)
                Obj.Message = BR.ReadString();
            else Obj.Message = null;

            if (BR.ReadByte() == (byte)SType.Array)
            {
                // Each parameter takes at least its tag byte, hence one byte per item.
                Obj.Params = new object[ReadCount(1)];
                for (int i = 0; i < Obj.Params.Length; i++)
                    Obj.Params[i] = Des_Object();
            }


            return Obj;
        }


        /// <summary>
        /// DeSerialize a Object
        /// </summary>
        /// <returns>the deserialized MobCommunicationObject</returns>
        //Deserialization of MobCommunicationObject

        public LorbeRio.MobCommunicationObject Des_LorbeRioMobCommunicationObject()
        {

            //if this is a null object, return null


            if (BR.ReadByte() == (byte)SType.Nil) return null;

            LorbeRio.MobCommunicationObject Obj = new LorbeRio.MobCommunicationObject();

            if (BR.ReadByte() != (byte)SType.Nil)
                Obj.UserName = BR.ReadString();
            else Obj.UserName = null;

            if (BR.ReadByte() != (byte)SType.Nil)
                Obj.Password = BR.ReadString();
            else Obj.Password = null;


            Obj.Command = BR.ReadByte();

            if (BR.ReadByte() != (byte)SType.Nil)
                Obj.CommandString = BR.ReadString();
            else Obj.CommandString = null;


            Obj.ClientID = BR.ReadInt32();
            Obj.CommandID = BR.ReadInt32();

            Obj.Param = Des_Object();


            return Obj;
        }

        /// <summary>
        /// Get Name of the serializer
        /// </summary>
        public string Name
        {
            get
            {
                return "FSDefault";
            }
        }

        /// <summary>
        /// Get the types that can be serialized by FSDefault engine
        /// The sequence for a type is Type order + 2, and start with 2
        /// </summary>
        /// <returns>an Array of Supported types</returns>

        public System.Type[] GetSerializableTypes()
        {
            ArrayList AL = new ArrayList();
            // Walks tag values upward from Object until SType_Type returns null. The result
            // therefore covers only a contiguous run of tags; a gap in the enum, or a tag that maps
            // to null, ends the list there.
            int i = (int)SType.Object;
            while (true)
            {
                Type t = SType_Type((byte)i);
                if (t == null) break;
                AL.Add(t);
                i++;
            }
            // Arrays are recognised through Type.IsArray rather than by this list, so System.Array
            // is removed.
            AL.Remove(typeof(System.Array));
            return (System.Type[])AL.ToArray(typeof(System.Type));
        }


        /// <summary>
        /// Serialize an object to Binary Data
        /// </summary>
        /// <param name="b_stream">a Stream to store binary Data</param>
        /// <param name="Obj">an object to serialize</param>
        /// <example>
        /// <code>
        /// Suppose you wanna serialize an object and Store result to a database
        /// FSDefault Obj=new FSDefault();
        /// MemoryStream ms=new MemoryStream();
        /// Obj.Serialize(ms,customObject);
        /// SaveToDatabase(ms.ToArray());
        /// </code>
        /// <code>
        /// To Deserialize this object
        /// FSDefault Obj=new FSDefault();
        /// MemoryStream ms=new MemoryStream(BinaryData); //Create a Memory stream from your saved bytes
        /// CustomObject=(MyObject)Obj.DeSerialize(ms);   //cast it into your object
        /// </code>
        /// </example>
        public void Serialize(System.IO.Stream b_stream, object Obj)
        {
            // A null root writes no bytes at all. DeSerialize on such an empty stream throws
            // EndOfStreamException from ReadByte instead of returning null. Nested nulls, by
            // contrast, are written as a Nil tag.
            if (Obj == null) return;
            RD = b_stream;
            BW = new BinaryWriter(b_stream);
            S_Object(Obj);
            // Flushed, not closed, so the caller's stream stays open and positioned after the
            // data.
            BW.Flush();
        }
        /// <summary>
        /// Get the byte mode of supported Objects (like BinaryFormatter with Byte)
        /// </summary>
        /// <param name="T">a System.Type to measure</param>
        /// <returns>the transparent mode</returns>

        private SType _Type_SType(Type T)
        {
            if (T == null) return SType.Nil;
            // Tested before the name switch because an array's full name varies with its element
            // type, e.g. System.Int32[].
            if (T.IsArray) return SType.Array;

            // Matching is by exact full name, not by assignability. Any type not named here maps
            // to Serializable, so S_Object hands such a value to the generic serializer before
            // S_buildInType is consulted.
            switch (T.ToString())
            {

                case "System.Object": return SType.Object;
                case "System.Boolean": return SType.Boolean;
                case "System.Byte": return SType.Byte;
                case "System.Char": return SType.Char;
                case "System.Double": return SType.Double;
                case "System.Single": return SType.Float;
                case "System.Int32": return SType.Int32;
                case "System.UInt32": return SType.UInt32;
                case "System.Int64": return SType.Int64;
                case "System.UInt64": return SType.UInt64;
                case "System.Decimal": return SType.Decimal;
                case "System.String": return SType.String;
                case "System.Array": return SType.Array;
                case "System.Collections.ArrayList": return SType.ArrayList;
                case "System.Collections.Hashtable": return SType.Hashtable;
                case "System.DateTime": return SType.DateTime;
                case "System.Data.DataTable": return SType.DataTable;
                case "System.Guid": return SType.Guid;
                case "System.DBNull": return SType.DBNull;

                case "LorbeRio.ComplexObject": return SType.LorbeRioComplexObject;
                case "LorbeRio.SerializerSetObject": return SType.LorbeRioSerializeObject;
                case "LorbeRio.DrawingObject": return SType.LorbeRioDrawingObject;
                case "LorbeRio.CommunicationObject": return SType.LorbeRioCommunicationObject;
                case "LorbeRio.MobCommunicationObject": return SType.LorbeRioMobCommunicationObject;
                default: return SType.Serializable;
            }

        }
        /// <summary>
        /// Get the .Net Type from byte mode of supported Object
        /// </summary>
        /// <param name="btype">byte mode to measure</param>
        /// <returns>the corresponded Type</returns>

        private Type SType_Type(byte btype)
        {
            switch ((SType)btype)
            {
                // Nil and Serializable have no fixed .NET type. The null result also ends the walk
                // in GetSerializableTypes.
                case SType.Serializable:
                case SType.Nil: return null;

                case SType.Object: return typeof(System.Object);
                case SType.Boolean: return typeof(System.Boolean);
                case SType.Byte: return typeof(System.Byte);
                case SType.Char: return typeof(System.Char);
                case SType.Double: return typeof(System.Double);
                case SType.Short: return typeof(System.Int16);
                case SType.Int32: return typeof(System.Int32);
                case SType.UInt32: return typeof(System.UInt32);
                case SType.Decimal: return typeof(System.Decimal);
                case SType.Int64: return typeof(System.Int64);
                case SType.Int: return typeof(System.Int64);
                case SType.UInt64: return typeof(System.UInt64);
                case SType.Float: return typeof(System.Single);
                case SType.String: return typeof(System.String);
                case SType.Array: return typeof(System.Array);
                case SType.ArrayList: return typeof(System.Collections.ArrayList);
                case SType.Hashtable: return typeof(System.Collections.Hashtable);
                case SType.DateTime: return typeof(System.DateTime);
                case SType.DataTable: return typeof(System.Data.DataTable);
                case SType.Guid: return typeof(System.Guid);
                case SType.DBNull: return typeof(System.DBNull);

                case SType.LorbeRioComplexObject: return typeof(ComplexObject);
                case SType.LorbeRioSerializeObject: return typeof(SerializerSetObject);
                case SType.LorbeRioDrawingObject: return typeof(DrawingObject);
                case SType.LorbeRioCommunicationObject: return typeof(CommunicationObject);
                case SType.LorbeRioMobCommunicationObject: return typeof(MobCommunicationObject);
                default: return null;
            }


        }

        /// <summary>
        /// DeSerialize a Object
        /// </summary>
        /// <param name="b_stream">Stream containing the serialized Object</param>
        /// <returns>an Object</returns>
        /// <example>
        /// <code>
        /// Suppose you wanna serialize an object and Store result to a database
        /// FSDefault Serializer=new FSDefault();
        /// MemoryStream ms=new MemoryStream();
        /// Serializer.Serialize(ms,customObject);
        /// SaveToDatabase(ms.ToArray());
        /// </code>
        /// <code>
        /// To Deserialize this object
        /// FSDefault Serializer=new FSDefault();
        /// MemoryStream ms=new MemoryStream(BinaryData); //Create a Memory stream from your saved bytes
        /// CustomObject=(MyObject)Serializer.DeSerialize(ms);   //cast it into your object
        /// </code>
        /// 
        /// </example>
        public object DeSerialize(System.IO.Stream b_stream)
        {
            RD = b_stream;

            BR = new BinaryReader(b_stream);
            // Reads exactly one root value from the current position and leaves any later bytes
            // unread.
            return Des_Object();
        }

        /// <summary>
        /// Read an item count and make sure the remaining data can hold that many items
        /// </summary>
        /// <param name="minBytesPerItem">the least number of bytes one item takes in the stream</param>
        /// <returns>the item count</returns>

        private int ReadCount(int minBytesPerItem)
        {
            int count = BR.ReadInt32();
            // The long cast keeps count * minBytesPerItem from overflowing int; int.MaxValue items
            // at 2 bytes each is about 4.3 billion. With 10 bytes left and 2 bytes per item, a
            // count of 5 passes and 6 throws. The remaining-length test applies only to seekable
            // streams; otherwise only negative counts are rejected.
            if (count < 0 || (RD.CanSeek && (long)count * minBytesPerItem > RD.Length - RD.Position))
                throw new EndOfStreamException("Item count exceeds the remaining data");
            return count;
        }


        /// <summary>
        /// DeSerialize a ArrayList
        /// </summary>
        /// <returns>an ArrayList</returns>

        #region ARRAYLIST

        private ArrayList Des_ArrayList()
        {
            // create an array list
            ArrayList AL = new ArrayList();

            // skip over this byte because we already know it
            // it's SType.ArrayList
            BR.ReadByte();

            // read the count; how many items in the array list
            int iCount = ReadCount(1);

            for (int i = 0; i < iCount; i++)
            {
                // call helper to determine the next object
                object O = Des_Object();

                // add the object to our arraylist
                AL.Add(O);
            }

            return AL;
        }

        #endregion

        /// <summary>
        /// Serialize an ArrayList
        /// </summary>
        /// <param name="M_AL">an ArrayList</param>
        private void S_ArrayList(ArrayList M_AL)
        {
            // First write the "mark"
            BW.Write((byte)SType.ArrayList);
            if (M_AL != null)
            {
                BW.Write(M_AL.Count);
            }
            else
            {
                // A null ArrayList is written as an empty one and reads back as an empty
                // ArrayList, never null.
                BW.Write(0);
                return;
            }
            for (int i = 0; i < M_AL.Count; i++)
            {
                S_Object(M_AL[i]);
            }
        }

        /// <summary>
        /// Serialize an Hashtable
        /// </summary>
        /// <param name="HS">an Hashtable</param>

        #region HASTABLE

        private void S_Hashtable(Hashtable HS)
        {
            // First write the "mark" SType.Hashtable
            BW.Write((byte)SType.Hashtable);
            if (HS != null)
            {
                BW.Write(HS.Count);
            }
            else
            {
                // A null Hashtable is written as an empty one and reads back as an empty
                // Hashtable, never null.
                BW.Write(0);
                return;
            }

            // Each pair is written key first, then value, in the Hashtable's enumeration order;
            // Des_Hashtable reads them back in pairs.
            foreach (Object Key in HS.Keys)
            {
                Object Value = HS[Key];
                S_Object(Key);
                S_Object(Value);
            }
        }

        #endregion

        /// <summary>
        /// DeSerialize an Hashtable
        /// </summary>
        /// <returns>an Hashtable</returns>

        private Hashtable Des_Hashtable()
        {
            // ready to create a hashtable
            Hashtable HS = new Hashtable();

            // skip over this byte because we already know it
            // it's SType.Hashtable
            BR.ReadByte();

            // read the count; how many key/value pairs in the hastable
            int iCount = ReadCount(2);
            // Each pair takes at least two tag bytes, hence ReadCount(2). Add throws on a repeated
            // key or a null key, which stops deserialization.
            for (int i = 0; i < iCount; i++)
            {
                // call helper to deserialize the key value
                object o_key = Des_Object();

                // call helper to deserialize the value value
                object o_value = Des_Object();

                // put the key and value into hashtable
                HS.Add(o_key, o_value);
            }
            return HS;
        }

        /// <summary>
        /// Serialize a DateTime Type
        /// </summary>
        /// <param name="DT">a DateTime</param>
        /// 
        #region DateTime

        private void S_DateTime(DateTime DT)
        {
            // Only Ticks is stored, so DateTimeKind is lost and comes back as Unspecified.
            BW.Write(DT.Ticks);
        }

        #endregion

        /// <summary>
        /// DeSerialize a DateTime Type
        /// </summary>
        /// <returns>a DateTime</returns>

        private DateTime Des_DateTime()
        {
            return new DateTime(BR.ReadInt64());
        }

        /// <summary>
        /// DeSerialize an Array
        /// </summary>
        /// <returns>an Array</returns>

        private object Des_Array()
        {

            byte b = BR.ReadByte();
            Type ElementsTypes = SType_Type(b);
            // Every element takes at least its own tag byte, hence one byte per item.
            int icount = ReadCount(1);
            // An element type that has no tag of its own comes back as an object array.
            Array _Obj = Array.CreateInstance(ElementsTypes ?? typeof(object), icount);
            for (int i = 0; i < icount; i++)
            {
                object o = Des_Object();
                _Obj.SetValue(o, i);
            }

            return _Obj;

        }

        /// <summary>
        /// Serialize an Array
        /// </summary>
        /// <param name="Obj">an Array</param>

        private void S_Array(object Obj)
        {
            // Layout: Array tag, element-type tag, Int32 count, then each element through S_Object
            // with its own tag. For new int[]{1,2} that is 1 + 1 + 4 + 2 * (1 + 4) = 16 bytes. A
            // multidimensional array is written as a flat run of its total element count.
            ICollection IC = (ICollection)Obj;
            System.Type aType = Obj.GetType().GetElementType();

            SType mode = _Type_SType(aType);
            BW.Write((byte)SType.Array);
            BW.Write((byte)mode);
            BW.Write(IC.Count);
            foreach (object o in IC)
            {
                S_Object(o);
            }
        }


        /// <summary>
        /// Serialize a DataTable
        /// </summary>
        /// <param name="dt">a DataTable</param>
        /// <example>
        /// <code lang="CS">
        /// DataTable dt=new DataTable();
        /// dt.Columns.Add("FirstCol");
        /// dt.Columns.Add("SecondCol");
        /// dt.Columns.Add("ThirdCol");
        /// AddSomeRowsHere()
        /// SerializeDataTable(dt);
        /// </code>
        /// </example>
        #region DATATABLE

        public void SerializeDataTable(System.Data.DataTable dt)
        {
            if (dt != null)
            {
                BW.Write((byte)SType.DataTable);
                // Wire order: tag, row count, table name, column count, column names, then cells
                // row by row in column order. DeSerializeDataTable reads back in exactly this
                // order.
                BW.Write(dt.Rows.Count);
                BW.Write(dt.TableName);
            }
            else
            {
                BW.Write((byte)SType.DataTable);
                BW.Write(0);
                return;
            }
            BW.Write(dt.Columns.Count);
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn dc = dt.Columns[i];
                BW.Write(dc.ColumnName);

            }
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    S_Object(dr[dc]);
                }
            }
        }

        /// <summary>
        /// DeSerialize a DataTable
        /// </summary>
        /// <returns>a DataTable</returns>
        /// <example>
        /// <code lang="CS">
        /// DataTable dt=(DataTable)DeSerializeDataTable();
        /// </code>
        /// <code lang="VB">
        /// Dim dt As DataTable = DirectCast(DeSerializeDataTable(), DataTable)
        /// </code>
        /// </example>
        /// 
        public object DeSerializeDataTable()
        {
            DataTable dt = new DataTable();
            BR.ReadByte();
            // The row count is read raw and bounded against the remaining data only once the
            // columns are known, below. A zero or negative row count reads no cells.
            int RowsCount = BR.ReadInt32();

            dt.TableName = BR.ReadString();

            int ColsCount = ReadCount(1);
            int i = 0;
            for (; i < ColsCount; i++)
            {
                string colname = BR.ReadString();
                // No column type is written, so each column is recreated with DataColumn's default
                // data type.
                DataColumn dc = new DataColumn(colname);
                dt.Columns.Add(dc);
            }
            if (RowsCount == 0) return dt;

            // Checked after the column names are read, so the remaining length covers only cell
            // data, and each cell takes at least one tag byte. For example, 100 rows by 3 columns
            // need at least 300 bytes left.
            if (ColsCount > 0 && RD.CanSeek && (long)RowsCount * ColsCount > RD.Length - RD.Position)
                throw new EndOfStreamException("Item count exceeds the remaining data");

            for (int r = 0; r < RowsCount; r++)
            {
                DataRow dr = dt.NewRow();
                i = 0;
                for (; i < ColsCount; i++)
                {
                    DataColumn dc = dt.Columns[i];
                    // Cells are read by column index in the order SerializeDataTable wrote
                    // dt.Columns. DBNull cells come back through the DBNull tag.
                    dr[dc] = Des_Object();
                }
                dt.Rows.Add(dr);
            }



            return dt;
        }

        #endregion

        /// <summary>
        /// Serialize a Object
        /// </summary>
        /// <param name="Obj">any object</param>
        private void S_Object(object Obj)
        {

            // Null is handled first because GetType below cannot be called on null.
            if (Obj == null)
            {
                // nothing to do, return
                BW.Write((byte)SType.Nil);
                return;
            }
            SType thismode = _Type_SType(Obj.GetType());
            // This test runs before the is checks. _Type_SType matches the exact full type name,
            // so a subclass of a message type or of DataTable maps to Serializable and goes to the
            // generic serializer.
            if (thismode == SType.Serializable)
            {
                BW.Write((byte)thismode);

                S_SerializableObject(Obj);
                return;
            }
            if (Obj is ComplexObject)
            {
                // Message objects carry their tag twice: once here, and once inside the S_LorbeRio
                // method, which also uses that leading byte to mark null. Des_Object consumes the
                // first and the Des_LorbeRio method the second, so both sides must keep this
                // pairing.
                BW.Write((byte)thismode);
                S_LorbeRioComplexObject((ComplexObject)Obj);
                return;
            }
            if (Obj is DrawingObject)
            {
                BW.Write((byte)thismode);
                S_LorbeRioDrawingObject((DrawingObject)Obj);
                return;
            }
            if (Obj is SerializerSetObject)
            {
                BW.Write((byte)thismode);
                S_LorbeRioSerializerSetObject((SerializerSetObject)Obj);
                return;
            }
            if (Obj is CommunicationObject)
            {
                BW.Write((byte)thismode);
                S_LorbeRioCommunicationObject((CommunicationObject)Obj);
                return;
            }
            if (Obj is MobCommunicationObject)
            {
                BW.Write((byte)thismode);

                S_LorbeRioMobCommunicationObject((MobCommunicationObject)Obj);
                return;
            }

            // Types that _Type_SType names but S_buildInType has no case for end here. A bare new
            // object(), for instance, maps to SType.Object and then throws.
            if (S_buildInType(Obj) == false)
                throw new Exception("Can't serialize type " + Obj.ToString());
            return;




        }

        /// <summary>
        /// DeSerialize a Object
        /// </summary>
        /// <returns>an Object</returns>

        private object Des_Object()
        {
            //Get the byte flag
            byte flag = BR.ReadByte();

            // ArrayList, Hashtable and DataTable payloads begin with their own tag, so those cases
            // step RD back one byte and let the callee read the tag again. Setting Position needs
            // a seekable stream; on one that cannot seek, these three types throw
            // NotSupportedException. Nil and any tag not listed return null and read no further
            // bytes.
            switch ((SType)flag)
            {
                case SType.Array: return Des_Array();
                case SType.Boolean: return BR.ReadBoolean();
                case SType.Byte: return BR.ReadByte();
                case SType.Char: return BR.ReadChar();
                case SType.Double: return BR.ReadDouble();
                case SType.Float: return BR.ReadSingle();
                case SType.Int32: return BR.ReadInt32();
                case SType.UInt32: return BR.ReadUInt32();
                case SType.UInt64: return BR.ReadUInt64();
                case SType.Int64: return BR.ReadInt64();

                case SType.Decimal: return Des_Decimal();
                case SType.String: return BR.ReadString();

                case SType.DateTime: return Des_DateTime();
                //Deserialize an ArrayList
                case SType.ArrayList: RD.Position -= 1; return Des_ArrayList();
                //Deserialize an Hasthable
                case SType.Hashtable: RD.Position -= 1; return Des_Hashtable();

                case SType.Guid: return Des_Guid();
                case SType.DBNull: return DBNull.Value;
                //Deserialize a datatable
                case SType.DataTable: RD.Position -= 1; return DeSerializeDataTable();

                case SType.Serializable: return Des_SerializableObject();
                case SType.LorbeRioComplexObject: return Des_LorbeRioComplexObject();
                case SType.LorbeRioSerializeObject: return Des_LorbeRioSerializerSetObject();
                case SType.LorbeRioDrawingObject: return Des_LorbeRioDrawingObject();
                case SType.LorbeRioCommunicationObject: return Des_LorbeRioCommunicationObject();
                case SType.LorbeRioMobCommunicationObject: return Des_LorbeRioMobCommunicationObject();

                default: return null;

            }


        }




        /// <summary>
        /// Serialize a Custom Object by using the GenericSerializer
        /// </summary>
        /// <param name="Obj"></param>
        /// <see cref="Serialize(System.IO.Stream,object)"/>

        private void S_SerializableObject(object Obj)
        {
            // The generic serializer must be set, through the constructor or the GenericSerializer
            // property, before any value of an unlisted type is written or read.
            if (_GenericSerializer == null) throw new Exception("SerializeGeneric:Generic serializer not set");
            if (Obj == null) { BW.Write((byte)SType.Nil); return; }
            System.IO.MemoryStream MS = new System.IO.MemoryStream();
            _GenericSerializer.Serialize(MS, Obj);
            // The length prefix bounds the generic serializer's output. On reading, that output
            // gets its own MemoryStream and cannot consume the values that follow.
            int count = (int)MS.Position;
            BW.Write(count);
            BW.Write(MS.ToArray(), 0, count);
        }



        /// <summary>
        /// DeSerialize a Custom Object by using the GenericSerializer
        /// </summary>
        /// <returns>a CustomObject</returns>
        /// <see cref="DeSerialize(System.IO.Stream)"/>

        private object Des_SerializableObject()
        {
            if (_GenericSerializer == null) throw new Exception("DeSerializeGeneric:Generic serializer not set");
            // The length goes through ReadCount, so a corrupt prefix cannot allocate more than the
            // remaining data.
            int count = ReadCount(1);
            byte[] Obj = new byte[count];
            BR.Read(Obj, 0, count);
            System.IO.MemoryStream MS = new System.IO.MemoryStream(Obj);
            return _GenericSerializer.DeSerialize(MS);


        }

        #region DECIMAL
        /// <summary>
        /// Serialize a decimal
        /// </summary>
        /// <param name="Obj">a decimal</param>
        private void S_Decimal(object Obj)
        {
            Decimal D = (Decimal)Obj;
            int[] bits = Decimal.GetBits(D);
            Byte[] b = new Byte[16];
            // Decimal.GetBits yields four ints: low, mid and high parts, then the flags. BlockCopy
            // lays them out as 16 bytes in machine byte order, and Des_Decimal reverses the copy.
            System.Buffer.BlockCopy(bits, 0, b, 0, 16);
            BW.Write(b, 0, 16);

        }

        /// <summary>
        /// DeSerialize a decimal
        /// </summary>
        /// <returns>a decimal</returns>

        private object Des_Decimal()
        {
            int[] bits = new int[4];
            Byte[] b = new Byte[16];
            BR.Read(b, 0, 16);
            System.Buffer.BlockCopy(b, 0, bits, 0, 16);
            return new Decimal(bits);
        }


        #endregion
        #region GUID

        /// <summary>
        /// Serialize a Guid
        /// </summary>
        /// <param name="Obj">a guid</param>


        private void S_Guid(object Obj)
        {

            Guid p = (Guid)Obj;
            byte[] b = p.ToByteArray();
            // The length, always 16 for a Guid, precedes the bytes. Des_Guid passes whatever
            // length it reads to Guid(byte[]), which throws unless it is 16.
            BW.Write(b.Length);
            BW.Write(b, 0, b.Length);
        }

        /// <summary>
        /// DeSerialize a guid
        /// </summary>
        /// <returns>a guid</returns>

        private object Des_Guid()
        {
            int l = ReadCount(1);
            byte[] b = new byte[l];
            BR.Read(b, 0, l);
            return new System.Guid(b);

        }


        #endregion


        #region BuildInTypes

        /// <summary>
        /// Mark and Serialize a build in .Net type
        /// </summary>
        /// <param name="Obj">any build in .Net type</param>
        /// <returns>true in success, else false</returns>

        private bool S_buildInType(object Obj)
        {



            if (Obj == null)
            {
                BW.Write((byte)SType.Nil);
                return true;
            }

            Type ObjectType = Obj.GetType();

            if (ObjectType.IsArray)
            {
                S_Array(Obj);
                return true;
            }
            switch (ObjectType.ToString())
            {
                case "System.Boolean":
                    BW.Write((byte)SType.Boolean);
                    BW.Write((bool)Obj);
                    break;
                case "System.Int32":
                    BW.Write((byte)SType.Int32);
                    BW.Write((int)Obj);
                    break;
                case "System.UInt32":
                    BW.Write((byte)SType.UInt32);
                    BW.Write((uint)Obj);
                    break;
                case "System.Decimal":
                    BW.Write((byte)SType.Decimal);
                    S_Decimal(Obj);
                    break;
                case "System.Int64":
                    BW.Write((byte)SType.Int64);
                    BW.Write((Int64)Obj);
                    break;
                case "System.UInt64":
                    BW.Write((byte)SType.UInt64);
                    BW.Write((UInt64)Obj);
                    break;
                case "System.String":
                    BW.Write((byte)SType.String);
                    BW.Write((string)Obj);
                    break;
                case "System.Single":
                    BW.Write((byte)SType.Float);
                    BW.Write((Single)Obj);
                    break;
                case "System.Double":
                    BW.Write((byte)SType.Double);
                    BW.Write((double)Obj);
                    break;
                case "System.Char":
                    BW.Write((byte)SType.Char);
                    BW.Write((Char)Obj);
                    break;
                case "System.Byte":
                    BW.Write((byte)SType.Byte);
                    BW.Write((byte)Obj);
                    break;
                case "System.DateTime":
                    BW.Write((byte)SType.DateTime);
                    S_DateTime((DateTime)Obj);
                    break;
                // No tag is written here. S_ArrayList, S_Hashtable and SerializeDataTable write
                // their own, which is why Des_Object rewinds for them.
                case "System.Collections.ArrayList":
                    S_ArrayList((System.Collections.ArrayList)Obj);
                    break;
                case "System.Collections.Hashtable":
                    S_Hashtable((System.Collections.Hashtable)Obj);
                    break;
                case "System.Guid":
                    BW.Write((byte)SType.Guid);
                    S_Guid(Obj);
                    break;
                case "System.DBNull":
                    BW.Write((byte)SType.DBNull);
                    break;
                case "System.Data.DataTable":
                    SerializeDataTable((DataTable)Obj);
                    break;
                default:
                    return false;
            }

            return true;

        }
        #endregion
    }




    #endregion FSDefault

}
