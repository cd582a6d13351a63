using System;

namespace RalbeRex
{
    /// <summary>
    /// Login Response from server.
    /// </summary>
    public struct LoginResult
    {
        /// <summary>
        /// Check this flag before reading subscriptionExpiration; the DateTime has no null value of
        /// its own.
        /// </summary>
        public bool HasSubscriptionExpiration;
        public DateTime subscriptionExpiration;
        public LoginStatus loginStatus;
        public SubscriptionStatus subscriptionStatus;
        public SubscriptionStatus avatarCreatorSubscriptionStatus;
        public int trialDaysLeft;
        public string userId;
        public String username;
        public String name;
        public String email;
        public String accessToken;
        public String refreshToken;
        public String smalLogoUrl;

        /// <summary>
        /// The image generation limit and the count left, given at login.
        /// </summary>
        public Int32 generate_image_max;
        public Int32 generate_image_remaining;

        public LoginUserCapabilities userCapabilities;
        public System.Net.HttpStatusCode httpStatusCode;
        /// <summary>
        /// Subscription state for avatar creation is separate from the main subscription.
        /// </summary>
        public OrgSetting orgSetting;
    }

    /// <summary>
    /// Login Status Enum
    /// </summary>
    public enum LoginStatus
    {
        LOGIN_SUCCESS = 0,
        LOGIN_FAILURE = 1,
        LOGIN_OFFLINE = 2,
        LOGIN_FAILURE_OTHER = 3,
        /// <summary>
        /// Names used by the UI: Ok is LOGIN_SUCCESS and ServerError is LOGIN_OFFLINE.
        /// </summary>
        Ok = LOGIN_SUCCESS,
        ServerError = LOGIN_OFFLINE,
        ActiveSessionLimitReached = 4
    }
}
