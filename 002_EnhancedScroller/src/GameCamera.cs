using UnityEngine;

/// <summary>
/// The game camera: the map's walls, the target it follows, and shakes.
/// </summary>
public static class GameCamera
{
    public static Transform RightWall;
    public static Transform LeftWall;
    public static Transform FollowTarget;

    public static bool IsFollowing
    {
        get { throw new System.NotImplementedException(); }
    }

    public static float Width
    {
        get { throw new System.NotImplementedException(); }
    }

    public static void Shake(float value, float time)
    {
        throw new System.NotImplementedException();
    }
}
