/*
 * Carries four lists of ad screen numbers, each parsed from pipe-separated text such as "1|4|7"
 * into [1, 4, 7].
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYROTO.NewPOS.Events
{
    public class AdScreenEventArgs : KioskEventArgs
    {
        public List<int> AttractAdScreenNumbers;
        public List<int> AttractAdScreenNumbers5x4;
        public List<int> ADAAttractAdScreenNumbers;
        public List<int> BannerAdScreenNumbers;

        public AdScreenEventArgs(string attractAds, string attractAds5x4, string adaAttractAds, string bannerAds)
        {
            // Every part must be an integer: an empty string or a blank part such as in "1||3"
            // makes int.Parse throw, so the whole constructor fails.
            AttractAdScreenNumbers = attractAds.Split('|').Select(i => int.Parse(i)).ToList();
            AttractAdScreenNumbers5x4 = attractAds5x4.Split('|').Select(i => int.Parse(i)).ToList();
            ADAAttractAdScreenNumbers = adaAttractAds.Split('|').Select(i => int.Parse(i)).ToList();
            BannerAdScreenNumbers = bannerAds.Split('|').Select(i => int.Parse(i)).ToList();
        }
    }
}
