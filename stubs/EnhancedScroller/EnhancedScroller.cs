// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): the two classes its delegates name.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller : MonoBehaviour
    {
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
    }
}
