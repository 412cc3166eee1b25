/*
 * A scrollable list of credit packs for a single shop currency. Awake hooks its AssignedButton to
 * the screen's matching section switch. Populate replaces the list with one CreditItemView per
 * model, each parented into the ScrollRect's content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RektTransform;

public class GoxShopSectionUI : SectionUI
{
    #region Variables

    /// <summary> Reference to the UI ScrollRect component reponsible for the scroll mechanic </summary>
    public ScrollRect ScrollRect;
    /// <summary> <see cref="GoxShopScreenUI.GoxShopSection"/> to which the instance of this class is assigned to. Also used when populating the UI in <see cref="Populate"/> </summary>
    public GoxShopScreenUI.GoxShopSection Section;

    private List<CreditItemView> _itemList;

    public List<CreditItemView> ItemList
    {
        get
        {
            if (_itemList == null)
            {
                _itemList = new List<CreditItemView>();
            }

            return _itemList;
        }
        set
        {
            _itemList = value;
        }
    }

    #endregion

    #region Unity Methods

    void Awake()
    {
        switch (Section)
        {
            case GoxShopScreenUI.GoxShopSection.GOX:
                // FindObjectOfType must find the GoxShopScreenUI during Awake, and both section
                // kinds call into that same screen.
                AssignedButton.ButtonComponent.onClick.AddListener(FindObjectOfType<GoxShopScreenUI>().ChangeBuyCreditSectionStateToGOX);
                break;
            case GoxShopScreenUI.GoxShopSection.CHIPS:
                AssignedButton.ButtonComponent.onClick.AddListener(FindObjectOfType<GoxShopScreenUI>().ChangeBuyCreditSectionStateToChips);
                break;
        }
    }

    void Start()
    {
        // Moves the scrollbar from the vertical slot into the horizontal slot and clears the
        // vertical one, so that bar drives the horizontal position instead.
        ScrollRect.horizontalScrollbar = ScrollRect.verticalScrollbar;
        ScrollRect.verticalScrollbar = null;
    }
    #endregion
    
    public virtual void Populate(List<CreditItemModel> list)
    {
        // A null or empty list leaves the existing items untouched. Otherwise every old view is
        // destroyed before the new ones are built.
        if (list != null && list.Count > 0)
        {
            ResetList();
            Util.Log(this.name + " Populate!");

            //Parsing Data;
            for (int i = 0; i < list.Count; i++)
            {
                CreditItemView item = Instantiate(Overlord.PrefabData.CreditItemViewPrefab).GetComponent<CreditItemView>();
                item.Data = list[i];
                item.RectTransform.SetParent(ScrollRect.content);
                // SetParent keeps world transforms by default, so the scale is reset to 1 after
                // parenting.
                item.RectTransform.localScale = Vector3.one;

                // Recording each view lets ResetList destroy it on the next Populate.
                ItemList.Add(item);
            }
        }
        else
        {
            Util.Log(this.name + " List null or empty!");
        }
    }

    private void ResetList()
    {
        if (ItemList.Count > 0)
        {
            foreach (CreditItemView creditItemData in ItemList)
            {
                Destroy(creditItemData.gameObject);
            }
            ItemList.Clear();
        }
    }
}
