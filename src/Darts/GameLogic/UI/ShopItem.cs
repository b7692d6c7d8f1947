/*
 * One dart entry in the shop list: SetData stores the dart type, shows its icon and remembers the
 * owning shop, and OnClick hands the item back to that shop. Two markers, one for selection and
 * one for the dart in use, are switched on and off separately.
 */
using RALTADEX.Darts.GameLogic.Battle.Player;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class ShopItem : MonoBehaviour
    {
        public Image itemIcon;
        public Image highlightImg;
        public Image useImg;

        public DartType data;

        private ShopUIScene parent;

        public void SetData(DartType dartType, ShopUIScene parent)
        {
            data = dartType;
            itemIcon.sprite = dartType.dartIcon;
            this.parent = parent;
        }

        public void Selected()
        {
            highlightImg.gameObject.SetActive(true);
        }

        public void UnSeleceted()
        {
            highlightImg.gameObject.SetActive(false);
        }

        public void Use()
        {
            useImg.gameObject.SetActive(true);
        }

        public void Unuse()
        {
            useImg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Needs SetData first; otherwise parent is null.
        /// </summary>
        public void OnClick()
        {
            parent.OnItemSelected(this);
        }
    }
}
