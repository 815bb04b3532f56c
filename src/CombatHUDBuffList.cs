/*
 * Shows a combatant's visible buffs using a pool of child icons. UpdateBuffs fetches the buffs
 * targeting the combatant, hides every child icon, reactivates icons in order for visible buffs
 * and then repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatHUDBuffList : MonoBehaviour {
	public Combatant combatant;
	public CombatHUDBuffIcon mPrefBuffIcon;
	public int maxIconNumber = 6;
	public int iconSize = 60;
	
	void Start () {
		
	}
	
	void Update () {
	
	}

    // stezt Protagonisten
	public void SetCombatant(Combatant c)
	{
		combatant = c;
	}
	
    /// <summary>
    /// UI-Methode
    /// holt alle Buffs des Char und zeigt sie in der UI an
    /// </summary>
	public void UpdateBuffs() {
		// Nothing happens until SetCombatant has given a combatant, and nothing while the object
		// is inactive.
		if (combatant == null)
		{
			return;
		}

        // Layouts werden orientiert wenn nur sichtbar
		if(gameObject.activeInHierarchy)
		{
			List<BuffBase> buffs = new List<BuffBase>(ZombieManager.GetInstance().buffManager.GetBuffsByTargetOnly<BuffBase>(combatant));
			
			// Includes inactive children, since hidden icons are the pool being reused.
			CombatHUDBuffIcon[] activeSprites = GetComponentsInChildren<CombatHUDBuffIcon>(true);
			RemoveBuffSprites(activeSprites, buffs.ToArray());
			AddBuffSprites(activeSprites, buffs.ToArray());
			GetComponent<UIGrid> ().Reposition ();
		}
	}
	
    // Buffs werden entfernt
	private void RemoveBuffSprites(CombatHUDBuffIcon[] activeSprites, BuffBase[] buffs)
	{
        // alle Spites, die sich in der Sau bewegen, werden ausgeblendet
		if(activeSprites != null && buffs != null)
		{
            foreach (CombatHUDBuffIcon bsr in activeSprites)
            {
                bsr.gameObject.SetActive(false);
            }
		}
		else
		{
			Debug.Log("Achtung!!! Da ist was NULL!");
		}
	}
	
    // neue Buff-Sprites werden angezeigt
	private void AddBuffSprites(CombatHUDBuffIcon[] activeSprites, BuffBase[] buffs)
	{
		if (GetComponent<UIGrid> () != null) {
			// The grid's per-line maximum overrides the inspector value and caps how many icons
			// are shown.
			maxIconNumber = GetComponent<UIGrid> ().maxPerLine;
		}

		if(activeSprites != null && buffs != null)
		{
			int j=0;
            for (int i=0; i< buffs.Length; i++)
            {
                // j counts the icons used. With buffs A visible, B hidden and C visible, icon 0
                // shows A and icon 1 shows C; visible buffs beyond maxIconNumber are not shown.
                if(buffs[i] != null && buffs[i].mVisible && j < maxIconNumber )
                {
                    CombatHUDBuffIcon icon = activeSprites[j++];
                    icon.gameObject.SetActive(true);
					icon.GetComponent<UIButton>().normalSprite = buffs[i].icon.ToString ();
					icon.GetComponent<UISprite>().height = iconSize;
					icon.GetComponent<UISprite>().width = iconSize;
					icon.buff = buffs[i];
					icon.UpdateLabel();
                }
            }
		}
		else
		{
			Debug.Log("Achtung!!! Da ist was NULL!");
		}

	}
}
