/*
 * A MonoBehaviour in the dialogue namespace with no fields of its own.
 */
using UnityEngine;

namespace GartaRix.Dialogue
{
	public class SDDialogue : MonoBehaviour
	{
		public SDDialogue()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
		}
	}
}
