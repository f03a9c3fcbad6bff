// Stand-in for the Unity engine: the script attributes, SendMessageOptions and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // AddComponent adds the required component first when the object lacks it.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal Type mType;

        public RequireComponent(Type requiredComponent)
        {
            mType = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> sLayers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }
        };

        // The engine's built-in layers keep their numbers; every other name gets the next free user
        // layer (from 8) the first time it is asked for, and keeps it.
        public static int NameToLayer(string layerName)
        {
            lock (sLayers)
            {
                int layer;
                if (!sLayers.TryGetValue(layerName, out layer))
                {
                    layer = 8;
                    while (sLayers.ContainsValue(layer))
                    {
                        layer++;
                    }
                    sLayers[layerName] = layer;
                }
                return layer;
            }
        }
    }
}
