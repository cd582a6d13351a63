// Stand-in for the landmark viewer (PsyLandmarksDisplayHelper.LandmarkTracking). A plain window that
// asks the camera service to share its landmarks when it opens; it draws none.
using System;
using System.Windows;

namespace PsyLandmarksDisplayHelper
{
    public enum AppMode
    {
        AppMode_Avatar
    }

    public class LandmarkTracking : Window
    {
        public LandmarkTracking(AppMode mode, Action shareLandmarks)
        {
            Title = "Landmark tracking (" + mode + ")";
            Width = 640;
            Height = 480;
            Loaded += (sender, e) => shareLandmarks();
        }
    }
}
