/*
 * Simulates the multimeter's range knob for the resistance exercise. Choosing a range among the
 * pop-up toggles calls SelectModule, which passes it to SetKnob. SetKnob turns the knob, writes
 * the unit and a default reading, then lets the ancestor resistance form's Jugement replace the
 * reading and award credit for the range.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

namespace RepairMachine
{
    public class MultimeterVisionsensorSignalresistancel : MonoBehaviour
    {
        //旋钮
        public Transform Knob;
        //挡位面板
        public GameObject MultimeterKnobPop;
        //挡位toggle
        public List<Toggle> toggles;
        //挡位
        [ReadOnly]
        public Module module = Module.off;
        //表盘

        [ReadOnly]
        public Text unitText;
        [ReadOnly]
        public Text valueText;

        //旋钮按钮点击事件
        public void OnKnobClick()
        {
            // Only opens the range panel; the mode is applied later by SelectModule.
            MultimeterKnobPop.SetActive(true);
        }
        //选择模块
        public void SelectModule()
        {
            // The first toggle that is on wins, and its index becomes the Module value, so the
            // toggles must follow the enum order; with none on, the current mode is applied again.
            for (int i = 0; i < toggles.Count; i++)
            {
                if (toggles[i].isOn)
                {
                    module = (Module)i;
                    break;
                }
            }
            SetKnob(module);
        }
        //设置旋钮
        public void SetKnob(Module module)
        {
            // Only the z angle changes, keeping the knob's other rotation; for example, Ω turns it
            // to 110 degrees and the default reading becomes "1".
            Vector3 targetEuler = Knob.eulerAngles;//角度
            // Stored before Jugement runs, since Jugement reads this mode to decide the reading
            // and score.
            this.module = module;
            switch (module)
            {
                case Module.off:
                    targetEuler.z = 201;
                    unitText.text = "OFF";
                    valueText.text = "";
                    break;
                case Module._2V:
                    targetEuler.z = 135;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module._20V:
                    targetEuler.z = 157;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module._200V:
                    targetEuler.z = 180;
                    unitText.text = "V";
                    valueText.text = "0";
                    break;
                case Module.Ω:
                    targetEuler.z = 110;
                    unitText.text = "Ω";
                    valueText.text = "1";
                    break;
                case Module.A:
                    targetEuler.z = 65;
                    unitText.text = "A";
                    valueText.text = "0";
                    break;
                case Module.mA:
                    targetEuler.z = 41;
                    unitText.text = "mA";
                    valueText.text = "0";
                    break;
                case Module.μA:
                    targetEuler.z = 18;
                    unitText.text = "μA";
                    valueText.text = "0";
                    break;
            }
            Knob.eulerAngles = targetEuler;
            // Called last, so the form's reading overrides the default; without that ancestor the
            // default reading stays.
            if (GetComponentInParent<ChecktheresistancelofthevisionsensorForm>())
            {
                GetComponentInParent<ChecktheresistancelofthevisionsensorForm>().Jugement();
            }
        }


        /// <summary>
        /// Order matters: toggle index i maps to the i-th value, e.g. index 2 is _20V.
        /// </summary>
        public enum Module
        {
            off,
            _2V,
            _20V,
            _200V,
            Ω,
            A,
            mA,
            μA
        }
    }
}
