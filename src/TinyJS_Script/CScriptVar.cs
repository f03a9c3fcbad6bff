// Script interpreter for bot code: a script value (number, string, object, array, function, native) and a scope.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TinyJS_Script
{
    /// <summary>
    /// Holds one script value, and the same class also serves as a call scope whose children are
    /// its variables. The flag bits decide which of the fields below are in use.
    /// </summary>
    public class CScriptVar
    {
        /// <summary>
        /// Type bits, tested by the Is... properties. A value may carry more than one bit: a native
        /// function carries both the function bit and the native bit.
        /// </summary>
        internal int mFlags;
        internal int mInt;
        internal double mDouble;
        internal string mString;
        // Members of an object, elements of an array (keyed "0", "1", ...), or the variables of a scope.
        internal Dictionary<string, CScriptVar> mChildren;

        // Functions: the name, parameter names, and either a body or a native callback.
        internal string mName;
        internal List<string> mParams;
        internal CScriptNode mBody;
        internal JSCallback mCallback;
        internal object mUserData;
        internal List<JSArgumentDescriptor> mDescriptors;

        /// <summary>
        /// Only object and array values get a children map here. Any other value gets one lazily,
        /// the first time SetChild runs on it.
        /// </summary>
        internal CScriptVar(int flags)
        {
            mFlags = flags;
            if (IsObject || IsArray)
            {
                mChildren = new Dictionary<string, CScriptVar>();
            }
        }

        /// <summary>
        /// Each factory builds a new instance, so a caller can store the result and change it later
        /// without touching any other value.
        /// </summary>
        internal static CScriptVar Undefined()
        {
            return new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_UNDEFINED);
        }

        internal static CScriptVar Null()
        {
            return new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_NULL);
        }

        internal static CScriptVar FromInt(int value)
        {
            CScriptVar v = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_INTEGER);
            v.mInt = value;
            return v;
        }

        internal static CScriptVar FromDouble(double value)
        {
            CScriptVar v = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_DOUBLE);
            v.mDouble = value;
            return v;
        }

        internal static CScriptVar FromString(string value)
        {
            CScriptVar v = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_STRING);
            v.mString = value;
            return v;
        }

        /// <summary>
        /// Booleans have no type of their own: true is the integer 1 and false is 0. So getString
        /// of a comparison result gives "1" or "0".
        /// </summary>
        internal static CScriptVar FromBool(bool value)
        {
            return FromInt(value ? 1 : 0);
        }

        /// <summary>
        /// A value is undefined when none of its bits inside VARTYPEMASK are set. A bare new
        /// CScriptVar(0) is undefined too.
        /// </summary>
        internal bool IsUndefined { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_VARTYPEMASK) == 0; } }
        internal bool IsNull { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_NULL) != 0; } }
        internal bool IsInt { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_INTEGER) != 0; } }
        internal bool IsDouble { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_DOUBLE) != 0; } }
        internal bool IsNumeric { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_NUMERICMASK) != 0; } }
        internal bool IsString { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_STRING) != 0; } }
        internal bool IsObject { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_OBJECT) != 0; } }
        internal bool IsArray { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_ARRAY) != 0; } }
        internal bool IsFunction { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_FUNCTION) != 0; } }
        internal bool IsNative { get { return (mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_NATIVE) != 0; } }

        // A parameter (or any variable) of a call scope; a name not there reads as undefined.
        public CScriptVar getParameter(string name)
        {
            // Reading a missing name adds it to this scope as undefined. A second read then
            // returns that same stored instance instead of a new one.
            CScriptVar v = FindChild(name);
            if (v == null)
            {
                v = Undefined();
                SetChild(name, v);
            }
            return v;
        }

        /// <summary>
        /// The checks run in this order: string, int, double, null, function, array, object. A
        /// value matching none of them prints "undefined".
        /// </summary>
        public string getString()
        {
            if (IsString)
            {
                return mString;
            }
            if (IsInt)
            {
                return mInt.ToString(CultureInfo.InvariantCulture);
            }
            if (IsDouble)
            {
                if (double.IsNaN(mDouble))
                {
                    return "NaN";
                }
                if (double.IsInfinity(mDouble))
                {
                    return mDouble > 0 ? "Infinity" : "-Infinity";
                }
                // The "R" round-trip format with the invariant culture keeps full precision and
                // always uses "." as the decimal point, so 0.5 prints as "0.5".
                return mDouble.ToString("R", CultureInfo.InvariantCulture);
            }
            if (IsNull)
            {
                return "null";
            }
            if (IsFunction)
            {
                return "function " + mName;
            }
            if (IsArray)
            {
                // Elements are joined by commas, and missing, undefined and null slots are left
                // empty. For example, children "0"=1 and "2"=3 give length 3 and the text "1,,3".
                StringBuilder sb = new StringBuilder();
                int length = ArrayLength();
                for (int i = 0; i < length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    CScriptVar item = FindChild(i.ToString(CultureInfo.InvariantCulture));
                    if (item != null && !item.IsUndefined && !item.IsNull)
                    {
                        sb.Append(item.getString());
                    }
                }
                return sb.ToString();
            }
            if (IsObject)
            {
                return "[object Object]";
            }
            return "undefined";
        }

        /// <summary>
        /// Zero, NaN and the empty string are false; objects, arrays and functions are true. Null
        /// and undefined match none of the checks and end as false.
        /// </summary>
        internal bool GetBool()
        {
            if (IsInt)
            {
                return mInt != 0;
            }
            if (IsDouble)
            {
                return mDouble != 0 && !double.IsNaN(mDouble);
            }
            if (IsString)
            {
                return mString.Length > 0;
            }
            return IsObject || IsArray || IsFunction;
        }

        /// <summary>
        /// Returns null, not an undefined value, for a missing name. This lets callers tell an
        /// absent child from one that was set to undefined.
        /// </summary>
        internal CScriptVar FindChild(string name)
        {
            if (mChildren == null)
            {
                return null;
            }
            CScriptVar v;
            return mChildren.TryGetValue(name, out v) ? v : null;
        }

        internal void SetChild(string name, CScriptVar value)
        {
            if (mChildren == null)
            {
                mChildren = new Dictionary<string, CScriptVar>();
            }
            mChildren[name] = value;
        }

        /// <summary>
        /// The length is one more than the highest key that parses as an integer, not the number of
        /// children. Keys "0" and "5" give 6, and a key "x" is ignored. NumberStyles.None rejects
        /// signs and spaces, so "-1" or " 2" never counts. All keys are scanned on every call.
        /// </summary>
        internal int ArrayLength()
        {
            int length = 0;
            if (mChildren != null)
            {
                foreach (string key in mChildren.Keys)
                {
                    int index;
                    if (int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out index) && index >= length)
                    {
                        length = index + 1;
                    }
                }
            }
            return length;
        }

        /// <summary>
        /// Bit i of flags names entry i of the list, so a value with bits 0 and 4 set reads
        /// "Function|Integer". Bits above the list's end are not named.
        /// </summary>
        internal static string TypeName(int flags)
        {
            if (flags == 0)
            {
                return "Undefined";
            }
            string[] names = { "Function", "Object", "Array", "Double", "Integer", "String", "Null" };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < names.Length; i++)
            {
                if ((flags & (1 << i)) != 0)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('|');
                    }
                    sb.Append(names[i]);
                }
            }
            return sb.ToString();
        }
    }
}
