// Stand-in for 2D Toolkit's sprites (tk2d): blank placeholders.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
}

public class tk2dSprite : tk2dBaseSprite
{
}
