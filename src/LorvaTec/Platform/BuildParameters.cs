/*
 * Holds global build and runtime flags in static fields. The static constructor sets them once,
 * the first time the class is touched. The store platform is fixed first through
 * ProcessBuildFlags. Then, except on mobile, each command-line argument is scanned, and any
 * argument containing a mode keyword (compared case-insensitively) turns that mode on. Other
 * classes read TargetStore and IsRunningOnPS4 to choose per-platform behavior.
 */
using System;
using UnityEngine;
using LorvaTec.General;

namespace LorvaTec.Platform
{
    /// <summary>
    /// Containing all all build and runtime parameters
    /// </summary>
    public static class BuildParameters
    {
        private const string LOG_NAME = "BuildSettings";

        public static TargetStorePlatform TargetStore = TargetStorePlatform.STEAM;
        public static bool TestMode = false;
        public static bool DemoMode = false;
        public static bool DebugMode = true;

        /// <summary>
        /// True, when current target platform is PS4 (regardless of SIEE, SIEA version
        /// </summary>
        public static bool IsRunningOnPS4
        {
            // Both PS4 store variants count as PS4.
            get { return (TargetStore == TargetStorePlatform.PS4_SIEA || TargetStore == TargetStorePlatform.PS4_SIEE); }
        }

        static BuildParameters()
        {
            Log.InfoEnter(LOG_NAME, "BuildSettings()");

            // The store platform is settled before it is logged and before the argument scan.
            ProcessBuildFlags();
            Log.InfoEvent(LOG_NAME, "Detected Store Platform:" + TargetStore);

            if (Application.isMobilePlatform)
            {
                // on mobile devices there are no command-line parameters!
            }
            else
            {
                foreach (var arg in Environment.GetCommandLineArgs())
                {
                    // This is a substring match, so an argument such as "-DeveloperTestMode=1"
                    // also counts, and a single argument can switch on several modes.
                    if (arg.ToLowerInvariant().Contains("developertestmode"))
                    {
                        TestMode = true;
                        Log.InfoEvent(LOG_NAME, "Running in developer test mode!");
                    }
                    if (arg.ToLowerInvariant().Contains("demomode"))
                    {
                        DemoMode = true;
                        Log.InfoEvent(LOG_NAME, "Running in demo mode!");
                    }
                    if (arg.ToLowerInvariant().Contains("debugmode"))
                    {
                        DebugMode = true;
                        Log.InfoEvent(LOG_NAME, "Running in debug mode!");
                    }
                }
            }

            Log.InfoExit(LOG_NAME, "BuildSettings()");
        }

        /// <summary>
        /// Set platform flags (TargetStore)
        /// </summary>
        private static void ProcessBuildFlags()
        {
            // Field initializers run before the static constructor body, so this assignment
            // replaces the initial TargetStore value.
            TargetStore = TargetStorePlatform.STEAM;
        }

    }
}
