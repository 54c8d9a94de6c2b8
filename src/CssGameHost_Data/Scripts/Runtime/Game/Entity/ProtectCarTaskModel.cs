/*
 * Drives a car model for a covering task. On init it finds the model, the camera, the hood, the
 * left door and two groups of cover pieces, and it collects each group's children. On show it
 * builds paused, replayable tweens that turn the model while the hood or door opens. Callers play
 * these tweens and subscribe to their completion or to the start and end of a reset. They toggle
 * pieces by index, then read the active pieces back as an answer string and a score.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UniRx;
namespace RepairMachine
{
    public class ProtectCarTaskModel : Entity
    {
        public Transform hoodTf;
        public Transform carDoorTf;
        public Transform insideParent;
        public Transform outsideParent;

        /// <summary>
        /// Filled in OnInit from the children of insideParent and outsideParent in hierarchy order.
        /// The index given to SetInsideCarObj and SetOutsideCarObj refers to this order.
        /// </summary>
        public List<GameObject> carInsideObjs = new List<GameObject>();
        public List<GameObject> carOutsideObjs = new List<GameObject>();

        private Sequence hoodSequence;
        private Sequence carDoorSequence;
        private Sequence resetSequence;

        /// <summary>
        /// Relay tween completion to subscribers. resetEvent carries true when a reset starts and
        /// false when it ends.
        /// </summary>
        private Subject<Unit> hoodCompletedEvent = new Subject<Unit>();
        private Subject<Unit> carDoorCompletedEvent = new Subject<Unit>();
        private Subject<bool> resetEvent = new Subject<bool>();



        private float scroe;
        public Camera modelCamera;
        public Transform Model;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // The entity must have children named Model and Camera, and Model must have the four
            // named children. Find returns null otherwise, and the next access throws.
            Model = transform.Find("Model");
            modelCamera = transform.Find("Camera").GetComponent<Camera>();
            hoodTf = Model.Find("HoodTf");
            carDoorTf = Model.Find("CarLeftDoor");
            insideParent = Model.Find("ProtectiveCoverInside");
            outsideParent = Model.Find("ProtectiveCoverOutside");

            foreach (Transform item in insideParent)
            {
                carInsideObjs.Add(item.gameObject);
            }
            foreach (Transform item in outsideParent)
            {
                carOutsideObjs.Add(item.gameObject);
            }
        }
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            // Paused with auto-kill off so the sequence survives completion and can be replayed by
            // Restart. Join runs the model turn and the hood opening together over the same
            // second.
            hoodSequence = DOTween.Sequence();
            hoodSequence.Append(Model.DOLocalRotate(new Vector3(0, -70, 0), 1));
            hoodSequence.Join(hoodTf.DOLocalRotate(new Vector3(0, 0, -64), 1));
            // Runs after the one-second tweens finish, so subscribers are notified once per
            // playthrough.
            hoodSequence.AppendCallback(() =>
            {
                hoodCompletedEvent.OnNext(Unit.Default);
            });
            hoodSequence.SetEase(Ease.Linear);
            hoodSequence.Pause();
            hoodSequence.SetAutoKill(false);

            carDoorSequence = DOTween.Sequence();
            carDoorSequence.Append(Model.DOLocalRotate(new Vector3(0, 35, 0), 1));
            carDoorSequence.Join(carDoorTf.DOLocalRotate(new Vector3(0, 45, 0), 1));
            carDoorSequence.AppendCallback(() =>
            {
                carDoorCompletedEvent.OnNext(Unit.Default);
            });
            carDoorSequence.SetEase(Ease.Linear);
            carDoorSequence.Pause();
            carDoorSequence.SetAutoKill(false);
        }

        public void HoodAnimation()
        {
            // Rewinds to the start, including the delay, and plays again. Passing -1 keeps the
            // existing delay.
            hoodSequence.Restart(true, -1);

        }
        public void AddHoodCompletedEvent(System.Action action)
        {
            // AddTo(this) disposes the subscription when this object is destroyed. Each call adds
            // another subscriber, so adding the same action twice invokes it twice per completion.
            hoodCompletedEvent.Subscribe(_ =>
            {
                action?.Invoke();
            }).AddTo(this);
        }
        public void CarDoorAnimation()
        {
            carDoorSequence.Restart(true, -1);
        }
        public void AddCarDoorCompletedEvent(System.Action action)
        {
            carDoorCompletedEvent.Subscribe(_ =>
            {
                action?.Invoke();
            }).AddTo(this);
        }

        public void ResetAnimation()
        {
            // Builds a new sequence on each call, and it plays at once. The start callback fires
            // first. The model, door and hood then rotate back to zero together over one second,
            // and the end callback fires last.
            resetSequence = DOTween.Sequence();
            resetSequence.AppendCallback(() => {
                resetEvent.OnNext(true);
            });
            resetSequence.Append(Model.DOLocalRotate(Vector3.zero, 1));
            resetSequence.Join(carDoorTf.DOLocalRotate(Vector3.zero, 1));
            resetSequence.Join(hoodTf.DOLocalRotate(Vector3.zero, 1));
            resetSequence.AppendCallback(() => {
                resetEvent.OnNext(false);
            });
            resetSequence.SetEase(Ease.Linear);
        }
        public void AddResetSrartEvent(System.Action action)
        {
            // Where splits resetEvent: only true reaches start listeners, and only false reaches
            // end listeners.
            resetEvent.Where(a => a).Subscribe(_ => { action?.Invoke(); });
        }
        public void AddResetEndEvent(System.Action action)
        {
            resetEvent.Where(a => !a).Subscribe(_ => { action?.Invoke(); });
        }
        //设置内饰物体（true&&false）
        public void SetInsideCarObj(int index)
        {
            // Flips the piece's active state. An out-of-range index throws before this check, so
            // the check only covers a destroyed object.
            if (carInsideObjs[index] != null)
            {
                carInsideObjs[index].SetActive(!carInsideObjs[index].activeSelf);
            }
        }
        //设置外饰物体（true&&false）
        public void SetOutsideCarObj(int index)
        {
            if (carOutsideObjs[index] != null)
            {
                carOutsideObjs[index].SetActive(!carOutsideObjs[index].activeSelf);
            }
        }

        public string GetAnswer()
        {
            // Each active piece appends a dash and its name, inside pieces first. For example,
            // active pieces A and B give "-A-B", and no active pieces give an empty string.
            string temp = "";
            for (int i = 0; i < carInsideObjs.Count; i++)
            {
                if (carInsideObjs[i].activeSelf)
                {
                    temp += "-" + carInsideObjs[i].name;
                }
            }
            for (int i = 0; i < carOutsideObjs.Count; i++)
            {
                if (carOutsideObjs[i].activeSelf)
                {
                    temp += "-" + carOutsideObjs[i].name;
                }
            }
            return temp;
        }

        public float GetScore()
        {
            // Each active piece adds 0.125 whichever list it is in, so eight pieces give 1.0. For
            // example, three inside and two outside give 0.625.
            scroe = 0;
            for (int i = 0; i < carInsideObjs.Count; i++)
            {
                if (carInsideObjs[i].activeSelf)
                {
                    scroe += 0.125f;
                }
            }
            for (int i = 0; i < carOutsideObjs.Count; i++)
            {
                if (carOutsideObjs[i].activeSelf)
                {
                    scroe += 0.125f;
                }
            }
            return scroe;
        }


        protected override void OnRecycle()
        {
            base.OnRecycle();
            // Kill(false) stops the tweens without jumping them to their end. OnShow builds new
            // ones when the entity is shown again.
            hoodSequence.Kill(false);
            carDoorSequence.Kill(false);
        }
    }
}
