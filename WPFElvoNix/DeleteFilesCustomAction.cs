using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

namespace WPFElvoNix {
    /// <summary>
    /// Runs as an installer custom action, so Uninstall is called by the setup engine with the
    /// folder the assembly was installed to.
    /// </summary>
    [RunInstaller(true)]
    public class DeleteFilesCustomAction:Installer {
        public DeleteFilesCustomAction() {
        }

        /// <summary>
        /// Uses the path of the uninstaller to delete all files and folders in the containing folder.
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(IDictionary savedState) {
            // Let the base installer undo its own state before the folder contents are removed.
            base.Uninstall(savedState);

            try {
                // The folder is taken from this assembly's own location, so everything beside it
                // is removed.
                var directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (directoryName != null && Directory.Exists(directoryName)) {
                    foreach (string file in Directory.GetFiles(directoryName)) {
                        // Files whose name contains this assembly's name are kept, since the
                        // running action is loaded from one of them.
                        if (!Path.GetFileName(file).Contains(Assembly.GetAssembly(typeof (DeleteFilesCustomAction)).GetName().Name)) {
                            SafeDeleteFile(file);
                        }
                    }
                    // Subfolders are removed after the loose files, each recursively.
                    foreach (string directory in Directory.GetDirectories(directoryName)) {
                        SafeDeleteDirectory(directory);
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Deletes a file without throwing an exception if it can't.
        /// </summary>
        /// <param name="file"></param>
        private static void SafeDeleteFile(string file) {
            try {
                // Locked or missing files are left in place silently.
                File.Delete(file);
            } catch { }
        }

        /// <summary>
        /// Deletes a directory recursively without throwing an exception if it can't.
        /// </summary>
        /// <param name="directory"></param>
        private static void SafeDeleteDirectory(string directory) {
            try {
                // Removes the folder and all its contents; a failure leaves it partly deleted.
                Directory.Delete(directory, true);
            } catch (Exception) {
                // ignored
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required by the Windows component designer.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
