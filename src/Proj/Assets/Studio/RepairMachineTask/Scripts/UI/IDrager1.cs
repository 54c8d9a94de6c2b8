/*
 * Makes a UI piece draggable in the multimeter calibration task and hands it to a nearby drop
 * target on release. Start caches the EventTrigger, the parent MultimeterCalibrationTaskForm and
 * the starting pose, then Init adds pointer-down, drag and pointer-up entries. Pointer-down
 * detaches the piece from its current target, and pointer-up picks a new target from the form's
 * drops list and passes the piece to that target's Judgment.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    [RequireComponent(typeof(EventTrigger))]
    public class IDrager1 : MonoBehaviour
    {
        public DragerType dragerType;

        private EventTrigger trigger;
        //让它知道它的碰撞器是谁
        public IDroperCan1 droperCan;

        public Vector3 original;

        public Vector3 originalEuler;//初始欧拉角

        private Vector3 offset;

        //每帧统计信息的脚本
        MultimeterCalibrationTaskForm dynamiccheck;

        private void Start()
        {
            trigger = GetComponent<EventTrigger>();//拿到事件选择器
            // There must be a MultimeterCalibrationTaskForm above this object, since every handler
            // dereferences it.
            dynamiccheck = GetComponentInParent<MultimeterCalibrationTaskForm>();
            original = transform.position;

            originalEuler = transform.eulerAngles;

            Init();
        }

        /// <summary>
        /// Called once from Start; entries are appended, so a second call would run each handler
        /// twice.
        /// </summary>
        public virtual void Init()
        {
            //接口   事件信息结构体
            EventTrigger.Entry pointerDowm = new EventTrigger.Entry();//创建拿手事件的引用   初始化事件类型
            pointerDowm.eventID = EventTriggerType.PointerDown;//指定点击的方法

            //开始拿的时候添加监听 指定拿起来的自己
            pointerDowm.callback.AddListener(eventdata =>
            {
                // The stored offset keeps depth as well: a piece at (480,290,5) picked at
                // (500,300) stores (20,10,-5), so dragging to (600,350) places it at (580,340,5).
                PointerEventData E = eventdata as PointerEventData;
                //拿起来的时候算偏移量 不然手不好摸 让他拿的时候能保持手指位置不变
                offset = new Vector3(E.position.x, E.position.y, 0f) - transform.position;

                transform.eulerAngles = originalEuler;

                // Re-applies the multimeter's current module to its knob whenever any piece is
                // picked up.
                dynamiccheck.multimeter.SetKnob(dynamiccheck.multimeter.module);
                if (droperCan)
                {
                    //被拿走之后重置状态
                    droperCan.ResetState();
                    if (droperCan.contents.Contains(this))
                    {
                        droperCan.contents.Remove(this);
                        droperCan.SetDragActive(true);
                    }
                }
            });
            trigger.triggers.Add(pointerDowm);
            //开始往里面添加监听

            //拖拽
            EventTrigger.Entry drag = new EventTrigger.Entry();//创建拿手事件的引用   初始化事件类型
            drag.eventID = EventTriggerType.Drag;
            //添加监听 指定给物体赋值
            drag.callback.AddListener(eventdata =>
            {

                PointerEventData E = eventdata as PointerEventData;
                transform.position = new Vector3(E.position.x, E.position.y, 0f) - offset;
            });

            trigger.triggers.Add(drag);//加载到事件触发器里面


            //放下
            EventTrigger.Entry pointerUP = new EventTrigger.Entry();//创建拿手事件的引用   初始化事件类型
            pointerUP.eventID = EventTriggerType.PointerUp;//指定松手的方法

            pointerUP.callback.AddListener(eventdata =>
            {

                //这个物体就是自己
                for (int i = 0; i < dynamiccheck.drops.Count; i++)
                {
                    // Skips a target on this same GameObject so the piece cannot land on itself.
                    if (dynamiccheck.drops[i].gameObject == gameObject)
                    {
                        continue;
                    }
                    //算两个物体之间的距离
                    if (Vector3.Distance(dynamiccheck.drops[i].transform.position, transform.position) <= 30)
                    {
                        // The first target in list order within 30 units wins, which is not
                        // necessarily the closest.
                        droperCan = dynamiccheck.drops[i];
                        dynamiccheck.drops[i].Judgment(dragerType, this);
                        print(1);
                        return;//找到了就不找了
                    }
                }
                // Releasing away from every target only forgets the link; the piece stays where it
                // was let go.
                droperCan = null;
            });
            trigger.triggers.Add(pointerUP);
        }
    }
}
