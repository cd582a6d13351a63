/*
 * Wraps Steamworks start-up and shutdown around one static flag. SteamWorkInit returns early once
 * the flag is set, GetSteamID gives an empty string until then, and Stop shuts the API down and
 * clears the flag, so a later init call runs again.
 */
using Steamworks;
using System;

namespace CameraUI
{
    static class SteamManagement
    {
        public static bool isInitialized;

        public static bool SteamWorkInit()
        {
            if (isInitialized) return true;
            try
            {
                // Any exception from SteamAPI.Init is reported as a plain false.
                if (SteamAPI.Init() == false) return false;
            }
            catch (Exception e)
            {
                return false;
            }

            // The flag is set only after both checks pass, so a failed check leaves the next call
            // to retry SteamAPI.Init.
            if (Packsize.Test() == false) return false;
            if (DllCheck.Test() == false) return false;

            isInitialized = true;
            return true;
        }

        public static string GetSteamID()
        {
            string steamID = string.Empty;
            if (isInitialized)
            {
                steamID = SteamUser.GetSteamID().ToString();
            }
            return steamID;
        }

        public static void Stop()
        {
            SteamAPI.Shutdown();
            isInitialized = false;
        }
    }
}
