/*
 * Drives one inventory item card. SetItem fills the label, sprite, amount text, price and quality
 * background from an item, and stores the controller (ISetItem) that owns the card. A static list
 * of every live card lets hover, click and AutoSelect keep exactly one card highlighted. When a
 * roll is pending, SetItem starts with the content hidden, and Update waits for the background
 * animator to go idle before fading the content in. Drag and drop hides the card's content during
 * a drag; OnDrop then merges matching ammo, applies an upgrade kit to gear, or passes an item to a
 * controller's UseItem, and finally repositions the enclosing UIGrid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemShowcase : MonoBehaviour
{
    /// <summary>
    /// Time of the last click that was not used up as a double click; OnClick compares it against a
    /// 0.3 second window.
    /// </summary>
    float lastClick;

    public UILabel label;
    public UISprite sprite;
    /// <summary>
    /// Stat rows; MakeStatsVisible fills at most the first four and hides the rows from the
    /// attribute count onward.
    /// </summary>
    public GuiItemStat[] stats;

    public GameObject highlight;

    public UILabel amount;

    public UILabel ressValue;
    public UISprite ressIcon;

    public UILabel description;

    public UISprite background;
    public Animator animatedBackground;
    public UIWidget contentContainer;
    UIButton button;

    /// <summary>
    /// Controller that owns the card and receives the select and use calls; when null, Highlight
    /// does nothing.
    /// </summary>
    ISetItem parent;
    Item realItem;


    int quality;
    bool isActive;
    /// <summary>
    /// When true, SetItem shows three times the item's cost value.
    /// </summary>
    bool shopProperty;

    bool rolling; // true, while the boxRoll is running
    bool rollingYet; // true, whenever the boxRoll has been finished
	/// <summary>
	/// Shared by all cards, so OnDragOver and OnDragOut only highlight while some card is being
	/// dragged; set in OnDragStart and cleared in OnDragEnd.
	/// </summary>
	public static bool dragging = false;

    /// <summary>
    /// Update moves contentContainer alpha by 0.05 per frame in mode 1 (up) and mode 2 (down), so a
    /// full fade takes about twenty frames before the mode returns to 0.
    /// </summary>
    int fading; // 0 = ideal, 1 = fading, 2 = disappearing...

    /// <summary>
    /// Frames counted since a pending roll was used up. At 5 the animated background becomes
    /// visible; past 20 the content is revealed once the animator is idle.
    /// </summary>
    int helpcounter;
    /// <summary>
    /// Registry of every awake card, filled in Awake and emptied in OnDestroy; used to clear the
    /// highlight on every other card when one is selected.
    /// </summary>
    private static System.Collections.Generic.List<ItemShowcase> showcases = new System.Collections.Generic.List<ItemShowcase>();

    public Item Item
    {
        get { return realItem; }
    }

    /// <summary>
    /// Null whenever the controller is not a Page, because of the as cast.
    /// </summary>
    public Page Parent
    {
        get{ return parent as Page; }
    }

    /// <summary>
    /// Registers the card before any SetItem call and caches the UIButton so ChangeBackground can
    /// swap its sprites.
    /// </summary>
    public void Awake()
    {
		showcases.Add(this);
        button = GetComponent<UIButton>();
    }

    void Update()
    {
        // Only runs after SetItem has used up a pending roll, which clears rolling and sets
        // rollingYet.
        if(rollingYet && !rolling)
        {
            helpcounter++;

            if(helpcounter == 5)
            {
                animatedBackground.GetComponent<UI2DSprite>().alpha = 1f;
            }

            // After 20 frames this polls every frame until layer 0 of the animator is in a state
            // tagged Idle, so the content fades in only after the reveal animation ends.
            if(helpcounter > 20)
            {
                if (animatedBackground.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                {
                    rollingYet = false;
                    ShowContent(true);
                    helpcounter = 0;
                }
            }
        }

        if(fading == 1)
        {
            contentContainer.alpha += 0.05f;

            if(contentContainer.alpha >= 1)
            {
                fading = 0;
            }
        }
        else if(fading == 2)
        {
            contentContainer.alpha -= 0.05f;

            if (contentContainer.alpha <= 0)
            {
                fading = 0;
            }
        }
    }

    /// <summary>
    /// Arms (true) or cancels (false) the roll reveal that the next SetItem starts. Both paths
    /// reset the counter and the fade mode, so an earlier reveal cannot finish on a newly set item.
    /// </summary>
    public void SetRolling(bool value)
    {
        // Arming a new roll while a reveal is still pending throws that reveal away.
        if(rollingYet && value)
        {
            rollingYet = false;
            helpcounter = 0;
            fading = 0;
        }

        if(value == false)
        {
            rollingYet = false;
            helpcounter = 0;
            fading = 0;
        }

        rolling = value;
    }

    /// <summary>
    /// Fills the card for an item, or hides the card when item is null. controller becomes the
    /// card's parent, and priceTag decides whether the cost is shown.
    /// </summary>
    public void SetItem(Item item, ISetItem controller = null, bool priceTag = true, bool highlighted = false)
    {
        // On simulated Android the card is resized to 230 by 310.
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            this.GetComponent<UIWidget>().width = 230;
            this.GetComponent<UIWidget>().height = 310;
        }

        gameObject.SetActive(true);

        // The animator is only reset while the card is active in the hierarchy; under an inactive
        // parent the roll setup is skipped and rolling stays as it was.
        if (gameObject.activeInHierarchy)
        {
            // Reset restarts the background animator, StartIdle is true when no roll is pending,
            // and Quali receives the tier from GetTier.
            animatedBackground.SetTrigger("Reset");
            animatedBackground.SetBool("StartIdle", !rolling);
            animatedBackground.SetInteger("Quali", GetTier(item));
            

            // A pending roll is used up here: both the content and the animated background start
            // invisible, and Update reveals them later.
            if(rolling)
            {
                helpcounter = 0;

                rolling = false;
                rollingYet = true;

                fading = 0;

                ShowContent(false, true);
                animatedBackground.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                fading = 0;
                ShowContent(true, true);
                animatedBackground.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        
        Highlight(highlighted);

        //Bei items derselben art richtigen hintergrund setzen...
        if (item != null)
        {
            // Ammo shows current/max and takes its background from the ammo type, so mAmmoType 0
            // gives inv_card_qual1. An empty stack is removed through DestroyItem.
            if (item is Ammunition)
            {
                Ammunition i = (Ammunition)item;

                amount.enabled = true;
                amount.text = i.Amount.ToString() + "/" + i.maxAmount.ToString();
                ChangeBackground("inv_card_qual" + ((int)i.mAmmoType + 1));


                if (i.Amount <= 0)
                {
                    realItem = item;
                    DestroyItem();
                    return;
                }
            }
            else if (item is SpecialAmmo)
            {
                SpecialAmmo i = (SpecialAmmo)item;

                amount.enabled = true;
                amount.text = i.currentAmount.ToString() + "/" + i.maxAmount.ToString();
                ChangeBackground("inv_card_qual1");


                if (i.currentAmount <= 0)
                {
                    realItem = item;
                    DestroyItem();
                    return;
                }
            }
            else if (item is ItemStack)
            {
                // A maximum is shown only in party, medical and shop inventories and only when
                // maxAmount is positive, so the same stack reads "3 / 10" there and "3" elsewhere.
                ItemStack i = (ItemStack)item;

                amount.enabled = true;
                if (controller is GuiPartyInventory || controller is GuiMedInventory || controller is GuiShop)
                {
                    if (i.maxAmount > 0)
                    {
                        amount.text = i.currentAmount.ToString() + " / " + i.maxAmount.ToString();
                    }
                    else
                    {
                        amount.text = i.currentAmount.ToString();
                    }
                }
                else
                {
                    amount.text = i.currentAmount.ToString();
                }

                ChangeBackground("inv_card_qual1");
            }
            else if (item is ConsumableStack)
            {
                ConsumableStack i = (ConsumableStack)item;

                amount.enabled = true;
                if (controller is GuiPartyInventory || controller is GuiMedInventory || controller is GuiShop)
                {
                    if (i.maxAmount > 0)
                    {
                        amount.text = i.currentAmount.ToString() + " / " + i.maxAmount.ToString();
                    }
                    else
                    {
                        amount.text = i.currentAmount.ToString();
                    }
                }
                else
                {
                    amount.text = i.currentAmount.ToString();
                }

                ChangeBackground("inv_card_qual1");
            }
            else if (item is Gear)//Läuft nurnoch über das sicherheitsnet sofern es ne Gear war, die weder Ammo noch Munstack war (und auch kein spzeial_ammo ist)
            {
                // Gear that reaches this branch shows its item level after the localized level
                // label.
                amount.enabled = true;
                amount.text = Localization.Get("Label_lvl") + ": " + item.mItemLevel;
            }
            else
            {
                amount.enabled = false;
            }

            gameObject.SetActive(true);
            realItem = item;
            parent = controller;
            label.text = item.GetName();
            sprite.spriteName = item.GetSpriteName();

            //Hintergrund richtig setzen je nachdem was für eins das Item ist
            if (item is Gear && !(item is Ammunition || item is SpecialAmmo))
            {
                var w = (Gear)item;
                quality = w.GetQuality();
                ChangeBackground("inv_card_qual" + quality);
              
            }
            else if(Item is Syringe)
            {
                ChangeBackground("inv_card_qual2");
            }
            else if (item is Snack)
            {
                ChangeBackground("inv_card_qual1");
            }
            else if (item is Consumable)
            {
                ChangeBackground("inv_card_qual2");
            }
            else
            {
                ChangeBackground("inv_card_qual1");
            }

            // Reads realItem, which must already hold the new item assigned above.
            MakeStatsVisible();

            // Only these item kinds show a description; OnDragEnd checks the same list to restore
            // it.
            if(Item is CraftingPiece || Item is Ammunition || Item is Syringe || Item is TrapMun || Item is UpgradeKit || Item is TrapMun || Item is MedicalMun)
            {
                description.gameObject.SetActive(true);
                description.text = item.GetDescription();
            }
            else
            {
                description.gameObject.SetActive(false);
            }


            // ZombieResource items never show a price. When GetCost returns null, the price
            // widgets keep whatever visibility they had.
            if (priceTag && !(item is ZombieResource))
            {
                Costs c = item.GetCost();

                if (c != null)
                {
                    ressIcon.spriteName = c.ress + "";
                    // Shop mode triples the shown price, so a cost value of 40 reads 120.
                    ressValue.text = shopProperty ? (c.value *3)+"" : c.value +"";
                    ressIcon.gameObject.SetActive(true);
                    ressValue.gameObject.SetActive(true);
                }
            }
            else
            {
                ressIcon.gameObject.SetActive(false);
                ressValue.gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the item to the animator's Quali integer, testing types in the same order as SetItem:
    /// ammo gives its raw ammo type, non-ammo gear its quality, syringes and consumables 2,
    /// everything else 1.
    /// </summary>
    int GetTier(Item item)
    {
        if(item == null)
        {
            return 1;
        }
        else if(item is Ammunition)
        {
            Ammunition i = (Ammunition)item;
            return (int)i.mAmmoType;
        }
        else if(item is SpecialAmmo)
        {
            SpecialAmmo i = (SpecialAmmo)item;
            return 1;
        }
        else if(item is ItemStack)
        {
            ItemStack i = (ItemStack)item;
            return 1;
        }
        else if(item is ConsumableStack)
        {
            ConsumableStack i = (ConsumableStack)item;
            return 1;
        }
        else if (item is Gear && !(item is Ammunition || item is SpecialAmmo))
        {
            Gear w = (Gear)item;
            return w.GetQuality();
        }
        else if (item is Syringe)
        {
            return 2;
        }
        else if (item is Snack)
        {
            return 1;
        }
        else if (item is Consumable)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Only takes effect on the next SetItem, because the price text is computed there.
    /// </summary>
    public void SetShopProperty(bool value)
    {
        shopProperty = value;
    }

    /// <summary>
    /// instant sets the content alpha at once; otherwise it sets the fade mode that Update carries
    /// out over the following frames.
    /// </summary>
    void ShowContent(bool value, bool instant = false)
    {
        if(instant)
        {
            if(value)
            {
                contentContainer.alpha = 1f;
            }
            else
            {
                contentContainer.alpha = 0;
            }
        }
        else
        {
            if(value)
            {
                fading = 1;
            }
            else
            {
                fading = 2;
            }
        }
    }

    /// <summary>
    /// Fills the stat rows from the current item. Gear shows one attribute per row. A syringe shows
    /// either a block buff per attribute or a single life bonus. Snacks and medkits show one life
    /// row. Unused rows are hidden.
    /// </summary>
    void MakeStatsVisible()
    {
        Item i = Item;
        
        if (i is Gear)
        {
            Gear g = (Gear)i;
            int x = 0;
            if(g.attributes != null)
            {
                for(x = 0; x < g.attributes.Count; x++)
                {
                    // Only four rows are ever filled, however many attributes the gear has.
                    if(x < 4)
                    {
                        stats[x].gameObject.SetActive(true);
                        stats[x].SetStat(g.attributes[x], g);
                    }
                }

                // x now equals the attribute count, so rows from that index onward are hidden;
                // with 2 attributes and 4 rows, rows 2 and 3 are hidden.
                for (int j = x; j < stats.Length; j++)
                {
                    stats[j].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int j = 0; j < stats.Length; j++)
                {
                    stats[j].gameObject.SetActive(false);
                }
            }
            quality = g.GetQuality();
        }
        else if (Item is Syringe)
        {
            Syringe s = (Syringe)Item;
            if(s.hasAttribs)
            {
                int x = 0;
                x = 0;
                for (; x < s.attributes.Count; x++)
                {
                    if (x < 4)
                    {
                        stats[x].gameObject.SetActive(true);
                        // Every attribute row shows the same value, derived from baseRate through
                        // Syringe.GetBuffRate.
                        stats[x].SetEffect("Attrib_Block", "+ " + Syringe.GetBuffRate(s.baseRate) + "%");
                    }
                }

                for (int j = x; j < stats.Length; j++)
                {
                    stats[j].gameObject.SetActive(false);
                }
            }
            else
            {
                // A syringe without attributes shows baseRate as a life bonus, so baseRate 25
                // reads "+ 25%".
                stats[0].SetEffect("Attrib_Life", "+ " + s.baseRate + "%");
                for (int x = 1; x < stats.Length; x++)
                {
                    stats[x].gameObject.SetActive(false);
                }
            }
            
        }
        else if(i is Snack)
        {
            // A snack's item level is shown as its life percentage.
            stats[0].SetEffect("Attrib_Life", "+ " + i.mItemLevel + "%");
            for (int x = 1; x < stats.Length; x++)
            {
                stats[x].gameObject.SetActive(false);
            }
        }
        else if(i is Consumable)
        {
            Consumable c = (Consumable)i;
            // Only medkits write row 0; other consumables leave that row as it was and hide the
            // rest.
            if(c.type == Consumable.ConsumableType.HP)
            {
                stats[0].SetEffect("Attrib_Life", "+ " + Consumable.GetPercent(c.quality)+ "%");
            }
            for (int x = 1; x < stats.Length; x++)
            {
                stats[x].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int x = 0; x < stats.Length; x++)
            {
                stats[x].gameObject.SetActive(false);
            }
        }
    }

    void MakeStatsInvisible()
    {
        for (int x = 0; x < stats.Length; x++)
        {
            stats[x].gameObject.SetActive(false);
        }
    }

    public void OnHover(bool value)
    {
        // Hover selection only applies when a controller is in use and the mouse is not; mouse
        // hovers and simulated Android are ignored.
        if (!JoystickManager.Instance.controller || JoystickManager.Instance.mouseActive)
        {
            return;
        }
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            return;
        }

        if (value)
        {
            // The controller decides whether the item may become active. Only then is the card
            // centered in the parent's view and made the only highlighted card.
            if (parent != null && parent.SetActiveItem(realItem))
            {
                // UIAlignChild takes precedence over UICenterOnChild when both are present and
                // enabled.
                if (Parent.GetComponentInChildren<UIAlignChild>() != null && Parent.GetComponentInChildren<UIAlignChild>().enabled)
                {
                    Parent.GetComponentInChildren<UIAlignChild>().CenterOn(transform);
                }
                else if (Parent.GetComponentInChildren<UICenterOnChild>() != null && Parent.GetComponentInChildren<UICenterOnChild>().enabled)
                {
                    Parent.GetComponentInChildren<UICenterOnChild>().CenterOn(transform);
                }
                foreach (ItemShowcase i in showcases)
                {
                    if (i == this)
                    {
                        i.Highlight(true);
                    }
                    else
                    {
                        i.Highlight(false);
                    }
                }
            }
        }
        else
        {
            Highlight(false);
        }
    }

    public void OnClick()
    {
        //Abfangen ob Doppelklick ist, falls was dafür vorgesehen ist
        if (Time.time - lastClick < 0.3f || JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
        {
            // Without a parent, a double click falls through to the ordinary click handling below.
            if (parent != null)
            {
                if(realItem is Gear)
                {
                    GuiInventory.SetActiveType = realItem;
                }
                parent.SetActiveItem(realItem);
                parent.UseItem(realItem);
                return;
            }
        }
        // Only set for clicks that did not select and use the item above.
        lastClick = Time.time;

        if (parent != null && parent.SetActiveItem(realItem))
        {
            // isActive mirrors the highlight, so clicking the card that is already active
            // deselects it and clears the active gear type.
            if (!isActive)
            {
                if(realItem is Gear)
                {
                    GuiInventory.SetActiveType = realItem;
                }
                // With a controller and no mouse, highlighting is left to OnHover.
                if (!JoystickManager.Instance.controller || JoystickManager.Instance.mouseActive)
                {
                    foreach (ItemShowcase i in showcases)
                    {
                        if (i == this)
                        {
                            i.Highlight(true);
                        }
                        else
                        {
                            i.Highlight(false);
                        }
                    }
                }
            }
            else
            {
                GuiInventory.SetActiveType = null;
                parent.SetActiveItem(null);
                if (!JoystickManager.Instance.controller || JoystickManager.Instance.mouseActive)
                {
                    Highlight(false);
                }
            }
        }

        // Fires for every click that gets this far, passing the item's localized name.
        ButtonClickNotificator.FireEvent(AllButtons.ItemShowcase, realItem.GetLocaName());
    }

    /// <summary>
    /// Selects this card from code. Unlike OnClick, every other card's highlight is cleared even
    /// when the controller refuses the item.
    /// </summary>
    public void AutoSelect()
    {
        if (parent != null && parent.SetActiveItem(realItem))
        {
            if (realItem is Gear)
            {
                GuiInventory.SetActiveType = realItem;
            }
        }
        foreach (ItemShowcase i in showcases)
        {
            if (i == this)
            {
                i.Highlight(true);
            }
            else
            {
                i.Highlight(false);
            }
        }
    }

    /// <summary>
    /// Needs a parent; passes the item to that controller's UseItem.
    /// </summary>
    public void Equip()
    {
        parent.UseItem(realItem);
    }

    /// <summary>
    /// Removes the item from the party through the party manager, then clears and deactivates the
    /// card, leaving the GameObject for a later SetItem.
    /// </summary>
    public void DestroyItem()
    {
        ZombieManager.GetInstance().partyManager.RemoveItem(realItem);

        realItem = null;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the button's normal and hover sprites as well as the background, so hovering shows the
    /// same quality image.
    /// </summary>
    void ChangeBackground(string spriteName)
    {
        if (background != null)
        {
            background.spriteName = spriteName;
        }
        if (button != null)
        {
            button.normalSprite = spriteName;
            button.hoverSprite = spriteName;
        }

    }

    /// <summary>
    /// Does nothing on cards without a parent, so unowned cards never show or record a highlight.
    /// </summary>
    public void Highlight(bool active)
    {
        if (parent != null)
        {
            isActive = active;
            if (active)
            {
                highlight.SetActive(true);
            }
            else
            {
                highlight.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Keyframes are (time, scale): the sprite shrinks from 1.7 to 1.0 by 0.5 s, overshoots to 1.1
    /// at 0.7 s and settles at 1.0 at 0.9 s.
    /// </summary>
    public void LootAnimation()
    {
        float duration = 2f;

        ShowKeyFrame[] frames = new ShowKeyFrame[]{
            new ShowKeyFrame(0f,1.7f),
            new ShowKeyFrame(0.5f, 1f),
            new ShowKeyFrame(0.7f, 1.1f),
            new ShowKeyFrame(0.9f, 1.0f)
        };

        StartCoroutine(DoLootAnimation(duration, frames));
    }

    /// <summary>
    /// Interpolates each pair of consecutive keyframes in 0.04 second steps. For the first pair,
    /// (0.5 - 0) / 0.04 = 12.5 steps, so progress grows by 0.08 per step and the scale runs 1.7,
    /// 1.644 and so on. Each segment stops just short of its target, and the next segment starts at
    /// the exact keyframe scale.
    /// </summary>
    IEnumerator DoLootAnimation(float duration, ShowKeyFrame[] frames)
    {
        int keyIndex = 0;
        float timeStep = 0.04f;

        while (keyIndex < frames.Length - 1)
        {
            float progress = 0;
            float step = 1 / ((frames[keyIndex + 1].time - frames[keyIndex].time) / timeStep);
            while (progress < 1)
            {
                float scale = Mathf.Lerp(frames[keyIndex].scale, frames[keyIndex + 1].scale, progress);
                sprite.transform.localScale = Vector3.one * scale;

                progress += step;
                yield return new WaitForSeconds(timeStep);
            }

            keyIndex++;
        }
    }
    /// <summary>
    /// Unregisters the card so the static list keeps no destroyed cards.
    /// </summary>
    void OnDestroy()
    {
			showcases.Remove(this);
    }


	void OnDragStart()
	{
        Vector2 delta = UICamera.currentTouch.delta;
        // Drags that are mostly vertical are ignored here, leaving them to the scroll view.
        if(Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
        {
            return;
        }

		dragging=true;	//block the other hover to fire event-methods

		if(parent != null && realItem is Gear)
		{
			GuiInventory.SetActiveType = realItem;
		}

		if(parent is GuiPartyInventory)
		{
			GuiPartyInventory gPI = (GuiPartyInventory)parent;
			gPI.ScrollView.InvalidateBounds();
		}

		// Content is hidden only when drag and drop is enabled on this card; OnDragEnd restores it
		// under the same condition.
		if (GetComponent<UIDragDropItem>() != null && GetComponent<UIDragDropItem>().enabled)
		{
			animatedBackground.gameObject.SetActive(false);
			description.gameObject.SetActive(false);
			label.gameObject.SetActive(false);
			amount.gameObject.SetActive(false);
			ressIcon.gameObject.SetActive(false);
			ressValue.gameObject.SetActive(false);
			MakeStatsInvisible();
		}
	}


	/// <summary>
	/// obj is the card dropped onto this one. If both cards have an owner, ammo is merged or an
	/// upgrade kit from the dropped card is applied to this gear. If only one has an owner, that
	/// card's item is used. The grid is repositioned in every case.
	/// </summary>
	void OnDrop(GameObject obj)
	{
        ItemShowcase i = obj.GetComponent<ItemShowcase>();
        bool succeeded = false;
		if(i != null)
		{
            //Überprüfen ob es sich um zwei Items vom gleichen Typ handelt, die in
            //der Summe NICHT mehr als das definierte Maximum ergeben..
            if(parent != null && i.parent != null)
            {
                if(realItem is Ammunition && i.Item is Ammunition)
                {
                    Ammunition me = (Ammunition)realItem;
                    Ammunition you = (Ammunition)i.Item;
                    // Merging needs the same weapon and ammo type, and neither stack may already
                    // be full.
                    if(me.weaponType == you.weaponType && me.mAmmoType == you.mAmmoType && me.Amount != me.maxAmount && you.Amount != you.maxAmount)
                    {
                        //calculate amount of ammo possible until max amount of ammo is reached...
                        int possibleToCon = me.maxAmount - me.Amount;
                        // With me at 20/30 and you at 15/30, possibleToCon is 10, leaving me at
                        // 30/30 and you at 5/30. With you at 8 instead, me becomes 28/30 and the
                        // dropped stack is destroyed.
                        if(you.Amount > possibleToCon)
                        {
                            you.Amount -= possibleToCon;
                            me.Amount += possibleToCon;
                            i.amount.text = you.Amount + " / " + you.maxAmount;
                        }
                        else
                        {
                            me.Amount += you.Amount;
                            i.DestroyItem();
                        }
                        amount.text = me.Amount + " / " + me.maxAmount;

                        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.ammoReload));
                        InventoryNotification.FireEvent(InventoryState.Combined,realItem.mItemType);
                        succeeded = true;

                        Debug.Log("Merged ammo with drop");
                    }
                }
                else if(realItem is SpecialAmmo && i.Item is SpecialAmmo)
                {
                    SpecialAmmo me = (SpecialAmmo)realItem;
                    SpecialAmmo you = (SpecialAmmo)i.Item;
                    // Special ammo merges by item type, using the same split-or-absorb rule as
                    // regular ammo.
                    if(me.mItemType == you.mItemType && me.currentAmount != me.maxAmount && you.currentAmount != you.maxAmount)
                    {
                        //calculate amount of ammo possible until max amount of ammo is reached...
                        int possibleToCon = me.maxAmount - me.currentAmount;
                        if(you.currentAmount > possibleToCon)
                        {
                            you.currentAmount -= possibleToCon;
                            me.currentAmount += possibleToCon;
                            i.amount.text = you.currentAmount + " / " + you.maxAmount;
                        }
                        else
                        {
                            me.currentAmount += you.currentAmount;
                            i.DestroyItem();
                        }
                        amount.text = me.currentAmount + " / " + me.maxAmount;


                        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.ammoReload));
                        InventoryNotification.FireEvent(InventoryState.Combined,realItem.mItemType);
                        succeeded = true;


                        Debug.Log("Merged ammo with drop");
                    }
                }
                else if (realItem is Gear && i.Item is UpgradeKit)
                {
                    UpgradeKit upg = (UpgradeKit)i.Item;
                    Gear g = (Gear)realItem;
                    //Überprüfen, welch spezifische Art von Kit vorliegt
                    if (upg.upgradeType == 0)//plus 1 Upg-kit , für die Waffen
                    {
                        //Prüfen, ob auch wirklich eine Waffe ausgewählt ist...
                        if (g.getItemType() == GuiList.ItemType.weapon)
                        {
                            //item Gear level upgraden !
                            if (g.mItemLevel < 10)
                            {
                                // Raises the weapon's level by one, from at most 9 to at most 10.
                                // The kit card is then removed from the party and the owning list
                                // refreshed; at level 10 a notification is shown and the kit is
                                // kept.
                                g.UpgradeLevel(1);

                                //item i löschen
                                i.DestroyItem();

                                //Bedarf prüfen...
                                if (parent is GuiPartyInventory)
                                {
                                    GuiPartyInventory gP = (GuiPartyInventory)parent;
                                    gP.UpdateData();
                                }
                                else if (parent is GuiInventory)
                                {
                                    GuiInventory gP = (GuiInventory)parent;
                                    //Ausführen, mit aktuell voreingestelltem Buch...
                                    Book.UpdateData();
                                }

                                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.craft));

                                succeeded = true;
                            }
                            else
                            {
                                NotificationManager.DisplayNotification("MaxItemLevel", "MaxItemLevel_desc", 2);
                            }
                        }
                    }
                    else if (g.getItemType() >= GuiList.ItemType.chest && g.getItemType() <= GuiList.ItemType.legs)
                    {
                        //item Gear level upgraden !
                        if (g.mItemLevel < 10)
                        {
                            // Any kit type other than 0 applies to the armor slots chest to legs,
                            // with the same level cap of 10.
                            g.UpgradeLevel(1);

                            //item i löschen
                            i.DestroyItem();

                            //Bedarf prüfen...
                            if (parent is GuiPartyInventory)
                            {
                                GuiPartyInventory gP = (GuiPartyInventory)parent;
                                gP.UpdateData();
                            }
                            else if (parent is GuiInventory)
                            {
                                GuiInventory gP = (GuiInventory)parent;
                                //Ausführen, mit aktuell voreingestelltem Buch...
                                Book.UpdateData();
                            }

                            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.craft));

                            succeeded = true;
                        }
                        else
                        {
                            NotificationManager.DisplayNotification("MaxItemLevel", "MaxItemLevel_desc", 2);
                        }
                    }
                }
            }
            else if(parent != null)
            {
                // Only this card has an owner, so the drop uses this card's own item.
                Debug.Log("using my item: " + parent);
                parent.UseItem(realItem);
                succeeded = true;
            }
            else if(i.parent != null)
            {
                // Only the dropped card has an owner, so its item is used through that owner.
                Debug.Log("using item from object dropped on: " + i.parent);
                i.parent.UseItem(i.realItem);
                succeeded = true;
            }


            // A merge that failed onto a card in a GuiInventory still counts as using the dropped
            // card's item.
            if(!succeeded && parent is GuiInventory)
            {
                if(i.parent != null)
                {
                    i.parent.UseItem(i.realItem);
                }
                succeeded = true;
            }
		}
        //Repositionierung...
        UIGrid parentGrid = GetComponentInParent<UIGrid>();
        // Runs for every drop, including drops of objects that are not cards, and whether or not
        // anything changed.
        if(parentGrid != null)
        {
            parentGrid.Reposition();
        }
    }

    void OnDragOver(GameObject obj)
	{
		// Highlight follows the pointer across cards only while a drag is under way.
		if(dragging)
		{
				Highlight(true);
		}
	}

	void OnDragOut(GameObject obj)
	{
		if(dragging)
		{
			Highlight(false);
		}
	}

	/// <summary>
	/// Restores what OnDragStart hid. Amount and price widgets are reactivated even when SetItem
	/// had hidden them.
	/// </summary>
	void OnDragEnd()
	{
		dragging=false;
		if(GetComponent<UIDragDropItem>() != null && GetComponent<UIDragDropItem>().enabled)
		{
			animatedBackground.gameObject.SetActive(true);

			if(Item is CraftingPiece || Item is Ammunition || Item is Syringe || Item is TrapMun || Item is UpgradeKit || Item is TrapMun || Item is MedicalMun)
			{
				description.gameObject.SetActive(true);
			}
			label.gameObject.SetActive(true);
			amount.gameObject.SetActive(true);
			ressIcon.gameObject.SetActive(true);
			ressValue.gameObject.SetActive(true);
			MakeStatsVisible();
		}
	}
}
