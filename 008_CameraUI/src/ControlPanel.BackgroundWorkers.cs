/*
 * Runs the control panel's slower work off the UI thread and handles its results back on it. The
 * avatar import worker walks the given paths, imports each model, and for creator avatars may
 * upload it, ask for a password and save it to settings. Its completion handler either finishes
 * the progress or, on cancel, rolls back what the loop added. The loop and the handler share state
 * through fields such as isCreator, creatorStatus, importAvatarStatus and importAvatarbgw. The
 * file also runs one Unsplash search page per worker, resets the avatar offset slider on
 * double-click, and fetches YouTube metadata and a stream URL in two concurrent tasks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using NetworkHandler;
using Newtonsoft.Json;
using psy;
using YoutubeExplode;
using Container = YoutubeExplode.Videos.Streams.Container;

using SettingHandler = NetworkHandler.SettingHandler;
namespace CameraUI {
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>

    public partial class ControlPanel : Window, INotifyPropertyChanged {
        /// <summary>
        /// Runs on the import worker with args.Argument holding the file paths. A path that fails a
        /// check or step is skipped with continue, while cancellation stops the whole loop with
        /// break. Between steps the loop polls importAvatarStatus and sleeps while it is PAUSE, so
        /// pausing takes effect only at these points.
        /// </summary>
        private void ImportAvatar_DoWork( object sender, DoWorkEventArgs args ) {
            string[] paths = args.Argument as string[];
            foreach ( string path in paths ) {
                // The target percentage is raised before the item's work, so a skipped item still
                // counts toward it. Starting from 0 with a step of 25, the third path sets the
                // target to 75, which is shown only at the end of a successful item.
                mCurTargetImportPercentage += singleItemPercentage;
                string mpath = "";
                CreatorAvatar tempAvt = new CreatorAvatar( );
                string extension = System.IO.Path.GetExtension( path );
                if ( !_support3DModel.Contains( extension ) ) {
                    // this only support newly avatar
                    ShowDisplayMessage( ImageStatus.ERROR_AVATAR_TYPE, System.IO.Path.GetFileName( path ) );
                    continue;
                }
                if ( !IsNewAvatar( path ) ) {
                    ShowDisplayMessage( ImageStatus.ERROR_OLD, System.IO.Path.GetFileName( path ) );
                    continue;
                }

                bool isGLB = extension == ".glb";
                bool isLocalDecrypted = false;
                isCreator = false;
                string sourcePath = path, thumbnailPath = GetAvatarThumbnailPath( path );
                // Only .glb files go through the creator path, and only when the stored creator
                // status is IMPORTED and the creator is enabled. A null result from
                // HandleAvatarImport with no cancel pending falls back to a plain custom import.
                if ( isGLB && creatorStatus == CreatorAvatarStatus.IMPORTED && AvatarCreatorEnabled ) {
                    tempAvt = HandleAvatarImport( path );
                    if ( tempAvt == null && importAvatarbgw.CancellationPending ) {
                        continue;
                    }
                    isCreator = ( tempAvt != null );
                    if ( isCreator ) {
                        // Marks the model as needing local decryption when it is encrypted but not
                        // yet decrypted locally.
                        isLocalDecrypted = !tempAvt.IsDecryptedLocal && tempAvt.Encrypted;
                        sourcePath = tempAvt.ModelPath;
                        thumbnailPath = GetAvatarThumbnailPath( tempAvt.ModelPath );
                        // creatorStatus is a field, so the status from this import carries into
                        // later paths and into the completion handler.
                        creatorStatus = tempAvt.Status;
                    }
                }

                // Only a creator avatar in CREATED state is imported as encrypted.
                bool isEncrypted = isCreator && creatorStatus == CreatorAvatarStatus.CREATED;
                if ( !ImportAvatarModel( sourcePath, thumbnailPath, ref mpath, isGLB, isCreator, isLocalDecrypted, creatorStatus, isEncrypted ) ) {
                    continue;
                }

                while ( importAvatarStatus == ImportStatus.PAUSE ) Thread.Sleep( TIME_WAIT_ENUMERATE );
                if ( importAvatarbgw.CancellationPending ) break;

                string cloudId = "";
                CreatorAvatarStatus status = creatorStatus;
                if ( tempAvt == null ) tempAvt = new CreatorAvatar( );
                tempAvt.ModelPath = mpath;
                // An IMPORTED avatar keeps the hash set by HandleAvatarImport, and any other
                // status hashes the source file.
                if ( tempAvt.Status != CreatorAvatarStatus.IMPORTED ) {
                    tempAvt.ModelHash = avatarEncryptionHelper.GetMD5Hash( sourcePath );
                }
                bool retAddAvatarImagePreview = false;
                // UI
                if ( isCreator && creatorStatus == CreatorAvatarStatus.CREATED ) {
                    // The cancel button is disabled before the cloud upload and enabled again only
                    // in the completion handler.
                    Dispatcher.Invoke( new Action( ( ) => { btnCancelImportAvatar.IsEnabled = false; } ) );
                    while ( importAvatarStatus == ImportStatus.PAUSE ) Thread.Sleep( LIMIT_AVATAR_PREVIEW_SEC );
                    if ( importAvatarbgw.CancellationPending ) break;
                    // The upload fills cloudId and status through ref, and status then replaces
                    // tempAvt.Status below.
                    AvatarUploadAfterCreated( sourcePath, ref cloudId, ref status );
                    tempAvt.Id = cloudId;
                    tempAvt.UserName = app.m_login_result.name;
                    tempAvt.Email = app.m_login_result.email;
                }

                tempAvt.Status = status;
                // The preview is added on the UI thread because it changes UI-bound state, and the
                // same 3 is the start index the cancel cleanup scans from. A false result skips
                // saving this avatar to settings.
                Dispatcher.Invoke( new Action( ( ) => retAddAvatarImagePreview = AddAvatarImagePreview( tempAvt, 3, true ) ) );
                if ( !retAddAvatarImagePreview ) continue;

                if ( isCreator ) {
                    // if success then generate others
                    if ( tempAvt.Status != CreatorAvatarStatus.IMPORTED ) {
                        // Runs only when the upload left the status other than CREATED.
                        if ( AvatarCreatorEnabled && tempAvt.Status != CreatorAvatarStatus.CREATED ) {
                            Dispatcher.Invoke( new Action( ( ) => btnCancelImportAvatar.IsEnabled = false ) );
                            while ( importAvatarStatus == ImportStatus.PAUSE ) Thread.Sleep( LIMIT_AVATAR_PREVIEW_SEC );
                            // The dialog runs inside Dispatcher.Invoke, so the worker blocks until
                            // the user closes it.
                            Dispatcher.Invoke( new Action( ( ) => {
                                // Cancellation is checked again on the UI thread so no dialog
                                // opens after a cancel request.
                                if ( importAvatarbgw.CancellationPending ) return;
                                AvatarSetPassAfterCreatedWindow p = new AvatarSetPassAfterCreatedWindow {
                                    Owner = this
                                };
                                bool? set = p.ShowDialog( );
                                if ( set == true ) {
                                    string pwd = p.pwbConfirmPasswordCtrl.Password;
                                    bool needReLogin = false;
                                    // The password is set on the .glb file beside mpath, and
                                    // needReLogin chooses which error message is shown on failure.
                                    if ( SetAvatarPassword( pwd, Path.ChangeExtension( mpath, "glb" ), cloudId, ref needReLogin ) ) {
                                        // add pass success
                                        // change avatar path to added pass
                                        if ( Path.GetExtension( tempAvt.ModelPath ).Contains( "rvrm" ) ) {
                                            DeleteFile( tempAvt.ModelPath );
                                        }
                                        tempAvt.ModelPath = Path.ChangeExtension( tempAvt.ModelPath, "glb" );
                                        tempAvt.ModelHash = avatarEncryptionHelper.GetMD5Hash( tempAvt.ModelPath );
                                        tempAvt.Encrypted = true;
                                        tempAvt.IsDecryptedLocal = false;
                                        // The created-avatar record mirrors the new path, hash and
                                        // encryption flags, and without one the mismatch is only
                                        // logged.
                                        if ( _isCreateNewAvatar && _createdAvatar != null ) {
                                            _createdAvatar.URL = tempAvt.ModelPath;
                                            _createdAvatar.ModelHash = tempAvt.ModelHash;
                                            _createdAvatar.IsDecryptedLocal = false;
                                            _createdAvatar.IsEncrypted = true;
                                        } else {
                                            mLogger.Log( Severity.ERROR, string.Format( "Fail to update info for created avatar: {0}, {1}", _isCreateNewAvatar, _createdAvatar ) );
                                        }
                                    } else {
                                        if ( needReLogin ) ShowErrorMessage( "network_disruption_msg" );
                                        else ShowErrorMessage( "avatar_creator_fail_to_set_password" );
                                        mLogger.Log( Severity.ERROR, "Fail to set password after creating" );
                                    }
                                }
                            } ) );
                        }
                        // The created-avatar fields are cleared whenever the status is not
                        // IMPORTED, whether or not a password was set.
                        _isCreateNewAvatar = false;
                        _createdAvatar = null;
                    }
                    // add to setting
                    Properties.Settings.Default.CreatorAvatars.Add( tempAvt );
                }
                else {
                    // Non-creator models are stored as a CustomAvatar keyed by path and hash, and
                    // that hash is what the cancel cleanup matches.
                    Properties.Settings.Default.CustomAvatars.Add( new CustomAvatar( tempAvt.ModelPath, tempAvt.ModelHash ) );
                }
                // Saving after every item keeps earlier avatars if a later one is cancelled or
                // fails.
                Properties.Settings.Default.Save( );

                while ( importAvatarStatus == ImportStatus.PAUSE ) Thread.Sleep( TIME_WAIT_ENUMERATE );
                Dispatcher.Invoke( new Action( ( ) => AvatarImportPercentage = mCurTargetImportPercentage ) );
                if ( importAvatarbgw.CancellationPending ) break;
            }
            while ( importAvatarStatus == ImportStatus.PAUSE ) Thread.Sleep( TIME_WAIT_ENUMERATE );
            // Setting Cancel makes RunWorkerCompleted take its Cancelled branch and roll back.
            if ( importAvatarbgw.CancellationPending ) args.Cancel = true;
        }

        private void ImageExporterBgw_RunWorkerCompleted( object
            sender, RunWorkerCompletedEventArgs ew ) {
            // The status is reset first so no pause loop is left waiting.
            importAvatarStatus = ImportStatus.IDLE; // record current status as 0/idle
            if ( mAvatarImportProgressTimer != null && mAvatarImportProgressTimer.IsEnabled ) {
                mAvatarImportProgressTimer.Stop( );
            }

            /* If action is canceled/failed, the progress = 0 and delete renders on the way */
            if ( ew.Error != null ) {
                // An error is only logged, and the items already added stay in place.
                mLogger?.Log( Severity.ERROR, "Avatar import error: " + ew.Error );
            }
            else if ( ew.Cancelled ) {
                // delete imported avatar to prevent crash
                int index = 3;
                // Creator imports start scanning at 3, while custom imports also skip every
                // existing non-creator entry. With two custom avatars listed, index starts at 5.
                if ( !isCreator ) index += AvatarsCollection.Count( x => x.IsCreatorAvatar == false );
                while ( index < AvatarsCollection.Count ) {
                    // Entries are removed until the one whose URL matches lastInsertedAvatarURL is
                    // reached, or the list ends.
                    if ( lastInsertedAvatarURL == AvatarsCollection[index].URL ) break;
                    // The entry is looked up by hash in both settings lists, because the
                    // collection item does not say which list it came from.
                    var toDeleteCreatorVatar = Properties.Settings.Default.CreatorAvatars.Find( x => x.ModelHash == AvatarsCollection[index].ModelHash );
                    var toDeleteCustomAvatar = Properties.Settings.Default.CustomAvatars.Find( x => x.FileHash == AvatarsCollection[index].ModelHash );
                    if ( toDeleteCreatorVatar != null ) {
                        string fileThumbnail = GetAvatarThumbnailPath( toDeleteCreatorVatar.ModelPath );
                        DeleteFile( toDeleteCreatorVatar.ModelPath );
                        DeleteFile( fileThumbnail );
                        // The .glb sibling is removed too, since the password step may have turned
                        // an .rvrm into a .glb.
                        DeleteFile( Path.ChangeExtension( toDeleteCreatorVatar.ModelPath, ".glb" ) );
                        // delete cloud avatar if exist
                        if ( !string.IsNullOrEmpty(toDeleteCreatorVatar.Id) ) {
                            // A failed cloud delete is logged, and local removal still goes ahead.
                            var code = avatarCloudController.DeleteAvatar( toDeleteCreatorVatar.Id, out var message );
                            mLogger?.Log( Severity.INFO, $"Delete avatar {toDeleteCreatorVatar.Id} on cloud when canceling import" );
                            if ( code != AvatarCloudController.ErrorCode.OK ) mLogger?.Log( Severity.ERROR, $"Fail to delete avatar {toDeleteCreatorVatar.Id} on cloud when canceling import: {code}, {message}" );
                        }
                        Properties.Settings.Default.CreatorAvatars.Remove( toDeleteCreatorVatar );
                    }
                    else if ( toDeleteCustomAvatar != null ) {
                        Properties.Settings.Default.CustomAvatars.Remove( toDeleteCustomAvatar );
                    }
                    Properties.Settings.Default.Save( );
                    DeleteFile( AvatarsCollection[index].URL );
                    DeleteFile( GetAvatarThumbnailPath( AvatarsCollection[index].URL ) );
                    // index is not advanced, because RemoveAt shifts the next entry into the same
                    // slot.
                    AvatarsCollection.RemoveAt( index );
                }
                // For a freshly created avatar the source folder of each path is deleted
                // recursively, along with any copies of its model, .rvrm and .png in
                // _creatorAvatarPath.
                if ( isCreator && creatorStatus == CreatorAvatarStatus.CREATED ) {
                    foreach ( var p in paths ) {
                        string originalFolder = Path.GetDirectoryName( p );
                        if ( Directory.Exists( originalFolder ) ) Directory.Delete( originalFolder, true );
                        var originalModelPath = Path.Combine( _creatorAvatarPath, Path.GetFileName( p ) );
                        if ( File.Exists( originalModelPath ) ) DeleteFile( originalModelPath );
                        var originalRvrmModelPath = Path.ChangeExtension( originalModelPath, ".rvrm" );
                        if ( File.Exists( originalRvrmModelPath ) ) DeleteFile( originalRvrmModelPath );
                        var originalThumbnailPath = Path.ChangeExtension( originalModelPath, ".png" );
                        if ( File.Exists( originalThumbnailPath ) ) DeleteFile( originalThumbnailPath );
                    }
                }
            }
            else {
                // Success forces the bar to 100 even if some items were skipped.
                AvatarImportPercentage = 100.0;
                app.PostMetric( "Upload avatar", null );

                // A one-pixel drag re-fits the avatar controls' extra space to the new avatar count.
                DragDeltaEventArgs e = new DragDeltaEventArgs( 0.0, 1 );
                GrdSlrAvatarControl_DragDelta( null, e );
            }
            btnCancelImportAvatar.IsEnabled = true;
            // Restores the button text from the CameraUI.MidaVik resources under the key "Cancel".
            btnCancelImportAvatar.Text = new System.Resources.ResourceManager( "CameraUI.MidaVik", Assembly.GetExecutingAssembly( ) ).GetString( "Cancel" );
            ImportingAvatar = false;
            importAvatarbgw = null;
        }

        /// <summary>
        /// A double-click resets the avatar offset slider to 0 and sends the same 0 to the remote
        /// controller when one is connected.
        /// </summary>
        private void grdSlrAvatarControl_PreviewMouseDown( object sender, MouseButtonEventArgs e ) {
            if ( e.ClickCount == 2 ) {
                // get slider
                Slider slider = this.grdSetting.FindName( "grdSlrAvatarControl" ) as Slider;
                slider.Value = 0.0;

                remoteController?.SendUpdateSettingMessage( SettingHandler.SettingType.AVATAR_OFFSET, 0.0 );
            }
        }

        #region Background
        /// <summary>
        /// Cancels the current theme work first, then starts a new worker whose handlers capture
        /// this query and page.
        /// </summary>
        private void Unsplash_Search( string query, int page, bool isFetchMore ) {
            CancelUnsplashTheme( );
            BackgroundWorker bgw = new BackgroundWorker( );
            bgw.DoWork += new DoWorkEventHandler( ( sender, e ) => UnsplashImage_DoWork( query, page, e ) );
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler( ( obj, ew ) => UnsplashImage_RunWorkerCompleted( query, page, ew ) );
            bgw.RunWorkerAsync( );
        }

        /// <summary>
        /// Searches Unsplash for one page of the query on the worker and adds its images.
        /// </summary>
        private void UnsplashImage_DoWork( string query, int page, DoWorkEventArgs e ) {
            App app = Application.Current as App;
            if ( app.m_nxCloud != null ) {
                object res = null;
                // Returns the raw response through ref res as a string, and a false result cancels
                // the worker.
                if ( app.m_nxCloud.QueryUnsplashImages( query, page, EFFECT_FADE_TIMER_FAST, ref res ) ) {
                    // Line breaks are stripped from the response before it is deserialized.
                    UnsplashResult fetchResult = JsonConvert.DeserializeObject<UnsplashResult>( ( res as string ).Replace( "\r\n", "" ) );
                    // The result is dropped if another search replaced the current query
                    // meanwhile. Returning without Cancel still sends the completion handler down
                    // its success branch.
                    if ( query != _currentUnsplashQueryStr ) {
                        // current result is invalid
                        return;
                    }
                    // Every result is added by its regular-size URL and id as an Unsplash item.
                    foreach ( var r in fetchResult.results ) {
                        SetImageFromWeb( r.urls.regular, r.id, r, SupportFeature.UNSPLASH );
                    }
                }
                else {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Shows the results once the page's search has finished.
        /// </summary>
        private void UnsplashImage_RunWorkerCompleted( string query, int page, RunWorkerCompletedEventArgs ew ) {
            // An error or cancel returns without clearing LoadingBackground or showing results.
            if ( ew.Error != null ) {
                return;
            } else if ( ew.Cancelled ) {
                return;
            } else {
                LoadingBackground = false;
                ShowUnsplashSearchResult = true;
                // The not-found flag is set only when the collection is still empty once the
                // search completes.
                if ( UnsplashThemesCollection.Count == 0 ) {
                    IsUnsplashResultNotFound = true;
                }
                App app = Application.Current as App;
                app.PostMetric( "ChromaCam unsplash search", null );
            }
        }
        #endregion Background

        #region Other
        /// <summary>
        /// Fills one VideoInfo from two concurrent requests: one for the video details and one for
        /// the stream list. Each task writes only its own fields.
        /// </summary>
        public async Task<VideoInfo> GetVideoInfo( string url, CancellationToken cancellationToken ) {
            var info = new VideoInfo( );
            var videoStreamInfo = new VideoStreamInfo( );
            try {
                // Both YoutubeClient instances share this HttpClient and its cookie consent
                // handler.
                var httpClientForYoutubeClient = new HttpClient( new YouTubeCookieConsentHandler( ) );
                var youtube = new YoutubeClient( httpClientForYoutubeClient );

                // Create two tasks for concurrent execution
                Task metadataTask = Task.Run(async () => {
                    var video = await youtube.Videos.GetAsync(url, cancellationToken);
                    if (video != null && !cancellationToken.IsCancellationRequested)
                    {
                        // Both tasks write into the same info object, so each write is done under
                        // syncObject.
                        lock (syncObject)
                        {
                            info.Title = video.Title;
                            info.Description = video.Description;
                            info.Author = video.Author.ChannelTitle;
                            info.Views = FormatLargeNumber(video.Engagement.ViewCount) + " views";
                            info.UploadedTime = GetRelativeDate(video.UploadDate.DateTime);
                            info.ImageThumbnail = GetBestYouTubeThumbnail(video.Thumbnails);
                            // A video with no duration stores 0.
                            YoutubeVideoDuration = video.Duration?.TotalMilliseconds ?? 0;
                        }
                    }
                }, cancellationToken);

                // A second YoutubeClient on the same HttpClient fetches the stream manifest while
                // the metadata task runs.
                Task streamTask = Task.Run(async () => {
                    var streamManifest = await new YoutubeClient(httpClientForYoutubeClient).Videos.Streams.GetManifestAsync(url, cancellationToken);
                    if (streamManifest != null && !cancellationToken.IsCancellationRequested)
                    {
                        // Get best webm stream that is not high definition (1080p)
                        var streamInfo = streamManifest.GetVideoOnlyStreams()
                            .Where(s => s.Container == Container.WebM && !s.VideoQuality.IsHighDefinition)
                            .OrderByDescending(s => s.VideoQuality.MaxHeight)
                            .FirstOrDefault();

                        // fallback to mp4 if webm is not available
                        if (streamInfo == null)
                        {
                            streamInfo = streamManifest.GetVideoOnlyStreams()
                                .Where(s => s.Container == Container.Mp4 && !s.VideoQuality.IsHighDefinition)
                                .OrderByDescending(s => s.VideoQuality.MaxHeight)
                                .FirstOrDefault();
                        }

                        // videoStreamInfo is only touched by this task before it is published to
                        // info under the lock.
                        videoStreamInfo.Url = streamInfo.Url;
                        videoStreamInfo.Width = streamInfo.VideoResolution.Width;
                        videoStreamInfo.Height = streamInfo.VideoResolution.Height;

                        lock (syncObject)
                        {
                            info.StreamInfo = videoStreamInfo;
                        }
                    }
                }, cancellationToken);

                // Wait for both tasks to finish
                await Task.WhenAll(metadataTask, streamTask);

                // The URL is logged from videoStreamInfo, which stays empty if the stream task
                // found nothing.
                mLogger?.Log(Severity.INFO, $"Downloadable YouTube url: {videoStreamInfo.Url }");
                return info;
            }
            catch ( Exception e ) {
                // With a logger present the exception is logged and rethrown, and without one it
                // is swallowed and the partly filled info is returned.
                if ( mLogger != null ) {
                    mLogger.Log( Severity.INFO, $"Cannot get video info from url: { url }\n{ e.Message }" );
                    throw e;
                }
            }
            return info;
        }
        #endregion
    }
}
