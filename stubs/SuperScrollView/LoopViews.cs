// Stand-in for SuperScrollView's LoopListView2 and LoopGridView: plain component types, not the library.
using UnityEngine;

namespace SuperScrollView
{
    public class LoopListView2 : MonoBehaviour
    {
    }

    public class LoopGridView : MonoBehaviour
    {
    }
}
