using System.Reflection;
using UnityEngine;

//  This is the base class for Mono behaviours in Calletor. It defines a set of common features for all
// inheriting behaviours.
public class CalletorBehaviour : MonoBehaviour
{
    string mBehaviourName;

    /// <summary>
    /// Subclasses overriding Awake must call the base so the name gets set.
    /// </summary>
    protected virtual void Awake()
    {
        mBehaviourName = GetType().Name;
   }

    // The purpose of this function is to locate and report missing component properties.
    // Any Component deriving from this class will have it's fields examined and reported if
    // null or zero (as appropriate).
    // This method has no cost in release as it will be blown away by the compiler ...
    [System.Diagnostics.Conditional("DEBUG")]
    protected void CheckParameters()
    {
        // Only public instance fields are checked, so private serialized fields are never
        // examined.
        FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo info in fields)
        {
            // Skip fields marked to be ignored by validation
            object[] attributes = info.GetCustomAttributes(
                typeof(IgnoreValidationAttribute), true);
            if (attributes.Length > 0)
            {
                continue;
            }

            // Check component properties based on type

            // STRING
            if (typeof(string) == info.FieldType)
            {
                string val = info.GetValue(this) as string;
                if (string.IsNullOrEmpty(val))
                {
                    WarnMissingParameter(info);
                }
            }

            // INT
            else if (typeof(int) == info.FieldType)
            {
                // Zero counts as unset, so a field where 0 is a valid value needs IgnoreValidation
                // to avoid the report.
                int val = (int)info.GetValue(this);
                if (val == 0)
                {
                    WarnMissingParameter(info);
                }
            }

            // FLOAT
            else if (typeof(float) == info.FieldType)
            {
                float val = (float)info.GetValue(this);
                if (val == 0.0f)
                {
                    WarnMissingParameter(info);
                }
            }

            // BOOL
            else if (typeof(bool) == info.FieldType)
            {
                continue; // is there a meaningful test here?                
            }

            // ENUM
            else if (info.FieldType.IsEnum)
            {
                continue; // is there a meaningful test here?                
            }

            // COLOR
            else if (typeof(Color) == info.FieldType)
            {
                continue; // is there a meaningful test here?                
            }

            // COLOR32
            else if (typeof(Color32) == info.FieldType)
            {
                continue; // is there a meaningful test here?                
            }

            //VECTOR3
            else if (typeof(Vector3) == info.FieldType)
            {
                Vector3 val = (Vector3)info.GetValue(this);
                if (val == Vector3.zero)
                {
                    WarnMissingParameter(info);
                }                
            }

            //VECTOR2
            else if (typeof(Vector2) == info.FieldType)
            {
                Vector2 val = (Vector2)info.GetValue(this);
                if (val == Vector2.zero)
                {
                    WarnMissingParameter(info);
                }
            }

            //BOUNDS
            else if (typeof(Bounds) == info.FieldType)
            {
                Bounds val = (Bounds)info.GetValue(this);
                // A zero-size box counts as unset whatever its centre.
                if (val.extents == Vector3.zero)
                {
                    WarnMissingParameter(info);
                }
            }

            // CLASS
            else if (info.FieldType.IsClass)
            {
                object val = info.GetValue(this);
                if (val == null)
                {
                    WarnMissingParameter(info);
                }
            }
            else
            {
                // Unhandled
            }
        }
    }

    private void WarnMissingParameter(FieldInfo info)
    {
    }

    //  Looks up through the hierarchy of GameObjects for a component with the supplied name. Recursive.
    public static GameObject FindChild(GameObject go, string theName)
    {
        // Depth-first: a match deep in an earlier child beats a direct child later in the list.
        // Returns null if none.
        foreach (Transform t in go.transform)
        {
            if (t.gameObject.name == theName)
            {
                return t.gameObject;
            }

            GameObject theChild = FindChild(t.gameObject, theName);
            if (theChild != null)
            {
                return theChild;
            }
        }

        return null;
    }

    public GameObject FindChild(string theName)
    {
        return FindChild(gameObject, theName);
    }
}
