// Stand-in for cakeslice Outline: the highlight outline on a 3D part; its state (enabled, colour index) is all there is, nothing is drawn.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour { }
}
