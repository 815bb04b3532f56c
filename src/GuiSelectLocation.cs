/*
 * One selectable travel destination. Clicking it sends the dungeon name and level to the travel
 * screen, fills the description, item list and best-progress texts, plays a click sound, and
 * highlights this entry while unhighlighting every other instance. All instances share a static
 * list, filled in Awake, for that highlight pass. The label follows language changes while the
 * entry is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiSelectLocation : MonoBehaviour
{
	public UILabel label;
	public TravelScreen travel;
	public UISprite locationPreview;
	public GameObject highlight;

	public string dungeonToLoad = string.Empty;
	public bool countProgress = true;
	public Parameter dungeonProgressStat;
	public int level = 1;

	private bool hovering = false;
	
	private static List<GuiSelectLocation> locatons = new List<GuiSelectLocation>();

	void Awake()
	{
		locatons.Add(this);
	}

	void OnDestroy()
	{
		locatons.Remove(this);
	}
	
	void OnEnable()
	{
		Relocalize();
		Localization.onLocalize += Relocalize;
	}
	
	void OnDisable()
	{
		Localization.onLocalize -= Relocalize;
	}
	
	private void Relocalize()
	{
		if(!string.IsNullOrEmpty(dungeonToLoad))
		{
			label.text = Localization.Get(dungeonToLoad);
		}
	}

	private void OnClick()
	{
		if(dungeonToLoad != string.Empty)
		{
			SetLocation(dungeonToLoad , level);
		}
		else
		{
			// With no dungeon set, the GameObject name becomes the target and the travel level is
			// left unchanged.
			SetLocation(name);
		}

		FillTextAreas();

		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiButtonClick));

		foreach(var loc in locatons)
		{
			if(loc == this)
			{
				loc.Highlight(true);
			}
			else
			{
				loc.Highlight(false);
			}
		}
	}

	private void OnHover(bool value)
	{
		// The hovering flag plays the tooltip sound once per hover and ignores repeated true
		// events until a false arrives.
		if(!hovering && value == true)
		{
			AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiTooltip));
			hovering = true;
		}

		if(value == false)
		{
			hovering = false;
		}
	}

	private void Highlight(bool active)
	{
		if(highlight == null)
		{
			return;
		}
		if(active)
		{
			highlight.SetActive(true);
		}
		else
		{
			highlight.SetActive(false);
		}
	}

	private void SetLocation(string dungeonName , int area)
	{
		travel.SetTargetLocation(dungeonName);
		travel.Setlevel(area);
	}

	private void SetLocation(string dungeonName)
	{
		travel.SetTargetLocation(dungeonName);
	}

	public void FillTextAreas()
	{
		// Text keys come from the dungeon id, so "Crypt" reads "Crypt_desc" and "Crypt_items".
		travel.dungeonDescribtion.text = Localization.Get(dungeonToLoad + "_desc");
		travel.itemsToFind.text = Localization.Get(dungeonToLoad + "_items");

		if(countProgress == true)
		{
		travel.dungeonMaxLvl.text = Localization.Get("Highest_Level") + ": " + Stats.GetLocalStat(dungeonProgressStat).ToString();
		}
		else 
		{
			travel.dungeonMaxLvl.text = string.Empty;
		}
	}
}
