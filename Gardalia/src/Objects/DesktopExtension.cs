/*
 * Holds an id plus name, display name, description and assembly strings, and converts them to and
 * from a byte array. Pack writes the id as four little-endian bytes, then each string with a
 * length prefix, in a fixed order. Unpack reads them back in the same order, so adding or
 * reordering a field means changing both methods. BinaryWriter refuses null strings, so every
 * string must be set before Pack; the parameterless constructor leaves them all null. The class is
 * also marked for .NET serialization.
 */
using System;
using System.IO;
using Gardalia.Interfaces;

namespace Gardalia.Objects
{
	[Serializable()]
    public class DesktopExtension : ITransmittable
    {

        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _displayname;
        public string DisplayName
        {
            get { return _displayname; }
            set { _displayname = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; } 
        }

        private string _assembly;
        public string Assembly
        {
            get { return _assembly; }
            set { _assembly = value; }
        }

        public DesktopExtension(byte[] data)
        {
            Unpack(data);   
        }

        public DesktopExtension() { }

        public byte[] Pack()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(_id);
                    writer.Write(_name);
                    writer.Write(_displayname);
                    writer.Write(_description);
                    writer.Write(_assembly);
                }
                return stream.ToArray();
            }
        }

        public void Unpack(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    _id = reader.ReadInt32();
                    _name = reader.ReadString();
                    _displayname = reader.ReadString();
                    _description = reader.ReadString();
                    _assembly = reader.ReadString();
                }
            }
        }
    }
}
