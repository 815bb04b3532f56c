/*
 * Why a binding was rejected: no rejection, or a duplicate on the action or on the action set.
 */
using System;


namespace InControl
{
	[Serializable]
	public enum BindingSourceRejectionType
	{
		None,
		DuplicateBindingOnAction,
		DuplicateBindingOnActionSet
	}
}
