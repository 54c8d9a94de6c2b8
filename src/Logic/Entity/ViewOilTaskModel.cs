/*
 * Oil-check model that, on each show, draws random levels of 0, 1 or 2 for antifreeze and brake
 * fluid. It passes each level, with its liquid child list, to SetObjsShow. GetSelectedNum returns
 * the two levels, antifreeze first.
 */
using System.Collections.Generic;
using SFramework;
using UnityEngine;

namespace RepairMachine
{
    public class ViewOilTaskModel : Entity
    {
        public List<GameObject> objs = new List<GameObject>();
        public List<GameObject> freezeObjs = new List<GameObject>();
        public List<GameObject> brakeObjs = new List<GameObject>();

        public int freezeNum;
        public int brakeNum;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // Collects only direct children, in hierarchy order.
            foreach (Transform item in transform)
            {
                objs.Add(item.gameObject);
            }

            // The liquid lists are filled once at init, while the levels are redrawn on every
            // show.
            foreach (Transform item in transform.Find("Model/Antifreeze/Liquid"))
            {
                freezeObjs.Add(item.gameObject);
            }
            foreach (Transform item in transform.Find("Model/BrakeFluid/Liquid"))
            {
                brakeObjs.Add(item.gameObject);
            }
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            // Range(0, 3) with integers yields 0, 1 or 2.
            freezeNum = UnityEngine.Random.Range(0, 3);
            brakeNum = UnityEngine.Random.Range(0, 3);
            this.SetObjsShow(freezeObjs,freezeNum);
            this.SetObjsShow(brakeObjs,brakeNum);
        }

        protected override void OnHide(bool isShutdown, object userData)
        {
            base.OnHide(isShutdown, userData);
        }


        public int[] GetSelectedNum()
        {
            // Returns a new array on each call, as { freezeNum, brakeNum }.
            return new int[] { freezeNum, brakeNum };
        }

    }
}
