/*
 * Login screen logic: OnInit takes the login procedure from the user data, wires the three buttons
 * and shows the build's game version. Login is blocked until the user has confirmed the notice
 * panel. The confirm button sets a flag, and the login handler checks it before passing the typed
 * account and password to the procedure. Each OnOpen clears the tip text, while the confirmation
 * flag carries over between openings.
 */
using GameFramework;
using GameFramework.Localization;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using UniRx;

namespace RepairMachine
{
    public class LoginForm : MUIFormLogic
    {

        public InputField accountInputField;
        public InputField passwordInputField;
        public Button btn_Login;
        public Button btn_ShowSure;
        public Button btn_Sure;
        public GameObject sureObj;
        public Text text_Tip;
        public Text versionText;
        private ProcedureLogin procedureLoginMenu;

        /// <summary>
        /// Only the confirm button sets this, and nothing here sets it back to false.
        /// </summary>
        private bool isSure = false;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            procedureLoginMenu = (ProcedureLogin)userData;
            // With no procedure, no button listeners are attached and the version text stays
            // unset.
            if (procedureLoginMenu == null)
            {
                Log.Warning("procedureLoginMenu is invalid when open LoginForm.");
                return;
            }
            btn_Login.onClick.AddListener(()=> {
                // The old tip is cleared first, so a blocked attempt shows only the new warning.
                ShowTip("");
                if (!isSure)
                {
                    ShowTip("请先观看用户需知",Color.red);
                    return;
                }
                procedureLoginMenu.SendLoginInfo(accountInputField.text, passwordInputField.text);
                // SetBtnActive flips the button, so after one send it becomes non-interactable
                // until something calls SetBtnActive again.
                SetBtnActive();
            });

            versionText.text = Utility.Text.Format("version v{0}", GameEntry.BuiltinData.BuildInfo.GameVersion);

            btn_Sure.onClick.AddListener(() =>
            {
                sureObj.SetActive(false);
                isSure = true;
            });
            btn_ShowSure.onClick.AddListener(() =>
            {
                sureObj.SetActive(true);
                if (isSure)
                {
                    // The label changes only when the panel is reopened after the user has
                    // confirmed.
                    btn_Sure.GetComponentInChildren<Text>().text = "已确认";
                }
            });


        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            text_Tip.text = "";
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
        }

        public void SetBtnActive()
        {
            // This flips the state rather than setting it, so two calls bring back the original
            // state.
            btn_Login.interactable = !btn_Login.interactable;
        }
    
        public void ShowTip(string tipStr,Color tipColor)
        {
          
            text_Tip.text = tipStr;
            text_Tip.color = tipColor;

        }
        /// <summary>
        /// The colour is left as it was, so a tip shown after the red warning stays red.
        /// </summary>
        public void ShowTip(string tipStr)
        {
            text_Tip.text = tipStr;
        }
    }
}
