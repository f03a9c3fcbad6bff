// Stand-in for the NGUI-style UI kit: NGUITools; nothing is played here.
using UnityEngine;

public static class NGUITools
{
    public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        return null;
    }
}
