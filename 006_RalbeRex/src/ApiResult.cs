/*
 * Outcome codes for a call, with network failures kept apart from other failures.
 */
namespace RalbeRex
{
    public enum ApiResult
    {
        RESULT_SUCCESS = 0,
        RESULT_FAILURE = 1,
        RESULT_FAILURE_DUE_TO_NETWORK_ISSUES = 2,
        RESULT_FAILURE_OTHER = 3
    }
}
