/*
 * Wraps a Hashtable and flattens it to bytes as an entry count followed by pairs of key and value
 * strings. Byte-array values become uppercase hex, string arrays become comma-joined text, and any
 * other value becomes its ToString. Unpack therefore rebuilds a table of strings only, and the
 * original value types are lost. Keys must be strings, because Pack casts each key as it
 * enumerates them.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;

using Gardalia.Interfaces;

namespace Gardalia.Objects
{
	public class RegistryHastable : ITransmittable
	{
		private Hashtable _table;
		public Hashtable Table
		{
			get { return _table; }
			set { _table = value; }
		}

		public RegistryHastable(Hashtable table)
		{
			_table = table;
		}


		public RegistryHastable(byte[] data)
		{
			Unpack(data);
		}

		public byte[] Pack()
		{
			byte[] result;
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					// Write the number of entries
					writer.Write(_table.Keys.Count);

					foreach (string key in _table.Keys)
					{
						object val = _table[key];

						// Some values are stored as an array of bytes
						if (val is byte[])
						{
							byte[] bytes = (byte[])val;
							writer.Write(key);
							// Each byte becomes two hex digits, e.g. {0x0A, 0xFF} becomes "0AFF".
							writer.Write(GetString(bytes));
						}
						else if( val is string[] )
						{
							string[] strings = (string[])val;
							writer.Write(key);
							// Elements are joined with commas, e.g. {"a", "b"} becomes "a,b". A
							// comma inside an element cannot be told apart from a separator after
							// Unpack.
							writer.Write(GetString(strings));
						}
						else
						{
							// Store the value as a simple string
							writer.Write(key);
							writer.Write(val.ToString());
						}
					}
				}
				result = stream.ToArray();
			}
			return result;
		}

		
		public void Unpack(byte[] data)
		{
			_table = new Hashtable();
			using (MemoryStream stream = new MemoryStream(data))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					int entries = reader.ReadInt32();
					for (int x = 0; x < entries; x++)
					{
						string key = reader.ReadString();
						string val = reader.ReadString();
						// Hashtable.Add throws on a duplicate key, so the packed data must hold
						// each key only once.
						_table.Add(key, val);
					}
				}
			}
		}

		private string GetString(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in bytes)
			{
				sb.Append(b.ToString("X2"));
			}
			return sb.ToString();
		}

		private string GetString( string[] strings )
		{
			StringBuilder sb = new StringBuilder();
			if (strings.Length == 0) return "";

			if (strings.Length > 0)
			{
				sb.Append(strings[0]);
			}
			
			for (int x = 1; x < strings.Length; x++)
			{
				sb.Append(",");
				sb.Append(strings[x]);
			}
			return sb.ToString();
		}
	}
}
