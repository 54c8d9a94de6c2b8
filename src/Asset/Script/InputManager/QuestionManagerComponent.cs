using UnityEngine;

namespace RepairMachine
{
    public class QuestionManagerComponent : MonoBehaviour
    {
    }
}
