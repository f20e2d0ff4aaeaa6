using UnityEngine;

/// <summary>
/// The game camera: it follows its target between the map's walls, and shakes.
/// </summary>
public static class GameCamera
{
    public static Transform RightWall;
    public static Transform LeftWall;
    public static Transform FollowTarget;

    static float shakeValue;
    static float shakeLeftTime;

    public static bool IsFollowing
    {
        get { return FollowTarget != null && Camera.main != null; }
    }

    /// <summary>
    /// The width of the world the camera sees.
    /// </summary>
    public static float Width
    {
        get { return Camera.main.orthographicSize * 2f * Screen.width / Screen.height; }
    }

    public static void Shake(float value, float time)
    {
        shakeValue = value;
        shakeLeftTime = time;
    }

    /// <summary>
    /// Puts the camera over its target, kept inside the walls, shaken while a shake lasts.
    /// </summary>
    public static void follow()
    {
        if (!IsFollowing)
        {
            return;
        }
        float x = FollowTarget.position.x;
        if (LeftWall != null && RightWall != null)
        {
            x = Mathf.Clamp(x, LeftWall.position.x + Width / 2f, Mathf.Max(LeftWall.position.x + Width / 2f, RightWall.position.x - Width / 2f));
        }
        Vector3 p = Camera.main.transform.position;
        p.x = x;
        if (0 < shakeLeftTime)
        {
            shakeLeftTime -= Time.deltaTime;
            p.x += Random.Range(-shakeValue, shakeValue);
        }
        Camera.main.transform.position = p;
    }
}
