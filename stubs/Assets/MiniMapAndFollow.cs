// Stand-in for the bl_MiniMap map display and the Standard Assets' SmoothFollow camera, which are not rebuilt.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour { }
}
