/*
 * Abstract Unity component with overridable save and load hooks; the base versions write an empty
 * data object and read nothing.
 */
using UnityEngine;

public abstract class CommonObject : MonoBehaviour
{
    public virtual CommonObjectData WriteData()
    {
        CommonObjectData data = new CommonObjectData();

        return data;
    }

    public virtual void LoadData(CommonObjectData data)
    {
        if (data == null)
            return;
    }
}
