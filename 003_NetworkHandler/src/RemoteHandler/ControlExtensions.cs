/*
 * Runs an action synchronously on the WPF application's dispatcher thread. The calling thread is
 * blocked until the action returns.
 */
using System;
using System.Windows;

namespace NetworkHandler.RemoteHandler
{
    public static class ControlExtensions
    {
        public static void ExecuteUpdate(Action action)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                action();
            });
        }
    }
}
