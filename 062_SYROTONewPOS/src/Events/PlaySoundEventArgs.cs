namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for playing a sound
    /// </summary>
    public class PlaySoundEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Key of the sound to play.
        /// </summary>
        public string Key { get; set; }
    }
}
