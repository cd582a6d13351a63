/*
 * Declares a public UeFeedbackHelper class that holds no state or behaviour.
 */
using CameraUI;
using System.Net.Http;

namespace UeFeedback
{
    public class UeFeedbackHelper
    {
    }
}
