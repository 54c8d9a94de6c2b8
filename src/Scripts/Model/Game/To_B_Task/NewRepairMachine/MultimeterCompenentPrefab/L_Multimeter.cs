/*
 * Models a multimeter dial. A toggle popup picks a mode, and SetKnob rotates the knob, writes that
 * mode's unit and default reading, then asks the parent DynamicCheck to judge again. SelectModule
 * feeds the popup's choice into SetKnob, and other code may call SetKnob directly. In either case
 * the parent's judgment runs after the defaults are written, so it can replace the reading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    public class L_Multimeter : MonoBehaviour
    {
        public Transform Knob;//万用表旋钮位置
        public GameObject MultimeterKnobPop;//万用表旋钮选项弹出
        /// <summary>
        /// Toggle index i selects the Module member whose value is i, so the order of this list
        /// must match the order in which Module is declared.
        /// </summary>
        public List<Toggle> toggles;
        public Module module;
        public Text unitText;
        public Text valueText;
        public enum Module
        {
            off,//off档
            _2V,//2V档
            _20V,//20V档
            _200V,//200V档
            Ω,
            A,
            mA,
            μA
        }

        /// <summary>
        /// 旋钮点击执行方法
        /// </summary>
        public void OnKnobClick()
        {
            MultimeterKnobPop.SetActive(true);
        }

        public void SelectModule()
        {
            // The first toggle that is on wins. If none is on, the current module is kept and
            // simply applied again.
            for (int i = 0; i < toggles.Count; i++)
            {
                if (toggles[i].isOn == true)
                {
                    module = (Module)i;
                    break;
                }
            }
            SetKnob(module);
        }

        public void SetKnob(Module module)
        {
            // Each mode replaces only the z angle, and x and y keep the knob's current rotation.
            // For example, _20V sets z to 157 and shows "V" with "0".
            Vector3 vector = Knob.eulerAngles;
            this.module = module;
            switch (module)
            {
                case Module.off:
                    vector.z = 201;
                    unitText.text = "OFF";
                    valueText.text = "";
                    break;
                case Module._2V:
                    vector.z = 135;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module._20V:
                    vector.z = 157;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module._200V:
                    vector.z = 180;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module.Ω:
                    vector.z = 110;
                    unitText.text = "Ω";
                    valueText.text = "1";
                    break;
                case Module.A:
                    vector.z = 65;
                    unitText.text = "A";
                    valueText.text = "0";
                    break;
                case Module.mA:
                    vector.z = 41;
                    unitText.text = "mA";
                    valueText.text = "0";
                    break;
                case Module.μA:
                    vector.z = 18;
                    unitText.text = "μA";
                    valueText.text = "0";
                    break;
                // A value outside the named modes leaves the rotation and both texts as they were.
                default:
                    break;
            }
            Knob.eulerAngles = vector;
            // Runs after the defaults are written, so the parent's judgment can overwrite the
            // reading with a measured value.
            GetComponentInParent<DynamicCheck>().Jugement();
        }
       
    }
}
