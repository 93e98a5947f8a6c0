// Stand-in for FMOD for Unity (FMODUnity, FMOD.Studio): plays nothing, but writes what would be heard to
// standard output: "sound <path>" for a one-shot, "music start|stop <path>" for an event instance.
using System;
using FMOD.Studio;

namespace FMODUnity
{
    public struct EventReference
    {
        public string Path;
    }

    public static class RuntimeManager
    {
        public static void PlayOneShot(EventReference eventReference) => Console.WriteLine("sound " + eventReference.Path);
        public static EventInstance CreateInstance(EventReference eventReference) => new EventInstance(eventReference.Path);
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT }

    public struct EventInstance
    {
        readonly string path;
        internal EventInstance(string path) { this.path = path; }
        public void start() => Console.WriteLine("music start " + path);
        public void stop(STOP_MODE mode) => Console.WriteLine("music stop " + path);
    }
}
