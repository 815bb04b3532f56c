/*
 * Component data pairing an engine event, variable and day filters, a condition expression,
 * conditions and effects; it holds no logic itself.
 */
using UnityEngine;


public class TriggerEvent : MonoBehaviour
{
    public TriggerManager.EngineEvent engineEventFilter;
    public string filterVariable;
    public string filterVariableValue;
    public int dayFilter = -1;
    public string conditionSyntax;
    public TriggerCondition[] conditions;
    public TriggerEffect[] effects;

}
