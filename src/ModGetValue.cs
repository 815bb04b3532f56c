/*
 * Modifier that uses reflection to read a public field, named by mVaribale, from a component named
 * by mComponent on a target object, and returns it as a float.
 */
using UnityEngine;

public class ModGetValue : ModificatorBase {
    public GameObject mObject;
    public string mComponent;
    public string mVaribale;
    public Type mType = Type.Float;
    public enum Type
    {
        Int,
        Float
    }
	
    public override float GetValue()
    {
        // Returns 1.0 when the object or component is missing, when the component is not a
        // MonoBehaviour, or when the type setting matches neither case.
        if(mObject != null)
        {
            Component aComponent = mObject.GetComponent(mComponent);
            if(aComponent != null)
            {
                if(aComponent is MonoBehaviour)
                {
                    if(mType == Type.Float)
                    {
                        // The direct cast needs the field to hold a boxed float; int fields go
                        // through ChangeToFloat instead.
                        return (float)aComponent.GetType().GetField(mVaribale).GetValue(aComponent);
                    }
                    else if(mType == Type.Int)
                    {
                        return ChangeToFloat(aComponent.GetType().GetField(mVaribale).GetValue(aComponent));
                    }
                    return 1.0f;
                }
                return 1.0f;
            }
            return 1.0f;
        }
        return 1.0f;
    }

    private float ChangeToFloat(object pObj)
    {
        // Converts through text; for example, an int 7 becomes "7" and then 7.0.
        return float.Parse(pObj.ToString());
    }
}
