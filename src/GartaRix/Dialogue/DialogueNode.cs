/*
 * Dialogue node storing a conversant number and the int ids of the nodes that follow it.
 */
using System.Runtime.CompilerServices;

namespace GartaRix.Dialogue
{
	public class DialogueNode
	{
		public int conversant;

		public int[] followNodes;

		public DialogueNode()
		{
		}
	}
}
