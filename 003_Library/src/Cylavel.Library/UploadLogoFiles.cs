using System;
using System.IO;
using System.Threading;
using Cylavel.Common;

namespace Cylavel.Library
{
    /// <summary>
    /// Copies a logo image from a USB folder to the Icons folder the HMI loads its images from: shell_logo.png (the
    /// shell's logo) or full_logo.png (the product information logo). The HMI shows it after a restart.
    /// </summary>
    public class UploadLogoFiles
    {
        public const string SHELL_LOGO_FILE_NAME = "shell_logo.png";
        public const string FULL_LOGO_FILE_NAME = "full_logo.png";
        public static readonly string ICONS_PATH = Path.Combine(Configuration.RootFolder, "Icons");

        public enum Result
        {
            ShellLogoFileUploadSuccess,
            ShellLogoFileUploadFailed,
            FullLogoFileUploadSuccess,
            FullLogoFileUploadFailed,
            Cancelled
        }

        public class UploadLogoEventArgs : EventArgs
        {
            public Result Result { get; private set; }

            public UploadLogoEventArgs(Result result)
            {
                Result = result;
            }
        }

        public event EventHandler<UploadLogoEventArgs> OnUploadShellLogoFileComplete;
        public event EventHandler<UploadLogoEventArgs> OnUploadFullLogoFileComplete;

        /// <summary>
        /// Checks only for the two exact file names directly inside the given folder.
        /// </summary>
        public static void AreLogoFilesAvailable(DirectoryInfo di, out bool hasShellLogoFile, out bool hasFullLogoFile)
        {
            hasShellLogoFile = File.Exists(Path.Combine(di.FullName, SHELL_LOGO_FILE_NAME));
            hasFullLogoFile = File.Exists(Path.Combine(di.FullName, FULL_LOGO_FILE_NAME));
        }

        /// <summary>
        /// Copies the logo file in the background; raises the completion event of its logo.
        /// </summary>
        public void StartUpload(string logoFile)
        {
            // The copy runs on a new thread, and the completion event is raised on that thread,
            // not on the caller's.
            new Thread(delegate()
            {
                bool success;
                try
                {
                    Directory.CreateDirectory(ICONS_PATH);
                    // The copy keeps the source file name and overwrites an existing icon of that
                    // name.
                    File.Copy(logoFile, Path.Combine(ICONS_PATH, Path.GetFileName(logoFile)), true);
                    success = true;
                }
                catch (Exception)
                {
                    // Any failure, including creating the Icons folder, is reported through the
                    // event as a Failed result instead of being thrown.
                    success = false;
                }

                // The name must match exactly. Any file not named shell_logo.png reports through
                // the full-logo event.
                if (Path.GetFileName(logoFile) == SHELL_LOGO_FILE_NAME)
                {
                    if (OnUploadShellLogoFileComplete != null)
                        OnUploadShellLogoFileComplete(this, new UploadLogoEventArgs(success ? Result.ShellLogoFileUploadSuccess : Result.ShellLogoFileUploadFailed));
                }
                else if (OnUploadFullLogoFileComplete != null)
                {
                    OnUploadFullLogoFileComplete(this, new UploadLogoEventArgs(success ? Result.FullLogoFileUploadSuccess : Result.FullLogoFileUploadFailed));
                }
            }).Start();
        }
    }
}
