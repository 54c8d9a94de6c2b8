/*
 * Runs a display-selection exercise in which toggle groups pick a display name that is shown in a
 * text and, once non-empty, reveals the submit button. Submitting closes the panel and, only for
 * PointCloud2, shows the answer and the next button, which opens the choice group. Switching the
 * title group changes the visible page and clears the current pick.
 */
using BindingsRx.Bindings;
using BindingsRx.BindingTypes;
using SFramework;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace RepairMachine
{
	public class RvizController : MonoBehaviour
	{
        public InputField frameInput;
        public Text displayName;
        public GameObject rviz;
        public GameObject answer;
        public Button showRvizBtn;
        public Button submitBtn;
        public Button exitBtn;
        public Button nextBtn;
        public ToggleGroupSelected[] toggles;
        public ToggleGroupSelected rvizTitle;
        public GameObject[] titleObjs;
        public ToggleGroupSelected choose;

        StringReactiveProperty displayStr = new StringReactiveProperty();
        StringReactiveProperty frameStr = new StringReactiveProperty();

        /// <summary>
        /// Read-only access to the current selections for other code.
        /// </summary>
        public string DisplayName { get => displayStr.Value; }
        public string FrameName { get => frameStr.Value; }

        private void Start()
        {
            displayName.BindTextTo(displayStr);
            frameInput.BindTextTo(frameStr);

            // Reacts only to non-empty values, and nothing in this class hides the submit button
            // again.
            displayStr.Where(a => a != "").Subscribe(_ => { 
                submitBtn.gameObject.SetActive(true); 
            }).AddTo(this);

            showRvizBtn.OnClickAsObservable().Subscribe(_ => {
                rviz.SetActive(true);
            });

            submitBtn.OnClickAsObservable().Subscribe(_ => {
                rviz.SetActive(false);

                // 正确答案
                if(displayStr.Value == "PointCloud2")
                {
                    answer.SetActive(true);
                    nextBtn.gameObject.SetActive(true);
                }
            });

            exitBtn.OnClickAsObservable().Subscribe(_ => {
                rviz.SetActive(false);
            });

            nextBtn.onClick.AddListener(()=> {
                choose.gameObject.SetActive(true);
            });

            for (int i = 0; i < toggles.Length; i++)
            {
                // Copy of i so each callback reads its own toggle group rather than the final loop
                // value.
                int t = i;
                toggles[t].toggleIndex.Subscribe(a => {
                    GameObject g = toggles[t].GetToggleByIndex(a);
                    // A null toggle yields an empty name instead of reading a Text component.
                    displayStr.Value = g != null? g.GetComponentInChildren<Text>().text : "";
                }).AddTo(this);
            }

            rvizTitle.toggleIndex.Subscribe(a => {
                this.SetObjsShow(titleObjs, a);
                // Clearing the name means a pick made on the previous page no longer passes the
                // check at submit.
                displayStr.Value = "";
            }).AddTo(this); 
        }



    }

}
