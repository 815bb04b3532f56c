/*
 * Value ranges an input can span, such as minus one to one or zero to one.
 */
using System;


namespace InControl
{
	[Serializable]
	public enum InputRangeType
	{
		None,
		MinusOneToOne,
		ZeroToOne,
		ZeroToMinusOne,
		ZeroToNegativeInfinity,
		ZeroToPositiveInfinity,
		Everything
	}
}
