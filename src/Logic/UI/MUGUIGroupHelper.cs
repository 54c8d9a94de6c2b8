/*
 * UI group helper whose SetDepth override applies no change for any depth value.
 */
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class MUGUIGroupHelper : UIGroupHelperBase
    {
        public const int DepthFactor = 1000;

        public override void SetDepth(int depth)
        {
           
        }
    }
}
