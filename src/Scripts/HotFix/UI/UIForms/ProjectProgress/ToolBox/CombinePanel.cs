/*
 * One button toggles a crafting display. If the result slot holds an item, that item is removed
 * and each input grid gets a fresh prefab copy showing its part sprite. Otherwise every input grid
 * is cleared and the result slot gets the combined sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class CombinePanel : MonoBehaviour
    {
        public Sprite sprite;
        public Sprite[] sprites;
        public GridBase[] grids;
        public GridBase result;
        public Button combine;
        public GameObject itemprefab;

        private void Start()
        {
            combine.onClick.AddListener(() =>
            {

                if (result.GetChildItem() != null)
                {
                    Destroy(result.GetChildItem().gameObject);
                    // grids is indexed by position in sprites, so it needs at least as many
                    // entries as sprites. Each part is placed under its grid's first child.
                    for (int i = 0; i < sprites.Length; i++)
                    {
                        var tempitem = Instantiate(itemprefab, grids[i].transform.GetChild(0));
                        tempitem.GetComponent<Image>().sprite = sprites[i];
                        // Spawned images ignore raycasts, so they do not block pointer input on
                        // the slots beneath them.
                        tempitem.GetComponent<Image>().raycastTarget = false;
                        tempitem.SetActive(true);

                    }
                }
                else
                {
                    foreach (var grid in grids)
                    {
                        if (grid.GetChildItem() != null)
                        {
                            Destroy(grid.GetChildItem().gameObject);
                        }
                    }
                    var resultTemp = Instantiate(itemprefab, result.transform.GetChild(0));
                    resultTemp.GetComponent<Image>().sprite = sprite;
                    resultTemp.GetComponent<Image>().raycastTarget = false;
                    resultTemp.SetActive(true);

                }

            });

        }

    }
}
