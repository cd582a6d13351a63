/*
 * Keeps two thread-safe tables keyed by setting type, one of functions that produce a setting's
 * value and one of actions that apply a received value; each type must be registered before its
 * Execute call.
 */
using System;
using System.Collections.Concurrent;

namespace NetworkHandler.SettingHandler
{
    /// <summary>
    /// Process-wide tables of the function that reads each setting and the action that applies
    /// it; a later registration for the same setting number replaces the earlier one.
    /// </summary>
    public static class SettingActionHandler
    {
        private static readonly ConcurrentDictionary<SettingType, Func<SettingData, object>> getDataFunctions = new ConcurrentDictionary<SettingType, Func<SettingData, object>>();
        private static readonly ConcurrentDictionary<SettingType, Action<object>> updateActions = new ConcurrentDictionary<SettingType, Action<object>>();

        public static void InitGetDataFunction(SettingType type, Func<SettingData, object> func)
        {
            getDataFunctions[type] = func;
        }

        public static void InitUpdateAction(SettingType type, Action<object> action)
        {
            updateActions[type] = action;
        }

        public static object ExecuteGetDataFunction(SettingType type, SettingData preData)
        {
            if (!getDataFunctions.TryGetValue(type, out Func<SettingData, object> func))
            {
                // An unregistered type is an error rather than a null result, so callers cannot
                // mistake it for an empty value.
                throw new InvalidOperationException($"No get data function for {type}");
            }

            // Exceptions thrown by the registered function reach the caller unchanged.
            return func(preData);
        }

        public static void ExecuteUpdateAction(SettingType type, object data)
        {
            if (!updateActions.TryGetValue(type, out Action<object> action))
            {
                throw new InvalidOperationException($"No update action for {type}");
            }

            // Runs on the caller's thread, and the action's exceptions are not caught here.
            action(data);
        }
    }
}
