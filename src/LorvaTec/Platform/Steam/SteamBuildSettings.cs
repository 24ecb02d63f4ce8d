/*
 * Serializable set of Steam content-upload paths. Its constructor fills in defaults: tool and
 * script paths under an [INSTALLFOLDER] placeholder, an empty live branch, and null content and
 * verified folders.
 */
using System;
using UnityEngine;

namespace LorvaTec.Platform.Steam
{
    [Serializable]
    public class SteamBuildSettings
    {
        public const string DEFAULT_CONTENTBUILDER_PATH = "[INSTALLFOLDER]\\Steamworks\\tools\\ContentBuilder";
        /// <summary>
        /// The content paths default to null rather than empty strings.
        /// </summary>
        public const string DEFAULT_WINDOWSCONTENT_PATH = null;
        public const string DEFAULT_MACCONTENT_PATH = null;
        public const string DEFAULT_LIVE_BRANCH = "";
        /// <summary>
        /// Both script defaults spell out the ContentBuilder folder themselves, so changing
        /// DEFAULT_CONTENTBUILDER_PATH does not move them.
        /// </summary>
        public const string DEFAULT_VERSION_SCRIPT = "[INSTALLFOLDER]\\Steamworks\\tools\\ContentBuilder\\scripts\\app_build_00000.vdf";
        public const string DEFAULT_UPLOAD_SCRIPT = "[INSTALLFOLDER]\\Steamworks\\tools\\ContentBuilder\\run_build.bat";

        public string ContentBuilderPath;
        public string WindowsContentPath;
        public string MacContentPath;
        public string SetLiveBranch;
        public string VersionScriptPath;
        public string UploadScriptPath;
        
        public string VerifiedWinContentFolder;
        public string VerifiedMacContentFolder;
        
        public SteamBuildSettings()
        {
            ContentBuilderPath = DEFAULT_CONTENTBUILDER_PATH;
            SetLiveBranch = DEFAULT_LIVE_BRANCH;
            VersionScriptPath = DEFAULT_VERSION_SCRIPT;
            UploadScriptPath = DEFAULT_UPLOAD_SCRIPT;

            WindowsContentPath = DEFAULT_WINDOWSCONTENT_PATH;
            MacContentPath = DEFAULT_MACCONTENT_PATH;

            // The constructor never fills the verified folders from the content paths.
            VerifiedWinContentFolder = null;
            VerifiedMacContentFolder = null;
        }
    }
}
