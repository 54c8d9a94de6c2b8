/*
 * Simulates a multimeter's mode knob. Clicking the knob opens a selection popup. SelectModule
 * reads the first toggle that is on and treats its index as a Module value. SetKnob then rotates
 * the knob to that mode's fixed angle, sets the unit and value labels, and asks whichever check
 * form is a parent (battery voltage or CAN bus terminal resistance) to re-evaluate.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.Utilities;

namespace RepairMachine {
    public class Multimeter : MonoBehaviour
    {
        
        public Transform Knob;
        public GameObject MultimeterKnobPop;
        public List<Toggle> toggles;
        public Module module;
        public Text unitText;
        public Text valueText;
        public void OnKnobClick()
        {
            MultimeterKnobPop.SetActive(true);
        }
        public void SelectModule()
        {
            // If no toggle is on, module keeps its previous value and SetKnob simply re-applies
            // it.
            for (int i = 0; i < toggles.Count; i++)
            {
                if (toggles[i].isOn)
                {
                    // Toggle order must match the Module enum order: index 0 is off, 1 is _2V, and
                    // so on up to 7, which is μA.
                    module = (Module)i;
                    break;
                }
            }
            SetKnob(module);
        }
        public void SetKnob(Module module)
        {
            // Starts from the current world rotation so that x and y are kept. A value that
            // matches no case keeps its current z angle and labels, but is still stored and still
            // triggers evaluation.
            Vector3 euler = Knob.eulerAngles;
            this.module = module;
            switch (module)
            {
                case Module.off:
                    euler.z = 201;
                    // Off clears the reading. Ω starts the reading at "1" and the other modes
                    // start it at "0".
                    unitText.text = "OFF";
                    valueText.text = "";
                    break;
                    
                case Module._2V:
                    euler.z = 135;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module._20V:
                    euler.z = 157;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module._200V:
                    euler.z = 180;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module.Ω:
                    euler.z = 110;
                    unitText.text = "Ω";
                    valueText.text = "1";
                    break;
                case Module.A:
                    euler.z = 65;
                    unitText.text = "A";
                    valueText.text = "0";
                    break;
                case Module.mA:
                    euler.z = 41;
                    unitText.text = "mA";
                    valueText.text = "0";
                    break;
                case Module.μA:
                    euler.z = 18;
                    unitText.text = "μA";
                    valueText.text = "0";
                    break;
            }
            Knob.eulerAngles = euler;
            // The two form checks are independent. Both, one or neither evaluation may run,
            // depending on which forms are ancestors.
            if (GetComponentInParent<BatteryvoltagecheckForm>())
            {
                GetComponentInParent<BatteryvoltagecheckForm>().Jugement();
            }
            if (GetComponentInParent<DetectionofCANbusterminalresistanceForm>())
            {
                GetComponentInParent<DetectionofCANbusterminalresistanceForm>().Jugement();
            }
           
        }
        /// <summary>
        /// The declaration order sets the integer values that SelectModule casts toggle indices
        /// into.
        /// </summary>
        public enum Module
        {
            off,
            _2V,//直流电压
            _20V,
            _200V,
            Ω,
            A,//直流电流
            mA,
            μA,
        }
    }
}
