/*
 * Loads an XACT audio engine, wave bank and sound bank from content files once, then plays
 * sound-bank cues by name.
 */
using Microsoft.Xna.Framework.Audio;
namespace WindowsGame1
{
    class MyAudio
    {
        AudioEngine ae;
        WaveBank wb;
        SoundBank sb;
        public MyAudio()
        {
            ae = new AudioEngine(@"Content\newProject.xgs");
            wb = new WaveBank(ae, @"Content\Wave Bank.xwb");
            sb = new SoundBank(ae, @"Content\Sound Bank.xsb");
        }
        /// <summary>
        /// The name must match a cue in the sound bank, such as the "chimes" cue that Game1 plays.
        /// </summary>
        public void PlaySound(string name)
        {
            sb.PlayCue(name);
        }
    }
}
