/*
 * Drives a car model for a task of removing protective covers. OnInit collects the cover objects
 * under two parent nodes. OnShow builds paused, reusable DOTween sequences that open the hood or
 * the left door while turning the whole model. Callers toggle individual covers by index, then
 * read back which covers are hidden as an answer string and as a score. The end of each animation
 * is pushed through UniRx subjects, so actions registered with the Add methods run each time a
 * sequence finishes. The hood and door sequences exist only after OnShow, so HoodAnimation and
 * CarDoorAnimation must not be called before it.
 */
using GameFramework;
using UnityEngine;
using DG.Tweening;
using UnityGameFramework.Runtime;
using UnityGameFramework;
using System;
using System.Collections.Generic;
using UniRx;

namespace RepairMachine
{
    public class UnProtectCarTaskModel : Entity
    {
        public Transform hoodTf;
        public Transform carDoorTf;
        public Transform insideParent;
        public Transform outsideParent;

        public List<GameObject> carInsideObjs = new List<GameObject>();
        public List<GameObject> carOutsideObjs = new List<GameObject>();

        private Subject<Unit> hoodCompletedEvent = new Subject<Unit>();
        private Subject<Unit> carDoorCompletedEvent = new Subject<Unit>();
        private Subject<bool> resetEvent = new Subject<bool>();
        private Sequence hoodSequence;
        private Sequence carDoorSequence;
        private Sequence resetSequence;
        private float score = 0;
        public Camera modelCamera;
        public Transform Model;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Children are looked up by exact name, so a missing "Model" makes the following Find
            // and GetComponent calls throw during init.
            Model = transform.Find("Model");
            modelCamera = transform.Find("Camera").GetComponent<Camera>();
            hoodTf = Model.Find("HoodTf");
            carDoorTf = Model.Find("CarLeftDoor");
            insideParent = Model.Find("ProtectiveCoverInside");
            outsideParent = Model.Find("ProtectiveCoverOutside");


            // Children are added in sibling order, so the indices passed to SetInsideCarObj and
            // SetOutsideCarObj follow that order; the lists are not cleared, so each OnInit
            // appends to them.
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

            hoodSequence = DOTween.Sequence();
            // Over one second the model swings to y = -70 while the hood rotates to z = -64, and
            // the callback fires only after both tweens end.
            hoodSequence.Append(Model.DOLocalRotate(new Vector3(0, -70, 0), 1));
            hoodSequence.Join(hoodTf.DOLocalRotate(new Vector3(0, 0, -64), 1));
            hoodSequence.AppendCallback(() => hoodCompletedEvent.OnNext(Unit.Default));
            hoodSequence.SetEase(Ease.Linear);
            // Pausing keeps the sequence from playing on creation; disabling auto-kill keeps it
            // alive after it completes so Restart can replay it until OnRecycle kills it.
            hoodSequence.Pause();
            hoodSequence.SetAutoKill(false);


            carDoorSequence = DOTween.Sequence();
            carDoorSequence.Append(Model.DOLocalRotate(new Vector3(0, 35, 0), 1));
            carDoorSequence.Join(carDoorTf.DOLocalRotate(new Vector3(0, 45, 0), 1));
            carDoorSequence.AppendCallback(() => carDoorCompletedEvent.OnNext(Unit.Default));
            carDoorSequence.SetEase(Ease.Linear);
            carDoorSequence.Pause();
            carDoorSequence.SetAutoKill(false);

        }

        public void HoodAnimation()
        {
            // Restart replays from the beginning, so the completion callback fires again on every
            // call.
            hoodSequence.Restart();
        }
        public void AddHoodCompletedEvent(Action action)
        {
            // Each call adds one more listener, bound to this component's lifetime by AddTo;
            // registering the same action twice runs it twice.
            hoodCompletedEvent.Subscribe(_ =>
            {
                action?.Invoke();
            }).AddTo(this);
            
        }

        public void CarDoorAnimation()
        {
            carDoorSequence.Restart();
        }
        public void AddCarDoorCompletedEvent(Action action)
        {
            carDoorCompletedEvent.Subscribe(_ =>
            {
                action?.Invoke();
            }).AddTo(this);
        }

        public void ResetAnimation()
        {
            // A new sequence is built on each call and plays at once under DOTween's default
            // autoplay. It emits true first, then false after the model, door and hood have all
            // rotated back to zero.
            resetSequence = DOTween.Sequence();
            resetSequence.AppendCallback(() => resetEvent.OnNext(true));
            resetSequence.Append(Model.DOLocalRotate(Vector3.zero, 1));
            resetSequence.Join(carDoorTf.DOLocalRotate(Vector3.zero, 1));
            resetSequence.Join(hoodTf.DOLocalRotate(Vector3.zero, 1));
            resetSequence.AppendCallback(() => resetEvent.OnNext(false));
            resetSequence.SetEase(Ease.Linear);

        }

        public void AddResetSrartEvent(Action action)
        {
            // Only the true value, emitted at the start of the reset sequence, passes the filter.
            resetEvent.Where(a => a == true).Subscribe(_ => action?.Invoke());
        }

        public void AddResetEndEvent(Action action)
        {
            resetEvent.Where(a => a == false).Subscribe(_ => action?.Invoke());
        }


        public void SetInsideCarObj(int index)
        {
            // The index is read before the null check, so an index outside the list throws rather
            // than being skipped; a valid index flips the cover between shown and hidden.
            if (carInsideObjs[index] != null)
            {
                carInsideObjs[index].SetActive(!carInsideObjs[index].activeSelf);
            }
        }
        public void SetOutsideCarObj(int index)
        {
            if (carOutsideObjs[index] != null)
            {
                carOutsideObjs[index].SetActive(!carOutsideObjs[index].activeSelf);
            }
        }


        public string GetAnswer()
        {
            // The result is the fixed prefix followed by "-name" for each hidden cover, with
            // inside covers listed before outside ones.
            string answer = "撤销了：";
            for (int i = 0; i < carInsideObjs.Count; i++)
            {
                if (carInsideObjs[i].activeSelf == false)
                    answer += "-" + carInsideObjs[i].name;
            }
            for (int i = 0; i < carOutsideObjs.Count; i++)
            {
                if (carOutsideObjs[i].activeSelf == false)
                    answer += "-" + carOutsideObjs[i].name;
            }

            return answer;
        }

        public float GetScore()
        {
            // Each hidden cover adds 0.125 and each visible one subtracts 0.125; for example, 6
            // hidden and 2 visible give 0.75 - 0.25 = 0.5.
            score = 0;
            for (int i = 0; i < carInsideObjs.Count; i++)
            {
                if (carInsideObjs[i].activeSelf == false)
                    score += 0.125f;
                else
                    score -= 0.125f;
            }
            for (int i = 0; i < carOutsideObjs.Count; i++)
            {
                if (carOutsideObjs[i].activeSelf == false)
                    score += 0.125f;
                else
                    score -= 0.125f;
            }
            // A result of zero or below is returned as 0.
            if (score > 0)
                return score;
            else
                return 0;
        }

        protected override void OnRecycle()
        {
            base.OnRecycle();
            // Kill(false) stops the tweens without completing them, so their completion callbacks
            // do not fire.
            hoodSequence.Kill(false);
            carDoorSequence.Kill(false);
        }     

    }
}
