/*
 * Scrolls street segments to simulate driving, and drifts its own transform sideways according to
 * the change flag. StartRun must be called to begin the loop, which then repeats about once per
 * frame indefinitely.
 */
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.Utilities;

namespace RepairMachine
{
    /// <summary>
    /// 街道管理器
    /// </summary>
    public class StreetController : MonoBehaviour
    {
        
        public Transform[] streets;
        public float speed =100;
        Coroutine runCor;
        /// <summary>
        /// 转弯方向 true -->左转  false-->右转
        /// </summary>
        public bool change;
        void Start()
        {

        }
        public void StartRun()
        {
            runCor = StartCoroutine(Run());
        }

        IEnumerator Run()
        {
            while (true)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                for (int i = 0; i < streets.Length; i++)
                {
                    streets[i].Translate(Vector3.right*speed*Time.deltaTime/2, Space.Self);
                    // A segment past x 2.7 jumps back 32.4 units so it is reused at the far end.
                    // With speed 100 and a 0.02 s frame, each segment moves 1 unit per frame.
                    if(streets[i].transform.localPosition.x >= 2.7f)
                    {
                        streets[i].transform.localPosition = streets[i].transform.localPosition - new Vector3(32.4f,0,0);
                    }
                }

                // When true, the street moves toward +z at 0.08 per second until z passes 0.35;
                // when false, it moves toward -z at 0.03 per second until z drops below -0.52.
                if (change && transform.localPosition.z <= 0.35f)
                {
                    transform.Translate(Vector3.forward*Time.deltaTime*0.08f,Space.Self);
                }
                if(!change && transform.localPosition.z >= -0.52f)
                {
                    transform.Translate(-Vector3.forward * Time.deltaTime * 0.03f, Space.Self);
                }
            }
        }
    }
}
