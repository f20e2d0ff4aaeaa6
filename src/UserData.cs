/*
 * Stores values in DB under string keys. IConvertible values are stored directly, and other
 * objects as protobuf bytes encoded in Base64. Select decodes that string back into an existing
 * SaveData instance. SaveAll saves each store and then calls DB.Save.
 */
using System;
using System.IO;
using ProtoBuf;
using UnityEngine;


public static class UserData
{
    static Serializer serializer = new Serializer();

    public static void Update(string key, object obj)
    {     
        if (obj is IConvertible)
        {
            DB.Set(key, obj);
        }
        else
        {
            MemoryStream memory = new MemoryStream();
            serializer.Serialize(memory, obj);
            DB.Set(key, Convert.ToBase64String(memory.ToArray()));
            memory.Close();
        }
    }

    public static void Update(this SaveData saveData , string key)
    {
        Update(key, saveData);
    }

    public static void Select(this SaveData saveData , string key)
    {
        string data = DB.Get<string>(key);
        // A missing or empty entry leaves the object as it is, so its defaults remain on a first
        // run.
        if (string.IsNullOrEmpty(data) == false)
        {
            MemoryStream memory = new MemoryStream(Convert.FromBase64String(data));
            // The existing instance is passed in, so its fields are filled in place and callers
            // keep their reference.
            serializer.Deserialize(memory,  saveData , saveData.GetType());
            memory.Close();
        }
    }

    public static void Save()
    {
        DB.Save();
    }

    public static void SaveAll()
    {
        Character.Save();
        Inventory.Save();
        LevelManager.Save();
        ItemCollection.Save();
        Save();
    }
}
