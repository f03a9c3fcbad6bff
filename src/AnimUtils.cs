/*
 * Appends one "anim name, weight w" line per animation state to a StringBuilder. When enabledOnly
 * is set, disabled states are skipped.
 */
using UnityEngine;
using System.Text;

public abstract class AnimUtils
{
    protected AnimUtils()
    {
    }

    public static void ToStringBuilder(StringBuilder builder, Animation animation, bool enabledOnly)
    {
        foreach (AnimationState s in animation)
        {
            if (!enabledOnly || s.enabled)
            {
                builder.AppendFormat("anim {0}, weight {1}", s.name, s.weight);
                builder.AppendLine();
            } 
        }
    }
}
