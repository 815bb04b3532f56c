/*
 * Combines the values of two other modifiers with one arithmetic operation, so modifiers can nest
 * into expression trees that are evaluated by recursive GetValue calls.
 */
using UnityEngine;

public class ModOperation : ModificatorBase {
	
	public ModificatorBase mOperand1;
    public ModificatorBase mOperand2;
    public OperationType mOperation;
    public enum OperationType
    {
        Addition,
        Substraction,
        Multiplication,
        Division
    }

    public override float GetValue()
    {
        // Both operands are always evaluated, first then second, before the operation is chosen.
        float aValue = mOperand1.GetValue();
        float bValue = mOperand2.GetValue();

        switch (mOperation)
        {
            case OperationType.Addition:
                return aValue + bValue;
            case OperationType.Substraction:
                return aValue - bValue;
            case OperationType.Multiplication:
                return aValue * bValue;
            case OperationType.Division:
                // This is float division, so a zero divisor gives infinity or NaN rather than an
                // exception.
                return aValue / bValue;
        }
        // Reached only for values outside the enum.
        return 1;
    }
}
