// Stand-in for the AdsJumbo ad SDK (AdsJumboWinForm.InterstitialAd). It shows no ad: Visible stays
// false and VisibleChanged is never raised.
using System;

namespace AdsJumboWinForm
{
    public class InterstitialAd
    {
        public event EventHandler VisibleChanged;

        public bool Visible { get; private set; }

        public void ShowInterstitialAd(string appId)
        {
        }
    }
}
