// Stand-in for EazyTools' SoundManager (audio output): playing prints which clip plays at what volume.
using System;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public static class SoundManager
    {
        public static float globalVolume = 1f;

        public static void PlaySound(AudioClip clip) => Play("sound", clip);

        public static void PlayUISound(AudioClip clip) => Play("UI sound", clip);

        static void Play(string kind, AudioClip clip) => Console.WriteLine(kind + ": " + clip?.name + " at volume " + globalVolume);
    }
}
