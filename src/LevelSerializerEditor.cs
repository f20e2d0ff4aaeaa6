/// <summary>
/// The protobuf type model for the level unlock rules that the level editor writes into GameData.
/// </summary>
public class LevelSerializerEditor : Serializer
{
}
