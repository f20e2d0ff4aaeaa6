/// <summary>
/// A store of player data that UserData keeps in DB, protobuf-serialized, under a key.
/// </summary>
public abstract class SaveData
{
}
