/*
 * Stand-in for the Dialogue System plug-in's NGUI dialogue UI. With no scene here it builds its own
 * object tree when created:
 *   Dialogue UI (UIPanel, NGUIDialogueUI)
 *     NPC Subtitle / Name (UILabel), Line (UILabel), Continue (UIButton; click = OnContinue) / Label
 *     Response Menu / Response 1..n (UIButton, NGUIResponseButton; click = choose) / Label
 * Texts are shown as the game writes its dialogue: localization keys with its [tokens]
 * (Localization.Get, then StringTokenReplacer.Replace).
 */
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.NGUI {

	public class NGUIDialogueUI : MonoBehaviour {

		public GameObject subtitlePanel;
		public UILabel portraitName;
		public UILabel lineLabel;
		public GameObject continueButton;
		public GameObject responseMenu;
		public List<NGUIResponseButton> responseButtons = new List<NGUIResponseButton>();

		void Awake() {
			if (subtitlePanel == null) Build();
			Close();
		}

		void Build() {
			gameObject.AddComponent<UIPanel>();
			subtitlePanel = Child(gameObject, "NPC Subtitle");
			portraitName = Child(subtitlePanel, "Name").AddComponent<UILabel>();
			lineLabel = Child(subtitlePanel, "Line").AddComponent<UILabel>();
			continueButton = Button(subtitlePanel, "Continue", "Continue");
			continueButton.AddComponent<NGUIContinueButton>().dialogueUI = this;
			responseMenu = Child(gameObject, "Response Menu");
		}

		public void Open() {
			gameObject.SetActive(true);
		}

		public void Close() {
			HideSubtitle();
			HideResponses();
		}

		public void ShowSubtitle(Subtitle subtitle) {
			subtitlePanel.SetActive(true);
			continueButton.SetActive(true);
			portraitName.text = subtitle.speaker != null ? Text(subtitle.speaker.Name) : string.Empty;
			lineLabel.text = Text(subtitle.text);
		}

		public void HideSubtitle() {
			subtitlePanel.SetActive(false);
		}

		/// <summary>
		/// Shows one button per response (making more buttons when needed); the shown line stays as a
		/// reminder, without its continue button.
		/// </summary>
		public void ShowResponses(Response[] responses) {
			continueButton.SetActive(false);
			responseMenu.SetActive(true);
			while (responseButtons.Count < responses.Length) {
				GameObject go = Button(responseMenu, "Response " + (responseButtons.Count + 1), string.Empty);
				NGUIResponseButton responseButton = go.AddComponent<NGUIResponseButton>();
				responseButton.button = go.GetComponent<UIButton>();
				responseButton.label = go.GetComponentInChildren<UILabel>();
				responseButton.dialogueUI = this;
				responseButtons.Add(responseButton);
			}
			for (int i = 0; i < responseButtons.Count; i++) {
				responseButtons[i].gameObject.SetActive(i < responses.Length);
				responseButtons[i].response = i < responses.Length ? responses[i] : null;
				if (i < responses.Length) responseButtons[i].label.text = Text(responses[i].text);
			}
		}

		public void HideResponses() {
			responseMenu.SetActive(false);
		}

		public void OnContinue() {
			DialogueManager.Instance.OnContinue();
		}

		public void OnClick(Response response) {
			DialogueManager.Instance.OnSelectedResponse(response);
		}

		static string Text(string text) {
			return StringTokenReplacer.Replace(Localization.Get(text));
		}

		static GameObject Child(GameObject parent, string name) {
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		static GameObject Button(GameObject parent, string name, string caption) {
			GameObject go = Child(parent, name);
			go.AddComponent<UIButton>();
			Child(go, "Label").AddComponent<UILabel>().text = caption;
			return go;
		}
	}

	/// <summary>
	/// The continue button's click (NGUI's OnClick message) continues the dialogue.
	/// </summary>
	public class NGUIContinueButton : MonoBehaviour {
		public NGUIDialogueUI dialogueUI;

		void OnClick() {
			dialogueUI.OnContinue();
		}
	}

	/// <summary>
	/// A response button: its click (NGUI's OnClick message) chooses its response. The texts of the
	/// chosen responses are kept in seenTexts until the game clears them.
	/// </summary>
	public class NGUIResponseButton : MonoBehaviour {
		public static List<string> seenTexts = new List<string>();

		public UIButton button;
		public UILabel label;
		public Response response;
		public NGUIDialogueUI dialogueUI;

		void OnClick() {
			if (response == null) return;
			seenTexts.Add(response.text);
			dialogueUI.OnClick(response);
		}
	}
}
