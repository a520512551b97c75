/*
 * Parses name=value arguments and runs the removal of older versions only when ExtraStepsState
 * equals install. It returns 1 if any removal fails and 0 otherwise, including for every other
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SnagitBA;

namespace ExtraSteps
{
    static class Program
    {
        static int Main(string[] args)
        {
            var argMap = new Dictionary<string, string>();
            args.ToList().ForEach(a =>
            {
                var splitA = a.Split('=');
                // Arguments without exactly one '=' are silently ignored, and a repeated name
                // makes Dictionary.Add throw.
                if (splitA.Length == 2)
                {
                    argMap.Add(splitA[0], splitA[1]);
                }
            });

            if (argMap.ContainsKey(Constants.ExtraStepsState) &&
                argMap[Constants.ExtraStepsState] == Constants.ExtraStepsInstallState)
            {
                if (!PreviousSnagitDetection.DetectAndUninstallPreviousVersions())
                {
                    return 1;
                }
            }

            return 0;
        }
    }
}
