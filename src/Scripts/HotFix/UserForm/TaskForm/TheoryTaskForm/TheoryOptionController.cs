/*
 * Holds the Toggle and label of one answer option, filled in by TheoryQuestionController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    /// <summary> 理论题选项脚本 </summary>
    public class TheoryOptionController : MonoBehaviour
    {
        public Toggle toggle;
        public Text optionText;
    }
}
