// Stand-in for the UnitySerializer library, as far as the game uses it: a Vector3 written as three
// floats to a byte array, and read back.
using System.IO;
using UnityEngine;

public class UnitySerializer
{
	readonly MemoryStream _stream;

	public UnitySerializer() { _stream = new MemoryStream(); }
	public UnitySerializer(byte[] data) { _stream = new MemoryStream(data ?? new byte[0]); }

	public byte[] ByteArray => _stream.ToArray();

	public void Serialize(Vector3 v)
	{
		var w = new BinaryWriter(_stream);
		w.Write(v.x); w.Write(v.y); w.Write(v.z);
		w.Flush();
	}

	public Vector3 DeserializeVector3()
	{
		var r = new BinaryReader(_stream);
		return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
	}
}
