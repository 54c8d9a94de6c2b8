/*
 * Hides this panel and shows the multimeter's parent object when the enter button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace RepairMachine
{
    public class CANLocker : MonoBehaviour
    {
        public Button enterButton;
        ToggleGroupSelected toggleGroup;
        private DetectionofCANbusterminalresistanceForm form;

        private void Awake()
        {
            // Looked up on a parent, so this panel has to sit under that form in the hierarchy.
            form = GetComponentInParent<DetectionofCANbusterminalresistanceForm>();
            toggleGroup = GetComponent<ToggleGroupSelected>();

            enterButton.OnClickAsObservable().Subscribe(_ => {
                gameObject.SetActive(false);
                form.multimeter.transform.parent.gameObject.SetActive(true);
            });
        }

      
    }
}
