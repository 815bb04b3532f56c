/*
 * Holds the intro's character choice. SetClassType records the class, and submitting a name
 * creates the player with that class and its portrait through ZombieManager. Activate and EndIntro
 * show and hide the selection and background panels.
 */
using UnityEngine;

public class IntroUI : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so the last IntroUI to awaken is the one returned.
	/// </summary>
	private static IntroUI instance;
	public static IntroUI Instance { get { return instance; } }

	public FadeScreenBlocker blackScreen;
	public UIPanel charSelectionPanel;
	public UIPanel backgroundPanel;
	public UITexture backgroundTexture;
	public Texture[] backgrounds;
	public Texture2D[] portraits;


	public UIPanel gui;
	
	private ClassType playerCharacter;
	private string name;
	
	void Awake()
	{
		instance = this;
	}

	public void Activate()
	{
		gameObject.SetActive(true);
		charSelectionPanel.gameObject.SetActive(true);
		backgroundPanel.gameObject.SetActive(true);
	}

	public void SetClassType(ClassType type)
	{
		playerCharacter = type;
	}
	
	public void OnSubmitName(string value)
	{
		// Without a ZombieManager the submitted name is ignored.
		if(ZombieManager.GetInstance() != null)
		{       
			CharSelectionController choice = charSelectionPanel.GetComponent<CharSelectionController>();
			ZombieManager.GetInstance().tutorial = !choice.tut.value;
			Progress.Instance.hardcore = choice.hardcore.value;
			Progress.Instance.casual = choice.casual.value;
			// Porät auswählen
			ZombieManager.GetInstance().InitPlayer(value, playerCharacter, GetPortrait(playerCharacter));
		}
	}

	/// <summary>
	/// Portrait slots 0 to 4 follow Student, Sani, Soldier, Bodyguard, Engineer, so the array needs
	/// five entries; any other class gets slot 0.
	/// </summary>
	public Texture2D GetPortrait(ClassType pCharacter)
	{
		switch(pCharacter)
		{
			case ClassType.Student: return Instance.portraits[0];
			case ClassType.Sani: return Instance.portraits[1];
			case ClassType.Soldier: return Instance.portraits[2];
			case ClassType.Bodyguard: return Instance.portraits[3];
			case ClassType.Engineer: return Instance.portraits[4];
			
			default: return Instance.portraits[0];

		}
	}

	public void EndIntro()
	{
		charSelectionPanel.gameObject.SetActive(false);
		backgroundPanel.gameObject.SetActive(false);
	}
}
