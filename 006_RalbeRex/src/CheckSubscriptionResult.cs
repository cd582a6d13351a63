/*
 * Result of CheckSubscription: login and subscription states, an access token and the HTTP status
 * code.
 */
using System;

namespace RalbeRex
{
    public struct CheckSubscriptionResult
    {
        public LoginStatus loginStatus;
        public SubscriptionStatus subscriptionStatus;
        public String accessToken;
        public System.Net.HttpStatusCode httpStatusCode;
    }
}
