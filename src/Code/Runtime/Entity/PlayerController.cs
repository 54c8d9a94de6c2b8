/*
 * Player entity that walks, through a NavMeshAgent, to ground points given by ray events, turning
 * toward the target and cross-fading between idle and walk clips by speed. Both clips load
 * asynchronously at init, and the animation stream waits until both are set. Once the task index
 * first goes above zero, a PlayerClothData message is published, and this entity, which listens
 * for it, swaps its First child for Second. The ray event handler is subscribed on show and
 * unsubscribed on hide.
 */
using Animancer;
using GameFramework.Event;
using GameFramework.Resource;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.AI;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class PlayerController : Entity
    {

        private NavMeshAgent navMeshAgent;
        private Vector3 target;
        private AnimancerComponent animancer;

        /// <summary>
        /// 站立动画
        /// </summary>
        public AnimationClip idle;
        public AnimationClip walk;

        public GameObject first;
        public GameObject second;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            navMeshAgent = GetComponent<NavMeshAgent>();
            animancer = GetComponent<AnimancerComponent>();
            // The agent moves position only, because rotation is handled by the Update stream
            // below.
            navMeshAgent.updateRotation = false;

            LoadAnimationClip(GlobalUtility.PlayerAnimation.Idle);
            LoadAnimationClip(GlobalUtility.PlayerAnimation.Walk);

            // Target stays zero until the first ray hit, so there is no turning before then.
            // Turning also stops within 0.1 units of the target, where LookRotation would get a
            // near-zero vector.
            this.UpdateAsObservable().Where(_ => target != Vector3.zero && Vector3.Distance(transform.position, target) > 0.1f).Subscribe(_ =>
            {
                var targetRotation = Quaternion.LookRotation((target - transform.position), Vector3.up);
                // Slerp by deltaTime * 5 eases the turn: at 0.02 s per frame, each step covers 10%
                // of the remaining angle.
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 5);
            });
            this.FixedUpdateAsObservable().Where(_ => idle != null && walk != null).Subscribe(_ =>
            {
                // At a speed of 0.2 or more, walk plays at 1.2x speed with a 0.2 fade. Below that,
                // idle plays with a 0.4 fade.
                if (navMeshAgent.velocity.magnitude >= 0.2f)
                {
                    animancer.Play(walk, 0.2f, FadeMode.FixedSpeed).Speed = 1.2f;
                }
                else
                {
                    animancer.Play(idle, 0.4f, FadeMode.FixedSpeed);
                }
            }).AddTo(this);

            first = transform.Find("First").gameObject;
            second = transform.Find("Second").gameObject;
            // Any PlayerClothData message swaps the outfit, and repeated messages leave the same
            // state.
            MessageBroker.Default.Receive<PlayerClothData>().Subscribe(_ =>
            {
                second.SetActive(true);
                first.SetActive(false);
            }).AddTo(this);
        }

        private void LoadAnimationClip(string clipName)
        {
            // Loads at priority 50. On success the callback assigns the clip that matches
            // clipName. On failure it only logs, so that clip stays null and the animation stream
            // never plays.
            GameEntry.Resource.LoadAsset(GlobalUtility.AssetURLUtility.GetAnimationAsset(clipName), 50, new LoadAssetCallbacks(
            (string assetName, object asset, float duration, object userdata) =>
            {
                if (clipName == GlobalUtility.PlayerAnimation.Idle)
                {
                    idle = (AnimationClip)asset;
                }
                else if (clipName == GlobalUtility.PlayerAnimation.Walk)
                {
                    walk = (AnimationClip)asset;
                }
                Log.Info("Load AnimationClip '{0}' Success", assetName);
            },
            (string assetName, LoadResourceStatus status, string errorMessage, object userData) =>
            {
                Log.Error("Can not load AnimationClip '{0}' from '{1}' with error message '{2}'.", clipName, assetName, errorMessage);
            }));
        }


        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            GameEntry.Event.Subscribe(RayToGroundEventArgs.EventId, OnRayGroundEvent);

            // First ends the subscription after the first index above zero, so the message is
            // published once per subscription.
            GameEntry.Task.taskIndex.Where(a => a > 0).First().Subscribe(_ =>
             {
                 MessageBroker.Default.Publish(new PlayerClothData());
             }).AddTo(this);
        }

        protected override void OnHide(bool isShutdown, object userData)
        {
            base.OnHide(isShutdown, userData);
            GameEntry.Event.Unsubscribe(RayToGroundEventArgs.EventId, OnRayGroundEvent);
        }
    
        /// <summary>
        /// 移动控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRayGroundEvent(object sender, GameEventArgs e)
        {
            // One hit point sets both the target used for turning and the agent's destination.
            RayToGroundEventArgs args = (RayToGroundEventArgs)e;
            target = args.HitPoint;
            navMeshAgent.SetDestination(target);
        }
    }
}
