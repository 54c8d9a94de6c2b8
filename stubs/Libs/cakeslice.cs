// Stand-in for cakeslice Outline: the highlight outline on a 3D part: an empty component that scripts add, enable and disable; nothing is drawn.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour { }
}
