/*
 * Car entity whose OnInit finds the dashboard and a sprite renderer among its children. It then
 * hands the dashboard its needle, street controller and speed text.
 */
using UnityEngine;

namespace RepairMachine
{
    public class DynamiccheckCar : Entity
    {
        /// <summary>
        /// 仪表盘脚本
        /// </summary>
        public Dashboard dashboard;
        /// <summary>
        /// 车道辅助
        /// </summary>
        public SpriteRenderer sprite;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            dashboard = transform.GetComponentInChildren<Dashboard>();
            sprite = transform.Find("内饰/车道辅助").GetComponent<SpriteRenderer>();
            // These lines must run after the dashboard lookup, because they write into it. If a
            // child at one of these paths is missing, Find returns null, and the GetComponent
            // calls then throw.
            dashboard.needle = dashboard.transform.Find("pen");
            dashboard.streetController = transform.GetComponentInChildren<StreetController>();
            dashboard.speedText = transform.Find("内饰/speed").GetComponent<TextMesh>();

        }
    }
}
