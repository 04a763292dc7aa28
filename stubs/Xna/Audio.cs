// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Audio): XACT files opened by their title paths; with no sound device, a cue is played as a line on standard output.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            ReadTitleFile(settingsFile);
        }

        // A path relative to the exe's folder, with '\' as the folder separator; a missing file throws FileNotFoundException.
        internal static string[] ReadTitleFile(string path)
        {
            return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.Replace('\\', Path.DirectorySeparatorChar)));
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            AudioEngine.ReadTitleFile(nonStreamingWaveBankFilename);
        }
    }

    // The sound bank's placeholder holds its cue names, one a line.
    public class SoundBank
    {
        readonly HashSet<string> cues;

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            cues = new HashSet<string>(AudioEngine.ReadTitleFile(filename));
        }

        public void PlayCue(string name)
        {
            if (!cues.Contains(name))
                throw new ArgumentException("The sound bank has no cue named " + name);
            Console.WriteLine("cue played: " + name);
        }
    }
}
