/*
 * Shares text or files through the system chooser. A file is first moved into the cache folder of
 * the file store, then exposed through a FileProvider content URI and sent with an ACTION_SEND
 * intent whose MIME type depends on the kind of file. The chooser is started from whichever
 * activity is currently on top.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using MvvmCross.Plugins.File;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using QuasaDex.Resources.Core;
using EvraLio.Core;
using File = Java.IO.File;

namespace EvraLio.UI.Droid
{
    public class SharingService : ISharingService
    {
        /// <summary>
        /// The FileProvider authority that GetUriForFile is called with to build content URIs for
        /// shared files.
        /// </summary>
        private const string FileProviderAuthority = "de.ixravik_frankfurt.kopfschmerzwissen";
        /// <summary>
        /// A folder path relative to the file store; files to share are moved here before their URI
        /// is built.
        /// </summary>
        private const string FileProviderAccessibleDirectory = "cache";
        private readonly IMvxFileStore _fileStore;

        public SharingService(IMvxFileStore fileStore)
        {
            _fileStore = fileStore;
        }

        /// <summary>
        /// The top activity is resolved again on each access, so both the URI and the chooser use
        /// the activity that is current at that moment.
        /// </summary>
        private Activity CurrentActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        /// <summary>
        /// If no file exists at filePath, the method does nothing and the user gets no feedback.
        /// </summary>
        public async void SharePdfFile(string subject, string filePath)
        {
            var originalFile = new File(filePath);

            if (originalFile.Exists())
            {
                var uri = MoveFileToFileProviderAccessibleDirectoryAndGetFileProviderUri(originalFile);
                var intent = CreateSharePdfBinaryDataIntent(subject, uri);
                StartChooserForIntent(intent);
            }
        }

        public async void ShareBinaryFile(string subject, string filePath)
        {
            var originalFile = new File(filePath);

            if (originalFile.Exists())
            {
                var uri = MoveFileToFileProviderAccessibleDirectoryAndGetFileProviderUri(originalFile);
                var intent = CreateShareBinaryDataIntent(subject, uri);
                StartChooserForIntent(intent);
            }
        }

        public void ShareText(string subject, string text)
        {
            var intent = CreateShareTextIntent(subject, text);
            StartChooserForIntent(intent);
        }

        /// <summary>
        /// The file is moved, not copied, so after sharing it no longer exists at its original
        /// path.
        /// </summary>
        private Android.Net.Uri MoveFileToFileProviderAccessibleDirectoryAndGetFileProviderUri(Java.IO.File originalFile)
        {
            var file = MoveToFileProviderAccessibleDirectory(originalFile);
            return FileProvider.GetUriForFile(CurrentActivity, FileProviderAuthority, file);
        }

        private Java.IO.File MoveToFileProviderAccessibleDirectory(File originalFile)
        {
            _fileStore.EnsureFolderExists(FileProviderAccessibleDirectory);
            var newFilePath = _fileStore.PathCombine(FileProviderAccessibleDirectory, originalFile.Name);

            // TryMove is called with overwrite set to true, so a file of the same name already in
            // the cache folder is replaced; NativePath turns the store-relative path into the
            // absolute path FileProvider needs.
            if (_fileStore.TryMove(originalFile.AbsolutePath, newFilePath, true))
                return new File(_fileStore.NativePath(newFilePath));

            // When the move fails no URI is built and no chooser opens; this exception is thrown
            // instead.
            throw new Exception("Could not move file from " + originalFile.AbsolutePath + " to cache at " + newFilePath);
        }

        private Intent CreateShareTextIntent(string subject, string text)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, text);
            AddSubjectIfNecessary(intent, subject);

            return intent;
        }

        private Intent CreateShareBinaryDataIntent(string subject, Android.Net.Uri file)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("application/binary");
            intent.PutExtra(Intent.ExtraStream, file);
            AddSubjectIfNecessary(intent, subject);

            return intent;
        }

        private Intent CreateSharePdfBinaryDataIntent(string subject, Android.Net.Uri file)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("application/pdf");
            intent.PutExtra(Intent.ExtraStream, file);
            AddSubjectIfNecessary(intent, subject);

            return intent;
        }

        /// <summary>
        /// Only a null subject is left out; an empty string is still added as the subject extra.
        /// </summary>
        private void AddSubjectIfNecessary(Intent intent, string subject)
        {
            if (subject != null)
                intent.PutExtra(Intent.ExtraSubject, subject);
        }

        private void StartChooserForIntent(Intent intent)
        {
            // The chooser title is looked up from the resources under the key
            // "SharingServiceTitle".
            CurrentActivity.StartActivity(Intent.CreateChooser(intent, NMResources.GetString("SharingServiceTitle")));
        }
    }
}
