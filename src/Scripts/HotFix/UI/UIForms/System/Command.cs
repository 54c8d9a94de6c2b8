/*
 * One row of the command list. Awake caches the child Button and Text and wires the button to make
 * this row's command the current one. SetCommandData fills in the row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class Command : MonoBehaviour
    {
        Button copyBtn;
        Text commandText;
        int commandId;
        DRCommandLibrary dRCommand;
        private void Awake()
        {
            copyBtn = transform.Find("Button").GetComponent<Button>();
            commandText = transform.Find("Text").GetComponent<Text>();
            copyBtn.onClick.AddListener(() =>
            {
                // When the command component is absent, a click does nothing.
                if (GameEntry.Command != null)
                {
                    GameEntry.Command.CurrentCommand = dRCommand;
                }
            });

        }

        /// <summary>
        /// Awake must have run first, since commandText is cached there. CommandLibrary activates
        /// each clone before calling this.
        /// </summary>
        public void SetCommandData(DRCommandLibrary dRCommand)
        {
            this.dRCommand = dRCommand;
            commandId = dRCommand.Id;
            commandText.text = dRCommand.CommandStr;
        }

    }
}
