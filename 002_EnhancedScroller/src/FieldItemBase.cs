using UnityEngine;

/// <summary>
/// Something lying on the field that the hero can pick up.
/// </summary>
public class FieldItemBase : MonoBehaviour
{
    public float velocityX;
    public float velocityY;

    public virtual void pickUp(Collider2D picker)
    {
        throw new System.NotImplementedException();
    }
}
