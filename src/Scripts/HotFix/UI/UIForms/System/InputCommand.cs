/*
 * Drives a command input field. Its text is bound to a reactive string, and every change of that
 * string re-enables and refocuses the field. A right click toggles a context menu at the pointer.
 * OnReset and SetText switch which of the Text and Image children is visible and set isPassword to
 * match.
 */
using System;
using BindingsRx.Bindings;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace RepairMachine
{
    public class InputCommand : MonoBehaviour
    {

        #region 字段
        public StringReactiveProperty command = new StringReactiveProperty();
        public InputField inputField;
        public Text inputText;
        public Image inputImage;
        public bool isPassword;
        GameObject menu;
        #endregion

        private void Awake()
        {
            inputField.BindTextTo(command);
            // A ReactiveProperty pushes its current value on subscribe, so this callback also runs
            // once here in Awake.
            command.Subscribe(_ =>
            {
                inputField.interactable = true;
                inputField.ActivateInputField();
            }).AddTo(this);


            // menu must be supplied through SetObj before the first right click, since nothing
            // else in this class sets it.
            inputField.OnPointerClickAsObservable().Where(eventData => eventData.button == PointerEventData.InputButton.Right)
                .Subscribe(a =>
                {
                    // Each right click flips the menu's visibility and moves it to the click
                    // position, even when hiding it.
                    menu.SetActive(!menu.activeSelf);
                    menu.transform.position = a.position;
                });

        }


        public void SetObj(GameObject menu)
        {
            this.menu = menu;
        }

        #region 输入框相关

        public void OnReset()
        {
            inputField.text = "";
            inputField.interactable = true;
            inputField.ActivateInputField();
            inputText.gameObject.SetActive(false);
            inputImage.gameObject.SetActive(true);
            isPassword = false;
        }

        public void SetText()
        {
            inputText.gameObject.SetActive(true);
            inputImage.gameObject.SetActive(false);
            isPassword = true;
        }
        #endregion
    }
}
