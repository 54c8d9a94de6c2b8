/*
 * On the first click, the button is disabled and oriTool is hidden while disToolObj is shown, so
 * the swap happens once.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class DisQuesitonPanel : MonoBehaviour
    {
        public Button disBtn;
        public GameObject oriTool, disToolObj;

        private void Start()
        {
            disBtn.onClick.AddListener(() =>
            {
                disBtn.interactable = false;
                oriTool.SetActive(false);
                disToolObj.SetActive(true);
            });
        }
    }
}
