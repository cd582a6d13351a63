using System;

namespace RalbeRex
{
    /// <summary>
    /// Subscription Status Enum
    /// </summary>
    public enum SubscriptionStatus
    {
        /// <summary>
        /// UNKNOWN is zero, so a default-initialized value means the status was never set.
        /// </summary>
        UNKNOWN = 0,
        NONE = 1,
        PRODUCER_ENTERPRISE = 2,
        PRODUCER_PAID = 3,
        PRODUCER_FREE = 4,
        PRODUCER_INACTIVE = 5,
        PRODUCER_CHROMACAM = 6,
        PRODUCER_CHROMACAM_LIFETIME = 7,
        PRODUCER_PRESENTER_ULTIMATE = 8,
        /// <summary>
        /// The same enum also describes the separate avatar creator subscription.
        /// </summary>
        PRODUCER_AVATARCREATOR = 9,
        /// <summary>
        /// Names used by the UI: Pro and MONTHLY are the ChromaCam subscription, Lifetime and
        /// LIFETIME the lifetime licence, ActivationFailure an account not yet activated.
        /// </summary>
        None = NONE,
        Free = PRODUCER_FREE,
        Pro = PRODUCER_CHROMACAM,
        MONTHLY = PRODUCER_CHROMACAM,
        Lifetime = PRODUCER_CHROMACAM_LIFETIME,
        LIFETIME = PRODUCER_CHROMACAM_LIFETIME,
        ActivationFailure = PRODUCER_INACTIVE,
        NoSeat = 10,
        Expired = 11,
        LifetimeLimitReached = 12
    }
}
