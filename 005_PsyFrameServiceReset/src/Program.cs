/*
 * Restarts the Windows service "PsyFrameGrabberService" by stopping it if needed, starting it, and
 * waiting for each state, returning exit code 0 on success and 1 on any exception.
 */
using System;
using System.ServiceProcess;

namespace PsyFrameServiceReset {

    class Program {

        static int Main(string[] args) {
            try {
                var cService = new ServiceController("PsyFrameGrabberService");
                var cTimeout = TimeSpan.FromMilliseconds(5000);

                if (!cService.Status.Equals( ServiceControllerStatus.Stopped)) {
                    // A stop already in progress is not requested again; the code only waits for
                    // it.
                    if (!cService.Status.Equals(ServiceControllerStatus.StopPending)) {
                        cService.Stop();
                    }
                    // WaitForStatus throws if the 5-second timeout passes, so a slow stop gives
                    // exit code 1.
                    cService.WaitForStatus(ServiceControllerStatus.Stopped, cTimeout);
                }
                cService.Start();
                cService.WaitForStatus(ServiceControllerStatus.Running, cTimeout);
                return (0);
            } catch {
                return (1);
            };
        }
    }
}
