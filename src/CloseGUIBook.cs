/*
 * Closes the book through Book.CloseBook when this object is clicked.
 */
using UnityEngine;

public class CloseGUIBook : MonoBehaviour {
	
	void OnClick() {
		Book.CloseBook ();
	}
}
