using System;
using UnityEngine;
using System.IO;
using LorvaTec.General;

namespace LorvaTec.Platform.PS4
{
    /// <summary>
    /// Additional PS4 build settings to store in Unity's ProjectSettings for comfortable building
    /// </summary>
    [Serializable]
    public class PS4BuildDetails
    {
        /// <summary>
        /// Game Content ID of the game, e.g. SL0001-INCB00000_00-GAMETEMPLATE0001
        /// This is neccessary to identify pkg upload assignments
        /// </summary>
        public string ContentId;

        /// <summary>
        /// PSN Secret. Can only be imported from PSN devtool
        /// Output as file in CSharp format and Hex format.
        /// Should only be accessible by project leads!
        /// </summary>
        public string SecretHexPath;

        /// <summary>
        /// Meta file from developer center. Needed for trophies.
        /// Should be accessible for publisher test and QA.
        /// </summary>
        public string NpTitleDatPath;

        /// <summary>
        /// Choose between 1-11, ask from PQA
        /// </summary>
        public int ParentalControlLevel;

        /// <summary>
        /// Whether this package is a patch
        /// </summary>
        public bool IsPatch;

        /// <summary>
        /// Reference to orig package in case of Fullbuild_to_patch
        /// </summary>
        public string PatchOriginalPackagePath;

        /// <summary>
        /// Latest QA pkg for diff builds
        /// </summary>
        public string LastQaPackagePath;

        /// <summary>
        /// Reads the secret file only to report whether it is non-empty; the content itself is
        /// never logged or kept.
        /// </summary>
        public void SetActive()
        {
            Log.InfoEnter(this, string.Format(
                "SetActive(contentId={0}, SecretHexPath={1}, NPTitleDat={2}, parentalLevel={3}, isPatch={4}, patchOrigPack={5})",
                ContentId,
                SecretHexPath,
                NpTitleDatPath,
                ParentalControlLevel,
                IsPatch,
                PatchOriginalPackagePath));

            // Stays empty when no path is set, which reports the secret as not loaded.
            var loadedHex = "";
            if (!string.IsNullOrEmpty(SecretHexPath))
            {
                // Throws if the path is set but the file cannot be read; nothing here catches
                // that.
                loadedHex = File.ReadAllText(SecretHexPath);
            }

            // A file that exists but is empty still counts as not loaded.
            var secretLoaded = !string.IsNullOrEmpty(loadedHex);

            Log.InfoExit(this, string.Format(
                "SetActive() : secret hex loaded: {0}",
                secretLoaded));
        }
    }
}
