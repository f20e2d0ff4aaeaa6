/// <summary>
/// The protobuf type model for the player's level scores.
/// </summary>
public class LevelSerializer : Serializer
{
}
