using System;
using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// The game's protobuf type model for player data.
/// </summary>
public class Serializer
{
    public void Serialize(Stream dest, object value)
    {
        RuntimeTypeModel.Default.Serialize(dest, value);
    }

    /// <summary>
    /// Reads the stream into value, which keeps what the stream doesn't hold.
    /// </summary>
    public object Deserialize(Stream source, object value, Type type)
    {
        return RuntimeTypeModel.Default.Deserialize(source, value, type);
    }
}
