/*
 * Runs the update window. It shows the release notes, downloads the platform's archive into the
 * Updates folder and checks its SHA-256. On a second button press it extracts the archive and
 * either starts a setup program or patches the executable's folder and restarts. Button_Click
 * switches between these two steps through the isDownloaded flag, which the background download
 * sets. The download's completion handler swaps the content to ReleaseReady or to an ErrorPage,
 * and both the setup and patch paths end the process with Environment.Exit after starting the new
 * program.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using NLog;

namespace AutoUpdater.UI
{
    /// <summary>
    /// Interaction logic for UpdateFound.xaml
    /// </summary>
    public partial class UpdateFound : Window
    {

        private AutoUpdateObject autoUpdateObject;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CreateDirectory returns the folder if it already exists. The relative name resolves
        /// against the working directory, the same folder AutoUpdater empties at Start.
        /// </summary>
        DirectoryInfo downloadDir = Directory.CreateDirectory("Updates");

        /// <summary>
        /// Full path of the downloaded archive. The download sets it and ApplyUpgrade reads it; it
        /// stays empty until a download has run.
        /// </summary>
        String updateZipFile = string.Empty;

        /// <summary>
        /// Set only after the hash check passes, so a failed or mismatched download leaves the
        /// button offering the download again.
        /// </summary>
        bool isDownloaded;
        private BackgroundWorker backgroundWorker;

        public UpdateFound(AutoUpdateObject auObject)
        {
            InitializeComponent();
            // Called before autoUpdateObject is assigned, so the flag is passed in directly. A
            // required update opens maximized with the remind-me-later link hidden; with
            // WindowStyle.None there is no title-bar button either.
            AdjustWindowOnScreen(auObject.isRequiredUpdate);
            autoUpdateObject = auObject;
            VersionTextBlock.Text = autoUpdateObject.latestVersion;
            MainContent.Content = new ReleaseNotes(auObject.releaseNotes);
        }

        private void AdjustWindowOnScreen(bool isUpdateRequired)
        {
            WindowStyle = WindowStyle.None;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.WindowState = WindowState.Normal;
            Width = 800;
            Height = 600;

            RemindMeLaterTextBlock.Visibility = Visibility.Visible;
            if (isUpdateRequired)
            {
                WindowState = WindowState.Maximized;
                RemindMeLaterTextBlock.Visibility = Visibility.Hidden;
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The first press downloads. Once isDownloaded is set, the same button, relabelled
            // Apply Update, applies the update.
            if (isDownloaded)
            {
                ApplyUpgrade();
                return;
            }
            DownloadUpdate();
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            // Closing ends the window's dispatcher thread, so the update is offered again only at
            // the next check.
            Close();
        }

        /// <summary>
        /// Download the Update in the background
        /// and display the please wait for a minimum of 5 seconds
        /// </summary>
        private void DownloadUpdate()
        {
            try
            {
                // The catch only sees failures while the worker is being started. Errors during
                // the download arrive as e.Error in the completion handler.
                PleaseWaitDialog.Visibility = Visibility.Visible;
                RemindMeLaterTextBlock.Visibility = Visibility.Collapsed;
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorkerOnDoWork);
                // The window thread has a DispatcherSynchronizationContext, so RunWorkerCompleted
                // runs on that thread and can touch controls.
                backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                logger.Error("Error Downloading Update!",ex);
                MainContent.Content = new ErrorPage(ex.ToString());
            }
        }

        private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            Thread.Sleep(5000);
            var platformPath = System.Environment.Is64BitOperatingSystem
                ? autoUpdateObject.downloadLink
                : autoUpdateObject.downloadLinkX86;
            // The saved name is the link's last path segment: a link ending in /app-2.1.zip is
            // saved as Updates/app-2.1.zip.
            var fileName = Path.GetFileName(platformPath);
            updateZipFile = downloadDir.FullName + "/" + fileName;
            WebClient client = new WebClient();
            client.DownloadFile(new Uri(platformPath), updateZipFile);
            // The archive is used only when its SHA-256 is the one the update names.
            using (var stream = File.OpenRead(updateZipFile))
            using (var sha = SHA256.Create())
            {
                // BitConverter.ToString gives uppercase byte pairs joined by dashes. Removing the
                // dashes leaves 64 hex characters, compared ignoring case so a lowercase manifest
                // value matches. A null sha256Hash never matches, so the download then fails.
                var hash = BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
                if (!hash.Equals(autoUpdateObject.sha256Hash, StringComparison.OrdinalIgnoreCase))
                {
                    // The throw leaves isDownloaded false and reaches the completion handler as
                    // e.Error.
                    throw new InvalidDataException("The SHA-256 of " + fileName + " is not the update's");
                }
            }
            isDownloaded = true;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                logger.Error("Error Downloading Update!", e.Error);
                MainContent.Content = new ErrorPage(e.Error.ToString());
                PleaseWaitDialog.Visibility = Visibility.Collapsed;
                // Restores the link that was hidden during the download, except for required
                // updates; the button keeps its download role, so another press retries.
                RemindMeLaterTextBlock.Visibility = autoUpdateObject.isRequiredUpdate ? Visibility.Hidden : Visibility.Visible;
                return;
            }
            // Success: show ReleaseReady and relabel the button for the second press.
            MainContent.Content = new ReleaseReady();
            ButtonTextBlock.Text = "Apply Update";
            PleaseWaitDialog.Visibility = Visibility.Collapsed;
            
        }

        /// <summary>
        /// Extract The Zip file
        /// Then take the action depending on the Update type
        /// </summary>
        private void ApplyUpgrade()
        {
            // Extracts into the archive's own folder, Updates. ExtractToDirectory throws when a
            // target file already exists, and Start empties that folder beforehand. A failure
            // shows an ErrorPage and stops here.
            if (!ExtractZipFile(new FileInfo(updateZipFile)))
            {
                return;
            }
            //Cleanup 
            new FileInfo(updateZipFile).Delete();
            // The archive is deleted before this point, so the patch step, which copies every file
            // in Updates, does not copy it. updateType must be present, because ToUpper on null
            // throws.
            if (autoUpdateObject.updateType.ToUpper().Equals("PATCH"))
            {
                ApplyPatchAndRestartApplication();
                return;
            }
            // Example: updateType "zip" with setupFileName "Setup.exe" runs the setup, while "zip"
            // with no setup names falls through to patching.
            if (autoUpdateObject.updateType.ToUpper().Equals("SETUP")
                || !string.IsNullOrEmpty(autoUpdateObject.setupFileName)
                || !string.IsNullOrEmpty(autoUpdateObject.setupFileNameX86))
            {
                LaunchSetupFile();
                return;
            }

            ApplyPatchAndRestartApplication();
        }

        /// <summary>
        /// In Case Update type is setup.exe
        /// launch setup.exe and kill current process
        /// </summary>
        private void LaunchSetupFile()
        {
            // Picks the setup name for the OS bitness and looks for it among the extracted files
            // in Updates, relative to the working directory.
            var platformFileName = System.Environment.Is64BitOperatingSystem
                ? autoUpdateObject.setupFileName
                : autoUpdateObject.setupFileNameX86;

            Process currentProc = Process.GetCurrentProcess();
            String currentProcName = currentProc.MainModule.FileName;

            var setup = new FileInfo("Updates/"+platformFileName);
            

            if (setup.Exists)
            {
                // Starts the setup, then ends this process with exit code 0; nothing after Exit
                // runs.
                System.Diagnostics.Process.Start(setup.FullName);
            
                currentProc.CloseMainWindow();
                currentProc.Close();
                currentProc.Dispose();
                Environment.Exit(0);
                return;
            }
            // When the file is absent, only this log entry records it, and the window stays on the
            // ReleaseReady content.
            logger.Error("Could not find "+setup.FullName + " Please Close the Application and launch the Setup File Manually!");
        }

        private bool ExtractZipFile(FileInfo zFile)
        {
            try
            {
                using (ZipArchive archive = ZipFile.Open(zFile.FullName, ZipArchiveMode.Read))
                {
                    archive.ExtractToDirectory(zFile.Directory.FullName);
                }
                return true;
            }
            catch (Exception e)
            {
                logger.Error(e.ToString);
                MainContent.Content = new ErrorPage(e.ToString());
                return false;
            }
          

        }

        bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // FileShare.None with read/write access succeeds only when no other handle is
                // open. A missing file also returns true, since FileNotFoundException is an
                // IOException; UnauthorizedAccessException is not caught here.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        private void ApplyPatchAndRestartApplication()
        {
            try
            {

                Process currentProc = Process.GetCurrentProcess();
                String currentProcName = currentProc.MainModule.FileName;
              
             
                // Example: App.exe gets App.exe.ubak (the renamed running program) and
                // App.exe.updated (a copy of it).
                String backupProcName = currentProcName + ".ubak";
                String updatedProc = currentProcName + ".updated";

                // File.Copy and File.Move throw when the target exists, so older copies are
                // removed first.
                if (File.Exists(updatedProc))
                    File.Delete(updatedProc);

                File.Copy(currentProcName,updatedProc);

                if (File.Exists(backupProcName))
                    File.Delete(backupProcName);

                // Windows allows renaming a running executable but not overwriting it. Moving it
                // to .ubak frees its name for the new file copied below, and AutoUpdater.Start
                // deletes the .ubak on the next launch.
                File.Move(currentProcName, backupProcName);
                DirectoryInfo dInfo = new DirectoryInfo("Updates");
                // Only top-level files in Updates are copied; folders extracted from the archive
                // are not.
                FileInfo[] files = dInfo.GetFiles();

                foreach (FileInfo fileInfo in files)
                {
                    String backupFile = String.Empty;
                    try
                    {
                        
                        logger.Debug("UPDATING FILE: " + fileInfo.Name);

                        DirectoryInfo currentDir =
                            new DirectoryInfo(new FileInfo(currentProcName).Directory.FullName);
                        String fileName = fileInfo.Name;
                        String destFileName = currentDir.FullName + "/" + fileInfo.Name;

                        // An existing target is moved aside rather than overwritten, so a file
                        // held open by this process can still be replaced. The new copy then takes
                        // the freed name.
                        if (File.Exists(destFileName))
                        {
                            backupFile = destFileName + ".ubak";
                            File.Move(destFileName,backupFile);
                           
                        }
                        fileInfo.CopyTo(currentDir.FullName + "/" + fileInfo.Name, true);
                        
                        if (backupFile != String.Empty && backupFile != currentProcName)
                        {
                            logger.Debug("Deleting Backup File " + backupFile);
                            // Deleting the backup of a file this process still holds can throw.
                            // The catch then keeps that .ubak, because the new copy already
                            // exists, and the next Start removes it.
                            File.Delete(backupFile);
                        }

                    }
                    catch (Exception e)
                    {
                        logger.Error("ERROR COPYING FILE! :" + fileInfo.Name, e);
                        // A file that could not be replaced gets its backup back.
                        if (backupFile != String.Empty && !File.Exists(Path.ChangeExtension(backupFile, null)))
                        {
                            File.Move(backupFile, Path.ChangeExtension(backupFile, null));
                        }
                    }
                }

                // Without the program among the copied files, its backup is put back.
                if (!File.Exists(currentProcName))
                {
                    File.Move(backupProcName, currentProcName);
                    // The outer catch shows this in an ErrorPage instead of restarting.
                    throw new FileNotFoundException("The update did not replace " + currentProcName);
                }

                logger.Debug("NOW TRYING TO SPAWN NEW PROCESS!!!!!");
                // The new program starts before this one exits; Environment.Exit also ends the
                // window's background thread.
                System.Diagnostics.Process.Start(currentProcName);
                logger.Debug("CLOSING OLD WINDOWS!");
                currentProc.CloseMainWindow();
                currentProc.Close();
                currentProc.Dispose();
               Environment.Exit(0);

            }
            catch (Exception e)
            {
                // Errors before the loop, such as a failed rename of the executable, land here and
                // leave the program running with the error shown.
                logger.Error(e.ToString);
                MainContent.Content = new ErrorPage(e.ToString());
            }
        }




    }
}
