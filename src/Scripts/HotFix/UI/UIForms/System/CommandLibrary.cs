/*
 * Fills a scroll view with one row per command table entry, sorted by command text. Awake finds
 * the row template and its parent. Start clones the template for each sorted entry and hands it
 * that entry's data.
 */
using UnityEngine;
using System.Linq;

namespace RepairMachine
{
    public class CommandLibrary : MonoBehaviour
    {

        GameObject commandObj;
        Transform Content;
        DRCommandLibrary[] commands;

        private void Awake()
        {
            commandObj = transform.Find("ScrollView/Viewport/Content/Command").gameObject;
            Content = transform.Find("ScrollView/Viewport/Content");

        }
        void Start()
        {
            commands = GameEntry.Command
                              .DTCommandLibrary
                              .OrderBy(a => a.CommandStr)
                              .ToArray();
            foreach (var item in commands)
            {
                var temp = Instantiate(commandObj, Content);
                // Activating the clone before SetCommandData lets Command.Awake cache its Button
                // and Text first.
                temp.SetActive(true);
                temp.GetComponent<Command>().SetCommandData(item);
            }
        }

        private void SortCommand()
        {

        }

        /// <summary>
        /// Sorts array[left..right] in place, using array[left] as the pivot; left and right must
        /// be valid indices. For example, [3,1,2] becomes [2,1,3] after the first pass, and sorting
        /// the left part then gives [1,2,3].
        /// </summary>
        static void QuickSort(int[] array, int left, int right)
        {
            int key = array[left];
            int low = left;
            int high = right;
            while (low < high)
            {
                while (low < high && array[high] > key)     //高位比基准值大，high向左移
                {
                    high--;
                }
                array[low] = array[high];
                while (low < high && array[low] <= key)     //低位不大于基准值，low向右移
                {
                    low++;
                }
                array[high] = array[low];
            }
            // The pivot goes into the slot where low and high met. Everything to its left is no
            // larger, and everything to its right is larger.
            array[low] = key;
            if (left < low - 1)     //左边的序列长度大于1，使用相同方法排序
                QuickSort(array, left, low - 1);
            if (right > low + 1)    //右边的序列长度大于1，使用相同方法排序
                QuickSort(array, low + 1, right);
        }
    }
}
