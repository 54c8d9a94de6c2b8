/*
 * Exposes the text of the first Text component on this object or its children, looked up again on
 * every read.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.Utilities;
using UnityEngine.EventSystems;

namespace RepairMachine
{
   public class Content_TestTreeItem : MonoBehaviour
    {
        public string value => GetComponentInChildren<Text>().text;
    }
}
